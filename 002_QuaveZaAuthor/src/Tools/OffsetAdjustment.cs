/*
 * Lets the user pick a small horizontal and vertical offset, either by dragging on a square panel
 * or by editing two spinners, and reports each change through OffsetChanged. A drag turns the
 * pointer position into an offset from the panel's centre and passes it to the Offset setter. The
 * setter bounds each axis with the spinner limits, writes both spinners, repaints and raises the
 * event once. Direct spinner edits repaint and raise the event themselves. The panel draws a
 * centre cross, edge ticks and a red marker at the current offset.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace QuaveZa.Author.Tools
{
    internal partial class OffsetAdjustment : UserControl
    {
        #region Events
        /// <summary>
        /// Receives the offset in pixels from the panel centre, horizontal first, matching the
        /// spinner values.
        /// </summary>
        public delegate void OffsetChanged_Delegate(int iHorizontal, int iVertical);
        public event OffsetChanged_Delegate OffsetChanged;
        #endregion

        #region Fields
        /// <summary>
        /// True only while the Offset setter writes the spinners. Their ValueChanged handlers then
        /// skip the repaint and the event, which the setter does once after both are set.
        /// </summary>
        private bool m_bInternalChange;
        /// <summary>
        /// Set by a left-button press on the panel and cleared on release. CalculateEdgeOffset
        /// ignores the pointer unless this is set.
        /// </summary>
        private bool m_bMouseDown;
        #endregion

        #region Properties
        public Point Offset
        {
            get
            {
                return (new Point((int)this.spnEdgeHorizontal.Value, (int)this.spnEdgeVertical.Value));
            }
            // value is a copy of the caller's Point, so bounding its X and Y here does not change
            // the caller's variable.
            set
            {
                try
                {
                    // Without this flag, writing the horizontal spinner would raise OffsetChanged
                    // with the new X and the old Y before the vertical spinner is written.
                    this.m_bInternalChange = true;

                    // Numbers.Bind receives each spinner's Minimum and Maximum because
                    // NumericUpDown.Value throws ArgumentOutOfRangeException for values outside
                    // them.
                    value.X = QuaveZa.Agent.Util.Math.Numbers.Bind(value.X, (int)this.spnEdgeHorizontal.Minimum, (int)this.spnEdgeHorizontal.Maximum);
                    value.Y = QuaveZa.Agent.Util.Math.Numbers.Bind(value.Y, (int)this.spnEdgeVertical.Minimum, (int)this.spnEdgeVertical.Maximum);

                    this.spnEdgeHorizontal.Value = value.X;
                    this.spnEdgeVertical.Value = value.Y;
                    this.pnlOffset.Refresh();

                    if (this.OffsetChanged != null)
                    {
                        this.OffsetChanged(value.X, value.Y);
                    }
                }
                catch (Exception x)
                {
                    Utilities.CaptureException(x, "OffsetAdjustment::Offset()");
                }
                finally
                {
                    // Runs even when an assignment throws, so later spinner edits are not left
                    // muted.
                    this.m_bInternalChange = false;
                }
            }
        }
        #endregion

        #region Event Handlers
        private void pnlOffset_Paint(object sender, PaintEventArgs e)
        {
            Point ptCenter = Point.Empty;
            try
            {
                // Uses integer halves, so a 40 by 40 panel has its centre at (20, 20).
                ptCenter = new Point(this.pnlOffset.Width / 2, this.pnlOffset.Height / 2);
                e.Graphics.Clear(this.pnlOffset.BackColor);
                // The 3 by 3 marker starts one pixel up and left so that it is centred on centre
                // plus offset. For example, offset (10, -15) fills (29, 4) to (31, 6).
                e.Graphics.FillRectangle(Brushes.Red, new Rectangle((int)((decimal)ptCenter.X + this.spnEdgeHorizontal.Value - 1), (int)((decimal)ptCenter.Y + this.spnEdgeVertical.Value - 1), 3, 3));
                e.Graphics.DrawLine(Pens.Black, new Point(ptCenter.X - 2, ptCenter.Y), new Point(ptCenter.X + 2, ptCenter.Y));
                e.Graphics.DrawLine(Pens.Black, new Point(ptCenter.X, ptCenter.Y - 2), new Point(ptCenter.X, ptCenter.Y + 2));
                // Width - 1 and Height - 1 keep the border's right and bottom edges inside the
                // panel, because DrawRectangle outlines one pixel past the given size.
                e.Graphics.DrawRectangle(Pens.Gray, new Rectangle(Point.Empty, new Size(this.pnlOffset.Width - 1, this.pnlOffset.Height - 1)));
                e.Graphics.DrawLine(Pens.Gray, 0, (this.pnlOffset.Height / 2), 6, (this.pnlOffset.Height / 2));
                e.Graphics.DrawLine(Pens.Gray, this.pnlOffset.Width - 1, (this.pnlOffset.Height / 2), this.pnlOffset.Width - 7, (this.pnlOffset.Height / 2));
                e.Graphics.DrawLine(Pens.Gray, (this.pnlOffset.Width / 2), 0, (this.pnlOffset.Width / 2), 6);
                e.Graphics.DrawLine(Pens.Gray, (this.pnlOffset.Width / 2), this.pnlOffset.Height - 1, (this.pnlOffset.Width / 2), this.pnlOffset.Height - 7);
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "OffsetAdjustment::pnlOffset_Paint()");
            }
        }
        private void pnlOffset_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Only the left button starts a drag. The flag is set before the calculation
                // because CalculateEdgeOffset does nothing without it.
                if (e.Button == MouseButtons.Left)
                {
                    this.m_bMouseDown = true;
                    this.CalculateEdgeOffset(e.Location.X, e.Location.Y);
                }
            }
            catch (Exception x)
            {
                QuaveZa.Agent.Utilities.Debug.CaptureException(x);
                Utilities.CaptureException(x, "OffsetAdjustment::pnlOffset_MouseDown()");
            }
        }
        private void pnlOffset_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if ((e.Button == MouseButtons.Left))
                {
                    this.CalculateEdgeOffset(e.Location.X, e.Location.Y);
                }
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "OffsetAdjustment::pnlOffset_MouseMove()");
            }
        }
        private void pnlOffset_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    this.CalculateEdgeOffset(e.Location.X, e.Location.Y);
                    this.m_bMouseDown = false;
                }
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "OffsetAdjustment::pnlOffset_MouseUp()");
            }
        }
        /// <summary>
        /// Runs for user edits to this spinner. Writes made by the Offset setter return early
        /// because that setter repaints and raises the event itself.
        /// </summary>
        private void spnEdgeHorizontal_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_bInternalChange)
                {
                    return;
                }

                this.pnlOffset.Refresh();
                if (this.OffsetChanged != null)
                {
                    this.OffsetChanged((int)this.spnEdgeHorizontal.Value, (int)this.spnEdgeVertical.Value);
                }
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "OffsetAdjustment::spnEdgeHorizontal_ValueChanged()");
            }
        }
        private void spnEdgeVertical_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_bInternalChange)
                {
                    return;
                }

                this.pnlOffset.Refresh();
                if (this.OffsetChanged != null)
                {
                    this.OffsetChanged((int)this.spnEdgeHorizontal.Value, (int)this.spnEdgeVertical.Value);
                }
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "OffsetAdjustment::spnEdgeVertical_ValueChanged()");
            }
        }
        #endregion

        #region Constructors
        public OffsetAdjustment()
        {
            try
            {
                // Set before InitializeComponent. These styles apply to this control, not to the
                // panel: it paints itself through a double buffer and keeps its width and height
                // fixed when auto-scaled.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.FixedWidth | ControlStyles.FixedHeight | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                this.InitializeComponent();
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "OffsetAdjustment::OffsetAdjustment()");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Turns a pointer position into an offset from the panel centre. On a 40 by 40 panel, (30,
        /// 5) gives (10, -15). The result goes through the Offset setter, so it is bounded, shown
        /// in the spinners and reported once.
        /// </summary>
        private void CalculateEdgeOffset(int iMouseX, int iMouseY)
        {
            Point ptCenter = Point.Empty;
            Point ptOffset = Point.Empty;
            try
            {
                if (this.m_bMouseDown)
                {
                    ptOffset = new Point(iMouseX - (this.pnlOffset.Width / 2), iMouseY - (this.pnlOffset.Height / 2));
                    this.Offset = ptOffset;
                    this.pnlOffset.Refresh();
                }
            }
            catch (Exception x)
            {
                Utilities.CaptureException(x, "OffsetAdjustment::CalculateEdgeOffset()");
            }
        }
        #endregion
    }
}
