/*
 * Represents an empty schedule slot: a ScheduleItem whose ApparentType is BlankItem and whose
 * English, schedule and plain string forms are all empty. The copy constructor takes over a source
 * item's dates, times, days, extra info and position, so the blank occupies the same schedule
 * settings.
 */
using System;

using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Projects
{
	/// <summary>
	/// Summary description for BlankItem.
	/// </summary>
	public class BlankItem : ScheduleItem
	{
		// Constructors

		public BlankItem()
		{
			try
			{
				this.ApparentType = ScheduleItem.ItemType.BlankItem;
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "BlankItem::BlankItem()");
			}
		}

		/// <summary>
		/// A null source throws on the first read and is captured, and ApparentType is then left
		/// unset by this constructor.
		/// </summary>
		public BlankItem(ScheduleItem schSource)
		{
			try
			{
				this.Days = schSource.Days;

				this.AdditionalInfo = schSource.AdditionalInfo;
				this.DisplayTime = schSource.DisplayTime;
				this.EndDate = schSource.EndDate;
				this.EndTime = schSource.EndTime;
				this.ExcludeDate = schSource.ExcludeDate;
				this.ExcludeTime = schSource.ExcludeTime;
				this.StartDate = schSource.StartDate;
				this.StartTime = schSource.StartTime;
				this.UseDays = schSource.UseDays;
				this.ApparentType = ScheduleItem.ItemType.BlankItem;
				this.Position = schSource.Position;
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "BlankItem::BlankItem()-1");
			}
		}
		// End: Constructors

		// Overrides

		public override string ToEnglishString()
		{
			try
			{
				return "";
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "BlankItem::ToEnglishString()");

				return "";
			}
		}

		public override string ToScheduleString()
		{
			try
			{
				return "";
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "BlankItem::ToScheduleString()");

				return "";
			}
		}

		public override string ToString()
		{
			try
			{
				return "";
			}
			catch (Exception exp)
			{
				Utilities.Utilities.CaptureException(exp, "BlankItem::ToString()");

				return "";
			}
		}
		// End: Overrides
	}
}
