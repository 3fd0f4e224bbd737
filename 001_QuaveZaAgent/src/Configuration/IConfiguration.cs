using System.Windows.Forms;

namespace QuaveZa.Agent.Configuration
{
    /// $SUMMARY: Configuration Interface
    /// $REMARKS: Defines the methods and properties of an application Configuration manager    
    public interface IConfiguration
    {             
            /// <summary> Loads previously stored configuration settings </summary>            
            /// <returns>        True if settings are loaded successfully, 
            ///                 False if otherwise.</returns>            
            bool Load();

            /// <summary> Saves the configuration settings to the file </summary>            
            /// <returns>        True if settings are saved successfully, 
            ///                 False if otherwise.</returns>
            bool Save();
    }
}
