using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace QuaveZa.Agent.RS232
{
    /// <summary>
    /// Describes a device category, and encapsulates zero or more manufacturers.
    /// A device category defines the set of manufacturers for that category,
    /// e.g., "Cable Box", "DVD", "Satellite Receiver", "VCR", "TV", "AV Receiver", etc.
    /// </summary>
    public class DeviceCategory : IComparable, IEnumerable
    {
        #region Public Constants
        /// <summary>
        /// The XML element tag for a device category element node.
        /// This value is "devicecategory".
        /// </summary>
        internal const string XML_ELEMENTNAME = "devicecategory";
        #endregion Public Constants
        #region Private Constants
        private const string XML_ATTRIBNAME = "name";
        #endregion Private Constants

        #region Public Members
        /// <summary>
        /// Gets or sets the value of the manufacturer element whose name is strManufacturer.
        /// </summary>
        public Manufacturer this[string strManufacturer]
        {
            // Returns null for an unknown manufacturer.
            get { return GetManufacturer(strManufacturer);}
            // Keyed by value.Name, not by the index argument.
            set { AddManufacturer(value); }
        }

        /// <summary>
        /// Gets or sets the name of this DeviceCategory object.
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }
        #endregion Public Members

        #region Private Locals
        /// <summary>
        /// Overwritten by the constructor.
        /// </summary>
        private string m_strName = "Other";
        private Dictionary<string, Manufacturer> m_tblManufacturers
            = new Dictionary<string, Manufacturer>();
        #endregion Private Locals

        #region General Methods
        /// <summary>
        /// DeviceCategory constructor, specifying the name of this DeviceCategory.
        /// </summary>
        /// <param name="strName">The name of this DeviceCategory.</param>
        public DeviceCategory(string strName)
        {
            m_strName = strName;
        }
            
        /// <summary>
        /// Adds the manufacturer to the list.  If there is a manufacturer with the same name already
        /// in the list, it is removed before adding.
        /// </summary>
        /// <param name="mfc">The manufacturer element to add.</param>
        public void AddManufacturer(Manufacturer mfc)
        {
            // Remove the named manufacturer, if it is in the list
            if (ContainsManufacturer(mfc.Name))
            {
                // Remove first so that Add cannot throw on a duplicate; the last manufacturer with
                // a given name wins.
                m_tblManufacturers.Remove(mfc.Name);
            }

            // Case-sensitive key; a null Name throws ArgumentNullException.
            m_tblManufacturers.Add(mfc.Name, mfc);
        }

        /// <summary>
        /// Compares this DeviceCategory instance with another object.
        /// </summary>
        /// <param name="obj">The object to which this instance is compared.</param>
        /// <returns>Returns a number that indicates the lexicographical relationship
        /// between the current instance and the obj parameter.  A number less than zero signifies
        /// that this instance should be lexicographically ranked
        /// before the obj parameter.  A number greater than zero signifies that this instance should
        /// be lexicographically ranked after the obj parameter.  Zero signifies that the instance
        /// has the same lexicographical rank as the obj parameter.</returns>
        public int CompareTo(object obj)
        {
            // If obj is not of type DeviceCategory, return 0
            if (obj.GetType().Equals(typeof(DeviceCategory)) == false)
            {
                return 0;
            }

            DeviceCategory dev = (DeviceCategory) obj;

            // Culture-sensitive ordering.
            return this.Name.CompareTo(dev.Name);
        }

        /// <summary>
        /// Determines whether the device category contains the specified manufacturer.
        /// </summary>
        /// <param name="strManufacturer">The name of the manufacturer to locate.</param>
        /// <returns>True if the device category contains the
        /// specified manufacturer; otherwise false.</returns>
        public bool ContainsManufacturer(string strManufacturer)
        {
            return m_tblManufacturers.ContainsKey(strManufacturer);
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
            // Dictionary order, not sorted.
            return m_tblManufacturers.Values.GetEnumerator();
        }

        /// <summary>
        /// Gets the manufacturer having the specified name.
        /// </summary>
        /// <param name="strManufacturer">The name of the manufacturer to get.</param>
        /// <returns>
        /// The manufacturer element from the device category that is named strManufacturer,
        /// or null if not found.
        /// </returns>
        public Manufacturer GetManufacturer(string strManufacturer)
        {
            if (ContainsManufacturer(strManufacturer))
            {
                // Guarded by the ContainsManufacturer check, so no KeyNotFoundException.
                return m_tblManufacturers[strManufacturer];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the device category data from the given XML node.
        /// </summary>
        /// <param name="nd">The XML node that is the device category.</param>
        /// <returns>The device category object parsed from the XML node, or null
        /// if the specified XML node was not a valid device category node.</returns>
        internal static DeviceCategory ParseNode(XmlNode nd)
        {
            // Name match ignores case.
            if (nd.Name.Equals(XML_ELEMENTNAME, StringComparison.CurrentCultureIgnoreCase) == false)
            {
                return null;
            }

            // A missing name attribute throws NullReferenceException.
            string strName = nd.Attributes[XML_ATTRIBNAME].Value;

            DeviceCategory dev = new DeviceCategory(strName);

            // Starts at the first exact-case “manufacturer” child.
            XmlNode ndManufacturer = nd["manufacturer"];

            if (ndManufacturer != null)
            {
                do
                {
                    // Null for a non-manufacturer sibling, which is skipped.
                    Manufacturer mfc = Manufacturer.ParseNode(dev, ndManufacturer);

                    if (mfc != null)
                    {
                        // A duplicate manufacturer name replaces the earlier one.
                        dev.AddManufacturer(mfc);
                    }
                    ndManufacturer = ndManufacturer.NextSibling;
                }
                while (ndManufacturer != null);
            }

            return dev;
        }

        /// <summary>
        /// Returns the name of this DeviceCategory.
        /// </summary>
        /// <returns>The Name of this DeviceCategory object.</returns>
        public override string ToString()
        {
            return m_strName;
        }
        #endregion General Methods
    }
}
