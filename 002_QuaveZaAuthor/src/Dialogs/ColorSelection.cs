/*
 * A modal WinForms colour picker that keeps an old colour and a new colour. The user sets the new
 * one from a hue/saturation grid, a black-to-colour-to-white brightness bar, fixed palette chips,
 * fourteen custom chips, or RGB and HSL spinners. Most routes funnel into UpdateColor or
 * UpdateGUIColors, which store the colour in m_clrNew (or m_clrOld) and paint the Old/New result
 * boxes opaque. UpdateHSIFromRGB and UpdateRGBFromHSI keep the two spinner sets in step using
 * Utilities.HsLtoRgb and the framework's Color hue, saturation and brightness. DrawBrightness
 * rebuilds the bar's bitmap whenever the base colour changes, and DetermineColor either samples
 * that bitmap or derives a colour from a grid position. Custom chips enter and leave as ARGB ints,
 * where zero marks an empty chip in both directions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QuaveZa.Author.src.Dialogs
{
    /// <summary>
    /// Holds two colours plus a fixed list of fourteen custom-chip colours; the designer section at
    /// the bottom wires every control event to the handlers above it.
    /// </summary>
    public class ColorSelection : Form
    {
        private Label label_Hue;
        private Label lblRed;
        private Label lblGreen;
        private Button button_ClearCustomColors;
        private ToolTip ttMain;
        /// <summary>
        /// Backing colour for the Old result box; it keeps its alpha, while the box itself is
        /// always painted with alpha forced to 255.
        /// </summary>
        private Color m_clrOld = Color.Black;
        /// <summary>
        /// Backing colour for the New result box and the value NewColor returns; written by
        /// UpdateColor(false, ...) and UpdateGUIColors(false, ...).
        /// </summary>
        private Color m_clrNew = Color.Black;
        private Panel pnlCustom14;
        private Panel pnlCustom13;
        private Panel pnlCustom12;
        private NumericUpDown spnSat;
        private NumericUpDown spnHue;
        private Label label_Lum;
        private Panel pnlCustom11;
        private Panel pnlCustom10;
        private Panel pnlCustom9;
        private Panel pnlCustom8;
        private Panel pnlCustom7;
        private Panel pnlCustom6;
        private Panel pnlCustom5;
        private NumericUpDown spnLum;
        private Label label_Sat;
        private Label lblNew;
        private Panel pnlCustom4;
        private Panel pnlCustom3;
        private Panel pnlCustom2;
        private Panel pnlBlack;
        private Panel pnlPurple;
        private Panel pnlWhite;
        private Panel pnlBlue;
        private Panel pnlRed;
        private GroupBox grpComponents;
        private Label lblBlue;
        private Label lblAlpha;
        private NumericUpDown spnRed;
        private NumericUpDown spnGreen;
        private NumericUpDown spnAlpha;
        private NumericUpDown spnBlue;
        private Panel pnlCustom1;
        private Panel pnlBody;
        private Button button_AddToCustomColor;
        private GroupBox grpPalette;
        private Panel pnlTeal;
        private Panel pnlOrange;
        private Panel pnlGreen;
        private Panel pnlYellow;
        private GroupBox grpColor;
        /// <summary>
        /// Clicks here are turned into a colour by position in DetermineColor, not by reading the
        /// panel's image.
        /// </summary>
        private Panel pnlColorGrid;
        /// <summary>
        /// Its BackgroundImage is replaced by DrawBrightness and read pixel by pixel in
        /// DetermineColor, so it must stay a Bitmap.
        /// </summary>
        private Panel pnlBrightness;
        private GroupBox grpResult;
        /// <summary>
        /// The result boxes are read-only text boxes used only as colour swatches through their
        /// BackColor.
        /// </summary>
        public TextBox textBox_picNew;
        public TextBox textBox_picOld;
        private Label lblOld;
        private System.ComponentModel.IContainer components = null;

        internal Color NewColor
        {
            // Returns the stored colour with its alpha, which may differ from the opaque swatch
            // shown in textBox_picNew.
            get => m_clrNew;
            set
            {
                // InternalChange is saved, forced true and restored in finally, so a nested setter
                // call leaves an outer true in place instead of clearing it.
                bool bOrg = false;
                try
                {
                    bOrg = InternalChange;
                    InternalChange = true;
                    m_clrNew = value;
                    // UpdateColor(false, ...) pushes R, G, B and A into the spinners, recomputes
                    // the HSL spinners and repaints the New box; the brightness bar is then
                    // redrawn around the same colour.
                    UpdateColor(false, m_clrNew);
                    DrawBrightness(m_clrNew);
                }
                catch (Exception exc)
                {
                    // Any exception from the control updates is logged and swallowed, so the
                    // setter never throws to the caller.
                    Utilities.CaptureException(exc, "ColorSelection::NewColor");
                }
                finally
                {
                    InternalChange = bOrg;
                }
            }
        }

        internal Color OldColor
        {
            get => m_clrOld;
            set
            {
                bool bOrg = false;
                try
                {
                    bOrg = InternalChange;
                    InternalChange = true;
                    // Setting the old colour also makes it the new colour: both result boxes and
                    // all spinners end up showing the same value.
                    m_clrOld = value;
                    // Color.FromArgb rebuilds the value from its components, so a named colour
                    // such as Color.Black arrives here as a plain ARGB value and no longer equals
                    // the named one.
                    UpdateColor(true, Color.FromArgb(value.A, value.R, value.G, value.B));
                    UpdateColor(false, Color.FromArgb(value.A, value.R, value.G, value.B));
                    // DrawBrightness receives the original value, so a named Color.Black still
                    // selects the grey-centred bar.
                    DrawBrightness(value);
                }
                catch (Exception exc)
                {
                    Utilities.CaptureException(exc, "ColorSelection::OldColor");
                }
                finally
                {
                    InternalChange = bOrg;
                }
            }
        }

        /// <summary>
        /// Always holds exactly fourteen entries after construction, one per custom chip;
        /// UpdateCustomColorDisplay indexes 0 to 13 directly.
        /// </summary>
        public System.Collections.Generic.List<Color> CustomColorsList { get; private set; } = new System.Collections.Generic.List<Color>();

        /// <summary>
        /// customColors must not be null, because its Length is read without a check; orgColor
        /// becomes the old colour and the initial new colour.
        /// </summary>
        internal ColorSelection(int[] customColors, Color orgColor)
        {
            InitializeComponent();

            m_clrOld = orgColor;
            // UpdateColor(true, ...) fills the Old box and the spinners, and
            // UpdateGUIColors(false, ...) then copies the same colour into m_clrNew and the New
            // box.
            UpdateColor(true, m_clrOld);
            UpdateGUIColors(false, m_clrOld);

            Color emptyColor = Color.FromArgb(0, 0, 0, 0);
            // Fourteen empty slots are created first so that a short input array still leaves
            // every chip with a valid, fully transparent entry.
            CustomColorsList.AddRange(new[] { emptyColor, emptyColor, emptyColor, emptyColor, emptyColor, emptyColor, emptyColor, emptyColor, emptyColor, emptyColor, emptyColor, emptyColor, emptyColor, emptyColor });
            CustomColorsCount = 0;
            // Only min(customColors.Length, 14) entries are copied; with a 16-element array, for
            // example, the last two ints are ignored.
            int maxCustomColorCount = customColors.Length;
            if (CustomColorsList.Count < maxCustomColorCount)
            {
                maxCustomColorCount = CustomColorsList.Count;
            }

            for (int iCounter = 0; iCounter < maxCustomColorCount; iCounter++)
            {
                Color clrTest = Color.FromArgb(customColors[iCounter]);
                CustomColorsList[iCounter] = clrTest;

                // A zero int converts to transparent black and is treated as empty; for the input
                // {red, 0, blue} all three slots are written but CustomColorsCount ends at 2.
                if (clrTest != Color.FromArgb(0, 0, 0, 0))
                {
                    CustomColorsCount++;
                }
            }

            UpdateCustomColorDisplay();
            // The named Color.Black makes DrawBrightness draw a black-to-grey-to-white bar rather
            // than one based on the old colour.
            DrawBrightness(Color.Black);
        }

        private void TestColorConversion(Color orgColor)
        {
            //Test colors conversion
            float myHue = orgColor.GetHue();
            float mySat = orgColor.GetSaturation();
            float myLum = orgColor.GetBrightness();

            int iHue = Convert.ToInt32(myHue * 360);
            int iSat = Convert.ToInt32(mySat * 240);
            int iLum = Convert.ToInt32(myLum * 240);
            Color rgb = UpdateRGBFromHSI(iHue, iSat, iLum);
            if (orgColor != rgb)
            {
                //bad conversion
            }
        }

        /// <summary>
        /// Hue is passed to HsLtoRgb in degrees, while saturation and lightness are converted from
        /// the 0-240 spinner scale to fractions; for (120, 240, 120) the call is HsLtoRgb(120, 1.0,
        /// 0.5, 255). The result is forced opaque.
        /// </summary>
        private Color UpdateRGBFromHSI(int iHue, int iSat, int iLum)
        {
            Color RGBColor = Color.Black;
            double myHue = (double)iHue / 360;
            double mySat = (double)iSat / 240;
            double myLum = (double)iLum / 240;
            Color clrRGB = Utilities.HsLtoRgb(iHue, mySat, myLum, 255);
            int intRed = clrRGB.R;
            int intGreen = clrRGB.G;
            int intBlue = clrRGB.B;
            RGBColor = Color.FromArgb(255, intRed, intGreen, intBlue);
            return RGBColor;
        }

        /// <summary>
        /// Write-only switch that shows or hides the alpha label and spinner; the designer starts
        /// both hidden, so alpha editing stays off until a caller sets this to true.
        /// </summary>
        internal bool UseAlpha
        {
            set
            {
                lblAlpha.Visible = value;
                spnAlpha.Visible = value;
            }
        }

        /// <summary>
        /// Number of non-zero chips counted at construction and raised by Add;
        /// button_AddToCustomColor_Click uses it as the next slot to fill, and UpdateCustomColor
        /// allows replacing only slots below it.
        /// </summary>
        public int CustomColorsCount { get; private set; }
        /// <summary>
        /// True while NewColor, OldColor or DetermineColor is pushing a colour into the controls;
        /// each saves the previous value and restores it in its finally block.
        /// </summary>
        public bool InternalChange { get; private set; }


        private void ColorSelection_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // && binds tighter than ||, so this reads as (Alt+F4) or Escape; both cancel,
                // while Return accepts.
                if (e.Alt && e.KeyCode == Keys.F4 || e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
                else if (e.KeyCode == Keys.Return)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::ColorSelection_KeyDown()");
            }
        }

        private void picOld_Click(object sender, EventArgs e)
        {
            // Goes through the NewColor setter, so the spinners, New box and brightness bar all
            // switch back to the old colour.
            NewColor = OldColor;
        }

        private void pnlBlack_Click(object sender, EventArgs e)
        {
            // The setter draws the grey-centred bar for the named Color.Black; the following
            // UpdateColor then stores an ARGB-built opaque black in m_clrNew, which no longer
            // equals the named constant.
            NewColor = Color.Black;
            Color makeBlack = Color.Black;
            DrawBrightness(makeBlack);
            UpdateColor(false, Color.FromArgb(255, makeBlack.R, makeBlack.G, makeBlack.B));
        }

        private void pnlBlue_Click(object sender, EventArgs e)
        {
            NewColor = Color.Blue;
        }

        private void pnlBrightness_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button samples; because MouseMove repeats the call while the button is
            // held, dragging along the bar updates the colour continuously.
            if (e.Button == MouseButtons.Left)
            {
                // The true flag makes DetermineColor read the pixel under the pointer from the
                // bar's bitmap.
                DetermineColor(e.Location.X, e.Location.Y, true);
            }
        }

        private void pnlBrightness_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DetermineColor(e.Location.X, e.Location.Y, true);
            }
        }

        private void pnlBrightness_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DetermineColor(e.Location.X, e.Location.Y, true);
            }
        }

        private void pnlColorGrid_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The false flag makes DetermineColor compute the colour from the pointer position
                // and redraw the brightness bar around it.
                DetermineColor(e.Location.X, e.Location.Y, false);
            }
        }

        private void pnlColorGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DetermineColor(e.Location.X, e.Location.Y, false);
            }
        }

        private void pnlColorGrid_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DetermineColor(e.Location.X, e.Location.Y, false);
            }
        }

        private void pnlCustom1_Click(object sender, EventArgs e)
        {
            // The cast assumes the Click came from the mouse, as it does for a Panel click, which
            // carries a MouseEventArgs.
            MouseEventArgs me = (MouseEventArgs)e;
            // Left click loads the chip into the new colour; any other button, such as a right
            // click, overwrites the chip with the current new colour.
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 1)
                {
                    // An empty slot holds transparent black, so picking it sets NewColor to alpha
                    // 0, while the New box still shows opaque black.
                    NewColor = CustomColorsList[0];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                // Replacement is refused with a message when index 0 is not below
                // CustomColorsCount.
                UpdateCustomColor(0);
            }
        }

        private void pnlCustom2_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 2)
                {
                    NewColor = CustomColorsList[1];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(1);
            }
        }

        private void pnlCustom3_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 3)
                {
                    NewColor = CustomColorsList[2];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(2);
            }
        }

        private void pnlCustom4_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 4)
                {
                    NewColor = CustomColorsList[3];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(3);
            }
        }

        private void pnlCustom5_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 5)
                {
                    NewColor = CustomColorsList[4];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(4);
            }
        }

        private void pnlCustom6_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 6)
                {
                    NewColor = CustomColorsList[5];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(5);
            }
        }

        private void pnlCustom7_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 7)
                {
                    NewColor = CustomColorsList[6];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(6);
            }
        }

        private void pnlGreen_Click(object sender, EventArgs e)
        {
            // Color.Lime is pure green (0, 255, 0); the chip is painted with the same value.
            NewColor = Color.Lime;
        }

        private void pnlOrange_Click(object sender, EventArgs e)
        {
            NewColor = Color.Orange;
        }

        private void pnlPurple_Click(object sender, EventArgs e)
        {
            // Color.Magenta has the same ARGB value as the Fuchsia this chip is painted with.
            NewColor = Color.Magenta;
        }

        private void pnlRed_Click(object sender, EventArgs e)
        {
            NewColor = Color.Red;
        }

        private void pnlTeal_Click(object sender, EventArgs e)
        {
            NewColor = Color.Cyan;
        }

        private void pnlWhite_Click(object sender, EventArgs e)
        {
            // Color.White is not the named Black, so the bar is drawn black to white to white;
            // UpdateColor then replaces m_clrNew with an ARGB-built opaque white.
            NewColor = Color.White;
            Color makeWhite = Color.White;
            DrawBrightness(makeWhite);
            UpdateColor(false, Color.FromArgb(255, makeWhite.R, makeWhite.G, makeWhite.B));
        }

        private void pnlYellow_Click(object sender, EventArgs e)
        {
            NewColor = Color.Yellow;
        }

        private void ValueChanged_spnAlpha(object sender, EventArgs e)
        {
        }

        private void ValueChanged_spnBlue(object sender, EventArgs e)
        {
        }

        private void ValueChanged_spnGreen(object sender, EventArgs e)
        {
        }

        private void ValueChanged_spnRed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turns a pointer position into the new colour: the bar branch samples its bitmap, and the
        /// grid branch computes hue and saturation from the position. The result always ends up in
        /// the spinners and the New box through UpdateColor.
        /// </summary>
        private void DetermineColor(int iMouseX, int iMouseY, bool bBrightness)
        {
            bool bOrg = false;
            try
            {
                bOrg = InternalChange;
                InternalChange = true;
                Color pixelColor = Color.Black;
                if (bBrightness)
                {
                    // GetPixel throws when the pointer is dragged outside the bitmap; the catch
                    // below logs this and the colour simply stays as it was.
                    pixelColor = ((Bitmap)pnlBrightness.BackgroundImage).GetPixel(iMouseX, iMouseY);
                }
                else
                {
                    // The grid's art is a blank placeholder, so the colour comes from the
                    // position: hue across (0 to 360), saturation down (full at the top), at
                    // mid lightness, the scales of the HSL spinners.
                    pixelColor = Utilities.HsLtoRgb(360.0 * iMouseX / pnlColorGrid.ClientSize.Width, 1.0 - (double)iMouseY / pnlColorGrid.ClientSize.Height, 0.5);
                    // Only the grid branch redraws the bar. Picking from the bar leaves its
                    // gradient in place, so dragging along it keeps sampling the same colours.
                    DrawBrightness(pixelColor);
                }

                UpdateColor(false, pixelColor);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::DetermineColor()");
            }
            finally
            {
                InternalChange = bOrg;
            }
        }

        /// <summary>
        /// Rebuilds the brightness bar as a new bitmap: the left half shades from black to the base
        /// colour and the right half from the base colour to white.
        /// </summary>
        private void DrawBrightness(Color clr)
        {
            Graphics gr = null;
            LinearGradientBrush _branch1 = null;
            LinearGradientBrush _branch2 = null;
            try
            {
                // For a width of 177, iCenter is 88, so the halves cover x 0-87 and 88-175.
                int iCenter = pnlBrightness.Width / 2;
                // Color equality also compares named-colour state, so only the named Color.Black
                // takes this branch; the centre is then mid grey (128, 128, 128) instead of black,
                // which would make the left half a flat black.
                if (clr == Color.Black)
                {
                    var divColor = Color.FromArgb(255, 128, 128, 128);
                    _branch1 = new LinearGradientBrush(new Rectangle(0, 0, iCenter, pnlBrightness.Height), Color.Black, divColor, 0.0f);
                    // Both brushes are laid out from x = 0. The default Tile wrap mode restarts
                    // the second brush's gradient at iCenter, so the right half still runs from
                    // the base colour to white.
                    _branch2 = new LinearGradientBrush(new Rectangle(0, 0, iCenter, pnlBrightness.Height), divColor, Color.White, 0.0f);
                }
                else
                {
                    _branch1 = new LinearGradientBrush(new Rectangle(0, 0, iCenter, pnlBrightness.Height), Color.Black, clr, 0.0f);
                    _branch2 = new LinearGradientBrush(new Rectangle(0, 0, iCenter, pnlBrightness.Height), clr, Color.White, 0.0f);
                }

                var bmp = new Bitmap(pnlBrightness.Width, pnlBrightness.Height);

                gr = Graphics.FromImage(bmp);

                gr.FillRectangle(_branch1, new Rectangle(0, 0, iCenter, pnlBrightness.Height));
                gr.FillRectangle(_branch2, new Rectangle(iCenter, 0, iCenter, pnlBrightness.Height));
                // The previous bitmap is disposed before being replaced, so repeated redraws do
                // not hold on to old GDI+ images; the panel then keeps the new bitmap.
                if (pnlBrightness.BackgroundImage != null)
                {
                    pnlBrightness.BackgroundImage.Dispose();
                }
                pnlBrightness.BackgroundImage = bmp;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::DrawBrightness()");
            }
            finally
            {
                // The Graphics and both brushes are released even when drawing fails; the bitmap
                // is not, because the panel now uses it.
                gr?.Dispose();
                _branch2?.Dispose();
                _branch1?.Dispose();
            }
        }

        /// <summary>
        /// The bOld flag chooses which colour is stored. With true it sets m_clrOld, the Old box
        /// and the spinners. With false it sets the spinners, optionally the HSL spinners, then
        /// m_clrNew and the New box. bUpdateHSI only affects the false path.
        /// </summary>
        private void UpdateColor(bool bOld, Color clr, bool bUpdateHSI = true)
        {
            try
            {
                if (bOld)
                {
                    m_clrOld = clr;
                    // Alpha is forced to 255 because a TextBox does not accept a transparent
                    // BackColor.
                    textBox_picOld.BackColor = Color.FromArgb(255, clr.R, clr.G, clr.B);
                    // R, G, B and A are always between 0 and 255, which fits the spinners' range,
                    // so these assignments stay inside the Value limits.
                    spnRed.Value = clr.R;
                    spnGreen.Value = clr.G;
                    spnBlue.Value = clr.B;
                    spnAlpha.Value = clr.A;
                    UpdateHSIFromRGB();

                }
                else
                {
                    spnRed.Value = clr.R;
                    spnGreen.Value = clr.G;
                    spnBlue.Value = clr.B;
                    spnAlpha.Value = clr.A;
                    if (bUpdateHSI)
                    {
                        // The HSL spinners are derived from the RGB spinners just set, so these
                        // assignments must come first.
                        UpdateHSIFromRGB();
                    }

                    m_clrNew = clr;
                    Color newColor = Color.FromArgb(255, clr.R, clr.G, clr.B);
                    textBox_picNew.BackColor = newColor;
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::UpdateColor()");
            }
        }

        private void button_AddToCustomColor_Click(object sender, EventArgs e)
        {
            // The next free slot is taken as CustomColorsCount, so chips fill from the front; once
            // all 14 are counted, a message is shown and nothing is written.
            int iIndex = CustomColorsCount;

            if (iIndex < CustomColorsList.Count)
            {
                CustomColorsList[iIndex] = m_clrNew;
            }

            if (iIndex < CustomColorsList.Count)
            {
                CustomColorsList[iIndex] = m_clrNew;
                CustomColorsCount++;
            }
            else
            {
                MessageBox.Show(this, "All Custom Color Chips are loaded. \n\nRight Click on Custom Color Chip to replace the one there.");
            }

            UpdateCustomColorDisplay();
        }

        /// <summary>
        /// Replaces chip i with the current new colour, but only for slots below CustomColorsCount;
        /// with a count of 3, for example, a right click on chip 5 shows the hint instead.
        /// </summary>
        private void UpdateCustomColor(int i)
        {
            if (i < CustomColorsCount)
            {
                CustomColorsList[i] = m_clrNew;
                UpdateCustomColorDisplay();
            }
            else
            {
                MessageBox.Show(this, "Try clicking on Add to Custom Colors button.", "Nothing to Replace");
            }
        }

        /// <summary>
        /// Repaints all fourteen chips from the list; the list must hold at least fourteen entries.
        /// </summary>
        private void UpdateCustomColorDisplay()
        {
            pnlCustom1.BackColor = CustomColorsList[0];
            pnlCustom2.BackColor = CustomColorsList[1];
            pnlCustom3.BackColor = CustomColorsList[2];
            pnlCustom4.BackColor = CustomColorsList[3];
            pnlCustom5.BackColor = CustomColorsList[4];
            pnlCustom6.BackColor = CustomColorsList[5];
            pnlCustom7.BackColor = CustomColorsList[6];
            pnlCustom8.BackColor = CustomColorsList[7];
            pnlCustom9.BackColor = CustomColorsList[8];
            pnlCustom10.BackColor = CustomColorsList[9];
            pnlCustom11.BackColor = CustomColorsList[10];
            pnlCustom12.BackColor = CustomColorsList[11];
            pnlCustom13.BackColor = CustomColorsList[12];
            pnlCustom14.BackColor = CustomColorsList[13];
        }

        private void pnlCustom8_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 8)
                {
                    NewColor = CustomColorsList[7];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(7);
            }
        }

        private void pnlCustom9_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 9)
                {
                    NewColor = CustomColorsList[8];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(8);
            }
        }

        private void pnlCustom10_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 10)
                {
                    NewColor = CustomColorsList[9];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(9);
            }
        }

        private void pnlCustom11_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 11)
                {
                    NewColor = CustomColorsList[10];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(10);
            }
        }

        private void pnlCustom12_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 12)
                {
                    NewColor = CustomColorsList[11];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(11);
            }
        }

        private void pnlCustom13_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 13)
                {
                    NewColor = CustomColorsList[12];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(12);
            }
        }

        private void pnlCustom14_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            if (me.Button == MouseButtons.Left) //pick up color
            {
                if (CustomColorsList.Count >= 14)
                {
                    NewColor = CustomColorsList[13];
                }
                else
                {
                    NewColor = Color.Black;
                }
            }
            else //set/update current color
            {
                UpdateCustomColor(13);
            }
        }

        private void Click_button_ClearCustomColors(object sender, EventArgs e)
        {
            // Clearing happens only after an explicit Yes answer.
            DialogResult iResp = MessageBox.Show(this, "Clear All Custom Colors? Are you sure - cannot be undone?", "Clear Custom Colors", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (iResp == DialogResult.Yes)
            {
                ClearCustomColors();
            }
        }

        /// <summary>
        /// Resets every slot to transparent black and the count to 0, so Add then starts again at
        /// chip 1.
        /// </summary>
        private void ClearCustomColors()
        {
            Color emptyColor = Color.FromArgb(0, 0, 0, 0);
            for (int i = 0; i < CustomColorsList.Count; i++)
            {
                CustomColorsList[i] = emptyColor;
            }
            CustomColorsCount = 0;
            
            UpdateCustomColorDisplay();
        }

        private void Click_buttonBlack(object sender, EventArgs e)
        {
            //Black
            Color clr = Color.Black;

            // Same steps as the black palette chip without going through NewColor: the bar is
            // drawn grey-centred, and the new colour becomes opaque ARGB black.
            DrawBrightness(clr);
            UpdateColor(false, Color.FromArgb(255, clr.R, clr.G, clr.B));
        }

        /// <summary>
        /// Returns 16 ARGB ints. The 14 chip colours fill indexes 0 to 13 and the last two stay 0.
        /// Empty chips come back as 0, which the constructor treats as empty again.
        /// </summary>
        internal int[] GetCustomColors()
        {
            int[] cColors = new int[16];
            try
            {
                for (int i = 0; i < cColors.Length; i++)
                {
                    cColors[i] = 0;
                }

                for (int iCounter = 0; iCounter < CustomColorsList.Count; iCounter++)
                {
                    cColors[iCounter] = CustomColorsList[iCounter].ToArgb();
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::GetCustomColors()");
            }
            return cColors;
        }

        /// <summary>
        /// Derives the HSL spinners from the RGB spinners, ignoring alpha. Hue is in degrees and
        /// saturation and brightness are scaled to 0-240. For (255, 128, 0): hue about 30.1 becomes
        /// 30, saturation 1.0 becomes 240, and brightness (1 + 0) / 2 becomes 120.
        /// </summary>
        private void UpdateHSIFromRGB()
        {
            try
            {
                int iRed = 0;
                int iGreen = 0;
                int iBlue = 0;

                iRed = (int)spnRed.Value;
                iGreen = (int)spnGreen.Value;
                iBlue = (int)spnBlue.Value;
                Color clrTest = Color.FromArgb(255, iRed, iGreen, iBlue);
                float myHue = clrTest.GetHue();
                float mySat = clrTest.GetSaturation();
                float myLum = clrTest.GetBrightness();
                // Convert.ToInt32 rounds to the nearest integer, with .5 going to the even value;
                // a hue of 359.6 rounds to 360, which the clamp below brings down to the spinner
                // maximum of 359.
                int intHue = Convert.ToInt32(myHue);
                int intSat = Convert.ToInt32(mySat * 240);
                int intLum = Convert.ToInt32(myLum * 240);
                // Only the upper bound is checked, since none of these values can be negative.
                if (intHue > spnHue.Maximum)
                {
                    spnHue.Value = spnHue.Maximum;
                }
                else
                {
                    spnHue.Value = intHue;
                }

                if (intSat > spnSat.Maximum)
                {
                    spnSat.Value = spnSat.Maximum;
                }
                else
                {
                    spnSat.Value = intSat;
                }

                if (intLum > spnLum.Maximum)
                {
                    spnLum.Value = spnLum.Maximum;
                }
                else
                {
                    spnLum.Value = intLum;
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::UpdateHSIFromRGB()");
            }
        }

        /// <summary>
        /// Computes RGB from the HSL spinners in the same way as the three-argument overload, then
        /// writes the three RGB spinners. Each value is clamped to its spinner maximum, and alpha
        /// is left untouched.
        /// </summary>
        private void UpdateRGBFromHSI()
        {
            try
            {
                int iHue = 0;
                int iSat = 0;
                int iLum = 0;

                iHue = (int)spnHue.Value;
                iSat = (int)spnSat.Value;
                iLum = (int)spnLum.Value;
                double myHue = (double)iHue / 360;
                double mySat = (double)iSat / 240;
                double myLum = (double)iLum / 240;
                Color clrRGB = Utilities.HsLtoRgb(iHue, mySat, myLum, 255);
                int intRed = clrRGB.R;
                int intGreen = clrRGB.G;
                int intBlue = clrRGB.B;

                if (intRed > spnRed.Maximum)
                {
                    spnRed.Value = spnRed.Maximum;
                }
                else
                {
                    spnRed.Value = intRed;
                }

                if (intGreen > spnGreen.Maximum)
                {
                    spnGreen.Value = spnGreen.Maximum;
                }
                else
                {
                    spnGreen.Value = intGreen;
                }

                if (intBlue > spnBlue.Maximum)
                {
                    spnBlue.Value = spnBlue.Maximum;
                }
                else
                {
                    spnBlue.Value = intBlue;
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::UpdateRGBFromHSI()");
            }
        }

        private void ValueChanged_spnHue(object sender, EventArgs e)
        {

        }

        private void ValueChanged_spnSat(object sender, EventArgs e)
        {

        }

        private void ValueChanged_spnLum(object sender, EventArgs e)
        {

        }

        private void Click_spnRed(object sender, EventArgs e)
        {
            try
            {
                // The colour is rebuilt from all four spinners, including alpha, and becomes the
                // new colour; the HSL spinners follow the edited RGB value.
                UpdateColor(false, Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value));
                UpdateHSIFromRGB();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::Click_spnRed()");
            }
        }

        private void Click_spnGreen(object sender, EventArgs e)
        {
            try
            {
                UpdateColor(false, Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value));
                UpdateHSIFromRGB();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::Click_spnRed()");
            }
        }

        private void Click_spnBlue(object sender, EventArgs e)
        {
            try
            {
                UpdateColor(false, Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value));
                UpdateHSIFromRGB();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::Click_spnRed()");
            }
        }

        private void Click_spnHue(object sender, EventArgs e)
        {
            try
            {
                // RGB spinners are recomputed from hue, saturation and lightness first, so the
                // colour built on the next lines reflects the HSL edit.
                UpdateRGBFromHSI();
                bool bOld = false;
                Color clrNew = Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value);
                // UpdateGUIColors only stores the colour and repaints the New box; the brightness
                // bar is not redrawn here.
                UpdateGUIColors(bOld, clrNew);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::Click_spnRed()");
            }
        }

        private void Click_spnSat(object sender, EventArgs e)
        {
            try
            {
                UpdateRGBFromHSI();
                bool bOld = false;
                Color clrNew = Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value);
                UpdateGUIColors(bOld, clrNew);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::Click_spnRed()");
            }
        }

        private void Click_spnLum(object sender, EventArgs e)
        {
            try
            {
                UpdateRGBFromHSI();
                bool bOld = false;
                Color clrNew = Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value);
                UpdateGUIColors(bOld, clrNew);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::Click_spnRed()");
            }
        }

        /// <summary>
        /// Same as the click path: the four spinners, as read when the key goes down, become the
        /// new colour.
        /// </summary>
        private void KeyDown_spnRed(object sender, KeyEventArgs e)
        {
            UpdateColor(false, Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value));
            UpdateHSIFromRGB();
        }

        private void KeyDown_spnHue(object sender, KeyEventArgs e)
        {
            try
            {
                UpdateRGBFromHSI();
                bool bOld = false;
                Color clrNew = Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value);
                UpdateGUIColors(bOld, clrNew);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::KeyDown_spnHue()");
            }

        }

        /// <summary>
        /// Lighter counterpart to UpdateColor that leaves the spinners alone. With bOld true only
        /// the Old box is repainted and m_clrOld is not changed. With false, m_clrNew and the New
        /// box are updated.
        /// </summary>
        private void UpdateGUIColors(bool bOld, Color clr)
        {
            try
            {
                if (bOld)
                {
                    Color clrBox = Color.FromArgb(255, clr.R, clr.G, clr.B);
                    textBox_picOld.BackColor = clrBox;
                }
                else
                {
                    m_clrNew = clr;
                    textBox_picNew.BackColor = Color.FromArgb(255, clr.R, clr.G, clr.B);
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::UpdateGUIColors()");
            }

        }

        private void KeyDown_spnGreen(object sender, KeyEventArgs e)
        {
            try
            {
                UpdateColor(false, Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value));
                UpdateHSIFromRGB();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::KeyDown_spnGreen()");
            }

        }

        private void KeyDown_spnBlue(object sender, KeyEventArgs e)
        {
            try
            {
                UpdateColor(false, Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value));
                UpdateHSIFromRGB();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::KeyDown_spnBlue()");
            }
        }

        private void KeyDown_spnSat(object sender, KeyEventArgs e)
        {
            try
            {
                UpdateRGBFromHSI();
                bool bOld = false;
                Color clrNew = Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value);
                UpdateGUIColors(bOld, clrNew);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::KeyDown_spnSat()");
            }
        }

        private void KeyDown_spnLum(object sender, KeyEventArgs e)
        {
            try
            {
                UpdateRGBFromHSI();
                bool bOld = false;
                Color clrNew = Color.FromArgb((int)spnAlpha.Value, (int)spnRed.Value, (int)spnGreen.Value, (int)spnBlue.Value);
                UpdateGUIColors(bOld, clrNew);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::KeyDown_spnLum()");
            }

        }

        private void HelpButtonClicked_ColorSelection(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                Utilities.ShowHelp("ColorSelection");
                // Cancelling the event keeps the form from switching into its context-help pointer
                // mode after the help topic is shown.
                e.Cancel = true;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::HelpButtonClicked_ColorSelection()");
            }
        }

        /// <summary>
        /// Loads the New box's opaque colour back into all six colour spinners and redraws the bar;
        /// m_clrNew and the alpha spinner are not changed.
        /// </summary>
        private void Click_textBox_picNew(object sender, EventArgs e)
        {
            try
            {

                Color clrNew = textBox_picNew.BackColor;
                int r = clrNew.R;
                int g = clrNew.G;
                int b = clrNew.B;
                float myHue = clrNew.GetHue();
                float mySat = clrNew.GetSaturation();
                float myLum = clrNew.GetBrightness();
                int hue = Convert.ToInt32(myHue);
                int sat = Convert.ToInt32(mySat * 240);
                int lum = Convert.ToInt32(myLum * 240);
                // Values are assigned without clamping. An out-of-range value, such as a hue that
                // rounds to 360, throws from the Value setter; it is logged below, and the
                // spinners after it keep their old values.
                spnHue.Value = hue;
                spnSat.Value = sat;
                spnLum.Value = lum;
                spnRed.Value = r;
                spnGreen.Value = g;
                spnBlue.Value = b;

                DrawBrightness(clrNew);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::Click_textBox_picNew()");
            }
        }

        /// <summary>
        /// Shows the Old box's colour in the spinners and the bar without touching m_clrNew or the
        /// New box, so the stored new colour can differ from what the spinners show.
        /// </summary>
        private void Click_textBox_picOld(object sender, EventArgs e)
        {
            try
            {

                Color clrOld = textBox_picOld.BackColor;
                int r = clrOld.R;
                int g = clrOld.G;
                int b = clrOld.B;
                float myHue = clrOld.GetHue();
                float mySat = clrOld.GetSaturation();
                float myLum = clrOld.GetBrightness();
                int hue = Convert.ToInt32(myHue);
                int sat = Convert.ToInt32(mySat * 240);
                int lum = Convert.ToInt32(myLum * 240);
                spnHue.Value = hue;
                spnSat.Value = sat;
                spnLum.Value = lum;
                spnRed.Value = r;
                spnGreen.Value = g;
                spnBlue.Value = b;
                DrawBrightness(clrOld);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "ColorSelection::Click_textBox_picOld()");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components, here the tooltip's container, are disposed when called from
            // Dispose(); base.Dispose releases the form and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorSelection));
            label_Hue = new Label();
            lblRed = new Label();
            lblGreen = new Label();
            button_ClearCustomColors = new Button();
            pnlCustom14 = new Panel();
            pnlCustom13 = new Panel();
            pnlCustom12 = new Panel();
            spnSat = new NumericUpDown();
            spnHue = new NumericUpDown();
            label_Lum = new Label();
            pnlCustom11 = new Panel();
            pnlCustom10 = new Panel();
            pnlCustom9 = new Panel();
            pnlCustom8 = new Panel();
            pnlCustom7 = new Panel();
            pnlCustom6 = new Panel();
            pnlCustom5 = new Panel();
            spnLum = new NumericUpDown();
            label_Sat = new Label();
            lblNew = new Label();
            pnlCustom4 = new Panel();
            pnlCustom3 = new Panel();
            pnlCustom2 = new Panel();
            pnlBlack = new Panel();
            pnlPurple = new Panel();
            pnlWhite = new Panel();
            pnlBlue = new Panel();
            pnlRed = new Panel();
            grpComponents = new GroupBox();
            lblBlue = new Label();
            lblAlpha = new Label();
            spnRed = new NumericUpDown();
            spnGreen = new NumericUpDown();
            spnAlpha = new NumericUpDown();
            spnBlue = new NumericUpDown();
            pnlCustom1 = new Panel();
            ttMain = new ToolTip(components);
            pnlBody = new Panel();
            button_AddToCustomColor = new Button();
            grpPalette = new GroupBox();
            pnlTeal = new Panel();
            pnlOrange = new Panel();
            pnlGreen = new Panel();
            pnlYellow = new Panel();
            grpColor = new GroupBox();
            pnlColorGrid = new Panel();
            pnlBrightness = new Panel();
            grpResult = new GroupBox();
            textBox_picNew = new TextBox();
            textBox_picOld = new TextBox();
            lblOld = new Label();
            pnlActions = new Panel();
            btnCancel = new Button();
            btnOK = new Button();
            ((System.ComponentModel.ISupportInitialize)spnSat).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spnHue).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spnLum).BeginInit();
            grpComponents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)spnRed).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spnGreen).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spnAlpha).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spnBlue).BeginInit();
            pnlBody.SuspendLayout();
            grpPalette.SuspendLayout();
            grpColor.SuspendLayout();
            grpResult.SuspendLayout();
            pnlActions.SuspendLayout();
            SuspendLayout();
            // 
            // label_Hue
            // 
            label_Hue.AutoSize = true;
            label_Hue.Location = new Point(108, 29);
            label_Hue.Name = "label_Hue";
            label_Hue.Size = new Size(27, 13);
            label_Hue.TabIndex = 5;
            label_Hue.Text = "Hue";
            // 
            // lblRed
            // 
            lblRed.AutoSize = true;
            lblRed.Location = new Point(11, 29);
            lblRed.Name = "lblRed";
            lblRed.Size = new Size(30, 13);
            lblRed.TabIndex = 1;
            lblRed.Text = "Red:";
            // 
            // lblGreen
            // 
            lblGreen.AutoSize = true;
            lblGreen.Location = new Point(11, 55);
            lblGreen.Name = "lblGreen";
            lblGreen.Size = new Size(39, 13);
            lblGreen.TabIndex = 2;
            lblGreen.Text = "Green:";
            // 
            // button_ClearCustomColors
            // 
            button_ClearCustomColors.Location = new Point(10, 52);
            button_ClearCustomColors.Name = "button_ClearCustomColors";
            button_ClearCustomColors.Size = new Size(51, 23);
            button_ClearCustomColors.TabIndex = 38;
            button_ClearCustomColors.Text = "Clear";
            ttMain.SetToolTip(button_ClearCustomColors, "Clear Custom Colors.");
            button_ClearCustomColors.UseVisualStyleBackColor = true;
            button_ClearCustomColors.Click += Click_button_ClearCustomColors;
            // 
            // pnlCustom14
            // 
            pnlCustom14.BackColor = Color.Black;
            pnlCustom14.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom14.Cursor = Cursors.Hand;
            pnlCustom14.Location = new Point(171, 57);
            pnlCustom14.Name = "pnlCustom14";
            pnlCustom14.Size = new Size(16, 16);
            pnlCustom14.TabIndex = 37;
            pnlCustom14.Click += pnlCustom14_Click;
            // 
            // pnlCustom13
            // 
            pnlCustom13.BackColor = Color.Black;
            pnlCustom13.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom13.Cursor = Cursors.Hand;
            pnlCustom13.Location = new Point(153, 57);
            pnlCustom13.Name = "pnlCustom13";
            pnlCustom13.Size = new Size(16, 16);
            pnlCustom13.TabIndex = 36;
            pnlCustom13.Click += pnlCustom13_Click;
            // 
            // pnlCustom12
            // 
            pnlCustom12.BackColor = Color.Black;
            pnlCustom12.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom12.Cursor = Cursors.Hand;
            pnlCustom12.Location = new Point(135, 57);
            pnlCustom12.Name = "pnlCustom12";
            pnlCustom12.Size = new Size(16, 16);
            pnlCustom12.TabIndex = 35;
            pnlCustom12.Click += pnlCustom12_Click;
            // 
            // spnSat
            // 
            spnSat.Location = new Point(140, 52);
            spnSat.Maximum = new decimal(new int[] { 240, 0, 0, 0 });
            spnSat.Name = "spnSat";
            spnSat.Size = new Size(45, 20);
            spnSat.TabIndex = 9;
            spnSat.TextAlign = HorizontalAlignment.Center;
            ttMain.SetToolTip(spnSat, "Changes the Saturation level of the color.\r\n\r\nEnter Number and press Key Up or Down Arrow  \r\nto make entry.\r\n");
            spnSat.ValueChanged += ValueChanged_spnSat;
            spnSat.Click += Click_spnSat;
            spnSat.KeyDown += KeyDown_spnSat;
            // 
            // spnHue
            // 
            spnHue.Location = new Point(140, 27);
            spnHue.Maximum = new decimal(new int[] { 359, 0, 0, 0 });
            spnHue.Name = "spnHue";
            spnHue.Size = new Size(45, 20);
            spnHue.TabIndex = 8;
            spnHue.TextAlign = HorizontalAlignment.Center;
            ttMain.SetToolTip(spnHue, "Changes the Hue Value of the Color.\r\n\r\nEnter Number and press Key Up or Down Arrow  \r\nto make entry.\r\n");
            spnHue.Click += Click_spnHue;
            spnHue.KeyDown += KeyDown_spnHue;
            // 
            // label_Lum
            // 
            label_Lum.AutoSize = true;
            label_Lum.Location = new Point(108, 81);
            label_Lum.Name = "label_Lum";
            label_Lum.Size = new Size(27, 13);
            label_Lum.TabIndex = 7;
            label_Lum.Text = "Lum";
            // 
            // pnlCustom11
            // 
            pnlCustom11.BackColor = Color.Black;
            pnlCustom11.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom11.Cursor = Cursors.Hand;
            pnlCustom11.Location = new Point(117, 57);
            pnlCustom11.Name = "pnlCustom11";
            pnlCustom11.Size = new Size(16, 16);
            pnlCustom11.TabIndex = 34;
            pnlCustom11.Click += pnlCustom11_Click;
            // 
            // pnlCustom10
            // 
            pnlCustom10.BackColor = Color.Black;
            pnlCustom10.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom10.Cursor = Cursors.Hand;
            pnlCustom10.Location = new Point(99, 57);
            pnlCustom10.Name = "pnlCustom10";
            pnlCustom10.Size = new Size(16, 16);
            pnlCustom10.TabIndex = 30;
            pnlCustom10.Click += pnlCustom10_Click;
            // 
            // pnlCustom9
            // 
            pnlCustom9.BackColor = Color.Black;
            pnlCustom9.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom9.Cursor = Cursors.Hand;
            pnlCustom9.Location = new Point(82, 57);
            pnlCustom9.Name = "pnlCustom9";
            pnlCustom9.Size = new Size(16, 16);
            pnlCustom9.TabIndex = 29;
            pnlCustom9.Click += pnlCustom9_Click;
            // 
            // pnlCustom8
            // 
            pnlCustom8.BackColor = Color.Black;
            pnlCustom8.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom8.Cursor = Cursors.Hand;
            pnlCustom8.Location = new Point(63, 57);
            pnlCustom8.Name = "pnlCustom8";
            pnlCustom8.Size = new Size(16, 16);
            pnlCustom8.TabIndex = 28;
            pnlCustom8.Click += pnlCustom8_Click;
            // 
            // pnlCustom7
            // 
            pnlCustom7.BackColor = Color.Black;
            pnlCustom7.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom7.Cursor = Cursors.Hand;
            pnlCustom7.Location = new Point(171, 41);
            pnlCustom7.Name = "pnlCustom7";
            pnlCustom7.Size = new Size(16, 16);
            pnlCustom7.TabIndex = 33;
            pnlCustom7.Click += pnlCustom7_Click;
            // 
            // pnlCustom6
            // 
            pnlCustom6.BackColor = Color.Black;
            pnlCustom6.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom6.Cursor = Cursors.Hand;
            pnlCustom6.Location = new Point(153, 41);
            pnlCustom6.Name = "pnlCustom6";
            pnlCustom6.Size = new Size(16, 16);
            pnlCustom6.TabIndex = 32;
            pnlCustom6.Click += pnlCustom6_Click;
            // 
            // pnlCustom5
            // 
            pnlCustom5.BackColor = Color.Black;
            pnlCustom5.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom5.Cursor = Cursors.Hand;
            pnlCustom5.Location = new Point(135, 41);
            pnlCustom5.Name = "pnlCustom5";
            pnlCustom5.Size = new Size(16, 16);
            pnlCustom5.TabIndex = 31;
            pnlCustom5.Click += pnlCustom5_Click;
            // 
            // spnLum
            // 
            spnLum.Location = new Point(140, 79);
            spnLum.Maximum = new decimal(new int[] { 240, 0, 0, 0 });
            spnLum.Name = "spnLum";
            spnLum.Size = new Size(45, 20);
            spnLum.TabIndex = 10;
            spnLum.TextAlign = HorizontalAlignment.Center;
            ttMain.SetToolTip(spnLum, "Changes the Luminence or Brightness of the color.\r\n\r\nEnter Number and press Key Up or Down Arrow  \r\nto make entry.\r\n");
            spnLum.ValueChanged += ValueChanged_spnLum;
            spnLum.Click += Click_spnLum;
            spnLum.KeyDown += KeyDown_spnLum;
            // 
            // label_Sat
            // 
            label_Sat.AutoSize = true;
            label_Sat.Location = new Point(108, 55);
            label_Sat.Name = "label_Sat";
            label_Sat.Size = new Size(23, 13);
            label_Sat.TabIndex = 6;
            label_Sat.Text = "Sat";
            // 
            // lblNew
            // 
            lblNew.AutoSize = true;
            lblNew.Location = new Point(82, 72);
            lblNew.Name = "lblNew";
            lblNew.Size = new Size(29, 13);
            lblNew.TabIndex = 10;
            lblNew.Text = "New";
            // 
            // pnlCustom4
            // 
            pnlCustom4.BackColor = Color.Black;
            pnlCustom4.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom4.Cursor = Cursors.Hand;
            pnlCustom4.Location = new Point(117, 41);
            pnlCustom4.Name = "pnlCustom4";
            pnlCustom4.Size = new Size(16, 16);
            pnlCustom4.TabIndex = 30;
            pnlCustom4.Click += pnlCustom4_Click;
            // 
            // pnlCustom3
            // 
            pnlCustom3.BackColor = Color.Black;
            pnlCustom3.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom3.Cursor = Cursors.Hand;
            pnlCustom3.Location = new Point(99, 41);
            pnlCustom3.Name = "pnlCustom3";
            pnlCustom3.Size = new Size(16, 16);
            pnlCustom3.TabIndex = 29;
            pnlCustom3.Click += pnlCustom3_Click;
            // 
            // pnlCustom2
            // 
            pnlCustom2.BackColor = Color.Black;
            pnlCustom2.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom2.Cursor = Cursors.Hand;
            pnlCustom2.Location = new Point(81, 41);
            pnlCustom2.Name = "pnlCustom2";
            pnlCustom2.Size = new Size(16, 16);
            pnlCustom2.TabIndex = 28;
            pnlCustom2.Click += pnlCustom2_Click;
            // 
            // pnlBlack
            // 
            pnlBlack.BackColor = Color.Black;
            pnlBlack.BorderStyle = BorderStyle.Fixed3D;
            pnlBlack.Cursor = Cursors.Hand;
            pnlBlack.Location = new Point(10, 24);
            pnlBlack.Name = "pnlBlack";
            pnlBlack.Size = new Size(26, 26);
            pnlBlack.TabIndex = 15;
            pnlBlack.Click += pnlBlack_Click;
            // 
            // pnlPurple
            // 
            pnlPurple.BackColor = Color.Fuchsia;
            pnlPurple.BorderStyle = BorderStyle.Fixed3D;
            pnlPurple.Cursor = Cursors.Hand;
            pnlPurple.Location = new Point(171, 24);
            pnlPurple.Name = "pnlPurple";
            pnlPurple.Size = new Size(16, 16);
            pnlPurple.TabIndex = 26;
            pnlPurple.Click += pnlPurple_Click;
            // 
            // pnlWhite
            // 
            pnlWhite.BackColor = Color.White;
            pnlWhite.BorderStyle = BorderStyle.Fixed3D;
            pnlWhite.Cursor = Cursors.Hand;
            pnlWhite.Location = new Point(35, 24);
            pnlWhite.Name = "pnlWhite";
            pnlWhite.Size = new Size(26, 26);
            pnlWhite.TabIndex = 19;
            pnlWhite.Click += pnlWhite_Click;
            // 
            // pnlBlue
            // 
            pnlBlue.BackColor = Color.Blue;
            pnlBlue.BorderStyle = BorderStyle.Fixed3D;
            pnlBlue.Cursor = Cursors.Hand;
            pnlBlue.Location = new Point(153, 24);
            pnlBlue.Name = "pnlBlue";
            pnlBlue.Size = new Size(16, 16);
            pnlBlue.TabIndex = 25;
            pnlBlue.Click += pnlBlue_Click;
            // 
            // pnlRed
            // 
            pnlRed.BackColor = Color.Red;
            pnlRed.BorderStyle = BorderStyle.Fixed3D;
            pnlRed.Cursor = Cursors.Hand;
            pnlRed.Location = new Point(63, 24);
            pnlRed.Name = "pnlRed";
            pnlRed.Size = new Size(16, 16);
            pnlRed.TabIndex = 20;
            pnlRed.Click += pnlRed_Click;
            // 
            // grpComponents
            // 
            grpComponents.Controls.Add(spnLum);
            grpComponents.Controls.Add(spnSat);
            grpComponents.Controls.Add(spnHue);
            grpComponents.Controls.Add(label_Lum);
            grpComponents.Controls.Add(label_Sat);
            grpComponents.Controls.Add(label_Hue);
            grpComponents.Controls.Add(lblRed);
            grpComponents.Controls.Add(lblGreen);
            grpComponents.Controls.Add(lblBlue);
            grpComponents.Controls.Add(lblAlpha);
            grpComponents.Controls.Add(spnRed);
            grpComponents.Controls.Add(spnGreen);
            grpComponents.Controls.Add(spnAlpha);
            grpComponents.Controls.Add(spnBlue);
            grpComponents.Location = new Point(216, 38);
            grpComponents.Name = "grpComponents";
            grpComponents.Size = new Size(197, 111);
            grpComponents.TabIndex = 16;
            grpComponents.TabStop = false;
            grpComponents.Text = "Components";
            // 
            // lblBlue
            // 
            lblBlue.AutoSize = true;
            lblBlue.Location = new Point(11, 81);
            lblBlue.Name = "lblBlue";
            lblBlue.Size = new Size(31, 13);
            lblBlue.TabIndex = 3;
            lblBlue.Text = "Blue:";
            // 
            // lblAlpha
            // 
            lblAlpha.AutoSize = true;
            lblAlpha.Location = new Point(11, 106);
            lblAlpha.Name = "lblAlpha";
            lblAlpha.Size = new Size(37, 13);
            lblAlpha.TabIndex = 4;
            lblAlpha.Text = "Alpha:";
            lblAlpha.Visible = false;
            // 
            // spnRed
            // 
            spnRed.Location = new Point(52, 27);
            spnRed.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            spnRed.Name = "spnRed";
            spnRed.Size = new Size(45, 20);
            spnRed.TabIndex = 0;
            spnRed.TextAlign = HorizontalAlignment.Center;
            ttMain.SetToolTip(spnRed, "The amount of red to put into the selected color.\r\n\r\nEnter Number and press Key Up or Down Arrow  \r\nto make entry.\r\n");
            spnRed.ValueChanged += ValueChanged_spnRed;
            spnRed.Click += Click_spnRed;
            spnRed.KeyDown += KeyDown_spnRed;
            // 
            // spnGreen
            // 
            spnGreen.Location = new Point(52, 53);
            spnGreen.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            spnGreen.Name = "spnGreen";
            spnGreen.Size = new Size(45, 20);
            spnGreen.TabIndex = 1;
            spnGreen.TextAlign = HorizontalAlignment.Center;
            ttMain.SetToolTip(spnGreen, "The amount of green to put in the selected color.\r\n\r\nEnter Number and press Key Up or Down Arrow  \r\nto make entry.");
            spnGreen.ValueChanged += ValueChanged_spnGreen;
            spnGreen.Click += Click_spnGreen;
            spnGreen.KeyDown += KeyDown_spnGreen;
            // 
            // spnAlpha
            // 
            spnAlpha.Location = new Point(52, 104);
            spnAlpha.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            spnAlpha.Name = "spnAlpha";
            spnAlpha.Size = new Size(45, 20);
            spnAlpha.TabIndex = 3;
            spnAlpha.TextAlign = HorizontalAlignment.Center;
            ttMain.SetToolTip(spnAlpha, "The level of transparency to apply to the color.");
            spnAlpha.Value = new decimal(new int[] { 255, 0, 0, 0 });
            spnAlpha.Visible = false;
            spnAlpha.Click += Click_spnRed;
            spnAlpha.KeyDown += KeyDown_spnRed;
            // 
            // spnBlue
            // 
            spnBlue.Location = new Point(52, 78);
            spnBlue.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            spnBlue.Name = "spnBlue";
            spnBlue.Size = new Size(45, 20);
            spnBlue.TabIndex = 2;
            spnBlue.TextAlign = HorizontalAlignment.Center;
            ttMain.SetToolTip(spnBlue, "The amount of blue to put into the selected color.\r\n\r\nEnter Number and press Key Up or Down Arrow  \r\nto make entry.\r\n");
            spnBlue.ValueChanged += ValueChanged_spnBlue;
            spnBlue.Click += Click_spnBlue;
            spnBlue.KeyDown += KeyDown_spnBlue;
            // 
            // pnlCustom1
            // 
            pnlCustom1.BackColor = Color.Black;
            pnlCustom1.BorderStyle = BorderStyle.Fixed3D;
            pnlCustom1.Cursor = Cursors.Hand;
            pnlCustom1.Location = new Point(63, 41);
            pnlCustom1.Name = "pnlCustom1";
            pnlCustom1.Size = new Size(16, 16);
            pnlCustom1.TabIndex = 27;
            pnlCustom1.Click += pnlCustom1_Click;
            // 
            // ttMain
            // 
            ttMain.AutoPopDelay = 5000;
            ttMain.BackColor = Color.FromArgb(192, 192, 255);
            ttMain.InitialDelay = 2000;
            ttMain.ReshowDelay = 100;
            ttMain.UseAnimation = false;
            ttMain.UseFading = false;
            // 
            // pnlBody
            // 
            pnlBody.BorderStyle = BorderStyle.Fixed3D;
            pnlBody.Controls.Add(button_AddToCustomColor);
            pnlBody.Controls.Add(grpPalette);
            pnlBody.Controls.Add(grpColor);
            pnlBody.Controls.Add(grpResult);
            pnlBody.Controls.Add(grpComponents);
            pnlBody.Dock = DockStyle.Fill;
            pnlBody.Location = new Point(0, 0);
            pnlBody.Name = "pnlBody";
            pnlBody.Padding = new Padding(8, 9, 8, 9);
            pnlBody.Size = new Size(428, 311);
            pnlBody.TabIndex = 10;
            ttMain.SetToolTip(pnlBody, "Select the desired color by adjusting the values or clicking within the grids.");
            // 
            // button_AddToCustomColor
            // 
            button_AddToCustomColor.Location = new Point(216, 277);
            button_AddToCustomColor.Name = "button_AddToCustomColor";
            button_AddToCustomColor.Size = new Size(187, 23);
            button_AddToCustomColor.TabIndex = 22;
            button_AddToCustomColor.Text = "Add to Custom Colors";
            ttMain.SetToolTip(button_AddToCustomColor, "Adds the color in the New Box to the \r\nCustom Colors list.");
            button_AddToCustomColor.UseVisualStyleBackColor = true;
            button_AddToCustomColor.Click += button_AddToCustomColor_Click;
            // 
            // grpPalette
            // 
            grpPalette.Controls.Add(button_ClearCustomColors);
            grpPalette.Controls.Add(pnlCustom14);
            grpPalette.Controls.Add(pnlCustom13);
            grpPalette.Controls.Add(pnlCustom12);
            grpPalette.Controls.Add(pnlCustom11);
            grpPalette.Controls.Add(pnlCustom10);
            grpPalette.Controls.Add(pnlCustom9);
            grpPalette.Controls.Add(pnlCustom8);
            grpPalette.Controls.Add(pnlCustom7);
            grpPalette.Controls.Add(pnlCustom6);
            grpPalette.Controls.Add(pnlCustom5);
            grpPalette.Controls.Add(pnlCustom4);
            grpPalette.Controls.Add(pnlCustom3);
            grpPalette.Controls.Add(pnlCustom2);
            grpPalette.Controls.Add(pnlCustom1);
            grpPalette.Controls.Add(pnlBlack);
            grpPalette.Controls.Add(pnlPurple);
            grpPalette.Controls.Add(pnlWhite);
            grpPalette.Controls.Add(pnlBlue);
            grpPalette.Controls.Add(pnlRed);
            grpPalette.Controls.Add(pnlTeal);
            grpPalette.Controls.Add(pnlOrange);
            grpPalette.Controls.Add(pnlGreen);
            grpPalette.Controls.Add(pnlYellow);
            grpPalette.Location = new Point(15, 203);
            grpPalette.Name = "grpPalette";
            grpPalette.Size = new Size(195, 75);
            grpPalette.TabIndex = 21;
            grpPalette.TabStop = false;
            grpPalette.Text = "Palette / Custom Colors";
            // 
            // pnlTeal
            // 
            pnlTeal.BackColor = Color.Cyan;
            pnlTeal.BorderStyle = BorderStyle.Fixed3D;
            pnlTeal.Cursor = Cursors.Hand;
            pnlTeal.Location = new Point(135, 24);
            pnlTeal.Name = "pnlTeal";
            pnlTeal.Size = new Size(16, 16);
            pnlTeal.TabIndex = 24;
            pnlTeal.Click += pnlTeal_Click;
            // 
            // pnlOrange
            // 
            pnlOrange.BackColor = Color.FromArgb(255, 128, 0);
            pnlOrange.BorderStyle = BorderStyle.Fixed3D;
            pnlOrange.Cursor = Cursors.Hand;
            pnlOrange.Location = new Point(81, 24);
            pnlOrange.Name = "pnlOrange";
            pnlOrange.Size = new Size(16, 16);
            pnlOrange.TabIndex = 21;
            pnlOrange.Click += pnlOrange_Click;
            // 
            // pnlGreen
            // 
            pnlGreen.BackColor = Color.Lime;
            pnlGreen.BorderStyle = BorderStyle.Fixed3D;
            pnlGreen.Cursor = Cursors.Hand;
            pnlGreen.Location = new Point(117, 24);
            pnlGreen.Name = "pnlGreen";
            pnlGreen.Size = new Size(16, 16);
            pnlGreen.TabIndex = 23;
            pnlGreen.Click += pnlGreen_Click;
            // 
            // pnlYellow
            // 
            pnlYellow.BackColor = Color.Yellow;
            pnlYellow.BorderStyle = BorderStyle.Fixed3D;
            pnlYellow.Cursor = Cursors.Hand;
            pnlYellow.Location = new Point(99, 24);
            pnlYellow.Name = "pnlYellow";
            pnlYellow.Size = new Size(16, 16);
            pnlYellow.TabIndex = 22;
            pnlYellow.Click += pnlYellow_Click;
            // 
            // grpColor
            // 
            grpColor.Controls.Add(pnlColorGrid);
            grpColor.Controls.Add(pnlBrightness);
            grpColor.Location = new Point(15, 12);
            grpColor.Name = "grpColor";
            grpColor.Size = new Size(195, 185);
            grpColor.TabIndex = 20;
            grpColor.TabStop = false;
            grpColor.Text = "Color";
            // 
            // pnlColorGrid
            // 
            pnlColorGrid.BackgroundImage = (Image)resources.GetObject("pnlColorGrid.BackgroundImage");
            pnlColorGrid.BackgroundImageLayout = ImageLayout.None;
            pnlColorGrid.BorderStyle = BorderStyle.Fixed3D;
            pnlColorGrid.Cursor = Cursors.Cross;
            pnlColorGrid.Location = new Point(10, 19);
            pnlColorGrid.Name = "pnlColorGrid";
            pnlColorGrid.Size = new Size(177, 139);
            pnlColorGrid.TabIndex = 0;
            pnlColorGrid.MouseDown += pnlColorGrid_MouseDown;
            pnlColorGrid.MouseMove += pnlColorGrid_MouseMove;
            pnlColorGrid.MouseUp += pnlColorGrid_MouseUp;
            // 
            // pnlBrightness
            // 
            pnlBrightness.BackgroundImage = (Image)resources.GetObject("pnlBrightness.BackgroundImage");
            pnlBrightness.BackgroundImageLayout = ImageLayout.None;
            pnlBrightness.BorderStyle = BorderStyle.Fixed3D;
            pnlBrightness.Cursor = Cursors.Cross;
            pnlBrightness.Location = new Point(10, 162);
            pnlBrightness.Name = "pnlBrightness";
            pnlBrightness.Size = new Size(177, 18);
            pnlBrightness.TabIndex = 15;
            pnlBrightness.MouseDown += pnlBrightness_MouseDown;
            pnlBrightness.MouseMove += pnlBrightness_MouseMove;
            pnlBrightness.MouseUp += pnlBrightness_MouseUp;
            // 
            // grpResult
            // 
            grpResult.Controls.Add(textBox_picNew);
            grpResult.Controls.Add(textBox_picOld);
            grpResult.Controls.Add(lblOld);
            grpResult.Controls.Add(lblNew);
            grpResult.Location = new Point(249, 179);
            grpResult.Name = "grpResult";
            grpResult.Size = new Size(131, 92);
            grpResult.TabIndex = 17;
            grpResult.TabStop = false;
            grpResult.Text = "Results";
            // 
            // textBox_picNew
            // 
            textBox_picNew.Location = new Point(69, 18);
            textBox_picNew.Multiline = true;
            textBox_picNew.Name = "textBox_picNew";
            textBox_picNew.ReadOnly = true;
            textBox_picNew.Size = new Size(53, 50);
            textBox_picNew.TabIndex = 12;
            ttMain.SetToolTip(textBox_picNew, "The New Color being selected.");
            textBox_picNew.Click += Click_textBox_picNew;
            // 
            // textBox_picOld
            // 
            textBox_picOld.Location = new Point(10, 18);
            textBox_picOld.Multiline = true;
            textBox_picOld.Name = "textBox_picOld";
            textBox_picOld.ReadOnly = true;
            textBox_picOld.Size = new Size(53, 50);
            textBox_picOld.TabIndex = 11;
            ttMain.SetToolTip(textBox_picOld, "The old color that was set when this was entered.");
            textBox_picOld.Click += Click_textBox_picOld;
            // 
            // lblOld
            // 
            lblOld.AutoSize = true;
            lblOld.Location = new Point(27, 72);
            lblOld.Name = "lblOld";
            lblOld.Size = new Size(23, 13);
            lblOld.TabIndex = 9;
            lblOld.Text = "Old";
            // 
            // pnlActions
            // 
            pnlActions.Controls.Add(btnCancel);
            pnlActions.Controls.Add(btnOK);
            pnlActions.Dock = DockStyle.Bottom;
            pnlActions.Location = new Point(0, 311);
            pnlActions.Name = "pnlActions";
            pnlActions.Size = new Size(428, 45);
            pnlActions.TabIndex = 11;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(278, 12);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(70, 24);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(202, 12);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(70, 24);
            btnOK.TabIndex = 0;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // ColorSelection
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(428, 356);
            Controls.Add(pnlBody);
            Controls.Add(pnlActions);
            HelpButton = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ColorSelection";
            StartPosition = FormStartPosition.CenterParent;
            Text = "ColorSelection";
            HelpButtonClicked += HelpButtonClicked_ColorSelection;
            KeyDown += ColorSelection_KeyDown;
            ((System.ComponentModel.ISupportInitialize)spnSat).EndInit();
            ((System.ComponentModel.ISupportInitialize)spnHue).EndInit();
            ((System.ComponentModel.ISupportInitialize)spnLum).EndInit();
            grpComponents.ResumeLayout(false);
            grpComponents.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)spnRed).EndInit();
            ((System.ComponentModel.ISupportInitialize)spnGreen).EndInit();
            ((System.ComponentModel.ISupportInitialize)spnAlpha).EndInit();
            ((System.ComponentModel.ISupportInitialize)spnBlue).EndInit();
            pnlBody.ResumeLayout(false);
            grpPalette.ResumeLayout(false);
            grpColor.ResumeLayout(false);
            grpResult.ResumeLayout(false);
            grpResult.PerformLayout();
            pnlActions.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        /// <summary>
        /// Cancel and OK carry DialogResult values, so either button closes the modal dialog with
        /// that result.
        /// </summary>
        private Button btnCancel;
        private Button btnOK;
        /// <summary>
        /// Docked at the bottom under the body panel and holding the OK and Cancel buttons.
        /// </summary>
        private Panel pnlActions;
    }
}
