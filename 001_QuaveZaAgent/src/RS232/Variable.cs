using System;
using System.Xml;

namespace QuaveZa.Agent.RS232
{
    /// <summary>
    /// Describes a variable, which is a given a name,
    /// an optional rule, a type for the rule, and a description
    /// of the variable.
    /// </summary>
    public class Variable : IComparable
    {
        #region Public Constants
        internal const string XML_ELEMENTNAME = "variable";
        #endregion Public Constants
        #region Private Constants
        private const string XML_ATTRIBDESCRIPTION = "desc";
        private const string XML_ATTRIBNAME = "name";
        private const string XML_ATTRIBRULE = "rule";
        private const string XML_ATTRIBTYPE = "type";
        #endregion Private Constants

        #region Public Members
        /// <summary>
        /// Gets or sets the Command parent of this variable.
        /// </summary>
        public Command Command
        {
            get { return m_cmd; }
            set { m_cmd = value; }
        }

        /// <summary>
        /// The string describing the purpose of this variable's rule.
        /// </summary>
        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }

        /// <summary>
        /// The identifier of this variable, e.g., "ChannelNumber".
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        /// <summary>
        /// The string containing the rule definition applying to this variable.
        /// </summary>
        public string Rule
        {
            get { return m_strRule; }
            set { m_strRule = value; }
        }

        /// <summary>
        /// The string containing the data type of this variable, e.g., "string", "int", etc.
        /// </summary>
        public string Type
        {
            get { return m_strType; }
            set { m_strType = value; }
        }
        #endregion Public Members

        #region Private Locals
        /// <summary>
        /// Placeholder defaults; the constructor always overwrites them, possibly with null.
        /// </summary>
        private string m_strName = "x";
        private string m_strRule = "";
        private string m_strDescription = "";
        /// <summary>
        /// The Type text is stored but plays no part in IsValid; only Rule is consulted.
        /// </summary>
        private string m_strType = "string";

        private Command m_cmd;
        #endregion Private Locals

        #region General Methods
        /// <summary>
        /// Constructor for Variable class, specifying all data.
        /// </summary>
        /// <param name="cmdParent">The Command object parent, not null.</param>
        /// <param name="strName">The name of this variable to associate with the current value.</param>
        /// <param name="strType">The data type of the value to expect, e.g., string, int, etc.</param>
        /// <param name="strRule">The rule to check the value for validity.</param>
        /// <param name="strDescription">
        /// A caption to be used for display in a GUI screen, e.g., label describing this variable's rule.
        /// </param>
        public Variable(Command cmdParent, string strName, 
            string strType, string strRule, string strDescription)
        {
            m_cmd = cmdParent;
            m_strName = strName;
            m_strType = strType;
            m_strRule = strRule;
            m_strDescription = strDescription;
        }

        /// <summary>
        /// Compares this Variable instance with another object.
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
            // If obj is not of type Variable, return 0
            if (obj.GetType().Equals(typeof(Variable)) == false)
            {
                return 0;
            }

            Variable var = (Variable)obj;

            // Culture-sensitive ordering by Name. A null Name on this instance throws.
            return this.Name.CompareTo(var.Name);
        }

        /// <summary>
        /// Determines whether the specified value is valid for this variable.
        /// </summary>
        /// <param name="strValue">The value to check for validity by this
        /// variable's rule body.</param>
        /// <returns>
        /// True if the specified value is valid for this variable,
        /// otherwise false.
        /// </returns>
        public bool IsValid(string strValue)
        {
            // Delegates to the static overload so both paths share one rule check.
            return IsValid(this, strValue);
        }

        /// <summary>
        /// Determines whether the specified value is valid for the given variable.
        /// </summary>
        /// <param name="var">The variable to determine validity from.</param>
        /// <param name="strValue">The value to check for validity by the specified
        /// variable's rule body.</param>
        /// <returns>
        /// True if the specified value is valid for the given variable,
        /// otherwise false.
        /// </returns>
        public static bool IsValid(Variable var, string strValue)
        {
            // The rule text is re-parsed on every call; nothing is cached. A null Rule makes
            // Rule.Parse throw NullReferenceException at Trim.
            return Rules.Rule.IsValid(var.Rule, strValue);
        }

        /// <summary>
        /// Parses the variable data from the given XML node.
        /// </summary>
        /// <param name="cmdParent">The parent command, not null.</param>
        /// <param name="nd">The XML node that is the variable element.</param>
        /// <returns>The Variable object parsed from the XML node, or null
        /// if the specified XML node was not a valid Variable node.</returns>
        internal static Variable ParseNode(Command cmdParent, XmlNode nd)
        {
            // Case-insensitive name check, so <VARIABLE> also parses as a variable.
            if (nd.Name.Equals(XML_ELEMENTNAME, StringComparison.CurrentCultureIgnoreCase) == false)
            {
                return null;
            }

            // name, type, desc and rule are all required attributes. A missing one throws
            // NullReferenceException. An empty rule="" yields a rule that accepts every value.
            string strName = nd.Attributes[XML_ATTRIBNAME].Value;
            string strType = nd.Attributes[XML_ATTRIBTYPE].Value;
            string strDesc = nd.Attributes[XML_ATTRIBDESCRIPTION].Value;
            string strRule = nd.Attributes[XML_ATTRIBRULE].Value;

            // Values are stored as read; the rule text is not validated until IsValid runs.
            Variable var = new Variable(cmdParent, strName, strType, strRule, strDesc);

            return var;
        }

        /// <summary>
        /// Returns the name of this Variable.
        /// </summary>
        /// <returns>The Name of this Variable object.</returns>
        public override string ToString()
        {
            return m_strName;
        }
        #endregion General Methods
    }
}
