using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace QuaveZa.Agent.RS232
{
    /// <summary>
    /// Describes a hardware model, and encapsulates zero or more command groups.
    /// A model defines the set of command groups available on a particular
    /// device or box model.
    /// </summary>
    public class HardwareModel : IComparable, IEnumerable
    {
        #region Public Constants
        /// <summary>
        /// The XML element tag for a hardware model element node.
        /// This value is "hardwaremodel".
        /// </summary>
        internal const string XML_ELEMENTNAME = "hardwaremodel";
        #endregion Public Constants
        #region Private Constants
        private const string XML_ATTRIBNAME = "name";
        #endregion Private Constants

        #region Public Members
        /// <summary>
        /// Gets or sets the value of the commandgroup element whose name is strGroup.
        /// </summary>
        public CommandGroup this[string strGroup]
        {
            // Returns null when the group name is not present.
            get { return GetCommandGroup(strGroup);}
            // Stored under value.Name; the index key supplied by the caller is not used.
            set { AddCommandGroup(value); }
        }

        /// <summary>
        /// Gets the parent manufacturer object.
        /// </summary>
        public Manufacturer Manufacturer
        {
            get { return m_mfg; }
            set { m_mfg = value; }
        }

        /// <summary>
        /// Gets or sets the name of this HardwareModel object.
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }
        #endregion Public Members

        #region Private Locals
        private Manufacturer m_mfg;
        /// <summary>
        /// Overwritten by the constructor argument.
        /// </summary>
        private string m_strName = "Unknown";
        private Dictionary<string, CommandGroup> m_tblCommandGroups
            = new Dictionary<string, CommandGroup>();
        #endregion Private Locals

        #region General Methods
        /// <summary>
        /// HardwareModel constructor, specifying the parent family/model and the name of this HardwareModel.
        /// </summary>
        /// <param name="mfg">The parent manufacturer of this hardware model.</param>
        /// <param name="strName">The name of this HardwareModel.</param>
        public HardwareModel(Manufacturer mfg, string strName)
        {
            m_mfg = mfg;
            m_strName = strName;
        }

        /// <summary>
        /// Adds the command group to the list.  If there is a command group with the same name already
        /// in the list, it is removed before adding.
        /// </summary>
        /// <param name="grp">The command group element to add.</param>
        public void AddCommandGroup(CommandGroup grp)
        {
            // Remove the named grp, if it is in the list
            if (ContainsCommandGroup(grp.Name))
            {
                // Removing the existing entry first avoids Dictionary.Add throwing, so the newest
                // group with a name replaces the old one.
                m_tblCommandGroups.Remove(grp.Name);
            }

            // Keys are case-sensitive, and a null Name throws ArgumentNullException.
            m_tblCommandGroups.Add(grp.Name, grp);
        }

        /// <summary>
        /// Compares this HardwareModel instance with another object.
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
            // If obj is not of type HardwareModel, return 0
            if (obj.GetType().Equals(typeof(HardwareModel)) == false)
            {
                return 0;
            }

            HardwareModel mdl = (HardwareModel) obj;

            // Culture-sensitive string comparison on Name.
            return this.Name.CompareTo(mdl.Name);
        }

        /// <summary>
        /// Determines whether the hardware model contains the specified command group.
        /// </summary>
        /// <param name="strGroup">The name of the command group to locate.</param>
        /// <returns>True if the hardware model contains the
        /// specified command group; otherwise false.</returns>
        public bool ContainsCommandGroup(string strGroup)
        {
            return m_tblCommandGroups.ContainsKey(strGroup);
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
            // Yields CommandGroup objects in dictionary order.
            return m_tblCommandGroups.Values.GetEnumerator();
        }

        /// <summary>
        /// Gets the command group having the specified name.
        /// </summary>
        /// <param name="strGroup">The name of the command group to get.</param>
        /// <returns>
        /// The command group element from the hardware model that is named strGroup,
        /// or null if not found.
        /// </returns>
        public CommandGroup GetCommandGroup(string strGroup)
        {
            if (ContainsCommandGroup(strGroup))
            {
                // A null strGroup throws ArgumentNullException in ContainsCommandGroup rather than
                // returning null.
                return m_tblCommandGroups[strGroup];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the hardware model data from the given XML node.
        /// </summary>
        /// <param name="mfgParent">The parent manufacturer, not null.</param>
        /// <param name="nd">The XML node that is the hardware model.</param>
        /// <returns>The hardware model object parsed from the XML node, or null
        /// if the specified XML node was not a valid hardware model node.</returns>
        internal static HardwareModel ParseNode(Manufacturer mfgParent, XmlNode nd)
        {
            // Accepts the element name in any case.
            if (nd.Name.Equals(XML_ELEMENTNAME, StringComparison.CurrentCultureIgnoreCase) == false)
            {
                return null;
            }

            // A missing name attribute throws NullReferenceException.
            string strName = nd.Attributes[XML_ATTRIBNAME].Value;

            HardwareModel mdl = new HardwareModel(mfgParent, strName);

            // The child lookup is case-sensitive and returns only the first “commandgroup” child.
            XmlNode ndGroup = nd["commandgroup"];

            if (ndGroup != null)
            {
                do
                {
                    // Returns null for any sibling not named commandgroup, including comment and
                    // whitespace nodes, which are skipped.
                    CommandGroup grp = CommandGroup.ParseNode(mdl, ndGroup);

                    if (grp != null)
                    {
                        // Duplicate group names within one model collapse to the last one read.
                        mdl.AddCommandGroup(grp);
                    }
                    ndGroup = ndGroup.NextSibling;
                }
                while (ndGroup != null);
            }

            // A model with no command groups is returned empty, not null.
            return mdl;
        }

        /// <summary>
        /// Returns the name of this HardwareModel.
        /// </summary>
        /// <returns>The Name of this HardwareModel object.</returns>
        public override string ToString()
        {
            return m_strName;
        }
        #endregion General Methods
    }
}
