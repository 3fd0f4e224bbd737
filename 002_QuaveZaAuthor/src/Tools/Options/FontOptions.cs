using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QuaveZa.Author.Documents;

namespace QuaveZa.Author.Tools.Options
{
	/// <summary class="Source">
	/// This is the definition of the GUI for the Font Options panel.  This is derived from BaseOptions.
	/// </summary>
	internal partial class FontOptions : BaseOptions
	{
		#region - Private Variables
		private Documents.Tags.PageTag m_tag;
		
		/// <summary>
		/// The last colours picked in this panel (black at first). The dialogs open with the
		/// swatch's colour, which is the tag's.
		/// </summary>
		private Color m_clrFace = Color.Black;
		private Color m_clrEdge = Color.Black;

		public ApplicationSettings m_Settings = null;              // Application Settings (to access xxxx.cfg file)
        
        #endregion

		#region - Public Variables
        /// <summary>
        /// Sixteen slots, the number of custom colours the Windows colour dialog keeps.
        /// </summary>
        public int[]	CustomColors { get; private set; } = new int[16];
        public string	CalledFrom { get; } = "";

        #endregion

        #region - Constructor and Destructor functionality for Managed code - Public Routines
        ///////////////////////////////////////////////////////////////////////////////
		// Name:		FontOptions
		// Description: Constructor
		// Parameters:  None
		// Returns:     None
		///////////////////////////////////////////////////////////////////////////////
		public FontOptions ()
        {
            try
            {
                InitializeComponent();
                // The edge colour and offset controls stay hidden until an effect style that uses
                // them is selected.
                adjOffset.Visible = false;
                lblEdgeDirection.Visible = false;
                lblEffectColor.Visible = false;
                pnlEffectColor.Visible = false;

                // Show the Code Page in the tool (helps when solving Foreign char issues)
                InputLanguage inputLanguage = InputLanguage.CurrentInputLanguage;
                // ANSI code pages fit in 16 bits, so the ushort cast keeps the value.
                ushort codePage = (ushort)inputLanguage.Culture.TextInfo.ANSICodePage;
                // Without settings, the label keeps its designer text "CodePage:".
                if (MainForm.Settings != null)
                {
                    lblCodePage.Text = String.Format("Code Page: Sys:{0}  app.cfg:{1}", codePage, MainForm.Settings.CodePage);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "FontOptions::FontOptions()");
            }
        }
        ///////////////////////////////////////////////////////////////////////////////
		// Name:		Dispose
		// Description: Destructor
		// Parameters:  bool
		// Returns:     None
		///////////////////////////////////////////////////////////////////////////////
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region - Event Handler

