namespace QuaveZa.Agent.Projects
{
    using System;
    using System.Collections;
    using System.IO;
    using QuaveZa.Agent.Devices;
    using QuaveZa.Agent.Utilities;

    /// <summary>Encapsulation for .txt schedules.  Must be a plain text file.</summary>
    public class Schedule : IDisposable
    {
        /// <summary>
        /// IsDefaultSchedule compares against this lower-case name after lowering the file's name.
        /// </summary>
        public const string FILENAME_DEFAULT = "playlist.txt";
        /// <summary>
        /// Save always writes this version, whatever version was loaded.
        /// </summary>
        public const double VERSION_LATEST = 2.0;

        private string m_strFileName;
        private string m_strName = "";
        private double m_dVersion;
        /// <summary>
        /// Null until Load or AddItem runs; Length, the indexer, Dispose and Save throw or fail
        /// until then.
        /// </summary>
        private ArrayList m_arrItems;

        /// <summary>Provide functional but read only access to the member that caches the file name.</summary>
        public string FileName { get { return m_strFileName; } }

        /// <summary>Provide access to the member that caches the playlist's name.</summary>
        public string Name { get { return m_strName; } set { m_strName = value; } }

        /// <summary>Provide access to the member that caches the playlist's version.</summary>
        public double Version { get { return m_dVersion; } }

        /// <summary>Provide access to the member that caches the playlist's count of items.</summary>
        public int Length { get { return m_arrItems.Count; } }

        /// <summary>Provide array like access to the item list.</summary>
        /// <param name="iIndex">Index of the item to manipulate.</param>
        /// <returns>Handle on the desired item.</returns>
        public ScheduleItem this[int iIndex]
        {
            get { return (ScheduleItem)(m_arrItems[iIndex]); }
            set { m_arrItems[iIndex] = value; }
        }

        public enum Load_Results : byte
        {
            Success = 0,
            Failure_FileNotFound = 1,
            Failure_IOError = 2,
            Failure_InvalidFormat = 3,
            Failure_InvalidVersionInfo = 4,
        }

        public enum Save_Results : int
        {
            Failure_UnknownError = -1,
            Success = 0,
            Failure_IOError = 1,
        }

        public Schedule()
        {
        } // Schedule()

        /// <summary>Free all resources utilized by the object.</summary>
        public void Dispose()
        {
            try
            {
                // Throws when no items have been loaded; the exception is only captured.
                foreach (ScheduleItem itm in m_arrItems)
                    itm.Dispose();
                m_arrItems.Clear();
                m_arrItems = null;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Schedule::Dispose()");
            }
        } // Dispose()

        /// <summary>Check to see if the loaded schedule is a default schedule.</summary>
        /// <returns>True if the schedule is the default one.  False otherwise.</returns>
        public bool IsDefaultSchedule()
        {
            FileInfo fi = null;

            try
            {
                fi = new FileInfo(m_strFileName);
                // ToLower uses the current culture; the name without a path must equal
                // "playlist.txt".
                return fi.Name.ToLower().Equals(Schedule.FILENAME_DEFAULT);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Schedule::IsDefaultSchedule()");
                return false;
            }
            finally
            {
                fi = null;
            }
        } // IsDefaultSchedule()

        /// <summary>Provide a string that represents the schedule.</summary>
        /// <returns>String that represents the playlist.</returns>
        public override string ToString()
        {
            try
            {
                return m_strName;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Schedule::ToString()");
                return "";
            }
        } // ToString()

        /// <summary>Add an item to the schedule.  Add to end.</summary>
        /// <param name="schItem">Schedule item to add.</param>
        /// <returns>Index of the added item, or -1 on failure.</returns>
        public int AddItem(ScheduleItem schItem)
        {
            try
            {
                // int.MaxValue is always at least Count, so the item is appended.
                return AddItem(schItem, int.MaxValue);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Schedule::AddItem()");
                return -1;
            }
        } // AddItem()

        /// <summary>Add an item to the schedule at a specified position.</summary>
        /// <param name="schItem">Schedule item to add.</param>
        /// <param name="iPosition">Zero based index of insertion position.</param>
        /// <returns>Index of the added item, or -1 on failure.</returns>
        public int AddItem(ScheduleItem schItem, int iPosition)
        {
            try
            {
                if (m_arrItems == null)
                    m_arrItems = new ArrayList();

                // A negative position inserts at the front instead of failing.
                if (iPosition < 0)
                {
                    m_arrItems.Insert(0, schItem);
                    return 0;
                }
                else if (iPosition >= m_arrItems.Count)
                    return m_arrItems.Add(schItem);

                // Item Position fields are not renumbered after an insertion.
                m_arrItems.Insert(iPosition, schItem);
                return iPosition;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Schedule::AddItem()-1");
                return -1;
            }
        } // AddItem()

