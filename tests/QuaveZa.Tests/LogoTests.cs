/*
 * Tests logo handling: a save and load round trip through the project's logos folder, refusal of
 * cut-short files and unsupported extensions, and the crop, resize and rotate operations. It also
 * tests the thumbnail that is written as a .png beside the logo. Noise and AssertSamePixels are
 * shared helpers that let pixel data be generated from a seed and then compared exactly.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using QuaveZa.Agent.Projects;
using QuaveZa.Agent.Projects.Graphics;
using QuaveZa.Agent.Projects.Thumbnails;
using Xunit;

namespace QuaveZa.Tests
{
    public class LogoTests
    {
        /// <summary>
        /// The seeded Random makes the same seed give the same bitmap. Alpha is drawn from 1 to 255
        /// and never 0, so no pixel is fully transparent.
        /// </summary>
        internal static Bitmap Noise(int iWidth, int iHeight, int iSeed)
        {
            Random rnd = new Random(iSeed);
            Bitmap bmp = new Bitmap(iWidth, iHeight);
            for (int y = 0; y < iHeight; y++)
                for (int x = 0; x < iWidth; x++)
                    bmp.SetPixel(x, y, Color.FromArgb(rnd.Next(1, 256), rnd.Next(256), rnd.Next(256), rnd.Next(256)));
            return bmp;
        }

        /// <summary>
        /// Pixels are compared as ARGB integers, because Color equality also compares names, and
        /// Color.Red would then differ from the same value built with FromArgb.
        /// </summary>
        internal static void AssertSamePixels(Bitmap bmpExpected, Bitmap bmpActual)
        {
            Assert.Equal(bmpExpected.Size, bmpActual.Size);
            for (int y = 0; y < bmpExpected.Height; y++)
                for (int x = 0; x < bmpExpected.Width; x++)
                    Assert.Equal(bmpExpected.GetPixel(x, y).ToArgb(), bmpActual.GetPixel(x, y).ToArgb());
        }

        [Fact]
        public void SavedLogoLoadsBackThroughTheProject()
        {
            Project prj = Fixture.NewProject();
            Bitmap bmp = Noise(13, 7, 1);
            // The Logo gets a clone, so bmp stays as it was for the pixel comparison after
            // loading.
            Logo ctl = new Logo((Bitmap)bmp.Clone());
            string strFile = Path.Combine(prj.LogosDirectory, "noise.ctl");
            // Save returns an int, hence the cast to the enum. Load, below, returns the enum
            // directly.
            Assert.Equal((int)Logo.Save_Results.Success, ctl.Save(strFile));

            using (Logo ctlLoaded = prj.GetLogoFile("noise.ctl"))
            {
                AssertSamePixels(bmp, ctlLoaded.Image);
                Assert.Equal(strFile, ctlLoaded.FileName);
            }

            // a cut-short file and a file of another kind are refused
            byte[] bytFile = File.ReadAllBytes(strFile);
            // Cutting the last 10 bytes leaves a file that Load must refuse as a format failure.
            Array.Resize(ref bytFile, bytFile.Length - 10);
            File.WriteAllBytes(strFile, bytFile);
            Assert.Equal(Logo.Load_Results.Failure_FileFormat, new Logo().Load(strFile));
            Assert.Null(prj.GetLogoFile("noise.ctl"));
            Assert.Equal((int)Logo.Save_Results.Failure_FileTypeNotSupported, ctl.Save(Path.ChangeExtension(strFile, ".png")));
        }

        [Fact]
        public void SmartCropKeepsWhatDiffersFromTheTopLeftPixelThenResizesAndRotates()
        {
            Bitmap bmp = new Bitmap(10, 8);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Red, 3, 2, 3, 4);
            }
            // The pixel at (8,6) lies outside the red block. It is fully transparent, so it counts
            // as background; otherwise the bounds would reach x=8 and y=6.
            bmp.SetPixel(8, 6, Color.FromArgb(0, 0, 0, 255)); // fully transparent: background too

            using (Logo ctl = new Logo(bmp))
            {
                // The bounds are the red fill exactly: x from 3 to 5 and y from 2 to 5.
                Assert.Equal(new Rectangle(3, 2, 3, 4), ctl.CalculateSmartCropBounds());
                ctl.SmartCrop();
                Assert.Equal(new Size(3, 4), ctl.Size);
                Assert.Equal(Color.Red.ToArgb(), ctl.Image.GetPixel(0, 0).ToArgb());

                // Cropping the 3x4 red image at (1,1) gives a 2x2 red image. Nearest-neighbour
                // resizing to 6x4 adds no blended colours, so the corner pixel (5,3) is still pure
                // red.
                ctl.Crop(1, 1, 2, 2);
                Assert.Equal(new Size(2, 2), ctl.Size);
                ctl.Resize(6, 4, InterpolationMode.NearestNeighbor);
                Assert.Equal(new Size(6, 4), ctl.Size);
                Assert.Equal(Color.Red.ToArgb(), ctl.Image.GetPixel(5, 3).ToArgb());
            }

            Bitmap bmpRow = new Bitmap(2, 1);
            bmpRow.SetPixel(0, 0, Color.Red);
            bmpRow.SetPixel(1, 0, Color.Blue);
            using (Logo ctl = new Logo(bmpRow))
            {
                // In the 2x1 row, red is on the left and blue on the right. Rotating gives a 1x2
                // column with blue at the bottom, so the image turns clockwise.
                ctl.Rotate90();
                Assert.Equal(new Size(1, 2), ctl.Size);
                Assert.Equal(Color.Blue.ToArgb(), ctl.Image.GetPixel(0, 1).ToArgb());
            }
        }

        [Fact]
        public void LogoThumbnailIsMadeAndCachedBesideTheLogo()
        {
            Project prj = Fixture.NewProject();
            string strFile = Path.Combine(prj.LogosDirectory, "wide.ctl");
            new Logo(Noise(40, 10, 2)).Save(strFile);

            // The 40x10 logo still gets a 200x150 thumbnail, and a .png named after the full logo
            // file name is written beside it.
            ContentThumbnail thm = prj.GetCachedThumbnail(new ProjectFileInfo(prj, Project.ProjectContents.Logos, strFile));
            Assert.Equal(new Size(200, 150), thm.Thumbnail.Size);
            Assert.True(File.Exists(strFile + ".png"));
            // A second lookup must give the same size, whether it reads the file written by the
            // first lookup or makes the thumbnail again.
            Assert.Equal(new Size(200, 150), prj.GetCachedThumbnail(new ProjectFileInfo(prj, Project.ProjectContents.Logos, strFile)).Thumbnail.Size);
        }
    }
}