		/// <summary>
		/// Set the properties in the GUI to what the tag has in it.
		/// </summary>
		/// <param name="tag">Tag with parameters</param>
		internal void SetProperties(Documents.Tags.PageTag	tag)
		{
			int index = 0;
			try
			{
				// Setting SelectedIndex, Value and Checked below raises the control events. This
				// flag makes those handlers return without writing the values back into the tag.
				IgnoreControlEvents = true;
				m_tag = tag;

				// Tags without font support hide the whole panel. The finally block still clears
				// the ignore flag.
				if (!tag.SupportsFontProperties)
				{
					this.Visible = false;
					return;
				}
				else
				{
					this.Visible = true;
				}

				#region Font Family
				lblFontFace.Enabled = tag.SupportsFontFaceName;
				cmbFontFace.Enabled = tag.SupportsFontFaceName;

				// There is no break, so the last matching family wins. If nothing matches, the
				// current selection is left unchanged.
				for (index = 0; index < cmbFontFace.Items.Count; index++)
				{
					if (((System.Drawing.FontFamily)cmbFontFace.Items[index]).Name.Equals(tag.AgentTag.Font.Name))
					{
						cmbFontFace.SelectedIndex = index;
					}
				}
				#endregion

				#region Font Size
				lblSize.Enabled = tag.SupportsFontSize;
				// NumericUpDown only accepts 1 to 500 here. A size outside that range throws, and
				// the rest of SetProperties is skipped until the catch.
				spnSize.Value = (decimal)tag.AgentTag.Font.Size;
				#endregion

				#region Bold & Italic
				chkBold.Enabled = tag.SupportsFontBold;
				chkBold.Checked = tag.AgentTag.Font.Bold;
				chkItalic.Enabled = tag.SupportsFontItalic;
				chkItalic.Checked = tag.AgentTag.Font.Italic;
				#endregion

				#region Colors
				pnlFaceColor.Enabled = tag.SupportsFontFaceColor;
				pnlFaceColor.BackColor = tag.AgentTag.FontFaceColor;
				pnlEffectColor.Enabled = tag.SupportsFontEdgeColor;
				pnlEffectColor.BackColor = tag.AgentTag.FontEffectColor;
				#endregion

				#region Justification and Alignment
				lblAlignment.Enabled = tag.SupportsFontHorizontalAlign || tag.SupportsFontVerticalAlign;
				cmbAlignHorizontal.Enabled = tag.SupportsFontHorizontalAlign;
				// The cast relies on the enum values lining up with the item order Left, Center,
				// Right (and Top, Middle, Bottom below).
				cmbAlignHorizontal.SelectedIndex = (int)tag.AgentTag.HorizontalAlignment;
				cmbAlignVertical.Enabled = tag.SupportsFontVerticalAlign;
				cmbAlignVertical.SelectedIndex = (int)tag.AgentTag.VerticalAlignment;
				#endregion

				#region Effect Style
				cmbEffectStyle.SelectedIndex = (int)tag.AgentTag.Font.Effect;
				// Called with null arguments while IgnoreControlEvents is still true, so only the
				// visibility of the edge controls follows the style just loaded. The tag's Effect
				// is not rewritten and no regeneration is requested.
				cmbEffectStyle_SelectedIndexChanged(null, null);
				lblEdgeDirection.Enabled = tag.SupportsFontEdgeOffset;
				adjOffset.Offset = new Point(tag.AgentTag.Font.OffsetHorizontal, tag.AgentTag.Font.OffsetVertical);
				lblAlignment.Visible = tag.SupportsFontHorizontalAlign || tag.SupportsFontVerticalAlign;
				cmbAlignHorizontal.Visible = tag.SupportsFontHorizontalAlign;
				cmbAlignVertical.Visible = tag.SupportsFontVerticalAlign;
                #endregion

                // Show the Code Page in the tool (helps when solving Foreign char issues)
                InputLanguage inputLanguage = InputLanguage.CurrentInputLanguage;
                ushort codePage = (ushort)inputLanguage.Culture.TextInfo.ANSICodePage;
                if (MainForm.Settings != null)
                {
                    lblCodePage.Text = String.Format("Code Page: Sys:{0}  app.cfg:{1}", codePage, MainForm.Settings.CodePage);
                }
            }
            catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::SetProperties()");
			}
			finally
			{
				// Always clears the flag, also after the early return for tags without font
				// support and after a caught exception. Otherwise every later user edit would be
				// ignored.
				IgnoreControlEvents = false;
			}
		}

