/*
 * Tests FlipBook, a list of frames that each carry a delay. Covered are saving to and loading its
 * own file format, loading animated GIFs and numbered image sequences, building a frame from raw
 * RGBA bytes, stepping with and without looping, and cropping, resizing and rotating all frames
 * together. TempFolder gives each test a fresh folder, and LogoTests.Noise supplies bitmaps whose
 * pixels can be compared exactly after a round trip.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using QuaveZa.Agent.Projects.Graphics;
using Xunit;

namespace QuaveZa.Tests
{
    public class FlipBookTests
    {
        /// <summary>
        /// Makes a new randomly named folder under the temp path on each call; other test classes
        /// use it too.
        /// </summary>
        internal static string TempFolder()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(strFolder);
            return strFolder;
        }

        [Fact]
        public void SavedFlipBookLoadsBackWithFramesSizeAndDelays()
        {
            // noise does not shrink under compression
            Bitmap bmp1 = LogoTests.Noise(17, 9, 3), bmp2 = LogoTests.Noise(17, 9, 4);
            FlipBook ctf = new FlipBook();
            // Clones go into the flip book, so the original bitmaps stay available for the pixel
            // comparisons after loading.
            ctf.AddFrame((Bitmap)bmp1.Clone(), 100);
            ctf.AddFrame((Bitmap)bmp2.Clone(), 250);
            string strFile = Path.Combine(TempFolder(), "anim.ctf");
            Assert.Equal((int)FlipBook.Save_Results.Success, ctf.Save(strFile));

            using (BinaryReader br = new BinaryReader(File.OpenRead(strFile)))
            {
                // The second to fourth header integers equal the frame width 17, the height 9 and
                // the frame count 2.
                Assert.Equal(new[] { 1, 17, 9, 2 }, new[] { br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32() });
                br.BaseStream.Position = 28 + 256;
                Assert.Equal(28 + 256 + 8, br.ReadInt32());
            }

            FlipBook ctfLoaded;
            Assert.Equal(FlipBook.Load_Results.Success, FlipBook.LoadAnimation(out ctfLoaded, strFile));
            Assert.Equal(2, ctfLoaded.FrameCount);
            Assert.Equal(new Size(17, 9), ctfLoaded.Size);
            Assert.Equal(100, ctfLoaded[0].Delay);
            Assert.Equal(250, ctfLoaded[1].Delay);
            // Animation time is the sum of the frame delays: 100 + 250 = 350.
            Assert.Equal(350, ctfLoaded.AnimationTime);
            LogoTests.AssertSamePixels(bmp1, ctfLoaded[0].Data.Image);
            LogoTests.AssertSamePixels(bmp2, ctfLoaded[1].Data.Image);

            // a cancelled load does not cancel the next one
            FlipBook ctfCancel = new FlipBook();
            // Cancelling from the header-finished event ends that load with Failure_Cancelled.
            FlipBook.FileHeaderLoad_Finished_Delegate dlgCancel = c => c.CancelLoad();
            ctfCancel.FileHeaderLoad_Finished += dlgCancel;
            Assert.Equal(FlipBook.Load_Results.Failure_Cancelled, ctfCancel.LoadAnimation(strFile));
            ctfCancel.FileHeaderLoad_Finished -= dlgCancel;
            Assert.Equal(FlipBook.Load_Results.Success, ctfCancel.LoadAnimation(strFile));
            // a second load replaces the frames instead of adding to them
            Assert.Equal(FlipBook.Load_Results.Success, ctfCancel.LoadAnimation(strFile));
            // Two loads of the same two-frame file still give 2 frames and 350 ms, not 4 frames
            // and 700 ms.
            Assert.Equal(new long[] { 2, 350 }, new long[] { ctfCancel.FrameCount, ctfCancel.AnimationTime });

            // a cut-short file is refused
            byte[] bytFile = File.ReadAllBytes(strFile);
            System.Array.Resize(ref bytFile, bytFile.Length - 20);
            File.WriteAllBytes(strFile, bytFile);
            Assert.Equal(FlipBook.Load_Results.Failure_FileFormat, new FlipBook().LoadAnimation(strFile));
            // a missing file opens as a flip book with no frames
            Assert.Equal(0, new FlipBook(strFile + ".missing").FrameCount);
        }

        [Fact]
        public void AnimatedGifLoadsWithItsDelays()
        {
            // GIF89a, 2x1 px, palette red/blue, two frames (red,blue then blue,red) shown 100 and 250 ms
            byte[] bytGif = {
                0x47, 0x49, 0x46, 0x38, 0x39, 0x61, 2, 0, 1, 0, 0x80, 0, 0, 255, 0, 0, 0, 0, 255,
                0x21, 0xF9, 4, 0, 10, 0, 0, 0, 0x2C, 0, 0, 0, 0, 2, 0, 1, 0, 0, 2, 2, 0x44, 0x0A, 0,
                0x21, 0xF9, 4, 0, 25, 0, 0, 0, 0x2C, 0, 0, 0, 0, 2, 0, 1, 0, 0, 2, 2, 0x0C, 0x0A, 0,
                0x3B };
            string strFile = Path.Combine(TempFolder(), "anim.gif");
            File.WriteAllBytes(strFile, bytGif);

            FlipBook ctf = new FlipBook();
            Assert.Equal(FlipBook.Load_Results.Success, ctf.LoadAnimation(strFile));
            Assert.Equal(2, ctf.FrameCount);
            Assert.Equal(new Size(2, 1), ctf.Size);
            Assert.Equal(100, ctf[0].Delay);
            Assert.Equal(250, ctf[1].Delay);
            // Frame 0 has red at x 0, and frame 1 has the colours swapped: blue at x 0 and red at
            // x 1.
            Assert.Equal(Color.Red.ToArgb(), ctf[0].Data.Image.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), ctf[1].Data.Image.GetPixel(1, 0).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), ctf[1].Data.Image.GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void NumberedImagesLoadAsSequenceUntilTheFirstGap()
        {
            string strFolder = TempFolder();
            // Frames 8, 9 and 10 are written as walk008 to walk010; walk011 is missing and walk012
            // exists past that gap.
            for (int i = 8; i <= 10; i++)
                LogoTests.Noise(5, 3, i).Save(Path.Combine(strFolder, string.Format("walk{0:000}.png", i)), ImageFormat.Png);
            LogoTests.Noise(5, 3, 12).Save(Path.Combine(strFolder, "walk012.png"), ImageFormat.Png);

            FlipBook ctf;
            // Starting from walk008.png, loading stops at the gap, so walk012 is left out and
            // three frames load.
            Assert.Equal(FlipBook.Load_Results.Success, FlipBook.LoadImageSequence(out ctf, Path.Combine(strFolder, "walk008.png")));
            Assert.Equal(3, ctf.FrameCount);
            // Frames from a sequence get a delay of 16 ms, as asserted for the last one.
            Assert.Equal(16, ctf[2].Delay);
            // The flip book's name drops the number, so walk008.png becomes walk.png in the same
            // folder.
            Assert.Equal(Path.Combine(strFolder, "walk.png"), ctf.FileName);
        }

        [Fact]
        public void FrameFromRgbaBytesKeepsItsColours()
        {
            FlipBook ctf = new FlipBook(2, 1);
            // Four bytes per pixel in R, G, B, A order: one opaque pixel, then one at alpha 128.
            byte[] bytRGBA = { 10, 20, 30, 255, 200, 100, 50, 128 };
            Assert.NotNull(ctf.AddFrame(bytRGBA, 40));
            Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), ctf.Image.GetPixel(0, 0).ToArgb());
            // Both sides go through ToArgb, so only the channel values are compared and not how
            // each Color was made.
            Assert.Equal(Color.FromArgb(128, 200, 100, 50), Color.FromArgb(ctf.Image.GetPixel(1, 0).ToArgb()));
        }

        [Fact]
        public void SteppingWrapsOnlyWhenLooping()
        {
            FlipBook ctf = new FlipBook();
            for (int i = 0; i < 3; i++)
                ctf.AddFrame(new Bitmap(2, 2), 10);

            // With looping on, stepping past frame 2 wraps to 0, and stepping back from 0 wraps to
            // 2.
            ctf.Loop = true;
            Assert.Equal(1, ctf.StepNext());
            Assert.Equal(2, ctf.StepNext());
            Assert.Equal(0, ctf.StepNext());
            Assert.Equal(2, ctf.StepPrevious());

            ctf.Loop = false;
            // Without looping, StepNext at the last frame stays at 2 and StepPrevious at the first
            // frame stays at 0.
            Assert.Equal(2, ctf.StepNext());
            Assert.Equal(0, ctf.StepFirst());
            Assert.Equal(0, ctf.StepPrevious());
        }

        [Fact]
        public void SmartCropTakesTheUnionOfAllFramesThenResizesAndRotates()
        {
            FlipBook ctf = new FlipBook();
            // Each frame is white with one black rectangle: frame one covers x 2–3 and y 1–2,
            // frame two covers x 5 and y 4–6.
            foreach (Rectangle rct in new[] { new Rectangle(2, 1, 2, 2), new Rectangle(5, 4, 1, 3) })
            {
                Bitmap bmp = new Bitmap(10, 10);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.Black, rct);
                }
                ctf.AddFrame(bmp, 10);
            }

            // The crop keeps the union of both rectangles: left 2, top 1, right 6, bottom 7, a 4
            // by 6 box.
            Assert.Equal(Rectangle.FromLTRB(2, 1, 6, 7), ctf.CalculateSmartCropBounds());
            ctf.SmartCrop();
            Assert.Equal(4, ctf.Width);
            Assert.Equal(6, ctf.Height);
            Assert.Equal(new Size(4, 6), ctf.Size);
            // Frame two's bottom-right black pixel at (5, 6) moves to (5 − 2, 6 − 1) = (3, 5)
            // after the crop.
            Assert.Equal(Color.Black.ToArgb(), ctf[1].Data.Image.GetPixel(3, 5).ToArgb());

            ctf.Resize(8, 3, InterpolationMode.NearestNeighbor);
            // Resize applies to every frame, and so does Rotate90, which swaps width and height: 8
            // by 3 becomes 3 by 8.
            Assert.Equal(new Size(8, 3), ctf[0].Data.Size);
            Assert.Equal(new Size(8, 3), ctf[1].Data.Size);

            ctf.Rotate90();
            Assert.Equal(new Size(3, 8), ctf[0].Data.Size);
            Assert.Equal(new Size(3, 8), ctf[1].Data.Size);
        }
    }
}
