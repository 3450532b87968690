using System;
using System.Globalization;

using ZENBELIO.PROFINET.GSDML.Resources;

namespace ZENBELIO.PROFINET.GSDML
{
    /// <summary>
    /// Specifies a range of floating point values.
    /// </summary>
    public class FloatingPointRange : IComparable<FloatingPointRange>
    {
        private double minimum;
        private double maximum;

        /// <summary>
        /// Gets the minimum.
        /// </summary>
        /// <value>The minimum.</value>
        public double Minimum
        {
            get { return this.minimum; }
        }

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        /// <value>The maximum.</value>
        public double Maximum
        {
            get { return this.maximum; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatingPointRange"/> class.
        /// </summary>
        /// <param name="minimum">The minimum.</param>
        /// <param name="maximum">The maximum.</param>
        public FloatingPointRange(double minimum, double maximum)
        {
            this.minimum = minimum;
            this.maximum = maximum;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatingPointRange"/> class.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <exception cref="ArgumentException">range has an invalid number of limits for range</exception>
        /// <exception cref="ArgumentException">range has an invalid number of limits for range</exception>
        /// <exception cref="ArgumentException">range has an invalid number of limits for range</exception>
        public FloatingPointRange(string range)
        {
            string[] separator = { ".." };
            string[] limits;

            range = range.Trim();
            limits = range.Split(separator, StringSplitOptions.None);

            try
            {
                if (limits.Length == 1)
                {
                    this.minimum = Double.Parse(limits[0], CultureInfo.InvariantCulture);
                    this.maximum = Double.Parse(limits[0], CultureInfo.InvariantCulture);
                }
                else if (limits.Length == 2)
                {
                    this.minimum = Double.Parse(limits[0], CultureInfo.InvariantCulture);
                    this.maximum = Double.Parse(limits[1], CultureInfo.InvariantCulture);
                }
                else
                {
                    throw new ArgumentException(ErrorMessages.InvalidNumberOfLimits, "range");
                }
            }
            catch (FormatException exception)
            {
                throw new ArgumentException(ErrorMessages.InvalidNumberOfLimits, "range", exception);
            }

            if (this.minimum > this.maximum)
            {
                throw new ArgumentException(ErrorMessages.InvalidNumberOfLimits, "range");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatingPointRange"/> class.
        /// </summary>
        public FloatingPointRange()
        {
            this.minimum = 0;
            this.maximum = 0;
        }

        /// <summary>
        /// Returns true if the value is contained withing an allowed subrange.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if the specified value contains value; otherwise, <c>false</c>.</returns>
        public bool Contains(double value)
        {
            return this.minimum <= value && value <= this.maximum;
        }

        /// <summary>
        /// Determines whether the specified subrange intersects another range.
        /// </summary>
        /// <param name="other">The subrange.</param>
        /// <returns>
        /// 	<c>true</c> if the specified subrange is contained; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(FloatingPointRange other)
        {
            return this.minimum <= other.minimum && other.maximum <= this.maximum;
        }

        /// <summary>
        /// Intersections the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>The intersection of the two ranges.</returns>
        public FloatingPointRange Intersection(FloatingPointRange other)
        {
            double minimum = other.Minimum > this.Minimum ? other.Minimum : this.Minimum;
            double maximum = other.Maximum < this.Maximum ? other.Maximum : this.Maximum;

            if (minimum <= maximum)
            {
                return new FloatingPointRange(minimum, maximum);
            }

            return null;
        }

#region Object Overrides

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            FloatingPointRange range = obj as FloatingPointRange;

            if (range == null)
            {
                return false;
            }

            return this.Minimum == range.Minimum && this.Maximum == range.Maximum;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            if (this.Minimum == this.Maximum)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}", this.Minimum);
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}..{1}", this.Minimum, this.Maximum);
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
            int result = code.GetHashCode();
            return result;
        }
        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The object to compare to.</param>
        /// <returns>A value that indicates the relative order of the objects being compared. The return value has the following meanings: Less than zero - This instance is less than obj. Zero - This instance is equal to obj. Greater than zero - This instance is greater than obj. </returns>
        public int CompareTo(FloatingPointRange other)
        {
            int result = this.Minimum.CompareTo(other.Minimum);

            if (result == 0)
            {
                result = this.Maximum.CompareTo(other.Maximum);
            }

            return result;
        }
#endregion
    }
}
