/*
 * Lists the tags of one page in a tree with three root nodes, Background, Tags and Program, and
 * turns user actions on that tree into events. Setting Page rebuilds the tree through
 * RefreshListing, which stores each PageTag in its node's Tag and files RS232 and GPIO tags under
 * Program and every other tag under Tags. Selecting a node raises BackgroundSelected or
 * TagSelected, and the Delete key raises DeleteTag. Dragging one child of Tags onto another calls
 * the page's ReorderTag and then rebuilds the tree. SelectNode and GetNextNode search only the
 * direct children of Tags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaveZa.Author.Documents;
using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Tools
{
    public partial class PageHierarchy : UserControl
    {
        /// <summary>
        /// Set to true while AfterSelect raises its events, so that a selection made by a
        /// subscriber during that call (for example through SelectNode) does not raise a second
        /// event. AfterSelect restores the previous value in its finally block.
        /// </summary>
        bool m_bInternalChange = false;

        #region Data Members

        /// <summary>
        /// The page being listed. RefreshListing reads it without a null check, so it must be set
        /// before a refresh runs.
        /// </summary>
        Page m_pg;
        /// <summary>
        /// The three root nodes are created on the first RefreshListing and reused after that, and
        /// only their children are rebuilt. They are reset to null when Page is set to null.
        /// </summary>
        TreeNode m_ndBackground;
        TreeNode m_ndTags;
        TreeNode m_ndProgram;
        #endregion

        #region Events
        
        public delegate void BackgroundSelected_Delegate(PageHierarchy tlb);
        public event BackgroundSelected_Delegate BackgroundSelected;

        /// <summary>
        /// Raised with the selected node's PageTag when Delete is pressed. The tree itself is only
        /// rebuilt when Page is set or RefreshListing is called again.
        /// </summary>
        public delegate void DeleteTag_Delegate(PageHierarchy tlb, PageTag tag);
        public event DeleteTag_Delegate DeleteTag;

        public delegate void TagSelected_Delegate(PageHierarchy tlb, PageTag tag);
        public event TagSelected_Delegate TagSelected;
        #endregion

        #region Properties
        /// <summary>
        /// This property can only be written. Assigning a page rebuilds the tree for it at once.
        /// </summary>
        internal Page Page
        {
            set
            {
                this.m_pg = value;
                // No page (the last one closed) leaves the tree empty.
                if (value == null)
                {
                    this.tvw.Nodes.Clear();
                    // Clearing the tree detaches the root nodes, so their fields must be nulled as
                    // well. Otherwise the next refresh would clear and fill nodes that are no
                    // longer in the tree.
                    m_ndBackground = m_ndTags = m_ndProgram = null;
                    return;
                }
                // Refresh the listing
                this.RefreshListing();
            }
        }
        #endregion

        #region Event Handlers
        private void tvw_DragDrop(object sender, DragEventArgs e)
        {
            Point pt = Point.Empty;
            TreeNode ndDragOver = null;
            TreeNode ndDrag = null;

            // Catch Exceptions
            try
            {
                // Get Last Hit Node
                pt = this.tvw.PointToClient(new Point(e.X, e.Y));
                // The drop point arrives in screen coordinates and is converted to tree client
                // coordinates before the hit test.
                ndDragOver = this.tvw.HitTest(pt.X, pt.Y).Node;

                // Check Node (Child Directory Drop Only)
                if (ndDragOver.Parent == this.m_ndTags)
                {
                    // Check Data Format
                    if (e.Data.GetDataPresent(typeof(TreeNode)) == false) { return; }

                    ndDrag = (TreeNode)e.Data.GetData(typeof(TreeNode));

                    // The dragged tag takes the drop target's place in the page's order (tags shown
                    // under Program count too, so the target's own page index is used).
                    m_pg.ReorderTag((PageTag)ndDrag.Tag, m_pg.m_arrTags.IndexOf((PageTag)ndDragOver.Tag));

                    // The tree is rebuilt from the page's new order rather than moving the node by
                    // hand. The current selection is kept by its tag object.
                    RefreshListing();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "PageHierarchy::tvw_DragDrop()");
            }
            finally
            {
                ndDragOver = null;
                ndDrag = null;
            }
        }
        /// <summary>
        /// Starts a drag only for direct children of Tags. Root nodes have a null Parent and
        /// Program children have a different one, so neither can be dragged.
        /// </summary>
        private void tvw_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode nd;

            // Check Type
            if (e.Item.GetType().Equals(typeof(TreeNode)))
            {
                nd = (TreeNode)e.Item;

                // Check Parent (No null return on root)
                if (nd.Parent == this.m_ndTags)
                {
                    // The TreeNode itself is the drag data, which is the format that DragOver and
                    // DragDrop check for with typeof(TreeNode).
                    DoDragDrop(nd, DragDropEffects.Move);
                }
            }
        }
        /// <summary>
        /// Shows Move only over a child of Tags and None over any other node. If the data is not a
        /// TreeNode, Effect is left unchanged.
        /// </summary>
        private void tvw_DragOver(object sender, DragEventArgs e)
        {
            Point pt = Point.Empty;
            TreeNode nd = null;

            // Catch Exceptions
            try
            {
                // Check Data Format
                if (e.Data.GetDataPresent(typeof(TreeNode)))
                {
                    pt = this.tvw.PointToClient(new Point(e.X, e.Y));

                    nd = this.tvw.HitTest(pt.X, pt.Y).Node;

                    if (nd.Parent == this.m_ndTags)
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "PageHierarchy::tvw_DragOver()");
            }
            finally
            {
                nd = null;
            }
        }
        private void tvw_KeyDown(object sender, KeyEventArgs e)
        {
            
            // Catch Exceptions
            try
            {
                if (e.KeyCode.Equals(Keys.Delete))
                {
                    // IsSubclassOf matches only types derived from PageTag, so nodes whose Tag is
                    // not a PageTag subclass raise nothing.
                    if ((tvw.SelectedNode.Tag.GetType().IsSubclassOf(typeof(PageTag)))
                        && this.DeleteTag != null)
                    {
                        this.DeleteTag((PageHierarchy)this, (PageTag)tvw.SelectedNode.Tag);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "PageHierarchy::tvw_KeyDown()");
            }   
        }
        /// <summary>
        /// Maps a user or code-driven selection to an event. Background raises BackgroundSelected,
        /// and children of Tags or Program raise TagSelected. Root nodes Tags and Program raise
        /// nothing.
        /// </summary>
        private void tvw_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Boolean bInternal = false;

            // Catch Exceptions
            try
            {
                // Check Data
                if (m_bInternalChange)
                {
                    return;
                }

                // The old flag value is saved and restored in finally, so the early return for a
                // null node still resets it.
                bInternal = m_bInternalChange;
                m_bInternalChange = true;

                if (e.Node == null)
                {
                    return;
                }

                if (e.Node == this.m_ndBackground)
                {
                    if (this.BackgroundSelected != null)
                    {
                        this.BackgroundSelected((PageHierarchy)this);
                    }
                }
                else if (e.Node.Parent == this.m_ndTags || e.Node.Parent == this.m_ndProgram)
                {
                    if (this.TagSelected != null)
                    {
                        // Children of Program count as tags here, even though SelectNode and
                        // GetNextNode never look at them.
                        this.TagSelected((PageHierarchy)this, (PageTag)e.Node.Tag);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "PageHierarchy::tvw_AfterSelect()");
            }
            finally
            {
                m_bInternalChange = bInternal;
            }
            
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor (Default)
        /// </summary>
        public PageHierarchy()
        {
            // Catch Exceptions
            try
            {
                // Initialize
                this.InitializeComponent();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "PageHierarchy::PageHierarchy()");
            }
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// Rebuilds the children of the three roots from the page. It remembers the selected node's
        /// Tag by reference and reselects the new node that wraps the same tag. Selecting the
        /// Background node leaves selTag null, and that node is reused, so its selection survives
        /// unchanged.
        /// </summary>
        internal void RefreshListing()
        {
            TreeNode ndSelected = null;
            Boolean bUpdated = false;
            object selTag = null;

            try
            {
                if (this.tvw.SelectedNode != null)
                {
                    selTag = this.tvw.SelectedNode.Tag;
                }
                this.tvw.BeginUpdate();
                // EndUpdate in finally runs only if BeginUpdate was reached.
                bUpdated = true;

                if (m_ndBackground == null)
                {
                    m_ndBackground = new TreeNode("Background", 1, 1);
                    this.tvw.Nodes.Add(m_ndBackground);
                }
                else
                {
                    m_ndBackground.Nodes.Clear();
                }

                if (m_ndTags == null)
                {
                    m_ndTags = new TreeNode("Tags", 2, 2);
                    this.tvw.Nodes.Add(m_ndTags);
                }
                else
                {
                    m_ndTags.Nodes.Clear();
                }

                if (m_ndProgram == null)
                {
                    m_ndProgram = new TreeNode("Program", 3, 3);
                    this.tvw.Nodes.Add(m_ndProgram);
                }
                else
                {
                    m_ndProgram.Nodes.Clear();
                }

                // The roots are expanded before their children are added.
                tvw.ExpandAll();

                // Loop
                for (int i = (m_pg.Length - 1); i >= 0; i--)
                {
                    try
                    {
                        // Declarations
                        PageTag tag = m_pg[i];
                        // Tags is the default parent. Only RS232 and GPIO nodes are moved to
                        // Program.
                        TreeNode ndParent = m_ndTags;
                        TreeNode nd = null;

                        // Determine Type
                        if (tag.GetType().Equals(typeof(VideoTag)))
                        {
                            nd = new TreeNode("Video", 4, 4);
                        }
                        else if (tag.GetType().Equals(typeof(VideoClipTag)))
                        {
                            nd = new TreeNode("Video Clip", 5, 5);
                        }
                        else if (tag.GetType().Equals(typeof(GraphicTag)))
                        {
                            nd = new TreeNode("Graphic", 6, 6);
                        }
                        else if (tag.GetType().Equals(typeof(CrawlTag)))
                        {
                            nd = new TreeNode("Crawl", 7, 7);
                        }
                        else if (tag.GetType().Equals(typeof(TextTag)))
                        {
                            nd = new TreeNode("Text", 8, 8);
                        }
                        else if (tag.GetType().Equals(typeof(AudioTag)))
                        {
                            nd = new TreeNode("Audio", 9, 9);
                        }
                        else if (tag.GetType().Equals(typeof(ClockTag)))
                        {
                            nd = new TreeNode("Clock", 10, 10);
                        }
                        else if (tag.GetType().Equals(typeof(RS232Tag)))
                        {
                            nd = new TreeNode("RS232", 11, 11);
                            ndParent = m_ndProgram;
                        }
                        else if (tag.GetType().Equals(typeof(GPIOTag)))
                        {
                            nd = new TreeNode("GPIO", 12, 12);
                            ndParent = m_ndProgram;
                        }
                        else if (tag.GetType().Equals(typeof(MenuTag)))
                        {
                            nd = new TreeNode("Menu", 13, 13);
                        }
                        else if (tag.GetType().Equals(typeof(ButtonTag)))
                        {
                            // Button nodes use image 0, the list's blank icon.
                            nd = new TreeNode("Button", 0, 0);
                        }
                        else if (tag.GetType().Equals(typeof(UnknownTag)))
                        {
                            nd = new TreeNode("Unknown", 14, 14);
                        }

                        nd.Tag = tag;
                        if (Object.ReferenceEquals(selTag, tag))
                        {
                            ndSelected = nd;
                        }

                        // Node
                        ndParent.Nodes.Add(nd);
                    }
                    catch (Exception ex)
                    {
                        // An error here skips only this tag, and the rest of the page is still
                        // listed.
                        Utilities.CaptureException(ex, "PageHierarchy::RefreshListing()");
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "PageHierarchy::RefreshListing()-1");
                // The finally block still runs after this return, so EndUpdate and the selection
                // restore are not skipped.
                return;
            }
            finally
            {
                if (bUpdated)
                {
                    this.tvw.EndUpdate();
                }
                if (ndSelected != null)
                {
                    // Setting SelectedNode raises AfterSelect. Restoring the selection therefore
                    // raises TagSelected again, unless m_bInternalChange is already set.
                    this.tvw.SelectedNode = ndSelected;
                }
                ndSelected = null;
                selTag = null;
            }
        }
        /// <summary>
        /// A null tag clears the selection. Otherwise the first child of Tags holding that exact
        /// object is selected, which raises AfterSelect. A tag listed under Program is never found,
        /// so the selection stays as it was.
        /// </summary>
        internal void SelectNode(PageTag tag)
        {
            try
            {
                if (tag == null)
                {
                    this.tvw.SelectedNode = (TreeNode)null;
                }
                else if (this.m_ndTags != null)
                {
                    foreach (TreeNode nd in this.m_ndTags.Nodes)
                    {
                        if (nd.Tag == tag)
                        {
                            this.tvw.SelectedNode = nd;
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "PageHierarchy::SelectNode()");
            }
        }
        /// <summary>
        /// Returns the tag of the Tags child that follows the given tag's node, or the first child
        /// when tag is null. Because the tree lists tags in reverse page order, for page tags [A
        /// Text, B RS232, C Graphic] the Tags children are C then A. In that case GetNextNode(null)
        /// is C and GetNextNode(C) is A. GetNextNode(A) is null because A is the last child, and
        /// GetNextNode(B) is null because B sits under Program.
        /// </summary>
        public PageTag GetNextNode(PageTag tag)
        {
            PageTag rtn = null;

            // Catch Exceptions
            try
            {
                if (m_ndTags != null)
                {
                    if (tag == null)
                    {
                        if (this.m_ndTags.Nodes.Count > 0)
                        {
                            TreeNode nd = this.m_ndTags.FirstNode;
                            rtn = (PageTag)nd.Tag;
                        }
                    }
                    else
                    {
                        bool bGetNext = false;
                        foreach (TreeNode nd in this.m_ndTags.Nodes)
                        {
                            if (bGetNext)
                            {
                                rtn = (PageTag)nd.Tag;
                                break;
                            }

                            // The match is by reference. The following iteration returns that
                            // node's successor, or the loop ends with null.
                            if (nd.Tag == tag)
                            {
                                bGetNext = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "PageHierarchy::GetNextNode()");
            }
            return rtn;
        }
        #endregion
    }
}
