namespace QuaveZa.Agent.Projects
{
    using System;
    using QuaveZa.Agent.Utilities;

    // A page to display a full screen video.
    public class FullVideoItem : ScheduleItem
    {
        // Parameterless constructor.
        public FullVideoItem()
        {
        }

        // Construct a full video item from a generic item.
        public FullVideoItem(ScheduleItem schSource)
        {
            // Only the listed base fields are copied; a base field not named here keeps its
            // default value.
            try
            {
                //////////////////////////
                // Copy all the base data.
                this.Days = schSource.Days;
                this.AdditionalInfo = schSource.AdditionalInfo;
                // If the source is null every copy fails at the first line and the item stays
                // default.
                this.DisplayTime = schSource.DisplayTime;
                this.EndDate = schSource.EndDate;
                this.EndTime = schSource.EndTime;
                this.ExcludeDate = schSource.ExcludeDate;
                this.ExcludeTime = schSource.ExcludeTime;
                this.StartDate = schSource.StartDate;
                this.StartTime = schSource.StartTime;
                this.UseDays = schSource.UseDays;

                //////////////////////////
                // And then add the specific bits.
                this.ApparentType = ItemType.FullVideoItem;
                // Position is copied after the type so that the item keeps its place when a
                // generic item is replaced by this subclass.
                this.Position = schSource.Position;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "FullVideoItem::FullVideoItem()");
            }
        }

        // Provide English description of the event.
        public override string ToEnglishString()
        {
            string strResult = null;

            try
            {
                // The trailing space separates this phrase from the base description that follows.
                strResult = "Display full screen video ";
                strResult += base.ToEnglishString();

                return strResult;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "FullVideoItem::ToEnglishString()");
                return "";
            }
            finally
            {
                strResult = null;
            }
        }

        // Provide a string to encode the item for the schedule playlist file.
        public override string ToScheduleString()
        {
            try
            {
                // The "<FULL VIDEO> 0" marker is appended after the base fields; the reader of the
                // playlist file depends on this exact text.
                return (base.ToScheduleString() + "<FULL VIDEO> 0");
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "FullVideoItem::ToScheduleString()");
                return "";
            }
        }
    }
}