        /// <summary>
        /// Event triggered when the "Face Color" Panel is clicked on.  This event opens the Color Selection Dialog box and allows the User
        /// to either choose a color or Custom color.  The custom colors are saved to the settings, and once a color is selected the current tag
        /// is updated with the new color.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlFaceColor_Click(object sender, EventArgs e)
		{
			src.Dialogs.ColorSelection ColorSelection = null;

			try
			{
				if (IgnoreControlEvents == true) return;

                // This reloads from settings before each face colour pick. The edge colour pick
                // below uses the in-memory array as it stands.
                LoadCustomColorsFromSettings();
                ColorSelection = new src.Dialogs.ColorSelection(CustomColors, pnlFaceColor.BackColor);
                DialogResult result = ColorSelection.ShowDialog(this.ParentForm);
                // The custom colours from the dialog are saved before the result is checked, so
                // changes to them are kept even when the user cancels.
                SaveCustomColors(ColorSelection.GetCustomColors());

                if (result == DialogResult.Cancel) return;

				if (m_tag != null)
				{
					m_clrFace = ColorSelection.NewColor;
					m_tag.AgentTag.FontFaceColor = m_clrFace;
					pnlFaceColor.BackColor = m_clrFace;
					m_tag.RequestGraphicsRegeneration();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::pnlFaceColor_Click()");
			}
			finally
			{
				if (ColorSelection != null)
				{
					// The finally block closes and disposes the dialog on every path, including
					// the cancel return.
					ColorSelection.Close();
					ColorSelection.Dispose();
				}
			}
		}

		/// <summary>
		/// Event triggered when the "Edge Color" Panel is clicked on. This event opens the Color Selection Dialog box and allows the User
		/// to either choose a color or Custom color.  Once selected, the current tag is updated with the new edge color.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void pnlEdgeColor_Click(object sender, EventArgs e)
		{
			src.Dialogs.ColorSelection ColorSelection = null;

			try
			{
				if (IgnoreControlEvents == true) return;


				ColorSelection = new src.Dialogs.ColorSelection(CustomColors, pnlEffectColor.BackColor);
				if (ColorSelection.ShowDialog(this.ParentForm) == DialogResult.Cancel) return;

				if (m_tag != null)
				{
					m_clrEdge = ColorSelection.NewColor;
					m_tag.AgentTag.FontEffectColor = m_clrEdge;
					pnlEffectColor.BackColor = m_clrEdge;
					m_tag.RequestGraphicsRegeneration();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::pnlEdgeColor_Click()");
			}
			finally
			{
				if (ColorSelection != null)
				{
					ColorSelection.Close();
					ColorSelection.Dispose();
				}
			}
		}

		/// <summary>
		/// Event triggered when the "Font" Combo Box is selected to an item. This event updates the Graphics Tag Selection to the choosen Font.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmbFontFace_SelectedIndexChanged(object sender, EventArgs e)
		{
			FontFamily fontFamily = null;
			try
			{
				if (IgnoreControlEvents == true) return;

				if (m_tag != null)
				{

					fontFamily = (FontFamily)this.cmbFontFace.SelectedItem;
					m_tag.AgentTag.Font.Name = fontFamily.Name;
					// Tells the tag the regeneration is due to a font change, unlike the plain
					// requests used for size, style and colour.
					m_tag.RequestGraphicsRegeneration(Documents.Tags.PageTag.BuildGraphicsReasons.FontChanged);
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::cmbFontFace_SelectedIndexChanged()");
			}
			finally
			{
				fontFamily = null;
			}
		}

		/// <summary>
		/// Event is triggered when the Size selector is changed.  This event collects the size value and updates the Graphics Tag with the new font size.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void spnSize_ValueChanged(object sender, EventArgs e)
		{
			#region Routine detail
			// If this event is triggered by another routine, bypass it. This was created to prevent extra events from occuring as well
			// as trying to change data, that we don't want to change.
			#endregion

			try
			{
				if (IgnoreControlEvents == true) return;

				if (m_tag != null)
				{
					// The (int) cast drops any fraction, for example 12.7 becomes 12, before the
					// value is stored as a double.
					m_tag.AgentTag.Font.Size = (double)(int)spnSize.Value;
					m_tag.RequestGraphicsRegeneration();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::spnSize_ValueChanged()");
			}
		}

		/// <summary>
		/// Event is triggered when the Bold option is clicked on.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkBold_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (IgnoreControlEvents == true) return;

				if (m_tag != null)
				{
					m_tag.AgentTag.Font.Bold = chkBold.Checked;
					m_tag.RequestGraphicsRegeneration();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::chkBold_CheckedChanged()");
			}
		}

		/// <summary>
		/// Event is triggered when the Italic option is clicked on.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkItalic_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (IgnoreControlEvents == true) return;

				if (m_tag != null)
				{
					m_tag.AgentTag.Font.Italic = chkItalic.Checked;
					m_tag.RequestGraphicsRegeneration();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::chkItalic_CheckedChanged()");
			}
		}

		/// <summary>
		/// Event is triggered when the Alignment selector is changed.  This event collects the alignment value and updates the Graphics Tag with the new alignment.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmbAlignHorizontal_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (IgnoreControlEvents == true) return;

				if (m_tag != null)
				{
					m_tag.AgentTag.HorizontalAlignment = (Agent.Projects.PageTags.HorizontalAlignments.Values)cmbAlignHorizontal.SelectedIndex;
					m_tag.RequestGraphicsRegeneration(Documents.Tags.PageTag.BuildGraphicsReasons.FontChanged);
					// Restarts the tag after the horizontal alignment changes, in addition to
					// regenerating its graphics with the FontChanged reason.
					m_tag.Restart();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::cmbAlignHorizontal_SelectedIndexChanged()");
			}
		}

		/// <summary>
		/// Event is triggered when the Vertical Alignment selector is changed.  This event collects the vertical alignment value and updates the Graphics Tag with the new alignment.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmbAlignVertical_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (IgnoreControlEvents == true) return;

				if (m_tag != null)
				{
					m_tag.AgentTag.VerticalAlignment = (Agent.Projects.PageTags.VerticalAlignments.Values)cmbAlignVertical.SelectedIndex;
					// Vertical alignment only restarts the tag; no graphics regeneration is
					// requested here.
					m_tag.Restart();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::cmbAlignVertical_SelectedIndexChanged()");
			}
		}

