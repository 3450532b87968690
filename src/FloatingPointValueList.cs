using System;
using System.Collections.Generic;

using ZENBELIO.PROFINET.GSDML.Resources;

namespace ZENBELIO.PROFINET.GSDML
{
    /// <summary>
    /// A list of valid floating point values.
    /// </summary>
    public class FloatingPointValueList : List<FloatingPointRange>
    {
        private FloatingPointRange range;
        private bool inUpdate;

        /// <summary>
        /// Gets the minimum.
        /// </summary>
        /// <value>The minimum.</value>
        public double Minimum
        {
            get { return this.range.Minimum; }
        }

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        /// <value>The maximum.</value>
        public double Maximum
        {
            get { return this.range.Maximum; }
        }

        /// <summary>
        /// Gets a value indicating whether the value list is empty.
        /// </summary>
        /// <value><c>true</c> if this list is empty; otherwise, <c>false</c>.</value>
        public bool IsEmpty
        {
            get { return Count == 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a continuous range.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a continuous range; otherwise, <c>false</c>.
        /// </value>
        public bool IsContinuousRange
        {
            get { return Count <= 1; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatingPointValueList"/> class.
        /// </summary>
        public FloatingPointValueList()
        {
            this.range = new FloatingPointRange();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatingPointValueList"/> class.
        /// </summary>
        /// <param name="valueList">The value list as a string.</param>
        public FloatingPointValueList(string valueList)
        {
            this.range = new FloatingPointRange();

            if (valueList != null && valueList.Length > 0)
            {
                ParseValueList(valueList);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatingPointValueList"/> class.
        /// </summary>
        /// <param name="initialRange">The initial range.</param>
        public FloatingPointValueList(FloatingPointRange initialRange)
        {
            this.range = new FloatingPointRange();
            Add(initialRange);
        }

        /// <summary>
        /// Called before updating the list directly.
        /// </summary>
        public void BeginUpdate()
        {
            this.inUpdate = true;
        }

        /// <summary>
        /// Called after performing update operations on the list.
        /// </summary>
        public void EndUpdate()
        {
            this.inUpdate = false;
            CleanupValueList();
        }

        /// <summary>
        /// Appends a value specification to the list.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Add(double value)
        {
            Add(new FloatingPointRange(value, value));
        }

        /// <summary>
        /// Appends a range specification to the list.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="T:System.NotSupportedException">
        /// The <see cref="T:System.Collections.Generic.List`1"/> is read-only.
        /// </exception>
        public new void Add(FloatingPointRange value)
        {
            base.Add(value);
            
            if (!this.inUpdate)
            {
                CleanupValueList();
            }
        }

        /// <summary>
        /// Adds a set of ranges to the list (collapses overlapping ranges if possible).
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// collection is null.
        /// </exception>
        public new void AddRange(IEnumerable<FloatingPointRange> collection)
        {
            base.AddRange(collection);

            if (!this.inUpdate)
            {
                CleanupValueList();
            }
        }

        /// <summary>
        /// Determines whther the list contains a specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value contains value; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(double value)
        {
            foreach (FloatingPointRange range in this)
            {
                if (value < range.Minimum)
                {
                    break;
                }

                if (range.Contains(value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whther the list contains a sub-range.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if [is contained] [the specified value]; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(FloatingPointRange value)
        {
            foreach (FloatingPointRange range in this)
            {
                if (value.Minimum < range.Minimum)
                {
                    break;
                }

                if (range.Contains(value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the list totally encloses the other list.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <returns>
        /// 	<c>true</c> if this list encloses the other list; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(FloatingPointValueList list)
        {
            if (list == null || list.Count == 0)
            {
                return true;
            }

            if (list.Minimum < this.Minimum || list.Maximum > this.Maximum)
            {
                return false;
            }

            int i = 0;

            foreach (FloatingPointRange range in list)
            {
                while (i < Count && range.Minimum > this[i].Maximum)
                {
                    i++;
                }

                if (i == Count || !this[i].Contains(range))
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Gets the intersection of two lists.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <exception cref="T:System.InvalidOperationException">
        /// Called while updating lists.
        /// </exception>
        public FloatingPointValueList Intersection(FloatingPointValueList other)
        {
            if (this.inUpdate || other.inUpdate)
            {
                throw new InvalidOperationException();
            }

            FloatingPointValueList intersection = new FloatingPointValueList();

            intersection.BeginUpdate();

            int i = 0;
            int j = 0;

            while (j < other.Count && i < Count)
            {
                FloatingPointRange range = this[i].Intersection(other[j]);

                if (range != null)
                {
                    intersection.Add(range);
                }

                if (this[i].Maximum > other[j].Maximum)
                {
                    j++;
                    continue;
                }

                if (this[i].Maximum < other[j].Maximum)
                {
                    i++;
                    continue;
                }

                j++;
                i++;
            }

            intersection.EndUpdate();

            return intersection;
        }

        /// <summary>
        /// Gets an enumerator to iterat through all possible values in a list.
        /// </summary>
        public IEnumerable<double> GetValueEnumerator()
        {
            foreach (FloatingPointRange range in this)
            {
                for (double value = range.Minimum; value <= range.Maximum; value++)
                {
                    yield return value;
                }
            }
        }

#region Private Methods

        /// <summary>
        /// Updates all internal data after the contents of the list have been modified.
        /// </summary>
        private void CleanupValueList()
        {
            Sort();

            if (Count == 1)
            {
                this.range = this[0];
                return;
            }

            if (Count > 1)
            {
                List<FloatingPointRange> valueList = new List<FloatingPointRange>();
              
                double minimum = this[0].Minimum;
                double maximum = this[0].Maximum;
                double breakPoint = maximum;

                // collapse intersecting value descriptions into a single range.
                for (int ii = 1; ii < Count; ii++)
                {
                    if (this[ii].Minimum <= breakPoint)
                    {
                        if (this[ii].Maximum > maximum)
                        {
                            maximum = this[ii].Maximum;
                            breakPoint = maximum;
                        }
                        
                        continue;
                    }

                    // add a value description for each isolated range.
                    valueList.Add(new FloatingPointRange(minimum, maximum));
                    minimum = this[ii].Minimum;
                    maximum = this[ii].Maximum;
                    breakPoint = maximum;
                }

                // add final range.
                valueList.Add(new FloatingPointRange(minimum, maximum));

                Clear();
                base.AddRange(valueList);
                this.range = new FloatingPointRange(this[0].Minimum, this[Count-1].Maximum);
            }
        }

        private void ParseValueList(string valueList)
        {
            valueList = valueList.Trim();

            this.Clear();

            if (valueList == null || valueList.Length == 0)
            {
                return;
            }

            char[] separator = { ' ' };
            string[] values;

            values = valueList.Split(separator);

            BeginUpdate();

            foreach (string value in values)
            {
                FloatingPointRange range;

                try
                {
                    range = new FloatingPointRange(value);
                }
                catch (ArgumentException exception)
                {
                    throw new ArgumentException(ErrorMessages.InvalidNumberOfLimits, "valueList", exception);
                }

                Add(range);
            }

            EndUpdate();
        }
#endregion

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            string valueList = String.Empty;

            foreach (FloatingPointRange range in this)
            {
                valueList += range.ToString() + " ";
            }
            
            valueList = valueList.Trim();
            return valueList;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            string code = ToString();
            return code.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            FloatingPointValueList list = obj as FloatingPointValueList;

            if (list == null)
            {
                return false;
            }

            if (list.Count != this.Count)
            {
                return false;
            }

            for (int ii = 0; ii < this.Count; ii++)
            {
                if (!this[ii].Equals(list[ii]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
