using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

using QuaveZa.Agent.External;

namespace QuaveZa.Agent.Projects.Graphics
{
    /// <summary>
    /// A still picture: a logo (.ctl) or any image file System.Drawing reads. A .ctl file is one
    /// frame of a flip book: four little-endian ints (identification 1, width, height, compressed
    /// size), then the zlib stream of width*height*4 bytes, rows top to bottom, pixels R,G,B,A.
    /// </summary>
    public class Logo : IGraphic
    {
        #region Constants
        private const string LOGO_EXTENSION = ".ctl";
        #endregion

        #region Enumerators
        /// <summary>
        /// <c>Logo</c> loading results.
        /// </summary>
        public enum Load_Results { Success, Failure_FileNotFound, Failure_FileFormat, Failure_UnknownError }

        /// <summary>
        /// <c>Logo</c> saving results (the numbers of <c>FlipBook.Save_Results</c>).
        /// </summary>
        public enum Save_Results { Success = 0, Failure_UnknownError = 1, Failure_FileTypeNotSupported = 2, Failure_FileNameNotSupplied = 3 }
        #endregion

        #region Member Variables
        private Bitmap m_bmp;
        private string m_strFileName;
        #endregion

        #region Constructors
        /// <summary>
        /// An empty logo, to be filled by <see cref="Load"/>.
        /// </summary>
        public Logo() { }

        /// <summary>
        /// Loads the logo from a file; a failed load leaves <see cref="Image"/> null.
        /// </summary>
        public Logo(string strFileName) { Load(strFileName); }

        /// <summary>
        /// A logo holding the given bitmap; the logo owns it from now on.
        /// </summary>
        public Logo(Bitmap bmp) { m_bmp = bmp; }
        #endregion

        #region Properties
        /// <summary>
        /// The picture.
        /// </summary>
        public Bitmap Image
        {
            get { return m_bmp; }
            set { m_bmp = value; }
        }

        /// <summary>
        /// Width in pixels (0 without a picture).
        /// </summary>
        public int Width
        {
            get { return m_bmp == null ? 0 : m_bmp.Width; }
        }

        /// <summary>
        /// Height in pixels (0 without a picture).
        /// </summary>
        public int Height
        {
            get { return m_bmp == null ? 0 : m_bmp.Height; }
        }

        /// <summary>
        /// Width and height in pixels.
        /// </summary>
        public Size Size
        {
            get { return new Size(Width, Height); }
        }

        /// <summary>
        /// The file last loaded or saved.
        /// </summary>
        public string FileName
        {
            get { return m_strFileName; }
        }

        /// <summary>
        /// Extensions <see cref="Load"/> reads.
        /// </summary>
        public string[] SupportedLoadFileExtensions
        {
            get { return new string[] { LOGO_EXTENSION, ".bmp", ".gif", ".jpg", ".png" }; }
        }

        /// <summary>
        /// Extensions <see cref="Save(string)"/> writes.
        /// </summary>
        public string[] SupportedSaveFileExtensions
        {
            get { return new string[] { LOGO_EXTENSION }; }
        }
        #endregion

