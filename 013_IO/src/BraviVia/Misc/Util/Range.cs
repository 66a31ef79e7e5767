using System;

namespace BraviVia.Misc.Util
{
    /// <summary>
    /// A closed range of integers, both ends included.
    /// </summary>
    public interface IRange
    {
        int Start { get; }
        int End { get; }
        bool IsEmpty { get; }
    }

    /// <summary>
    /// Start and End in any order are kept sorted; a range whose End lies before its Start is
    /// empty, e.g. Range.Empty.
    /// </summary>
    public class Range : IRange
    {
        public static readonly Range Empty = new Range();

        private int m_Start;
        private int m_End;

        private Range()
        {
            m_Start = 0;
            m_End = -1;
        }

        public Range(int start, int end)
        {
            m_Start = Math.Min(start, end);
            m_End = Math.Max(start, end);
        }

        public int Start
        {
            get { return m_Start; }
        }

        public int End
        {
            get { return m_End; }
        }

        public bool IsEmpty
        {
            get { return m_End < m_Start; }
        }
    }

    /// <summary>
    /// A closed range of dates, both ends included.
    /// </summary>
    public class DateTimeRange
    {
        private DateTime m_Start;
        private DateTime m_End;

        public DateTimeRange(DateTime start, DateTime end)
        {
            m_Start = start;
            m_End = end;
        }

        public DateTime Start
        {
            get { return m_Start; }
        }

        public DateTime End
        {
            get { return m_End; }
        }

        /// <summary>
        /// True when End lies before Start.
        /// </summary>
        public bool IsEmpty
        {
            get { return m_End < m_Start; }
        }

        /// <summary>
        /// The dates both ranges hold; empty when they do not overlap.
        /// </summary>
        public DateTimeRange Intersect(DateTimeRange other)
        {
            DateTime start = (m_Start > other.m_Start) ? m_Start : other.m_Start;
            DateTime end = (m_End < other.m_End) ? m_End : other.m_End;
            return new DateTimeRange(start, end);
        }
    }
}