		/// <summary>
		/// Event is triggered when the Effect Style selection is changed.  This event collects the information and sends a message to the Graphics Tag to update their
		/// edge effect style as required.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmbEffectStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Unlike the other handlers, this one does not return on IgnoreControlEvents. The
				// edge controls must still be shown or hidden to match the style while
				// SetProperties loads a tag; only the tag write and the regeneration are skipped.
				if (m_tag == null) return;

				switch (cmbEffectStyle.SelectedIndex)
				{
					case 0: // none
						if (!IgnoreControlEvents)
							m_tag.AgentTag.Font.Effect = Agent.Projects.Font.FontEffects.None;
						lblEffectColor.Visible = false;
						pnlEffectColor.Visible = false;
						lblEdgeDirection.Visible = false;
						adjOffset.Visible = false;
						break;
					case 1: // character "block"
						if (!IgnoreControlEvents)
							m_tag.AgentTag.Font.Effect = Agent.Projects.Font.FontEffects.Character;
						lblEffectColor.Visible = true;
						pnlEffectColor.Visible = true;
						lblEdgeDirection.Visible = true;
						adjOffset.Visible = true;
						break;
					case 2: // drop shadow
						if (!IgnoreControlEvents)
							m_tag.AgentTag.Font.Effect = Agent.Projects.Font.FontEffects.DropShadow;
						lblEffectColor.Visible = true;
						pnlEffectColor.Visible = true;
						lblEdgeDirection.Visible = true;
						adjOffset.Visible = true;
						break;
					case 3: // ticker tape
						if (!IgnoreControlEvents)
							m_tag.AgentTag.Font.Effect = Agent.Projects.Font.FontEffects.TickerTape;
						lblEffectColor.Visible = true;
						pnlEffectColor.Visible = true;
						lblEdgeDirection.Visible = false;
						adjOffset.Visible = false;
						break;
				}

