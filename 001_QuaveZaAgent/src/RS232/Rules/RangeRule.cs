using System;

namespace QuaveZa.Agent.RS232.Rules
{
    /// <summary>
    /// A range rule, which is made up of a bracket or parenthesis, followed
    /// by a lower bound, a dash, an upper bound, and a closing bracket or parenthesis.
    /// A bracket is used for inclusively and a parenthesis for exclusively.
    /// If any bound is set to "?", that bound is ignored and infinity is assumed.
    /// Examples:
    /// [1-?], [7-32], (1-999).
    /// </summary>
    public class RangeRule : Rule
    {
        /// <summary>
        /// Defaults leave the range open on both sides. The constructor always replaces them.
        /// </summary>
        private double m_dLowerBound = Double.NegativeInfinity;
        private double m_dUpperBound = Double.PositiveInfinity;
        private bool m_bLowerInclusive = true;
        private bool m_bUpperInclusive = true;

        internal RangeRule(string strBody, double dLowerBound, double dUpperBound,
            bool bLowerInclusive, bool bUpperInclusive) : base(strBody) 
        {
            m_dLowerBound = dLowerBound;
            m_dUpperBound = dUpperBound;
            m_bLowerInclusive = bLowerInclusive;
            m_bUpperInclusive = bUpperInclusive;
        }

        public override bool IsValid(string strValue)
        {
            double d = Double.NaN;

            // Non-numeric input is never in range. TryParse uses the current culture, so “1,5”
            // versus “1.5” depends on the machine.
            if (!Double.TryParse(strValue, out d)) return false;

            // Example [7-32]: “7” and “32” pass and “33” fails. With (1-999), “1” and “999” fail
            // and “2” passes. Infinite bounds from “?” accept any finite number.
            return ((m_bLowerInclusive && d >= m_dLowerBound) || (!m_bLowerInclusive && d > m_dLowerBound))
                && ((m_bUpperInclusive && d <= m_dUpperBound) || (!m_bUpperInclusive && d < m_dUpperBound));
        }
    }
}
