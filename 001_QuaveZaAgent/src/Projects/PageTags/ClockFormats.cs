/*
 * Maps each numbered clock style in Values to a .NET custom date and time format string and uses
 * that string to turn a DateTime into text. GetFormatString is one switch with a fallback, and
 * ToString passes its result straight to DateTime.ToString. The output therefore also depends on
 * the current culture. In these patterns "/" and ":" become the culture's date and time
 * separators, "tt" becomes its AM or PM designator, and "dddd", "ddd", "MMMM" and "MMM" become its
 * day and month names.
 */
using System;
using System.Linq;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// Allows for a way of getting the numerious ways that a clock can be represented as text
    /// from within the application at run-time.
    /// </summary>
    public static class ClockFormats
    {
        /// <summary>
        /// All of the values for the various clock format styles.
        /// </summary>
        public enum Values { _0 = 0, _1 = 1, _2 = 2, _3 = 3, _10 = 10, _11 = 11, _12 = 12, _13 = 13, _14 = 14, _15 = 15, _16 = 16, 
                             _20 = 20, _21 = 21, _22 = 22, _23 = 23, _24 = 24, _25 = 25, _26 = 26, _27 = 27, _28 = 28, _29 = 29, 
                             _30 = 30, _31 = 31, _32 = 32, _33 = 33, _40 = 40, _41 = 41, _42 = 42, _43 = 43, _50 = 50, _51 = 51,
                             _52 = 52, _53 = 53, _60 = 60, _61 = 61, _62 = 62, _63 = 63, _64 = 64, _65 = 65, _66 = 66, _67 = 67,
                             _68 = 68, _69 = 69, _70 = 70, _140 = 140, _150 = 150, _161 = 161, _162 = 162, _163 = 163, _164 = 164,
                             _165 = 165, _166 = 166, _167 = 167, _168 = 168, _169 = 169, _170 = 170, _200 = 200, _201 = 201, _202 = 202,
                             _203 = 203, _204 = 204, _205 = 205, _206 = 206, _207 = 207, _208 = 208, _209 = 209
            }

        /// <summary>
        /// Returns a format string for a given ClockFormats value.
        /// </summary>
        /// <param name="format">the format for the which the format string will be returned.</param>
        /// <returns>The format string for the passed format value.</returns>
        public static string GetFormatString(ClockFormats.Values format)
        {
           // Each enum member has its own case, but several patterns repeat, so two styles can
           // produce identical text. For example, _140 returns the same string as _16, _150 the
           // same as _26, and _209 the same as _64.
           switch (format)
            {
                // Values 0 to 3 are time-only patterns using "h", the 12-hour clock without a
                // leading zero. Under an English culture, 14:05:09 formats as "2:05:09" with _0
                // and as "2:05:09 PM" with _2.
                case Values._0: 
                    return "h:mm:ss";
                case Values._1: 
                    return "h:mm";
                case Values._2: 
                    return "h:mm:ss tt";
                case Values._3: 
                    return "h:mm tt";
                // Values 10 to 16 put a numeric month/day/year date first; 14 to 16 drop the time,
                // and "yy" in _15 keeps only the last two digits of the year.
                case Values._10: 
                    return "M/d/yyyy h:mm:ss";
                case Values._11: 
                    return "M/d/yyyy h:mm";
                case Values._12: 
                    return "M/d/yyyy h:mm:ss tt";
                case Values._13: 
                    return "M/d/yyyy h:mm tt";
                case Values._14: 
                    return "M/d";
                case Values._15: 
                    return "M/d/yy";
                case Values._16: 
                    return "M/d/yyyy";
                // Values 20 to 29 use full weekday and month names; 24 to 29 are date-only, and 27
                // to 29 also drop the weekday.
                case Values._20: 
                    return "dddd, MMMM d, yyyy h:mm:ss";
                case Values._21: 
                    return "dddd, MMMM d, yyyy h:mm";
                case Values._22: 
                    return "dddd, MMMM d, yyyy h:mm:ss tt";
                case Values._23: 
                    return "dddd, MMMM d, yyyy h:mm tt";
                case Values._24: 
                    return "dddd, MMMM d";
                case Values._25: 
                    return "dddd, MMMM d, yy";
                case Values._26: 
                    return "dddd, MMMM d, yyyy";
                case Values._27: 
                    return "MMMM d";
                case Values._28: 
                    return "MMMM d, yy";
                case Values._29: 
                    return "MMMM d, yyyy";
                // Values 30 to 33, 40 to 43 and 50 to 53 repeat the patterns of 0 to 3, 10 to 13
                // and 20 to 23 with "H", the 24-hour clock, so 14:05:09 gives "14:05:09" with _30.
                // The "tt" variants still append the designator, so _32 gives "14:05:09 PM".
                case Values._30: 
                    return "H:mm:ss";
                case Values._31: 
                    return "H:mm";
                case Values._32: 
                    return "H:mm:ss tt";
                case Values._33: 
                    return "H:mm tt";
                case Values._40: 
                    return "M/d/yyyy H:mm:ss";
                case Values._41: 
                    return "M/d/yyyy H:mm";
                case Values._42: 
                    return "M/d/yyyy H:mm:ss tt";
                case Values._43: 
                    return "M/d/yyyy H:mm tt";
                case Values._50: 
                    return "dddd, MMMM d, yyyy H:mm:ss";
                case Values._51: 
                    return "dddd, MMMM d, yyyy H:mm";
                case Values._52: 
                    return "dddd, MMMM d, yyyy H:mm:ss tt";
                case Values._53: 
                    return "dddd, MMMM d, yyyy H:mm tt";
                // Values 60 to 70 use day-first or year-first orders. Only "/" and ":" follow the
                // culture, while ".", "-" and "," are copied literally, so _64 always separates
                // the date with dots and _67 writes the time as "14,05,09".
                case Values._60: 
                    return "d/M/yyyy h:mm:ss tt";
                case Values._61: 
                    return "d/M/yyyy H:mm:ss";
                case Values._62: 
                    return "d/M/yy H:mm:ss";
                case Values._63: 
                    return "yy/M/d H:mm:ss";
                case Values._64: 
                    return "d.M.yyyy H:mm:ss";
                case Values._65: 
                    return "d-M-yyyy H:mm:ss";
                case Values._66: 
                    return "yyyy-M-d H:mm:ss";
                case Values._67: 
                    return "M.d.yyyy H,mm,ss";
                case Values._68: 
                    return "M.d.yyyy H:mm:ss";
                case Values._69: 
                    return "d/M-yyyy H,mm,ss";
                case Values._70: 
                    return "d-MMMM-yyyy H:mm:ss";
                // _140 and _150 repeat _16 and _26. Values 161 to 170 are the date parts of the 61
                // to 70 patterns, except _168, which gives only the time with literal commas.
                case Values._140: 
                    return "M/d/yyyy";
                case Values._150: 
                    return "dddd, MMMM d, yyyy";
                case Values._161: 
                    return "d/M/yyyy";
                case Values._162: 
                    return "d/M/yy";
                case Values._163: 
                    return "yy/M/d";
                case Values._164: 
                    return "d.M.yyyy";
                case Values._165: 
                    return "d-M-yyyy";
                case Values._166: 
                    return "yyyy-M-d";
                case Values._167: 
                    return "M.d.yyyy";
                case Values._168: 
                    return "H,mm,ss";
                case Values._169: 
                    return "d/M-yyyy";
                case Values._170: 
                    return "d-MMMM-yyyy";
                // Values 200 to 209 are day-first patterns with literal dots; "MMM" and "ddd" give
                // abbreviated month and weekday names, and "d." prints the day number followed by
                // a period.
                case Values._200:
                    return "d.M.yy";
                case Values._201:
                    return "dddd, d, MMMM yyyy";
                case Values._202:
                    return "d. MMM yy";
                case Values._203:
                    return "d. MMM yyyy";
                case Values._204:
                    return "d. MMM. yyyy";
                case Values._205:
                    return "d. MMMM yyyy";
                case Values._206:
                    return "ddd, d. MMM yy";
                case Values._207:
                    return "ddd, d. MMMM yyyy";
                case Values._208:
                    return "d.M.yyyy H:mm";
                case Values._209:
                    return "d.M.yyyy H:mm:ss";
                // Any integer cast to Values that has no case above, such as (Values)5, falls back
                // to the _0 pattern instead of throwing.
                default:
                    return "h:mm:ss";
                }
        }

        /// <summary>
        /// Formats the given DateTime value into a string according to the passed format.
        /// </summary>
        /// <param name="dateTime">the DateTime to be formatted into the string.</param>
        /// <param name="format">the format of the string into which the passed DateTime will be formatted.</param>
        /// <returns>the string form of the passed DateTime</returns>
        public static string ToString(DateTime dateTime, ClockFormats.Values format)
        {
            // GetFormatString always returns one of the patterns above, and
            // DateTime.ToString(string) applies it with the current culture.
            return dateTime.ToString(ClockFormats.GetFormatString(format));
        }
    }
}
