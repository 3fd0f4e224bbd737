/*
 * Paints a zoomable ruler as a WinForms user control, either horizontal or vertical, with three
 * levels of tick marks and a red cross-hair at the current mouse position. Every public property
 * setter stores its value and calls Refresh, so any change repaints the whole control through
 * Ruler_Paint. Ruler_Paint turns each tick spacing and ZoomLevel into a step in value units and
 * walks values from MinimumValue up to MaximumValue. It maps each value to a pixel as
 * MinimumOffset + value * ZoomLevel and hands that pixel to the helper for the orientation. Errors
 * in construction and drawing go to Utilities.CaptureException instead of being thrown.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion
namespace QuaveZa.Author.Documents
{
    public class Ruler : System.Windows.Forms.UserControl
    {
        #region Constructors
        /// <summary>
        /// If InitializeComponent throws before its last lines run, the error is only captured, and
        /// the control can be left without its Paint handler and styling.
        /// </summary>
        public Ruler()
            : base()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Ruler::Ruler()");
            }
            finally
            {
                //Nothing.
            }
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Fills a white strip MajorTicks pixels wide to the right of the tick, draws the
        /// full-height line, and writes the value label just right of it. The label reverses the
        /// pixel mapping: with MinimumOffset 20 and zoom 2, value 50 sits at x 120 and reads back
        /// as (120 - 20) / 2 = 50.
        /// </summary>
        private void DrawMajorTick_Horizontal(Graphics gfx, int iTickX)
        {
            try
            {
                gfx.FillRectangle(Brushes.White, new Rectangle(iTickX, 0, this.m_iMajorTicks, this.Height));

                gfx.DrawLine(Pens.Black, new Point(iTickX, 0), new Point(iTickX, this.Height));
                gfx.DrawString(
                    ((int)((iTickX - this.m_iMinimumOffset) / this.ZoomLevel)).ToString(), 
                    this.Font, 
                    Brushes.Black, 
                    iTickX + 1,
                    0);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Ruler::DrawMajorTick_Horizontal()");
            }
            finally
            {
                //Nothing.
            }
        }
        /// <summary>
        /// Mirrors the horizontal major tick: the white strip runs downward from the tick, the line
        /// spans the full width, and the label sits at the left edge one pixel below the line.
        /// </summary>
        private void DrawMajorTick_Vertical(Graphics gfx, int iTickY)
        {
            try
            {
                gfx.FillRectangle(Brushes.White, new Rectangle(0, iTickY, this.Width, this.m_iMajorTicks));

                gfx.DrawLine(Pens.Black, new Point(0, iTickY), new Point(this.Width, iTickY));
                gfx.DrawString(
                    ((int)((iTickY - this.m_iMinimumOffset) / this.ZoomLevel)).ToString(), 
                    this.Font, 
                    Brushes.Black, 
                    0,
                    iTickY + 1);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Ruler::DrawMajorTick_Vertical()");
            }
            finally
            {
                //Nothing.
            }
        }
        /// <summary>
        /// Micro ticks are 3 pixels long and rise from the bottom edge, half the length of minor
        /// ticks.
        /// </summary>
        private void DrawMicroTick_Horizontal(Graphics gfx, int iTickX)
        {
            try
            {
                gfx.DrawLine(Pens.Black, new Point(iTickX, this.Height - 3), new Point(iTickX, this.Height));
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Ruler::DrawMicroTick_Horizontal()");
            }
            finally
            {
                //Nothing.
            }
        }
        /// <summary>
        /// Micro ticks are 3 pixels long and reach in from the right edge.
        /// </summary>
        private void DrawMicroTick_Vertical(Graphics gfx, int iTickY)
        {
            try
            {
                gfx.DrawLine(Pens.Black, new Point(this.Width - 3, iTickY), new Point(this.Width, iTickY));
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Ruler::DrawMicroTick_Vertical()");
            }
            finally
            {
                //Nothing.
            }
        }
        /// <summary>
        /// Minor ticks are 6 pixels long and rise from the bottom edge, so they stay shorter than
        /// major ticks, which span the full height.
        /// </summary>
        private void DrawMinorTick_Horizontal(Graphics gfx, int iTickX)
        {
            try
            {
                gfx.DrawLine(Pens.Black, new Point(iTickX, this.Height - 6), new Point(iTickX, this.Height));
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Ruler::DrawMinorTick_Horizontal()");
            }
            finally
            {
                //Nothing.
            }
        }
        /// <summary>
        /// Minor ticks are 6 pixels long and reach in from the right edge.
        /// </summary>
        private void DrawMinorTick_Vertical(Graphics gfx, int iTickY)
        {
            try
            {
                gfx.DrawLine(Pens.Black, new Point(this.Width - 6, iTickY), new Point(this.Width, iTickY));
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Ruler::DrawMinorTick_Vertical()");
            }
            finally
            {
                //Nothing.
            }
        }
        /// <summary>
        /// Draws major, then minor, then micro ticks, and finally the cross-hair, so later marks
        /// lie on top of the white strips filled by major ticks.
        /// </summary>
        private void Ruler_Paint(object sender, PaintEventArgs e)
        {
            Graphics gfx = null;

            double dMajorTicksOffset = 0;
            double dMinorTicksOffset = 0;
            double dMicroTicksOffset = 0;

            int iMajorTicksStep = 0;
            int iMinorTicksStep = 0;
            int iMicroTicksStep = 0;

            int iMicroTick = 0;
            int iMinorTick = 0;
            int iMajorTick = 0;

            int iTickX = 0;
            int iTickY = 0;

            try
            {
                gfx = e.Graphics;

                // These spacings scaled to pixels are used only in the greater-than-zero guards
                // below.
                dMajorTicksOffset = this.m_iMajorTicks * this.ZoomLevel;
                dMinorTicksOffset = this.m_iMinorTicks * this.ZoomLevel;
                dMicroTicksOffset = this.m_iMicroTicks * this.ZoomLevel;

                // Each step is in value units and is truncated, so ticks keep about the same
                // on-screen spacing at any zoom. With MajorTicks 100, zoom 2 gives a step of 50
                // values (100 px), and zoom 0.5 gives a step of 200 values (100 px). If the zoom
                // is larger than the spacing, the step truncates to 0 and that level is skipped.
                iMajorTicksStep = (int)(this.m_iMajorTicks / this.ZoomLevel);
                iMinorTicksStep = (int)(this.m_iMinorTicks / this.ZoomLevel);
                iMicroTicksStep = (int)(this.m_iMicroTicks / this.ZoomLevel);

                // Only Horizontal is tested; every other value takes the vertical branch.
                switch (this.m_eOrientation)
                {
                    case RulerOrientations.Horizontal:
                        {
                            #region Major Ticks
                            // A step of zero would never advance the loop, so this guard prevents
                            // an endless paint.
                            if ((dMajorTicksOffset > 0) && (iMajorTicksStep > 0))
                            {
                                // The loop starts at MinimumValue rather than at a multiple of the
                                // step, and it stops before MaximumValue. With min 0, max 120 and
                                // step 50, it draws ticks at 0, 50 and 100.
                                for (iMajorTick = this.m_iMinimumValue; iMajorTick < this.m_iMaximumValue; iMajorTick += iMajorTicksStep)
                                {
                                    iTickX = this.m_iMinimumOffset + (int)(iMajorTick * this.ZoomLevel);

                                    this.DrawMajorTick_Horizontal(gfx, iTickX);
                                }

                                // Draws the end tick at MaximumValue, which the loop's exclusive
                                // bound never reaches. In the example above this adds a tick at
                                // 120.
                                iTickX = this.m_iMinimumOffset + (int)(this.m_iMaximumValue * this.ZoomLevel);

                                this.DrawMajorTick_Horizontal(gfx, iTickX);
                            }
                            #endregion

                            #region Minor Ticks
                            // Drawn after the major ticks, so minor marks that fall inside a major
                            // tick's white strip stay visible.
                            if ((dMinorTicksOffset > 0) && (iMinorTicksStep > 0))
                            {
                                for (iMinorTick = this.m_iMinimumValue; iMinorTick < this.m_iMaximumValue; iMinorTick += iMinorTicksStep)
                                {
                                    iTickX = this.m_iMinimumOffset + (int)(iMinorTick * this.ZoomLevel);

                                    this.DrawMinorTick_Horizontal(gfx, iTickX);
                                }
                            }
                            #endregion

                            #region Micro Ticks
                            if ((dMicroTicksOffset > 0) && (iMicroTicksStep > 0))
                            {
                                for (iMicroTick = this.m_iMinimumValue; iMicroTick < this.m_iMaximumValue; iMicroTick += iMicroTicksStep)
                                {
                                    iTickX = this.m_iMinimumOffset + (int)(iMicroTick * this.ZoomLevel);

                                    this.DrawMicroTick_Horizontal(gfx, iTickX);
                                }
                            }
                            #endregion

                            // The mouse position is in the same value units as the ticks and goes
                            // through the same mapping.
                            iTickX = this.m_iMinimumOffset + (int)(this.m_iMousePositionCurrent * this.ZoomLevel);

                            //Paint the cross-hair:
                            gfx.DrawLine(Pens.Red, iTickX, 0, iTickX, this.Height);
                        }
                        break;
                    // Mirrors the horizontal branch, using y coordinates and the vertical helpers.
                    default:
                        {
                            #region Major Ticks
                            if ((dMajorTicksOffset > 0) && (iMajorTicksStep > 0))
                            {
                                for (iMajorTick = this.m_iMinimumValue; iMajorTick < this.m_iMaximumValue; iMajorTick += iMajorTicksStep)
                                {
                                    iTickY = this.m_iMinimumOffset + (int)(iMajorTick * this.ZoomLevel);

                                    this.DrawMajorTick_Vertical(gfx, iTickY);
                                }

                                iTickY = this.m_iMinimumOffset + (int)(this.m_iMaximumValue * this.ZoomLevel);

                                this.DrawMajorTick_Vertical(gfx, iTickY);
                            }
                            #endregion

                            #region Minor Ticks
                            if ((dMinorTicksOffset > 0) && (iMinorTicksStep > 0))
                            {
                                for (iMinorTick = this.m_iMinimumValue; iMinorTick < this.m_iMaximumValue; iMinorTick += iMinorTicksStep)
                                {
                                    iTickY = this.m_iMinimumOffset + (int)(iMinorTick * this.ZoomLevel);

                                    this.DrawMinorTick_Vertical(gfx, iTickY);
                                }
                            }
                            #endregion

                            #region Micro Ticks
                            if ((dMicroTicksOffset > 0) && (iMicroTicksStep > 0))
                            {
                                for (iMicroTick = this.m_iMinimumValue; iMicroTick < this.m_iMaximumValue; iMicroTick += iMicroTicksStep)
                                {
                                    iTickY = this.m_iMinimumOffset + (int)(iMicroTick * this.ZoomLevel);

                                    this.DrawMicroTick_Vertical(gfx, iTickY);
                                }
                            }
                            #endregion

                            iTickY = this.m_iMinimumOffset + (int)(this.m_iMousePositionCurrent * this.ZoomLevel);

                            //Paint the cross-hair:
                            gfx.DrawLine(Pens.Red, 0, iTickY, this.Width, iTickY);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Ruler::Ruler_Paint()");
            }
            finally
            {
                // Only drops the local reference; the Graphics object belongs to the
                // PaintEventArgs and is not disposed here.
                gfx = null;
            }
        }
        #endregion

        /// <summary>
        /// Position in value units where the red cross-hair is drawn.
        /// </summary>
        int m_iMousePositionCurrent = 0;
        public int MousePositionCurrent
        {
            get { return m_iMousePositionCurrent; }
            // Saves the previous position before storing the new one. It then repaints
            // synchronously, so every mouse update costs a full ruler redraw.
            set { this.m_iMousePositionOld = m_iMousePositionCurrent; m_iMousePositionCurrent = value; this.Refresh(); }
        }
        int m_iMousePositionOld = 0;
        int m_iMaximumOffset = 0;
        /// <summary>
        /// The exclusive bound of the tick loops, and also the value of the extra closing major
        /// tick.
        /// </summary>
        int m_iMaximumValue = 0;
        int m_iMaximumVisible = 0;
        /// <summary>
        /// The pixel where value 0 would fall; every tick, label and the cross-hair are shifted by
        /// it.
        /// </summary>
        int m_iMinimumOffset = 0;
        /// <summary>
        /// The first tick value at every level; the steps count up from here.
        /// </summary>
        int m_iMinimumValue = 0;
        int m_iMinimumVisible = 0;
        RulerOrientations m_eOrientation = RulerOrientations.Horizontal;
        /// <summary>
        /// Tick spacings, roughly in on-screen pixels. MajorTicks is also the width of the white
        /// strip behind each major tick.
        /// </summary>
        int m_iMajorTicks = 0;
        int m_iMinorTicks = 0;
        int m_iMicroTicks = 0;

        const double TICK_SPACING_MAJORMIN = 30D;
        const double TICK_SPACING_MINORMIN = 10D;
        const double TICK_SPACING_MICROMIN = 5D;

        public int MaximumOffset
        {
            get { return this.m_iMaximumOffset; }
            set { this.m_iMaximumOffset = value; this.Refresh(); }
        }
        public int MaximumValue
        {
            get { return this.m_iMaximumValue; }
            set { this.m_iMaximumValue = value; this.Refresh(); }
        }
        public int MaximumVisible
        {
            get { return this.m_iMaximumVisible; }
            set { this.m_iMaximumVisible = value; this.Refresh(); }
        }
        public int MinimumOffset
        {
            get { return this.m_iMinimumOffset; }
            set { this.m_iMinimumOffset = value; this.Refresh(); }
        }
        public int MinimumValue
        {
            get { return this.m_iMinimumValue; }
            set { this.m_iMinimumValue = value; this.Refresh(); }
        }
        public int MinimumVisible
        {
            get { return this.m_iMinimumVisible; }
            set { this.m_iMinimumVisible = value; this.Refresh(); }
        }
        public int MajorTicks
        {
            get { return this.m_iMajorTicks; }
            set { this.m_iMajorTicks = value; this.Refresh(); }
        }
        public int MicroTicks
        {
            get { return this.m_iMicroTicks; }
            set { this.m_iMicroTicks = value; this.Refresh(); }
        }
        public int MinorTicks
        {
            get { return this.m_iMinorTicks; }
            set { this.m_iMinorTicks = value; this.Refresh(); }
        }
        public RulerOrientations Orientation
        {
            get { return this.m_eOrientation; }
            set { this.m_eOrientation = value; this.Refresh(); }
        }

        /// <summary>
        /// A zoom of 1 maps each value unit to one pixel. Paint divides by this value both to get
        /// the tick steps and to compute labels.
        /// </summary>
        double m_dZoomLevel = 1;

        internal double ZoomLevel
        {
            get { return this.m_dZoomLevel; }
            set { this.m_dZoomLevel = value; this.Refresh(); }
        }

        /// <summary>
        /// Stored as a byte; any value other than Horizontal paints the vertical layout.
        /// </summary>
        public enum RulerOrientations : byte
        {
            Horizontal = 0,
            Vertical = 1
        }
        /// <summary>
        /// Lets property setters run on any thread. Invoke blocks the calling thread until the UI
        /// thread has repainted, and then re-enters this method there, where InvokeRequired is
        /// false.
        /// </summary>
        public override void Refresh()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.Refresh));
            }
            else
            {
                base.Refresh();
            }
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes designer-created components and then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Double buffering limits flicker from the full repaint each setter triggers. The 6-point
        /// font sizes the tick labels, and the last step hooks Ruler_Paint to the Paint event.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Ruler
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 9F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "Ruler";
            this.Size = new System.Drawing.Size(134, 105);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Ruler_Paint);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
