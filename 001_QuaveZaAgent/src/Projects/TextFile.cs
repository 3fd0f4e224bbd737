namespace QuaveZa.Agent.Projects
{
    using System;
    using System.IO;
    using QuaveZa.Agent.Utilities;

    // Class for loading, saving, and modifying a plain text file.
    public class TextFile : IDisposable
    {
        // Member caching file watcher.
        private FileSystemWatcher m_fsw;

        // Create a member to contain the data.
        private string m_strData = "";

        // Create a member to hold the file name the the file.
        private string m_strFileName = "";

        // Create a member caching if the class should maintain its
        // own data or defer to external events.
        private bool m_bAutonomous;

        /// <summary>
        /// Numeric codes are kept stable; callers may compare or store them as bytes, so new values
        /// go at the end.
        /// </summary>
        public enum Load_Results : byte
        {
            Success = 0,
            Failure_UnknownError = 1,
            Failure_FileNotFound = 2,
            Failure_InvalidFormat = 3,
            Failure_FileAccess = 4
        }

        /// <summary>
        /// Failure_UnknownError is negative so callers can test success with a sign check only if
        /// they also treat positive codes as failures.
        /// </summary>
        public enum Save_Results : int
        {
            Failure_UnknownError = -1,
            Success = 0,
            Failure_MissingFileName = 1,
            Failure_FileExists = 2,
            Failure_InvalidFormat = 3,
            Failure_ReadOnly = 4,
            Failure_FileAccess = 5
        }

        // \brief Delegate for processing change events.
        public delegate void Changed_Delegate();

        // \brief Change event.
        public event Changed_Delegate Changed;

        // \brief Delegate for processing delete events.
        public delegate void Deleted_Delegate();

        // \brief Delete event.
        public event Deleted_Delegate Deleted;

        // \brief Delegate for processing rename events.
        public delegate void Renamed_Delegate(string strOldName, string strNewName);

        // \brief Rename event.
        public event Renamed_Delegate Renamed;

        /// <summary>Access the text data stored in the object.</summary>
        public string Data
        {
            get { return m_strData; }
            set { m_strData = value; }
        }

        /// <summary>Gets or sets if the class should maintain its own data.</summary>
        public bool Autonomous
        {
            get { return m_bAutonomous; }
            set { m_bAutonomous = value; }
        }

        /// <summary>Provide indirect access to the internal file name.</summary>
        public string FileName
        {
            get { return m_strFileName; }
        }

        /// <summary>Provides indirect access to the internal file name without path information.</summary>
        public string Name
        {
            // Returns the empty string instead of throwing when the stored name cannot form a
            // FileInfo, such as when no file has been loaded yet.
            get
            {
                FileInfo fiFile = null;

                try
                {
                    fiFile = new FileInfo(m_strFileName);
                    return fiFile.Name;
                }
                catch (Exception exc)
                {
                    Utilities.CaptureException(exc, "TextFile::Name()");
                    return "";
                }
                finally
                {
                    fiFile = null;
                }
            }
        }

        // Constructor.
        public TextFile()
        {
            // The field already starts empty; this only resets it.
            try
            {
                m_strData = "";
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "TextFile::TextFile()");
            }
        }

        // Overloaded constructor.
        public TextFile(string strMessage)
        {
            try
            {
                // A TextFile built this way has text but no file name, so Save() returns
                // Failure_MissingFileName until a named Save succeeds.
                m_strData = strMessage;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "TextFile::TextFile()-1");
            }
        }

        // IDisposable Dispose function.
        public void Dispose()
        {
            try
            {
                // Releasing the watcher here stops further Changed, Deleted and Renamed events
                // reaching this object after disposal.
                if (m_fsw != null)
                    m_fsw.Dispose();
                m_fsw = null;

                // Data returns null after disposal; Save still guards against null data, but other
                // readers of Data may not.
                m_strData = null;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "TextFile::Dispose()");
            }
        }

        // ---------- PRIVATE ----------

        // Utility to attach a file watch to the specified file.
        private void ConfigureFileWatcher()
        {
            // Called after every successful load or save, so the watcher always follows the most
            // recent file name.
            FileInfo fiFile = null;

            try
            {
                //////////////////////////
                // If the current file watcher is defined, then release it.
                if (m_fsw != null)
                {
                    // Events are switched off before disposing so that an old watcher cannot raise
                    // events for the file that is being replaced.
                    m_fsw.EnableRaisingEvents = false;
                    m_fsw.Dispose();
                    m_fsw = null;
                }

                //////////////////////////
                // Make sure we have a valid file name before we continue.
                fiFile = new FileInfo(m_strFileName);
                // If the file does not exist no watcher is made, and outside changes go unseen
                // until the next successful load or save.
                if (fiFile.Exists)
                {
                    //////////////////////////
                    // Setup the file watcher for the new file.  Attach the event handlers.
                    m_fsw = new FileSystemWatcher(fiFile.Directory.FullName, fiFile.Name);
                    // These handlers run on a thread-pool thread, not the UI thread, so
                    // subscribers to Changed, Deleted and Renamed must marshal any form updates
                    // themselves.
                    m_fsw.Changed += new FileSystemEventHandler(m_fsw_Changed);
                    m_fsw.Deleted += new FileSystemEventHandler(m_fsw_Deleted);
                    m_fsw.Renamed += new RenamedEventHandler(m_fsw_Renamed);
                    m_fsw.EnableRaisingEvents = true;
                }
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "TextFile::ConfigureFileWatcher()");
            }
            finally
            {
                fiFile = null;
            }
        }

        // Handlers for the file watcher events.
        private void m_fsw_Changed(object sender, FileSystemEventArgs e)
        {
            // A single outside write can raise several Changed notifications, so the file may be
            // reloaded and Changed raised more than once.
            try
            {
                //////////////////////////
                // If we're charged with maintaining our own data, then ignore all network
                // notifications.
                if (m_bAutonomous)
                    return;

                //////////////////////////
                // Re-load the internal editor.
                Load(m_strFileName);

                //////////////////////////
                // Raise the changed event.
                if (Changed != null)
                    Changed();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "TextFile::m_fsw_Changed()");
            }
        }

        /// <summary>
        /// The file name is kept after deletion, so a later Save() writes the file again under the
        /// old name.
        /// </summary>
        private void m_fsw_Deleted(object sender, FileSystemEventArgs e)
        {
            try
            {
                //////////////////////////
                // If we're charged with maintaining our own data, then ignore all network
                // notifications.
                if (m_bAutonomous)
                    return;

                //////////////////////////
                // Clear the internal editor.
                m_strData = "";

                //////////////////////////
                // Raise the deleted event.
                if (Deleted != null)
                    Deleted();
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "TextFile::m_fsw_Deleted()");
            }
        }

        /// <summary>
        /// The stored name follows the rename, and the watcher is set up again for the new name.
        /// </summary>
        private void m_fsw_Renamed(object sender, RenamedEventArgs e)
        {
            try
            {
                //////////////////////////
                // If we're charged with maintaining our own data, then ignore all network
                // notifications.
                if (m_bAutonomous)
                    return;

                // Without this, a later Save() would recreate the file under its old name.
                m_strFileName = e.FullPath;
                ConfigureFileWatcher();

                //////////////////////////
                // Raise the renamed event.
                if (Renamed != null)
                    Renamed(e.OldFullPath, e.FullPath);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "TextFile::m_fsw_Renamed()");
            }
        }

        // ---------- PUBLIC ----------

        // Function to load a file into the object.
        public Load_Results Load(string strFileName)
        {
            // A failed load leaves the earlier data, file name and watcher in place.
            FileInfo fiFile = null;
            TextReader trStream = null;

            try
            {
                ///////////////////////////////////
                // Make sure "strFileName" points to an existing file.
                fiFile = new FileInfo(strFileName);
                // The name check is on the extension only; files in other formats with a .txt
                // extension load as text.
                if (!fiFile.Exists)
                    return Load_Results.Failure_FileNotFound;

                ///////////////////////////////////
                // Make sure "strFileName" is a text file.
                if (!fiFile.Extension.ToLower().EndsWith(".txt"))
                    return Load_Results.Failure_InvalidFormat;

                ///////////////////////////////////
                // Extract the entire contents of the file into the internal member.
                try
                {
                    // StreamReader detects the encoding from a byte order mark and otherwise reads
                    // UTF-8.
                    trStream = new StreamReader(new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                    m_strData = trStream.ReadToEnd();
                }
                catch (Exception exc)
                {
                    // Data may already be partly replaced if ReadToEnd fails, but the file name
                    // keeps its old value.
                    Utilities.CaptureException(exc, "TextFile::Load()-1");
                    return Load_Results.Failure_FileAccess;
                }

                ///////////////////////////////////
                // Cache the file name for future reference.
                m_strFileName = strFileName;

                ///////////////////////////////////
                // Cofigure the file watcher.
                ConfigureFileWatcher();

                ///////////////////////////////////
                // Everything succeded.  Go home.
                return Load_Results.Success;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "TextFile::Load()-2");
                return Load_Results.Failure_UnknownError;
            }
            finally
            {
                // Also runs after an early return, so the reader is always closed.
                if (trStream != null)
                {
                    trStream.Close();
                    trStream.Dispose();
                }
                trStream = null;

                fiFile = null;
            }
        }

        // Save the currently loaded file.
        public Save_Results Save()
        {
            // Passing true here lets the file be overwritten, unlike Save(string), which refuses
            // an existing target.
            try
            {
                //////////////////////////
                // Make sure we have a file name to save to.
                if (m_strFileName == null || m_strFileName.Equals(""))
                    return Save_Results.Failure_MissingFileName;

                return Save(m_strFileName, true);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "TextFile::Save()");
                return Save_Results.Failure_UnknownError;
            }
        }

        // Save the currently loaded file to a different name.
        public Save_Results Save(string strFileName)
        {
            // A copy cannot overwrite an existing file; Failure_FileExists is returned instead.
            try
            {
                return Save(strFileName, false);
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "TextFile::Save()-1");
                return Save_Results.Failure_UnknownError;
            }
        }

        // Save the currently loaded file to a different name optionally overwriting existing files.
        public Save_Results Save(string strFileName, bool bOverwrite)
        {
            // Load accepts only .txt, but saving accepts any extension in
            // Project.TextFileExtensions, so a saved file may not load back.
            bool bFormatValid = false;
            FileInfo fiFile = null;
            TextWriter twStream = null;

            try
            {
                ///////////////////////////////////
                // Make sure we have a file name to save to.
                if (strFileName == null || strFileName.Equals(""))
                    return Save_Results.Failure_MissingFileName;

                ///////////////////////////////////
                // Make sure we can overwrite (or that the target doesn't exist).
                fiFile = new FileInfo(strFileName);
                // Existence is checked before format and read-only, so an existing target without
                // overwrite reports Failure_FileExists even if its extension is invalid.
                if (fiFile.Exists && !bOverwrite)
                    return Save_Results.Failure_FileExists;

                ///////////////////////////////////
                // Make sure "strFileName" is a text file.
                foreach (string strExtension in Project.TextFileExtensions)
                {
                    // Matching ignores case, so ".TXT" and ".txt" are both accepted.
                    if (fiFile.Extension.Equals(strExtension, StringComparison.InvariantCultureIgnoreCase))
                        bFormatValid = true;
                }
                if (!bFormatValid)
                    return Save_Results.Failure_InvalidFormat;

                ///////////////////////////////////
                // If the destination target exists, verify that it's not ready only.
                if (fiFile.Exists && ((fiFile.Attributes & FileAttributes.ReadOnly) > 0))
                    return Save_Results.Failure_ReadOnly;

                ///////////////////////////////////
                // Save the contents of the file.
                try
                {
                    // The own watcher stops first, so it cannot reload the truncated file into the
                    // data being written; ConfigureFileWatcher starts it again.
                    if (m_fsw != null)
                        m_fsw.EnableRaisingEvents = false;
                    // FileMode.Create truncates any existing file, so a write that fails partway
                    // leaves it shortened.
                    twStream = new StreamWriter(new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
                    // Null data, for example after Dispose, writes an empty file instead of
                    // throwing.
                    if (m_strData != null)
                        twStream.Write(m_strData);
                }
                catch (Exception exc)
                {
                    Utilities.CaptureException(exc, "TextFile::Save()-2");
                    ConfigureFileWatcher();
                    return Save_Results.Failure_FileAccess;
                }

                ///////////////////////////////////
                // Cache the file name for future reference.
                m_strFileName = strFileName;

                ///////////////////////////////////
                // Cofigure the file watcher.
                ConfigureFileWatcher();

                ///////////////////////////////////
                // Everything succeded.  Go home.
                return Save_Results.Success;
            }
            catch (Exception exc)
            {
                Utilities.CaptureException(exc, "TextFile::Save()-3");
                return Save_Results.Failure_UnknownError;
            }
            finally
            {
                if (twStream != null)
                {
                    twStream.Close();
                    twStream.Dispose();
                }
                twStream = null;

                fiFile = null;
            }
        }
    }
}
