using System;

namespace QuaveZa.Agent.Projects.PageTags
{
    /// <summary>
    /// Page tag setting a GPIO output pin. Saves as "&lt;GPIO pin,state,duration&gt; {x,y,w,h}", pin
    /// being a number or ALL, state 1 (enabled) or 0, duration the milliseconds before the pin
    /// reverts (0 = no revert).
    /// </summary>
    public class GPIOTag : PageTag
    {
        #region Member Variables
        private const string PARAMKEY_TAGNAME = "GPIO";
        private const string PARAMVALUE_ALLPINS = "ALL";
        private int m_iPinNumber = 1;
        private bool m_bAllPins;
        private bool m_bPinEnabled = true;
        private int m_iStateDuration;
        #endregion

        #region Properties
        public static string BaseName { get { return PARAMKEY_TAGNAME; } }

        public int PinNumber
        {
            get { return m_iPinNumber; }
            set { m_iPinNumber = value; MarkChanged(); }
        }

        /// <summary>
        /// Sets every output pin; PinNumber is then not written.
        /// </summary>
        public bool AllPins
        {
            get { return m_bAllPins; }
            set { m_bAllPins = value; MarkChanged(); }
        }

        public bool PinEnabled
        {
            get { return m_bPinEnabled; }
            set { m_bPinEnabled = value; MarkChanged(); }
        }

        /// <summary>
        /// Milliseconds before the pin reverts; 0 keeps the state.
        /// </summary>
        public int StateDuration
        {
            get { return m_iStateDuration; }
            set { m_iStateDuration = value; MarkChanged(); }
        }
        #endregion

        #region Constructors
        public GPIOTag(Page pg) : base(pg)
        {
            m_strTagName = PARAMKEY_TAGNAME;
            m_bRender = false;
        }

        /// <summary>
        /// Parses the saved text form; a bad part is logged and leaves its default.
        /// </summary>
        public GPIOTag(Page pg, string strFullTag) : base(pg, strFullTag)
        {
            string[] arrParams = null;
            try
            {
                m_bRender = false;
                arrParams = TagName.Substring(PARAMKEY_TAGNAME.Length).Split(',');
                m_bAllPins = arrParams[0].Trim().Equals(PARAMVALUE_ALLPINS);
                if (!m_bAllPins)
                    m_iPinNumber = int.Parse(arrParams[0]);
                m_bPinEnabled = (int.Parse(arrParams[1]) != 0);
                m_iStateDuration = int.Parse(arrParams[2]);
            }
            catch (Exception e)
            {
                Utilities.Utilities.CaptureException(e, "GPIOTag::GPIOTag()");
            }
        }
        #endregion

        #region Overrides
        public override string ToQuaveZaString()
        {
            return "<" + PARAMKEY_TAGNAME + " " + (m_bAllPins ? PARAMVALUE_ALLPINS : m_iPinNumber.ToString()) + "," + (m_bPinEnabled ? 1 : 0) + "," + m_iStateDuration + "> " + ToQuaveZaBounds();
        }
        #endregion
    }
}
