using System;

namespace QuaveZa.Agent.RS232.Rules
{
    /// <summary>
    /// Describes a rule.  Rules are used to determine whether a variable's
    /// value is valid.  This class is used for comparing rules.
    /// </summary>
    public class Rule
    {
        /// <summary>
        /// The body text is stored, but validation does not consult it.
        /// </summary>
        private string m_strBody = "";

        /// <summary>
        /// Construct a new rule with the specified body definition.
        /// </summary>
        /// <param name="strBody">The rule body, containing the definition of
        /// the rule.</param>
        public Rule(string strBody)
        {
            m_strBody = strBody;
        }

        /// <summary>
        /// Determines whether the given value is valid for the specified
        /// rule string.  The strRule parameter specifies the rule
        /// definition, and the strValue parameter specifies
        /// the data to check against it.
        /// </summary>
        /// <param name="strRule">The string containing the rule definition.</param>
        /// <param name="strValue">The value to be checked for validity.</param>
        /// <returns>
        /// True if the specified value is valid for the specified rule,
        /// otherwise false.
        /// </returns>
        public static bool IsValid(string strRule, string strValue)
        {
            // The rule is parsed afresh on every call.
            Rule rule = Parse(strRule);

            // Virtual dispatch picks the subclass check. The base version accepts everything.
            return rule.IsValid(strValue);
        }

        /// <summary>
        /// The default version of this method always results in the value being valid.
        /// If a child class intends to override the behavior of the rule, it must
        /// override this method in order to handle its content.  This method will not
        /// normally be called by you, the application code.  Instead, call the static
        /// method Rule.Parse() with a rule definition to instantiate a new object.
        /// Then call the Rule.IsValid() method on the new object.  The object will
        /// store an instance of the correct class derived from this base class.
        /// You can then call IsValid() on it as you wish.  The default method will
        /// ignore parameters passed in any event.
        /// </summary>
        /// <param name="strValue">The string to validate against the rule definition.</param>
        /// <returns>True if the specified value is valid according to the rule definition,
        /// otherwise false.</returns>
        public virtual bool IsValid(string strValue)
        {
            // Subclasses that do not override this accept any value.
            return true;
        }

        /// <summary>
        /// Parses a rule definition and creates a class object based upon
        /// the definition.  If no definition is provided, returns an EmptyRule object.
        /// </summary>
        /// <param name="strBody">The rule definition to be parsed.</param>
        /// <returns>A new Rule object, which must be cast as the appropriate
        /// class to be manipulated more.  Normally just call IsValid() to find out
        /// if the required value should be accepted.</returns>
        internal static Rule Parse(string strBody)
        {
            // A null strBody throws NullReferenceException here. Surrounding spaces are dropped,
            // so “ [1-5] ” parses like “[1-5]”.
            strBody = strBody.Trim();

            if (strBody.Length == 0) return new EmptyRule();


            // Any “=” anywhere in the body yields a rule that accepts every value; this check runs
            // before the bracket checks.
            if (strBody.Contains("="))
            {
                // This is an enumeration (equality) rule
                return new EmptyRule();
            }

            bool bLowerInclusive = false;
            bool bUpperInclusive = false;

            // The opening character sets lower inclusivity: “[” is inclusive, “(” exclusive.
            // Anything else is rejected.
            if (strBody.StartsWith("["))
            {
                bLowerInclusive = true;
            }
            else if (strBody.StartsWith("("))
            {
                bLowerInclusive = false;
            }
            else
            {
                return new InvalidRule(strBody);
            }

            // The closing character sets upper inclusivity independently, so “[1-5)” is inclusive
            // below and exclusive above.
            if (strBody.EndsWith("]"))
            {
                bUpperInclusive = true;
            }
            else if (strBody.EndsWith(")"))
            {
                bUpperInclusive = false;
            }
            else
            {
                return new InvalidRule(strBody);
            }

            // Without a dash the body is not a range, for example “[5]”.
            int nSep = strBody.IndexOf("-");

            if (nSep != -1)
            {
                // This is a range (magnitude) rule

                string strRange = strBody.Substring(1, strBody.Length - 2);
                // Splitting on every dash means a negative bound such as “[-5-10]” gives three
                // parts and is rejected. Negative limits can only be expressed with “?”.
                string[] arrBounds = strRange.Split(new char[] { '-' });

                double dLowerBound = Double.NegativeInfinity;
                double dUpperBound = Double.PositiveInfinity;

                if (arrBounds.Length != 2)
                {
                    return new InvalidRule(strBody);
                }

                // A bound is parsed as a number with the current culture. Failing that, only “?”
                // is accepted, meaning unbounded. Example: “[1-?]” gives 1 to +infinity,
                // inclusive.
                if (!Double.TryParse(arrBounds[0], out dLowerBound))
                {
                    // An empty bound, as in “[-5]”, is neither a number nor “?”, so the rule is
                    // rejected.
                    if (arrBounds[0].Equals("?", StringComparison.CurrentCultureIgnoreCase))
                    {
                        dLowerBound = Double.NegativeInfinity;
                    }
                    else
                    {
                        return new InvalidRule(strBody);
                    }
                }

                if (!Double.TryParse(arrBounds[1], out dUpperBound))
                {
                    if (arrBounds[1].Equals("?", StringComparison.CurrentCultureIgnoreCase))
                    {
                        dUpperBound = Double.PositiveInfinity;
                    }
                    else
                    {
                        return new InvalidRule(strBody);
                    }
                }

                // Bounds are not checked for order: “[9-1]” builds a rule that no number can
                // satisfy.
                return new Rules.RangeRule(strBody, dLowerBound,
                    dUpperBound, bLowerInclusive, bUpperInclusive);
            }

            return new InvalidRule(strBody);
        }
    }
}