				if (!IgnoreControlEvents)
				{
					m_tag.RequestGraphicsRegeneration();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::cmbEffectStyle_SelectedIndexChanged()");
			}
		}

		/// <summary>
		/// Event is triggered when the Effect Offset Value changed.  This event updates the Graphics Tag with the new values as specified.
		/// </summary>
		/// <param name="iHorizontal">New Horizontal Offset Value</param>
		/// <param name="iVertical">New Vertical Offset Value</param>
		private void adjOffset_OffsetChanged(int iHorizontal, int iVertical)
		{
			try
			{
				if (IgnoreControlEvents == true) return;

				if (m_tag != null)
				{
					m_tag.AgentTag.Font.OffsetHorizontal = iHorizontal;
					m_tag.AgentTag.Font.OffsetVertical = iVertical;
					m_tag.RequestGraphicsRegeneration();
				}
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::adjOffset_OffsetChanged()");
			}
		}

		private void FontOptions_Load(object sender, EventArgs e)
		{
			try
			{
				Utilities.HelpFound(@"Font_Options");

				// With no tag at load time, neither the style list nor the font list is filled.
				// SetProperties then finds no font to select and cannot set a style index.
				if (m_tag == null) return;

				// The item order must match the FontEffects values that the handler assigns by
				// index: 0 None, 1 Character, 2 DropShadow, 3 TickerTape.
				cmbEffectStyle.Items.Add("None");                   // 0
				cmbEffectStyle.Items.Add("Block Character");        // 1
				cmbEffectStyle.Items.Add("Drop Shadow");            // 2

				// Index 3 is only offered for tags that are not MenuTag. For a MenuTag whose
				// Effect casts to 3, setting SelectedIndex throws and is caught in SetProperties.
				if (!m_tag.GetType().Equals(typeof(Documents.Tags.MenuTag)))
				{
					cmbEffectStyle.Items.Add("Ticker Tape");        // 3
				}

				#region Initialize the Font Faces
				cmbFontFace.Items.Clear();
				cmbFontFace.BeginUpdate();
				// A family that fails to add is logged and skipped, so one bad font does not stop
				// the rest of the list.
				foreach (FontFamily font in FontFamily.Families)
				{
					try
					{
						cmbFontFace.Items.Add(font);
					}
					catch (Exception ex)
					{
						Utilities.CaptureException(ex, "FontOptions::FontOptions_Load()");
					}

				}
				cmbFontFace.EndUpdate();
				#endregion
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::FontOptions_Load()-1");
			}
		}

		private void cmbFontFace_DrawItem(object sender, DrawItemEventArgs e)
		{
			FontFamily	fontFamily	= null;
			Font		font		= null;
			SizeF		stringSize	= SizeF.Empty;

			try
			{
				// DrawItem can be raised with index -1 when there is no item to draw, for example
				// with an empty list.
				if (e.Index == -1)
				{
					return;
				}

				fontFamily = (FontFamily)cmbFontFace.Items[e.Index];
				// Font throws if a family lacks the requested style, so Regular, Italic and then
				// Bold are tried in turn. If none is available, a copy of the panel font is used.
				if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Regular))
				{
					font = new Font(fontFamily, 11, System.Drawing.FontStyle.Regular);
				}
				else if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Italic))
				{
					font = new Font(fontFamily, 11, System.Drawing.FontStyle.Italic);
				}
				else if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Bold))
				{
					font = new Font(fontFamily, 11, System.Drawing.FontStyle.Bold);
				}
				else
				{
					font = (Font)this.Font.Clone();
				}

				stringSize = e.Graphics.MeasureString(fontFamily.Name, font);

				e.DrawBackground();
				// This centres the text vertically in the item. For example, with a 24-pixel item
				// and an 18-pixel string, the text starts 3 pixels below the item top.
				e.Graphics.DrawString(fontFamily.Name, font, System.Drawing.Brushes.Black, new PointF(4, e.Bounds.Location.Y + System.Math.Abs((e.Bounds.Height - stringSize.Height) / 2)));
				e.DrawFocusRectangle();
			}
			catch (Exception ex)
			{
				Utilities.CaptureException(ex, "FontOptions::cmbFontFace_DrawItem()");
			}
			finally
			{
				// A new Font is built for every item draw and is released here, also when drawing
				// throws.
				if (font != null)
				{
					font.Dispose();
					font = null;
				}
			}
		}

        private void SaveCustomColors(int[] customColors)
        {
            try
            {
                // Replaces the array reference with the one returned by the dialog. Later loads
                // then write into that array.
                CustomColors = customColors;
                if (m_Settings != null)
                {
                    m_Settings.FontOptions_CustomColorsString = CreateCustomColorString(customColors);
                    m_Settings.SaveSettings();
                }

            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "FontOptions::SaveCustomColors()");
            }
        }

        private String CreateCustomColorString(int[] customColors)
        {
            String returnValueString = "";
            try
            {
                int nLoop = 0;
                for (nLoop = 0; nLoop < customColors.Length; nLoop++)
                {
                    returnValueString = returnValueString + customColors[nLoop].ToString()+",";
                }
                if (nLoop < 16)
                {
                    for (nLoop = 0; nLoop < 16; nLoop++)
                    {
                        returnValueString += "0,";
                    }
                }
                // Drops the trailing comma left by the loops, so "1,2," becomes "1,2".
                returnValueString = returnValueString.TrimEnd(new char[] { ',' });
                m_Settings.FontOptions_CustomColorsString = returnValueString;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "FontOptions::CreateCustomColorString()");
            }
            return returnValueString;
        }

        private void LoadCustomColorsFromSettings()
        {
            try
            {
                m_Settings.LoadSettings();
                if (m_Settings.FontOptions_CustomColorsString != null)
                {
                    int nLoop = 0;
                    // Each entry that does not parse becomes 0, entries past the sixteenth are
                    // ignored, and short lists are padded with zeros. For example, "255,abc" gives
                    // 255, 0, and then fourteen more zeros.
                    String[] colorStrings = m_Settings.FontOptions_CustomColorsString.Split(new char[] { ',' });
                    foreach (String nextColor in colorStrings)
                    {
                        CustomColors[nLoop] = 0;
                        int v;
                        if (Int32.TryParse(nextColor, out v))
                        {
                            CustomColors[nLoop] = v;
                        }
                        nLoop++;
                        if (nLoop >= CustomColors.Length) break;
                    }
                    if (nLoop < CustomColors.Length)
                    {
                        for (; nLoop < CustomColors.Length; nLoop++)
                        {
                            CustomColors[nLoop] = 0;
                        }
                    }
                }
                else
                {
                    // With no stored string, all sixteen slots are cleared to 0.
                    for (int nLoop = 0; nLoop < CustomColors.Length; nLoop++)
                    {
                        CustomColors[nLoop] = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "FontOptions::LoadCustomColorsFromSettings()");
            }
        }
        #endregion
	}
}
