/*
 * Keeps a set of decimal integer values as a sorted list of non-overlapping, non-adjacent
 * IntegerRange entries, which can be parsed from or printed to a space-separated text form.
 * Whenever ranges are added outside a BeginUpdate/EndUpdate pair, CleanupValueList sorts and
 * merges the list and refreshes the cached overall range behind Minimum and Maximum. The Contains
 * overloads and Intersection walk the ranges in order and depend on that sorted, merged state.
 * Wrapping a batch of additions in BeginUpdate and EndUpdate makes the merge run only once, at the
 * end.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.PROFINET.GSDML.Resources;

namespace ZENBELIO.PROFINET.GSDML
{
    public class IntegerValueList : List<IntegerRange>
    {
        /// <summary>
        /// Cached span from the lowest Minimum to the highest Maximum. Only CleanupValueList
        /// refreshes it, and it does not do so when the list ends up empty.
        /// </summary>
        IntegerRange range = new IntegerRange();

        /// <summary>
        /// While this is true, Add and AddRange skip the merge, so the list may stay unsorted until
        /// EndUpdate.
        /// </summary>
        bool inUpdate = false;

        public decimal Minimum
        {
            get { return range.Minimum; }
        }

        public decimal Maximum
        {
            get { return range.Maximum; }
        }

        public bool IsEmpty
        {
            get { return (this.Count == 0); }
        }

        /// <summary>
        /// One range after merging means there are no gaps between Minimum and Maximum; an empty
        /// list also counts as continuous.
        /// </summary>
        public bool IsContinuousRange
        {
            get { return (this.Count <= 1); }
        }

        public IntegerValueList()
        {
        }

        public IntegerValueList(string valueList)
        {
            if (valueList != null && valueList.Length > 0)
                ParseValueList(valueList);
        }

        public IntegerValueList(IntegerRange initialRange)
        {
            Add(initialRange);
        }

        public void BeginUpdate()
        {
            inUpdate = true;
        }

        public void EndUpdate()
        {
            inUpdate = false;
            CleanupValueList();
        }

        public void Add(decimal value)
        {
            Add(new IntegerRange(value, value));
        }

        /// <summary>
        /// This hides List.Add rather than overriding it, so adding through a
        /// List&lt;IntegerRange&gt; reference skips the cleanup.
        /// </summary>
        public new void Add(IntegerRange value)
        {
            base.Add(value);
            if (!inUpdate)
                CleanupValueList();
        }

        public new void AddRange(IEnumerable<IntegerRange> collection)
        {
            base.AddRange(collection);
            if (!inUpdate)
                CleanupValueList();
        }

        public bool Contains(decimal value)
        {
            foreach (IntegerRange range in this)
            {
                if (value < range.Minimum)
                    return false;      // no point continuing as list is sorted

                if (range.Contains(value))
                    return true;
            }
            return false;
        }

        public bool Contains(IntegerRange value)
        {
            foreach (IntegerRange range in this)
            {
                if (value.Minimum < range.Minimum)
                    return false;       // no point in continuing as list is sorted

                if (range.Contains(value))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A null or empty list counts as contained. Otherwise, each range of list must lie inside
        /// a single range of this list. For example, [3-4, 12-12] is inside [1-5, 10-20], but
        /// [4-12] is not, even though both of its ends are.
        /// </summary>
        public bool Contains(IntegerValueList list)
        {
            if (list == null || list.Count == 0)
                return true;

            // first check if the list is within the range
            if (list.Minimum < this.Minimum || list.Maximum > this.Maximum)
                return false;

            // now check individual range items
            int offset = 0;
            foreach (IntegerRange listRange in list)
            {
                // offset only moves forward, so both lists are scanned once. It skips the ranges
                // of this list that end before the current range starts.
                while (offset < this.Count && listRange.Minimum > base[offset].Maximum)
                    offset++;
                if (offset == this.Count)
                    return false;
                if (!base[offset].Contains(listRange))
                    return false;
            }
            return true;    // everything checks out
        }

        /// <summary>
        /// Walks both sorted lists like a merge, always advancing whichever current range ends
        /// first (both when the ends are equal), because that range cannot overlap anything further
        /// on in the other list. Example: [1-5, 8-10] intersected with [4-9] gives 4-5, then 8-9.
        /// Throws InvalidOperationException if either list is mid-update.
        /// </summary>
        public IntegerValueList Intersection(IntegerValueList other)
        {
            if (inUpdate || other.inUpdate)
                throw new InvalidOperationException();

            IntegerValueList result = new IntegerValueList();
            result.BeginUpdate();


            int rangeIndex = 0;
            int otherIndex = 0;

            while (otherIndex < other.Count && rangeIndex < this.Count)
            {
                IntegerRange intersect = this[rangeIndex].Intersection(other[otherIndex]);
                if (!(intersect == null))
                    result.Add(intersect);
                if (this[rangeIndex].Maximum > other[otherIndex].Maximum)
                    otherIndex++;
                else if (this[rangeIndex].Maximum < other[otherIndex].Maximum)
                    rangeIndex++;
                else
                {
                    rangeIndex++;
                    otherIndex++;
                }
            }

            result.EndUpdate();
            return result;
        }

        /// <summary>
        /// Lazily yields every integer of every range, in ascending order. A range of 0-1000000
        /// alone yields a million values.
        /// </summary>
        public IEnumerable<decimal> GetValueEnumerator()
        {
            foreach (IntegerRange range in this)
            {
                for (decimal value = range.Minimum; value <= range.Maximum; value++)
                    yield return value;
            }
        }

        /// <summary>
        /// Sorts with IntegerRange's default comparison, then merges ranges that overlap or touch:
        /// a range that starts at or before the current end plus one extends the current range.
        /// Example: [4-6, 1-3, 9-9] sorts to [1-3, 4-6, 9-9] and merges to [1-6, 9-9].
        /// </summary>
        void CleanupValueList()
        {
            Sort();

            if (this.Count == 1)
            {
                range = this[0];
            }
            else if (this.Count > 1)
            {
                List<IntegerRange> cleanList = new List<IntegerRange>();
                decimal rangeStart = this[0].Minimum;
                decimal rangeEnd = this[0].Maximum;
                decimal nextExpectedStart = SafeIncrement(rangeEnd);

                for (int i = 1; i < this.Count; i++)
                {
                    if (this[i].Minimum <= nextExpectedStart)
                    {
                        // extend end if necessary
                        if (this[i].Maximum > rangeEnd)
                        {
                            rangeEnd = this[i].Maximum;
                            nextExpectedStart = SafeIncrement(rangeEnd);
                        }
                    }
                    else
                    {
                        // start new range
                        cleanList.Add(new IntegerRange(rangeStart, rangeEnd));
                        rangeStart = this[i].Minimum;
                        rangeEnd = this[i].Maximum;
                        nextExpectedStart = SafeIncrement(rangeEnd);

                    }
                }

                // add last item
                cleanList.Add(new IntegerRange(rangeStart, rangeEnd));

                // The list is rebuilt in place from cleanList, and range then spans from the first
                // start to the last end.
                Clear();
                base.AddRange(cleanList);
                range = new IntegerRange(this[0].Minimum, this[this.Count - 1].Maximum);
            }
        }

        /// <summary>
        /// Adding one to Decimal.MaxValue would throw OverflowException, so the value is returned
        /// unchanged there. A range ending at the maximum then merges only with ranges that start
        /// at or below it.
        /// </summary>
        decimal SafeIncrement(decimal value)
        {
            if (value < Decimal.MaxValue)
                return ++value;
            else
                return value;
        }

        void ParseValueList(string valueList)
        {

            valueList = valueList.Trim();
            this.Clear();

            if (valueList == null || valueList.Length == 0)
                return;

            // Ranges are separated by single spaces. Each token goes to IntegerRange's string
            // constructor, and any ArgumentException it throws is rethrown as
            // InvalidNumberOfLimits, with the original as the inner exception.
            char[] delimiter = { ' ' };
            string[] ranges = valueList.Split(delimiter);
            // Bracketing the loop with BeginUpdate and EndUpdate makes the sort and merge run
            // once, after all tokens are added, instead of after each one.
            this.BeginUpdate();
            foreach (string rangeText in ranges)
            {
                IntegerRange range;
                try
                {
                    range = new IntegerRange(rangeText);
                }
                catch (ArgumentException ex)
                {
                    throw new ArgumentException(ErrorMessages.InvalidNumberOfLimits, "valueList", ex);
                }
                Add(range);
            }
            this.EndUpdate();
        }
        
        /// <summary>
        /// Writes the ranges separated by single spaces, the same separator ParseValueList splits
        /// on.
        /// </summary>
        public override string ToString()
        {
            string output = String.Empty;
            foreach (IntegerRange range in this)
            {
                output = output + range.ToString() + ' ';
            }
            output = output.Trim();
            return output;
        }

        /// <summary>
        /// Hashes the text form, so lists holding the same ranges in the same order hash equally,
        /// consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            string representation = this.ToString();
            return representation.GetHashCode();
        }

        /// <summary>
        /// Two lists are equal only when they hold equal ranges at the same positions. Because
        /// cleanup sorts and merges, this means the same value sets once neither list is
        /// mid-update.
        /// </summary>
        public override bool Equals(object obj)
        {
            IntegerValueList rhs;

            rhs = obj as IntegerValueList;
            if (rhs == null)
                return false;

            if (rhs.Count != this.Count)
                return false;

            for (int i = 0; i < this.Count; i++)
            {
                if (!this[i].Equals(rhs[i]))
                    return false;
            }
            return true;
        }
    }
}
