namespace QuaveZa.Agent
{
    using System;
    using System.IO;
    using System.Reflection;
    using QuaveZa.Agent.Utilities;

    /// <summary>
    /// Provides access to binary resources
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Results returned
        /// </summary>
        public enum SaveResourceToFile_Results : byte
        {
            /// <summary>
            /// Success is zero and each failure step has its own explicit code, so callers can tell
            /// which step failed.
            /// </summary>
            Success = 0, 
            Failure_ResourceNotSpecified = 1,
            Failure_ExternalNameNotSpecified = 2,
            Failure_ResourceNotFound = 3,
            Failure_FileWrite = 4,
        }

        /// <summary>
        /// [STATIC] Returns the resource in byte form
        /// </summary>
        /// <param name="strName">Local name of the resource</param>
        /// <returns>$byte[]</returns>
        public static byte[] GetResource(string strName)
        {
            //---------------------------------
            //  DECLARATIONS
            //---------------------------------
            Assembly        asmMain     = null;
            Stream          stmReader   = null;	
            byte[]			bdata;
            //---------------------------------
            //  Open assembly and get stream to
            //  resource
            //---------------------------------
            try
            {
                asmMain = typeof(Resources).Assembly;
                // Resource names are relative to the "QuaveZa.Agent.res." prefix, so "x.bin"
                // looks up "QuaveZa.Agent.res.x.bin". A missing resource returns a null stream
                // here. The Length access below then throws, so a missing resource also ends with
                // null returned.
                stmReader = asmMain.GetManifestResourceStream("QuaveZa.Agent.res." + strName);
            }
            catch (Exception Ex)
            {
                Utilities.Utilities.CaptureException(Ex, "Resources::GetResource()");
                return null;
            }
            //---------------------------------
            //  Copy stream to buffer and close
            //---------------------------------
            try
            {
                // The buffer is sized to the whole stream. The int cast limits a resource to
                // int.MaxValue bytes.
                bdata = new byte[stmReader.Length];
                stmReader.Read(bdata, 0, (int)stmReader.Length);
            }
            catch (Exception ex)
            {
                Utilities.Utilities.CaptureException(ex, "Resources::GetResource()-1");
                return null;
            }
            finally
            {
                // Runs on both the success and failure paths, before either return.
                if (stmReader != null) stmReader.Close();
            }

            return bdata;
        }

        /// <summary>
        /// [STATIC] Saves the passed resource to a file
        /// </summary>
        /// <param name="strResource">Name of resource</param>
        /// <param name="strFile">Name of file</param>
        /// <returns>$SaveResourceToFile_Results</returns>
        public static SaveResourceToFile_Results SaveResourceToFile(string strResource, string strFile)
        {
            //**********************************
            //  Validate parameters
            //**********************************
            if (strResource == null || strResource.Length == 0)
            {
                return SaveResourceToFile_Results.Failure_ResourceNotSpecified;
            }

            if (strFile == null || strFile.Length == 0)
            {
                return SaveResourceToFile_Results.Failure_ExternalNameNotSpecified;
            }

            //**********************************
            //  Get the resource
            //**********************************
            byte[]  bytes = GetResource(strResource);
            // Null covers both a missing resource and a failed read.
            if (bytes == null)
            {
                return SaveResourceToFile_Results.Failure_ResourceNotFound;
            }

            //**********************************
            //  Create the output file stream
            //**********************************
            BinaryWriter    sw   = null;
            try
            {
                // StreamWriter creates or truncates the file. Writing through its BaseStream puts
                // the raw bytes on disk with no text encoding.
                sw = new BinaryWriter(new StreamWriter(strFile).BaseStream);
                sw.Write(bytes, 0, bytes.Length);
            }
            catch (Exception Ex)
            {
                Utilities.Utilities.CaptureException(Ex, "Resources::GetResource()");
                return SaveResourceToFile_Results.Failure_FileWrite;
            }
            finally
            {
                // Closing the writer closes the underlying file stream, so the file is released
                // even after a failed write.
                if (sw != null) sw.Close();
            }

            return SaveResourceToFile_Results.Success;
        }
    }
}
