/*
 * Keeps the author program's saved preferences: new-page background defaults, publish target
 * addresses and follow-up action, preview quality, window placement, font code page, colour-picker
 * colours and several colour strings. The constructor points the base settings store at app.cfg in
 * the program's startup folder. LoadSettings first lets the base read that file, then turns its
 * string values into typed fields. SaveSettings does the reverse and then asks the base to save,
 * writing each key in the text form LoadSettings parses. The Get_Tools methods separately read an
 * XML settings file under the local application data folder, located through Get_Tools_FilePath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using System.Net;
using System.Xml;
using System.IO;

using QuaveZa.Agent.Utilities;
using QuaveZa.Agent.Projects;

using QuaveZa.Agent;

namespace QuaveZa.Author
{
    /// <summary>
    /// Class to encapsulate and allow main application settings to be stored between executions
    /// </summary>
	public class ApplicationSettings : QuaveZa.Agent.Utilities.Settings
	{
		// Constants
		internal const string	CONFIGFILE_NAME 										= "app.cfg";

		// Local Fields
        string                                                          msCurrentProjectPath;
		/// <summary>
		/// Overwritten by LoadSettings, where bool.TryParse assigns false whenever the stored text
		/// is not a boolean.
		/// </summary>
		bool															m_bNewPage_DefaultBackgroundActive 						= false;
		Page.BackgroundStyles											m_eNewPage_DefaultBackgroundStyle 						= Page.BackgroundStyles.Solid;
        /// <summary>
        /// The shape depends on the style. Solid holds one Color, Gradient holds two Colors and an
        /// int angle, and Image holds one string. SaveSettings casts the elements to exactly these
        /// types.
        /// </summary>
        object[]                                                        m_objNewPage_DefaultBackgroundParameters                = new object[] { Color.CornflowerBlue };
        string                                                          m_strNewPage_LastFormat                                 = "NTSC";
		IPAddress[]														m_ipPublish_Devices 									= new IPAddress[] { new IPAddress(0) };
		/// <summary>
		/// This true default does not survive LoadSettings when the stored text is not a boolean,
		/// because bool.TryParse then yields false.
		/// </summary>
		bool															m_bPublish_TempFileName 								= true;
		/// <summary>
		/// Has no initializer, so it holds the enum's default value until a recognised
		/// PUBLISH_FOLLOWUPACTION is loaded.
		/// </summary>
		Page.PublishActions												m_ePublish_FollowUpAction;
		Documents.Page.RenderQualities									m_eRender_Quality 										= Documents.Page.RenderQualities.Real;
		Rectangle														m_rctWindow_Bounds 										= new Rectangle(0, 0, 800, 600);
		FormWindowState													m_eWindow_State 										= FormWindowState.Normal;
        int                                                             m_iCodePage                                             = 0;
        int                                                             m_iFont_Test                                            = 0;

		/// <summary>
		/// HelpURL, WebsiteURL and ToolsEXEProgramPath keep these defaults whenever the matching
		/// stored value is an empty string.
		/// </summary>
		string															m_sHelpURL 												= "";
		string															m_sWebsiteURL 											= "www.vendor.example";
		string															m_sToolsEXEProgramPath 									= "";
		/// <summary>
		/// Fixed at 14 slots. LoadSettings fills them from index 0, and SaveSettings writes every
		/// slot, unused ones included.
		/// </summary>
		Color[]															m_CustomColors 											= new Color[14];

		/// <summary>
		/// The number of leading CustomColors slots filled by the last LoadSettings.
		/// </summary>
		int																m_CustomColorsCount;
        
        // Properties
		public string													CurrentProjectPath 										{	get {	return msCurrentProjectPath;}	set {msCurrentProjectPath = value;}}
		public string													DEVICES_CustomColorsString 								{	get;	internal set; 	} = "";
		public string													MENU_CustomColorsString 								{	get; 	internal set;	} = "";

		internal bool													NewPage_DefaultBackgroundActive 						{	get {	return m_bNewPage_DefaultBackgroundActive;} 					set {m_bNewPage_DefaultBackgroundActive = value;}}
		internal Page.BackgroundStyles									NewPage_DefaultBackgroundStyle 							{	get {	return m_eNewPage_DefaultBackgroundStyle;} 						set {m_eNewPage_DefaultBackgroundStyle = value;}}
		internal object[]												NewPage_DefaultBackgroundParameters 					{	get {  return m_objNewPage_DefaultBackgroundParameters;} 				set {m_objNewPage_DefaultBackgroundParameters = value;}}
		internal string													NewPage_LastFormat 										{   get {return m_strNewPage_LastFormat; } set { m_strNewPage_LastFormat = value; } }

		internal IPAddress[]											Publish_Devices 										{	get{  return m_ipPublish_Devices;}													set {m_ipPublish_Devices = value; } }
		internal Page.PublishActions									Publish_FollowUpAction 									{	get {	return m_ePublish_FollowUpAction;} 						set {m_ePublish_FollowUpAction = value;}}
		internal bool													Publish_TempFileName 									{	get {	return m_bPublish_TempFileName;} 						set {m_bPublish_TempFileName = value;}}

		internal Documents.Page.RenderQualities							Render_Quality 											{	get {	return m_eRender_Quality;} 								set {m_eRender_Quality = value;}}

		internal Rectangle												Window_Bounds 											{	get {	return m_rctWindow_Bounds;} 							set {m_rctWindow_Bounds = value;}}
		internal FormWindowState										Window_State 											{	get {	return m_eWindow_State;} 								set {m_eWindow_State = value;}}
		
		internal int													CodePage 												{   get { return m_iCodePage; } 	            set { m_iCodePage = value; } }
		internal int													FontTest 												{   get { return m_iFont_Test; } set { m_iFont_Test = value; } }


		public string													HelpURL 												{	get {	return m_sHelpURL;} 									set {m_sHelpURL = value;}}
		public string													WebsiteURL 												{	get {	return m_sWebsiteURL;} 									set {m_sWebsiteURL = value;}}
		public string													ToolsEXEProgramPath 									{	get {	return m_sToolsEXEProgramPath;} 						set {m_sToolsEXEProgramPath = value;}}
		/// <summary>
		/// These colour strings are copied verbatim to and from their settings keys, with no
		/// parsing in this class.
		/// </summary>
		public string													FontSelect_CustomColorsString 							{	get;	internal set;										}
		public string													FontOptions_CustomColorsString 							{   get;    internal set;    										}
		public string													BackgroundOptions_CustomColorsString 					{	get; 	internal set;										}
		public																							
		Color[] 														CustomColors 											{ 	get { return m_CustomColors; } 						set { m_CustomColors = value;	} }
		public int														CustomColorsCount 										{ 	get{ return m_CustomColorsCount; } 					set{  m_CustomColorsCount = value;}}
		
		// Constructors
		internal ApplicationSettings()
			: base(System.Windows.Forms.Application.StartupPath + "\\" + ApplicationSettings.CONFIGFILE_NAME) 
		{
		}

		// Functions Overridden
		public override Settings.LoadSettings_Results LoadSettings()
		{
            // The base must load the file before any key below is read. Its result is returned
            // unchanged, whatever the parsing here finds.
            Settings.LoadSettings_Results                               eResult             = base.LoadSettings();
            string                                                      strSetting;
            string[]                                                    strSetting_Split;
            ArrayList                                                   arlSetting_Split;
        
            bool.TryParse(base["NEWPAGE_DEFAULTBACKGROUND_ACTIVE"], out m_bNewPage_DefaultBackgroundActive);
			strSetting											= base["NEWPAGE_DEFAULTBACKGROUND_PARAMETERS"];
			// The split is shared by all three style branches. String.Split always yields at least
			// one element, so index 0 exists even for an empty value.
			strSetting_Split									= strSetting.Split( new char[] { ';' } );

			// Style names match case-insensitively. An unrecognised style leaves both the style
			// and its parameters at their previous values.
			if(base["NEWPAGE_DEFAULTBACKGROUND_STYLE"].Equals("solid", StringComparison.CurrentCultureIgnoreCase))
			{
                int             iBackColor;
                iBackColor = Color.CornflowerBlue.ToArgb();
                int.TryParse(strSetting_Split[0], out iBackColor);

                m_eNewPage_DefaultBackgroundStyle = Page.BackgroundStyles.Solid;
				m_objNewPage_DefaultBackgroundParameters	= new object[] { 
                                                                           Color.FromArgb(iBackColor)
                                                                       };
			}
			else if(base["NEWPAGE_DEFAULTBACKGROUND_STYLE"].Equals("gradient", StringComparison.CurrentCultureIgnoreCase))
			{
                int             iForeColor;
                int             iBackColor;
                int             iAngle;

                iForeColor = Color.Black.ToArgb();
                // The length checks let a shorter value keep the defaults for its absent parts.
                // For example, '-16777216;-1' has two parts, which gives black to white with angle
                // 0.
                if (strSetting_Split.Length > 0) int.TryParse(strSetting_Split[0], out iForeColor);

                iBackColor = Color.White.ToArgb();
                if (strSetting_Split.Length > 1) int.TryParse(strSetting_Split[1], out iBackColor);

                iAngle = 0;
                if (strSetting_Split.Length > 2) int.TryParse(strSetting_Split[2], out iAngle);


                m_eNewPage_DefaultBackgroundStyle = Page.BackgroundStyles.Gradient;
				m_objNewPage_DefaultBackgroundParameters	= new object[] { 
                                                                           Color.FromArgb(iForeColor),
                                                                           Color.FromArgb(iBackColor),
                                                                           iAngle,
                                                                       };
			}
			else if(base["NEWPAGE_DEFAULTBACKGROUND_STYLE"].Equals("image", StringComparison.CurrentCultureIgnoreCase))
			{
				try
				{
					m_eNewPage_DefaultBackgroundStyle		= Page.BackgroundStyles.Image;
					// Only the text before the first ';' becomes the image parameter, and
					// SaveSettings writes it back as a plain string.
					m_objNewPage_DefaultBackgroundParameters= new object[] {strSetting_Split[0],};
				}
				catch(Exception ex)
				{
					Utilities.CaptureException(ex, "ApplicationSettings::LoadSettings()");
				}
			}

			m_strNewPage_LastFormat								= base["NEWPAGE_LASTFORMAT"];

            
            // Code page for fonts
            strSetting      = base["CODEPAGE"];
            CodePage        = 0;
            // A non-numeric value ends as 0, because int.TryParse assigns 0 when parsing fails.
            // The same applies to FONT_TEST below.
            bool   success  = int.TryParse(strSetting, out m_iCodePage);

            // Testint the Font text string size in pixels, used during the Render and Publish process
            strSetting      = base["FONT_TEST"];
            FontTest        = 0;
            success         = int.TryParse(strSetting, out m_iFont_Test);

            // Program website address
            strSetting      = base["WEBSITE_URL"];
            if(strSetting.Length > 0)         WebsiteURL = strSetting;


            // Program Help files for offline use 
            strSetting      = base["HELP_URL"];
            if (strSetting.Length > 0)        HelpURL = strSetting;


            // Program Tools path
            strSetting      = base["TOOLS_PATH"];
            if (strSetting.Length > 0)        ToolsEXEProgramPath = strSetting;
            
            // Previously used external device IP addresses
			strSetting											= base["PUBLISH_DEVICES"];
			strSetting_Split									= strSetting.Split(new char[] { ';' });
			arlSetting_Split									= new ArrayList();
			// Each ';' segment is parsed on its own, and empty or unparsable segments are dropped.
			// Three segments with one bad one yield two addresses, and an empty setting yields
			// none.
			foreach(string strIPAddress in strSetting_Split)
			{
				IPAddress ipDevice;
				if(IPAddress.TryParse(strIPAddress, out ipDevice))
				{
					arlSetting_Split.Add(ipDevice);
				}
			}
			// ArrayList.ToArray(Type) builds a typed IPAddress[], which replaces the default array
			// even when it is empty.
			m_ipPublish_Devices = (IPAddress[])arlSetting_Split.ToArray(typeof(IPAddress));


            // The action done after publishing (display, restart or resume)
			if(base["PUBLISH_FOLLOWUPACTION"].Equals("display", StringComparison.CurrentCultureIgnoreCase))
			{
				// An unmatched value leaves the follow-up action unchanged. The render-quality and
				// window-state checks below follow the same rule.
				m_ePublish_FollowUpAction					= Page.PublishActions.Display;
			}
			else if(base["PUBLISH_FOLLOWUPACTION"].Equals("restart", StringComparison.CurrentCultureIgnoreCase))
			{
				m_ePublish_FollowUpAction					= Page.PublishActions.Restart;
			}
			else if(base["PUBLISH_FOLLOWUPACTION"].Equals("resume", StringComparison.CurrentCultureIgnoreCase))
			{
				m_ePublish_FollowUpAction					= Page.PublishActions.Resume;
			}

            // Temporary file name option for publishing
			bool.TryParse(base["PUBLISH_TEMPFILENAME"], out m_bPublish_TempFileName);


            // Sets the quality of the preview render, used during design
			if(base["RENDER_QUALITYMODE"].Equals("real", StringComparison.CurrentCultureIgnoreCase))
			{
				m_eRender_Quality							= Documents.Page.RenderQualities.Real;
			}

            else if(base["RENDER_QUALITYMODE"].Equals("high", StringComparison.CurrentCultureIgnoreCase))
			{
				m_eRender_Quality							= Documents.Page.RenderQualities.High;
			}
			else if(base["RENDER_QUALITYMODE"].Equals("draft", StringComparison.CurrentCultureIgnoreCase))
			{
				m_eRender_Quality							= Documents.Page.RenderQualities.Draft;
			}


			// Custom colourpicker colours
			strSetting											= base["CUSTOM_COLORS"];
			// SaveSettings writes each colour as '[RRR-GGG-BBB-AAA],'. Splitting on '[' therefore
			// leaves an empty piece at index 0, which the loop skips by starting at 1.
			strSetting_Split									= strSetting.Split(new char[] { '[' });

			int													iColorIndex 			= 0;
			m_CustomColorsCount 								= 0;

			char[]												TrimDelimiters			= { ']' , ','};

			for(int i = 1; i < strSetting_Split.Length; i++)
			{
				Color											Color3;
				int												R_Value					= 0;
				int												G_Value					= 0;
				int												B_Value					= 0;
				int												iColor					= 0;
				// Splitting 'RRR-GGG-BBB-AAA],' on '-' gives red, green and blue, then the alpha
				// with a trailing '],' that TrimEnd removes next.
				string[]										strSetting_Split2 		= strSetting_Split[i].Split(new char[] { '-' });

				int.TryParse(strSetting_Split2[0], out R_Value);
				int.TryParse(strSetting_Split2[1], out G_Value);
				int.TryParse(strSetting_Split2[2], out B_Value);

				string strTrim											= strSetting_Split2[3].TrimEnd(TrimDelimiters);
				int.TryParse(strTrim, out iColor);

				// The first entry with alpha 0 ends the list. Unused slots are saved as
				// '[000-000-000-000],', so '[255-000-000-255],[000-000-000-000],' loads one opaque
				// red and sets the count to 1.
				if(iColor <= 0)
				{
					break;
				}

				// Color.FromArgb takes alpha first, which matches the fourth saved field.
				Color3												= Color.FromArgb(iColor, R_Value, G_Value, B_Value);
				// Slots after the last loaded colour keep whatever CustomColors held before the
				// load.
				CustomColors[(iColorIndex++)]						= Color3;
			
				m_CustomColorsCount++;
				continue;
			}


			// Main windows saved settings - bounds and state (normal, maximized, etc)
			strSetting											= base["WINDOW_BOUNDS"];
			strSetting_Split									= strSetting.Split( new char[] { ';' } );

			// A missing position defaults to 0, and a missing width or height keeps the current
			// size, so an empty setting keeps the 800x600 default.
			int														x					= 0;	if(strSetting_Split.Length > 0) {	int.TryParse(strSetting_Split[0], out x);}
			int														y					= 0;	if(strSetting_Split.Length > 1) { int.TryParse(strSetting_Split[1], out y);}
			int														width				= m_rctWindow_Bounds.Width;	if(strSetting_Split.Length > 2) { int.TryParse(strSetting_Split[2], out width); }
			int														height				= m_rctWindow_Bounds.Height;	if(strSetting_Split.Length > 3) { int.TryParse(strSetting_Split[3], out height); }

			// Bounds
			m_rctWindow_Bounds									= new Rectangle(x, y, width, height);

			// State
			if(base["WINDOW_STATE"].Equals("normal", StringComparison.CurrentCultureIgnoreCase))
			{
				m_eWindow_State									= FormWindowState.Normal;
			}
			else if(base["WINDOW_STATE"].Equals("maximized", StringComparison.CurrentCultureIgnoreCase))
			{
				m_eWindow_State									= FormWindowState.Maximized;
			}


			// Font
			FontOptions_CustomColorsString							= base["FONTOPTIONS_CUSTOMSCOLORSTRING"];
			FontSelect_CustomColorsString							= base["FONTSELECT_CUSTOMCOLORSSTRING"];
			MENU_CustomColorsString									= base["MENU_CUSTOMCOLORSSTRING"];
			DEVICES_CustomColorsString								= base["DEVICES_CUSTOMCOLORSSTRING"];
			BackgroundOptions_CustomColorsString					= base["BACKGROUNDOPTIONS_CUSTOMCOLORSSTRING"];

            return eResult;
		}

		/// <summary>
		/// Copies the typed fields into the base's key store in the text forms LoadSettings reads,
		/// then returns the result of base.SaveSettings.
		/// </summary>
		public override SaveSettings_Results SaveSettings()
		{
			// Setting localsettings before saving to file
			string	strDevices = "";

            // New Page
            base["NEWPAGE_DEFAULTBACKGROUND_ACTIVE"]          = m_bNewPage_DefaultBackgroundActive.ToString();
            base["NEWPAGE_LASTFORMAT"]                        = m_strNewPage_LastFormat;

			// Each branch casts the parameter array to its style's shape, so a mismatched array
			// throws. An unrecognised style leaves both background keys as they were.
			if(m_eNewPage_DefaultBackgroundStyle == Page.BackgroundStyles.Solid)
			{
				base["NEWPAGE_DEFAULTBACKGROUND_STYLE"]			= "solid";
				// ToArgb gives a signed decimal; opaque white, for example, is saved as -1.
				base["NEWPAGE_DEFAULTBACKGROUND_PARAMETERS"]	= ((Color)(m_objNewPage_DefaultBackgroundParameters[0])).ToArgb().ToString();
			}
			else if(m_eNewPage_DefaultBackgroundStyle == Page.BackgroundStyles.Gradient)
			{
				base["NEWPAGE_DEFAULTBACKGROUND_STYLE"]			= "gradient";
				// Written as 'fore;back;angle', the order in which LoadSettings reads the parts
				// back.
				base["NEWPAGE_DEFAULTBACKGROUND_PARAMETERS"]	=	((Color)(m_objNewPage_DefaultBackgroundParameters[0])).ToArgb().ToString() + ";" + 
																	((Color)(m_objNewPage_DefaultBackgroundParameters[1])).ToArgb().ToString() + ";" + 
																	((int)(m_objNewPage_DefaultBackgroundParameters[2])).ToString();
			}
			else if(m_eNewPage_DefaultBackgroundStyle == Page.BackgroundStyles.Image)
			{
				base["NEWPAGE_DEFAULTBACKGROUND_STYLE"]			= "image";
				base["NEWPAGE_DEFAULTBACKGROUND_PARAMETERS"]	= ((string)(m_objNewPage_DefaultBackgroundParameters[0]));
			}

            // Code Page for fonts
            base["CODEPAGE"]                                    = CodePage.ToString();

            // Font Test for render and publish
            base["FONT_TEST"]                                   = FontTest.ToString();

            // Program tools path
            base["TOOLS_PATH"]                                  = ToolsEXEProgramPath;


            // Publish process settings
			strDevices 											= "";
			// Addresses are joined with ';' and the trailing separator is removed, so an empty
			// array saves as an empty string.
			foreach(IPAddress ipAddress in m_ipPublish_Devices)
			{
				strDevices										+= ipAddress.ToString() + ";";
			}
			if(strDevices.Length > 0)
			{
				strDevices 										= strDevices.Remove(strDevices.Length -1);
			}
			base["PUBLISH_DEVICES"]                             = strDevices;
			base["PUBLISH_TEMPFILENAME"]                        = m_bPublish_TempFileName.ToString();

			if(m_ePublish_FollowUpAction == Page.PublishActions.Display)
			{
				base["PUBLISH_FOLLOWUPACTION"]					= "display";
			}
			else if(m_ePublish_FollowUpAction == Page.PublishActions.Restart)
			{
				base["PUBLISH_FOLLOWUPACTION"]					= "restart";
			}
			else if(m_ePublish_FollowUpAction == Page.PublishActions.Resume)
			{
				base["PUBLISH_FOLLOWUPACTION"]					= "resume";
			}


            // Render method
			if(m_eRender_Quality == Documents.Page.RenderQualities.Real)
			{
				base["RENDER_QUALITYMODE"]						= "real";
			}
			else if(m_eRender_Quality == Documents.Page.RenderQualities.High)
			{
				base["RENDER_QUALITYMODE"]						= "high";
			}
			else if(m_eRender_Quality == Documents.Page.RenderQualities.Draft)
			{
				base["RENDER_QUALITYMODE"]						= "draft";
			}
			
            // Color Picker Library
			string	strCustomColorsSetting 						= "";
			// Every slot is written, whether filled or not, with zero-padded R-G-B-A values.
			// Default slots come out as '[000-000-000-000],', and that alpha of 0 is what stops
			// the load loop.
			for(int i = 0; i < this.CustomColors.Length; i++)
			{
				string  FormattedColor							= string.Format("[{0:D3}-{1:D3}-{2:D3}-{3:D3}],",
					                                                CustomColors[i].R, CustomColors[i].G, CustomColors[i].B, CustomColors[i].A);

				strCustomColorsSetting						   += FormattedColor;
			}
			
			base["CUSTOM_COLORS"] 							= strCustomColorsSetting;
			

            // Program Windows - Bounds and state (normal, maximized, etc) before shutdown
			if(m_eWindow_State == FormWindowState.Normal)
			{
				base["WINDOW_STATE"] 						= "normal";
			}
			else if(m_eWindow_State == FormWindowState.Maximized)
			{
				base["WINDOW_STATE"] 						= "maximized";
			}
			else
			{
				// Minimized is the only other FormWindowState, so a minimized window is saved as
				// normal and reloads as Normal.
				base["WINDOW_STATE"] 						= "normal";
			}

			// Saved as 'x;y;width;height', the order LoadSettings splits back out.
			base["WINDOW_BOUNDS"] 							= m_rctWindow_Bounds.X.ToString()		+	";" + 
                                                                    m_rctWindow_Bounds.Y.ToString()		+	";" +
                                                                    m_rctWindow_Bounds.Width.ToString()	+	";" +
                                                                    m_rctWindow_Bounds.Height.ToString();


            // Font Settings
			base["FONTOPTIONS_CUSTOMSCOLORSTRING"]			= FontOptions_CustomColorsString;
			base["FONTSELECT_CUSTOMCOLORSSTRING"]			= FontSelect_CustomColorsString;
			base["MENU_CUSTOMCOLORSSTRING"]					= MENU_CustomColorsString;
			base["DEVICES_CUSTOMCOLORSSTRING"]				= DEVICES_CustomColorsString;
			base["BACKGROUNDOPTIONS_CUSTOMCOLORSSTRING"]	= BackgroundOptions_CustomColorsString;
			
			return base.SaveSettings();
		}

        // Settings shared with CHYTVTOOLS.exe
        public string Get_Tools_CurrentProject()
        {
            // Cleared first, so a missing file, a missing node or an exception each return an
            // empty path. The returned value is also kept in CurrentProjectPath.
            this.CurrentProjectPath = "";

            try
            {
                // Index 0 selects QuaveZaTools_Settings.xml. If Get_Tools_FilePath fails it
                // returns an empty string, which File.Exists reports as not found.
                string quaveza_tools_settings = this.Get_Tools_FilePath(0);

                if (File.Exists(quaveza_tools_settings))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, Load does not fetch external DTDs or entities that the
                    // file refers to.
                    doc.XmlResolver = null;
                    doc.Load(quaveza_tools_settings);
                    // The '//' path matches a settings element at any depth, and only the first
                    // CurrentProject child is used.
                    XmlNode node = doc.SelectSingleNode("//settings/CurrentProject");

                    if (node != null)
                    {                        
                        this.CurrentProjectPath = node.InnerText.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ApplicationSettings::Get_Tools_CurrentProject()");
                // Errors are logged and shown to the user in a message box, and the empty path is
                // then returned.
                System.Windows.Forms.MessageBox.Show(ex.Message, "ApplicationSettings -  Get_Tools_CurrentProject() Error");
            }

            return this.CurrentProjectPath;

        }

        public string Get_Tools_ConversionFormat_PageCreateSize()
        {
            // Follows the same lookup as Get_Tools_CurrentProject but reads the Conversion node
            // and stores nothing in a field. It returns an empty string when the file, the node or
            // the read is missing or fails.
            string conversion_format = "";

            try
            {
                string quaveza_tools_settings = this.Get_Tools_FilePath(0);

                if (File.Exists(quaveza_tools_settings))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(quaveza_tools_settings);
                    XmlNode node = doc.SelectSingleNode("//settings/Conversion");

                    if (node != null)
                    {
                        conversion_format = node.InnerText.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ApplicationSettings::Get_Tools_ConversionFormat_PageCreateSize()");
                System.Windows.Forms.MessageBox.Show(ex.Message, "ApplicationSettings -  Get_Tools_ConversionFormat_PageCreateSize() Error");
            }

            return conversion_format;

        }


        public string Get_Tools_FilePath(int iSettingsFile)
        {
            string  retVal                  = "";

            try
            {
                // Builds the QuaveZaTools folder path under LocalApplicationData and creates that
                // folder if needed, so even a plain path lookup has this side effect.
                string  program_data_path   = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                
                program_data_path   += "\\QuaveZaTools";
            
                // Check for folder
                if (!Directory.Exists(program_data_path)) Directory.CreateDirectory(program_data_path);

                // A value of 1 selects the GUI settings file. Any other value, including the 0
                // used by the readers above, selects the main settings file.
                if(iSettingsFile == 1)
                    retVal  = program_data_path + "\\QuaveZaTools_GUI_Settings.xml";
                else
                    retVal = program_data_path + "\\QuaveZaTools_Settings.xml";

            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "ApplicationSettings::Get_Tools_FilePath()");
                // After the message, retVal is still empty, which callers treat as a missing file.
                System.Windows.Forms.MessageBox.Show(ex.Message,  " Get_Tools_FilePath() Error");
            }

            return retVal;
        }

        public ArrayList LoadCustomColors()
        {
            ArrayList               arl_CustomColors       = new ArrayList();


            return arl_CustomColors;
        }


    }
}
