using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects
{
    /// <summary>
    /// ProjectSettings specialization of the Settings class for project settings.
    /// </summary>
    internal class ProjectSettings : Settings
    {
        // Configuration file name
        internal const string			CONFIGFILE_NAME			= "project.cfg";

        // Setting names
        internal const string			DATA_ENCODING								= "DATA_ENCODING",
                                        DEVICE_TARGET								= "DEVICE_TARGET",
                                        PROJECT_RECONFIGURATIONREQUIRED				= "PROJECT_RECONFIGURATIONREQUIRED",
                                        PROJECT_VERSION								= "PROJECT_VERSION";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="prj">A reference to the project.</param>
        internal ProjectSettings(Project prj) : base(System.IO.Path.Combine(prj.RootDirectory, CONFIGFILE_NAME))
        {
        }
    }
}
