namespace QuaveZa.Agent.RS232.Rules
{
    /// <summary>
    /// The empty rule, which matches all variables.
    /// </summary>
    public class EmptyRule : Rule
    {
        /// <summary>
        /// The empty body is what Rule.Parse produces for a blank rule or one containing “=”.
        /// </summary>
        internal EmptyRule() : base("") { }

        public override bool IsValid(string strValue)
        {
            // Accepts every value, including null and non-numeric text.
            return true;
        }
    }
}
