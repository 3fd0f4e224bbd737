/*
 * Provides the page-background panel of the options tool, which edits the background style, solid
 * color, gradient colors and angle, and background image of one Page. SetProperties must run
 * first: it stores the Page in m_pg and loads the controls while control events are suppressed.
 * After that, each control event goes to a Request method. That method captures the page's
 * background history state, changes the Page's SourcePage, captures the state again, and asks the
 * page to regenerate its graphics. In Toolbox mode it then records a HistoryItem when the two
 * states differ. Most edits also copy the current background into MainForm.Settings as the default
 * for new pages. Color dialogs share their custom-color slots through m_Settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
 
using QuaveZa.Author.History;
using QuaveZa.Author.Documents;
using QuaveZa.Author.src.Dialogs;
 
 
namespace QuaveZa
{
    namespace Author
    {
        namespace Tools.Options
        {
            public partial class BackgroundOptions : QuaveZa.Author.Tools.Options.BaseOptions
            {
                #region Member Declarations
 
                /// <summary>
                /// Gets or sets the custom colors array.
                /// </summary>
                public Int32[] CustomColors { get; private set; } = new Int32[16];
 
                /// <summary>
                /// Settings store holding the color-dialog custom colors. SaveCustomColors skips
                /// persisting while it is null. LoadCustomColorsFromSettings calls into it
                /// unguarded, so if it is null the exception is captured and CustomColors keeps its
                /// previous values.
                /// </summary>
                public ApplicationSettings m_Settings = null;
 
                /// <summary>
                /// Page being edited, set by SetProperties. Every Request method dereferences it,
                /// so none may run with events enabled before SetProperties has been called.
                /// </summary>
                Page m_pg = null;
 
                /// <summary>
                /// Gets the calling form.
                /// </summary>
                public string CalledFrom { get; } = "";
 
                /// <summary>
                /// Path of the last image loaded from a file. SaveDefaultSettings stores it as the
                /// Image-style default; clipboard imports leave it unchanged.
                /// </summary>
                string m_strLastImage = "";
 
                #endregion 
 
 
                #region Construction/Destruction
                /// <summary>
                /// Builds the designer controls and selects the Image style without letting the
                /// selection event reach RequestBackgroundStyle.
                /// </summary>
                public BackgroundOptions()
                {
                    InitializeComponent();
 
                    // The previous flag value is restored afterwards rather than forced to false.
                    // Suppression is needed because RequestBackgroundStyle would dereference m_pg,
                    // which is still null here.
                    bool bBefore = IgnoreControlEvents;
                    IgnoreControlEvents = true;
                    cmbBackgroundStyle.SelectedIndex = (Int32)(QuaveZa.Agent.Projects.Page.BackgroundStyles.Image);
                    IgnoreControlEvents = bBefore;
                }
                #endregion 
 
                #region Methods
 
                #region Function RequestBackgroundStyle
 
                /// <summary>
                /// Change the backgound style.
                /// </summary>
                internal void
                RequestBackgroundStyle()
                {
                    // When called from a non-UI thread, the call is marshalled to the control's
                    // thread and the original call returns without doing any work itself.
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)delegate
                        {
                            RequestBackgroundStyle();
                        });
 
                        return;
                    }
 
                    // Set while SetProperties or the constructor changes the combo box
                    // programmatically, so that loading values neither writes back to the page nor
                    // records history.
                    if (IgnoreControlEvents)
                    {
                        return;
                    }
 
 
                    // Only the panel for the selected style is shown. pnlSolid and pnlGradient
                    // share a location, and this works only because at most one of them is visible
                    // at a time.
                    pnlBitmap.Visible = (cmbBackgroundStyle.SelectedIndex == (Int32)(QuaveZa.Agent.Projects.Page.BackgroundStyles.Image));
                    pnlSolid.Visible = (cmbBackgroundStyle.SelectedIndex == (Int32)(QuaveZa.Agent.Projects.Page.BackgroundStyles.Solid));
                    pnlGradient.Visible = (cmbBackgroundStyle.SelectedIndex == (Int32)(QuaveZa.Agent.Projects.Page.BackgroundStyles.Gradient));
 
                    // record the change
                    HistoryItem hi = new HistoryItem();
                    // Before and After bracket the single property change, so a HistoryItem
                    // describes exactly this edit.
                    hi.Before = m_pg.GetBackgroundHistoryState();
                    // The cast assumes the enum's integer values match the combo item order
                    // (Image, Gradient, Solid Color).
                    m_pg.SourcePage.BackgroundStyle = (QuaveZa.Agent.Projects.Page.BackgroundStyles)(cmbBackgroundStyle.SelectedIndex);
                    hi.After = m_pg.GetBackgroundHistoryState();
                    // Regeneration is requested whatever the mode; only history recording depends
                    // on the mode.
                    m_pg.RequestGraphicsRegeneration();
 
                    // History is recorded only in Toolbox mode and only when the state really
                    // changed. Reselecting the current style therefore adds no undo entry.
                    if (OptionMode == QuaveZa.Author.Tools.Options.OptionModes.Toolbox
                    && !hi.Before.Equals(hi.After))
                    {
                        m_pg.RecordHistoryAction(hi);
                    }
 
                    // The chosen style becomes the default for new pages; the parameters saved
                    // depend on the style now on the page.
                    SaveDefaultSettings();
                }
                #endregion 
 
                #region Function RequestBitmapFromClipboard
 
                /// <summary>
                /// Sets the page background from an image on the system clipboard. When the
                /// clipboard holds no image it returns silently.
                /// </summary>
                internal void
                RequestBitmapFromClipboard()
                {
                    // Checked first so that an empty clipboard causes no work and no history
                    // entry.
                    if (!Clipboard.ContainsImage())
                    {
                        return;
                    }
                    Bitmap bmpImage = null;
                    try
                    {
                        bmpImage = (Bitmap)Clipboard.GetImage();
                        // Mono's X11 clipboard reports an image it cannot hand back: nothing to do.
                        if (bmpImage == null)
                        {
                            return;
                        }
 
                        // record the change
                        HistoryItem hi = new HistoryItem();
                        // The page receives a new Bitmap built from the clipboard image. It
                        // therefore never shares the instance that the finally block disposes.
                        hi.Before = m_pg.GetBackgroundHistoryState();
                        m_pg.SourcePage.BackgroundImage = new Bitmap(bmpImage); // the page keeps a copy: bmpImage is disposed below
                        hi.After = m_pg.GetBackgroundHistoryState();
 
                        m_pg.RequestGraphicsRegeneration();
                        if (OptionMode == QuaveZa.Author.Tools.Options.OptionModes.Toolbox 
                            && !hi.Before.Equals(hi.After))
                        {
                            m_pg.RecordHistoryAction(hi);
                        }
                    }
                    catch (ExternalException Ex1)
                    {
                        // Clipboard access failures surface as ExternalException; they are
                        // captured rather than shown to the user.
                        Utilities.CaptureException(Ex1, "BackgroundOptions::RequestBitmapFromClipboard()");
                    }
                    catch(System.Threading.ThreadStateException Ex2)
                    {
                        // ThreadStateException is what clipboard calls raise off a
                        // single-threaded-apartment thread. It is captured the same way as
                        // ExternalException.
                        Utilities.CaptureException(Ex2, "BackgroundOptions::RequestBitmapFromClipboard()-1");
                    }
                    finally
                    {
                        // Runs on every path, including the early return for a null image, so the
                        // clipboard bitmap is always released.
                        if (bmpImage != null)
                        {
                            bmpImage.Dispose();
                        }
                    }
                }
                #endregion 
 
                #region Function RequestBitmapFromFile
 
                /// <summary>
                /// Lets the user pick an image file and makes it the page background. Unlike the
                /// clipboard path, it remembers the file path and updates the new-page defaults.
                /// </summary>
                internal void
                RequestBitmapFromFile()
                {
                    // Opens in the project's Images folder. With no current project path, the
                    // combine yields a relative "Images" path.
                    dlgBitmapFile.InitialDirectory = System.IO.Path.Combine(MainForm.Settings.CurrentProjectPath ?? "", "Images");
                    // Cancel returns before anything is loaded, so the page, the defaults and the
                    // history all stay as they were.
                    if (dlgBitmapFile.ShowDialog(ParentForm) == DialogResult.Cancel)
                    {
                        return;
                    }
 
                    // Image.FromFile keeps the file locked while the image lives. Copying it into
                    // a new Bitmap for the page and disposing this one in finally releases the
                    // file.
                    Bitmap bmpImage = null;
                    try
                    {
                        // load the selected file
                        bmpImage = (Bitmap)Image.FromFile(dlgBitmapFile.FileName);
 
                        // record the change
                        HistoryItem hi = new HistoryItem();
                        hi.Before = m_pg.GetBackgroundHistoryState();
                        m_pg.SourcePage.BackgroundImage = new Bitmap(bmpImage); // the page keeps a copy: bmpImage is disposed below
                        hi.After = m_pg.GetBackgroundHistoryState();
 
                        m_pg.RequestGraphicsRegeneration();
 
                        // Stored before SaveDefaultSettings so that the Image default for new
                        // pages refers to this file.
                        m_strLastImage = dlgBitmapFile.FileName;
                        SaveDefaultSettings();
                        if (OptionMode == QuaveZa.Author.Tools.Options.OptionModes.Toolbox
                        && !hi.Before.Equals(hi.After))
                        {
                            m_pg.RecordHistoryAction(hi);
                        }
                    }
                    catch (System.IO.FileNotFoundException FNF)
                    {
                        // A missing file is both captured and reported to the user; the page is
                        // left unchanged because the exception occurs before any assignment.
                        Utilities.CaptureException(FNF, "BackgroundOptions::RequestBitmapFromFile()");
                        MessageBox.Show(ParentForm, "The background image file could not be loaded.  The file was not found.",
                            "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch(System.OutOfMemoryException EX)
                    {
                        // GDI+ reports an unreadable or unsupported image format as
                        // OutOfMemoryException, so this catch handles bad files rather than real
                        // memory exhaustion.
                        Utilities.CaptureException(EX, "BackgroundOptions::RequestBitmapFromFile()-1");
                        MessageBox.Show(ParentForm, "The background image file does not have a valid image format.",
                            "File Format Invalid", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        if (bmpImage != null)
                        {
                            bmpImage.Dispose();
                        }
                    }
                }
                #endregion 
 
                #region Function RequestGradientAngle
 
                /// <summary>
                /// Applies the spinner angle to the page and defers the history entry to
                /// tmrGradientAngle, so a burst of spinner steps becomes one undo entry.
                /// </summary>
                internal void
                RequestGradientAngle()
                {
                    // No InvokeRequired check here; the method is only reached from spnAngle's
                    // ValueChanged event.
                    if (IgnoreControlEvents)
                    {
                        return;
                    }
 
                    // record the change
                    HistoryItem hi = new HistoryItem();
                    // When an entry is already pending, its Before state is reused. Example:
                    // stepping 10→11→12 within a second yields one item whose Before holds 10 and
                    // whose After holds 12.
                    hi.Before = (tmrGradientAngle.Tag is HistoryItem)
                        ? ((HistoryItem)(tmrGradientAngle.Tag)).Before
                        : m_pg.GetBackgroundHistoryState();
                    // spnAngle runs from 0 to 359, so the page angle always falls in that range.
                    m_pg.SourcePage.BackgroundGradientAngle = (Int32)(spnAngle.Value);
                    hi.After = m_pg.GetBackgroundHistoryState();
 
                    m_pg.RequestGraphicsRegeneration();
                    SaveDefaultSettings();
                    // Outside Toolbox mode, or when nothing changed, no entry is queued. Any
                    // earlier pending entry stays on the timer.
                    if (OptionMode == QuaveZa.Author.Tools.Options.OptionModes.Toolbox
                        && !hi.Before.Equals(hi.After))
                    {
                        // Disabling and re-enabling restarts the 1000 ms interval. The entry is
                        // therefore written one second after the last change, not after the first.
                        tmrGradientAngle.Enabled = false;
                        tmrGradientAngle.Tag = hi;
                        tmrGradientAngle.Enabled = true;
                    }
                }
                #endregion 
 
                #region Function RequestGradientColor1
                /// <summary>
                /// Opens the color dialog for the gradient start color and applies the chosen color
                /// to the page and to the pnlColor1 swatch.
                /// </summary>
                internal void
                RequestGradientColor1()
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)delegate
                        {
                           RequestBackgroundStyle();
                        });
 
                        return;
                    }
 
                    if (IgnoreControlEvents)
                    {
                        return;
                    }
                    // The dialog is created inside try so that finally closes and disposes it on
                    // every exit, including Cancel.
                    ColorSelection cs = null;
                    try
                    {
                        // Reloading first means slots edited from another options panel or from an
                        // earlier session appear in this dialog.
                        LoadCustomColorsFromSettings();
                        cs = new ColorSelection(CustomColors, pnlColor1.BackColor);
                        cs.UseAlpha = true;
                        cs.OldColor = pnlColor1.BackColor;
                        cs.NewColor = pnlColor1.BackColor;
                        // On Cancel the custom colors are not saved, and the page and swatch keep
                        // their color.
                        if (cs.ShowDialog(this) == DialogResult.Cancel)
                        {
                            return;
                        }
                        // Custom slots are saved before the page changes, so they persist even if
                        // the later steps fail.
                        SaveCustomColors(cs.GetCustomColors());
 
                        // record the change
                        HistoryItem hi = new HistoryItem();
                        hi.Before = m_pg.GetBackgroundHistoryState();
                        m_pg.SourcePage.BackgroundGradient1 = cs.NewColor;
                        hi.After = m_pg.GetBackgroundHistoryState();
                        // The swatch is updated after the page so that it shows the color now
                        // stored on SourcePage.
                        pnlColor1.BackColor = cs.NewColor;
 
                        m_pg.RequestGraphicsRegeneration();
                        SaveDefaultSettings();
                        if (OptionMode == QuaveZa.Author.Tools.Options.OptionModes.Toolbox
                        && !hi.Before.Equals(hi.After))
                        {
                            m_pg.RecordHistoryAction(hi);
                        }
                    }
                    finally
                    {
                        cs.Close();
                        cs.Dispose();
                    }
                }
                #endregion 
 
                #region Function RequestGradientColor2
                /// <summary>
                /// Same flow as RequestGradientColor1, for the gradient end color and the pnlColor2
                /// swatch.
                /// </summary>
                internal void
                RequestGradientColor2()
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)delegate
                        {
                            RequestBackgroundStyle();
                        });
 
                        return;
                    }
 
                    if (IgnoreControlEvents)
                    {
                        return;
                    }
                    ColorSelection cs = null;
                    try
                    {
                        LoadCustomColorsFromSettings();
                        cs = new ColorSelection(CustomColors, pnlColor2.BackColor);
                        cs.UseAlpha = true;
                        cs.OldColor = pnlColor2.BackColor;
                        cs.NewColor = pnlColor2.BackColor;
                        if (cs.ShowDialog(this) == DialogResult.Cancel)
                        {
                            return;
                        }
                        SaveCustomColors(cs.GetCustomColors());
 
                        // record the change
                        HistoryItem hi = new HistoryItem();
                        hi.Before = m_pg.GetBackgroundHistoryState();
                        m_pg.SourcePage.BackgroundGradient2 = cs.NewColor;
                        hi.After = m_pg.GetBackgroundHistoryState();
                        pnlColor2.BackColor = cs.NewColor;
 
                        m_pg.RequestGraphicsRegeneration();
                        SaveDefaultSettings();
                        if (OptionMode == QuaveZa.Author.Tools.Options.OptionModes.Toolbox 
                            && !hi.Before.Equals(hi.After))
                        {
                            m_pg.RecordHistoryAction(hi);
                        }
                    }
                    finally
                    {
                        cs.Close();
                        cs.Dispose();
                    }
                }
                #endregion 
 
                #region Function RequestSolidColor
 
                /// <summary>
                /// Same flow as the gradient color methods, for the solid background color and the
                /// pnlSolidColor swatch.
                /// </summary>
                internal void
                RequestSolidColor()
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)delegate
                        {
                            RequestBackgroundStyle();
                        });
 
                        return;
                    }
 
                    if (IgnoreControlEvents)
                    {
                        return;
                    }
                    ColorSelection cs = null;
                    try
                    {
                        LoadCustomColorsFromSettings();
                        cs = new ColorSelection(CustomColors, pnlSolidColor.BackColor);
                        //! Sets the UseAlpha to true
                        cs.UseAlpha = true;
                        cs.OldColor = pnlSolidColor.BackColor;
                        cs.NewColor = pnlSolidColor.BackColor;
                        // The result is kept so that custom colors can be saved before the Cancel
                        // check.
                        DialogResult dlgRes = cs.ShowDialog(this);
 
                        // Unlike the gradient pickers, custom slots edited in this dialog are kept
                        // even when the user cancels.
                        SaveCustomColors(cs.GetCustomColors());
 
                        if (dlgRes == DialogResult.Cancel)
                        {
                            return;
                        }
 
                        // record the change
                        HistoryItem hi = new HistoryItem();
                        hi.Before = m_pg.GetBackgroundHistoryState();
                        m_pg.SourcePage.BackgroundColor = cs.NewColor;
                        hi.After = m_pg.GetBackgroundHistoryState();
                        pnlSolidColor.BackColor = cs.NewColor;
 
                        m_pg.RequestGraphicsRegeneration();
                        SaveDefaultSettings();
                        if (OptionMode == QuaveZa.Author.Tools.Options.OptionModes.Toolbox
                            && !hi.Before.Equals(hi.After))
                        {
                            m_pg.RecordHistoryAction(hi);
                        }
                    }
                    finally
                    {
                        cs.Close();
                        cs.Dispose();
                    }
                }
                #endregion 
 
                #region Function SaveDefaultSettings
                /// <summary>
                /// Copies the page's current background into MainForm.Settings as the style and
                /// parameters used for new pages. The parameter array layout depends on the style.
                /// </summary>
                void
                    SaveDefaultSettings()
                {
                    // Solid stores one color. Gradient stores three values in the order start
                    // color, end color, angle. Image stores one file path.
                    switch (m_pg.SourcePage.BackgroundStyle)
                    {
                        case QuaveZa.Agent.Projects.Page.BackgroundStyles.Solid:
                            MainForm.Settings.NewPage_DefaultBackgroundStyle = QuaveZa.Agent.Projects.Page.BackgroundStyles.Solid;
                            MainForm.Settings.NewPage_DefaultBackgroundParameters = new object[1] { m_pg.SourcePage.BackgroundColor };
                            break;
                        case QuaveZa.Agent.Projects.Page.BackgroundStyles.Gradient:
                            MainForm.Settings.NewPage_DefaultBackgroundStyle = QuaveZa.Agent.Projects.Page.BackgroundStyles.Gradient;
                            MainForm.Settings.NewPage_DefaultBackgroundParameters = new object[3] {  m_pg.SourcePage.BackgroundGradient1,
                                                                                                      m_pg.SourcePage.BackgroundGradient2,
                                                                                                      m_pg.SourcePage.BackgroundGradientAngle
                                                                                                    };
                            break;
                        case QuaveZa.Agent.Projects.Page.BackgroundStyles.Image:
                            MainForm.Settings.NewPage_DefaultBackgroundStyle = QuaveZa.Agent.Projects.Page.BackgroundStyles.Image;
                            // The image default is the remembered path, not the bitmap, so a
                            // clipboard image on the page is not carried into new pages.
                            MainForm.Settings.NewPage_DefaultBackgroundParameters = new object[1] { m_strLastImage };
                            break;
                        // Any other style falls back to a CornflowerBlue solid background, the
                        // same color the designer gives pnlSolidColor.
                        default:
                            MainForm.Settings.NewPage_DefaultBackgroundStyle = QuaveZa.Agent.Projects.Page.BackgroundStyles.Solid;
                            MainForm.Settings.NewPage_DefaultBackgroundParameters = new object[1] { Color.CornflowerBlue };
                            break;
                    }
                }
                #endregion
 
 
                #region Accessors
 
                #region Function SetProperties
                /// <summary>
                /// The source page to load properties from.
                /// </summary>
                /// <param name="pg"></param>
                internal void
                SetProperties(Page pg)
                {
                    // All control assignments below would otherwise raise events that write back
                    // into the page and record history.
                    bool bState = IgnoreControlEvents;
                    IgnoreControlEvents = true;
 
                    m_pg = pg;
 
                    // A style outside the three cases leaves the combo selection unchanged.
                    switch(m_pg.SourcePage.BackgroundStyle)
                    {
                        case QuaveZa.Agent.Projects.Page.BackgroundStyles.Image : cmbBackgroundStyle.SelectedIndex = (Int32)(QuaveZa.Agent.Projects.Page.BackgroundStyles.Image); break;
                        case QuaveZa.Agent.Projects.Page.BackgroundStyles.Gradient: cmbBackgroundStyle.SelectedIndex = (Int32)(QuaveZa.Agent.Projects.Page.BackgroundStyles.Gradient); break;
                        case QuaveZa.Agent.Projects.Page.BackgroundStyles.Solid: cmbBackgroundStyle.SelectedIndex = (Int32)(QuaveZa.Agent.Projects.Page.BackgroundStyles.Solid); break;
                    }
                    pnlSolidColor.BackColor = m_pg.SourcePage.BackgroundColor;
                    pnlColor1.BackColor = m_pg.SourcePage.BackgroundGradient1;
                    pnlColor2.BackColor = m_pg.SourcePage.BackgroundGradient2;
                    // NumericUpDown throws ArgumentOutOfRangeException for values outside 0..359,
                    // so the page's angle must already lie in that range.
                    spnAngle.Value = (decimal)(m_pg.SourcePage.BackgroundGradientAngle);
 
 
                    // Visibility is set directly because RequestBackgroundStyle returns early
                    // while events are suppressed.
                    pnlBitmap.Visible = m_pg.SourcePage.BackgroundStyle == QuaveZa.Agent.Projects.Page.BackgroundStyles.Image;
                    pnlSolid.Visible = m_pg.SourcePage.BackgroundStyle == QuaveZa.Agent.Projects.Page.BackgroundStyles.Solid;
                    pnlGradient.Visible = m_pg.SourcePage.BackgroundStyle == QuaveZa.Agent.Projects.Page.BackgroundStyles.Gradient;
                    // Restores the caller's flag rather than clearing it, so nested suppression
                    // still works.
                    IgnoreControlEvents = bState;
                }
                #endregion 
 
 
                /// <summary>
                /// Keeps the dialog's custom colors in memory and, when m_Settings exists, writes
                /// them out as a comma-separated string and saves the settings.
                /// </summary>
                void
                    SaveCustomColors(Int32[] customColors)
                {
                    try
                    {
                        // The returned array replaces CustomColors outright, so its length is
                        // whatever the dialog returned.
                        CustomColors = customColors;
                        // Without a settings object, the colors last only as long as this control
                        // does.
                        if (m_Settings != null)
                        {
                            m_Settings.BackgroundOptions_CustomColorsString = CreateCustomColorString(customColors);
                            // Errors from building or saving the string are captured; the
                            // in-memory CustomColors keeps the new value.
                            m_Settings.SaveSettings();
                        }
                    }
                    catch (Exception Ex1)
                    {
                        Utilities.CaptureException(Ex1, "BackgroundOptions::SaveCustomColors()");
                    }
                }
 
 
                #region Function CreateCustomColorString
                /// <summary>
                /// Converts the custom colors to comma-separated integers with the trailing comma
                /// removed, and also stores the result in m_Settings. On an exception it returns
                /// whatever was built so far.
                /// </summary>
                string
                    CreateCustomColorString(Int32[] customColors)
                {
                    string strRet = "";
 
                    try
                    {
                        Int32 dwCount = customColors.Length;
                        if (dwCount > 16)
                        {
                            dwCount = 16;
                        }
 
                        Int32 nIndex = 0;
 
                        // Each entry becomes its decimal integer text followed by a comma; for
                        // example, {255, 0} starts as "255,0,".
                        for (nIndex = 0; nIndex < customColors.Length; nIndex++)
                        {
                            strRet += customColors[nIndex] + ",";
                        }
 
                        if (nIndex < 16)
                        {
                            for (nIndex = 0; nIndex < 16; nIndex++)
                            {
                                strRet += "0,";
                            }
                        }
                        // Removes the separator left after the last value.
                        strRet = strRet.TrimEnd(',');
                        m_Settings.BackgroundOptions_CustomColorsString = strRet;
 
                    }
                    catch (Exception ex1)
                    {
                        Utilities.CaptureException(ex1, "BackgroundOptions::CreateCustomColorString()");
                    }
 
                    return strRet;
                }
                #endregion 
 
                #region Function LoadCustomColorsFromSettings
                /// <summary>
                /// Refills the fixed 16-slot CustomColors array from m_Settings. Values are read in
                /// order, unparsable values become 0, and unused slots are zeroed.
                /// </summary>
                void
                LoadCustomColorsFromSettings()
                {
                    try
                    {
                        // Reloads from storage first, so the string read below reflects changes
                        // saved elsewhere.
                        m_Settings.LoadSettings();
 
                        if (m_Settings.BackgroundOptions_CustomColorsString != null)
                        {
                            // load the custom colors into local colors.
                            Int32 nColorIndex = 0;
                            // Empty or non-numeric entries are not errors; TryParse fails and the
                            // slot stays 0.
                            string[] strValues = m_Settings.BackgroundOptions_CustomColorsString.Split(new char[] { ',' });
                            foreach (string strValue in strValues)
                            {
 
                                // Zeroed before parsing so that a failed parse never leaves an old
                                // value in the slot.
                                this.CustomColors[nColorIndex] = 0;
                                Int32 nColorValue = 0;
                                if (Int32.TryParse(strValue, out nColorValue))
                                {
                                    this.CustomColors[nColorIndex] = nColorValue;
                                }
 
 
                                ++nColorIndex;
                                // Values beyond the array length are ignored; for example, a
                                // 20-value string fills 16 slots and drops the last 4.
                                if (nColorIndex >= this.CustomColors.Length)
                                {
                                    break;
                                }
                            }
 
                            // A short string zeroes the remaining slots; for example, 3 values
                            // leave slots 3 to 15 at 0.
                            if (nColorIndex < this.CustomColors.Length)
                            {
                                for (; nColorIndex < this.CustomColors.Length; nColorIndex++)
                                {
                                    this.CustomColors[nColorIndex] = 0;
                                }
                            }
                        }
                        else
                        {
                            // With no saved string at all, every slot is reset to 0.
                            for (Int32 nnIndex = 0; nnIndex < this.CustomColors.Length; nnIndex++)
                            {
                                this.CustomColors[nnIndex] = 0;
                            }
                        }
                    }
                    catch (Exception ex1)
                    {
                        // Failures are captured rather than rethrown, so a color dialog still
                        // opens with whatever CustomColors holds.
                        Utilities.CaptureException(ex1, "BackgroundOptions::LoadCustomColorsFromSettings()");
                    }
                }
                #endregion 
                #endregion
 
                #endregion
 
 
                #region Event Handlers
 
                #region Function btnBitmapClipboard_Click
                /// <summary>
                /// Each control handler below forwards directly to the matching Request method,
                /// which contains all the logic.
                /// </summary>
                private void
                    btnBitmapClipboard_Click(object sender, EventArgs e)
                {
                    RequestBitmapFromClipboard();
                }
                #endregion 
 
                #region Function btnBitmapFile_Click
                private void
                    btnBitmapFile_Click(object sender, EventArgs e)
                {
                    RequestBitmapFromFile();
                }
                #endregion 
 
                #region Function cmbBackgroundStyle_SelectedIndexChanged
                private void
                    cmbBackgroundStyle_SelectedIndexChanged(object sender, EventArgs e)
                {
                    RequestBackgroundStyle();
                }
                #endregion 
 
                #region Function pnlColor1_Click
                private void
                    pnlColor1_Click(object sender, EventArgs e)
                {
                    RequestGradientColor1();
                }
                #endregion 
 
                #region Function pnlColor2_Click
                private void
                    pnlColor2_Click(object sender, EventArgs e)
                {
                    RequestGradientColor2();
                }
                #endregion 
 
                #region Function pnlSolidColor_Click
                private void
                    pnlSolidColor_Click(object sender, EventArgs e)
                {
                    RequestSolidColor();
                }
                #endregion 
 
                #region Function spnAngle_ValueChanged
                private void
                    spnAngle_ValueChanged(object sender, EventArgs e)
                {
                    RequestGradientAngle();
                }
                #endregion 
 
                #region Function tmrGradientAngle_Tick
                /// <summary>
                /// Fires one second after the last queued angle change and writes the combined
                /// history entry.
                /// </summary>
                private void
                    tmrGradientAngle_Tick(object sender, EventArgs e)
                {
                    // The Tag check also covers ticks that arrive after the entry was already
                    // taken.
                    if (tmrGradientAngle.Tag is HistoryItem)
                    {
                        // The entry passed is the one built by RequestGradientAngle, with the
                        // earliest Before and the latest After.
                        m_pg.RecordHistoryAction((HistoryItem)(tmrGradientAngle.Tag), true);
                    }
                    // Cleared so that the next angle change starts a new entry with a fresh Before
                    // state.
                    tmrGradientAngle.Tag = null;
                }
                #endregion 
 
                #region Function tmrUI_Tick
                /// <summary>
                /// tmrUI is enabled by the designer at the default 100 ms interval and polls the
                /// clipboard on each tick.
                /// </summary>
                private void
                    tmrUI_Tick(object sender, EventArgs e)
                {
                    // Enables "From Clipboard" only while the clipboard holds an image.
                    btnBitmapClipboard.Enabled = Clipboard.ContainsImage();
                }
                #endregion 
                #endregion
            }
        }
    }
}
