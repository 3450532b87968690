using System;

using ZENBELIO.Utilities;

namespace ZENBELIO.PROFINET.GSDML
{
    /// <summary>
    /// Represents a date and time since 1/1/1900.
    /// </summary>
    public struct NetworkTime : IComparable<NetworkTime>
    {
        private static readonly DateTime TimeBase1 = DateTime.SpecifyKind(new DateTime(1900, 1, 1), DateTimeKind.Utc);
        private static readonly DateTime TimeBase2 = DateTime.SpecifyKind(new DateTime( 2036, 7, 2, 6, 28, 16), DateTimeKind.Utc);

        private static readonly DateTime TimeBaseSwitch = DateTime.SpecifyKind(new DateTime(2036, 7, 2, 6, 28, 16), DateTimeKind.Utc);
        private static readonly UInt32 TimeBaseSwitchUint = 2650752000;
        private static readonly DateTime MinDateTime = DateTime.SpecifyKind(new DateTime(1984, 1, 1), DateTimeKind.Utc);
        private static readonly DateTime MaxDateTime = SecondsSinceTimeBaseToDateTime(NetworkTime.TimeBaseSwitchUint-1);


        public static readonly NetworkTime Minimum = new NetworkTime(MinDateTime);
        public static readonly NetworkTime Maximum = new NetworkTime(MaxDateTime);


        /// <summary>
        /// Creates a new NetworkTime from the value provided.
        /// </summary>
        /// <param name="time">The Date and Time</param>
        /// <exception cref="ArgumentException"><paramref name="time"/> DateTimeKind cannot be unspecified</exception>
        public NetworkTime(DateTime time)
            : this()
        {
            if (time.Kind == DateTimeKind.Unspecified)
            {
                throw new ArgumentException("time cannot be DateTimeKind.Unspecified", "time");
            }

            m_time = new DateTime();
            m_fractionalSeconds = 0;

            DateTime utc = time.ToUniversalTime();

            FractionalSeconds = ((decimal)utc.Millisecond) / 1000;

            Time = utc - new TimeSpan(0,0,0,0,utc.Millisecond);
        }

        /// <summary>
        /// Creates a new NetworkTime from the value provided.
        /// </summary>
        /// <param name="time">The Date and Time</param>
        /// <param name="fractionalSeconds">The fractional seconds.</param>
        /// <exception cref="ArgumentException"><paramref name="time"/> DateTimeKind cannot be unspecified</exception>
        public NetworkTime(DateTime time, decimal fractionalSeconds)
            : this()
        {
            if (time.Kind == DateTimeKind.Unspecified)
            {
                throw new ArgumentException("time cannot be DateTimeKind.Unspecified", "time");
            }

            m_time = new DateTime();
            m_fractionalSeconds = 0;

            FractionalSeconds = fractionalSeconds;
            Time = time.ToUniversalTime();
        }

        /// <summary>
        /// Creates a new NetworkTime from the value provided.
        /// </summary>
        /// <param name="secondsSinceTimeBase">Seconds the since base time.</param>
        /// <param name="fractionalSeconds">The fractional seconds.</param>
        public NetworkTime(uint secondsSinceTimeBase, uint fractionalSeconds)
            : this()
        {
            m_time = new DateTime();
            m_fractionalSeconds = 0;

            EncodedFractionalSeconds = fractionalSeconds;            
            Time = SecondsSinceTimeBaseToDateTime(secondsSinceTimeBase);
        }

        private DateTime m_time;

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>The time.</value>
        /// <exception cref="ArgumentException"><paramref name="value"/> DateTimeKind cannot be unspecified<br></br>-or-<br></br><paramref name="value"/> is not a valid value</exception>
        /// <exception cref="ArgumentException"><paramref name="value"/> DateTimeKind cannot be unspecified</exception>
        /// <exception cref="ArgumentException"><paramref name="value"/> is not a valid value</exception>
        public DateTime Time
        {
            get { return m_time; }

            set
            {
                DateTime time = value.ToUniversalTime();

                if (time.Millisecond != 0)
                {
                    throw new ArgumentException("value.Millisecond must be zero - store milliseconds in the fractional value", "value");
                }

                if (!IsValidValue(time))
                {
                    string message = string.Format("{0} is invalid", value);
                    throw new ArgumentException(message, "value");
                }

                m_time = time;
            }
        }

        /// <summary>
        /// Gets or sets the seconds since time base.
        /// </summary>
        /// <value>The seconds since time base.</value>
        public uint SecondsSinceTimeBase
        {
            get { return DateTimeToSecondsSinceTimeBase(Time); }
            set { Time = SecondsSinceTimeBaseToDateTime(value); }
        }

