using System.Drawing;
using System.Drawing.Drawing2D;

namespace QuaveZa.Agent.Util.Graphical
{
    /// <summary>
    /// Image helpers.
    /// </summary>
    public static class Imaging
    {
        /// <summary>
        /// A iWidth x iHeight copy of the image on the given background; with bKeepAspect the image
        /// keeps its proportions and is centred.
        /// </summary>
        public static Image CreateThumbnail(Image imgSource, int iWidth, int iHeight, System.Drawing.Color clrBackground, bool bKeepAspect)
        {
            Bitmap bmpThumb = new Bitmap(iWidth, iHeight);
            using (Graphics g = Graphics.FromImage(bmpThumb))
            {
                g.Clear(clrBackground);
                if (imgSource == null)
                    return bmpThumb;
                Rectangle rctDest = new Rectangle(0, 0, iWidth, iHeight);
                if (bKeepAspect)
                {
                    float fScale = System.Math.Min((float)iWidth / imgSource.Width, (float)iHeight / imgSource.Height);
                    Size szDest = new Size(System.Math.Max(1, (int)(imgSource.Width * fScale)), System.Math.Max(1, (int)(imgSource.Height * fScale)));
                    rctDest = new Rectangle((iWidth - szDest.Width) / 2, (iHeight - szDest.Height) / 2, szDest.Width, szDest.Height);
                }
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgSource, rctDest);
            }
            return bmpThumb;
        }
    }
}
