namespace QuaveZa.Agent.RS232.Rules
{
    /// <summary>
    /// The invalid rule, which does not match any parameter.  This can
    /// force a RS-232 command definition to be invalid for all parameters.
    /// </summary>
    internal class InvalidRule : Rule
    {
        /// <summary>
        /// Keeps the rejected body text.
        /// </summary>
        internal InvalidRule(string strBody) : base(strBody) { }

        public override bool IsValid(string strValue)
        {
            // Rejects every value, as the class describes.
            return false;
        }
    }
}