        /// <summary>
        /// Returns true if a <see cref="DateTime" /> can represent a valid network time value.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <returns></returns>
        public bool IsValidValue(DateTime time)
        {
            DateTime t = time.ToUniversalTime();

            if (t < MinDateTime || t > MaxDateTime || t == MaxDateTime && FractionalSeconds != 0)
            {
                return false;
            }

            return true;
        }

        private uint m_fractionalSeconds;

        /// <summary>
        /// Gets or sets the encoded fractional seconds.
        /// </summary>
        /// <value>The encoded fractional seconds.</value>
        public UInt32 EncodedFractionalSeconds
        {
            get { return m_fractionalSeconds; }
            set { m_fractionalSeconds = value; }
        }

        /// <summary>
        /// Gets or sets the fractional seconds.
        /// </summary>
        /// <value>The fractional seconds.</value>
        public decimal FractionalSeconds
        {
            get
            {
                return ((decimal)EncodedFractionalSeconds)/((decimal)Math.Pow(2, 32));
            }

            set
            {
                EncodedFractionalSeconds = (uint)(value * (decimal)Math.Pow(2, 32));
            }
        }
        
        /// <summary>
        /// Converts a date time to seconds since the time base.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <returns></returns>
        public static UInt32 DateTimeToSecondsSinceTimeBase(DateTime time)
        {
            DateTime timeBase;

            if (time < TimeBaseSwitch)
            {
                timeBase = TimeBase1;
            }
            else
            {
                timeBase = TimeBase2;
            }

            return (uint)Math.Truncate((time.ToUniversalTime() - timeBase).TotalSeconds);
        }

        /// <summary>
        /// Seconds the since time base to date time.
        /// </summary>
        /// <param name="secondsSinceTimeBase">The seconds since time base.</param>
        /// <returns></returns>
        public static DateTime SecondsSinceTimeBaseToDateTime(UInt32 secondsSinceTimeBase)
        {
            DateTime timebase;

            if (secondsSinceTimeBase < NetworkTime.TimeBaseSwitchUint)
            {
                timebase = TimeBase2;
            }
            else
            {
                timebase = TimeBase1;
            }

            int minutes = (int)(secondsSinceTimeBase / 60);
            int seconds = (int)(secondsSinceTimeBase % 60);
            TimeSpan elapsed = new TimeSpan(0, minutes, seconds);

            return (timebase + elapsed).ToUniversalTime();
        }

#region Object Overrides and Operators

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

            NetworkTime other = (NetworkTime)obj;

            return (this.FractionalSeconds == other.FractionalSeconds && this.Time == other.Time);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            ulong data = ((ulong)this.SecondsSinceTimeBase << 32) | this.m_fractionalSeconds;
            return data.GetHashCode();
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="operand">The operand.</param>
        /// <param name="operand2">The operand2.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(NetworkTime operand, NetworkTime operand2)
        {
            return operand.Equals(operand2);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="operand">The operand.</param>
        /// <param name="operand2">The operand2.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(NetworkTime operand, NetworkTime operand2)
        {
            return !operand.Equals(operand2);
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            return RFC3339DateTimeHelpers.ToString(this.Time, this.FractionalSeconds);
        }

        /// <summary>
        /// Parses the specified string.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <returns></returns>
        public static NetworkTime Parse(string s)
        {
            NetworkTime t;
            
            if (!TryParse(s, out t))
            {
                throw new FormatException(string.Format("{0} is not a valid RFC3339 date time", s));
            }

            return t;
        }

        /// <summary>
        /// Tries the parse.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static bool TryParse(string s, out NetworkTime result)
        {
            DateTime t;
            decimal d;

            if (RFC3339DateTimeHelpers.TryParse(s, out t, out d))
            {
                result = new NetworkTime(t, d);
                return true;
            }

            result = new NetworkTime();
            return false;
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The object to compare to.</param>
        /// <returns>A value that indicates the relative order of the objects being compared. The return value has the following meanings: Less than zero - This instance is less than obj. Zero - This instance is equal to obj. Greater than zero - This instance is greater than obj. </returns>
        public int CompareTo(NetworkTime other)
        {
            int result = this.Time.CompareTo(other.Time);

            if (result == 0)
            {
                result = this.FractionalSeconds.CompareTo(other.FractionalSeconds);
            }

            return result;
        }

#endregion
    }
}
