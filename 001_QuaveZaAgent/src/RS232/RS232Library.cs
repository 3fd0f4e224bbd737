using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.IO;

namespace QuaveZa.Agent.RS232
{
    /// <summary>
    /// Describes an RS-232 library, which contains zero or more
    /// device categories keyed by category name.
    /// </summary>
    public class RS232Library : IEnumerable
    {
        #region Public Constants
        /// <summary>
        /// The XML element tag name for the beginning of the library,
        /// the null-nested element tag for a library element node.
        /// This value is "rs232library".
        /// </summary>
        internal const string XML_ELEMENTNAME = "rs232library";
        #endregion Public Constants
        #region Public Members
        /// <summary>
        /// Gets or sets the device family object having the specified category.
        /// </summary>
        public DeviceCategory this[string strCategory]
        {
            get { return GetDeviceCategory(strCategory); }
            // Keyed by value.Name as given, with no upper-casing.
            set { AddDeviceCategory(value); }
        }
        #endregion Public Members


        /// <summary>
        /// Adds the device category to the list.  If there is a device category with the same
        /// category already in the list, it is removed before adding.
        /// </summary>
        /// <param name="cat">The device category element to add.</param>
        public void AddDeviceCategory(DeviceCategory cat)
        {
            // Keys are the names exactly as given, so a lookup uses the name's own case.
            if (ContainsDeviceCategory(cat.Name))
            {
                m_tblCategories.Remove(cat.Name);
            }

            // Remove-then-Add means the last category added under a name wins.
            m_tblCategories.Add(cat.Name, cat);
        }

        /// <summary>
        /// Determines whether the device family library contains
        /// the specified category.
        /// </summary>
        /// <param name="strCat">The category object to locate.</param>
        /// <returns>True if the device family library contains the
        /// specified device category; otherwise false.</returns>
        public bool ContainsDeviceCategory(string strCat)
        {
            return m_tblCategories.ContainsKey(strCat);
        }

        /// <summary>
        /// Gets the device family having the specified category name.
        /// </summary>
        /// <param name="strCat">The category object to get.</param>
        /// <returns>
        /// The device family element from the library that has the specified
        /// device category strCat, or null if not found.
        /// </returns>
        public DeviceCategory GetDeviceCategory(string strCat)
        {
            if (ContainsDeviceCategory(strCat))
            {
                // Only reached after the key check, so no KeyNotFoundException.
                return m_tblCategories[strCat];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An IEnumerator object that can be used to iterate through the collection.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The collection was modified after the enumerator was created.
        /// </exception>
        public IEnumerator GetEnumerator()
        {
            return m_tblCategories.Values.GetEnumerator();
        }

        #region Private Locals
        /// <summary>
        /// Categories are keyed by their name unchanged.
        /// </summary>
        private Dictionary<string, DeviceCategory> m_tblCategories
            = new Dictionary<string, DeviceCategory>();
        #endregion Private Locals

        /// <summary>
        /// Loads the contents of this library with the given XML file, strFile.
        /// </summary>
        /// <param name="strFile">The XML file to load.</param>
        /// <returns>Success on success, or a failure code.</returns>
        public RS232Library.Load_Results Load(string strFile)
        {
            FileInfo fi;
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // during Load.
            xmlDoc.XmlResolver = null;
            XmlNode ndLibrary;

            // Load XML settings from file
            #region Load XML Settings from File
            try
            {
                fi = new FileInfo(strFile);

                // A missing file is reported as FileNotFound before any XML parsing is attempted.
                if (fi.Exists == false)
                {
                    return Load_Results.Failure_FileNotFound;
                }

                // Parse errors surface as XmlException and fall through with an empty document.
                xmlDoc.Load(strFile);
            }
            catch (XmlException)
            {
                // Ignore and use default values
            }
            catch (Exception ex)
            {
                // Other failures, such as an invalid path or no read permission, are logged and
                // all reported as AccessDenied.
                QuaveZa.Agent.Utilities.Utilities.CaptureException(ex, "RS232Library::Load()");
                return Load_Results.Failure_AccessDenied;
            }

            // The root lookup is case-sensitive: the root must be exactly <rs232library>.
            ndLibrary = xmlDoc[XML_ELEMENTNAME];

            if (ndLibrary != null)
            {
                // Only the first exact-case devicecategory child starts the walk; any other
                // sibling node is skipped.
                XmlNode ndFamily = ndLibrary["devicecategory"];

                if (ndFamily != null)
                {
                    do
                    {
                        DeviceCategory cat = DeviceCategory.ParseNode(ndFamily);

                        if (cat != null)
                        {
                            AddDeviceCategory(cat);
                        }
                        ndFamily = ndFamily.NextSibling;
                    }
                    while (ndFamily != null);
                }
            }
            #endregion Load XML Settings from File

            // Success is returned both when categories were read and when the root element was
            // absent.
            return Load_Results.Success;
        }

        /// <summary>
        /// The return codes for the Load() method.
        /// </summary>
        public enum Load_Results
        {
            /// <summary>
            /// The numeric values are explicit, so they stay stable if codes are stored or compared
            /// as integers.
            /// </summary>
            Success = 0, Failure_FileNotFound = 1, Failure_AccessDenied = 2
        }

        /// <summary>
        /// The return codes for the Save() method.
        /// </summary>
        public enum Save_Results
        {
            Success = 0
        }

        /// <summary>
        /// Saves the contents of this library to the given XML file, strFile.
        /// </summary>
        /// <param name="strFile">The XML file to save.</param>
        /// <returns>Success on success, or a failure code.</returns>
        public RS232Library.Save_Results Save(string strFile)
        {
            // Returns Success without writing strFile.
            return Save_Results.Success;
        }
    }
}
