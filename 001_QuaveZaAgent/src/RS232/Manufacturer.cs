using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace QuaveZa.Agent.RS232
{
    /// <summary>
    /// Describes a manufacturer, and encapsulates zero or more hardware models.
    /// A manufacturer defines the set of hardware models it manufactures.
    /// </summary>
    public class Manufacturer : IComparable, IEnumerable
    {
        #region Public Constants
        /// <summary>
        /// The XML element tag for a manufacturer element node.
        /// This value is "manufacturer".
        /// </summary>
        internal const string XML_ELEMENTNAME = "manufacturer";
        #endregion Public Constants
        #region Private Constants
        private const string XML_ATTRIBNAME = "name";
        #endregion Private Constants

        #region Public Members
        /// <summary>
        /// Gets or sets the value of the hardware model element whose name is strModel.
        /// </summary>
        public HardwareModel this[string strModel]
        {
            // Returns null for an unknown model name.
            get { return GetHardwareModel(strModel);}
            // The model is keyed by its own Name; the index string is ignored.
            set { AddHardwareModel(value); }
        }

        /// <summary>
        /// Gets the parent device category object.
        /// </summary>
        public DeviceCategory DeviceCategory
        {
            get { return m_cat; }
            set { m_cat = value; }
        }

        /// <summary>
        /// Gets or sets the name of this Manufacturer object.
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }
        #endregion Public Members

        #region Private Locals
        private DeviceCategory m_cat;
        /// <summary>
        /// Overwritten by the constructor.
        /// </summary>
        private string m_strName = "Unknown";
        private Dictionary<string, HardwareModel> m_tblModels
            = new Dictionary<string, HardwareModel>();
        #endregion Private Locals

        #region General Methods
        /// <summary>
        /// Manufacturer constructor, specifying the parent device category and the name of this Manufacturer.
        /// </summary>
        /// <param name="cat">The parent device category of this manufacturer.</param>
        /// <param name="strName">The name of this Manufacturer.</param>
        public Manufacturer(DeviceCategory cat, string strName)
        {
            m_cat = cat;
            m_strName = strName;
        }

        /// <summary>
        /// Adds the model to the list.  If there is a model with the same name already
        /// in the list, it is removed before adding.
        /// </summary>
        /// <param name="mdl">The model element to add.</param>
        public void AddHardwareModel(HardwareModel mdl)
        {
            // Remove the named model, if it is in the list
            if (ContainsHardwareModel(mdl.Name))
            {
                // Remove-then-Add so that re-adding a model by name replaces it instead of
                // throwing.
                m_tblModels.Remove(mdl.Name);
            }

            // Ordinal, case-sensitive key; a null Name throws ArgumentNullException.
            m_tblModels.Add(mdl.Name, mdl);
        }

        /// <summary>
        /// Compares this Manufacturer instance with another object.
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
            // If obj is not of type Manufacturer, return 0
            if (obj.GetType().Equals(typeof(Manufacturer)) == false)
            {
                return 0;
            }

            Manufacturer mfc = (Manufacturer) obj;

            // Culture-sensitive comparison on Name.
            return this.Name.CompareTo(mfc.Name);
        }

        /// <summary>
        /// Determines whether the manufacturer contains the specified hardware model.
        /// </summary>
        /// <param name="strModel">The name of the hardware model to locate.</param>
        /// <returns>True if the manufacturer contains the
        /// specified hardware model; otherwise false.</returns>
        public bool ContainsHardwareModel(string strModel)
        {
            return m_tblModels.ContainsKey(strModel);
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
            // Order follows the dictionary, not the names or the file.
            return m_tblModels.Values.GetEnumerator();
        }

        /// <summary>
        /// Gets the hardware model having the specified name.
        /// </summary>
        /// <param name="strModel">The name of the hardware model to get.</param>
        /// <returns>
        /// The model element from the manufacturer that is named strModel,
        /// or null if not found.
        /// </returns>
        public HardwareModel GetHardwareModel(string strModel)
        {
            if (ContainsHardwareModel(strModel))
            {
                // Reached only after ContainsHardwareModel succeeds, so this indexer cannot throw
                // KeyNotFoundException.
                return m_tblModels[strModel];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the manufacturer data from the given XML node.
        /// </summary>
        /// <param name="devParent">The parent device category, not null.</param>
        /// <param name="nd">The XML node that is the manufacturer.</param>
        /// <returns>The manufacturer object parsed from the XML node, or null
        /// if the specified XML node was not a valid manufacturer node.</returns>
        internal static Manufacturer ParseNode(DeviceCategory devParent, XmlNode nd)
        {
            // Name match ignores case.
            if (nd.Name.Equals(XML_ELEMENTNAME, StringComparison.CurrentCultureIgnoreCase) == false)
            {
                return null;
            }

            // A missing name attribute throws NullReferenceException.
            string strName = nd.Attributes[XML_ATTRIBNAME].Value;

            // Despite its name, mdl holds the Manufacturer being built, and mfc below holds each
            // HardwareModel.
            Manufacturer mdl = new Manufacturer(devParent, strName);

            // Only the first exact-case “hardwaremodel” child starts the walk.
            XmlNode ndModel = nd["hardwaremodel"];

            if (ndModel != null)
            {
                do
                {
                    HardwareModel mfc = HardwareModel.ParseNode(mdl, ndModel);

                    // A null result marks a non-model sibling, which is skipped.
                    if (mfc != null)
                    {
                        // A duplicate model name replaces the earlier model.
                        mdl.AddHardwareModel(mfc);
                    }
                    ndModel = ndModel.NextSibling;
                }
                while (ndModel != null);
            }

            return mdl;
        }

        /// <summary>
        /// Returns the name of this Manufacturer.
        /// </summary>
        /// <returns>The Name of this Manufacturer object.</returns>
        public override string ToString()
        {
            return m_strName;
        }
        #endregion General Methods
    }
}
