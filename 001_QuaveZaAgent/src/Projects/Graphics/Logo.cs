using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QuaveZa.Agent.Projects.Graphics
{
    /// <summary>
    /// A logo (.ctl). (Compile skeleton, being completed.)
    /// </summary>
    public class Logo : IDisposable
    {
        public enum Load_Results { Success, Failure }
        public Logo() { }
        public Logo(string strFile) { Load(strFile); }
        public Logo(Bitmap bmp) { Image = bmp; }
        public Bitmap Image { get; set; }
        public int Width { get { return Image == null ? 0 : Image.Width; } }
        public int Height { get { return Image == null ? 0 : Image.Height; } }
        public Load_Results Load(string strFile) { throw new NotImplementedException(); }
        public void Crop(Rectangle rct) { throw new NotImplementedException(); }
        public void Crop(int x, int y, int w, int h) { throw new NotImplementedException(); }
        public Rectangle CalculateSmartCropBounds() { throw new NotImplementedException(); }
        public void Resize(int w, int h, InterpolationMode mode) { throw new NotImplementedException(); }
        public void Dispose() { }
    }

    /// <summary>
    /// Results shared by graphics loads. (Compile skeleton, being completed.)
    /// </summary>
    public class Graphic
    {
        public enum Return { Success, Failure }
    }
}
