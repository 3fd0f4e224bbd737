namespace QuaveZa.Agent.Projects
{
    using System;
    using QuaveZa.Agent.Utilities;

    // Class to display a static page.
    public class PageItem : ScheduleItem
    {
        // Cache the page to display.
        private string m_strPage = "";
        /// <summary>Access to the member that caches the page to display.</summary>
        public string Page { get { return m_strPage; } set { m_strPage = value; } }

        // Parameterless constructor.
        public PageItem()
        {
        }

        // Construct a static page item from a generic item.
        public PageItem(ScheduleItem schSource)
        {
            // The whole AdditionalInfo becomes the page name, with no marker to strip.
            try
            {
                //////////////////////////
                // Copy all the base data.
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

                //////////////////////////
                // And then add the specific bits.
                this.ApparentType = ItemType.PageItem;
                this.Position = schSource.Position;

                this.Page = this.AdditionalInfo;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "PageItem::PageItem()");
            }
        }

        // Provide English description of the event.
        public override string ToEnglishString()
        {
            string strResult = null;

            try
            {
                // The page is quoted so that names with spaces read clearly.
                strResult = "Display the page \"" + Page + "\" ";
                strResult += base.ToEnglishString();

                return strResult;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "PageItem::ToEnglishString()");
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
                // No marker is added; the page name alone follows the base fields, matching how
                // the constructor reads it.
                return (base.ToScheduleString() + m_strPage);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "PageItem::ToScheduleString()");
                return "";
            }
        }
    }
}