        #region Load and Save
        /// <summary>
        /// Loads a .ctl file, or any other image file through System.Drawing.
        /// </summary>
        public Load_Results Load(string strFileName)
        {
            Bitmap bmp = null;
            try
            {
                if (!File.Exists(strFileName))
                    return Load_Results.Failure_FileNotFound;

                if (!Path.GetExtension(strFileName).Equals(LOGO_EXTENSION, StringComparison.OrdinalIgnoreCase))
                {
                    // copied so the file is not kept open
                    using (System.Drawing.Image img = System.Drawing.Image.FromFile(strFileName))
                        bmp = new Bitmap(img);
                }
                else
                {
                    using (BinaryReader br = new BinaryReader(File.OpenRead(strFileName)))
                    {
                        br.ReadInt32();
                        int iWidth = br.ReadInt32();
                        int iHeight = br.ReadInt32();
                        int iCompressedSize = br.ReadInt32();
                        if (iWidth < 1 || iHeight < 1 || (long)iWidth * iHeight * 4 > int.MaxValue ||
                            iCompressedSize < 0 || iCompressedSize > br.BaseStream.Length - br.BaseStream.Position)
                            return Load_Results.Failure_FileFormat;

                        byte[] bytPixels = new byte[iWidth * iHeight * 4];
                        UIntPtr uiLength = new UIntPtr((uint)bytPixels.Length);
                        if (ZLib.uncompress(bytPixels, ref uiLength, br.ReadBytes(iCompressedSize), new UIntPtr((uint)iCompressedSize)) != 0 ||
                            uiLength.ToUInt64() != (ulong)bytPixels.Length)
                            return Load_Results.Failure_FileFormat;

                        Util.Graphical.Color.SwapBGRA_RB(ref bytPixels);
                        bmp = new Bitmap(iWidth, iHeight, PixelFormat.Format32bppArgb);
                        BitmapData objData = bmp.LockBits(new Rectangle(0, 0, iWidth, iHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                        Marshal.Copy(bytPixels, 0, objData.Scan0, bytPixels.Length);
                        bmp.UnlockBits(objData);
                    }
                }

                if (m_bmp != null)
                    m_bmp.Dispose();
                m_bmp = bmp;
                m_strFileName = strFileName;
                return Load_Results.Success;
            }
            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Logo::Load()");
                if (bmp != null)
                    bmp.Dispose();
                return Load_Results.Failure_UnknownError;
            }
        }

        /// <summary>
        /// Saves to the file last loaded or saved.
        /// </summary>
        public int Save()
        {
            if (string.IsNullOrEmpty(m_strFileName))
                return (int)Save_Results.Failure_FileNameNotSupplied;
            return Save(m_strFileName);
        }

        /// <summary>
        /// Saves as a .ctl file.
        /// </summary>
        public int Save(string strFileName)
        {
            try
            {
                if (string.IsNullOrEmpty(strFileName))
                    return (int)Save_Results.Failure_FileNameNotSupplied;
                if (!Path.GetExtension(strFileName).Equals(LOGO_EXTENSION, StringComparison.OrdinalIgnoreCase))
                    return (int)Save_Results.Failure_FileTypeNotSupported;

                byte[] bytPixels = new byte[Width * Height * 4];
                BitmapData objData = m_bmp.LockBits(new Rectangle(Point.Empty, Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(objData.Scan0, bytPixels, 0, bytPixels.Length);
                m_bmp.UnlockBits(objData);
                Util.Graphical.Color.SwapBGRA_RB(ref bytPixels);

                // zlib's compressBound
                byte[] bytCompressed = new byte[bytPixels.Length + (bytPixels.Length >> 12) + (bytPixels.Length >> 14) + (bytPixels.Length >> 25) + 13];
                UIntPtr uiLength = new UIntPtr((uint)bytCompressed.Length);
                if (ZLib.compress(bytCompressed, ref uiLength, bytPixels, new UIntPtr((uint)bytPixels.Length)) != 0)
                    return (int)Save_Results.Failure_UnknownError;

                using (BinaryWriter bw = new BinaryWriter(File.Create(strFileName)))
                {
                    bw.Write((int)1);
                    bw.Write(Width);
                    bw.Write(Height);
                    bw.Write((int)uiLength.ToUInt32());
                    bw.Write(bytCompressed, 0, (int)uiLength.ToUInt32());
                }
                m_strFileName = strFileName;
                return (int)Save_Results.Success;
            }
            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Logo::Save()");
                return (int)Save_Results.Failure_UnknownError;
            }
        }
        #endregion

        #region Editing
        /// <summary>
        /// The smallest rectangle holding every pixel that is neither fully transparent nor the
        /// background colour (the top left pixel's unless one is given); empty when there is none.
        /// </summary>
        public Rectangle CalculateSmartCropBounds(Color? clrBackground = null)
        {
            try
            {
                int iWidth = Width, iHeight = Height;
                int[] arrPixels = new int[iWidth * iHeight];
                BitmapData objData = m_bmp.LockBits(new Rectangle(0, 0, iWidth, iHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(objData.Scan0, arrPixels, 0, arrPixels.Length);
                m_bmp.UnlockBits(objData);
                int iBackground = clrBackground.HasValue ? clrBackground.Value.ToArgb() : arrPixels[0];

                int iLeft = iWidth, iTop = iHeight, iRight = -1, iBottom = -1;
                for (int y = 0; y < iHeight; y++)
                {
                    for (int x = 0; x < iWidth; x++)
                    {
                        int iPixel = arrPixels[y * iWidth + x];
                        if ((iPixel & unchecked((int)0xFF000000)) == 0 || iPixel == iBackground)
                            continue;
                        iLeft = Math.Min(iLeft, x);
                        iRight = Math.Max(iRight, x);
                        iTop = Math.Min(iTop, y);
                        iBottom = y;
                    }
                }
                return iRight < 0 ? Rectangle.Empty : Rectangle.FromLTRB(iLeft, iTop, iRight + 1, iBottom + 1);
            }
            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Logo::CalculateSmartCropBounds()");
                return Rectangle.Empty;
            }
        }

        Rectangle IGraphic.CalculateSmartCropBounds()
        {
            return CalculateSmartCropBounds();
        }

        /// <summary>
        /// Keeps only the given rectangle of the picture.
        /// </summary>
        public void Crop(Rectangle rctSource)
        {
            try
            {
                Bitmap bmp = m_bmp.Clone(rctSource, PixelFormat.Format32bppArgb);
                m_bmp.Dispose();
                m_bmp = bmp;
            }
            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Logo::Crop()");
            }
        }

        /// <summary>
        /// Keeps only the given rectangle of the picture.
        /// </summary>
        public void Crop(int x, int y, int iWidth, int iHeight)
        {
            Crop(new Rectangle(x, y, iWidth, iHeight));
        }

        /// <summary>
        /// Crops to <see cref="CalculateSmartCropBounds"/>.
        /// </summary>
        public void SmartCrop()
        {
            Crop(CalculateSmartCropBounds());
        }

        /// <summary>
        /// Scales the picture to the given size.
        /// </summary>
        public void Resize(int iNewWidth, int iNewHeight, InterpolationMode eInterpolationMode)
        {
            try
            {
                Bitmap bmp = new Bitmap(iNewWidth, iNewHeight, PixelFormat.Format32bppArgb);
                using (System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(bmp))
                {
                    gfx.InterpolationMode = eInterpolationMode;
                    gfx.DrawImage(m_bmp, new Rectangle(0, 0, iNewWidth, iNewHeight));
                }
                m_bmp.Dispose();
                m_bmp = bmp;
            }
            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Logo::Resize()");
            }
        }

        /// <summary>
        /// Rotates the picture 90 degrees clockwise.
        /// </summary>
        public void Rotate90()
        {
            try
            {
                m_bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
            }
            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Logo::Rotate90()");
            }
        }
        #endregion

        #region ICloneable, IDisposable
        /// <summary>
        /// A copy with its own bitmap.
        /// </summary>
        object ICloneable.Clone()
        {
            Logo ctl = new Logo(m_bmp == null ? null : (Bitmap)m_bmp.Clone());
            ctl.m_strFileName = m_strFileName;
            return ctl;
        }

        /// <summary>
        /// Releases the bitmap.
        /// </summary>
        public void Dispose()
        {
            if (m_bmp != null)
                m_bmp.Dispose();
            m_bmp = null;
        }
        #endregion
    }
}
