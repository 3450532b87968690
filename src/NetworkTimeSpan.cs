using System;

using ZENBELIO.Utilities;

namespace ZENBELIO.PROFINET.GSDML
{
    /// <summary>
    /// A difference between two <see cref="NetworkTime"/> values.
    /// </summary>
    public struct NetworkTimeSpan
    {
        private int m_wholeSeconds;
        private uint m_fractionalSeconds;

        private static readonly DateTime TimeBase = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The smallest possible time span.
        /// </summary>
        public static readonly NetworkTimeSpan MinValue  = new NetworkTimeSpan(Int32.MinValue, 0);
        /// <summary>
        /// The largest possible time span.
        /// </summary>
        public static readonly NetworkTimeSpan MaxValue  = new NetworkTimeSpan(Int32.MaxValue, 0);

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkTimeSpan"/> class.
        /// </summary>
        /// <param name="wholeSeconds">The whole seconds.</param>
        /// <param name="fractionalSeconds">The fractional seconds.</param>
        public NetworkTimeSpan(Int32 wholeSeconds, UInt32 fractionalSeconds)
        {
            m_wholeSeconds = 0;
            m_fractionalSeconds = 0;

            SetValue(wholeSeconds, fractionalSeconds);
        }

        /// <summary>
        /// Creates a new NetworkTimeSpan from the value provided.
        /// </summary>
        /// <param name="wholeSeconds">The whole seconds.</param>
        /// <param name="fractionalSeconds">The fractional seconds.</param>
        /// <exception cref="ArgumentException"><paramref name="wholeSeconds"/> Milisecons must be zero</exception>
        public NetworkTimeSpan(TimeSpan wholeSeconds, decimal fractionalSeconds)
        {
            m_wholeSeconds = 0;
            m_fractionalSeconds = 0;
            SetValue(wholeSeconds, fractionalSeconds);
        }

        /// <summary>
        /// Gets the whole seconds.
        /// </summary>
        /// <value>The whole seconds.</value>
        public Int32 WholeSeconds
        {
            get { return m_wholeSeconds; }
        }

        /// <summary>
        /// Gets the whole seconds as a TimeSpan object.
        /// </summary>
        /// <value></value>
        public TimeSpan WholeSecondsAsTimeSpan
        {
            get { return new TimeSpan(0,0,WholeSeconds); }
        }

        /// <summary>
        /// Gets the encoded fractional seconds.
        /// </summary>
        /// <value>The encoded fractional seconds.</value>
        public UInt32 EncodedFractionalSeconds
        {
            get { return m_fractionalSeconds; }
        }

        /// <summary>
        /// Gets the fractional seconds.
        /// </summary>
        /// <value>The fractional seconds.</value>
        public decimal FractionalSeconds
        {
            get { return DecodeFractionalSeconds(EncodedFractionalSeconds); }
        }

        /// <summary>
        /// Sets the whole and fractional seconds.
        /// </summary>
        /// <param name="wholeSeconds">The whole seconds.</param>
        /// <param name="fractionalSeconds">The fractional seconds in Q32 format.</param>
        /// <exception cref="ArgumentException">The value is invalid</exception>
        public void SetValue(Int32 wholeSeconds, UInt32 fractionalSeconds)
        {
            if (!IsValidValue(wholeSeconds, fractionalSeconds))
            {
                throw new ArgumentException("Invalid value");
            }

            if (wholeSeconds != m_wholeSeconds || fractionalSeconds != m_fractionalSeconds)
            {
                m_wholeSeconds = wholeSeconds;
                m_fractionalSeconds = fractionalSeconds;
            }
        }

        /// <summary>
        /// Sets the whole and fractional seconds.
        /// </summary>
        /// <param name="wholeSeconds">The value specifying the whole seconds portion.</param>
        /// <param name="fractionalSeconds">The fractional seconds in Q32 format.</param>
        /// <exception cref="ArgumentException"><paramref name="wholeSeconds"/> Milisecons must be zero - store milliseconds in the fractional value</exception>
        /// <exception cref="ArgumentException">The value is invalid</exception>
        public void SetValue(TimeSpan wholeSeconds, decimal fractionalSeconds)
        {
            if (wholeSeconds.Milliseconds != 0)
            {
                throw new ArgumentException("wholeSeconds.Milliseconds must be zero.  Store milliseconds in fractionalSeconds", "wholeSeconds");
            }

            SetValue((int)Math.Truncate(wholeSeconds.TotalSeconds), EncodeFractionalSeconds(fractionalSeconds));
        }

        /// <summary>
        /// Returns true if a whole and fractional second pair are valid.
        /// </summary>
        /// <param name="wholeSeconds">The whole seconds.</param>
        /// <param name="fractionalSeconds">The fractional seconds.</param>
        /// <returns></returns>
        public static bool IsValidValue(Int32 wholeSeconds, UInt32 fractionalSeconds)
        {
            if (wholeSeconds == Int32.MaxValue && fractionalSeconds != 0)
            {
                return false;
            }

            return true;
        }

#region Object Overrides and Operators

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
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
            if (obj == null)
            {
                return false;
            }

            if (GetType() != obj.GetType())
            {
                return false;
            }

            NetworkTimeSpan other = (NetworkTimeSpan)obj;

            return (this.WholeSeconds == other.WholeSeconds && this.EncodedFractionalSeconds == other.EncodedFractionalSeconds);
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            return RFC3339DateTimeHelpers.ToString(TimeBase + WholeSecondsAsTimeSpan, this.FractionalSeconds);
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="operand">The operand.</param>
        /// <param name="operand2">The operand2.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(NetworkTimeSpan operand, NetworkTimeSpan operand2)
        {
            return operand.Equals(operand2);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="operand">The operand.</param>
        /// <param name="operand2">The operand2.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(NetworkTimeSpan operand, NetworkTimeSpan operand2)
        {
            return !operand.Equals(operand2);
        }
#endregion

        private static decimal DecodeFractionalSeconds(UInt32 fractionalSeconds)
        {
            return ((decimal)fractionalSeconds)/((decimal)Math.Pow(2, 32));
        }

        private static UInt32 EncodeFractionalSeconds(decimal fractionalSeconds)
        {
            return (UInt32)(fractionalSeconds * (decimal)Math.Pow(2, 32));
        }

        /// <summary>
        /// Parses the specified string.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <returns></returns>
        public static NetworkTimeSpan Parse(string s)
        {
            NetworkTimeSpan t;

            if (!TryParse(s, out t))
            {
                throw new FormatException(string.Format("{0} is not a valid NetworkTimeSpan", s));
            }

            return t;
        }

        /// <summary>
        /// Tries the parse.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static bool TryParse(string s, out NetworkTimeSpan result)
        {
            DateTime t;
            decimal d;

            if (RFC3339DateTimeHelpers.TryParse(s, out t, out d))
            {
                result = new NetworkTimeSpan(t - TimeBase, d);
                return true;
            }

            result = new NetworkTimeSpan();
            return false;
        }
    }
}
