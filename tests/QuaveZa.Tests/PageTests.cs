/*
 * Tests for Page that check a save and load round trip of every tag kind with fonts, background
 * and guides, reloading a text tag whose text holds braces, z-order moves, per-model compatibility
 * flags, thumbnail rendering, rotating and saving an embedded clip picture, and how Load handles
 * bad tag lines and files it refuses. Most tests build a page through the Add helper, which gives
 * each tag its own bounds before adding it, so the tags can be told apart after a reload. Tests
 * that need a project take one from Fixture.NewProject and save into its PagesDirectory. The
 * others write hand-built page files to temporary paths.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using QuaveZa.Agent.Projects;
using QuaveZa.Agent.Projects.PageTags;
using QuaveZa.Agent.Projects.Thumbnails;
using Xunit;
using Page = QuaveZa.Agent.Projects.Page;

namespace QuaveZa.Tests
{
    public class PageTests
    {
        /// <summary>
        /// Gives the tag bounds derived from iX before adding it, so every tag on a page has
        /// distinct bounds. For iX = 3 the rectangle has x 3, y 4, width 53 and height 23. It
        /// returns the same tag typed as T so callers can set further properties in one expression.
        /// </summary>
        private static T Add<T>(Page pg, T tag, int iX) where T : PageTag
        {
            tag.BoundsRectangle = new RectangleF(iX, iX + 1, 50 + iX, 20 + iX);
            pg.AddTag(tag);
            return tag;
        }

        [Fact]
        public void SavedPageLoadsBackWithEveryTagKindFontsAndBackground()
        {
            Project prj = Fixture.NewProject();
            Page pg = new Page();
            pg.Project = prj;
            pg.Size = new Size(720, 576);
            pg.BackgroundStyle = Page.BackgroundStyles.Gradient;
            pg.BackgroundGradient1 = Color.FromArgb(10, 20, 30);
            // This colour has alpha 128, and it is compared later through ToArgb, so the check
            // also covers the alpha channel surviving the save.
            pg.BackgroundGradient2 = Color.FromArgb(128, 200, 100, 50);
            pg.BackgroundGradientAngle = 45;
            // The page style is Gradient, yet a 4x3 image with one marked pixel is still stored,
            // to check that the image data is saved as well.
            Bitmap bmp = new Bitmap(4, 3);
            bmp.SetPixel(1, 2, Color.FromArgb(255, 1, 2, 3));
            pg.BackgroundImage = bmp;
            pg.Guides.Add(new Page.Guide { Orientation = Page.GuideOrientations.Vertical, Offset = 33 });

            TextEffectTag ef = Add(pg, new TextEffectTag(pg), 1);
            ef.Text = "Two\nlines";
            ef.EffectType = PageTag.EffectTypes.TypeOn;
            ef.VerticalAlignment = VerticalAlignments.Values.Bottom;
            // Italic is left unset here and is expected to read back as false.
            ef.Font.Name = "Verdana"; ef.Font.Bold = true; ef.Font.Size = 20.5; ef.Font.Effect = QuaveZa.Agent.Projects.Font.FontEffects.DropShadow;
            ef.Font.OffsetHorizontal = 2; ef.Font.OffsetVertical = -3; ef.Font.FaceAlpha = 200; ef.Font.EffectAlpha = 100;
            Add(pg, new VideoTag(pg), 2).VideoStyle = VideoTag.VideoStyles.FullScreen;
            Add(pg, new VideoClipTag(pg), 3).sVideoClipFile = "intro clip.mpg";
            // Built by parsing a tag string instead of a constructor, so the parser and the
            // serializer both take part in the round trip. After reloading, index 3 must be a
            // CrawlTag whose TextFile is news.txt.
            Add(pg, PageTag.Parse(pg, "<CRAWL> {0,0,1,1}{F2}{C FF0000,00FF00}{JL}{F}{R 2}news.txt"), 4);
            Add(pg, new ClockTag(pg), 5).ClockFormat = ClockFormats.Values._32;
            AudioTag au = Add(pg, new AudioTag(pg), 6);
            au.AudioFile = "bell.wav"; au.AudioEnabledState = AudioTag.AudioEnabledStates.EnabledWithFile;
            au.LoopStyle = AudioTag.LoopStyles.SpecificCount; au.LoopCount = 3;
            Add(pg, new ClipTag(pg), 7).PictureId = 2;
            ActiveDataTag ad = Add(pg, new ActiveDataTag(pg), 8);
            ad.FieldName = "Price"; ad.EffectType = PageTag.EffectTypes.Dissolve; ad.EffectSpeed = EffectSpeeds.Values.Slow; ad.StartEntry = 12;
            ad.FontFaceColor = Color.FromArgb(0x12, 0x34, 0x56);
            GPIOTag gp = Add(pg, new GPIOTag(pg), 9);
            gp.PinNumber = 3; gp.PinEnabled = false; gp.StateDuration = 500;
            Add(pg, new RS232Tag(pg), 10).Command = "PWR ON";
            // In C# this escaped literal is the text \PP\2\\, and the same text is expected in
            // Operation after loading.
            Add(pg, PageTag.Parse(pg, "<BUTTON> {0,0,1,1}{B up.png,dn.png,ov.png}{O \\PP\\2\\\\}Go"), 11).FontNumber = 4;
            Add(pg, PageTag.Parse(pg, "<BT> {0,0,1,1}{F3}{D data.txt}Bug"), 12);
            Add(pg, new MenuTagAgent(pg), 13).CSVFileName = "menu.csv";
            // A tag name the code has no class for, with arguments, must keep its TagName of XYZ
            // after loading.
            Add(pg, PageTag.Parse(pg, "<XYZ 1,2> {0,0,1,1}{Q}"), 14);
            // The same crawl as at index 3 but with no R token, and with an AD 3-7 range that
            // should load as an active-data source from field 3 to field 7.
            Add(pg, PageTag.Parse(pg, "<CRAWL> {0,0,1,1}{F2}{C FF0000,00FF00}{JL}{F}{AD 3-7}"), 15);

            string strFile = Path.Combine(prj.PagesDirectory, "all.ctv");
            Assert.Equal(Page.Save_Results.Success, pg.Save(strFile));
            // A successful Save leaves the page unchanged.
            Assert.False(pg.Changed);

            Page pgLoaded = new Page();
            Assert.Equal(QuaveZa.Agent.Projects.Graphics.Graphic.Return.Success, pgLoaded.Load(strFile, prj));
            Assert.Same(prj, pgLoaded.Project);
            Assert.Equal(strFile, pgLoaded.FileName);
            // Tags must come back in the order they were added, so index i of both pages holds the
            // same type, bounds and serialized string.
            Assert.Equal(pg.Length, pgLoaded.Length);
            for (int i = 0; i < pg.Length; i++)
            {
                Assert.Equal(pg[i].GetType(), pgLoaded[i].GetType());
                Assert.Equal(pg[i].BoundsRectangle, pgLoaded[i].BoundsRectangle);
                Assert.Equal(pg[i].ToQuaveZaString(), pgLoaded[i].ToQuaveZaString());
            }
            TextEffectTag efLoaded = (TextEffectTag)pgLoaded[0];
            Assert.Equal("Two\nlines", efLoaded.Text);
            Assert.Equal(PageTag.EffectTypes.TypeOn, efLoaded.EffectType);
            Assert.Equal(VerticalAlignments.Values.Bottom, efLoaded.VerticalAlignment);
            Assert.Equal(new object[] { "Verdana", true, false, 20.5, QuaveZa.Agent.Projects.Font.FontEffects.DropShadow, 2, -3, 200, 100 },
                new object[] { efLoaded.Font.Name, efLoaded.Font.Bold, efLoaded.Font.Italic, efLoaded.Font.Size, efLoaded.Font.Effect,
                    efLoaded.Font.OffsetHorizontal, efLoaded.Font.OffsetVertical, efLoaded.Font.FaceAlpha, efLoaded.Font.EffectAlpha });
            Assert.Equal(VideoTag.VideoStyles.FullScreen, ((VideoTag)pgLoaded[1]).VideoStyle);
            Assert.Equal("intro clip.mpg", ((VideoClipTag)pgLoaded[2]).sVideoClipFile);
            Assert.Equal("news.txt", ((CrawlTag)pgLoaded[3]).TextFile);
            Assert.Equal(ClockFormats.Values._32, ((ClockTag)pgLoaded[4]).ClockFormat);
            AudioTag auLoaded = (AudioTag)pgLoaded[5];
            Assert.Equal(new object[] { "bell.wav", AudioTag.AudioEnabledStates.EnabledWithFile, AudioTag.LoopStyles.SpecificCount, 3 },
                new object[] { auLoaded.AudioFile, auLoaded.AudioEnabledState, auLoaded.LoopStyle, auLoaded.LoopCount });
            Assert.Equal(2, ((ClipTag)pgLoaded[6]).PictureId);
            ActiveDataTag adLoaded = (ActiveDataTag)pgLoaded[7];
            // Only the RGB part of the colour is compared, by masking off alpha: 0x12, 0x34, 0x56
            // gives 0x123456.
            Assert.Equal(new object[] { "Price", PageTag.EffectTypes.Dissolve, EffectSpeeds.Values.Slow, 12, 0x123456 },
                new object[] { adLoaded.FieldName, adLoaded.EffectType, adLoaded.EffectSpeed, adLoaded.StartEntry, adLoaded.FontFaceColor.ToArgb() & 0xFFFFFF });
            GPIOTag gpLoaded = (GPIOTag)pgLoaded[8];
            // AllPins was never set and is expected to load as false.
            Assert.Equal(new object[] { false, 3, false, 500 }, new object[] { gpLoaded.AllPins, gpLoaded.PinNumber, gpLoaded.PinEnabled, gpLoaded.StateDuration });
            Assert.Equal("PWR ON", ((RS232Tag)pgLoaded[9]).Command);
            ButtonTag btnLoaded = (ButtonTag)pgLoaded[10];
            Assert.Equal(new object[] { "up.png", "dn.png", "ov.png", "\\PP\\2\\\\", "Go", 4 },
                new object[] { btnLoaded.GraphicOut, btnLoaded.GraphicDown, btnLoaded.GraphicOver, btnLoaded.Operation, btnLoaded.TextLabel, btnLoaded.FontNumber });
            BTTag btLoaded = (BTTag)pgLoaded[11];
            Assert.Equal(new object[] { "data.txt", "Bug", 3 }, new object[] { btLoaded.dataFile, btLoaded.textLabel, btLoaded.FontNumber });
            Assert.Equal("menu.csv", ((MenuTagAgent)pgLoaded[12]).CSVFileName);
            Assert.Equal("XYZ", pgLoaded[13].TagName);
            CrawlTag crwRange = (CrawlTag)pgLoaded[14];
            // With no R token it does not loop, and still does not after the save.
            Assert.Equal(new object[] { CrawlTag.DataSources.ActiveDataField, 3, 7, true, CrawlTag.LoopStyles.Disabled },
                new object[] { crwRange.DataSource, crwRange.ActiveDataFieldBegin, crwRange.ActiveDataFieldEnd, crwRange.ActiveDataRangeEnabled, crwRange.LoopStyle });

            Assert.Equal(new Size(720, 576), pgLoaded.Size);
            Assert.Equal(Page.BackgroundStyles.Gradient, pgLoaded.BackgroundStyle);
            Assert.Equal(pg.BackgroundGradient1.ToArgb(), pgLoaded.BackgroundGradient1.ToArgb());
            Assert.Equal(pg.BackgroundGradient2.ToArgb(), pgLoaded.BackgroundGradient2.ToArgb());
            Assert.Equal(45, pgLoaded.BackgroundGradientAngle);
            // The style is switched to Image before the background image is read back. This also
            // marks the loaded page as changed, which the check at 124 depends on.
            pgLoaded.BackgroundStyle = Page.BackgroundStyles.Image;
            Assert.Equal(Color.FromArgb(255, 1, 2, 3), pgLoaded.BackgroundImage.GetPixel(1, 2));
            Assert.Equal(Page.GuideOrientations.Vertical, pgLoaded.Guides[0].Orientation);
            Assert.Equal(33, pgLoaded.Guides[0].Offset);

            // Setting the style marks the page changed and saving clears it. Moving a tag
            // afterwards sets it again, so edits to a tag also count as changes to the page.
            Assert.True(pgLoaded.Changed);
            Assert.Equal(Page.Save_Results.Success, pgLoaded.Save(strFile));
            Assert.False(pgLoaded.Changed);
            pgLoaded[3].BoundsX = 99;
            Assert.True(pgLoaded.Changed);
        }

        [Fact]
        public void ATextTagWithABraceGroupInItsTextOpensAgain()
        {
            Project prj = Fixture.NewProject();
            Page pg = new Page();
            pg.Project = prj;
            Add(pg, new TextEffectTag(pg), 1).Text = "Price {5} today";
            string strFile = Path.Combine(prj.PagesDirectory, "brace.ctv");
            Assert.Equal(Page.Save_Results.Success, pg.Save(strFile));

            Page pgLoaded = new Page();
            // Load runs on a task with a 30 second wait, so a load that never returns fails the
            // test instead of blocking the run.
            Task<QuaveZa.Agent.Projects.Graphics.Graphic.Return> tskLoad = Task.Run(() => pgLoaded.Load(strFile, prj));
            Assert.True(tskLoad.Wait(30000));
            Assert.Equal(QuaveZa.Agent.Projects.Graphics.Graphic.Return.Success, tskLoad.Result);
            Assert.Equal(1, pgLoaded.Length);
        }

        [Fact]
        public void ZOrderMovesGiveTheRightOrder()
        {
            Page pg = new Page();
            PageTag a = Add(pg, new RS232Tag(pg), 1), b = Add(pg, new RS232Tag(pg), 2), c = Add(pg, new RS232Tag(pg), 3);
            // Writes the first three tags as letters starting from index 0, which the moves below
            // show to be the back of the stack.
            Func<string> order = () => string.Concat(new[] { pg[0], pg[1], pg[2] }.Select(t => t == a ? "a" : t == b ? "b" : "c"));

            // Starting from abc: SendToBack gives cab. BringForward moves c up one place to acb.
            // SendBackward on a, which is already at the back, changes nothing. BringToFront gives
            // cba. BringForward on a, already at the front, changes nothing. SendBackward on b
            // moves it down from index 1 to give bca.
            c.SendToBack();
            Assert.Equal("cab", order());
            c.BringForward();
            Assert.Equal("acb", order());
            a.SendBackward();
            Assert.Equal("acb", order());
            a.BringToFront();
            Assert.Equal("cba", order());
            a.BringForward();
            Assert.Equal("cba", order());
            b.SendBackward();
            Assert.Equal("bca", order());
        }

        [Fact]
        public void CompatibilityChecksFlagWhatEachModelLacks()
        {
            Project prj = Fixture.NewProject();
            Page pg = new Page();
            pg.Project = prj;
            pg.Size = new Size(720, 576);
            Add(pg, new CrawlTag(pg), 1);
            Add(pg, new TextEffectTag(pg), 2);
            // Each result is cast to int and the six are summed. With one crawl and one text tag
            // at 720x576 the expected total is 0.
            Assert.Equal(0, (int)pg.IsBridarixTVUSBCompatible() + (int)pg.IsBridarixTVIPCompatible() + (int)pg.IsQuaveZaPlusCompatible() +
                (int)pg.IsBridarixTVSDICompatible() + (int)pg.IsBridarixTVHD100Compatible() + (int)pg.IsBridarixTVHD150Compatible());

            Add(pg, new ButtonTag(pg), 3);
            Add(pg, new GPIOTag(pg), 4);
            Add(pg, new RS232Tag(pg), 5);
            Add(pg, new VideoClipTag(pg), 6);
            Add(pg, new CrawlTag(pg), 7);
            // Adds buttons, GPIO, RS232, a video clip and a second crawl, and raises the size to
            // 1280x720. Each model is expected to report a different set of flags.
            pg.Size = new Size(1280, 720);
            Assert.Equal((Page.IsBridarixTVUSBCompatible_Results)0x3F, pg.IsBridarixTVUSBCompatible());
            Assert.Equal((Page.IsBridarixTVIPCompatible_Results)0x3F, pg.IsBridarixTVIPCompatible());
            Assert.Equal(Page.IsQuaveZaPlusCompatible_Results.ButtonTags | Page.IsQuaveZaPlusCompatible_Results.ResolutionMax |
                Page.IsQuaveZaPlusCompatible_Results.CrawlMax | Page.IsQuaveZaPlusCompatible_Results.VideoClipTags, pg.IsQuaveZaPlusCompatible());
            Assert.Equal(Page.IsBridarixTVSDICompatible_Results.ButtonTags | Page.IsBridarixTVSDICompatible_Results.ResolutionMax |
                Page.IsBridarixTVSDICompatible_Results.CrawlMax | Page.IsBridarixTVSDICompatible_Results.VideoClipTags, pg.IsBridarixTVSDICompatible());
            Assert.Equal(Page.IsBridarixTVHD100Compatible_Results.ButtonTags | Page.IsBridarixTVHD100Compatible_Results.VideoClipTags, pg.IsBridarixTVHD100Compatible());
            // At 1280x720 only button tags are flagged for HD150. At 1920x1088 the resolution flag
            // is added as well.
            Assert.Equal(Page.IsBridarixTVHD150Compatible_Results.ButtonTags, pg.IsBridarixTVHD150Compatible());
            pg.Size = new Size(1920, 1088);
            Assert.Equal(Page.IsBridarixTVHD150Compatible_Results.ButtonTags | Page.IsBridarixTVHD150Compatible_Results.ResolutionMax, pg.IsBridarixTVHD150Compatible());
        }

        [Fact]
        public void PageThumbnailRendersASavedPage()
        {
            Project prj = Fixture.NewProject();
            Page pg = new Page();
            // The page has no project set and its background is solid blue. The thumbnail is then
            // built from the saved file.
            pg.BackgroundColor = Color.FromArgb(0, 0, 255);
            string strFile = Path.Combine(prj.PagesDirectory, "blue.ctv");
            Assert.Equal(Page.Save_Results.Success, pg.Save(strFile));

            Image img = new PageThumbnail(new ProjectFileInfo(prj, Project.ProjectContents.Pages, strFile)).Thumbnail;
            // The thumbnail is expected to be 200x150, blue at its centre pixel (100, 75), and
            // cached in a .png file next to the page file.
            Assert.Equal(new Size(200, 150), img.Size);
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), ((Bitmap)img).GetPixel(100, 75).ToArgb());
            Assert.True(File.Exists(strFile + ".png"));
        }

        [Fact]
        public void ClipPictureOfThePageRotatesAndIsSavedWithIt()
        {
            string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ctv");
            MemoryStream ms = new MemoryStream();
            new Bitmap(2, 1).Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            // A hand-written page file: the CTVPAGE header, a Clip entry with id 2 holding a
            // base64 PNG of a 2x1 bitmap, and one CLIP 2 tag followed by its nine font lines.
            File.WriteAllText(strFile, "{CTVPAGE}\nClip=2," + Convert.ToBase64String(ms.ToArray()) +
                "\n{CTVPAGETAG}\n<CLIP 2> {1,2,3,4}\nArial\nFalse\nFalse\n12\n0\n0\n0\n255\n255\n");
            Page pg = new Page();
            Assert.Equal(QuaveZa.Agent.Projects.Graphics.Graphic.Return.Success, pg.Load(strFile, null));
            // The tag's PictureId is 2, so GetClip finds the embedded 2x1 picture. An id that has
            // no picture, such as 5, gives null.
            IGraphic img = pg.GetClip(((ClipTag)pg[0]).PictureId);
            Assert.Equal(new Size(2, 1), img.Image.Size);
            Assert.Null(pg.GetClip(5));

            // Rotating the 2x1 clip marks the page changed, and after saving and reloading the
            // clip is 1x2.
            pg.Rotate90(img);
            Assert.True(pg.Changed);
            Assert.Equal(Page.Save_Results.Success, pg.Save(strFile));
            Page pgLoaded = new Page();
            pgLoaded.Load(strFile, null);
            Assert.Equal(new Size(1, 2), pgLoaded.GetClip(2).Image.Size);
        }

        [Fact]
        public void LoadTurnsABadTagLineIntoAnUnknownTagAndRefusesOtherFiles()
        {
            string strDir = FlipBookTests.TempFolder();
            // The nine font lines that follow each tag line in a page file. They are appended
            // after each complete tag below.
            string strFont = "\nArial\nFalse\nFalse\n12\n0\n0\n0\n255\n255\n";
            string strFile = Path.Combine(strDir, "bad.ctv");
            // Three tag sections: a line with no angle brackets, a valid CLOCK 30 tag, and a final
            // CLOCK tag cut off with no bounds or font lines. The test expects two tags: the
            // bracketless line becomes an UnknownTag, and the cut-off tag is not added.
            File.WriteAllText(strFile, "{CTVPAGE}\nSize=640, 480\n{CTVPAGETAG}\nno brackets here" + strFont +
                "{CTVPAGETAG}\n<CLOCK 30> {1,2,3,4}" + strFont + "{CTVPAGETAG}\n<CLOCK 3");
            Page pg = new Page();
            Assert.Equal(QuaveZa.Agent.Projects.Graphics.Graphic.Return.Success, pg.Load(strFile, null));
            Assert.Equal(2, pg.Length);
            Assert.IsType<UnknownTag>(pg[0]);
            Assert.Equal(ClockFormats.Values._30, ((ClockTag)pg[1]).ClockFormat);
            Assert.Equal(new Size(640, 480), pg.Size);

            // The same Page is reused. A file without the CTVPAGE header and a path with no file
            // are both expected to give Failure.
            File.WriteAllText(strFile, "<CLOCK 30> {1,2,3,4}\n");
            Assert.Equal(QuaveZa.Agent.Projects.Graphics.Graphic.Return.Failure, pg.Load(strFile, null));
            Assert.Equal(QuaveZa.Agent.Projects.Graphics.Graphic.Return.Failure, pg.Load(Path.Combine(strDir, "none.ctv"), null));
        }
    }
}