        /// <summary>Load a schedule item text file into the Schedule object.</summary>
        /// <param name="strFile">File to load.  Must be a .TXT file.</param>
        /// <returns>Indicator of success or failure.</returns>
        public Load_Results Load(string strFile)
        {
            FileInfo fi = null;
            TextReader tr = null;
            int iCounter = 0;
            string strLine = null;
            string[] astrInfo = null;

            try
            {
                //////////////////////////////////
                // Create a container for hold our items.
                m_arrItems = new ArrayList();

                //////////////////////////////////
                // Validate the incoming file.
                fi = new FileInfo(strFile);
                if (!fi.Exists)
                    return Load_Results.Failure_FileNotFound;

                //////////////////////////////////
                // Extract the version and title from the first line.
                tr = new StreamReader(fi.FullName);
                // The first line is "version *name"; an empty file makes strLine null and the load
                // ends as Failure_IOError.
                strLine = tr.ReadLine();
                astrInfo = strLine.Split('*');

                // A non-numeric version ends the load as Failure_InvalidVersionInfo.
                if (!double.TryParse(astrInfo[0].Trim(), out m_dVersion))
                    return Load_Results.Failure_InvalidVersionInfo;

                // The name keeps any leading space after '*', since only the version is trimmed.
                if ((astrInfo.Length > 1) && (astrInfo[1].Length > 0))
                    m_strName = astrInfo[1];
                else
                    m_strName = "Unnamed Schedule";

                //////////////////////////////////
                // Pass through the remainin lines and parse them.
                while (tr.Peek() != -1)
                {
                    string strLocal = null;
                    ScheduleItem objLocal = null;

                    try
                    {
                        strLocal = tr.ReadLine();
                        // Blank lines become BlankItem so that item positions still match file
                        // lines.
                        if (strLocal.Length > 0)
                            objLocal = ScheduleItem.Parse(strLocal);
                        else
                            objLocal = new BlankItem();
                        // Positions start at 1 for the first line after the header.
                        objLocal.Position = ++iCounter;

                        m_arrItems.Add(objLocal);
                    }
                    catch (Exception exc)
                    {
                        Utilities.CaptureException(exc, "Schedule::Load()");
                        // One bad line stops the load; earlier items stay in the list and the file
                        // name is not updated.
                        return Load_Results.Failure_InvalidFormat;
                    }
                    finally
                    {
                        strLocal = null;
                        objLocal = null;
                    }
                }

                // The name is stored only after every line parses.
                m_strFileName = fi.FullName;
                return Load_Results.Success;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Schedule::Load()-1");
                return Load_Results.Failure_IOError;
            }
            finally
            {
                if (tr != null) tr.Close();
                fi = null;
                strLine = null;
                astrInfo = null;
                tr = null;
            }
        } // Load()

        /// <summary>Save the currently loaded schedule to a text file.</summary>
        /// <param name="strFile">File to save to.</param>
        /// <returns>Indicator of success or failure.</returns>
        public Save_Results Save(string strFile)
        {
            TextWriter tw = null;

            try
            {
                // This overwrites the target; a failure partway leaves a partial file.
                tw = new StreamWriter(strFile);

                ////////////////////////////////
                // Save the version info and schedule name.
                tw.WriteLine(string.Format("{0:0.00} *{1}", VERSION_LATEST, m_strName));

                ////////////////////////////////
                // Save the actual schedule.
                foreach (ScheduleItem schItem in m_arrItems)
                    tw.WriteLine(schItem.ToScheduleString());

                ////////////////////////////////
                // Cache the file name for future reference.
                m_strFileName = strFile;

                return Save_Results.Success;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Schedule::Save()-1");
                return Save_Results.Failure_IOError;
            }
            finally
            {
                if (tw != null)
                {
                    tw.Close();
                    tw.Dispose();
                }
                tw = null;
            }
        } // Save()

        /// <summary>
        /// If nothing was loaded or saved yet, the file name is null, the writer cannot be created,
        /// and Failure_IOError is returned.
        /// </summary>
        public Save_Results Save()
        {
            try
            {
                return Save(m_strFileName);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "Schedule::Save()");
                return Save_Results.Failure_UnknownError;
            }
        } // Save()
    }
}
