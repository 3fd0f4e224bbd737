/*
 * Represents a schedule entry whose additional info names a transition, such as '<CUT>' or
 * '<DISSOLVE> M'. Parse builds a base item and hands it to the copying constructor, which takes
 * every property and decodes the transition from AdditionalInfo. ToScheduleString appends the tag
 * back after the base layout. Because the tag starts with '<' but is neither '<O>' nor '<FULL
 * VIDEO>', Parse classifies the line as a transition again.
 */
using System;
using QuaveZa.Agent.Util;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects
{
	public class TransitionItem : ScheduleItem
	{
		#region Embedded Types

		public enum Transitions
		{
			Cut,
			DissolveSlow,
			DissolveMedium,
			DissolveFast
		}
		#endregion

		#region Attributes

		private Transitions						m_eTransition;
		#endregion 

		#region Properties

		public Transitions Transition
		{
			get { return m_eTransition; }
			set { m_eTransition = value; }
		}
		#endregion

		#region Constructors and Destructors

		public TransitionItem()
			: base()
		{
		}

		/// <summary>
		/// Copies each property in turn, forces ApparentType, and then decodes the transition. If
		/// anything throws, the error is logged, and any properties not yet copied keep their
		/// defaults.
		/// </summary>
		public TransitionItem(ScheduleItem schSource)
		{
			try 
			{
				Days = schSource.Days;
				AdditionalInfo = schSource.AdditionalInfo;
				DisplayTime = schSource.DisplayTime;
				EndDate = schSource.EndDate;
				EndTime = schSource.EndTime;
				ExcludeDate = schSource.ExcludeDate;
				ExcludeTime = schSource.ExcludeTime;
				StartDate = schSource.StartDate;
				StartTime = schSource.StartTime;
				UseDays = schSource.UseDays;
				ApparentType = ScheduleItem.ItemType.TransitionItem;
				Position = schSource.Position;
				Transition = ParseTransition(AdditionalInfo);
			}
			catch (Exception exc) 
			{
				Debug.CaptureException(exc);
				Utilities.Utilities.CaptureException(exc, "TransitionItem::TransitionItem()");
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Takes the text between the first '&lt;' and the first '&gt;' and uppercases it; for a
		/// dissolve, it also reads the trimmed rate after '&gt;'. Example: '&lt;Dissolve&gt; m'
		/// gives DISSOLVE with rate M, so DissolveMedium. An unknown name or rate, a missing
		/// bracket or null input all give Cut.
		/// </summary>
		public static Transitions ParseTransition(string strTransition)
		{
			// Variable declaration
			int							iStartPos;
			int							iEndPos;
			string						strPartialTransition = null;
			string						strRate = null;

			try
			{
				// Get the start and ending position
				iStartPos = strTransition.IndexOf("<");
				iEndPos = strTransition.IndexOf(">");

				// Find the transition
				strPartialTransition = strTransition.Substring(iStartPos + 1, iEndPos - iStartPos - 1);
				strPartialTransition = strPartialTransition.ToUpper();

				// Cut
				if (strPartialTransition.StartsWith("CUT"))
				{
					return Transitions.Cut;
					// Dissolve
				}
				else if (strPartialTransition.StartsWith("DISSOLVE"))
				{
					// Parse the rate
					strRate = strTransition.Substring(iEndPos + 1).Trim().ToUpper();

					// Slow
					if (strRate.Equals("S"))
					{
						return Transitions.DissolveSlow;
						// Medium
					}
					else if (strRate.Equals("M"))
					{
						return Transitions.DissolveMedium;
						// Fast
					}
					else if (strRate.Equals("F"))
					{
						return Transitions.DissolveFast;
						// Unknown, use cut
					}
					else
					{
						return Transitions.Cut;
					}
					// Unknown, use cut
				}
				else
				{
					return Transitions.Cut;
				}
			}
			catch (Exception exc) 
			{
				Debug.CaptureException(exc);
				Utilities.Utilities.CaptureException(exc, "TransitionItem::ParseTransition()");
				return Transitions.Cut;
			}
			finally
			{
				strRate = null;
				strPartialTransition = null;
			}
		}
		
		/// <summary>
		/// The base output ends with the comma that opens field 7, so the tag becomes that field.
		/// For example, DissolveFast adds '&lt;DISSOLVE&gt; F', which ParseTransition reads back as
		/// DissolveFast. Any exception gives an empty string.
		/// </summary>
		public override string ToScheduleString()
		{
			// Variable declaration
			string					strString = null;

			try
			{
				// Let the base complete the string
				strString = base.ToScheduleString();

				// Append the transition
				if (m_eTransition == Transitions.Cut)
				{
					return strString + "<CUT>";

				}
				else if (m_eTransition == Transitions.DissolveFast)
				{
					return strString + "<DISSOLVE> F";

				}
				else if (m_eTransition == Transitions.DissolveMedium)
				{
					return strString + "<DISSOLVE> M";

				}
				else if (m_eTransition == Transitions.DissolveSlow)
				{
					return strString + "<DISSOLVE> S";

				}
				else
				{

					return (strString + "");
				}
			}
			catch (Exception exc) 
			{
				Debug.CaptureException(exc);
				Utilities.Utilities.CaptureException(exc, "TransitionItem::ToScheduleString()");
				return "";
			}
		}

		/// <summary>
		/// Returns a readable name; values outside the four members give 'Unknown'.
		/// </summary>
		public static string ToString(Transitions eTransition)
		{
			try 
			{
				if (eTransition == Transitions.Cut)
				{
					return "Cut";
				}
				else if (eTransition == Transitions.DissolveSlow)
				{
					return "Dissolve Slow";
				}
				else if (eTransition == Transitions.DissolveMedium)
				{
					return "Dissolve Medium";
				}
				else if (eTransition == Transitions.DissolveFast)
				{
					return "Dissolve Fast";
				}
				else
				{
					return "Unknown";
				}
			}
			catch (Exception exc) 
			{
				Debug.CaptureException(exc);
				Utilities.Utilities.CaptureException(exc, "TransitionItem::ToString()");
				return "Unknown";
			}
		}
		#endregion
	}
}
