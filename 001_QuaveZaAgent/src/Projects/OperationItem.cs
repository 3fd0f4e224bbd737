namespace QuaveZa.Agent.Projects
{
    using System;
    using QuaveZa.Agent.Devices;
    using QuaveZa.Agent.Utilities;

    // Class to send a set of commands.
    public class OperationItem : ScheduleItem
    {
        // Cache the commands to be sent.
        private string m_strCommands = "";
        /// <summary>Access to the member that caches the commands to be sent.</summary>
        public string Commands { get { return m_strCommands; } set { m_strCommands = value; } }

        // Parameterless constructor.
        public OperationItem()
        {
        }

        // Construct an operation item from a generic item.
        public OperationItem(ScheduleItem schSource)
        {
            // Commands is taken from AdditionalInfo, so that value must be copied first.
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
                this.ApparentType = ItemType.OperationItem;
                this.Position = schSource.Position;

                // Text after the first ">" is kept; with no ">" IndexOf gives -1, so the whole
                // string is used. For "<O> A B" Commands becomes "A B".
                this.Commands = this.AdditionalInfo.Substring(this.AdditionalInfo.IndexOf(">") + 1).Trim();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "OperationItem::OperationItem()");
            }
        }

        // Provide English description of the event.
        public override string ToEnglishString()
        {
            // The description names the first command, then " ... " if more follow; a page or full
            // video command is moved to the front and ends the scan.
            Command[] arrCommands = null;
            bool bFirst = false;
            bool bSecond = false;
            string strResult = null;

            try
            {
                arrCommands = Command.Parse(this.Commands);
                if (arrCommands != null)
                {
                    foreach (Command cmd in arrCommands)
                    {
                        if ((cmd.code == Command.CommandCodes.Display_Page) || (cmd.code == Command.CommandCodes.Display_FullVideo))
                        {
                            // A command read before it follows after " and ".
                            strResult = cmd.ToDescriptiveString() + (bFirst ? " and " + strResult : " ");
                            break;
                        }

                        if (!bFirst)
                        {
                            strResult += cmd.ToDescriptiveString() + " ";
                            bFirst = true;
                        }
                        else
                            bSecond = true;
                    }
                    // Each phrase ends with a space before the base text.
                    if (bSecond)
                        strResult += "... ";
                }
                strResult += base.ToEnglishString();

                return strResult;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "OperationItem::ToEnglishString()");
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
                // The "<O> " marker lets the constructor find the commands after ">" when the line
                // is read back.
                return (base.ToScheduleString() + "<O> " + m_strCommands);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "OperationItem::ToScheduleString()");
                return "";
            }
        }
    }
}
