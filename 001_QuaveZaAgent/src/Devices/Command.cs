/*
 * Turns backslash-delimited command text into Command objects. GetCommandCode maps the leading id
 * to a CommandCodes value, also reading a second sub-id for five grouped ids. Parse cuts each
 * command off at its first double backslash, keeps the remaining items as string parameters and
 * recurses on the rest of the text. Once built, a Command's code, parameters and priority are not
 * written again; parameterCount and GetParameter read the parameters without throwing on a null
 * array or a bad index. ToDescriptiveString turns a few codes back into readable text using the
 * first parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Devices
{
    /// <summary>
    /// No member writes the three fields after the constructor, so a Command does not change once
    /// built.
    /// </summary>
    public class Command
    {
        #region Constants

        /// <summary>
        /// Ids are compared with the uppercased first item of a command, so "al" and "AL" name the
        /// same command.
        /// </summary>
        private const string COMMANDID_DATA_RELOAD =            "AL";
        private const string COMMANDID_DATA_SET =               "AX";
        private const string COMMANDID_DATA_SETQUICK =          "AN";
        private const string COMMANDID_DATA_SETQUICKVERIFY =    "AT";
        private const string COMMANDID_DATA_STEPNEXT =          "A+";
        private const string COMMANDID_DATA_STEPPREVIOUS =      "A-";
        private const string COMMANDID_DISPLAY_PAGE =           "RP";
        private const string COMMANDID_GPIO =                   "GP";
        /// <summary>
        /// Sub-ids are only read as the second item after their group id, which is why "S" means a
        /// mode set, an address set or an input set depending on the group before it.
        /// </summary>
        private const string COMMANDID_GPIO_PINSET =            "O";
        private const string COMMANDID_GPIO_MODESET =           "S";
        private const string COMMANDID_IPADDRESS =              "IP";
        private const string COMMANDID_IPADDRESS_GET =          "G";
        private const string COMMANDID_IPADDRESS_SET =          "S";
        private const string COMMANDID_PLAYLISTSTEP =           "PS";
        private const string COMMANDID_PLAYLISTSTEP_TOP =       "B";
        private const string COMMANDID_PLAYLISTSTEP_BOTTOM =    "E";
        private const string COMMANDID_PLAYLISTSTEP_NEXT =      "N";
        private const string COMMANDID_PLAYLISTSTEP_PREVIOUS =  "P";
        private const string COMMANDID_PLAYLISTLOAD =           "PT";
        private const string COMMANDID_PLAYLISTWAIT =           "SW";
        private const string COMMANDID_PLAYLISTWAIT_HOUR =      "H";
        private const string COMMANDID_PLAYLISTWAIT_INTERVAL =  "I";
        private const string COMMANDID_PLAYLISTWAIT_TIME =      "T";
        private const string COMMANDID_SYSTEM_TESTPLUS =        "TP";
        private const string COMMANDID_VIDEOINPUT =             "VI";
        private const string COMMANDID_VIDEOINPUT_GET =         "G";
        private const string COMMANDID_VIDEOINPUT_SET =         "S";

        #endregion

        #region Internal Attributes

        private CommandCodes            m_eCode;
        private CommandPriorities       m_ePriority;
        /// <summary>
        /// Raw string items from Parse, without the id and any sub-id; the constructor accepts null
        /// here, and both parameterCount and GetParameter allow for that.
        /// </summary>
        private object[]                m_objParams;

        #endregion

        #region Properties

        public CommandCodes code        { get { return m_eCode; } }
        public int parameterCount       { get { return m_objParams == null ? 0 : m_objParams.Length; } }
        internal CommandPriorities priority { get { return m_ePriority; } }

        #endregion

        #region Internal Methods

        internal Command(CommandCodes eCode, object[] objParams, CommandPriorities ePriority)
        {
            m_eCode = eCode;
            m_objParams = objParams;
            m_ePriority = ePriority;
        }
        /// <summary>
        /// Gives null instead of throwing for a null array or an index outside 0 to Length-1, so a
        /// missing parameter shows up as null to the caller.
        /// </summary>
        internal object GetParameter(int iParamIndex) { return m_objParams == null || iParamIndex < 0 || iParamIndex >= m_objParams.Length ? null : m_objParams[iParamIndex]; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Expects text that starts with one backslash and contains a double backslash; the part
        /// between the first character and the closing pair is split on backslashes, and the first
        /// one or two items pick the code. Example: "\gp\o\3\\" is uppercased, the pair is found at
        /// index 7, Substring(1, 7) gives "GP\O\3\", and splitting that gives GP, O, 3 and an empty
        /// item, so the result is GPIO_PinSet. Any text that does not fit returns None.
        /// </summary>
        public static CommandCodes GetCommandCode(string strCommand)
        {
            // This runs before the try block, so a null argument throws here instead of returning
            // None.
            strCommand = strCommand.ToUpper();
            // String parameter must be formatted in accordance with the command formatting guidelines
            string[] strActionItems = null;

            // Separate the available command items from the input string
            try
            {
                int iCommandEndIndex = strCommand.IndexOf("\\\\");
                if (strCommand.StartsWith("\\") && iCommandEndIndex != -1)
                {
                    // A length of iCommandEndIndex keeps the first backslash of the closing pair,
                    // which only adds an empty last item to the split. When the text opens with
                    // the pair itself, the index is 0, the substring is empty and the switch falls
                    // through to None.
                    strCommand = strCommand.Substring(1, iCommandEndIndex);
                    strActionItems = strCommand.Split('\\');
                }
                else
                    return CommandCodes.None;
                // Check for empty string
                if(strActionItems == null || strActionItems.Length == 0)
                    return CommandCodes.None;
            }
            catch
            { return CommandCodes.None; }
            // Determine the specified command action
            switch (strActionItems[0])
            {
                case COMMANDID_DATA_STEPNEXT:
                    return CommandCodes.Data_StepNext;
                case COMMANDID_DATA_STEPPREVIOUS:
                    return CommandCodes.Data_StepPrevious;
                case COMMANDID_DATA_SETQUICK:
                    return CommandCodes.Data_SetQuick;
                case COMMANDID_DATA_SETQUICKVERIFY:
                    return CommandCodes.Data_SetQuickVerify;
                case COMMANDID_DATA_RELOAD:
                    return CommandCodes.Data_Reload;
                case COMMANDID_DATA_SET:
                    return CommandCodes.Data_Set;
                case COMMANDID_DISPLAY_PAGE:
                    return CommandCodes.Display_Page;
                // A missing sub-id arrives as an empty second item and hits the inner default:
                // "\GP\\" splits into GP and an empty item and returns None.
                case COMMANDID_GPIO:
                    // More information is required to get the command type
                    if (strActionItems.Length > 1)
                    {
                        switch (strActionItems[1])
                        {
                            case COMMANDID_GPIO_PINSET:
                                return CommandCodes.GPIO_PinSet;
                            case COMMANDID_GPIO_MODESET:
                                return CommandCodes.GPIO_ModeSet;
                            default:
                                return CommandCodes.None;
                        }
                    }
                    else
                        return CommandCodes.None;
                case COMMANDID_IPADDRESS:
                    // More information is required to get the command type
                    if (strActionItems.Length > 1)
                    {
                        switch (strActionItems[1])
                        {
                            case COMMANDID_IPADDRESS_GET:
                                return CommandCodes.IPAddress_Get;
                            case COMMANDID_IPADDRESS_SET:
                                return CommandCodes.IPAddress_Set;
                            default:
                                return CommandCodes.None;
                        }
                    }
                    else
                        return CommandCodes.None;
                case COMMANDID_PLAYLISTSTEP:
                    // More information is required to get the command type
                    if (strActionItems.Length > 1)
                    {
                        switch (strActionItems[1])
                        {
                            case COMMANDID_PLAYLISTSTEP_TOP:
                                return CommandCodes.Playlist_StepTop;
                            case COMMANDID_PLAYLISTSTEP_BOTTOM:
                                return CommandCodes.Playlist_StepBottom;
                            case COMMANDID_PLAYLISTSTEP_NEXT:
                                return CommandCodes.Playlist_StepNext;
                            case COMMANDID_PLAYLISTSTEP_PREVIOUS:
                                return CommandCodes.Playlist_StepPrevious;
                            default:
                                return CommandCodes.None;
                        }
                    }
                    else
                        return CommandCodes.None;
                case COMMANDID_PLAYLISTLOAD:
                    return CommandCodes.Playlist_Load;
                case COMMANDID_PLAYLISTWAIT:
                    // More information is required to get the command type
                    if (strActionItems.Length > 1)
                    {
                        switch (strActionItems[1])
                        {
                            case COMMANDID_PLAYLISTWAIT_HOUR:
                                return CommandCodes.Playlist_WaitHour;
                            case COMMANDID_PLAYLISTWAIT_INTERVAL:
                                return CommandCodes.Playlist_WaitInterval;
                            case COMMANDID_PLAYLISTWAIT_TIME:
                                return CommandCodes.Playlist_WaitTime;
                            default:
                                return CommandCodes.None;
                        }
                    }
                    else
                        return CommandCodes.None;
                case COMMANDID_SYSTEM_TESTPLUS:
                    return CommandCodes.SystemTest_Plus;
                case COMMANDID_VIDEOINPUT:
                    // More information is required to get the command type
                    if (strActionItems.Length > 1)
                    {
                        switch (strActionItems[1])
                        {
                            case COMMANDID_VIDEOINPUT_GET:
                                return CommandCodes.VideoInput_Get;
                            case COMMANDID_VIDEOINPUT_SET:
                                return CommandCodes.VideoInput_Set;
                            default:
                                return CommandCodes.None;
                        }
                    }
                    else
                        return CommandCodes.None;
                default:
                    return CommandCodes.None;
            }
        }
        /// <summary>
        /// Parses one or more commands placed end to end, each opened by a backslash and closed by
        /// a double backslash. Example: "\A+\\\RP\x\\" gives a Data_StepNext command with no
        /// parameters, then a Display_Page command with parameter "x". Every exception is caught,
        /// and a null from the recursive call makes AddRange throw. So a null argument, one
        /// malformed command anywhere, or trailing characters such as a line break all make the
        /// whole result null.
        /// </summary>
        public static Command[] Parse(string strAllCommands)
        {
            CommandCodes eCode = CommandCodes.None;
            object[] objParams = null;
            // Parse never changes this value, so every parsed command carries Immediate priority.
            CommandPriorities ePriority = CommandPriorities.Immediate;

            try
            {
                
                // Pull out the command string
                string rtn = null;
                int iCommandEndIndex = strAllCommands.IndexOf("\\\\");
                if (strAllCommands.StartsWith("\\") && iCommandEndIndex != -1)
                {
                    // The closing pair is kept so that GetCommandCode, which needs it, sees only
                    // this command and none of the later ones.
                    rtn = strAllCommands.Substring(0, iCommandEndIndex + 2);
                }
                else
                    return null;
                
                // Get the command code from the rest of the string
                eCode = GetCommandCode(rtn);

                // Remove the command delimiters
                rtn = rtn.Substring(1, iCommandEndIndex - 1);

                // Get the parameter strings
                string[] parameters = rtn.Split('\\');
                if (parameters == null)
                    return null;
                // Create the parameter objects
                if (parameters.Length > 0)
                {
                    int iIndex = 0;
                    int iIncrementor = 0;
                    // Only the id item is uppercased; parameter items keep their original case.
                    parameters[0] = parameters[0].ToUpper();
                    // For the five grouped ids the sub-id is skipped along with the id, so
                    // "\GP\O\3\1\\" gives parameters 3 and 1. A grouped id with no sub-id, as in
                    // "\GP\\", makes the array length -1, which throws and turns the whole result
                    // null.
                    if (parameters[0].Equals(COMMANDID_GPIO) ||
                        parameters[0].Equals(COMMANDID_IPADDRESS) ||
                        parameters[0].Equals(COMMANDID_PLAYLISTSTEP) ||
                        parameters[0].Equals(COMMANDID_PLAYLISTWAIT) ||
                        parameters[0].Equals(COMMANDID_VIDEOINPUT))
                        iIndex = 2;
                    else
                        iIndex = 1;
                    // Add the core parameters to the array
                    objParams = new object[parameters.Length - iIndex];
                    while (iIndex < parameters.Length)
                    {
                        objParams[iIncrementor] = parameters[iIndex];
                        ++iIndex;
                        ++iIncrementor;
                    }
                }
                // Create and return the command
                Command c = new Command(eCode, objParams, ePriority);
                ArrayList commands = new ArrayList();
                commands.Add(c);

                // Are more commands available?
                string remainingCommands = strAllCommands.Substring(iCommandEndIndex + 2);
                // Each recursion consumes one command, so the call depth grows with the number of
                // commands in the text.
                if (remainingCommands.Length > 0)
                {
                    commands.AddRange(Parse(remainingCommands));
                }

                // The result holds this command first and the later ones in text order.
                return (Command[])commands.ToArray(typeof(Command));
            }
            catch { return null; }
        }
        /// <summary>
        /// Only three codes are covered; any other code returns "Unknown Operation". Parameter
        /// problems are not caught here: a missing first parameter, or one shorter than two
        /// characters for Display_Page, makes the string calls throw.
        /// </summary>
        public string ToDescriptiveString()
        {
            switch (code)
            {
                case CommandCodes.Display_FullVideo:
                    return "Display Full Video";
                case CommandCodes.Display_Page:
                    string strPage = (string)GetParameter(0);
                    strPage = strPage.Substring(1, strPage.Length - 2); // strip out the delimiters
                    return "Display the " + strPage + " page";
                case CommandCodes.Playlist_WaitTime:
                    string strTime = (string)GetParameter(0);
                    // The parameter is read as six digits HHmmss: "143005" becomes 14:30:05, which
                    // the 12-hour format below shows as 02:30:05 with the current culture's
                    // afternoon designator. The fixed calendar day only carries the time of day.
                    // An hour above 23, text shorter than six characters or non-digit text throws.
                    DateTime dt = new DateTime(2000, 1, 1, int.Parse(strTime.Substring(0, 2)), int.Parse(strTime.Substring(2, 2)), int.Parse(strTime.Substring(4, 2)));
                    return string.Format("System Wait until {0:hh}:{0:mm}:{0:ss} {0:tt}", dt);
                default:
                    return "Unknown Operation";
            }
        }

        #endregion

        #region Enumerations

        /// <summary>
        /// The code identifying the command type.
        /// </summary>
        public enum CommandCodes : byte
        {
            /// <summary>
            /// GetCommandCode returns this for unrecognized, incomplete or malformed text, and
            /// Parse still builds a command with it. Values are implicit and sequential from 0, so
            /// inserting or reordering members shifts the byte value of every later member.
            /// </summary>
            None,

            Authentication_LogIn,
            Authentication_LogOut,
            Authentication_RequirementsGet,
            Authentication_StatusGet,

            Clock_Get,
            Clock_Set,

            Data_Flush,
            Data_Get,
            Data_Reload,
            Data_Set,
            Data_SetAll,
            Data_SetQuick,
            Data_SetQuickVerify,
            Data_StepNext,
            Data_StepPrevious,

            Device_NameGet,
            Device_NameSet,
            Device_Restart,

            Display_Clear,
            Display_FullVideo,
            Display_Page,

            Drive_EraseAll,
            Drive_FreeSpace,
            Drive_TotalSpace,

            File_Delete,
            File_Download,
            File_FolderContents,
            File_Upload,

            GPIO_ModeSet,
            GPIO_PinSet,

            IPAddress_Get,
            IPAddress_Set,

            Playlist_Break,
            Playlist_Halt,
            Playlist_Load,
            Playlist_Reload,
            Playlist_Resume,
            Playlist_StepBottom,
            Playlist_StepNext,
            Playlist_StepPrevious,
            Playlist_StepTop,
            Playlist_WaitHour,
            Playlist_WaitInterval,
            Playlist_WaitTime,

            ResponseBuffer_Clear,
            ResponseBuffer_Get,

            SystemID_Get,
            SystemID_Set,

            SystemTest_Plus,

            SystemUpdate_ApplyBootCF,
            SystemUpdate_ApplyBootFlash,

            Version_Get,

            VideoInput_Get,
            VideoInput_Set,

            VideoStandard_Get,
            VideoStandard_SetNTSC,
            VideoStandard_SetPAL,
        }
        /// <summary>
        /// Parse only ever assigns Immediate.
        /// </summary>
        internal enum CommandPriorities : byte { Normal, Immediate };

        #endregion
    }
}
