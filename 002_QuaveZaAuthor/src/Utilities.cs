/*
 * Helper routines for a Windows Forms authoring tool. They convert between compact HHMMSS and
 * MMDDYYYY strings and display strings, convert planar YUV to BGRA pixels and back with a key bit
 * carried in the chroma, clamp values and fit rectangles, read and write settings and list files
 * under LocalApplicationData and the registry, compute network addresses, and create a project
 * folder tree. Most methods wrap their body in try/catch and pass any exception to the static
 * CaptureException, which appends a line to a daily log file in the folder that GetAuthorLogFolder
 * supplies; many also show a topmost message box. Failures usually come back as a default (empty
 * string, null, zero or false) instead of an exception. CreateProjectFolders and CreateFolder are
 * the exceptions: they rethrow. The only instance state that changes behaviour is the DDMMYY flag,
 * set by LoadDateFormat, which decides day/month order in the date helpers.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.CodeDom;
using System.Drawing;
using System.Diagnostics;
using System.Xml;
using System.Linq;
using System.Resources;
using Microsoft.Win32;

namespace QuaveZa.Author
{
    /// <summary>
    /// Instance methods depend on the DDMMYY flag or create UI objects; the static members need no
    /// instance and are called through the class name from both kinds of method.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// One lock object shared by every caller of CaptureException, so two threads logging at
        /// once never open the daily log file for append at the same time.
        /// </summary>
        public static readonly object captureExceptionLock = new object();
        /// <summary>
        /// Result codes for load operations: a single success value and four failure kinds.
        /// </summary>
        public enum Load_Results
        {
            Success, Failure_UnknownError, Failure_FileNotFound, Failure_FileTypeNotSupported,
            Failure_FileFormat
        }
        ///////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////              Utilities            ////////////////////////////
        ///////////////////////////////////////////////////////////////////////////////////////////

        private MainForm m_main = null;
        /// <summary>
        /// Created lazily by FormatDate and kept for later calls; each eight-character date
        /// formatted there sets its Value to today at midnight.
        /// </summary>
        private DateTimePicker m_testDateTime = null;
        /// <summary>
        /// False means month-first display (MM/DD/YYYY); LoadDateFormat sets it true when the
        /// current culture prints the day first. FormatDate, ReFormatDate and GetIntDates all
        /// branch on it.
        /// </summary>
        private bool m_bDDMMYY = false;
        /// <summary>
        /// Only stored and returned through the Unicode property here.
        /// </summary>
        private bool m_bUnicode = false;


        /// <summary>
        /// Holds the main form reference handed in by the caller.
        /// </summary>
        public MainForm Main
        {
            get { return m_main; }
            set { m_main = value; }
        }
        /// <summary>
        /// Read by FormatDate, ReFormatDate and GetIntDates to decide which slash-separated field
        /// is the day and which is the month.
        /// </summary>
        public bool DDMMYY
        {
            set { m_bDDMMYY = value; }
            get { return m_bDDMMYY; }
        }
        public bool Unicode
        {
            set { m_bUnicode = value; }
            get { return m_bUnicode; }
        }

        /// <summary>
        /// Turns a six-digit HHMMSS string into display text: iFormat 0 or 24 gives HH:MM:SS, and
        /// 12 gives h:MM:SS AM/PM. A six-character input with any other iFormat value yields "",
        /// except the all-zero case handled first. For example "134500" with 12 goes through
        /// GetIntTimes to hour 13, which becomes "1:45:00 PM".
        /// </summary>
        public string FormatTime(string sTime, int iFormat)
        {
            string result = "";
            try
            {
                // Trimming comes first, so a padded fixed-width field such as " 134500 " still
                // counts as six characters.
                sTime = sTime.Trim();
                if (sTime.Length == 6)
                {
                    // All-zero midnight is handled before the iFormat checks: "12:00:00 AM" for
                    // format 12, and "00:00:00" for every other format value, including unknown
                    // ones.
                    if (sTime == "000000")
                    {
                        if (iFormat == 12)
                        {
                            result = "12:00:00 AM";
                        }
                        else
                        {
                            result = "00:00:00";
                        }
                    }
                    else if (iFormat == 0)
                        result = String.Format("{0}:{1}:{2}", sTime.Substring(0, 2), sTime.Substring(2, 2), sTime.Substring(4, 2));
                    else if (iFormat == 12)
                    {
                        int iHour = 0;
                        int iMinute = 0;
                        int iSecond = 0;
                        // The string has no colons, so GetIntTimes splits it into one part and
                        // takes its fixed-position branch, clamping the hour to 23 and the minute
                        // and second to 59.
                        GetIntTimes(sTime, ref iHour, ref iMinute, ref iSecond);
                        string iMeridiem = "AM";

                        // Hours 13 to 23 drop by 12 and become PM; for example 18 becomes 6 PM.
                        if (iHour >= 13) // i.e., 13->24
                        {
                            iHour = iHour - 12;
                            iMeridiem = "PM";
                        }
                        else if (iHour == 12) // noon
                        {
                            // Hour 12 keeps its number but switches to PM.
                            iMeridiem = "PM";
                        }
                        else if (iHour == 0) // Midnight
                        {
                            // Hour 0 is shown as 12 and stays AM.
                            iHour = 12; // 12AM
                        }
                        // Minute and second are zero-padded but the hour is not, so "090507" in
                        // format 12 becomes "9:05:07 AM".
                        string sMinute = iMinute.ToString("D2");
                        string sSecond = iSecond.ToString("D2");
                        result = String.Format("{0}:{1}:{2} {3}", iHour, sMinute, sSecond, iMeridiem);
                    }
                    else if (iFormat == 24)
                        result = String.Format("{0}:{1}:{2}", sTime.Substring(0, 2), sTime.Substring(2, 2), sTime.Substring(4, 2));
                }
                else
                {
                    // Inputs of any other length, including already formatted text such as
                    // "13:45:00", are returned trimmed but otherwise unchanged.
                    result = sTime;
                }
            }
            catch (Exception ex)
            {
                // On an exception, for example a null sTime, the method still returns the initial
                // "".
                Utilities.CaptureException(ex, "Utilities::FormatTime()");
            }

            return result;
        }
        /// <summary>
        /// Turns an eight-character MMDDYYYY string into slash-separated display text in the
        /// culture's order. Inputs of any other length are returned trimmed, and an exception
        /// yields "". ReFormatDate is its inverse.
        /// </summary>
        public string FormatDate(string sDate)
        {
            string result = "";
            // The picker is created here and again inside the try. After the first call both
            // checks find it already set and reuse it.
            if (this.m_testDateTime == null)
                this.m_testDateTime = new DateTimePicker();
            try
            {
                int iMonth = 0;
                int iDay = 0;
                int iYear = 0;
                sDate = sDate.Trim();
                if (this.m_testDateTime == null)
                    this.m_testDateTime = new DateTimePicker();
                // Only eight-character input is reformatted; the first two characters are always
                // read as the month.
                if (sDate.Length == 8)
                {
                    if (this.DDMMYY)
                    {
                        // Day-first order swaps the first two pairs: "06202024" becomes
                        // "20/06/2024".
                        result = String.Format("{0}/{1}/{2}", sDate.Substring(2, 2), sDate.Substring(0, 2),
                            sDate.Substring(4, 4));
                        Int32.TryParse(sDate.Substring(2, 2), out iDay);
                        Int32.TryParse(sDate.Substring(0, 2), out iMonth);
                        Int32.TryParse(sDate.Substring(4, 4), out iYear);
                        this.m_testDateTime.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                    }
                    else
                    {
                        // Month-first order keeps the pairs as they are: "06202024" becomes
                        // "06/20/2024".
                        result = String.Format("{0}/{1}/{2}", sDate.Substring(0, 2), sDate.Substring(2, 2),
                            sDate.Substring(4, 4));
                        Int32.TryParse(sDate.Substring(2, 2), out iDay);
                        Int32.TryParse(sDate.Substring(0, 2), out iMonth);
                        Int32.TryParse(sDate.Substring(4, 4), out iYear);
                        this.m_testDateTime.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                    }
                }
                else
                {
                    result = sDate;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::FormatDate()");
                // Clearing the result makes a failure come back as "", never as partly built text.
                result = "";
            }
            return result;
        }
        /// <summary>
        /// Converts a slash-separated display date back to the compact MMDDYYYY form. Month and day
        /// are left-padded to two digits but the year is copied as typed, so "6/20/24" gives the
        /// six-character "062024". Input without exactly three parts is padded with spaces or cut
        /// to exactly eight characters.
        /// </summary>
        public string ReFormatDate(string sDate)
        {
            // Eight spaces are the blank value of the fixed-width field; an exception such as a
            // null input returns them.
            string result = "        ";
            try
            {
                sDate = sDate.Trim();
                string[] sDateArr = sDate.Split('/');
                if (sDateArr.Length == 3)
                {
                    if (this.DDMMYY)
                    {
                        // In day-first order the second field is the month: "20/6/2024" gives
                        // month "06" and day "20", so the result is "06202024".
                        string sMonth = sDateArr[1];
                        sMonth = sMonth.PadLeft(2, '0');
                        string sDay = sDateArr[0];
                        sDay = sDay.PadLeft(2, '0');
                        string sYear = sDateArr[2];
                        result = String.Format("{0}{1}{2}", sMonth, sDay, sYear);
                    }
                    else
                    {
                        string sMonth = sDateArr[0];
                        sMonth = sMonth.PadLeft(2, '0');
                        string sDay = sDateArr[1];
                        sDay = sDay.PadLeft(2, '0');
                        string sYear = sDateArr[2];
                        result = String.Format("{0}{1}{2}", sMonth, sDay, sYear);
                    }
                }
                else
                {
                    // Appending eight spaces and keeping the first eight characters gives a fixed
                    // width: "" becomes eight spaces, and "123456789" becomes "12345678".
                    result = sDate + "        ";
                    result = result.Substring(0, 8);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::ReFormatDate()");
            }
            return result;
        }
        /// <summary>
        /// Converts display time back to compact HHMMSS. It accepts 12-hour text with an AM/PM
        /// suffix or 24-hour text with colons. Input without exactly three colon-separated parts,
        /// or with a non-numeric hour, returns six spaces.
        /// </summary>
        public string ReFormatTime(string sTime)
        {
            string result = "      ";
            try
            {
                sTime = sTime.Trim();
                string[] sTimeArr = sTime.Split(':');
                // The exact noon and midnight strings are mapped directly, before any parsing.
                if (sTime == "12:00:00 PM")
                {
                    result = "120000";
                }
                else if (sTime == "12:00:00 AM")
                {
                    result = "000000";
                }
                else if (sTimeArr.Length == 3)
                {
                    string sHour = sTimeArr[0];
                    int iHour = Convert.ToInt32(sHour);
                    // The 'P' test is case-sensitive and looks at the whole trimmed string. For
                    // "1:45:00 PM" the hour 1 becomes 13, while 24-hour input such as "13:45:00"
                    // has no P and keeps 13.
                    if (sTime.Contains('P') == true && iHour != 12)
                    {
                        iHour += 12;
                    }
                    sHour = iHour.ToString();
                    sHour = sHour.PadLeft(2, '0');
                    string sMinute = sTimeArr[1];
                    sMinute = sMinute.PadLeft(2, '0');
                    string sSecond = sTimeArr[2];
                    sSecond = sSecond.PadLeft(2, '0');
                    // Cutting the seconds field to two characters drops the meridiem suffix: "00
                    // PM" becomes "00". The result for "1:45:00 PM" is "134500".
                    sSecond = sSecond.Substring(0, 2);
                    // Without this step "12:30:00 AM" would keep hour 12; here it becomes
                    // "003000".
                    if (sTimeArr[2].Contains("AM") &&
                        iHour == 12)
                    {
                        sHour = "00";
                    }

                    result = String.Format("{0}{1}{2}", sHour, sMinute, sSecond);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::ReFormatTime()");
            }
            return result;
        }
        /// <summary>
        /// Parses a slash-separated date into integers, with the field order chosen by DDMMYY. All
        /// three outputs are zeroed first, so input without three parts leaves zeros. If one field
        /// fails to convert, the fields converted before it keep their values and the rest stay
        /// zero, because the exception is caught after the earlier assignments.
        /// </summary>
        public void GetIntDates(string sDate, ref int iMonth, ref int iDay, ref int iYear)
        {
            iMonth = 0;
            iDay = 0;
            iYear = 0;
            try
            {
                sDate = sDate.Trim();
                string[] sDateArr = sDate.Split('/');
                if (sDateArr.Length == 3)
                {
                    string sMonth = "";
                    string sDay = "";
                    string sYear = "";
                    // In day-first order the first field is the day: "20/6/2024" gives month 6,
                    // day 20 and year 2024.
                    if (this.DDMMYY)
                    {
                        sMonth = sDateArr[1];
                        sDay = sDateArr[0];
                        sYear = sDateArr[2];
                    }
                    else
                    {
                        sMonth = sDateArr[0];
                        sDay = sDateArr[1];
                        sYear = sDateArr[2];
                    }
                    iMonth = Convert.ToInt32(sMonth);
                    iDay = Convert.ToInt32(sDay);
                    iYear = Convert.ToInt32(sYear);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetIntDates()");
            }
        }
        /// <summary>
        /// Parses either colon form ("h:mm:ss AM", "hh:mm:ss") or compact HHMMSS into integer hour,
        /// minute and second. Results are clamped to 23, 59 and 59. On any exception the values
        /// already assigned are kept and the rest stay zero.
        /// </summary>
        public void GetIntTimes(string sTime, ref int iHour, ref int iMinute, ref int iSecond)
        {
            iHour = 0;
            iMinute = 0;
            iSecond = 0;

            try
            {
                sTime = sTime.Trim();
                string[] sTimeArr = sTime.Split(':');
                if (sTimeArr.Length == 3)
                {
                    string sHour = sTimeArr[0];
                    string sMinute = sTimeArr[1];
                    // Only the first two characters of the third field are used, so "00 PM" reads
                    // as second 0. A one-character seconds field makes Substring throw.
                    string sSecond = sTimeArr[2].Substring(0, 2);
                    iHour = Convert.ToInt32(sHour);
                    iMinute = Convert.ToInt32(sMinute);
                    iSecond = Convert.ToInt32(sSecond);
                    // Colon input without a 'P' in the seconds field is treated as AM, so hour 12
                    // becomes 0. A PM hour other than 12 gets 12 added, so "1:45:00 PM" gives 13.
                    if (sTimeArr[2].Contains('P'))
                    {
                        if (iHour != 12)
                            iHour = iHour + 12;
                    }
                    else
                    {
                        if (iHour == 12) { iHour = 0; }
                    }
                    // The clamps run after the AM/PM shift; for example "12:00:00 PM" stays 12,
                    // and an out-of-range "30:00:00" is reduced to 23.
                    if (iHour > 23)
                        iHour = 23;
                    if (iMinute > 59)
                        iMinute = 59;
                    if (iSecond > 59)
                        iSecond = 59;
                }
                else
                {
                    // Compact form: fixed two-character slices, so "250000" gives hour 25, which
                    // the clamp then lowers to 23. Input shorter than six characters throws, and
                    // the outputs stay at their zeros.
                    string sHour = sTime.Substring(0, 2);
                    string sMinute = sTime.Substring(2, 2);
                    string sSecond = sTime.Substring(4, 2);
                    iHour = Convert.ToInt32(sHour);
                    iMinute = Convert.ToInt32(sMinute);
                    iSecond = Convert.ToInt32(sSecond);
                    if (iHour > 23)
                        iHour = 23;
                    if (iMinute > 59)
                        iMinute = 59;
                    if (iSecond > 59)
                        iSecond = 59;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetIntTimes()");
            }
        }
        /// <summary>
        /// Builds a BGRA byte array from planar Y, U and V buffers. Each U and V byte covers two
        /// horizontally adjacent pixels. The output has iWidth*iBpp*iHeight bytes while four bytes
        /// are written per pixel, so iBpp is expected to be 4. For example, width 720 gives 360
        /// loop steps per row, each writing 8 bytes, which fills a 2880-byte row. On any failure,
        /// such as input buffers shorter than the image, it logs, shows a message box and returns
        /// null.
        /// </summary>
        public byte[] ConvertYUV_BGRA(byte[] bytY, byte[] bytU, byte[] bytV, int iWidth, int iHeight, int iBpp)
        {
            byte[] bytBGRA = null;
            float r = 0.0f;
            float g = 0.0f;
            float b = 0.0f;
            float[] ffY = null;
            float[] ffU_B = null;
            float[] ffU_G = null;
            float[] ffV_R = null;
            float[] ffV_G = null;
            int iRowLength = 0;
            int iRowLengthHalved = 0;     
            int iHalvedWidth = 0;
            int iYValueLeft = 0;
            int iYValueRight = 0;
            int iUValue = 0;
            int iVValue = 0;
            int iYPos = 0;
            int iUPos = 0;
            int iVPos = 0;
            int iBGRAPos = 0;
            short iR = 0;
            short iG = 0;
            short iB = 0;
            short iX = 0;
            try
            {
                //Convert the YUV to the RGB color-space
                iRowLength = iWidth * iBpp;
                iRowLengthHalved = iRowLength / 2;
                iHalvedWidth = iWidth / 2;

                // There is one table entry per possible byte value, so every lookup below is a
                // direct index and needs no range check.
                ffY = new float[0x100];
                ffU_B = new float[0x100];
                ffU_G = new float[0x100];
                ffV_R = new float[0x100];
                ffV_G = new float[0x100];
                for (int i = 0; i < 0x100; i++)
                {
                    // Luma below 16 is clamped to 0, and the rest is scaled by 1.1677/255. For
                    // example Y 235 gives 219/255*1.1677, about 1.003, which becomes 255 after
                    // scaling and clamping.
                    r = (float)(i - 16);
                    if(r < 0) { r = 0; }
                    ffY[i] = r / 255f * 1.1677f;
                    // Both chroma temporaries hold the same value, centred on 128. Byte 128
                    // therefore adds nothing to any channel, so Y 235 with U and V at 128 comes
                    // out as white.
                    b = (float)((i - 0x80) / 255f);
                    g = (float)((i - 0x80) / 255f);
                    ffU_B[i] = -0.3931f * b;
                    ffU_G[i] = -0.8164f * g;
                    ffV_R[i] = 2.0248f * b;
                    ffV_G[i] = 1.6025f * g;
                }

                // Create a 32-bit BGRA image
                bytBGRA = new byte[iRowLength * iHeight];

                {
                    // Walk the image two pixels at a time
                    for (int h = 0; h < iHeight; h++)
                    {
                        // Each step reads two Y bytes and one U and one V byte, and writes two
                        // 4-byte pixels. The three read positions advance across rows without
                        // resetting, so the planes are read as continuous buffers.
                        for (int w = 0; w < iHalvedWidth; w++)
                        {
                            // Get the Y/U/V values       
                            iYValueLeft = (int)bytY[iYPos++];
                            iYValueRight = (int)bytY[iYPos++];

                            // Get the U/V values for the current number of pixels
                            iUValue = (int)bytU[iUPos++];
                            iVValue = (int)bytV[iVPos++];

                            // Convert the YUV to the RGB color-space
                            iR = (short)((ffY[iYValueLeft] + ffV_G[iVValue]) * 255);
                            iG = (short)((ffY[iYValueLeft] + ffU_B[iUValue] + ffU_G[iVValue]) * 255);
                            iB = (short)((ffY[iYValueLeft] + ffV_R[iUValue]) * 255);

                            // The short casts truncate toward zero, then each channel is clamped
                            // to 0 to 255 before the byte store.
                            if (iR > 255) iR = 255; else if (iR < 0) iR = 0;
                            if (iG > 255) iG = 255; else if (iG < 0) iG = 0;
                            if (iB > 255) iB = 255; else if (iB < 0) iB = 0;
                            // These two exact colours are snapped to pure black and pure white.
                            if (iR == 1 && iG == 0 && iB == 2)
                            {
                               iB = iR = iG = 0;
                            }
                            else if (iR == 254 && iG == 249 && iB == 251)
                            {
                               iB = iR = iG = 255;
                            }
                            // When the low bits of both U and V are set, ConvertBGRA_YUV marked
                            // the pair as transparent. Both pixels then become black with alpha 0;
                            // otherwise alpha is 255.
                            if((iUValue & 1) > 0 && (iVValue & 1) > 0)
                            {
                               iX = iB = iR = iG = 0;  // Keyer
                            }
                            else
                            {
                              iX = 255;
                            }

                            // Add to the temporary buffer
                            bytBGRA[iBGRAPos++] = (byte)iB;
                            bytBGRA[iBGRAPos++] = (byte)iG;
                            bytBGRA[iBGRAPos++] = (byte)iR;
                            bytBGRA[iBGRAPos++] = (byte)iX;

                            // Convert the YUV to the RGB color-space
                            iR = (short)((ffY[iYValueRight] + ffV_G[iVValue]) * 255);
                            iG = (short)((ffY[iYValueRight] + ffU_B[iUValue] + ffU_G[iVValue]) * 255);
                            iB = (short)((ffY[iYValueRight] + ffV_R[iUValue]) * 255);
                            if (iR > 255) iR = 255; else if (iR < 0) iR = 0;
                            if (iG > 255) iG = 255; else if (iG < 0) iG = 0;
                            if (iB > 255) iB = 255; else if (iB < 0) iB = 0;
                            if (iR == 1 && iG == 0 && iB == 2)
                            {
                              iB = iR = iG = 0;
                            }
                            else if (iR == 254 && iG == 249 && iB == 251)
                            {
                              iB = iR = iG = 255;
                            }
                            if((iUValue & 1) > 0 && (iVValue & 1) > 0)
                            {
                               iX = iB = iR = iG = 0;  // Keyer
                            }
                            else
                            {
                              iX = 255;
                            }

                            // Add to the temporary buffer
                            bytBGRA[iBGRAPos++] = (byte)iB;
                            bytBGRA[iBGRAPos++] = (byte)iG;
                            bytBGRA[iBGRAPos++] = (byte)iR;
                            bytBGRA[iBGRAPos++] = (byte)iX;


                        }
                    }
                }
                // The caller receives a copy. The finally block runs after the return value has
                // been produced and only clears local references, so the returned array and the
                // caller's input arrays are not affected.
                return ((byte[])bytBGRA.Clone());
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::ConvertYUV_BGRA()");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  ConvertYUV_BGRA() Error");
                return null;
            }
            finally
            {
                bytY = null;
                bytU = null;
                bytV = null;
                bytBGRA = null;
                ffY = null;
                ffU_B = null;
                ffU_G = null;
                ffV_R = null;
                ffV_G = null;
            }
        }
        /// <summary>
        /// Swaps byte 0 and byte 2 of every 4-byte group in place, converting BGRA to RGBA and
        /// back. Trailing bytes that do not make a full group are left alone. A null array is
        /// logged and reported in a message box.
        /// </summary>
        public void SwapBGRA_RB(ref byte[] bytBGRA)
        {
            byte bTemp = 0;
            int iPixels = 0;
            int iPos = 0;
            try
            {
                iPixels = bytBGRA.Length / 4;
                for (int i = 0; i < iPixels; i++)
                {
                    iPos = i * 4;
                    bTemp = bytBGRA[iPos + 2];
                    bytBGRA[iPos + 2] = bytBGRA[iPos + 0];
                    bytBGRA[iPos + 0] = bTemp;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::SwapBGRA_RB()");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  SwapBGRA_RB() Error");
            }
        }
        /// <summary>
        /// Passes an empty context, so the log line is written without the middle " - context"
        /// part.
        /// </summary>
        public static void CaptureException(Exception ex)
        {
            Utilities.CaptureException(ex, "");
        }
        /// <summary>
        /// Appends "timestamp - context - message" to a per-day log file. It returns silently when
        /// the folder cannot be created, when the day's file has already grown past the cap, or
        /// when anything else fails. Callers can therefore call it from any catch block without
        /// risking a second exception.
        /// </summary>
        public static void CaptureException(Exception ex, String sSecondString)
        {
            FileInfo theFile = null;
            StreamWriter writer = null;
            // The lock covers the whole try/catch/finally statement that follows, so two threads
            // cannot open or write the daily file at the same time.
            lock (captureExceptionLock)
                try
                {
                    // Log File location can NEVER be in a program folder when running in OS (vista & windows 7) because of restrictions
                    // Log File location can NEVER be on the user desktop because user may NOT have read/write permission to the log file
                    // All users have read/write permission in the following folder. i.e. %LOCALAPPDATA%   <user>\AppData\Local
                    // We will use the following folder:==>>   %LOCALAPPDATA%\QuaveZaAuthor\Log
                    string sLogFolder = Utilities.GetAuthorLogFolder();
                    // GetAuthorLogFolder returns "" when it fails, and this check turns that into
                    // silently skipping the log.
                    if (sLogFolder.Length > 0)
                    {
                        // The D04 and D02 formats zero-pad year, month and day, so each day gets
                        // its own fixed-width file name and the names sort by date.
                        string sLogFileName = "\\AuthorLog_" + DateTime.Now.Year.ToString("D04") + DateTime.Now.Month.ToString("D02") + DateTime.Now.Day.ToString("D02") + ".txt";
                        string sLogFilePath = sLogFolder + sLogFileName;

                        theFile = new FileInfo(sLogFilePath);
                        // The size cap applies to each day's file, so logging starts again in the
                        // next day's file.
                        if (theFile.Exists && theFile.Length > 50000000) // 50 Megs
                        {
                            // So if the file is greater than 50 meg, don't log it.
                            return;
                        }
                        else
                        {
                            // If the file is not greater than 50 megs, log it.
                            writer = new StreamWriter(theFile.FullName, true);
                            if (sSecondString.Length > 0)
                            {
                                writer.WriteLine(DateTime.Now.ToString() + " - " + sSecondString + " - " + ex.Message);
                            }
                            else
                            {
                                writer.WriteLine(DateTime.Now.ToString() + " - " + ex.Message);
                            }
                            writer.Flush();
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    // This runs both after a normal write and after an exception, so the file
                    // handle is released before the lock is freed.
                    if (writer != null)
                    {
                        writer.Close();
                        writer.Dispose();
                        writer = null;
                    }
                }
        }
        /// <summary>
        /// Appends a timestamped line to _debug.txt in the application's startup folder, with the
        /// same size cap as CaptureException but without the lock. If the file cannot be written,
        /// the error goes to CaptureException and a topmost message box.
        /// </summary>
        public static void WriteDiagnotics(String sMessage)
        {
            FileInfo theFile = null;
            StreamWriter writer = null;
            try
            {
                theFile = new FileInfo(Application.StartupPath + Path.DirectorySeparatorChar + "_debug.txt");
                if (theFile.Exists && theFile.Length > 50000000) // 50 Megs
                {
                    // So if the file is greater than 50 meg, don't log it.
                    return;
                }
                else
                {
                    // If the file is not greater than 50 megs, log it.
                    writer = new StreamWriter(theFile.FullName, true);
                    writer.WriteLine(DateTime.Now.ToString() + " - " + sMessage);
                    writer.Flush();
                }
                return;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::WriteDiagnotics()");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  WriteDiagnotics() Error");
                return;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                    writer = null;
                }
            }
        }
        /// <summary>
        /// Clamps a value to [dMinimum, dMaximum]: Bind(15, 0, 10) gives 10. The minimum is tested
        /// first, so with reversed bounds Bind(5, 10, 0) gives 10. A NaN source fails both
        /// comparisons and is returned as NaN.
        /// </summary>
        public static double Bind(double dSource, double dMinimum, double dMaximum)
        {
            try
            {
                if (dSource < dMinimum) { return dMinimum; }
                else if (dSource > dMaximum) { return dMaximum; }
                else { return dSource; }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::Bind()");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  Bind() Error");
                return dSource;
            }
        }
        /// <summary>
        /// Float version of the same clamp. The minimum is checked first, and NaN passes through
        /// unchanged.
        /// </summary>
        public static float Bind(float fSource, float fMinimum, float fMaximum)
        {
            try
            {
                if (fSource < fMinimum) { return fMinimum; }
                else if (fSource > fMaximum) { return fMaximum; }
                else { return fSource; }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::Bind()-2");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  Bind()-2 Error");
                return fSource;
            }
        }
        /// <summary>
        /// Integer version: Bind(-3, 0, 255) gives 0 and Bind(300, 0, 255) gives 255.
        /// </summary>
        public static int Bind(int iSource, int iMinimum, int iMaximum)
        {
            try
            {
                if (iSource < iMinimum) { return iMinimum; }
                else if (iSource > iMaximum) { return iMaximum; }
                else { return iSource; }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::Bind()-3");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  Bind()-3 Error");
                return iSource;
            }
        }
        /// <summary>
        /// Unsigned version; the comparisons are the same as in the signed versions.
        /// </summary>
        public static uint Bind(uint uiSource, uint uiMinimum, uint uiMaximum)
        {
            try
            {
                if (uiSource < uiMinimum) { return uiMinimum; }
                else if (uiSource > uiMaximum) { return uiMaximum; }
                else { return uiSource; }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::Bind()-4");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  Bind()-4 Error");
                return uiSource;
            }
        }
        /// <summary>
        /// Long version of the clamp.
        /// </summary>
        public static long Bind(long lSource, long lMinimum, long lMaximum)
        {
            try
            {
                if (lSource < lMinimum) { return lMinimum; }
                else if (lSource > lMaximum) { return lMaximum; }
                else { return lSource; }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::Bind()-5");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  Bind()-5 Error");
                return lSource;
            }
        }
        /// <summary>
        /// Unsigned long version of the clamp.
        /// </summary>
        public static ulong Bind(ulong ulSource, ulong ulMinimum, ulong ulMaximum)
        {
            try
            {
                if (ulSource < ulMinimum) { return ulMinimum; }
                else if (ulSource > ulMaximum) { return ulMaximum; }
                else { return ulSource; }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::Bind()-6");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  Bind()-6 Error");
                return ulSource;
            }
        }
        /// <summary>
        /// Short version of the clamp; the parameter names are prefixed with s here, not with a
        /// string type.
        /// </summary>
        public static short Bind(short sSource, short sMinimum, short sMaximum)
        {
            try
            {
                if (sSource < sMinimum) { return sMinimum; }
                else if (sSource > sMaximum) { return sMaximum; }
                else { return sSource; }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::Bind()-7");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  Bind()-7 Error");
                return sSource;
            }
        }
        /// <summary>
        /// Unsigned short version of the clamp.
        /// </summary>
        public static ushort Bind(ushort usSource, ushort usMinimum, ushort usMaximum)
        {
            try
            {
                if (usSource < usMinimum) { return usMinimum; }
                else if (usSource > usMaximum) { return usMaximum; }
                else { return usSource; }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::Bind()-8");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  Bind()-8 Error");
                return usSource;
            }
        }
        /// <summary>
        /// Fits source inside destination while keeping the source's aspect ratio. It shrinks when
        /// the source is too big and keeps the source size when it already fits. For 1920x1080 into
        /// 640x480 the ratios are 3 and 2.25, so the width becomes 640 and the height 640*1080/1920
        /// = 360. For 320x100 into 640x480 the result stays 320x100. An exception yields
        /// Size.Empty.
        /// </summary>
        public static Size Constrain(Size source, Size destination)
        {
            Size result = Size.Empty;
            try
            {
                // Calculate the aspect ratio that needs to constrain the source size to fit in the destination size
                float rSource = ((float)source.Width) / ((float)destination.Width);
                // Despite the names, rSource is the width ratio and rDestination is the height
                // ratio of source to destination; whichever is larger decides the limiting side.
                float rDestination = ((float)source.Height) / ((float)destination.Height);

                // Constrain the source to the destination
                if (rSource > rDestination)
                {
                    if (rSource > 1) { result.Width = destination.Width; }
                    else { result.Width = source.Width; }
                    // The other side is derived by integer arithmetic, so fractional results are
                    // truncated; 1000x333 limited to width 640 gives height 213.
                    result.Height = (result.Width * source.Height) / source.Width;
                }
                else if (rSource < rDestination)
                {
                    if (rDestination > 1) { result.Height = destination.Height; }
                    else { result.Height = source.Height; }
                    result.Width = (result.Height * source.Width) / source.Height;
                }
                else
                {
                    // When the two ratios are equal the destination size is used as it is, so
                    // 320x240 into 640x480 is enlarged to 640x480.
                    result.Width = destination.Width;
                    result.Height = destination.Height;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::Constrain()");
            }
            return result;
        }
        /// <summary>
        /// Returns a rectangle of the source's size centred in destination. With source 100x50 and
        /// destination (10, 20, 300, 200), X = 10 + 200/2 = 110 and Y = 20 + 150/2 = 95. A source
        /// larger than the destination gets negative offsets, and integer division drops half
        /// pixels.
        /// </summary>
        public static Rectangle Center(Rectangle source, Rectangle destination)
        {
            Rectangle result = Rectangle.Empty;
            try
            {
                result.Width = source.Width;
                result.Height = source.Height;
                result.X = destination.X + ((destination.Width - source.Width) / 2);
                result.Y = destination.Y + ((destination.Height - source.Height) / 2);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::Center()");
            }
            return result;
        }
        /// <summary>
        /// Runs method on the control's UI thread. Control.Invoke blocks the caller until the
        /// delegate has finished; when no marshalling is needed, the method runs directly on the
        /// current thread.
        /// </summary>
        public static void Control_Invoke(Control control, MethodInvoker method)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(method);
                return;
            }
            method();
        }
        /// <summary>
        /// Reorders bytes inside each word of bytOrder.Length bytes: output byte k of a word is
        /// input byte bytOrder[k] of that same word. With order {2, 1, 0, 3}, BGRA becomes RGBA,
        /// the same as SwapBGRA_RB. If the data length is not a multiple of the word length, the
        /// last partial word throws; words already processed stay reordered, and the error is
        /// logged and shown.
        /// </summary>
        public void ChannelReorder(ref byte[] bytData, byte[] bytOrder)
        {
            try
            {
                for (int iPos = 0; iPos < bytData.Length; iPos += bytOrder.Length)
                {
                    // Create a temporary location for the current word and store the word
                    byte[] bytTemp = new byte[bytOrder.Length];
                    // The word is copied out first because writing in place would overwrite bytes
                    // that later positions in the same word still need to read.
                    for (int iWordPos = 0; iWordPos < bytTemp.Length; iWordPos++)
                    {
                        bytTemp[iWordPos] = bytData[iPos + bytOrder[iWordPos]];
                    }

                    // Copy the re-ordered word back to the RGBA texture
                    for (int iWordPos = 0; iWordPos < bytTemp.Length; iWordPos++)
                    {
                        bytData[iPos + iWordPos] = bytTemp[iWordPos];
                    }

                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::ChannelReorder()");
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  ChannelReorder() Error");
            }
        }
        /// <summary>
        /// Returns a new Bitmap scaled to size. The source image is left unchanged, and the caller
        /// owns and must dispose the result.
        /// </summary>
        public static Image resizeImage(Image imgToResize, Size size)
        {
            return (Image)(new Bitmap(imgToResize, size));
        }
        /// <summary>
        /// Fills the two lists from IPAddresses.txt and IPNames.txt in a configuration folder under
        /// LocalApplicationData, and returns the paths through the ref strings. The result is 1
        /// when the folder or the address file was missing and 0 otherwise. Blank address lines are
        /// skipped but every name line is kept, so the two lists can differ in length.
        /// </summary>
        public int LoadIPAddresses(ref List<string> sBridarixTVIPs, ref List<string> sBridarixTVIPNames, ref String sIPAddressFilePath, ref String sIPNamesFilePath)
        {
            int result = 0;
            try
            {
                // Create App Config Folder In Local Data
                string sAppFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                sAppFolder += "\\QuaveZaConfig";
                if (!Directory.Exists(sAppFolder))
                {
                    result = 1;
                    Directory.CreateDirectory(sAppFolder);
                }

                sIPAddressFilePath = sAppFolder + "\\IPAddresses.txt";
                if (!File.Exists(sIPAddressFilePath))
                {
                    result = 1;
                }

                // Both lists are cleared before reading, so repeated calls do not add duplicates.
                // A failure partway through leaves whatever had been read by then.
                sBridarixTVIPs.Clear();
                sBridarixTVIPNames.Clear();
                if (File.Exists(sIPAddressFilePath))
                {
                    using (StreamReader sr = File.OpenText(sIPAddressFilePath))
                    {
                        string s = String.Empty;

                        // Read every non-empty line
                        while ((s = sr.ReadLine()) != null)
                        {
                            if (s.Trim().Length > 0)
                            {
                                // The line is added exactly as read; trimming is used only to
                                // decide whether it is blank.
                                sBridarixTVIPs.Add(s);
                            }
                        }
                        sr.Close();
                    }

                    // The names path is set only when the address file exists. If the names file
                    // itself is missing, OpenText throws, and the address list stays filled while
                    // the names list stays empty.
                    sIPNamesFilePath = sAppFolder + "\\IPNames.txt";
                    using (StreamReader sr = File.OpenText(sIPNamesFilePath))
                    {
                        string s = String.Empty;

                        // Read every line
                        while ((s = sr.ReadLine()) != null)
                        {
                            sBridarixTVIPNames.Add(s);
                        }
                        sr.Close();
                    }
                }
                else
                {
                    // With no address file, each list gets a single one-space entry, and the names
                    // path is left as the caller passed it.
                    sBridarixTVIPs.Add(" ");
                    sBridarixTVIPNames.Add(" ");
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::LoadIPAddresses()");
                Console.WriteLine("The file could not be read:");
                Console.WriteLine(ex.Message);
                // Besides logging, the error goes to the console and to a topmost message box, and
                // the result code keeps the value it had reached.
                MessageBox.Show(new Form() { TopMost = true }, ex.Message, "Utilities  LoadIPAddresses() Error");
            }

            return result;
        }
        /// <summary>
        /// Writes both lists, one entry per line in list order, to the same two files that
        /// LoadIPAddresses reads. It creates the folder if needed and overwrites any earlier
        /// contents.
        /// </summary>
        public void SaveIPAddresses(ref List<string> sBridarixTVIPs, ref List<string> sBridarixTVIPNames)
        {
            try
            {
                string sAppFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                sAppFolder += "\\QuaveZaConfig";
                if (!Directory.Exists(sAppFolder))
                {
                    Directory.CreateDirectory(sAppFolder);
                }
                string sIPAddressFilePath = sAppFolder + "\\IPAddresses.txt";
                string sIPNamesFilePath = sAppFolder + "\\IPNames.txt";
                // StreamWriter opened with only a path truncates an existing file, so entries
                // removed from the lists are also removed from disk.
                StreamWriter sw = new StreamWriter(sIPAddressFilePath);
                StreamWriter snw = new StreamWriter(sIPNamesFilePath);
                foreach (String s in sBridarixTVIPs)
                {
                    sw.WriteLine(s);
                }
                foreach (String sn in sBridarixTVIPNames)
                {
                    snw.WriteLine(sn);
                }
                sw.Flush();
                sw.Close();
                snw.Flush();
                snw.Close();
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::SaveIPAddresses()");
            }
        }
        /// <summary>
        /// Asks a Yes/No question above other windows; false is returned only when the user answers
        /// No. If showing the box throws, the exception is logged and true is returned.
        /// </summary>
        public bool VerifyDelete(String sFileName)
        {
            try
            {
                String sMessage = "Are you sure that you would like to delete the file?   " + sFileName;
                DialogResult theResult = MessageBox.Show(new Form() { TopMost = true }, sMessage, "File Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (theResult == DialogResult.No)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::VerifyDelete()");
            }
            return true;
        }
        /// <summary>
        /// Shows the Form_YesToAll dialog modally with the file name and iFileCount. Its Result is
        /// returned only when the dialog closes with OK; any other close, or an exception, returns
        /// 0.
        /// </summary>
        public int VerifyDeleteAll(String sFileName, int iFileCount)
        {
            int result = 0;
            try
            {
                String sMessage = "Are you sure that you would like to delete the file?   ";
                String sScene = sFileName;
                using (Form_YesToAll editTitle = new Form_YesToAll(sMessage, sScene, "File Delete", iFileCount))
                {
                    DialogResult theResult = editTitle.ShowDialog();
                    if (theResult == DialogResult.OK)
                    {
                        result = editTitle.Result;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::VerifyDeleteAll()");
            }
            return result;
        }
        /// <summary>
        /// Pings sIP up to iRetryCount times with a 32-byte ASCII payload and DontFragment set. It
        /// returns true on the first success and false otherwise, and shows the wait cursor while
        /// it blocks. With retry 3 and timeout 2, each Send waits up to 2000 ms, so the call can
        /// block for about 6 seconds.
        /// </summary>
        public bool pingQuaveZa(String sIP, int iRetryCount, int iTimeoutSeconds)
        {
            System.Windows.Forms.Cursor cr = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            bool bResult = false;
            System.Net.NetworkInformation.Ping thePing = new System.Net.NetworkInformation.Ping();
            System.Net.NetworkInformation.PingOptions theOptions = new System.Net.NetworkInformation.PingOptions();
            theOptions.DontFragment = true;
            string theData = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            byte[] theBuffer = System.Text.Encoding.ASCII.GetBytes(theData);
            // Ping.Send takes its timeout in milliseconds, so the seconds argument is multiplied
            // by 1000.
            int iTimeout = iTimeoutSeconds * 1000;
            try
            {
                int iAttempts = iRetryCount;
                if (sIP != null && sIP.Length > 0)
                {
                    // IPAddress.Parse throws FormatException for text that is not an address; the
                    // catch below logs it and the method returns false.
                    System.Net.IPAddress address = System.Net.IPAddress.Parse(sIP);
                    // The post-decrement makes iAttempts reach 0 exactly on the last try, which is
                    // the only time the failure is logged. An iRetryCount of 0 or less sends
                    // nothing and returns false without logging.
                    while (iAttempts-- > 0)
                    {
                        System.Net.NetworkInformation.PingReply theReply = thePing.Send(address, iTimeout, theBuffer, theOptions);
                        if (theReply.Status == System.Net.NetworkInformation.IPStatus.Success)
                        {
                            bResult = true;
                            break;
                        }
                        else
                        {
                            if (iAttempts == 0)
                            {
                                Exception ex = new Exception(string.Format("Ping Failed: {0}", address.ToString()));
                                Utilities.CaptureException(ex, "Utilities::pingQuaveZa()");
                            }
                        }
                    }
                }
                else
                {
                    // A null or empty address is logged as an exception and the method returns
                    // false without sending anything.
                    Exception ex = new Exception(String.Format("Device IP Needs to be Selected."));
                    Utilities.CaptureException(ex, "Utilites::pingQuaveZa()");
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::pingQuaveZa()");
            }

            // The cursor is restored after the try, and the catch swallows errors, so the wait
            // cursor is cleared on every path except an exception thrown inside the catch.
            System.Windows.Forms.Cursor.Current = cr;

            return bResult;
        }

        /// <summary>
        /// Reads the setting from QuaveZaTools_Settings.xml when that file exists. Otherwise it falls
        /// back to the machine registry. The return is true only when the XML element was found; a
        /// value read from the registry still returns false.
        /// </summary>
        public bool GetQuaveZaTools_Setting(String sSetting, out String sValue)
        {
            bool bResult = false;
            sValue = "";
            try
            {
                // The settings folder is created even when only reading, so the File.Exists test
                // below runs against an existing directory.
                string appAppDataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                appAppDataFolder += "\\QuaveZaTools";
                if (!Directory.Exists(appAppDataFolder))
                {
                    Directory.CreateDirectory(appAppDataFolder);
                }
                string file = appAppDataFolder + "\\QuaveZaTools_Settings.xml";
                if (!File.Exists(file))
                {
                    // Each known setting name is mapped to a subkey of this machine-wide key. A
                    // name that is not listed leaves sTab empty, so the lookup goes to a path
                    // ending in a backslash.
                    string sDirectorySpec = "SOFTWARE\\Renlerix\\QuaveZa Tools";
                    string sTab = "";
                    if ((sSetting == "ADPageHigh") || (sSetting == "ADPageLow"))
                    {
                        sTab = "Transfer";
                    }
                    else if ((sSetting == "Edge") ||
                              (sSetting == "Scaling") ||
                              (sSetting == "EncodingFormat"))
                    {
                        sTab = "Font";
                    }
                    else if (sSetting == "CurrentProject")
                    {
                        sTab = "Current";
                    }
                    else if ((sSetting == "SubDomain") || (sSetting == "UserName"))
                    {
                        sTab = "DotNet";
                    }
                    else if ((sSetting == "FlipBookProgram") || (sSetting == "LogoProgram") || (sSetting == "PageProgram"))
                    {
                        sTab = "Recent";
                    }
                    else if(sSetting == "Conversion")
                    {
                        sTab = "Video";
                    }

                    sDirectorySpec = sDirectorySpec + "\\" + sTab;
                    // OpenSubKey returns null when the key is missing. The GetValue call then
                    // throws, and the catch logs it with sValue still "".
                    RegistryKey rk = Registry.LocalMachine.OpenSubKey(sDirectorySpec);
                    String sDefault = "";
                    // The default "" is returned when the key exists but has no value with that
                    // name.
                    sValue = rk.GetValue(sSetting, sDefault).ToString();


                }
                else
                {
                    XmlDocument theDoc = new XmlDocument();
                    theDoc.Load(file);
                    // The XPath "//settings/" plus the name selects the first element with that
                    // name directly under any settings element, and its text is trimmed. A missing
                    // element leaves sValue "" and the result false.
                    string sPath = "//settings/" + sSetting;
                    // Select the element with the specified path.
                    XmlNode chyxNode = theDoc.SelectSingleNode(sPath);
                    if (chyxNode != null)
                    {
                        sValue = chyxNode.InnerText.Trim();
                        bResult = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetQuaveZaTools_Setting()");
                Console.WriteLine("The file could not be read:");
                Console.WriteLine(ex.Message);
            }
            return bResult;
        }
        /// <summary>
        /// True only when the reader's position has reached the stream's length. The stream must
        /// support Length, which non-seekable streams do not.
        /// </summary>
        public bool EOF(BinaryReader inFile)
        {
            if (inFile.BaseStream.Position != inFile.BaseStream.Length) { return false; }
            else { return true; }
        }
        /// <summary>
        /// Inverse of ConvertYUV_BGRA. It produces one Y byte per pixel, and one U and one V byte
        /// per horizontal pixel pair, returned as object[] { Y, U, V }. Each pixel's colour is
        /// first smoothed with its neighbours using quarter-half-quarter weights, then converted
        /// with integer lookup tables. Transparency (alpha 0) is stored in the low bit of U and V.
        /// Any exception, such as a buffer shorter than iWidth*iHeight*4 bytes, returns null.
        /// </summary>
        public object[] ConvertBGRA_YUV(byte[] bytBGRA, int iWidth, int iHeight, int iBpp)
        {
            try
            {
                bool bBlackFound = false;
                bool bWhiteFound = false;
                int iRowLength = iWidth * iHeight;
                int iRowLengthHalved = iWidth * iHeight / 2;
                byte[] bytY = new byte[iRowLength];
                byte[] bytU = new byte[iRowLengthHalved];
                byte[] bytV = new byte[iRowLengthHalved];
                int iYPos = 0;
                int iUPos = 0;
                int iVPos = 0;
                int[] iHalf = new int[0x100];
                int[] iQuarter = new int[0x100];
                int[] iY_G = new int[0x100];
                int[] iY_B = new int[0x100];
                int[] iY_R = new int[0x100];
                int[] iU_B = new int[0x100];
                int[] iV_R = new int[0x100];
                int[] iU_R = new int[0x100];
                int[] iU_G = new int[0x100];
                int[] iV_G = new int[0x100];
                int[] iV_B = new int[0x100];

                // Initialize the conversions
                for (int i = 0; i < 0x100; i++)
                {
                    // The (int) casts truncate toward zero, so negative products round up. For
                    // example 255*-0.2899 = -73.9 is stored as -73.
                    iHalf[i] = (int)(i * 0.5f);
                    iQuarter[i] = (int)(i * 0.25f);
                    iY_G[i] = (int)(i * 0.5027f);
                    iY_B[i] = (int)(i * 0.0976f);
                    iY_R[i] = (int)(i * 0.2561f);
                    iU_B[i] = (int)(i * 0.4376f);
                    iV_R[i] = (int)(i * 0.4376f);
                    iU_R[i] = (int)(i * -0.1477f);
                    iU_G[i] = (int)(i * -0.2899f);
                    iV_G[i] = (int)(i * -0.3633f);
                    iV_B[i] = (int)(i * -0.0711f);
                }

                // Convert the pixels of the image
                int iPos = 0;
                {
                    // Four bytes are consumed per pixel and the row loop steps two pixels at a
                    // time, so each row advances iPos by iWidth*4.
                    for (int h = 0; h < iHeight; h++)
                    {
                        // Previous pixel
                        int iP1b = bytBGRA[iPos + 0];
                        int iP1g = bytBGRA[iPos + 1];
                        int iP1r = bytBGRA[iPos + 2];
                        int iP1a = bytBGRA[iPos + 3];
                        // Next pixel
                        int iW2b = bytBGRA[iPos + 0];
                        int iW2g = bytBGRA[iPos + 1];
                        int iW2r = bytBGRA[iPos + 2];
                        int iW2a = bytBGRA[iPos + 3];
                        for (int w = 0; w < iWidth; w += 2)
                        {
                            // Current pixel
                            int iW1b = iW2b;
                            int iW1g = iW2g;
                            int iW1r = iW2r;
                            int iW1a = iW2a;
                            // The alpha test must happen before alpha is overwritten with 255 on
                            // the next line. Only the alpha of this first pixel of the pair
                            // decides the key for the whole pair.
                            bool bAlphaFound = (iW1a == 0);
                            iW1a = 255;

                            bWhiteFound = (iW1r == 255) && (iW1g == 255) && (iW1b == 255);
                            bBlackFound = (iW1r == 0) && (iW1g == 0) && (iW1b == 0);

                            // Get the color values for the next pixel
                            iW2b = bytBGRA[iPos++];
                            iW2g = bytBGRA[iPos++];
                            iW2r = bytBGRA[iPos++];
                            iW2a = bytBGRA[iPos++];

                            // Smooth each channel with its neighbours
                            int iFb = iHalf[iW1b] + iQuarter[iP1b] + iQuarter[iW2b];
                            int iFg = iHalf[iW1g] + iQuarter[iP1g] + iQuarter[iW2g];
                            int iFr = iHalf[iW1r] + iQuarter[iP1r] + iQuarter[iW2r];

                            // Store the previous pixel
                            iP1b = iW1b;
                            iP1g = iW1g;
                            iP1r = iW1r;
                            iP1a = iW1a;

                            // Convert to YUV-color space from RGB-colorspace
                            int iY1 = (byte)(iY_G[iFg] + iY_B[iFb] + iY_R[iFr] + 16);
                            // U and V are centred on 128 and computed from the first pixel of the
                            // pair only. For white, U = 111 - 73 - 37 + 128 = 129 and V = 111 - 92
                            // - 18 + 128 = 129.
                            int iU1 = (byte)(iU_G[iFg] + iU_B[iFb] + iU_R[iFr] + 128);
                            int iV1 = (byte)(iV_G[iFg] + iV_B[iFb] + iV_R[iFr] + 128);

                            // The lowest bit of U and V carries the key
                            if (bAlphaFound == true)
                            {
                                // Setting the low bit marks the pair as transparent; clearing it
                                // marks it opaque, so white's 129 is stored as 128.
                                // ConvertYUV_BGRA keys a pair out only when both U and V have the
                                // bit set.
                                bytU[iUPos++] = (byte)((byte)iU1 | 1);
                            }
                            else
                            {
                                bytU[iUPos++] = (byte)((byte)iU1 & 254);
                            }

                            bytY[iYPos++] = (byte)iY1;

                            // Second pixel
                            iW1b = iW2b;
                            iW1g = iW2g;
                            iW1r = iW2r;
                            iW1a = iW2a;

                            // V gets the same key bit as U, so the two always agree for a pair.
                            if (bAlphaFound == true)
                            {
                                bytV[iVPos++] = (byte)((byte)iV1 | 1);
                            }
                            else
                            {
                                bytV[iVPos++] = (byte)((byte)iV1 & 254);
                            }

                            // Get the color values for the next pixel
                            iW2b = bytBGRA[iPos++];
                            iW2g = bytBGRA[iPos++];
                            iW2r = bytBGRA[iPos++];
                            iW2a = bytBGRA[iPos++];

                            // The second pixel is smoothed the same way, but only its luma is
                            // kept; it shares the pair's U and V.
                            iFb = iHalf[iW1b] + iQuarter[iP1b] + iQuarter[iW2b];
                            iFg = iHalf[iW1g] + iQuarter[iP1g] + iQuarter[iW2g];
                            iFr = iHalf[iW1r] + iQuarter[iP1r] + iQuarter[iW2r];

                            iP1b = iW1b;
                            iP1g = iW1g;
                            iP1r = iW1r;
                            iP1a = iW1a;

                            // Convert to YUV-color space from RGB-colorspace
                            iY1 = (byte)(iY_G[iFg] + iY_B[iFb] + iY_R[iFr] + 16);

                            // Add to the buffer
                            bytY[iYPos++] = (byte)iY1;
                        }
                    }
                }

                // Done.
                return new object[] { bytY, bytU, bytV };
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::ConvertBGRA_YUV()");
            }
            return null;
        }
        /// <summary>
        /// Returns the part of the name before its first digit: "scene012.ad" gives "scene". A name
        /// with no digits, or one that starts with a digit, gives "".
        /// </summary>
        public string ExtractBaseName(String sSrcFileName)
        {
            string sBaseName = "";
            try
            {
                int iIndex = sSrcFileName.IndexOfAny("0123456789".ToCharArray());
                if (iIndex >= 0)
                {
                    sBaseName = sSrcFileName.Substring(0, iIndex);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::ExtractBaseName()");
            }
            return sBaseName;
        }
        /// <summary>
        /// Returns everything from the first digit to the end, extension included: "scene012.ad"
        /// gives "012.ad". A name with no digits, or a null name (which is logged), gives "".
        /// </summary>
        public string ExtractFileID(String sSrcFileName)
        {
            string sFileID = "";
            try
            {
                int iIndex = sSrcFileName.IndexOfAny("0123456789".ToCharArray());
                if (iIndex >= 0)
                {
                    sFileID = sSrcFileName.Substring(iIndex);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::ExtractFileID()");
            }
            return sFileID;
        }
        /// <summary>
        /// Detects day-first cultures by formatting a probe date whose day of month is 20 and whose
        /// month and year do not begin with those digits. If the culture's default DateTime text
        /// starts with "20", DDMMYY is set. It is never set back to false here, so it should run
        /// before any date helper.
        /// </summary>
        public void LoadDateFormat()
        {
            try
            {
                DateTimePicker datePicker = new DateTimePicker();
                datePicker.Value = new DateTime(1985, 6, 20);
                string testDate = datePicker.Value.ToString();
                if (testDate.Substring(0, 2) == "20")
                {
                    this.DDMMYY = true;
                }

            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::LoadDateFormat()");
            }
        }
        /// <summary>
        /// Same flow as VerifyDeleteAll, with item wording and an "Item Delete" title. It returns
        /// the dialog's Result only on OK and 0 otherwise.
        /// </summary>
        public int VerifyDeleteAll_Items(String sFileName, int iFileCount)
        {
            int result = 0;
            try
            {
                String sMessage = "Are you sure that you would like to delete this?   ";
                String sScene = sFileName;
                using (Form_YesToAll editTitle = new Form_YesToAll(sMessage, sScene, "Item Delete", iFileCount))
                {
                    DialogResult theResult = editTitle.ShowDialog();
                    if (theResult == DialogResult.OK)
                    {
                        result = editTitle.Result;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::VerifyDeleteAll_Items()");
            }
            return result;
        }
        /// <summary>
        /// Returns the file name without its last extension: a path ending in "b.tar.gz" gives
        /// "b.tar". An invalid path is logged and gives "".
        /// </summary>
        public static string GetBaseFileName(string file)
        {
            try
            {
                var fip = new FileInfo(file);
                return fip.Name.Substring(0, fip.Name.Length - fip.Extension.Length);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetBaseFileName()");
                return string.Empty;
            }
        }

        /// <summary>
        /// Scans from the end for the last character outside '0' to '9': "abc123" gives 2. An
        /// all-digit, empty or null string gives -1.
        /// </summary>
        public static int LastIndexofNonNumeric(string strText)
        {
            try
            {
                if (strText == null) { return -1; }
                char[] rgc = strText.ToCharArray();
                for (int i = rgc.Length - 1; i >= 0; i--)
                {
                    if (rgc[i] < '0' || rgc[i] > '9') { return i; }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::LastIndexofNonNumeric()");
            }
            return -1;
        }
        /// <summary>
        /// Static form of SwapBGRA_RB. It does the same in-place byte 0 and byte 2 swap per 4-byte
        /// group, but only logs errors and shows no message box.
        /// </summary>
        public static void SwapBGRA_RBs(ref byte[] bytBGRA)
        {
            byte bTemp = 0;
            int iPixels = 0;
            int iPos = 0;
            try
            {
                iPixels = bytBGRA.Length / 4;
                for (int i = 0; i < iPixels; i++)
                {
                    iPos = i * 4;
                    bTemp = bytBGRA[iPos + 2];
                    bytBGRA[iPos + 2] = bytBGRA[iPos + 0];
                    bytBGRA[iPos + 0] = bTemp;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::SwapBGRA_RBs()");
            }
        }
        /// <summary>
        /// Static form of ChannelReorder with the same per-word reordering and partial-word
        /// behaviour, but it only logs errors.
        /// </summary>
        internal static void ChannelReorderS(ref byte[] bytData, byte[] bytOrder)
        {
            try
            {
                for (int iPos = 0; iPos < bytData.Length; iPos += bytOrder.Length)
                {
                    // Create a temporary location for the current word and store the word
                    byte[] bytTemp = new byte[bytOrder.Length];
                    for (int iWordPos = 0; iWordPos < bytTemp.Length; iWordPos++)
                    {
                        bytTemp[iWordPos] = bytData[iPos + bytOrder[iWordPos]];
                    }

                    // Copy the re-ordered word back to the RGBA texture
                    for (int iWordPos = 0; iWordPos < bytTemp.Length; iWordPos++)
                    {
                        bytData[iPos + iWordPos] = bytTemp[iWordPos];
                    }

                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::ChannelReorderS()");
            }
        }
        /// <summary>
        /// Returns the path of a status file in the tools folder under LocalApplicationData and
        /// creates that folder if needed. The file itself is not created. A failure gives "".
        /// </summary>
        public string CreateStatusFilePathName(String sStatusFileName)
        {
            string sFileName = "";
            try
            {
                string sFolderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                sFolderPath += "\\QuaveZaTools";
                if (!Directory.Exists(sFolderPath))
                {
                    Directory.CreateDirectory(sFolderPath);
                }
                sFileName = sFolderPath + "\\" + sStatusFileName;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::CreateStatusFilePathName()");
            }
            return sFileName;
        }
        /// <summary>
        /// Returns the tools folder path under LocalApplicationData and creates it if needed. The
        /// path is assigned before CreateDirectory, so the path is still returned when creating the
        /// folder fails.
        /// </summary>
        public string GetAppFolder()
        {
            string sAppFolder = "";
            try
            {
                sAppFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                sAppFolder += "\\QuaveZaTools";
                if (!Directory.Exists(sAppFolder))
                {
                    Directory.CreateDirectory(sAppFolder);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetAppFolder()");
            }
            return sAppFolder;
        }
        /// <summary>
        /// Decides whether a file name passes the list filter. A blank filter accepts everything.
        /// Names with the .ad extension (any case) are tested against the page-number range, and
        /// the filter text is not compared for them. Other names must start with the filter text,
        /// ignoring case.
        /// </summary>
        public bool FilterAllowsFile(String sFileName, String sFilter, String sADPageLow, String sADPageHigh)
        {
            bool bResult = false;
            try
            {
                if (sFilter.Trim().Length > 0)
                {
                    if (Path.GetExtension(sFileName).ToLower() == ".ad")
                    {
                        int iLow = 0;
                        // The default range is 0 to 99999 when a bound is empty. A bound that does
                        // not parse becomes 0, because TryParse sets its out value to 0 on
                        // failure.
                        int iHigh = 99999;
                        bool bParsed = true;
                        if (sADPageLow.Length > 0)
                        {
                            bParsed = int.TryParse(sADPageLow, out iLow);

                        }
                        if (sADPageHigh.Length > 0)
                        {
                            bParsed = int.TryParse(sADPageHigh, out iHigh);
                        }

                        int iAdNum = -1;
                        // The number is the five characters starting at index 3 of the file name.
                        // For "xyz00150.ad", "00150" gives 150, which passes with bounds 100 and
                        // 200. A name shorter than eight characters throws and is logged, and the
                        // file is rejected.
                        String sAdNum = Path.GetFileName(sFileName).Substring(3, 5);
                        bParsed = int.TryParse(sAdNum, out iAdNum);
      
                        if (iAdNum >= iLow && iAdNum <= iHigh)
                        {
                            bResult = true;
                        }
                    }
                    else if (Path.GetFileName(sFileName).ToLower().StartsWith(sFilter.ToLower()))
                    {
                        bResult = true;
                    }
                }
                else
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::FilterAllowsFile()");
            }
            return bResult;
        }
        /// <summary>
        /// An empty string counts as valid. A non-empty string must parse as an IP address and pass
        /// TestValidIPRange. An exception, such as a null argument, is logged and true is returned.
        /// </summary>
        public bool ValidateIP(String sIPAddress)
        {
            bool bResult = true;
            try
            {
                if (sIPAddress.Length > 0)
                {
                    sIPAddress = sIPAddress.ToLower();
                    IPAddress theAddress;
                    if (IPAddress.TryParse(sIPAddress, out theAddress))
                    {
                        if (TestValidIPRange(theAddress) == false)
                        {
                            bResult = false;
                        }
                    }
                    else
                    {
                        bResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::ValidateIP()");
            }
            return bResult;
        }
        public bool TestValidIPRange(IPAddress ipAddress)
        {
            bool bResult = true;
            try
            {
                Byte[] ipBytes = ipAddress.GetAddressBytes();
                UInt32 ip = (UInt32)ipBytes[0] << 24;
                ip += (UInt32)ipBytes[1] << 16;
                ip += (UInt32)ipBytes[2] << 8;
                ip += (UInt32)ipBytes[3];

                System.Net.IPAddress interface_start = IPAddress.Parse("1.0.0.0");
                Byte[] interface_startBytes = interface_start.GetAddressBytes();
                UInt32 interface_start_long = (UInt32)interface_startBytes[0] << 24;
                interface_start_long += (UInt32)interface_startBytes[1] << 16;
                interface_start_long += (UInt32)interface_startBytes[2] << 8;
                interface_start_long += (UInt32)interface_startBytes[3];

                System.Net.IPAddress interface_end = IPAddress.Parse("223.255.255.255");
                Byte[] interface_endBytes = interface_end.GetAddressBytes();
                UInt32 interface_end_long = (UInt32)interface_endBytes[0] << 24;
                interface_end_long += (UInt32)interface_endBytes[1] << 16;
                interface_end_long += (UInt32)interface_endBytes[2] << 8;
                interface_end_long += (UInt32)interface_endBytes[3];

                if (ip < interface_start_long || ip > interface_end_long)
                {
                    bResult = false;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::TestValidIPRange()");
            }
            return bResult;
        }
        /// <summary>
        /// Creates the project root, its top-level folders and the folders under CF, in order, then
        /// writes a playlist file header. CreateFolder either returns true or throws, so every
        /// folder is created when the method returns normally; the first failure is logged and
        /// rethrown.
        /// </summary>
        public bool CreateProjectFolders(string sNewProjctPath)
        {
            bool bResult = false;
            try
            {
                // Directory.CreateDirectory also creates missing parent folders, so every path
                // would be created even without the root-first order.
                bResult = CreateFolder(sNewProjctPath);
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\HTML");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\CF");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\Images");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\Thumbnails");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\CF\\ad");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\CF\\audio");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\CF\\flipbooks");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\CF\\fonts");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\CF\\log");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\CF\\logos");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\CF\\pages");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\CF\\playlist");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\CF\\text");
                }
                if (bResult == true)
                {
                    bResult = CreateFolder(sNewProjctPath + "\\CF\\vclips");
                }
                if (bResult == true)
                {
                    // The file is opened in append mode, so running this on an existing project
                    // adds another header line. The text already ends with CRLF and WriteLine adds
                    // another line break, so a blank line follows the header.
                    using (StreamWriter file = new StreamWriter(sNewProjctPath + "\\CF\\playlist\\playlist.txt", true))
                    {
                        file.WriteLine("2.00 *\r\n");
                    }
                }
                // All three file timestamps are set to the same fixed old value, whether or not
                // the folder steps succeeded.
                DateTime d = new DateTime(1970, 1, 1);
                System.IO.File.SetCreationTime(sNewProjctPath + "\\CF\\playlist\\playlist.txt", d);
                System.IO.File.SetLastAccessTime(sNewProjctPath + "\\CF\\playlist\\playlist.txt", d);
                System.IO.File.SetLastWriteTime(sNewProjctPath + "\\CF\\playlist\\playlist.txt", d);

            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::CreateProjectFolders()");
                throw ex;
            }
            return bResult;
        }
        /// <summary>
        /// Creates the folder if it does not exist and returns true; any error is logged and then
        /// rethrown to the caller.
        /// </summary>
        private bool CreateFolder(String sFolder)
        {
            try
            {
                if (!Directory.Exists(sFolder))
                {
                    Directory.CreateDirectory(sFolder);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::CreateFolder()");
                throw ex;
            }
            return true;
        }
        /// <summary>
        /// Creates %LOCALAPPDATA%\QuaveZaAuthor\Log if needed. Returns "" on any failure, and
        /// CaptureException relies on that to skip logging.
        /// </summary>
        public static string GetAuthorLogFolder()
        {
            string sAppLogFolder = "";
            try
            {
                // Errors here are swallowed without calling CaptureException, because
                // CaptureException itself calls this method.
                string sAppDataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string sAppFolder = sAppDataFolder + "\\QuaveZaAuthor";
                if (!Directory.Exists(sAppFolder))
                {
                    Directory.CreateDirectory(sAppFolder);
                }
                sAppLogFolder = sAppFolder + "\\Log";
                if (!Directory.Exists(sAppLogFolder))
                {
                    Directory.CreateDirectory(sAppLogFolder);
                }
            }
            catch
            {
            }
            return sAppLogFolder;

        }
        /// <summary>
        /// Replaces the caller's array with one holding each distinct string once; the comparison
        /// is case-sensitive, using the default string equality. A null array is logged and shown
        /// in a message box, and the caller's reference is left unchanged.
        /// </summary>
        public void RemoveDuplicatesFromList(ref string[] sList)
        {
            try
            {
                List<string> myList = new List<string>();
                for (int i = 0; i < sList.Count(); i++)
                {
                    myList.Add(sList[i]);
                }
                List<string> newList = myList.Distinct().ToList();
                sList = new string[newList.Count()];
                for (int i = 0; i < newList.Count(); i++)
                {
                    sList[i] = newList[i];
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::RemoveDuplicatesFromList()");
                MessageBox.Show(ex.Message, "RemoveDuplicatesFromList() Error");
            }
        }
        #region Byte Extractions

        /// <summary>
        /// Encodes with Windows code page 1252, one byte per character; characters outside that
        /// code page are replaced by the encoder's fallback. A null string is logged and null is
        /// returned.
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            try
            {
                Encoding e = Encoding.GetEncoding(1252);
                return e.GetBytes(str);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetBytes()");
            }
            return null;
        }
        /// <summary>
        /// Decodes bytes with code page 1252, the inverse of GetBytes; a null array is logged and
        /// "" is returned.
        /// </summary>
        public static string GetString(byte[] bytes)
        {
            try
            {
                Encoding e = Encoding.GetEncoding(1252);
                string sOutString = e.GetString(bytes);
                return sOutString;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetString()");
            }
            return "";
        }
        #endregion Byte Extractions
        /// <summary>
        /// Returns the first gateway address of the first operational, non-loopback interface that
        /// has one; this can be an IPv6 gateway. It returns null when there is none. There is no
        /// try/catch, so exceptions reach the caller.
        /// </summary>
        public static IPAddress GetDefaultGateway()
        {

            return System.Net.NetworkInformation.NetworkInterface
                 .GetAllNetworkInterfaces()
                 .Where(n => n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                 .Where(n => n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                 .SelectMany(n => n.GetIPProperties()?.GatewayAddresses)
                 .Select(g => g?.Address)
                 .Where(a => a != null)
                 .FirstOrDefault();
        }
        /// <summary>
        /// Finds the local interface that owns this IPv4 address and returns that address's subnet
        /// mask, or null when no interface matches or enumeration fails.
        /// </summary>
        public static IPAddress GetSubnetMask(IPAddress address)
        {
            try
            {
                foreach (System.Net.NetworkInformation.NetworkInterface adapter in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                {
                    foreach (System.Net.NetworkInformation.UnicastIPAddressInformation unicastIPAddressInformation in adapter.GetIPProperties().UnicastAddresses)
                    {
                        if (unicastIPAddressInformation.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            if (unicastIPAddressInformation.Address.Equals(address))
                            {
                                return unicastIPAddressInformation.IPv4Mask;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetSubnetMask()");
            }
            return null;
        }
        public static IPAddress GetEthernetNetwork()
        {
            try
            {
                var ethernetInterface = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                    .Where(c => c.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet)
                    .SelectMany(ni => ni.GetIPProperties().UnicastAddresses
                    .Select(ip => new { ipInformation = ip, @interface = ni }));

                foreach (var Eth in ethernetInterface)
                {
                    if (Eth.ipInformation.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        Byte[] ip = Eth.ipInformation.Address.GetAddressBytes();
                        Byte[] mask = Eth.ipInformation.IPv4Mask.GetAddressBytes();
                        Byte[] network = new Byte[ip.Length];
                        for (int i = 0; i < network.Length; i++)
                        {
                            network[i] = (Byte)(ip[i] & mask[i]);
                        }
                        return new System.Net.IPAddress(network);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetEthernetNetwork()");
            }
            return null;
        }
        /// <summary>
        /// Same network-address calculation as GetEthernetNetwork, but over wireless interfaces;
        /// the first IPv4 address found is used.
        /// </summary>
        public static IPAddress GetWiFiNetwork(String sWiFiName)
        {
            try
            {
                var wifiInterface = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                    .Where(c => c.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211)
                    .SelectMany(ni => ni.GetIPProperties().UnicastAddresses
                    .Select(ip => new { ipInformation = ip, @interface = ni }));

                foreach (var Eth in wifiInterface)
                {
                    if (Eth.ipInformation.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        Byte[] ip = Eth.ipInformation.Address.GetAddressBytes();
                        Byte[] mask = Eth.ipInformation.IPv4Mask.GetAddressBytes();
                        Byte[] network = new Byte[ip.Length];
                        for (int i = 0; i < network.Length; i++)
                        {
                            network[i] = (Byte)(ip[i] & mask[i]);
                        }
                        return new System.Net.IPAddress(network);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetWiFiNetwork()");
            }
            return null;
        }
        /// <summary>
        /// Resolves the local host name through DNS and returns the first IPv4 result. When there
        /// is none, First throws, and the method logs it and returns null.
        /// </summary>
        public static IPAddress GetIPAddress()
        {
            try
            {
                IPAddress ip = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()).Where(address => address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).First();
                return ip;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetIPAddress()");
            }
            return null;
        }
        public static IPAddress GetBroadcastAddress(IPAddress address, IPAddress subnetMask)
        {
            try
            {
                Byte[] ipAdressBytes = address.GetAddressBytes();
                Byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

                if (ipAdressBytes.Length != subnetMaskBytes.Length)
                {
                    throw new System.ArgumentException("Lengths of IP address and subnet mask do not match.");
                }

                Byte[] broadcastAddress = new Byte[ipAdressBytes.Length];
                for (int i = 0; i < broadcastAddress.Length; i++)
                {
                    broadcastAddress[i] = (Byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
                }
                return new IPAddress(broadcastAddress);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetBroadcastAddress()");
            }
            return null;
        }
        public static IPAddress GetNetworkAddress(IPAddress address, IPAddress subnetMask)
        {
            try
            {
                Byte[] ipAdressBytes = address.GetAddressBytes();
                Byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

                if (ipAdressBytes.Length != subnetMaskBytes.Length)
                {
                    throw new System.ArgumentException("Lengths of IP address and subnet mask do not match.");
                }

                Byte[] broadcastAddress = new Byte[ipAdressBytes.Length];
                for (int i = 0; i < broadcastAddress.Length; i++)
                {
                    broadcastAddress[i] = (Byte)(ipAdressBytes[i] & subnetMaskBytes[i]);
                }
                return new System.Net.IPAddress(broadcastAddress);
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetNetworkAddress()");
            }
            return null;
        }
        /// <summary>
        /// Reads the project list file from the tools folder into sProjectsList; the first line is
        /// the current project. It returns 1 when the folder or the file was missing and 0
        /// otherwise. A missing file makes OpenText throw; that is logged and the list stays empty.
        /// </summary>
        public static int LoadProjectFolders(ref List<string> sProjectsList)
        {
            int result = 0;
            try
            {
                sProjectsList.Clear();

                // Create App Config Folder In Local Data
                string sAppFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                sAppFolder += "\\QuaveZaTools";
                if (!Directory.Exists(sAppFolder))
                {
                    result = 1;
                    Directory.CreateDirectory(sAppFolder);
                }

                string sProjectsFilePath = sAppFolder + "\\ProjectFolders.txt";
                if (!File.Exists(sProjectsFilePath))
                {
                    result = 1;
                }

                string line = "";
                using (StreamReader sr = File.OpenText(sProjectsFilePath))
                {
                    if ((line = sr.ReadLine()) != null)
                    {
                        // Only the first line has doubled backslashes collapsed to single ones;
                        // the remaining lines are added exactly as read.
                        line = line.Replace("\\\\", "\\");
                        sProjectsList.Add(line);
                        // Read till end
                        while ((line = sr.ReadLine()) != null)
                        {
                            sProjectsList.Add(line);
                        }
                        sr.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::LoadProjectFolders()");
            }
            return result;
        }
        /// <summary>
        /// Overwrites the project list file, with the first entry (the current project) on the
        /// first line. An empty list writes nothing and leaves any existing file as it was.
        /// </summary>
        public static void SaveProjectFolders(List<string> sProjectsList)
        {
            try
            {
                string sFolderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (sProjectsList.Count > 0)
                {
                    sFolderPath += "\\QuaveZaTools";
                    if (!Directory.Exists(sFolderPath))
                    {
                        Directory.CreateDirectory(sFolderPath);
                    }
                    string sProjectsFilePath = sFolderPath + "\\ProjectFolders.txt";
                    StreamWriter sw = new StreamWriter(sProjectsFilePath);
                    sw.WriteLine(sProjectsList[0]);
                    for (int i = 1; i < sProjectsList.Count; i++)
                    {
                        sw.WriteLine(sProjectsList[i]);
                    }
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::SaveProjectFolders()");
            }
        }
        /// <summary>
        /// Returns the first entry of the saved project list, or "" when the list is empty or
        /// cannot be read.
        /// </summary>
        public static string GetCurrentProjectFromTools()
        {
            String RetProject = "";
            try
            {
                List<string> myProjectsList = new List<string>();
                int iLoadResult = Utilities.LoadProjectFolders(ref myProjectsList);
                if (myProjectsList.Count > 0)
                {
                    RetProject = myProjectsList[0];
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetCurrentProjectFromTools()");
            }
            return RetProject;

        }
        /// <summary>
        /// Lists the names, without extensions, of every file in the project's CF\pages folder, in
        /// the order Directory.GetFiles returns them. A missing folder leaves the list empty, and
        /// the return value is always 0.
        /// </summary>
        public static int LoadProjectPages(String sProject, ref List<string> sPagesList)
        {
            int result = 0;
            try
            {
                sPagesList.Clear();
                if (Directory.Exists(sProject) && Directory.Exists(sProject + "\\CF\\pages"))
                {
                    string[] files = Directory.GetFiles(sProject + "\\CF\\pages");
                    foreach (String file in files)
                    {
                        sPagesList.Add(Path.GetFileNameWithoutExtension(file));
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::LoadProjectPages()");
            }
            return result;
        }

        /// <summary>
        /// Opens HelpDocs\&lt;name&gt;.pdf next to the executable through the shell's default
        /// handler. A missing file is logged, and no message is shown.
        /// </summary>
        internal static void ShowHelp(String sHelpFile)
        {
            try
            {
                string sPath = Path.GetDirectoryName(Application.ExecutablePath) + "\\HelpDocs\\";
                String sFullHelpPath = sPath + sHelpFile + ".pdf";
                if (File.Exists(sFullHelpPath))
                {
                    Process.Start(sFullHelpPath);
                }
                else
                {
                    Exception ex = new Exception("Help File Not Found: " + sFullHelpPath);
                    Utilities.CaptureException(ex, "Utilities::ShowHelp()");
                }

            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::ShowHelp()");
            }
        }
        /// <summary>
        /// Builds the same help path as ShowHelp and reports only whether the file exists.
        /// </summary>
        internal static bool HelpFound(String sHelpFile)
        {
            bool bResult = false;
            try
            {
                string sPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\HelpDocs\\";
                String sFullHelpPath = sPath + sHelpFile + ".pdf";
                if (File.Exists(sFullHelpPath))
                {
                    bResult = true;
                }

            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::HelpFound()");
            }
            return bResult;
        }
        /// <summary>
        /// Saturation below this threshold is treated as zero, which takes the grey path in
        /// HsLtoRgb.
        /// </summary>
        private static double SimpleColorTransforms_tolerance { get { return 0.000000000000001; } }
        /// <summary>
        /// Converts hue in degrees with saturation and lightness in 0..1 to a Color. Inputs are
        /// clamped, not wrapped, so hue 400 is treated as 360, which gives the same colour as 0.
        /// For example h 0, s 1, l 0.5 gives q 1 and p 0, and the channel offsets 1/3, 0 and -1/3
        /// give red (255, 0, 0).
        /// </summary>
        public static System.Drawing.Color HsLtoRgb(Double h, Double s, Double l, int a = 255)
        {
            h = Math.Max(0, Math.Min(360, h));
            s = Math.Max(0, Math.Min(1, s));
            l = Math.Max(0, Math.Min(1, l));
            a = Math.Max(0, Math.Min(255, a));

            // With no saturation, all three channels equal l*255; the value is rounded to two
            // decimals, converted to int and clamped to 0..255.
            if (Math.Abs(s) < SimpleColorTransforms_tolerance)
                return System.Drawing.Color.FromArgb(a, Math.Max(0, Math.Min(255, System.Convert.ToInt32(double.Parse(string.Format("{0:0.00}", l * 255))))), Math.Max(0, Math.Min(255, System.Convert.ToInt32(double.Parse(string.Format("{0:0.00}", l * 255))))), Math.Max(0, Math.Min(255, System.Convert.ToInt32(double.Parse(string.Format("{0:0.00}", l * 255))))));

            // q and p are the upper and lower channel levels; for l 0.5 and s 1 they are 1 and 0.
            var tempq = l < 0.5 ? l * (1.0 + s) : l + s - l * s;
            var tempp = 2.0 * l - tempq;
            var hk = h / 360.0;
            // Red, green and blue sample the hue at +1/3, 0 and -1/3 of a turn.
            var rgbT = new double[] { hk + 1.0 / 3.0, hk, hk - 1.0 / 3.0 };

            for (int i = 0; i < 3; i++)
            {
                // The offsets are wrapped into 0..1: red's 4/3 at hue 360 becomes 1/3, and blue's
                // -1/3 at hue 0 becomes 2/3.
                if (rgbT[i] < 0) rgbT[i] += 1.0;
                if (rgbT[i] > 1) rgbT[i] -= 1.0;
                // Piecewise ramp: a rising ramp below 1/6, q up to 1/2, a falling ramp up to 2/3,
                // and p after that. For red at 1/3, the q branch gives 1.
                if (rgbT[i] * 6.0 < 1.0) rgbT[i] = tempp + (tempq - tempp) * 6.0 * rgbT[i];
                else if (rgbT[i] * 2.0 < 1.0) rgbT[i] = tempq;
                else if (rgbT[i] * 3.0 < 2.0) rgbT[i] = tempp + (tempq - tempp) * (2.0 / 3.0 - rgbT[i]) * 6.0;
                else rgbT[i] = tempp;
            }
            // Each channel is formatted to two decimals, parsed back and converted with
            // Convert.ToInt32, which rounds halves to the nearest even integer, and then clamped
            // to 0..255.
            return System.Drawing.Color.FromArgb(a, Math.Max(0, Math.Min(255, System.Convert.ToInt32(double.Parse(string.Format("{0:0.00}", rgbT[0] * 255))))), Math.Max(0, Math.Min(255, System.Convert.ToInt32(double.Parse(string.Format("{0:0.00}", rgbT[1] * 255))))), Math.Max(0, Math.Min(255, System.Convert.ToInt32(Double.Parse(string.Format("{0:0.00}", rgbT[2] * 255))))));
        }
        /// <summary>
        /// Returns the first file name that does not yet exist: prefix plus extension, then
        /// prefix(1), prefix(2) and so on. With Page.txt and Page(1).txt present it returns
        /// "Page(2).txt". Only the name is returned, and sFolderPath is joined by plain
        /// concatenation, so it must end with a separator.
        /// </summary>
        internal static string CreateNewFileName(string sFolderPath, string sNew_Name_Prefix, string sExtension)
        {
            String sFileName = "";
            try
            {
                int iTry = 1;
                String sFullFileName = "";
                String sNameEndIndex = "";
                bool bFileExists = true;
                while ((bFileExists == true))
                {
                    sFileName = sNew_Name_Prefix + sNameEndIndex + sExtension;
                    sFullFileName = sFolderPath + sFileName;
                    if (System.IO.File.Exists(sFullFileName) == true)
                    {
                        sNameEndIndex = String.Format("({0})", iTry++);
                    }
                    else
                    {
                        bFileExists = false;
                    }
                }
                return sFileName;
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::CreateNewFileName()");
            }
            return sFileName;
        }
        /// <summary>
        /// Looks for a subkey named sProgramFolder under a vendor key in HKLM. The 32-bit view
        /// under WOW6432Node is checked first. The non-WOW key is used only when the first key is
        /// missing or has no subkeys. The "Path" value is concatenated directly with sProgramName,
        /// so it must end with a separator. No match gives "".
        /// </summary>
        public static string GetProgramPathFromRegistry(String sProgramName, string sProgramFolder)
        {
            String RetPath = "";
            try
            {
                string sDirectorySpec = "SOFTWARE\\WOW6432Node\\LanvoNo";
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(sDirectorySpec);
                if (rk != null && rk.SubKeyCount > 0)
                {
                    string[] myRKeys = rk.GetSubKeyNames();
                    foreach (string theRkey in myRKeys)
                    {
                        // Subkey names are compared with ==, which is case-sensitive, while
                        // registry names themselves are not.
                        if (theRkey == sProgramFolder)
                        {
                            RegistryKey theTools = rk.OpenSubKey(theRkey);
                            if (theTools != null)
                            {
                                String sDefault = "";
                                RetPath = theTools.GetValue("Path", sDefault).ToString();
                                if (RetPath.Trim().Length > 0)
                                {
                                    RetPath = RetPath + sProgramName;
                                }
                            }
                        }
                    }
                }
                else
                {
                    sDirectorySpec = "SOFTWARE\\LanvoNo";
                    rk = Registry.LocalMachine.OpenSubKey(sDirectorySpec);
                    if (rk != null)
                    {
                        if (rk.SubKeyCount > 0)
                        {
                            string[] myRKeys = rk.GetSubKeyNames();
                            foreach (string theRkey in myRKeys)
                            {
                                if (theRkey == sProgramFolder)
                                {
                                    RegistryKey theTools = rk.OpenSubKey(theRkey);
                                    if (theTools != null)
                                    {
                                        String sDefault = "";
                                        RetPath = theTools.GetValue("Path", sDefault).ToString();
                                        if (RetPath.Trim().Length > 0)
                                        {
                                            RetPath = RetPath + sProgramName;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::GetProgramPathFromRegistry()");
            }
            return RetPath;
        }

        /// <summary>
        /// Returns true when at least one process with the companion tools' executable name
        /// (without ".exe") is running.
        /// </summary>
        internal static bool IsToolsRunning()
        {
            bool bResult = false;
            try
            {
                Process[] processes = Process.GetProcessesByName("BridarixTools2");
                Process[] myprocesses = Process.GetProcesses();
                // Calling ToString on a Process array gives the array's type name, so the
                // diagnostics file records that text and not the list of processes.
                WriteDiagnotics(processes.ToString());
                if (processes.Length > 0)
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::IsToolsRunning()");
            }
            return bResult;
        }

        /// <summary>
        /// Reports whether the edit-page flag file exists in the tools EditPage folder; the file is
        /// left in place, so repeated calls keep returning true.
        /// </summary>
        internal static bool IsToolsCallingForAnEditPage()
        {
            bool bResult = false;

            try
            {
                string sAppDataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                sAppDataFolder += "\\QuaveZaTools\\EditPage";
                string sFlagFile = sAppDataFolder + "\\EditFile.txt";
                if (File.Exists(sFlagFile))
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::IsToolsCallingForAnEditPage()");
            }
            return bResult;
        }

        /// <summary>
        /// Reports and consumes the create-page flag file: the file is deleted once it is seen, so
        /// each flag gives a single true. If the delete fails, the error is logged and true is
        /// still returned.
        /// </summary>
        internal static bool IsToolsCallingForACreatePage()
        {
            bool bResult = false;
            try
            {
                string sAppDataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                sAppDataFolder += "\\QuaveZaTools\\EditPage";
                string sFlagFile = sAppDataFolder + "\\CreatePage.txt";
                if (File.Exists(sFlagFile))
                {
                    bResult = true;
                    File.Delete(sFlagFile);
                }
            }
            catch (Exception ex)
            {
                Utilities.CaptureException(ex, "Utilities::IsToolsCallingForACreatePage()");
            }
            return bResult;
        }
}
}
