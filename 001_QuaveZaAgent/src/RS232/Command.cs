using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace QuaveZa.Agent.RS232
{
    /// <summary>
    /// Describes a command, which is a set of variables, operations to perform,
    /// and a description as to what type of action the command is supposed to perform,
    /// and the current value(s) of any associated variable(s).
    /// </summary>
    public class Command : IComparable, IEnumerable
    {
        #region Private Constants
        private const string XML_ATTRIBDESCRIPTION = "desc";
        private const string XML_ATTRIBNAME = "name";
        /// <summary>
        /// The operation text lives in the “cmd” attribute, not in an attribute named after the
        /// property.
        /// </summary>
        private const string XML_ATTRIBOPERATION = "cmd";
        #endregion Private Constants
        #region Public Constants
        internal const string XML_ELEMENTNAME = "command";
        #endregion Public Constants

        #region Public Members
        /// <summary>
        /// Gets or sets the value of the variable element whose name is strVariable.
        /// </summary>
        public Variable this[string strVariable]
        {
            get { return GetVariable(strVariable); }
            // As with the other indexers, the key is ignored and the variable is stored under its
            // own Name.
            set { AddVariable(value); }
        }

        /// <summary>
        /// Gets or sets the CommandGroup parent of this command.
        /// </summary>
        public CommandGroup CommandGroup
        {
            get { return m_grp; }
            set { m_grp = value; }
        }

        /// <summary>
        /// A string describing this command's purpose.
        /// </summary>
        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }

        /// <summary>
        /// The identifier name of this command, e.g., "LevelUp".
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        /// <summary>
        /// The RS-232 command this command encapsulates, e.g., "LU$0D$0A".
        /// </summary>
        public string Operation
        {
            get { return m_strOperation; }
            set { m_strOperation = value; }
        }

        #endregion Public Members

        #region Private Locals
        private string m_strName = "Unknown Action";
        private string m_strDescription = "Unknown Action";
        /// <summary>
        /// The constructor overwrites all three defaults, so a null attribute value would replace
        /// them with null.
        /// </summary>
        private string m_strOperation = "";

        private CommandGroup m_grp;

        private Dictionary<string, Variable> m_tblVariables = new Dictionary<string, Variable>();
        #endregion Private Locals

        #region General Methods
        /// <summary>
        /// Constructor for Command class, specifying all data.
        /// </summary>
        /// <param name="grpParent">The parent CommandGroup for this command.</param>
        /// <param name="strName">The name to associate with this command.</param>
        /// <param name="strOperation">
        /// The string making up the operation to be transmitted to the device.
        /// May contain ASCII mnemonics as defined by the protocol, e.g., $0D.
        /// </param>
        /// <param name="strDescription">
        /// A caption to be used for display in a GUI screen button.
        /// </param>
        public Command(CommandGroup grpParent, string strName,
            string strOperation, string strDescription)
        {
            m_grp = grpParent;
            m_strName = strName;
            m_strOperation = strOperation;
            m_strDescription = strDescription;
        }

        /// <summary>
        /// Adds the variable to the list.  If there is a variable with the same name already
        /// in the list, it is removed before adding.
        /// </summary>
        /// <param name="var">The variable element to add.</param>
        public void AddVariable(Variable var)
        {
            // Remove the named variable, if it is in the list
            if (ContainsVariable(var.Name))
            {
                // Remove then Add keeps the last variable with a given name instead of throwing on
                // the duplicate key.
                m_tblVariables.Remove(var.Name);
            }

            // The key comparison is ordinal and case-sensitive; a null Name throws
            // ArgumentNullException.
            m_tblVariables.Add(var.Name, var);
        }

        /// <summary>
        /// Compares this Command instance with another object.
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
            // If obj is not of type Command, return 0
            if (obj.GetType().Equals(typeof(Command)) == false)
            {
                return 0;
            }

            Command cmd = (Command)obj;

            // The comparison is culture-sensitive, so ordering may change with the current
            // culture.
            return this.Name.CompareTo(cmd.Name);
        }

        /// <summary>
        /// Determines whether the command contains the specified variable.
        /// </summary>
        /// <param name="strVariable">The name of the variable to locate.</param>
        /// <returns>True if the command contains the
        /// specified variable; otherwise false.</returns>
        public bool ContainsVariable(string strVariable)
        {
            return m_tblVariables.ContainsKey(strVariable);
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
            // Yields Variable objects in dictionary order, not sorted by name.
            return m_tblVariables.Values.GetEnumerator();
        }

        /// <summary>
        /// Gets the variable having the specified name.
        /// </summary>
        /// <param name="strVariable">The name of the variable to get.</param>
        /// <returns>
        /// The variable element from the command that is named strVariable,
        /// or null if not found.
        /// </returns>
        public Variable GetVariable(string strVariable)
        {
            if (ContainsVariable(strVariable))
            {
                // Returns null for an unknown name, so callers must check before using the result.
                return m_tblVariables[strVariable];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the command data from the given XML node.
        /// </summary>
        /// <param name="grpParent">The parent command group, not null.</param>
        /// <param name="nd">The XML node that is the command element.</param>
        /// <returns>The Command object parsed from the XML node, or null
        /// if the specified XML node was not a valid Command node.</returns>
        internal static Command ParseNode(CommandGroup grpParent, XmlNode nd)
        {
            // The element name check ignores case, while the nd["variable"] lookup below is exact.
            if (nd.Name.Equals(XML_ELEMENTNAME, StringComparison.CurrentCultureIgnoreCase) == false)
            {
                return null;
            }

            // All three attributes are required: any that is missing throws NullReferenceException
            // on .Value. An empty string is accepted.
            string strName = nd.Attributes[XML_ATTRIBNAME].Value;
            string strOp = nd.Attributes[XML_ATTRIBOPERATION].Value;
            string strDesc = nd.Attributes[XML_ATTRIBDESCRIPTION].Value;

            Command cmd = new Command(grpParent, strName, strOp, strDesc);

            // Finds the first child element named exactly “variable”. Non-variable siblings
            // (for example an XML comment) are skipped.
            XmlNode ndVar = nd["variable"];

            if (ndVar != null)
            {
                do
                {
                    Variable var = Variable.ParseNode(cmd, ndVar);

                    // A null result means the sibling is not a variable element, and it is skipped.
                    if (var != null)
                    {
                        // Duplicates by name overwrite earlier ones via AddVariable.
                        cmd.AddVariable(var);
                    }
                    // Advances to the next sibling in document order.
                    ndVar = ndVar.NextSibling;
                }
                while (ndVar != null);
            }

            return cmd;
        }

        /// <summary>
        /// Returns the name of this Command.
        /// </summary>
        /// <returns>The Name of this Command object.</returns>
        public override string ToString()
        {
            return m_strName;
        }
        #endregion General Methods
    }
}
