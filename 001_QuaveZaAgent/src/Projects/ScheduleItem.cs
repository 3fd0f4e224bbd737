/*
 * Holds one schedule entry: active dates or weekdays, an optional time window (each with an
 * exclude flag), a playback length in seconds, and a free-text additional-info field. Parse reads
 * a comma-separated schedule line into a temporary base item. It then picks a subclass from the
 * prefix of field 7 and passes the temporary item to that subclass's constructor. ToScheduleString
 * writes the same fixed-column layout back, and ToEnglishString turns the same values into a
 * sentence. DateTime.MinValue is the shared marker for an unset date or time throughout.
 */
using System;
using System.Linq;
using QuaveZa.Agent.Util;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects
{
    public class ScheduleItem : IDisposable
    {
		#region Embedded Types

        /// <summary>
        /// Parse chooses the kind from the prefix of field 7; UnknownItem is the default value
        /// until Parse or a subclass constructor assigns another.
        /// </summary>
        public enum ItemType
        {
            UnknownItem,
            FullVideoItem,
			TransitionItem,
            PageItem,
            OperationItem,
            BlankItem
        }
        /// <summary>
        /// Each day is its own bit, so a set of days is an OR of values; Monday|Friday is 0x11.
        /// Parse maps the letters M T W H F S U onto these, and ToScheduleString writes them back
        /// in that order.
        /// </summary>
        public enum ActiveDays
        {
            None = 0,
            Monday = 1,
            Tuesday = 2,
            Wednesday = 4,
            Thursday = 8,
            Friday = 0x10,
            Saturday = 0x20,
            Sunday = 0x40
        }
        #endregion

		#region Attributes

		private ScheduleItem.ItemType m_eApparentType;

		private int m_iPosition;

		/// <summary>
		/// Playback length in seconds, as Parse converts it from HHmmss; 000130 gives 90.
		/// </summary>
		private int m_iDisplayTime;

		private bool m_bExcludeDate;

		private bool m_bExcludeTime;

		/// <summary>
		/// True when field 0 held day letters instead of a date; it decides whether Days or
		/// StartDate is formatted.
		/// </summary>
		private bool m_bUseDays;

        private string m_strAdditionalInfo = "";

		private ScheduleItem.ActiveDays m_eActiveDays;

		/// <summary>
		/// MinValue means not given; ToEnglishString and ToScheduleString test for exactly this
		/// value, so it must stay the unset value for all four date and time fields.
		/// </summary>
		private DateTime m_dtStartDate = DateTime.MinValue;

		private DateTime m_dtEndDate = DateTime.MinValue;

		/// <summary>
		/// Parse builds times on a fixed calendar day, so only hours, minutes and seconds carry
		/// meaning, and ToScheduleString writes only HHmmss.
		/// </summary>
		private DateTime m_dtStartTime = DateTime.MinValue;

		private DateTime m_dtEndTime = DateTime.MinValue;
		#endregion

		#region Properties

        public string AdditionalInfo
        {
            get { return m_strAdditionalInfo; }
            set { m_strAdditionalInfo = value; }
        }
        public ScheduleItem.ItemType ApparentType
        {
            get { return m_eApparentType; }
            set { m_eApparentType = value; }
        }
        public int Position
        {
            get { return m_iPosition; }
            set { m_iPosition = value; }
        }
		public ScheduleItem.ActiveDays Days
		{
			get { return m_eActiveDays; }
			set { m_eActiveDays = value; }
		}
		public int DisplayTime
		{
			get { return m_iDisplayTime; }
			set { m_iDisplayTime = value; }
		}
		public DateTime EndDate
		{
			get { return m_dtEndDate; }
			set { m_dtEndDate = value; }
		}
		public DateTime EndTime
		{
			get { return m_dtEndTime; }
			set { m_dtEndTime = value; }
		}
		public bool ExcludeDate
		{
			get { return m_bExcludeDate; }
			set { m_bExcludeDate = value; }
		}
		public bool ExcludeTime
		{
			get { return m_bExcludeTime; }
			set { m_bExcludeTime = value; }
		}
		public DateTime StartDate
		{
			get { return m_dtStartDate; }
			set { m_dtStartDate = value; }
		}
		public DateTime StartTime
		{
			get { return m_dtStartTime; }
			set { m_dtStartTime = value; }
		}
		public bool UseDays
		{
			get { return m_bUseDays; }
			set { m_bUseDays = value; }
		}

        
		#endregion 

		#region Constructors and Destructors

		public ScheduleItem()
        {
        }

        /// <summary>
        /// Only clears the additional-info string; Parse calls this on its temporary item in its
        /// finally block.
        /// </summary>
        public void Dispose()
        {
            try
            {
                m_strAdditionalInfo = null;
            }
            catch (Exception exc)
            {
                Utilities.Utilities.CaptureException(exc, "ScheduleItem::Dispose()");
            }
        }
		#endregion

		#region Methods

        /// <summary>
        /// Reads one comma-separated line of up to eight fields: 0 is a flag plus an MMddyyyy start
        /// date or day letters, 1 is an MMddyyyy end date, 2 is a flag plus an HHmmss start time, 3
        /// is an HHmmss end time, 4 is an HHmmss playback length, 5 and 6 are ignored, and 7 is
        /// additional info. A flag of X marks exclusion. Fewer than eight fields, or a failure
        /// outside the inner catches, logs and returns null. Position is never set here, so it
        /// stays 0.
        /// </summary>
        public static ScheduleItem Parse(string strItem)
		{
			ScheduleItem						schItem = null;
			int									iHours;
			int									iMinutes;
			int									iSeconds;
			string								strAdditionalInfo;
            System.Array aItems;

            // An empty field 0 makes Substring(1) throw, which reaches the outer catch and returns
            // null.
            try
            {
                // Create the schedule item
                schItem = new ScheduleItem();
                // Limiting the split to 8 pieces keeps any commas inside the additional info
                // within field 7.
                aItems = (System.Array)strItem.Split(new char[] { ',' }, 8);

                // Was the date specified?
                if (aItems.Length > 0)
                {
                    // Were the dates excluded?
                    schItem.ExcludeDate = ((string)aItems.GetValue(0)).ToUpper().StartsWith("X");

                    // Are dates being used and not days?
                    if (((string)aItems.GetValue(0)).Substring(1).Trim().Length > 0)
                    {
                        // Try to parse the value as a date
                        try
                        {
                            // Specific day
                            schItem.StartDate = new DateTime(Int32.Parse(((string)aItems.GetValue(0)).Substring(5, 4)), Int32.Parse(((string)aItems.GetValue(0)).Substring(1, 2)), Int32.Parse(((string)aItems.GetValue(0)).Substring(3, 2)));
                            // The date above is cut from fixed columns after the flag character:
                            // month 1-2, day 3-4, year 5-8.
                            schItem.StartDate = Util.Math.Numbers.Bind(schItem.StartDate, DateTime.MinValue, DateTime.MaxValue);
                            schItem.UseDays = false;
                        }
                        catch (Exception exc)
                        {
                            // Parse the days
                            schItem.Days = schItem.Days | (((string)aItems.GetValue(0)).IndexOf("M") > -1 ? ActiveDays.Monday : ActiveDays.None);
                            // Day letters reach here when the date slices fail, e.g. ' ' + '
                            // MTWHF' makes the year slice 'TWHF' fail to parse. Letters are
                            // matched case-sensitively anywhere in the field, with T for Tuesday,
                            // H for Thursday and U for Sunday; the flag X matches no day.
                            schItem.Days = schItem.Days | (((string)aItems.GetValue(0)).IndexOf("T") > -1 ? ActiveDays.Tuesday : ActiveDays.None);
                            schItem.Days = schItem.Days | (((string)aItems.GetValue(0)).IndexOf("W") > -1 ? ActiveDays.Wednesday : ActiveDays.None);
                            schItem.Days = schItem.Days | (((string)aItems.GetValue(0)).IndexOf("H") > -1 ? ActiveDays.Thursday : ActiveDays.None);
                            schItem.Days = schItem.Days | (((string)aItems.GetValue(0)).IndexOf("F") > -1 ? ActiveDays.Friday : ActiveDays.None);
                            schItem.Days = schItem.Days | (((string)aItems.GetValue(0)).IndexOf("S") > -1 ? ActiveDays.Saturday : ActiveDays.None);
                            schItem.Days = schItem.Days | (((string)aItems.GetValue(0)).IndexOf("U") > -1 ? ActiveDays.Sunday : ActiveDays.None);
                            schItem.UseDays = true;
                            // The date-parse failure is logged each time the day-letter branch is
                            // taken.
                            Utilities.Utilities.CaptureException(exc, "ScheduleItem::Parse()");
                        }
                    }
                }

                // Was the ending date specified?
                if (aItems.Length > 1 && ((string)aItems.GetValue(1)).Trim().Length > 0)
                {
                    // Specific day
                    schItem.EndDate = new DateTime(Int32.Parse(((string)aItems.GetValue(1)).Substring(4, 4)), Int32.Parse(((string)aItems.GetValue(1)).Substring(0, 2)), Int32.Parse(((string)aItems.GetValue(1)).Substring(2, 2)));
                    // The end date has no flag, so its columns start at 0: month 0-1, day 2-3,
                    // year 4-7. A malformed value throws to the outer catch, and the whole line
                    // yields null.
                    schItem.EndDate = Util.Math.Numbers.Bind(schItem.EndDate, DateTime.MinValue, DateTime.MaxValue);
                }

                // Was the start time excluded?;
                if (aItems.Length > 2)
                {
                    // The exclusion flag is read even when no time follows it.
                    schItem.ExcludeTime = ((string)aItems.GetValue(2)).ToUpper().StartsWith("X");
                }

                // Was the starting time specified?
                if (aItems.Length > 2 && ((string)aItems.GetValue(2)).Trim().Length > 1)
                {
                    // The length test is > 1 because the field includes its flag character, and
                    // the slices skip that flag: hours 1-2, minutes 3-4, seconds 5-6. The slices
                    // read the untrimmed field, so the leading space flag keeps the columns
                    // aligned.
                    schItem.StartTime = new DateTime(2000, 1, 1, Int32.Parse(((string)aItems.GetValue(2)).Substring(1, 2)), Int32.Parse(((string)aItems.GetValue(2)).Substring(3, 2)), Int32.Parse(((string)aItems.GetValue(2)).Substring(5, 2)));
                    schItem.StartTime = Util.Math.Numbers.Bind(schItem.StartTime, DateTime.MinValue, DateTime.MaxValue);
                }

                // Was the ending time specified?
                if (aItems.Length > 3 && ((string)aItems.GetValue(3)).Trim().Length > 0)
                {
                    // Specific time
                    schItem.EndTime = new DateTime(2000, 1, 1, Int32.Parse(((string)aItems.GetValue(3)).Substring(0, 2)), Int32.Parse(((string)aItems.GetValue(3)).Substring(2, 2)), Int32.Parse(((string)aItems.GetValue(3)).Substring(4, 2)));
                    // The end time has no flag: HHmmss starts at column 0.
                    schItem.EndTime = Util.Math.Numbers.Bind(schItem.EndTime, DateTime.MinValue, DateTime.MaxValue);
                }

                // Was the playback time specified?
                if (aItems.Length > 4 && ((string)aItems.GetValue(4)).Trim().Length > 0)
                {
                    // Each part that fails to parse becomes 0 instead of failing the line, so
                    // '01xx30' yields 3600 + 0 + 30 = 3630 seconds.
                    try
                    {
                        iHours = Int32.Parse(((string)aItems.GetValue(4)).Substring(0, 2));
                    }
                    catch (Exception exc)
                    {
                        Utilities.Utilities.CaptureException(exc, "ScheduleItem::Parse()-1");
                        iHours = 0;
                    }
                    try
                    {
                        iMinutes = Int32.Parse(((string)aItems.GetValue(4)).Substring(2, 2));
                    }
                    catch (Exception exc)
                    {
                        Utilities.Utilities.CaptureException(exc, "ScheduleItem::Parse()-2");
                        iMinutes = 0;
                    }
                    try
                    {
                        iSeconds = Int32.Parse(((string)aItems.GetValue(4)).Substring(4, 2));
                    }
                    catch (Exception exc)
                    {
                        Utilities.Utilities.CaptureException(exc, "ScheduleItem::Parse()-3");
                        iSeconds = 0;
                    }
                    // Example: '000130' gives 0*3600 + 1*60 + 30 = 90 seconds.
                    schItem.DisplayTime = (iHours * 3600) + (iMinutes * 60) + iSeconds;
                }

                // Was the additional information specified?
                if (aItems.Length > 7)
                {
                    // The uppercased copy is used only for the prefix tests; AdditionalInfo keeps
                    // the original case.
                    strAdditionalInfo = ((string)aItems.GetValue(7)).ToUpper();
                    schItem.AdditionalInfo = ((string)aItems.GetValue(7));

                    // Full video
                    if (strAdditionalInfo.StartsWith("<FULL VIDEO>"))
                    {
                        // <FULL VIDEO> and <O> are tested before the bare '<' check because both
                        // also start with '<'; reordering would classify them as transitions.
                        schItem.m_eApparentType = ItemType.FullVideoItem;
                        // schItem is disposed in the finally block only after this constructor
                        // call has returned.
                        return new FullVideoItem(schItem);
                        // Operation?
                    }
                    else if (strAdditionalInfo.StartsWith("<O>"))
                    {
                        schItem.m_eApparentType = ItemType.OperationItem;
                        return new OperationItem(schItem);
					// Transition?
					}
					else if (strAdditionalInfo.StartsWith("<"))
					{
						schItem.m_eApparentType = ItemType.TransitionItem;
						return new TransitionItem(schItem);
					// Page?
					}
					else
					{
						// Anything without a leading '<', including an empty field 7, becomes a
						// page.
						schItem.m_eApparentType = ItemType.PageItem;
						return new PageItem(schItem);
					}
                }
                else
                {
                    // A line with fewer than eight fields reaches the catch below and returns
                    // null.
                    throw new Exception();
                }
            }
            catch (Exception exc)
            {
                Exception newExc = new Exception(exc.Message + " --- The schedule item could not be parsed because its format is invalid.");
                Utilities.Utilities.CaptureException(exc, "ScheduleItem::Dispose()-4");
                // Callers get null for any format error; the exception itself is only logged.
                return null;
            }
            finally
            {
                strAdditionalInfo = null;
                aItems = null;
                // This runs after the subclass constructor has already received the temporary
                // item; TransitionItem, for one, has copied every property by then.
                if (schItem != null)
                {
                    schItem.Dispose();
                    schItem = null;
                }
            }
        }

		/// <summary>
		/// Builds a readable sentence, using the MinValue tests to decide which dates and times
		/// were given, then capitalizes the first letter and adds a period. A date-based item with
		/// no dates or times yields an empty string, as does any exception after it is logged.
		/// </summary>
		public virtual string ToEnglishString()
		{
			// Variable declaration
			string				strDescription;
			string				strStartDate;
			string				strEndDate;
			string				strStartTime;
			string				strEndTime;
			bool				bHasEndingDate;
			bool				bHasEndingTime;
			bool				bExcludeDate;
			bool				bExcludeTime;
			bool				bIsDateSpecified;
			bool				bIsTimeSpecified;

            try
            {
                // Retrieve the attributes
                strDescription = "";
                strStartDate = StartDate.ToString("M/d/yyyy");
                strEndDate = EndDate.ToString("M/d/yyyy");
                strStartTime = StartTime.ToString("h:mm:ss tt");
                strEndTime = EndTime.ToString("h:mm:ss tt");
                bExcludeDate = ExcludeDate;
                bExcludeTime = ExcludeTime;
                bIsDateSpecified = !StartDate.Equals(DateTime.MinValue);
                bIsTimeSpecified = !StartTime.Equals(DateTime.MinValue);
                bHasEndingDate = !EndDate.Equals(DateTime.MinValue);
                bHasEndingTime = !EndTime.Equals(DateTime.MinValue);

                // Does this item use specific dates?
                if (UseDays == false)
                {
                    // Are we to exclude the date?
                    if (bExcludeDate)
                    {
                        // Append the message	
                        if (bIsDateSpecified)
                        {
                            // For an excluded range with start S and end E, the text is 'before S
                            // and after E'. With only an end, it is ' after E', which the final
                            // Trim turns into 'After E.'.
                            strDescription += "before " + strStartDate + (bHasEndingDate ? " and" : "");
                        }
                        if (bHasEndingDate)
                        {
                            strDescription += " after " + strEndDate;
                        }

                        // Or, are we to include the date?						
                    }
                    else
                    {
                        // Append the message
                        if (bIsDateSpecified)
                        {
                            strDescription += "from " + strStartDate + (bHasEndingDate ? " thru" : "");
                        }
                        if (bHasEndingDate)
                        {
                            // For an included range, both ends give 'from S thru E'; with no
                            // start, 'until' replaces the lead-in, giving 'until E'.
                            strDescription += (bIsDateSpecified ? "" : "until") + " " + strEndDate;
                        }
                    }
                    // Uses days, not specific dates
                }
                else
                {
                    // Are we to exclude the date?
                    if (bExcludeDate)
                    {
                        // Append the message	
                        strDescription += "every day except ";

                        // Or, are we to include the date?						
                    }
                    else
                    {
                        // Append the message
                        strDescription += "every ";
                    }

                    // Append all days
                    strDescription += ((Days & ActiveDays.Monday) != 0 ? "Monday, " : "");
                    strDescription += ((Days & ActiveDays.Tuesday) != 0 ? "Tuesday, " : "");
                    strDescription += ((Days & ActiveDays.Wednesday) != 0 ? "Wednesday, " : "");
                    strDescription += ((Days & ActiveDays.Thursday) != 0 ? "Thursday, " : "");
                    strDescription += ((Days & ActiveDays.Friday) != 0 ? "Friday, " : "");
                    strDescription += ((Days & ActiveDays.Saturday) != 0 ? "Saturday, " : "");
                    strDescription += ((Days & ActiveDays.Sunday) != 0 ? "Sunday, " : "");

                    // Remove last comma
                    if (strDescription.EndsWith(", "))
                    {
                        // Example: Monday and Friday give 'every Monday, Friday, ', and the
                        // trailing ', ' is cut here, leaving 'every Monday, Friday'.
                        strDescription = strDescription.Substring(0, strDescription.Length - 2);
                    }

                    // Add any dates that were given
                    if (bExcludeDate && bHasEndingDate)
                    {
                        // Day-based items never show the start date; only the end date is added.
                        strDescription += " after " + strEndDate;
                    }
                    else if (!bExcludeDate && bHasEndingDate)
                    {
                        strDescription += " until " + strEndDate;
                    }
                }

                // Any times specified?
                if ((bIsDateSpecified || bHasEndingDate) && (bIsTimeSpecified || bHasEndingTime))
                {
                    // Add a separator
                    strDescription += "; ";
                }

                // Are we to exclude the time?
                if (bExcludeTime)
                {
                    // Append the message	
                    if (bIsTimeSpecified)
                    {
                        // The '; ' separator above is added only when some date and some time are
                        // both present.
                        strDescription += "before " + strStartTime + (bHasEndingTime ? " and" : "");
                    }
                    if (bHasEndingTime)
                    {
                        strDescription += " after " + strEndTime;
                    }

                    // Or, are we to include the time?						
                }
                else
                {
                    // Append the message
                    if (bIsTimeSpecified)
                    {
                        // Start 08:00:00 and end 17:00:00 give 'from 8:00:00 AM thru 5:00:00 PM';
                        // ' throughout the day' and the period follow below.
                        strDescription += "from " + strStartTime + (bHasEndingTime ? " thru" : "");
                    }
                    if (bHasEndingTime)
                    {
                        strDescription += (bIsTimeSpecified ? "" : "until") + " " + strEndTime;
                    }
                }

                // Is there a partial time period plus the default?
                if (bIsTimeSpecified || bHasEndingTime)
                {
                    // This is appended whenever any time is given, whether the window is included
                    // or excluded.
                    strDescription += " throughout the day";
                }

                // Trim the message
                strDescription = strDescription.Trim();
                if (strDescription.Length > 0)
                {
                    // Only the first character is raised, so 'from 8:00:00 AM ...' becomes 'From
                    // 8:00:00 AM ...' before the period is added.
                    strDescription = strDescription.Substring(0, 1).ToUpper() + strDescription.Substring(1);
                    strDescription += ".";
                }
                return strDescription;
            }
            catch (Exception exc)
            {
                Utilities.Utilities.CaptureException(exc, "ScheduleItem::ToEnglishString()");
                return "";
            }
            finally
            {
                // Clearing the locals here does not change the string already being returned.
                strDescription = null;
                strStartDate = null;
                strEndDate = null;
                strStartTime = null;
                strEndTime = null;
            }
		}

		/// <summary>
		/// Writes the fixed-width layout that Parse reads: field 0 is a flag plus eight characters,
		/// field 1 is eight characters, field 2 is a flag plus six, and fields 3 and 4 are six
		/// each. Two filler fields and the comma opening field 7 follow, and subclasses append to
		/// field 7. Unset MinValue parts become spaces of the same width, so the column positions
		/// never shift.
		/// </summary>
		public virtual string ToScheduleString()
		{
			// Variable declaration
			string				strItem;
			string				strDays;
			TimeSpan			spDuration;

			// Retrieve the general date information
			strItem = "";
			strItem += (m_bExcludeDate ? "X" : " ");

			// Are we using specific days?
			if (m_bUseDays)
			{
				// Append each requisite day
				strDays = "";
				// The letters are right-aligned in eight characters below, e.g. Monday to Friday
				// gives '   MTWHF'. The year slice Parse tries then holds letters and fails,
				// steering Parse to day parsing. With no days, the field is all spaces, and Parse
				// sets neither dates nor days.
				strDays += (m_eActiveDays & ActiveDays.Monday) != 0 ? "M" : "";
				strDays += (m_eActiveDays & ActiveDays.Tuesday) != 0 ? "T" : "";
				strDays += (m_eActiveDays & ActiveDays.Wednesday) != 0 ? "W" : "";
				strDays += (m_eActiveDays & ActiveDays.Thursday) != 0 ? "H" : "";
				strDays += (m_eActiveDays & ActiveDays.Friday) != 0 ? "F" : "";
				strDays += (m_eActiveDays & ActiveDays.Saturday) != 0 ? "S" : "";
				strDays += (m_eActiveDays & ActiveDays.Sunday) != 0 ? "U" : "";

				// Pad left to the requisite starting date position
				strItem += new String(' ', 8 - strDays.Length) + strDays;

				// Are we using specific dates?
			}
			else
			{
				// Retrieve the starting date
				if (m_dtStartDate.Equals(DateTime.MinValue))
				{
					strItem += "        ";
				}
				else
				{
					// MMddyyyy matches the slices Parse takes after the flag.
					strItem += String.Format("{0:MMddyyyy}", m_dtStartDate);
				}
			}
			strItem += ",";

			// Retrieve the ending date
			if (m_dtEndDate.Equals(DateTime.MinValue))
			{
				strItem += "        ";
			}
			else
			{
				strItem += String.Format("{0:MMddyyyy}", m_dtEndDate);
			}

			// Retrieve the general time information
			strItem += "," + (m_bExcludeTime ? "X" : " ");

			// Retrieve the starting time
			if (m_dtStartTime.Equals(DateTime.MinValue))
			{
				strItem += "      ";
			}
			else
			{
				// HH gives 24-hour hours, matching the two-digit hour slice Parse reads.
				strItem += String.Format("{0:HHmmss}", m_dtStartTime);
			}
			strItem += ",";

			// Retrieve the ending time
			if (m_dtEndTime.Equals(DateTime.MinValue))
			{
				strItem += "      ";
			}
			else
			{
				strItem += String.Format("{0:HHmmss}", m_dtEndTime);
			}

			// Retrieve the playback time
			spDuration = new TimeSpan(0, 0, m_iDisplayTime);
			// DisplayTime is split back into HHmmss, which Parse turns into seconds again; 90
			// seconds gives '000130'.
			strItem += "," + String.Format("{0:00}{1:00}{2:00}", spDuration.Hours, spDuration.Minutes, spDuration.Seconds);

			// Add the remaining spaces as postion cannout be changed
			strItem += ",                    , ,";

			// Return the constructed string
			return strItem;
		}
		#endregion

    }
}
