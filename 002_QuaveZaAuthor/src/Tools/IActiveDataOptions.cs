/*
 * Declares a settings contract made only of read-write properties: three flags and four integers.
 * It sets no defaults, ranges or checks, so any limits rest with implementers and callers.
 */
namespace QuaveZa.Author.Tools
{
    public interface IActiveDataOptions
    {
        bool RangeEnabled
        {
            get;
            set;
        }

        int RangeLoopCount
        {
            get;
            set;
        }

        int RangeDuration
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing here ties StartEntry to EndEntry, so an implementer may get a start past the
        /// end.
        /// </summary>
        int StartEntry
        {
            get;
            set;
        }

        int EndEntry
        {
            get;
            set;
        }

        bool SkipEmptyEntries
        {
            get;
            set;
        }

        bool RangeOptionsPriority
        {
            get;
            set;
        }
    }
}
