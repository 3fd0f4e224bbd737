namespace QuaveZa.Agent.Util.Math
{
    #region Using directives.

    using System;
    using System.Windows.Forms;
    using System.Globalization;

    #endregion
    
    /// <summary>
    /// Wrapper class for various Mathematics functions.
    /// </summary>
    public class Numbers
    {
        /// <summary>
        /// Gets the Decimal Seperator.
        /// </summary>
        /// <returns>Decimal Separator.</returns>
        public static string DecimalSeperator
        {
            get
            {
                // This reads the current thread's culture on every call, so a culture change made
                // at run time applies to the next parse. The Parse calls below use the same
                // culture, so the separator substituted here is the one they expect.
                return NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="dtSource">Source.</param>
        /// <param name="dtMinimum">Minimum</param>
        /// <param name="dtMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static DateTime Bind(DateTime dtSource, DateTime dtMinimum, DateTime dtMaximum)
        {
            // This clamps the source into the closed range from the minimum to the maximum. A
            // source equal to either limit is returned as is.
            try
            {
                // The minimum is tested first, so when the minimum is later than the maximum and
                // the source is below the minimum, the minimum wins. Otherwise a source above the
                // maximum gets the maximum. The two limits are never checked against each other.
                if (dtSource < dtMinimum)
                {
                    return dtMinimum;
                }
                else if (dtSource > dtMaximum)
                {
                    return dtMaximum;
                }
                else
                {
                    return dtSource;
                }
            }
            catch (Exception e)
            {
                // Any exception is logged under this tag, and the unclamped source is returned, so
                // callers never see an exception from this method.
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()");
                return dtSource;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="bytSource">Source.</param>
        /// <param name="bytMinimum">Minimum</param>
        /// <param name="bytMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static byte Bind(byte bytSource, byte bytMinimum, byte bytMaximum)
        {
            // The minimum check comes first. Bind(5, 10, 3) returns 10, and any inverted pair
            // favours the minimum for low sources.
            try
            {
                if (bytSource < bytMinimum)
                {
                    return bytMinimum;
                }
                else if (bytSource > bytMaximum)
                {
                    return bytMaximum;
                }
                else
                {
                    return bytSource;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()-1");
                return bytSource;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="sbytSource">Source.</param>
        /// <param name="sbytMinimum">Minimum</param>
        /// <param name="sbytMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static sbyte Bind(sbyte sbytSource, sbyte sbytMinimum, sbyte sbytMaximum)
        {
            try
            {
                if (sbytSource < sbytMinimum)
                {
                    return sbytMinimum;
                }
                else if (sbytSource > sbytMaximum)
                {
                    return sbytMaximum;
                }
                else
                {
                    return sbytSource;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()-2");
                return sbytSource;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="decSource">Source.</param>
        /// <param name="decMinimum">Minimum</param>
        /// <param name="decMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static decimal Bind(decimal decSource, decimal decMinimum, decimal decMaximum)
        {
            // Decimal comparison is exact. Bind(2.50m, 1m, 2.5m) returns the source, since 2.50
            // equals 2.5.
            try
            {
                if (decSource < decMinimum)
                {
                    return decMinimum;
                }
                else if (decSource > decMaximum)
                {
                    return decMaximum;
                }
                else
                {
                    return decSource;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()-3");
                return decSource;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="dSource">Source.</param>
        /// <param name="dMinimum">Minimum</param>
        /// <param name="dMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static double Bind(double dSource, double dMinimum, double dMaximum)
        {
            // The minimum is checked before the maximum. Bind(5, 10, 3) returns 10, because 5 < 10
            // is tested first.
            try
            {
                // A NaN source fails both comparisons and is returned unchanged, not clamped. NaN
                // limits likewise never trigger, so the source passes through.
                if (dSource < dMinimum)
                {
                    return dMinimum;
                }
                else if (dSource > dMaximum)
                {
                    return dMaximum;
                }
                else
                {
                    return dSource;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()-4");
                return dSource;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="fSource">Source.</param>
        /// <param name="fMinimum">Minimum</param>
        /// <param name="fMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static float Bind(float fSource, float fMinimum, float fMaximum)
        {
            try
            {
                // As with double, a NaN source or NaN limits make both comparisons false, and the
                // source is returned unchanged.
                if (fSource < fMinimum)
                {
                    return fMinimum;
                }
                else if (fSource > fMaximum)
                {
                    return fMaximum;
                }
                else
                {
                    return fSource;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()-5");
                return fSource;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="iSource">Source.</param>
        /// <param name="iMinimum">Minimum</param>
        /// <param name="iMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static int Bind(int iSource, int iMinimum, int iMaximum)
        {
            try
            {
                // The order of checks decides the result when the minimum exceeds the maximum. A
                // source below the minimum always gets the minimum.
                if (iSource < iMinimum)
                {
                    return iMinimum;
                }
                else if (iSource > iMaximum)
                {
                    return iMaximum;
                }
                else
                {
                    return iSource;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()-6");
                return iSource;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="uiSource">Source.</param>
        /// <param name="uiMinimum">Minimum</param>
        /// <param name="uiMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static uint Bind(uint uiSource, uint uiMinimum, uint uiMaximum)
        {
            try
            {
                // This is unsigned, so a minimum of 0 never triggers the first branch.
                if (uiSource < uiMinimum)
                {
                    return uiMinimum;
                }
                else if (uiSource > uiMaximum)
                {
                    return uiMaximum;
                }
                else
                {
                    return uiSource;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()-7");
                return uiSource;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="lSource">Source.</param>
        /// <param name="lMinimum">Minimum</param>
        /// <param name="lMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static long Bind(long lSource, long lMinimum, long lMaximum)
        {
            try
            {
                if (lSource < lMinimum)
                {
                    return lMinimum;
                }
                else if (lSource > lMaximum)
                {
                    return lMaximum;
                }
                else
                {
                    return lSource;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()-8");
                return lSource;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="ulSource">Source.</param>
        /// <param name="ulMinimum">Minimum</param>
        /// <param name="ulMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static ulong Bind(ulong ulSource, ulong ulMinimum, ulong ulMaximum)
        {
            try
            {
                // This is unsigned, so a minimum of 0 never clamps. Only the maximum can then
                // apply.
                if (ulSource < ulMinimum)
                {
                    return ulMinimum;
                }
                else if (ulSource > ulMaximum)
                {
                    return ulMaximum;
                }
                else
                {
                    return ulSource;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()-9");
                return ulSource;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="sSource">Source.</param>
        /// <param name="sMinimum">Minimum</param>
        /// <param name="sMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static short Bind(short sSource, short sMinimum, short sMaximum)
        {
            try
            {
                if (sSource < sMinimum)
                {
                    return sMinimum;
                }
                else if (sSource > sMaximum)
                {
                    return sMaximum;
                }
                else
                {
                    return sSource;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()-10");
                return sSource;
            }
        }

        /// <summary>
        /// Bind.
        /// </summary>
        /// <param name="usSource">Source.</param>
        /// <param name="usMinimum">Minimum</param>
        /// <param name="usMaximum">Maximum</param>
        /// <returns>Bound number.</returns>
        public static ushort Bind(ushort usSource, ushort usMinimum, ushort usMaximum)
        {
            try
            {
                if (usSource < usMinimum)
                {
                    return usMinimum;
                }
                else if (usSource > usMaximum)
                {
                    return usMaximum;
                }
                else
                {
                    return usSource;
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::Bind()-11");
                return usSource;
            }
        }
        
        /// <summary>
        /// Formats a number as a Decimal object regardless of local.
        /// </summary>
        /// <param name="strNumber">Number to format.</param>
        /// <returns>Formatted decimal.</returns>
        public static decimal FormatNumberAsDecimal(string strNumber)
        {
            try
            {
                // Null and empty text return 0 without parsing. This is the same value a parse
                // failure gives, so callers cannot tell a missing number from a real zero or from
                // bad input.
                if (strNumber == null || strNumber.Length == 0)
                {
                    return 0M;
                }
                else
                {
                    // A dot is rewritten to the culture's decimal mark before parsing. With "," as
                    // the mark, "3.25" becomes "3,25", which Decimal.Parse reads as 3.25 under
                    // that culture. Where the mark is already ".", the text is unchanged.
                    strNumber = strNumber.Replace(".", DecimalSeperator);
                    // Decimal.Parse uses the current culture, matching the separator substituted
                    // above. Text that still does not parse, including whitespace only, throws and
                    // is caught below, so the caller gets 0.
                    return Decimal.Parse(strNumber);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::FormatNumberAsDecimal()");
                return 0M;
            }
        }

        /// <summary>
        /// Formats a number as a Double object regardless of local.
        /// </summary>
        /// <param name="strNumber">Number to format.</param>
        /// <returns>Formatted double.</returns>
        public static double FormatNumberAsDouble(string strNumber)
        {
            try
            {
                // Null or empty text gives 0, indistinguishable from a failed parse or a literal
                // zero.
                if (strNumber == null || strNumber.Length == 0)
                {
                    return 0;
                }
                else
                {
                    // This is the same dot-to-culture rewrite as in FormatNumberAsDecimal. "0.5"
                    // becomes "0,5" under a comma culture and parses as 0.5.
                    strNumber = strNumber.Replace(".", DecimalSeperator);
                    // Double.Parse uses the current culture, consistent with the substituted
                    // separator. Failures fall through to the catch below and return 0.
                    return Double.Parse(strNumber);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::FormatNumberAsDouble()");
                return 0;
            }
        }

        /// <summary>
        /// Formats a number as a Float object regardless of local.
        /// </summary>
        /// <param name="strNumber">Number to format.</param>
        /// <returns>Formatted Float.</returns>
        public static float FormatNumberAsFloat(string strNumber)
        {
            try
            {
                // Null or empty text returns 0 without a parse attempt.
                if (strNumber == null || strNumber.Length == 0)
                {
                    return 0;
                }
                else
                {
                    // This is the same dot-to-culture rewrite as the other parsers, so "1.75" is
                    // read as 1.75 whatever the regional setting.
                    strNumber = strNumber.Replace(".", DecimalSeperator);
                    // Single.Parse uses the current culture. Values that fail to parse are caught
                    // below and yield 0.
                    return Single.Parse(strNumber);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::FormatNumberAsFloat()");
                return 0;
            }
        }

        /// <summary>
        /// Test if number within range.
        /// </summary>
        /// <param name="bytNumber">Number to test.</param>
        /// <param name="bytLow">Low end.</param>
        /// <param name="bytHigh">High end.</param>
        /// <param name="bInclusive">True if range includes endpoints.</param>
        /// <returns>True if number lies between low, high.</returns>
        public static bool IsInRange(byte bytNumber, byte bytLow, byte bytHigh, bool bInclusive)
        {
            // The ends are not reordered. If the low end is greater than the high end, both modes
            // return false for every number.
            try
            {
                // Inclusive accepts values equal to either end. Exclusive rejects them, so with
                // exclusive ends 0 and 255 only 1..254 pass.
                if (bInclusive)
                {
                    return (bytNumber >= bytLow && bytNumber <= bytHigh);
                }
                else
                {
                    // In exclusive mode, a low end equal to or one below the high end leaves no
                    // value inside. IsInRange(5, 5, 6, false) is false.
                    return (bytNumber > bytLow && bytNumber < bytHigh);
                }
            }
            catch (Exception e)
            {
                // This logs under its own tag and reports false, so a failure reads as "out of
                // range".
                Utilities.Utilities.CaptureException(e, "Numbers::IsInRange()");
                return false;
            }
        }

        /// <summary>
        /// Test if number within range.
        /// </summary>
        /// <param name="sbytNumber">Number to test.</param>
        /// <param name="sbytLow">Low end.</param>
        /// <param name="sbytHigh">High end.</param>
        /// <param name="bInclusive">True if range includes endpoints.</param>
        /// <returns>True if number lies between low, high.</returns>
        public static bool IsInRange(sbyte sbytNumber, sbyte sbytLow, sbyte sbytHigh, bool bInclusive)
        {
            try
            {
                if (bInclusive)
                {
                    return (sbytNumber >= sbytLow && sbytNumber <= sbytHigh);
                }
                else
                {
                    return (sbytNumber > sbytLow && sbytNumber < sbytHigh);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::IsInRange()-1");
                return false;
            }
        }

        /// <summary>
        /// Test if number within range.
        /// </summary>
        /// <param name="decNumber">Number to test.</param>
        /// <param name="decLow">Low end.</param>
        /// <param name="decHigh">High end.</param>
        /// <param name="bInclusive">True if range includes endpoints.</param>
        /// <returns>True if number lies between low, high.</returns>
        public static bool IsInRange(decimal decNumber, decimal decLow, decimal decHigh, bool bInclusive)
        {
            try
            {
                if (bInclusive)
                {
                    // Exact decimal comparison means 1.0m counts as equal to the end 1m, and is
                    // accepted only when inclusive.
                    return (decNumber >= decLow && decNumber <= decHigh);
                }
                else
                {
                    return (decNumber > decLow && decNumber < decHigh);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::IsInRange()-2");
                return false;
            }
        }

        /// <summary>
        /// Test if number within range.
        /// </summary>
        /// <param name="dNumber">Number to test.</param>
        /// <param name="dLow">Low end.</param>
        /// <param name="dHigh">High end.</param>
        /// <param name="bInclusive">True if range includes endpoints.</param>
        /// <returns>True if number lies between low, high.</returns>
        public static bool IsInRange(double dNumber, double dLow, double dHigh, bool bInclusive)
        {
            try
            {
                if (bInclusive)
                {
                    // A NaN number or a NaN end makes every comparison false, so the result is
                    // false in both modes.
                    return (dNumber >= dLow && dNumber <= dHigh);
                }
                else
                {
                    return (dNumber > dLow && dNumber < dHigh);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::IsInRange()-3");
                return false;
            }
        }

        /// <summary>
        /// Test if number within range.
        /// </summary>
        /// <param name="fNumber">Number to test.</param>
        /// <param name="fLow">Low end.</param>
        /// <param name="fHigh">High end.</param>
        /// <param name="bInclusive">True if range includes endpoints.</param>
        /// <returns>True if number lies between low, high.</returns>
        public static bool IsInRange(float fNumber, float fLow, float fHigh, bool bInclusive)
        {
            try
            {
                if (bInclusive)
                {
                    // As with double, NaN anywhere yields false whether or not the ends are
                    // inclusive.
                    return (fNumber >= fLow && fNumber <= fHigh);
                }
                else
                {
                    return (fNumber > fLow && fNumber < fHigh);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::IsInRange()-4");
                return false;
            }
        }

        /// <summary>
        /// Test if number within range.
        /// </summary>
        /// <param name="iNumber">Number to test.</param>
        /// <param name="iLow">Low end.</param>
        /// <param name="iHigh">High end.</param>
        /// <param name="bInclusive">True if range includes endpoints.</param>
        /// <returns>True if number lies between low, high.</returns>
        public static bool IsInRange(int iNumber, int iLow, int iHigh, bool bInclusive)
        {
            try
            {
                if (bInclusive)
                {
                    // The low end must not exceed the high end, or nothing is in range.
                    // IsInRange(3, 1, 3, true) is true, and with false it is false.
                    return (iNumber >= iLow && iNumber <= iHigh);
                }
                else
                {
                    return (iNumber > iLow && iNumber < iHigh);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::IsInRange()-5");
                return false;
            }
        }

        /// <summary>
        /// Test if number within range.
        /// </summary>
        /// <param name="uiNumber">Number to test.</param>
        /// <param name="uiLow">Low end.</param>
        /// <param name="uiHigh">High end.</param>
        /// <param name="bInclusive">True if range includes endpoints.</param>
        /// <returns>True if number lies between low, high.</returns>
        public static bool IsInRange(uint uiNumber, uint uiLow, uint uiHigh, bool bInclusive)
        {
            try
            {
                if (bInclusive)
                {
                    // This is unsigned. With a low end of 0 and inclusive mode, the low test
                    // always holds.
                    return (uiNumber >= uiLow && uiNumber <= uiHigh);
                }
                else
                {
                    return (uiNumber > uiLow && uiNumber < uiHigh);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::IsInRange()-6");
                return false;
            }
        }  
       
        /// <summary>
        /// Test if number within range.
        /// </summary>
        /// <param name="lNumber">Number to test.</param>
        /// <param name="lLow">Low end.</param>
        /// <param name="lHigh">High end.</param>
        /// <param name="bInclusive">True if range includes endpoints.</param>
        /// <returns>True if number lies between low, high.</returns>
        public static bool IsInRange(long lNumber, long lLow, long lHigh, bool bInclusive)
        {
            try
            {
                if (bInclusive)
                {
                    return (lNumber >= lLow && lNumber <= lHigh);
                }
                else
                {
                    return (lNumber > lLow && lNumber < lHigh);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::IsInRange()-7");
                return false;
            }
        }

        /// <summary>
        /// Test if number within range.
        /// </summary>
        /// <param name="ulNumber">Number to test.</param>
        /// <param name="ulLow">Low end.</param>
        /// <param name="ulHigh">High end.</param>
        /// <param name="bInclusive">True if range includes endpoints.</param>
        /// <returns>True if number lies between low, high.</returns>
        public static bool IsInRange(ulong ulNumber, ulong ulLow, ulong ulHigh, bool bInclusive)
        {
            try
            {
                if (bInclusive)
                {
                    // This is unsigned. Exclusive mode with a low end of 0 excludes 0 itself.
                    return (ulNumber >= ulLow && ulNumber <= ulHigh);
                }
                else
                {
                    return (ulNumber > ulLow && ulNumber < ulHigh);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::IsInRange()-8");
                return false;
            }
        }

        /// <summary>
        /// Test if number within range.
        /// </summary>
        /// <param name="sNumber">Number to test.</param>
        /// <param name="sLow">Low end.</param>
        /// <param name="sHigh">High end.</param>
        /// <param name="bInclusive">True if range includes endpoints.</param>
        /// <returns>True if number lies between low, high.</returns>
        public static bool IsInRange(short sNumber, short sLow, short sHigh, bool bInclusive)
        {
            try
            {
                if (bInclusive)
                {
                    return (sNumber >= sLow && sNumber <= sHigh);
                }
                else
                {
                    return (sNumber > sLow && sNumber < sHigh);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::IsInRange()-9");
                return false;
            }
        }

        /// <summary>
        /// Test if number within range.
        /// </summary>
        /// <param name="usNumber">Number to test.</param>
        /// <param name="usLow">Low end.</param>
        /// <param name="usHigh">High end.</param>
        /// <param name="bInclusive">True if range includes endpoints.</param>
        /// <returns>True if number lies between low, high.</returns>
        public static bool IsInRange(ushort usNumber, ushort usLow, ushort usHigh, bool bInclusive)
        {
            try
            {
                if (bInclusive)
                {
                    // The same endpoint rules as the other overloads apply. IsInRange(10, 10, 20,
                    // true) is true, and with false it is false.
                    return (usNumber >= usLow && usNumber <= usHigh);
                }
                else
                {
                    return (usNumber > usLow && usNumber < usHigh);
                }
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "Numbers::IsInRange()-10");
                return false;
            }
        }  
    }
}
