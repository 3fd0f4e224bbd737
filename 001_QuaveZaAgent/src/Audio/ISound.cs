/*
 * Common contract for a sound file: read-only format properties, Load, which reports success or
 * failure through a Load_Results code, and Save, which takes a target path.
 */
namespace QuaveZa.Agent.Audio
{
    public interface ISound
    {
        #region Properties
            string Filename
            {
                get;
            }
            int BitRate
            {
                get;
            }
            int Channels
            {
                get;
            }
            int SampleRate
            {
                get;
            }
        #endregion

        #region Methods
            ISound_SharedTypes.Load_Results Load(string strFile);
            void                            Save(string strFile);
        #endregion
    }
}
