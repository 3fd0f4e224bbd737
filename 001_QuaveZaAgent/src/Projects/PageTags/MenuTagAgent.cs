/*
 * Holds one MENU page tag: a grid whose row count, column count, boundary offsets, per-column
 * justification codes and CSV file name are read from brace-delimited parameters by the parsing
 * constructor. These values are kept in fixed-size arrays and written back in the same key order
 * by ToQuaveZaString. Naming a CSV file makes the parser call LoadCSVFile, which reads the whole
 * file from the project's text directory into CSVFileText. The Regenerate methods recompute the
 * boundary arrays from the bounds size, either evenly or by spreading a width change. The
 * constructors, Clone, ToQuaveZaString and LoadCSVFile pass exceptions to
 * Utilities.CaptureException and fall back to defaults, null, an empty string or false.
 */
using System;
using System.IO;

using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// The row and column arrays hold cumulative boundaries measured from the left or top of the
    /// bounds. Entry i is the far edge of column or row i, so after column regeneration the last
    /// used entry equals the width.
    /// </summary>
    public class MenuTagAgent : PageTag, ICloneable
    {
        /// <summary>
        /// Keys are matched with StartsWith against the trimmed text inside one pair of braces, and
        /// the value is read after the key plus one separator character. That is Substring(3) for
        /// the two-letter keys and Substring(4) for CSV, matching the "{RC " form that
        /// ToQuaveZaString writes.
        /// </summary>
        private const string PARAMKEY_TAGNAME           = "MENU";
        private const string PARAMKEY_ROW_COLUMN        = "RC";
        private const string PARAMKEY_COLUMN_POSITIONS  = "CP";
        private const string PARAMKEY_ROW_POSITIONS     = "RP";
        private const string PARAMKEY_COLUMN_JUSTIFICATIONS = "CJ";
        private const string PARAMKEY_CSV_FILENAME      = "CSV";

        private int m_iMenuRows = 0;
        private int m_iMenuCols = 0;
        /// <summary>
        /// Room for 101 column boundaries. Parsing or serializing more columns than that raises an
        /// index exception, which the surrounding catch passes to CaptureException.
        /// </summary>
        private float[] m_iMenuColumnPositions = new float[101];
        /// <summary>
        /// Starts null and is shared by reference, not copied, by Clone.
        /// </summary>
        private float[] m_iMenuColumnPositionsMouseDown = null;
        private float[] m_iMenuRowPositions = new float[101];
        private int m_iResizeMenuColumn = 0;
        private int m_iColumnSelected = -1;
        /// <summary>
        /// Holds the integers written in the CJ parameter as they are; this class does not
        /// interpret them, and entries that fail to parse become 0.
        /// </summary>
        private int[] m_MenuColumnJustifications = new int[200];
        private Boolean m_bMenuDisplayGridLines = true;
        /// <summary>
        /// CSVFileName is the text between the brackets of the CSV parameter; CSVFileText is the
        /// whole content that LoadCSVFile last read, or empty.
        /// </summary>
        private String m_sMenuCSVFileName = "";
        private String m_sCSVFileText = "";

        public int MenuRows { get { return m_iMenuRows; }  set { m_iMenuRows = value; } }
        public int MenuCols { get { return m_iMenuCols; } set { m_iMenuCols = value; } }
        /// <summary>
        /// The array setters replace the reference, so the length of an assigned array becomes the
        /// capacity that parsing, serialization and regeneration index into.
        /// </summary>
        public float[] MenuColumnPositions { get { return m_iMenuColumnPositions; } set { m_iMenuColumnPositions = value; } }
        public float[] MenuColumnPositionsMouseDown { get { return m_iMenuColumnPositionsMouseDown; } set { m_iMenuColumnPositionsMouseDown = value; } }

        public float[] MenuRowPositions { get { return m_iMenuRowPositions; } set { m_iMenuRowPositions = value; } }
        public int ResizeMenuColumn { get { return m_iResizeMenuColumn; } set { m_iResizeMenuColumn = value; } }
        public int ColumnSelected { get { return m_iColumnSelected; } set { m_iColumnSelected = value; } }
        public int[] MenuColumnJustifications { get { return m_MenuColumnJustifications; } set { m_MenuColumnJustifications = value; } }
        public Boolean MenuDisplayGridLines { get { return m_bMenuDisplayGridLines; } set { m_bMenuDisplayGridLines = value; } }
        public String CSVFileName { get { return m_sMenuCSVFileName; } set { m_sMenuCSVFileName = value; } }
        public String CSVFileText { get { return m_sCSVFileText; } set { m_sCSVFileText = value; } }

        public static string BaseName
        {
            get { return PARAMKEY_TAGNAME; }
        }
        public override System.Drawing.Color SolidColor
        {
            get { return System.Drawing.Color.FromArgb(128, 255, 255); }
        }

        /// <summary>
        /// Creates an empty menu with zero rows and columns, every boundary and justification slot
        /// zero, grid lines on and no CSV file. Clone starts from this constructor.
        /// </summary>
        public MenuTagAgent(Page pg)
            : base(pg)
        {
            try
            {
                SetCommonConstructorInformation();
                MenuRows = 0;
                MenuCols = 0;
                for (int i = 0; i < MenuColumnPositions.Length; i++) MenuColumnPositions[i] = 0;
                MenuColumnPositionsMouseDown = null;
                for (int i = 0; i < MenuRowPositions.Length; i++)    MenuRowPositions[i] = 0;
                ResizeMenuColumn = 0;
                ColumnSelected = -1;
                for (int i = 0; i < MenuColumnJustifications.Length; i++) MenuColumnJustifications[i] = 0;
                MenuDisplayGridLines = true;
                CSVFileName = "";
                CSVFileText = "";
            }
            catch (Exception exc)
            {
                Utilities.Utilities.CaptureException(exc, "MenuTagAgent::MenuTagAgent()");
            }
        }

        /// <summary>
        /// Parses a full tag. The body never lets an exception escape, because every failure,
        /// including the two exceptions raised below, is caught at the end. Fields parsed before
        /// the failure keep their values, and the rest keep their defaults.
        /// </summary>
        public MenuTagAgent(Page pg, string strFullTag)
            : base(pg, strFullTag)
        {
            int iStart = 0;
            int iEnd = 0;
            string strSingleParameter = "";
            string params_string = "";

            try
            {
                SetCommonConstructorInformation();

                // Only the presence of both angle brackets is checked, not their order or what
                // lies between them.
                iStart = strFullTag.IndexOf("<");
                iEnd = strFullTag.IndexOf(">");
                if (iStart == -1 || iEnd == -1)
                {
                    throw new System.Data.SyntaxErrorException("The tag \"" + strFullTag + "\" is not of valid syntax.");
                }

                // StartsWith accepts any tag name that begins with MENU.
                if (!(this.TagName.StartsWith(PARAMKEY_TAGNAME)))
                {
                    throw new System.ArgumentException("The provided tag is not a Menu tag.");
                }

                params_string = AdditionalParameters;

                // Each pass handles the first {...} group, then cuts the string after its closing
                // brace. For "{RC 3,2}{CP 40,80}" the first pass sets 3 rows and 2 columns, the
                // second sets boundaries 40 and 80, and the third finds no braces and ends the
                // loop.
                while (params_string.Trim().Length > 0 )
                {
                    iStart = params_string.IndexOf("{");
                    iEnd = params_string.IndexOf("}");

                    // If exactly one kind of brace is missing, the tag is marked malformed, and
                    // the next test then ends parsing.
                    if ((iStart == -1) ^ (iEnd == -1))
                    {
                        m_bTagMalformed = true;
                    }

                    // iStart equals iEnd only when both are -1, meaning no groups remain. A
                    // closing brace before the opening one gives a negative Substring length,
                    // which reaches the outer catch and stops parsing.
                    if ((iStart != iEnd) && (!IsMalformed))
                    {
                        strSingleParameter = params_string.Substring(iStart + 1, iEnd - (iStart + 1)).Trim();
                        // The key tests are independent rather than else-if. Groups for bounds,
                        // font number and colors match none of these keys and are skipped here.
                        if (strSingleParameter.StartsWith(MenuTagAgent.PARAMKEY_ROW_COLUMN))
                        {
                            string strParam = "";
                            string[] items = null;
                            try
                            {
                                strParam = strSingleParameter.Substring(3).Trim();
                                items = strParam.Split(new char[] { ',' });
                                if (items.Length > 0)
                                {
                                    // TryParse sets num to 0 on failure, so a non-numeric count
                                    // yields 0 rather than 1. A missing second value leaves
                                    // MenuCols unchanged.
                                    int num = 1; bool success = int.TryParse(items[0].Trim(), out num);
                                    this.MenuRows = num;
                                }
                                if (items.Length > 1)
                                {
                                    int num = 1; bool success = int.TryParse(items[1].Trim(), out num);
                                    this.MenuCols = num;
                                }
                            }
                            catch (Exception exc)
                            {
                                Utilities.Utilities.CaptureException(exc, "MenuTagAgent::MenuTagAgent()-1");
                            }
                            finally
                            {
                                strParam = "";
                                items = null;
                            }
                        }
                        if (strSingleParameter.StartsWith(MenuTagAgent.PARAMKEY_COLUMN_POSITIONS))
                        {
                            string strParam = "";
                            string[] items = null;
                            try
                            {
                                strParam = strSingleParameter.Substring(3).Trim();
                                items = strParam.Split(new char[] { ',' });
                                if (items.Length > 0)
                                {
                                    // Values fill slots from index 0 in the order written, and
                                    // later slots keep their previous contents. float.TryParse
                                    // uses the current culture's decimal separator.
                                    for (int i = 0; i < items.Length; i++)
                                    {
                                        float num = 0; bool success = float.TryParse(items[i].Trim(), out num);
                                        this.MenuColumnPositions[i] = num;
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                Utilities.Utilities.CaptureException(exc, "MenuTagAgent::MenuTagAgent()-2");
                            }
                            finally
                            {
                                strParam = "";
                                items = null;
                            }
                        }
                        if (strSingleParameter.StartsWith(MenuTagAgent.PARAMKEY_ROW_POSITIONS))
                        {
                            string strParam = "";
                            string[] items = null;
                            try
                            {
                                strParam = strSingleParameter.Substring(3).Trim();
                                items = strParam.Split(new char[] { ',' });
                                if (items.Length > 0)
                                {
                                    for (int i = 0; i < items.Length; i++)
                                    {
                                        float num = 0; bool success = float.TryParse(items[i].Trim(), out num);
                                        this.MenuRowPositions[i] = num;
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                Utilities.Utilities.CaptureException(exc, "MenuTagAgent::MenuTagAgent()-3");
                            }
                            finally
                            {
                                strParam = "";
                                items = null;
                            }
                        }
                        if (strSingleParameter.StartsWith(MenuTagAgent.PARAMKEY_COLUMN_JUSTIFICATIONS))
                        {
                            string strParam = "";
                            string[] items = null;
                            try
                            {
                                strParam = strSingleParameter.Substring(3).Trim();
                                items = strParam.Split(new char[] { ',' });
                                if (items.Length > 0)
                                {
                                    for (int i = 0; i < items.Length; i++)
                                    {
                                        int iValue = 0; bool success = int.TryParse(items[i].Trim(), out iValue);
                                        this.MenuColumnJustifications[i] = iValue;
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                Utilities.Utilities.CaptureException(exc, "MenuTagAgent::MenuTagAgent()-4");
                            }
                            finally
                            {
                                strParam = "";
                                items = null;
                            }
                        }
                        if (strSingleParameter.StartsWith(MenuTagAgent.PARAMKEY_CSV_FILENAME))
                        {
                            string strFileName = "";
                            try
                            {
                                // Skips "CSV" plus one character, then strips the brackets, so
                                // "CSV [menu.csv]" gives "menu.csv". An empty "[]" gives an empty
                                // name whose path is the text directory itself, so File.Exists is
                                // false and nothing is loaded.
                                strFileName = strSingleParameter.Substring(4).Trim(); // Trim removes any leading & trailing spaces.
                                strFileName = strFileName.TrimStart(new char[] { '[' });
                                strFileName = strFileName.TrimEnd(new char[] { ']' });
                                this.CSVFileName = strFileName;
                                // Loading happens while the tag is parsed, so constructing from
                                // tag text reads the disk and, on a read error, shows a message
                                // box.
                                LoadCSVFile(strFileName);
                            }
                            catch (Exception exc)
                            {
                                Utilities.Utilities.CaptureException(exc, "MenuTagAgent::MenuTagAgent()-5");
                            }
                            finally
                            {
                                strFileName = "";
                            }
                        }                        

                        // Any text between this group and the next opening brace is ignored.
                        params_string = params_string.Substring(iEnd + 1);
                    }
                    else
                    {
                        params_string = "";
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.Utilities.CaptureException(exc, "MenuTagAgent::MenuTagAgent()-6");
            }
        }

        /// <summary>
        /// The column position, row position and justification arrays are copied, so editing the
        /// clone does not change the original. The font object is shared, not copied.
        /// </summary>
        public override object Clone()
        {
            MenuTagAgent clonedAgent = null;

            try
            {
                // The empty constructor runs its resets and SetCommonConstructorInformation first;
                // the assignments below then overwrite those fields.
                clonedAgent = new MenuTagAgent(m_pg);

                clonedAgent.m_pg = this.m_pg;
                clonedAgent.m_strFullTag = this.m_strFullTag;
                clonedAgent.m_strTagName = this.m_strTagName;
                clonedAgent.m_strAdditionalParameters = this.m_strAdditionalParameters;
                clonedAgent.m_bInternalChange = this.m_bInternalChange;
                clonedAgent.m_bTagMalformed = this.m_bTagMalformed;
                clonedAgent.m_bRender = this.m_bRender;
                clonedAgent.m_iFontNum = this.m_iFontNum;
                clonedAgent.m_fnt = this.m_fnt;
                clonedAgent.m_clrFontFace = this.m_clrFontFace;
                clonedAgent.m_clrFontEffect = this.m_clrFontEffect;
                clonedAgent.m_rctBounds = this.m_rctBounds;
                clonedAgent.mHorizontalAlignment = this.mHorizontalAlignment;
                clonedAgent.mVerticalAlignment = this.mVerticalAlignment;
                clonedAgent.m_bLocked = this.m_bLocked;
                // The clone keeps the original's m_guid.
                clonedAgent.m_guid = this.m_guid;


                clonedAgent.MenuRows = this.MenuRows;
                clonedAgent.MenuCols = this.MenuCols;
                clonedAgent.MenuColumnPositions = (float[])this.MenuColumnPositions.Clone();
                // This array is shared by reference, unlike the three arrays copied around it.
                clonedAgent.MenuColumnPositionsMouseDown = this.MenuColumnPositionsMouseDown;
                clonedAgent.MenuRowPositions = (float[])this.MenuRowPositions.Clone();
                clonedAgent.ResizeMenuColumn = this.ResizeMenuColumn;
                clonedAgent.ColumnSelected = this.ColumnSelected;
                clonedAgent.MenuColumnJustifications = (int[])this.MenuColumnJustifications.Clone();
                clonedAgent.MenuDisplayGridLines = this.MenuDisplayGridLines;
                clonedAgent.CSVFileName = this.CSVFileName;
                clonedAgent.CSVFileText = this.CSVFileText;

                return clonedAgent;
            }
            catch (Exception exc)
            {
                // Returns null on failure, so callers must check the result before casting.
                Utilities.Utilities.CaptureException(exc, "MenuTagAgent::Clone()");
                return null;
            }
        }

        /// <summary>
        /// Both constructors call this first, so every menu tag starts with m_bRender set to true.
        /// </summary>
        private void SetCommonConstructorInformation()
        {
            try
            {
                m_bRender = true;
            }
            catch (Exception exc)
            {
                Utilities.Utilities.CaptureException(exc, "MenuTagAgent::SetCommonConstructorInformation()");
            }
        }
        #region To... Methods
        /// <summary>
        /// Returns the QuaveZa string representation of the menu tag.
        /// </summary>
        /// <returns>The QuaveZa string representation of the menu tag.</returns>
        public override string ToQuaveZaString()
        {
            // Produces "<MENU> {left,top,width,height}{Fn}{C face,effect}{RC rows,cols}{CP ...}{RP
            // ...}{CJ ...}{CSV [name]}". Only the first MenuCols or MenuRows entries of each array
            // are written.
            string strRawInformation = null;
            string colorInformation = null;
            string rowColInformation = null;
            string colPosDataField = null;
            string rowPosDataField = null;
            string colJustDataField = null;
            string csvDataField = null;

            try
            {
                strRawInformation = "<MENU> ";
                strRawInformation += "{" + BoundsRectangle.Left.ToString() + "," + BoundsRectangle.Top.ToString() + "," + BoundsRectangle.Width.ToString() + "," + BoundsRectangle.Height.ToString() + "}";
                strRawInformation += "{F" + FontNumber.ToString() + "}";
                // Each channel becomes two uppercase hex digits, so red 255, green 0 and blue 16
                // give "FF0010". The face color comes before the comma and the effect color after
                // it.
                colorInformation = "{C " + FontFaceColor.R.ToString("X2") + FontFaceColor.G.ToString("X2") + FontFaceColor.B.ToString("X2") + "," + 
                    FontEffectColor.R.ToString("X2") + FontEffectColor.G.ToString("X2") + FontEffectColor.B.ToString("X2") + "}";
                rowColInformation = "{RC " + this.MenuRows.ToString() + "," + this.MenuCols.ToString() + "}";
                colPosDataField = "{CP ";
                for (int i = 0; i < this.MenuCols; i++)
                {
                    // Convert.ToInt32 rounds halves to the even neighbour: 50.4 gives 50, 50.5
                    // gives 50 and 51.5 gives 52. Fractional boundaries therefore do not survive a
                    // round trip.
                    colPosDataField += Convert.ToInt32(this.MenuColumnPositions[i]).ToString();
                    // Commas go only between entries. With zero columns the field is "{CP }",
                    // which the parser trims to "CP"; its Substring(3) then throws inside the CP
                    // branch, so no slot changes.
                    if ((i+1) < this.MenuCols)
                    {
                        colPosDataField += ",";
                    }
                }
                colPosDataField += "}";
                rowPosDataField = "{RP ";
                for (int i = 0; i < this.MenuRows; i++)
                {
                    rowPosDataField += Convert.ToInt32(this.MenuRowPositions[i]).ToString();
                    if ((i + 1) < this.MenuRows)
                    {
                        rowPosDataField += ",";
                    }
                }
                rowPosDataField += "}";
                colJustDataField = "{CJ ";
                for (int i = 0; i < this.MenuCols; i++)
                {
                    colJustDataField += this.MenuColumnJustifications[i].ToString();
                    if ((i + 1) < this.MenuCols)
                    {
                        colJustDataField += ",";
                    }
                }
                colJustDataField += "}";
                csvDataField = "{CSV ";
                // The CSV field is always written, as "{CSV []}" when no file is named.
                csvDataField += "[" + CSVFileName.Trim() + "]";

                csvDataField += "}";

                strRawInformation += colorInformation;
                strRawInformation += rowColInformation;
                strRawInformation += colPosDataField;
                strRawInformation += rowPosDataField;
                strRawInformation += colJustDataField;
                strRawInformation += csvDataField;

                return strRawInformation;
            }
            catch (Exception exc)
            {
                Utilities.Utilities.CaptureException(exc, "MenuTagAgent::ToQuaveZaString()");
                return "";
            }
            finally
            {
                // The return value is already fixed when finally runs, so clearing the locals does
                // not change it.
                colorInformation = null;
                strRawInformation = null;
                rowColInformation = null;
                colPosDataField = null;
                rowPosDataField = null;
                colJustDataField = null;
                csvDataField = null;
            }
        }
        #endregion

        /// <summary>
        /// Returns false only when reading throws, after passing the error to CaptureException and
        /// showing it in a modal box. A missing file, an empty name or "&lt;new&gt;" all return
        /// true with CSVFileText empty.
        /// </summary>
        public Boolean LoadCSVFile(String sCSVFileName)
        {
            Boolean retVal = true;
            try
            {
                // Cleared first, so a skipped or failed load never leaves the text of a previously
                // loaded file.
                CSVFileText = "";
                if (sCSVFileName != "<new>")
                {
                    // The name is appended to the project's TextDirectory with the platform
                    // separator.
                    String sCSVFileFullPath = SourcePage.Project.TextDirectory + System.IO.Path.DirectorySeparatorChar + sCSVFileName;

                    if (File.Exists(sCSVFileFullPath))
                    {
                        using (StreamReader sr = new StreamReader(sCSVFileFullPath))
                        {
                            this.CSVFileText = sr.ReadToEnd();
                            sr.Close();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.Utilities.CaptureException(exc, "MenuTagAgent::LoadCSVFile()");

                String message = String.Format("File Error: {0}",
                exc.Message);

                System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(message, "Error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Question);

                retVal = false;
           }
            return retVal;
        }

        /// <summary>
        /// Spaces rows evenly, with boundary i at (i + 1) times BoundsHeight / MenuRows, so a
        /// height of 90 with 3 rows gives 30, 60 and 90. More than 101 rows throws, and this method
        /// has no catch.
        /// </summary>
        public void RegenerateMenuRowPositions()
        {
            float fRowHeight = this.BoundsHeight / this.MenuRows;
            float fRowPosition = fRowHeight;
            for (int i = 0; i < this.MenuRows; i++)
            {
                this.MenuRowPositions[i] = fRowPosition;
                fRowPosition = fRowPosition + fRowHeight;
            }
        }

        public void RegenerateMenuColumnPositions()
        {
            // Works like the row version, but the last boundary is set to BoundsWidth directly, so
            // repeated float additions cannot leave it short. A width of 100 with 4 columns gives
            // 25, 50, 75 and 100.
            float fColWidth = this.BoundsWidth / this.MenuCols;
            float fColPosition = fColWidth;

            int i;
            for (i = 0; i < this.MenuCols - 1; i++)
            {
                this.MenuColumnPositions[i] = fColPosition;
                fColPosition = fColPosition + fColWidth;
            }
            this.MenuColumnPositions[i] = this.BoundsWidth;
        }

        /// <summary>
        /// Spreads the change from fBeforeWidth to the current BoundsWidth over the columns.
        /// Boundary i moves by (i + 1) times the change divided by MenuCols, so each column gains
        /// or loses the same amount. Going from 100 to 120 with boundaries 25, 50, 75, 100 gives
        /// 30, 60, 90, 120.
        /// </summary>
        public void RegenerateMenuColumnPositionsAdjust(float fBeforeWidth)
        {
            float fDifWidth = this.BoundsWidth - fBeforeWidth;
            if (fDifWidth == 0)
            {
                return;
            }

            // With one column or none, the method returns early and leaves the whole array,
            // including its last boundary, untouched.
            if (this.MenuCols <= 1)
            {
                return;
            }

            float fDividedDifWidth = fDifWidth / this.MenuCols;

            int i;
            for (i = 0; i < this.MenuCols - 1; i++)
            {
                this.MenuColumnPositions[i] = this.MenuColumnPositions[i] + (fDividedDifWidth * (i + 1));
                // Each inner boundary i is kept at 8 * (i + 1) or more. Shrinking those four
                // columns from 100 to a width of 20 moves them to 5, 10 and 15, which are raised
                // to 8, 16 and 24.
                if (this.MenuColumnPositions[i] < (i + 1) * 8)
                {
                    this.MenuColumnPositions[i] = (i + 1) * 8;
                }
            }
            // After the loop i is MenuCols - 1, so the width is raised to at least 8 per column.
            // In the example above 20 becomes 32, which also becomes the last boundary. This
            // changes the tag's bounds as well as the array.
            if (this.BoundsWidth < (i + 1) * 8)
            {
                this.BoundsWidth = (i + 1) * 8;
            }
            this.MenuColumnPositions[i] = this.BoundsWidth;
        }
    }
}
