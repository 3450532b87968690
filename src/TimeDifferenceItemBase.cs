/*
 * Base for items whose value is a TimeSpan: the Value setter accepts only values between the
 * subclass's MinValue and MaxValue that are a whole number of milliseconds. Default, initial and
 * last saved values are tracked alongside, and unlike in the DateTime base, the backing properties
 * store values unchanged. Two static helpers convert a TimeSpan to a pair of whole days and
 * remaining milliseconds, and back.
 */
using System;
using ZENBELIO.PROFINET.GSDML.Resources;

namespace ZENBELIO.PROFINET.GSDML
{

    public abstract class TimeDifferenceItemBase : DataItem
    {

        public TimeDifferenceItemBase(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef) :
            base(objectTree, valueItemRef)
        { }

        /// <summary>
        /// rdoData is not read here.
        /// </summary>
        public TimeDifferenceItemBase(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef, byte[] rdoData) :
            base(objectTree, valueItemRef)
        { }

        public TimeDifferenceItemBase(V2_2.DataTypeEnumT type, uint byteOffset) : base(type, byteOffset)
        {
            // Only the two time-difference types below are accepted; any other type throws
            // ArgumentException.
            switch (type)
            {
                case V2_2.DataTypeEnumT.TimeDifferencewithdateindication:
                case V2_2.DataTypeEnumT.TimeDifferencewithoutdateindication:
                    {
                        
                        break;
                    }
                default:
                    {
                        throw new ArgumentException(ErrorMessages.UnsupportedType,"type");
                    }
            }
          
               
        }

        #region Value

        private TimeSpan value;

        public TimeSpan Value
        {
            get { return this.value; }
            set
            {
                if (!IsValidValue(value))
                {
                    string msg = String.Format("{0} is not a valid value", value);
                    throw new ArgumentException(msg, "value");
                }

                // Reassigning an equal value raises no change event.
                if (this.value != value)
                {
                    this.value = value;
                    OnValueChanged(this, null);
                }
            }
        }

    
        public override string ValueAsString
        {
            get { return Value.ToString(); }
            set { Value = InternalParseValue(value); }
        }

        public override bool IsValidValue(string value)
        {
            TimeSpan tmp;
            // TimeSpan.TryParse reads forms such as "1.02:03:04.5": one day, two hours, three
            // minutes and 4.5 seconds.
            return (TimeSpan.TryParse(value, out tmp) && IsValidValue(tmp));
        }

        public bool IsValidValue(TimeSpan value)
        {
            // Example: 1.5 ms fails because its truncated TotalMilliseconds (1) differs from 1.5,
            // while a whole value such as 2 s (2000 ms) passes.
            if (MinValue <= value && value <= MaxValue && Math.Truncate(value.TotalMilliseconds) == value.TotalMilliseconds)
	        {
                return true;
	        }
            else
	        {
                return false;
	        }
        }

      

        public abstract TimeSpan  MinValue
        {
	        get;
        }

        public abstract TimeSpan MaxValue
        {
	        get;
        }
        #endregion

        #region DefaultValue

        private TimeSpan defaultValue;

        protected TimeSpan DefaultValue
        {
            get { return this.defaultValue; }
            // Stored without validation; only the Value setter checks the range.
            set { this.defaultValue = value; }
        }

        public override bool IsDefaultValue
        {
            get { return this.value == this.defaultValue; }
        }

        public override void ResetToDefaultValue()
        {
            Value = defaultValue;
        }

        #endregion

        #region InitialValue

        private TimeSpan initialValue;

        protected TimeSpan InitialValue
        {
            get { return initialValue; }
            set { initialValue = value; }
        }

        public override bool IsInitialValue
        {
            get { return this.value == this.initialValue; }
        }

        public override void ResetToInitialValue()
        {
            Value = initialValue;
        }

        #endregion

        #region LastSavedValue

        private TimeSpan savedValue;

        protected TimeSpan SavedValue
        {
            get { return this.savedValue; }
            set { this.savedValue = value; }
        }

        public override bool IsLastSavedValue
        {
            get { return this.value == this.savedValue; }
        }

        public override void SetSavedValueToCurrentValue()
        {
            this.savedValue = Value;
        }
        #endregion

        /// <summary>
        /// 24 * 60 * 60 * 1000 = 86,400,000.
        /// </summary>
        protected static readonly UInt32 MillisecondsInOneDay = 24*60*60*1000;

        public static TimeSpan PartsToTimeSpan(UInt16 days, UInt32 milliseconds)
        {
            // The TimeSpan constructor carries excess seconds into larger units; for example, days
            // 2 and 3,723,004 ms give 3723 s and 4 ms, i.e. 2 days 01:02:03.004.
            return new TimeSpan(days, 0, 0, (int)(milliseconds / 1000), (int)(milliseconds % 1000));
        }

        public static void PartsFromTimeSpan(TimeSpan value, out UInt16 days, out UInt32 milliseconds)
        {
            // Expects a non-negative value of fewer than 65536 days. Example: 1 day 2 hours gives
            // days 1 and a remainder of 7,200,000 ms.
            days = (UInt16)Math.Truncate(value.TotalDays);
            TimeSpan remainingTime = value - new TimeSpan(days, 0, 0,0);
            milliseconds = (UInt32)Math.Truncate(remainingTime.TotalMilliseconds);
        }

        protected TimeSpan InternalParseValue(string value)
        {
            // Throws FormatException or OverflowException on bad text; the range is checked only
            // when the result reaches Value.
            return TimeSpan.Parse(value);
        }
    }
}
