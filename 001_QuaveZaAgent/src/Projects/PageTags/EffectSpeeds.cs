using System;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// Allows for a way of getting the numerious discretly defined speeds at which effects are performed.
    /// </summary>
    public static class EffectSpeeds
    {
        /// <summary>
        /// All of the different speeds which can be selected.
        /// </summary>
        public enum Values { Slow = 1, MediumSlow = 2, Medium = 3, MediumFast = 4, Fast = 5 }

        /// <summary>
        /// Returns true if the given speed exists in the data string.
        /// </summary>
        /// <param name="speed">the speed that will be checked for existence in the given data.</param>
        /// <param name="data">the data to check.</param>
        /// <returns>True if the given speed exists in the data string.</returns>
        public static bool IsEffectSpeed(Values speed, string data)
        {
            // The speed can be stored as either a letter code ("S", "MS", "M", "MF", "F") or a
            // digit from 1 to 5. The match is case-insensitive and must cover the whole string:
            // there is no trimming and no substring search. A null data string throws.
            string upperData = data.ToUpper();
            string rawDataFormat = ToQuaveZaRawDataString(speed, true);
            string rawDataFormatNumeric = ToQuaveZaRawDataString(speed, false);
            return (upperData.Equals(rawDataFormat) || upperData.Equals(rawDataFormatNumeric));
        }

        /// <summary>
        /// Returns the Effect Speed option for the given QuaveZa data string.
        /// </summary>
        /// <param name="data">the data string to check.</param>
        /// <returns>the Effect Speed option for the given QuaveZa data string.</returns>
        public static Values Parse(string data)
        {
            // Unrecognised text falls back to Medium, which matches the default branch of
            // ToQuaveZaRawDataString.
            if (IsEffectSpeed(Values.Slow, data))
            {
                return Values.Slow;
            }
            else if (IsEffectSpeed(Values.MediumSlow, data))
            {
                return Values.MediumSlow;
            }
            else if (IsEffectSpeed(Values.Medium, data))
            {
                return Values.Medium;
            }
            else if (IsEffectSpeed(Values.MediumFast, data))
            {
                return Values.MediumFast;
            }
            else if (IsEffectSpeed(Values.Fast, data))
            {
                return Values.Fast;
            }
            else
            {
                return Values.Medium;
            }
        }

        /// <summary>
        /// Returns the QuaveZa raw data string representation of the given effect speed. This string
        /// is not returned in the manner seen by the user in the tags, but acts as the raw data equivalent.
        /// </summary>
        /// <param name="speed">the effect speed for which to return the raw data string representation.</param>
        /// <param name="numericRepresentation">true to return the numeric representation, otherwise false.</param>
        /// <returns>the QuaveZa raw data string representation of the given effect speed.</returns>
        public static string ToQuaveZaRawDataString(Values speed, bool numericRepresentation)
        {
            // A value outside the enum maps to Medium, so the same fallback is used when a speed
            // is written as when it is read.
            switch (speed)
            {
                case Values.Slow:
                    if (numericRepresentation)
                        return "1";
                    else
                        return "S";
                case Values.MediumSlow:
                    if (numericRepresentation)
                        return "2"; 
                    else
                        return "MS";
                case Values.Medium:
                    if (numericRepresentation)
                        return "3";
                    else
                        return "M";
                case Values.MediumFast:
                    if (numericRepresentation)
                        return "4";
                    else
                        return "MF";
                case Values.Fast:
                    if (numericRepresentation)
                        return "5";
                    else
                        return "F";
                default:
                    if (numericRepresentation)
                        return "3";
                    else
                        return "M";
            }
        }

        /// <summary>
        /// Returns the display string (which the user will see within the tags) representation of the given effect speed.
        /// </summary>
        /// <param name="speed">the effect speed for which to return the string representation.</param>
        /// <returns>the display string (which the user will see within the tags) representation of the given effect speed.</returns>
        public static string ToString(Values speed)
        {
            // This display text is separate from the raw codes, so renaming one does not affect
            // the stored tags.
            switch (speed)
            {
                case Values.Slow:
                    return "Slow";
                case Values.MediumSlow:
                    return "Medium-Slow";
                case Values.Medium:
                    return "Medium";
                case Values.MediumFast:
                    return "Medium-Fast";
                case Values.Fast:
                    return "Fast";
                default:
                    return "Unknown";
            }
        }
    }
}
