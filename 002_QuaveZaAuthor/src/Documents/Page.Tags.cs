/*
 * Adds, finds, counts, positions, copies and selects the tags on an authoring page. Agent-side
 * tags reach the page in two ways: through the type dispatch in AddPageTag while a project loads,
 * or from the editor's default-placement methods, which build an agent tag with bounds and pass it
 * on. The overloads taking a tag and a configure flag wrap it in an author-side tag that holds the
 * page's graphics and audio devices. They can run a configuration dialog, then store the wrapper
 * in m_arrTags, select it and raise TagAdded. The Contains and Count helpers scan m_arrTags by
 * exact runtime type to enforce the one-RS232 and ten-video rules. AdjustBounds snaps a proposed
 * rectangle to visible lines, and FlushTagsToSourcePage writes m_arrTags back to the agent page.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using QuaveZa.Author.Documents.Tags;
using QuaveZa.Agent.Projects;
using QuaveZa.Author.Dialogs;

namespace QuaveZa.Author.Documents
{
    #region Page
    public partial class Page : Form
    {
        #region Methods

        /// <summary>
        /// This will add a page tag from an existing agent project being loaded into an author project.
        /// </summary>
        private void AddPageTag(QuaveZa.Agent.Projects.PageTags.PageTag tag)
        {
            // Dispatch compares exact runtime types, so a subclass of one of these agent tag types
            // matches no branch and adds nothing. Every branch passes false for the configure
            // flag, so loading a project never opens a configuration dialog.
            Type tagType = tag.GetType();
            if(tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.AudioTag)))
                AddAudioTag((QuaveZa.Agent.Projects.PageTags.AudioTag)tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.ClipTag)))
                AddGraphicTag(tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.ClockTag)))
                AddClockTag((QuaveZa.Agent.Projects.PageTags.ClockTag)tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.CrawlTag)))
                AddCrawlTag((QuaveZa.Agent.Projects.PageTags.CrawlTag)tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.GPIOTag)))
                AddGPIOTag((QuaveZa.Agent.Projects.PageTags.GPIOTag)tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.RS232Tag)))
                AddRS232Tag((QuaveZa.Agent.Projects.PageTags.RS232Tag)tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.TextEffectTag)))
                AddTextTag(tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.UnknownTag)))
                AddUnknownTag((QuaveZa.Agent.Projects.PageTags.UnknownTag)tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.VideoClipTag)))
                AddVideoClipTag(tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.VideoTag)))
                AddVideoTag((QuaveZa.Agent.Projects.PageTags.VideoTag)tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.MenuTagAgent)))
                AddMenuTag((QuaveZa.Agent.Projects.PageTags.MenuTagAgent)tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.ButtonTag)))
                AddButtonTag((QuaveZa.Agent.Projects.PageTags.ButtonTag)tag, false);

            else if (tagType.Equals(typeof (QuaveZa.Agent.Projects.PageTags.ActiveDataTag)))
            {
                QuaveZa.Agent.Projects.PageTags.ActiveDataTag ddt = (QuaveZa.Agent.Projects.PageTags.ActiveDataTag)tag;
                // StartEntry is one-based: a StartEntry of 3 reads element 2 of the project's
                // ActiveDataEntries. The entry's data type chooses the wrapper. Strings and text
                // files become text tags, logo and flip-book files become graphic tags, and video
                // clip files become video clip tags. Any other data type adds no tag at all.
                ActiveDataEntry entry = this.m_pg.Project.ActiveDataEntries[ddt.StartEntry - 1];
                if (entry.DataType == ActiveDataEntry.DataTypes.String ||
                    entry.DataType == ActiveDataEntry.DataTypes.TextFile)
                {
                    this.AddTextTag(tag, false);
                    
                }
                else if (entry.DataType == ActiveDataEntry.DataTypes.LogoFile ||
                    entry.DataType == ActiveDataEntry.DataTypes.FlipBookFile)
                {
                    this.AddGraphicTag(tag, false);
                }
                else if (entry.DataType == ActiveDataEntry.DataTypes.VideoClipFile)
                {
                    this.AddVideoClipTag(tag, false);
                }
            }
        }
        /// <summary>
        /// This will add a page tag from the author environment.
        /// </summary>
        private void AddPageTag(PageTag tag)
        {
            // Appends to the end of m_arrTags, then selects before raising TagAdded, so
            // m_tagSelected already refers to the new tag when TagAdded handlers run.
            m_arrTags.Add(tag);

            SelectTag(tag);

            if (TagAdded != null)
                TagAdded(this, tag);
        }
        /// <summary>
        /// Adds a default RS232Tag to this Page.
        /// </summary>
        internal void AddRS232Tag()
        {
            QuaveZa.Agent.Projects.PageTags.RS232Tag tTag = null;

            try
            {
                // Builds a fresh agent RS232 tag for the current agent page and always sends it
                // through the configuration dialog.
                tTag = new QuaveZa.Agent.Projects.PageTags.RS232Tag(m_pg);
                AddRS232Tag(tTag, true);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddRS232Tag()");
            }
            finally
            {
                tTag = null;
            }
        }
        /// <summary>
        /// Adds a specific RS232Tag to this Page.
        /// </summary>
        internal void AddRS232Tag(QuaveZa.Agent.Projects.PageTags.RS232Tag tag, bool bConfigure)
        {
            QuaveZa.Author.Documents.Tags.RS232Tag asTag = null;
            DialogResult drTemp;
            bool bCancelled = false;
            int index = -1;

            try
            {
                // Only one RS232 tag is allowed per page. index holds the position of the existing
                // one, or -1 when there is none, and later decides whether the new tag is appended
                // or replaces the old one in place.
                index = ContainsRS232Tag();
                if (index != -1)
                {
                    // Button2 makes No the default, so pressing Enter keeps the existing tag.
                    drTemp = MessageBox.Show(this.Parent, "An RS232 tag is already set up for this Page.  Only one RS232 tag is allowed per Page.\n" +
                        "Do you want to overwrite the existing RS232 tag with a new one?", "RS232 Tag Already Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
                    if (drTemp == DialogResult.No)
                    {
                        bCancelled = true;
                        // Returning inside the try still runs the finally block; asTag is still
                        // null at this point, so nothing needs disposing.
                        return;
                    }
                }
                // The author tag wraps the agent tag and receives the page's graphics and audio
                // devices plus this page as its owner.
                asTag = new QuaveZa.Author.Documents.Tags.RS232Tag(m_devGraphics, m_devAudio, this, tag);
                if (bConfigure)
                {
                    NewRS232 dlg = null;

                    try
                    {
                        dlg = new NewRS232(asTag);
                        // Cancelling sets bCancelled, and the outer finally then disposes the
                        // wrapper that was never stored.
                        if (dlg.ShowDialog(Parent) == DialogResult.Cancel)
                        {
                            bCancelled = true;
                            return;
                        }
                    }
                    catch (Exception exc)
                    {
                        Utilities.CaptureException(exc, "Page::AddRS232Tag()-2");
                        // The exception is logged here and rethrown, so the outer catch logs it
                        // again under its own label and the tag is not added.
                        throw exc;
                    }
                    finally
                    {
                        // The dialog is closed and disposed whether it was accepted, cancelled or
                        // failed.
                        if (dlg != null)
                        {
                            dlg.Close();
                            dlg.Dispose();
                        }
                        dlg = null;
                    }
                }
                // When replacing, the old author tag is disposed before its slot is overwritten,
                // and the new tag keeps the old tag's list position.
                if (index == -1)
                    m_arrTags.Add(asTag);
                else
                {
                    ((QuaveZa.Author.Documents.Tags.RS232Tag)this.m_arrTags[index]).Dispose();
                    this.m_arrTags[index] = asTag;
                }
                SelectTag(asTag);
                if (TagAdded != null)
                    TagAdded(this, asTag);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddRS232Tag()-3");
            }
            finally
            {
                // Only a cancelled wrapper is disposed; after a successful add, m_arrTags holds
                // it, so the local reference is just cleared.
                if (bCancelled && asTag != null)
                    asTag.Dispose();
                asTag = null;
            }
        }
        /// <summary>
        /// Adds a text tag to this page.
        /// </summary>
        internal void AddTextTag()
        {
            try
            {
                // Default placement: 20 pixels in from the top-left corner, 300 wide by 50 high.
                AddTextTag(20, 20, 300, 50);
            }
            catch (Exception tex)
            {
                Utilities.CaptureException(tex, "Page::AddTextTag()");
            }
        }
        /// <summary>
        /// Adds a text tag to this page.
        /// </summary>
        internal void AddTextTag(int iX, int iY, int iWidth, int iHeight)
        {
            QuaveZa.Agent.Projects.PageTags.TextEffectTag tag = null;

            try
            {
                // The agent text tag is created for this agent page and given the requested bounds
                // before it is wrapped.
                tag = new QuaveZa.Agent.Projects.PageTags.TextEffectTag(m_pg);

                tag.BoundsWidth = iWidth;
                tag.BoundsHeight = iHeight;
                tag.BoundsX = iX;
                tag.BoundsY = iY;

                // Passes false, so a text tag added this way appears without the configuration
                // dialog.
                AddTextTag(tag, false);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddTextTag()-2");
            }
            finally
            {
                tag = null;
            }
        }
        /// <summary>
        /// Adds a specific text tag to this Page.
        /// </summary>
        internal void AddTextTag(QuaveZa.Agent.Projects.PageTags.PageTag tag, bool bConfigure)
        {
            QuaveZa.Author.Documents.Tags.TextTag asTag = null;
            bool bCancelled = false;

            try
            {
                asTag = new QuaveZa.Author.Documents.Tags.TextTag(this.m_devGraphics, this.m_devAudio, this, tag);

                // The page's transparency key colour and overlay level are copied onto the new
                // text tag before the dialog can run.
                asTag.TransparencyKey = this.m_clrTransparencyKey;
                asTag.TransparencyLevel = this.m_dTransparencyOverlay;

                if (bConfigure)
                {
                    NewText dlg = null;

                    try
                    {
                        dlg = new NewText(asTag);
                        if (dlg.ShowDialog(Parent) == DialogResult.Cancel)
                        {
                            bCancelled = true;
                            return;
                        }
                    }
                    catch (Exception exc)
                    {
                        Utilities.CaptureException(exc, "Page::AddTextTag()-3");
                        throw exc;
                    }
                    finally
                    {
                        if (dlg != null)
                        {
                            dlg.Close();
                            dlg.Dispose();
                        }
                        dlg = null;
                    }
                }

                // Text tags go through the shared AddPageTag path: appended, selected, then
                // announced.
                AddPageTag(asTag);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddTextTag()-4");
            }
            finally
            {
                if (bCancelled && asTag != null)
                    asTag.Dispose();
                asTag = null;
            }
        }
        /// <summary>
        /// Adds an unknown tag to this page.
        /// </summary>
        internal void AddUnknownTag()
        {
            try
            {
                // Uses the same default bounds as a text tag.
                AddUnknownTag(20, 20, 300, 50);
            }
            catch (Exception tex)
            {
                Utilities.CaptureException(tex, "Page::AddUnknownTag()");
            }
        }
        /// <summary>
        /// Adds an unknown tag to this page.
        /// </summary>
        internal void AddUnknownTag(int iX, int iY, int iWidth, int iHeight)
        {
            QuaveZa.Agent.Projects.PageTags.UnknownTag tag = null;

            try
            {
                tag = new QuaveZa.Agent.Projects.PageTags.UnknownTag(m_pg);

                tag.BoundsWidth = iWidth;
                tag.BoundsHeight = iHeight;
                tag.BoundsX = iX;
                tag.BoundsY = iY;

                // Unlike the text path, this passes true, so the unknown-tag dialog opens and can
                // cancel the add.
                AddUnknownTag(tag, true);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddUnknownTag()-2");
            }
            finally
            {
                tag = null;
            }
        }
        /// <summary>
        /// Adds a specific unknown tag to this Page.
        /// </summary>
        internal void AddUnknownTag(QuaveZa.Agent.Projects.PageTags.UnknownTag tag, bool bConfigure)
        {
            QuaveZa.Author.Documents.Tags.UnknownTag asTag = null;
            bool bCancelled = false;

            try
            {
                asTag = new QuaveZa.Author.Documents.Tags.UnknownTag(m_devGraphics, m_devAudio, this, tag);

                if (bConfigure)
                {
                    NewUnknown dlg = null;

                    try
                    {
                        dlg = new NewUnknown(asTag);
                        if (dlg.ShowDialog(Parent) == DialogResult.Cancel)
                        {
                            bCancelled = true;
                            return;
                        }
                    }
                    catch (Exception exc)
                    {
                        Utilities.CaptureException(exc, "Page::AddUnknownTag()-3");
                        throw exc;
                    }
                    finally
                    {
                        if (dlg != null)
                        {
                            dlg.Close();
                            dlg.Dispose();
                        }
                        dlg = null;
                    }
                }

                // Unknown tags follow the same append, select, announce order as AddPageTag,
                // written out inline here.
                m_arrTags.Add(asTag);

                this.SelectTag(asTag);

                if (this.TagAdded != null)
                    this.TagAdded(this, asTag);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddUnknownTag()-4");
            }
            finally
            {
                if (bCancelled && asTag != null)
                    asTag.Dispose();
                asTag = null;
            }
        }
        /// <summary>
        /// Adds a default VideoTag to this Page.
        /// </summary>
        internal void AddVideoTag()
        {
            Rectangle rct = Rectangle.Empty;

            try
            {
                // The limit check shows its own message box, so returning here needs no further
                // feedback.
                if (this.MaxVideoClipVideoTagsCountReached())
                {
                    return;
                }
                // The default video rectangle is half the page in each dimension, with its right
                // edge 20 pixels in from the page's right edge and its top 20 pixels down. For a
                // 720 by 480 page: width 360, height 240, X = 720 - 360 - 20 = 340, Y = 20.
                // Integer division rounds odd sizes down.
                rct.Width = m_pg.Size.Width / 2;
                rct.Height = m_pg.Size.Height / 2;
                rct.X = m_pg.Size.Width - rct.Width - 20;
                rct.Y = 20;
                AddVideoTag(rct.X, rct.Y, rct.Width, rct.Height);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddVideoTag()");
            }
        }
        /// <summary>
        /// Adds a specific VideoTag tag to this video page.
        /// </summary>
        internal void AddVideoTag(int iX, int iY, int iWidth, int iHeight)
        {
            QuaveZa.Agent.Projects.PageTags.VideoTag tag = null;

            try
            {
                // Each overload checks the limit itself, so a direct call to any of them is also
                // bounded.
                if (this.MaxVideoClipVideoTagsCountReached())
                {
                    return;
                }
                tag = new QuaveZa.Agent.Projects.PageTags.VideoTag(m_pg);

                tag.BoundsWidth = iWidth;
                tag.BoundsHeight = iHeight;
                tag.BoundsX = iX;
                tag.BoundsY = iY;

                // Passing true opens the NewVideo dialog for the fresh tag.
                AddVideoTag(tag, true);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddVideoTag()-1");
            }
            finally
            {
                tag = null;
            }
        }
        /// <summary>
        /// Adds a specific video tag to this page.
        /// </summary>
        internal void AddVideoTag(QuaveZa.Agent.Projects.PageTags.VideoTag tag, bool bConfigure)
        {
            QuaveZa.Author.Documents.Tags.VideoTag aTag = null;
            bool bCancelled = false;
            int index = -1;

            try
            {
                if (MaxVideoClipVideoTagsCountReached())
                {
                    return;
                }
                aTag = new QuaveZa.Author.Documents.Tags.VideoTag(m_devGraphics, m_devAudio, this, tag);

                if (bConfigure)
                {
                    NewVideo dlg = null;

                    try
                    {
                        dlg = new NewVideo(aTag);
                        if (dlg.ShowDialog(Parent) == DialogResult.Cancel)
                        {
                            bCancelled = true;
                            return;
                        }
                    }
                    catch (Exception exc)
                    {
                        Utilities.CaptureException(exc, "Page::AddVideoTag()-2");
                        throw exc;
                    }
                    finally
                    {
                        if (dlg != null)
                        {
                            dlg.Close();
                            dlg.Dispose();
                        }
                        dlg = null;
                    }
                }
                // Video-in tags are inserted at the front of m_arrTags, while the other tag kinds
                // here are appended at the end.
                if (index == -1)
                    m_arrTags.Insert(0, aTag);
                else
                {
                    ((QuaveZa.Author.Documents.Tags.VideoTag)this.m_arrTags[index]).Dispose();
                    this.m_arrTags.RemoveAt(index);
                    this.m_arrTags.Insert(0, aTag);
                }
                SelectTag(aTag);
                if (this.TagAdded != null)
                    this.TagAdded(this, aTag);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddVideoTag()-3");
            }
            finally
            {
                if (bCancelled && aTag != null)
                    aTag.Dispose();
                aTag = null;
            }
        }

        /// <summary>
        /// Adds a default VideoClipTag to this Page.
        /// </summary>
        internal void AddVideoClipTag()
        {
            Rectangle rct = Rectangle.Empty;

            try
            {
                if (this.MaxVideoClipVideoTagsCountReached())
                {
                    return;
                }
                // Uses the video-in default rectangle: half the page size, placed 20 pixels in
                // from the top-right corner.
                rct.Width = m_pg.Size.Width / 2;
                rct.Height = m_pg.Size.Height / 2;
                rct.X = m_pg.Size.Width - rct.Width - 20;
                rct.Y = 20;
                AddVideoClipTag(rct.X, rct.Y, rct.Width, rct.Height);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddVideoClipTag()");
            }
        }
        /// <summary>
        /// Adds a specific VideoClipTag tag to this video page.
        /// </summary>
        internal void AddVideoClipTag(int iX, int iY, int iWidth, int iHeight)
        {
            QuaveZa.Agent.Projects.PageTags.VideoClipTag tag = null;

            try
            {
                if (this.MaxVideoClipVideoTagsCountReached())
                {
                    return;
                }
                tag = new QuaveZa.Agent.Projects.PageTags.VideoClipTag(m_pg);

                tag.BoundsWidth = iWidth;
                tag.BoundsHeight = iHeight;
                tag.BoundsX = iX;
                tag.BoundsY = iY;

                AddVideoClipTag(tag, true);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddVideoClipTag()-1");
            }
            finally
            {
                tag = null;
            }
        }

        /// <summary>
        /// FALCON has a limit of how many video clip and video in tags can exist on a page.  This
        /// routine will determine if the page has met this limit.  
        /// </summary>
        internal Boolean MaxVideoClipVideoTagsCountReached()
        {
            Boolean rVal = false;
            int cnt = 0;

            // The limit is shared between the two kinds. For example, 6 video clip tags plus 4
            // video-in tags already block an eleventh tag of either kind.
            cnt = VideoClipTagCount() + VideoTagCount();
            // At 10 or more the user is told and true is returned, and every caller abandons its
            // add. The message box appears on each call that hits the limit.
            if (cnt >= 10)
            {
                DialogResult drTemp;
                drTemp = MessageBox.Show(this.Parent, "Maximum Video Clip and Video In tags already set up for this Page.  Only 10 Such tags are allowed per Page.",
                       "Maximum Tag limit reached.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                rVal = true;
            }

            return rVal;
        }
        /// <summary>
        /// Adds a specific video clip tag to this page.
        /// </summary>
        internal void AddVideoClipTag(QuaveZa.Agent.Projects.PageTags.PageTag tag, bool bConfigure)
        {
            QuaveZa.Author.Documents.Tags.VideoClipTag ttag = null;
            bool bCancelled = false;

            try
            {
                // This overload is also reached from AddPageTag during loading, so loaded projects
                // are limited too; a loaded clip beyond the tenth is skipped after the message.
                if (this.MaxVideoClipVideoTagsCountReached())
                {
                    return;
                }
                ttag = new QuaveZa.Author.Documents.Tags.VideoClipTag(m_devGraphics, m_devAudio, this, tag);

                if (bConfigure)
                {
                    NewVideoClip dlg = null;

                    try
                    {
                        dlg = new NewVideoClip(ttag);
                        if (dlg.ShowDialog(Parent) == DialogResult.Cancel)
                        {
                            bCancelled = true;
                            return;
                        }
                    }
                    catch (Exception exc)
                    {
                        Utilities.CaptureException(exc, "Page::AddVideoClipTag()-2");
                        throw exc;
                    }
                    finally
                    {
                        if (dlg != null)
                        {
                            dlg.Close();
                            dlg.Dispose();
                        }
                        dlg = null;
                    }
                }

                // Video clip tags are appended at the end of the list.
                m_arrTags.Add(ttag);

                SelectTag(ttag);

                if (TagAdded != null)
                    TagAdded(this, ttag);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AddVideoClipTag()-3");
            }
            finally
            {
                if (bCancelled && ttag != null)
                    ttag.Dispose();
                ttag = null;
            }
        }
        /// <summary>
        /// Returns rctDesired moved so its edges snap to nearby lines: grid lines, action-safe and
        /// title-safe borders, and guides, each only while that overlay is shown. Only X and Y
        /// change; the size is kept. Snapping is skipped entirely when m_bSnapOverride is set, and
        /// an exception returns rctDesired unchanged.
        /// </summary>
        private Rectangle AdjustBounds(PageTag tag, Rectangle rctDesired)
        {
            ArrayList arrValues = null;
            Rectangle rctSafeArea = Rectangle.Empty;
            Rectangle rctResult = rctDesired;
            Rectangle rctTemp = Rectangle.Empty;
            Rectangle rctSafeAreaTitle = Rectangle.Empty;
            double dGridIncriment = 0.1;
            // An edge snaps when it lies strictly less than 16 pixels from a line's coordinate.
            const int SNAP_TOLERANCE = 16;
            int iHeightDiff = 0;
            int iLeftDiff = 0;
            int iRightDiff = 0;
            int iTopDiff = 0;
            // These start at int.MaxValue so the first edge found in range is always closer than
            // the stored best.
            int iTempBottom = int.MaxValue;
            int iTempLeft = int.MaxValue;
            int iTempRight = int.MaxValue;
            int iTempTop = int.MaxValue;


            try
            {
                if (m_bSnapOverride)
                    return rctDesired;

                // Each snap line is stored as a Rectangle with zero width (vertical) or zero
                // height (horizontal). Only its X and Y take part in the tests below.
                arrValues = new ArrayList();

                if (ViewGrid)
                {
                    // The lines the grid draws (Grid.AREA_*): Large 0.20 gives lines every 20 % of
                    // the page, Small 0.05 every 5 %.
                    switch (this.GridSize)
                    {
                        case QuaveZa.Agent.Projects.Page.GridSizes.Large:
                            dGridIncriment = 0.20;
                            break;

                        case QuaveZa.Agent.Projects.Page.GridSizes.Medium:
                            dGridIncriment = 0.10;
                            break;

                        case QuaveZa.Agent.Projects.Page.GridSizes.Small:
                            dGridIncriment = 0.05;
                            break;
                    }

                    // Vertical grid lines sit at fractions of the page width. With 0.20 on a
                    // 720-wide page they fall at X = 144, 288, 432 and 576.
                    for (double d = dGridIncriment; d < 1; d += dGridIncriment)
                        arrValues.Add(new Rectangle((int)(m_pg.Size.Width * d), 0, 0, m_pg.Size.Height));

                    // Horizontal grid lines sit at the same fractions of the page height.
                    for (double d = dGridIncriment; d < 1; d += dGridIncriment)
                        arrValues.Add(new Rectangle(0, (int)(m_pg.Size.Height * d), m_pg.Size.Width, 0));
                }

                if (ViewActionSafeArea)
                {
                    rctSafeArea = Rectangle.Empty;
                    // The action-safe area is inset 5 % on each side. For 720 by 480 that gives X
                    // = 36, Y = 24, width 648 and height 432, and its four borders become snap
                    // lines.
                    rctSafeArea.X = (int)(m_pg.Size.Width * 0.05);
                    rctSafeArea.Y = (int)(m_pg.Size.Height * 0.05);
                    rctSafeArea.Width = m_pg.Size.Width - (rctSafeArea.X * 2);
                    rctSafeArea.Height = m_pg.Size.Height - (rctSafeArea.Y * 2);

                    arrValues.Add(new Rectangle(rctSafeArea.Left, rctSafeArea.Top, rctSafeArea.Width, 0));
                    arrValues.Add(new Rectangle(rctSafeArea.Left, rctSafeArea.Top, 0, rctSafeArea.Height));
                    arrValues.Add(new Rectangle(rctSafeArea.Left, rctSafeArea.Bottom, rctSafeArea.Width, 0));
                    arrValues.Add(new Rectangle(rctSafeArea.Right, rctSafeArea.Top, 0, rctSafeArea.Height));
                }
                if (ViewTitleSafeArea)
                {
                    rctSafeAreaTitle = Rectangle.Empty;
                    // The title-safe area is inset 10 %: for 720 by 480, X = 72, Y = 48, width
                    // 576, height 384.
                    rctSafeAreaTitle.X = (int)(m_pg.Size.Width * 0.1);
                    rctSafeAreaTitle.Y = (int)(m_pg.Size.Height * 0.1);
                    rctSafeAreaTitle.Width = m_pg.Size.Width - (rctSafeAreaTitle.X * 2);
                    rctSafeAreaTitle.Height = m_pg.Size.Height - (rctSafeAreaTitle.Y * 2);

                    arrValues.Add(new Rectangle(rctSafeAreaTitle.Left, rctSafeAreaTitle.Top, rctSafeAreaTitle.Width, 0));
                    arrValues.Add(new Rectangle(rctSafeAreaTitle.Left, rctSafeAreaTitle.Top, 0, rctSafeAreaTitle.Height));
                    arrValues.Add(new Rectangle(rctSafeAreaTitle.Left, rctSafeAreaTitle.Bottom, rctSafeAreaTitle.Width, 0));
                    arrValues.Add(new Rectangle(rctSafeAreaTitle.Right, rctSafeAreaTitle.Top, 0, rctSafeAreaTitle.Height));
                }

                if (ViewGuides)
                {
                    // A horizontal guide adds a full-width line at its offset, and a vertical
                    // guide adds a full-height line; any other orientation adds nothing.
                    foreach (Guide guide in m_arrGuides)
                    {
                        if (guide.SourceGuide.Orientation == QuaveZa.Agent.Projects.Page.GuideOrientations.Horizontal)
                            arrValues.Add(new Rectangle(0, guide.SourceGuide.Offset, m_pg.Size.Width, 0));
                        else if (guide.SourceGuide.Orientation == QuaveZa.Agent.Projects.Page.GuideOrientations.Vertical)
                            arrValues.Add(new Rectangle(guide.SourceGuide.Offset, 0,  0, m_pg.Size.Height));
                    }
                }

                foreach (Rectangle rctTest in arrValues)
                {
                    // A 32 by 32 box centred on the line's (X, Y) origin defines the capture
                    // range. Because only X and Y are tested, every entry can snap horizontally at
                    // its X and vertically at its Y; a grid row with X = 0 also captures left
                    // edges near 0.
                    rctTemp = new Rectangle();
                    rctTemp.X = rctTest.X - SNAP_TOLERANCE;
                    rctTemp.Y = rctTest.Y - SNAP_TOLERANCE;
                    rctTemp.Width = SNAP_TOLERANCE * 2;
                    rctTemp.Height = SNAP_TOLERANCE * 2;

                    // When the right edge is near the line's X, the rectangle moves so its right
                    // edge lands on it. Example: X 100 and width 50 give a right edge of 150; a
                    // line at 144 gives a difference of 6 and a new X of 94.
                    if (rctDesired.Right > rctTemp.Left && rctDesired.Right < rctTemp.Right)
                    {
                        iRightDiff = rctDesired.Right - rctTest.X;
                        // A line wins only if it is closer than the best right-edge match so far.
                        // The left-edge test keeps its own best, and whichever of the two updates
                        // later overwrites rctResult.X.
                        if (Math.Abs(iRightDiff) < Math.Abs(iTempRight))
                        {
                            iTempRight = iRightDiff;
                            rctResult.X = rctTest.X - rctResult.Width;
                        }
                    }

                    // When the left edge is near the line's X, the left edge is placed on it.
                    // Example: left 45 and a line at 40 are in range (24 to 56, exclusive), the
                    // difference is 5, and the new X is 40.
                    if (rctDesired.Left > rctTemp.Left && rctDesired.Left < rctTemp.Right)
                    {
                        iLeftDiff = rctDesired.Left - rctTest.X;
                        if (Math.Abs(iLeftDiff) < Math.Abs(iTempLeft))
                        {
                            iTempLeft = iLeftDiff;
                            rctResult.X = rctTest.X;
                        }
                    }

                    // Bottom and top work like right and left on the Y axis, each tracking its own
                    // closest line, and the later update sets rctResult.Y.
                    if (rctDesired.Bottom > rctTemp.Top && rctDesired.Bottom < rctTemp.Bottom)
                    {
                        iHeightDiff = rctDesired.Bottom - rctTest.Y;
                        if (Math.Abs(iHeightDiff) < Math.Abs(iTempBottom))
                        {
                            iTempBottom = iHeightDiff;
                            rctResult.Y = rctTest.Y - rctResult.Height;
                        }
                    }

                    if (rctDesired.Top > rctTemp.Top && rctDesired.Top < rctTemp.Bottom)
                    {
                        iTopDiff = rctDesired.Top - rctTest.Y;
                        if (Math.Abs(iTopDiff) < Math.Abs(iTempTop))
                        {
                            iTempTop = iTopDiff;
                            rctResult.Y = rctTest.Y;
                        }
                    }
                }

                return rctResult;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::AdjustBounds()");
                // On failure the caller gets the unsnapped rectangle back.
                return rctDesired;
            }
            finally
            {
                arrValues = null;
            }
        }
        /// <summary>
        /// Examines the current Page for an existing AudioTag.
        /// </summary>
        private int ContainsAudioTag()
        {
            // index starts at -1 and is incremented before the test, so the first tag is index 0.
            // The first exact type match is returned, and -1 means none was found or the scan
            // failed.
            int index = -1;

            try
            {
                foreach (PageTag temp in m_arrTags)
                {
                    index++;
                    if (temp.GetType().Equals(typeof (QuaveZa.Author.Documents.Tags.AudioTag)))
                        return index;
                }

                return -1;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::ContainsAudioTag()");
                return -1;
            }
        }
        /// <summary>
        /// Examines the current Page for an existing CrawlTag.
        /// </summary>
        private int ContainsCrawlTag()
        {
            // Same scan as ContainsAudioTag, matching the author CrawlTag type exactly.
            int index = -1;

            try
            {
                foreach (PageTag temp in m_arrTags)
                {
                    index++;
                    if (temp.GetType().Equals(typeof (QuaveZa.Author.Documents.Tags.CrawlTag)))
                        return index;
                }

                return -1;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::ContainsCrawlTag()");
                return -1;
            }
        }
        /// <summary>
        /// Counts the CrawlTags set up for this Page.
        /// </summary>
        private int CrawlTagCount()
        {
            // Counts exact type matches only, and returns -1 instead of a count if the scan
            // throws.
            int cnt = 0;

            try
            {
                foreach (PageTag temp in m_arrTags)
                {
                    if (temp.GetType().Equals(typeof (QuaveZa.Author.Documents.Tags.CrawlTag)))
                        cnt++;
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::CrawlTagCount()");
                return -1;
            }

            return cnt;
        }
        /// <summary>
        /// Counts the Video In tags set up for this Page.
        /// </summary>
        private int VideoTagCount()
        {
            // Counts author VideoTag entries, one half of the shared ten-tag video limit; returns
            // -1 on failure.
            int cnt = 0;

            try
            {
                foreach (PageTag temp in m_arrTags)
                {
                    if (temp.GetType().Equals(typeof (QuaveZa.Author.Documents.Tags.VideoTag)))
                        cnt++;
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::VideoTagCount()");
                return -1;
            }

            return cnt;
        }
        /// <summary>
        /// Examines the current Page for an existing GPIOTag.
        /// </summary>
        private int ContainsGPIOTag()
        {
            // Same first-match scan, for the author GPIOTag type.
            int index = -1;

            try
            {
                foreach (PageTag temp in m_arrTags)
                {
                    index++;
                    if (temp.GetType().Equals(typeof (QuaveZa.Author.Documents.Tags.GPIOTag)))
                        return index;
                }

                return -1;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::ContainsGPIOTag()");
                return -1;
            }
        }
        /// <summary>
        /// Examines the current Page for an existing RS232Tag.
        /// </summary>
        private int ContainsRS232Tag()
        {
            // First-match scan used by AddRS232Tag to enforce one RS232 tag per page.
            int index = -1;

            try
            {
                foreach (PageTag temp in m_arrTags)
                {
                    index++;
                    if (temp.GetType().Equals(typeof (QuaveZa.Author.Documents.Tags.RS232Tag)))
                        return index;
                }

                return -1;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::ContainsRS232Tag()");
                return -1;
            }
        }
        /// <summary>
        /// Examines the current Page for an existing VideoTag.
        /// </summary>
        private int ContainsVideoTag()
        {
            // First-match scan for the author VideoTag type.
            int index = -1;

            try
            {
                foreach (PageTag temp in m_arrTags)
                {
                    index++;
                    if (temp.GetType().Equals(typeof (QuaveZa.Author.Documents.Tags.VideoTag)))
                        return index;
                }

                return -1;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::ContainsVideoTag()");
                return -1;
            }
        }
        /// <summary>
        /// Examines the current Page for an existing VideoClipTag.
        /// </summary>
        private int ContainsVideoClipTag()
        {
            // First-match scan for the author VideoClipTag type.
            int index = -1;

            try
            {
                foreach (PageTag temp in m_arrTags)
                {
                    index++;
                    if (temp.GetType().Equals(typeof (QuaveZa.Author.Documents.Tags.VideoClipTag)))
                        return index;
                }

                return -1;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::ContainsVideoClipTag()");
                return -1;
            }
        }
        /// <summary>
        /// Counts the Video Clip tags set up for this Page.
        /// </summary>
        private int VideoClipTagCount()
        {
            // Counts author VideoClipTag entries, the other half of the shared video limit.
            int cnt = 0;

            try
            {
                foreach (PageTag temp in m_arrTags)
                {
                    if (temp.GetType().Equals(typeof (QuaveZa.Author.Documents.Tags.VideoClipTag)))
                        cnt++;
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::VideoClipTagCount()");
                return -1;
            }

            return cnt;
        }
        /// <summary>
        /// Copies whichever tag is currently selected; with nothing selected, CopyTag returns
        /// without touching the clipboard.
        /// </summary>
        internal void CopySelectedTag()
        {
            CopyTag(m_tagSelected);
        }
        internal void CopyTag(PageTag tag)
        {
            if (tag == null)
                return;

            string str = tag.GenerateClipboardString();

            // Each copy resets both paste offsets to 10, whether or not any text reaches the
            // clipboard.
            m_iBoundsPasteOffsetX = 10;
            m_iBoundsPasteOffsetY = 10;

            // Clipboard.SetText rejects an empty string, so an empty result leaves the clipboard
            // as it was.
            if (str.Length > 0)
                Clipboard.SetText(str);
        }
        /// <summary>
        /// Cuts the selected tag; a null selection does nothing.
        /// </summary>
        internal void CutSelectedTag()
        {
            CutTag(m_tagSelected);
        }
        /// <summary>
        /// Cuts the specified tag to the clipboard.
        /// </summary>
        internal void CutTag(PageTag tag)
        {
            if (tag == null)
                return;
            
            // The copy comes first so the clipboard string is generated while the tag is still on
            // the page, before DeleteTag runs with the cut-operation reason.
            this.CopyTag(tag);
            this.DeleteTag(tag, Page.DeleteTag_Reasons.CutOperation);
        }
        internal void FlushTagsToSourcePage()
        {
            try
            {
                // All tags are removed from the agent page first, so it ends up holding exactly
                // the author tags' agent tags, in m_arrTags order.
                m_pg.RemoveAllTags();

                foreach (PageTag tag in m_arrTags)
                    m_pg.AddTag(tag.AgentTag);
            }
            catch (Exception exc)
            {
                // If an add throws, the error is logged and the agent page keeps only the tags
                // added before it.
                Utilities.CaptureException(exc, "Page::FlushTagsToSourcePage()");
            }
        }
        /// <summary>
        /// Makes tag the selected one, clearing the Selected flag on the previous tag first;
        /// passing null deselects and leaves the spinners at their last values.
        /// </summary>
        internal void SelectTag(PageTag tag)
        {
            bool bOldValue = false;

            try
            {
                // The previous flag value is saved and restored in finally, so nested calls leave
                // m_bInternalChange as they found it while it stays raised during the spinner
                // updates.
                bOldValue = m_bInternalChange;
                m_bInternalChange = true;

                if (m_tagSelected != null)
                    m_tagSelected.Selected = false;

                m_tagSelected = tag;

                if (m_tagSelected != null)
                {
                    m_tagSelected.Selected = true;

                    // The spinners are loaded from the agent tag's bounds. A bound outside a
                    // spinner's Minimum and Maximum makes NumericUpDown.Value throw, which lands
                    // in the catch.
                    spnPositionX.Value = (decimal)m_tagSelected.AgentTag.BoundsX;
                    spnPositionY.Value = (decimal)m_tagSelected.AgentTag.BoundsY;
                    spnSizeWidth.Value = (decimal)m_tagSelected.AgentTag.BoundsWidth;
                    spnSizeHeight.Value = (decimal)m_tagSelected.AgentTag.BoundsHeight;
                }

                // TagSelected is raised with the new selection, including null.
                if (TagSelected != null)
                    TagSelected(m_tagSelected);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Page::SelectTag()");
                // After any failure the page is left with no selected tag.
                m_tagSelected = null;
            }
            finally
            {
                m_bInternalChange = bOldValue;
            }
        }
        #endregion
    }
    #endregion
}
