/*
 * Enumerations shared by the sound classes: bit depths valued as their bit counts, and the outcome
 * codes Load returns, where zero means success.
 */
namespace QuaveZa.Agent.Audio
{
    public class ISound_SharedTypes
    {
        #region Enumerations
            public enum BitRates : byte
            {
                _8Bit  = 8,
                _16Bit = 16
            }

            public enum Load_Results : byte
            {
                Success                     = 0,
                Failure_InvalidFileName     = 1,
                Failure_InvalidDataFormat   = 2
            }
        #endregion
    }
}
