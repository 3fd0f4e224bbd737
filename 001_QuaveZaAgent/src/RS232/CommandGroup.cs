using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace QuaveZa.Agent.RS232
{
    /// <summary>
    /// Describes a command group, which is a set of commands, 
    /// as defined by a manufacturer and model number of a device or box.
    /// </summary>
    public class CommandGroup : IComparable, IEnumerable
    {
        #region Public Constants
        /// <summary>
        /// The XML element tag for a command group element node.
        /// This value is "commandgroup".
        /// </summary>
        internal const string XML_ELEMENTNAME = "commandgroup";
        #endregion Public Constants
        #region Private Constants
        private const string XML_ATTRIBNAME = "name";
        #endregion Private Constants

        #region Public Members
        /// <summary>
        /// Gets or sets the value of the command element whose name is strCommand.
        /// </summary>
        public Command this[string strCommand]
        {
            // Returns null rather than throwing when no command has that name.
            get { return GetCommand(strCommand);}
            // The indexer key is ignored: the command is stored under its own Name, so this[“A”] =
            // cmd with cmd.Name “B” adds or replaces “B”.
            set { AddCommand(value); }
        }

        /// <summary>
        /// Gets or sets the parent hardware model object.
        /// </summary>
        public HardwareModel HardwareModel
        {
            get { return m_mdl; }
            set { m_mdl = value; }
        }

        /// <summary>
        /// Gets or sets the name of this CommandGroup object.
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }
        #endregion Public Members

        #region Private Locals
        private HardwareModel m_mdl;
        /// <summary>
        /// Replaced by the constructor argument, so it only shows through if a null-named group is
        /// never built, which the constructor does not prevent.
        /// </summary>
        private string m_strName = "Other";
        private Dictionary<string, Command> m_tblCommands
            = new Dictionary<string, Command>();
        #endregion Private Locals

        #region General Methods
        /// <summary>
        /// CommandGroup constructor, specifying the parent family/model and the name of this CommandGroup.
        /// </summary>
        /// <param name="mdl">The parent hardware model of this group.</param>
        /// <param name="strName">The name of this CommandGroup.</param>
        public CommandGroup(HardwareModel mdl, string strName)
        {
            m_mdl = mdl;
            m_strName = strName;
        }

        /// <summary>
        /// Adds the command to the list.  If there is a command with the same name already
        /// in the list, it is removed before adding.
        /// </summary>
        /// <param name="cmd">The command element to add.</param>
        public void AddCommand(Command cmd)
        {
            // Remove the named command, if it is in the list
            if (ContainsCommand(cmd.Name))
            {
                // Removing first lets Add below succeed, because Dictionary.Add throws
                // ArgumentException on a duplicate key. The later entry therefore wins.
                m_tblCommands.Remove(cmd.Name);
            }

            // Names are compared case-sensitively by the default string comparer, so “Power” and
            // “power” are two commands. A null Name throws ArgumentNullException here.
            m_tblCommands.Add(cmd.Name, cmd);
        }

        /// <summary>
        /// Compares this CommandGroup instance with another object.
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
            // If obj is not of type CommandGroup, return 0
            if (obj.GetType().Equals(typeof(CommandGroup)) == false)
            {
                return 0;
            }

            CommandGroup grp = (CommandGroup) obj;

            // String.CompareTo is culture-sensitive, so sort order can differ between machines
            // with different current cultures. A null Name on this instance throws.
            return this.Name.CompareTo(grp.Name);
        }

        /// <summary>
        /// Determines whether the command group contains the specified command.
        /// </summary>
        /// <param name="strCommand">The name of the command to locate.</param>
        /// <returns>True if the command group contains the
        /// specified command; otherwise false.</returns>
        public bool ContainsCommand(string strCommand)
        {
            return m_tblCommands.ContainsKey(strCommand);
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
            // Enumerates in dictionary order, not by name. Use CompareTo with a sort if ordered
            // output is needed.
            return m_tblCommands.Values.GetEnumerator();
        }

        /// <summary>
        /// Gets the command having the specified name.
        /// </summary>
        /// <param name="strCommand">The name of the command to get.</param>
        /// <returns>
        /// The command element from the command group that is named strCommand,
        /// or null if not found.
        /// </returns>
        public Command GetCommand(string strCommand)
        {
            if (ContainsCommand(strCommand))
            {
                // Two lookups per hit; a null strCommand throws ArgumentNullException in
                // ContainsCommand before reaching here.
                return m_tblCommands[strCommand];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the command group data from the given XML node.
        /// </summary>
        /// <param name="mdlParent">The parent hardware model, not null.</param>
        /// <param name="nd">The XML node that is the command group.</param>
        /// <returns>The command group object parsed from the XML node, or null
        /// if the specified XML node was not a valid command group node.</returns>
        internal static CommandGroup ParseNode(HardwareModel mdlParent, XmlNode nd)
        {
            // The element name match ignores case, so <CommandGroup> is accepted as well as
            // <commandgroup>.
            if (nd.Name.Equals(XML_ELEMENTNAME, StringComparison.CurrentCultureIgnoreCase) == false)
            {
                return null;
            }

            // A missing name attribute makes the indexer return null and .Value throws
            // NullReferenceException; nothing here catches it.
            string strName = nd.Attributes[XML_ATTRIBNAME].Value;

            CommandGroup cmdgrp = new CommandGroup(mdlParent, strName);

            // Takes only the first child element named exactly “command”. The XmlNode indexer is
            // case-sensitive even though ParseNode itself is not.
            XmlNode ndCommand = nd["command"];

            if (ndCommand != null)
            {
                // Walks siblings in document order; a sibling that is not a command element, such
                // as an XML comment, is skipped.
                do
                {
                    Command cmd = Command.ParseNode(cmdgrp, ndCommand);

                    if (cmd != null)
                    {
                        // A later command with the same name replaces an earlier one, so the last
                        // definition in the file wins.
                        cmdgrp.AddCommand(cmd);
                    }
                    // The do/while guarantees ndCommand is non-null here. NextSibling is null
                    // after the last child, which ends the loop.
                    ndCommand = ndCommand.NextSibling;
                }
                while (ndCommand != null);
            }

            // A group with no command children is still returned, just empty.
            return cmdgrp;
        }

        /// <summary>
        /// Returns the name of this CommandGroup.
        /// </summary>
        /// <returns>The Name of this CommandGroup object.</returns>
        public override string ToString()
        {
            return m_strName;
        }
        #endregion General Methods
    }
}
