using System;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// Page tag showing an active data entry with a text effect, like the EF tag. Saves as
    /// "&lt;AD type,speed&gt; {x,y,w,h}{Fn}{C RRGGBB,RRGGBB}{J?}{V?}{FN:name}entry".
    /// </summary>
    public class ActiveDataTag : PageTag
    {
        #region Constants
        private const string PARAMKEY_TAGNAME = "AD";
        private const string PARAMKEY_FIELDNAME = "FN:";
        #endregion

        #region Member Variables
        private string m_strFieldName = "";
        private EffectTypes m_effType;
        private EffectSpeeds.Values m_eEffectSpeed = EffectSpeeds.Values.Medium;
        private int m_iStartEntry = 1;
        #endregion

        #region Properties
        public static string BaseName { get { return PARAMKEY_TAGNAME; } }

        /// <summary>
        /// The name given to the data field.
        /// </summary>
        public string FieldName
        {
            get { return m_strFieldName; }
            set { m_strFieldName = value; MarkChanged(); }
        }

        /// <summary>
        /// The transition used to show the entry.
        /// </summary>
        public EffectTypes EffectType
        {
            get { return m_effType; }
            set { m_effType = value; MarkChanged(); }
        }

        /// <summary>
        /// The speed of the transition.
        /// </summary>
        public EffectSpeeds.Values EffectSpeed
        {
            get { return m_eEffectSpeed; }
            set { m_eEffectSpeed = value; MarkChanged(); }
        }

        /// <summary>
        /// The 1-based number of the active data entry shown.
        /// </summary>
        public int StartEntry
        {
            get { return m_iStartEntry; }
            set { m_iStartEntry = value; MarkChanged(); }
        }
        #endregion

        #region Constructors
        public ActiveDataTag(Page pg) : base(pg)
        {
            m_strTagName = PARAMKEY_TAGNAME;
        }

        /// <summary>
        /// Parses the saved text form; a bad part is logged and leaves its default.
        /// </summary>
        public ActiveDataTag(Page pg, string strFullTag) : base(pg, strFullTag)
        {
            string strEntry = "";
            string[] arrParams = null;
            try
            {
                foreach (string strGroup in SplitAdditionalParameters(out strEntry))
                {
                    if (strGroup.StartsWith(PARAMKEY_FIELDNAME))
                        m_strFieldName = strGroup.Substring(PARAMKEY_FIELDNAME.Length);
                }
                arrParams = TagName.Substring(PARAMKEY_TAGNAME.Length).Split(',');
                m_effType = (EffectTypes)byte.Parse(arrParams[0].Trim());
                if (arrParams.Length > 1)
                    m_eEffectSpeed = EffectSpeeds.Parse(arrParams[1].Trim());
                m_iStartEntry = int.Parse(strEntry);
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "ActiveDataTag::ActiveDataTag()");
            }
        }
        #endregion

        #region Overrides
        public override string ToQuaveZaString()
        {
            return "<" + PARAMKEY_TAGNAME + " " + (byte)m_effType + "," + EffectSpeeds.ToQuaveZaRawDataString(m_eEffectSpeed, false) + "> " +
                ToQuaveZaBounds() + ToQuaveZaTextFormat(false) + "{" + PARAMKEY_FIELDNAME + m_strFieldName + "}" + m_iStartEntry;
        }
        #endregion
    }
}
