/*
 * Wraps two spinners, for duration in seconds and loop count, and two check boxes, and exposes
 * their values as properties and change events. Each control's change handler forwards the new
 * value to the matching event, so both user edits and property setters raise it. A caller loading
 * values from a model sets InternalChange to true first and back to false afterward, which keeps
 * the load from being reported as an edit.
 */
#region Using Directives

using System;
using System.Windows.Forms;

#endregion

namespace QuaveZa.Author.Tools.TextOptions
{
    public partial class RangeOptions : UserControl
    {
        #region Delegates

        public event Action<int> RangeLoopCountChanged;
        public event Action<int> RangeDurationChanged;
        public event Action<bool> SkipEmptyEntriesChanged;
        public event Action<bool> RangeOptionsPriorityChanged;
        
        #endregion

        #region Properties

        /// <summary>
        /// All four handlers read this flag; while it is true, no change event is raised. Nothing
        /// here resets it, so the caller must clear it again.
        /// </summary>
        private bool mInternalChange = false;
        public bool InternalChange
        {
            get { return mInternalChange; }
            set { mInternalChange = value; }
        }

        public int RangeLoopCount
        {
            get { return (int)mRangeLoopCount.Value; }
            // NumericUpDown throws ArgumentOutOfRangeException for values outside 0–300, and
            // assigning the current value raises no ValueChanged.
            set { mRangeLoopCount.Value = value; }
        }

        public int RangeDuration
        {
            get { return (int)mRangeDuration.Value; }
            set { mRangeDuration.Value = value; }
        }

        public bool SkipEmptyEntries
        {
            get { return mSkipEmptyEntries.Checked; }
            set { mSkipEmptyEntries.Checked = value; }
        }

        public bool RangeOptionsPriority
        {
            get { return mRangeOptionsPriority.Checked; }
            set { mRangeOptionsPriority.Checked = value; }
        }

        #endregion
        #region Constructor

        public RangeOptions()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        private void mRangeDuration_ValueChanged(object sender, EventArgs e)
        {
            if (!InternalChange && RangeDurationChanged != null)
            {
                // The spinner holds whole numbers, so the cast to int loses nothing; the default 5
                // is sent as 5.
                RangeDurationChanged((int)mRangeDuration.Value);
            }
        }

        private void mRangeLoopCount_ValueChanged(object sender, EventArgs e)
        {
            if (!InternalChange && RangeLoopCountChanged != null)
            {
                RangeLoopCountChanged((int)mRangeLoopCount.Value);
            }
        }

        private void mSkipEmptyEntries_CheckedChanged(object sender, EventArgs e)
        {
            if (!InternalChange && SkipEmptyEntriesChanged != null)
            {
                SkipEmptyEntriesChanged(mSkipEmptyEntries.Checked);
            }
        }

        private void mRangeOptionsPriority_CheckedChanged(object sender, EventArgs e)
        {
            if (!InternalChange && RangeOptionsPriorityChanged != null)
            {
                RangeOptionsPriorityChanged(mRangeOptionsPriority.Checked);
            }
        }

        #endregion
    }
}
