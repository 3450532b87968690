/*
 * Base for items whose value is a DateTime: it keeps current, default, initial and last saved
 * values and passes each through AdjustValueForDataType. That step converts to UTC unless a
 * subclass overrides it, and subclasses can narrow the accepted range through the virtual
 * IsValidValue. Text goes in and out through InternalParseValue and InternalToString, which use
 * the RFC 3339 helpers by default. Derived constructors set DefaultValue, InitialValue and
 * SavedValue before Value, and derived classes supply the byte encoding, since the versions here
 * throw.
 */
using System;
using ZENBELIO.PROFINET.GSDML.Resources;
using ZENBELIO.Utilities;

namespace ZENBELIO.PROFINET.GSDML
{
    public abstract class DateTimeItemBase : DataItem
    {
        public DateTimeItemBase(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef) :
            base(objectTree, valueItemRef)
        { }

        /// <summary>
        /// rdoData is not read here; the derived constructor decodes it after this returns.
        /// </summary>
        public DateTimeItemBase(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef, byte[] rdoData) :
            base(objectTree, valueItemRef)
        { }

        public DateTimeItemBase(V2_2.DataTypeEnumT type, uint byteOffset) : base(type, byteOffset)
        {
            // Only the four date and time types listed below are accepted; any other type throws
            // ArgumentException.
            switch (type)
            {
                case V2_2.DataTypeEnumT.Date:
                case V2_2.DataTypeEnumT.TimeOfDaywithdateindication:
                case V2_2.DataTypeEnumT.TimeOfDaywithoutdateindication:
                case V2_2.DataTypeEnumT.NetworkTime:
                    {
                        break;
                    }
                default:
	                {
                        throw new ArgumentException(ErrorMessages.UnsupportedType,"type");
	                }
            }
        }

        private DateTime value = new DateTime();

        public DateTime Value
        {
            get { return this.value; }
            set
            {
                // Validation sees the value as passed; derived IsValidValue overrides apply
                // AdjustValueForDataType themselves before their range checks.
                if (!IsValidValue(value))
                {
                    string msg = String.Format("{0} is not a valid value", value);

                    throw new ArgumentException(msg, "value");
                }

                DateTime tmpValue = AdjustValueForDataType(value);

                // The change event fires only when the adjusted value differs, so reassigning the
                // same instant is silent; DateTime equality compares ticks and ignores Kind.
                if (this.value != tmpValue)
                {
                    this.value = tmpValue;
                    OnValueChanged(this, null);
                }
            }
        }

        protected virtual DateTime AdjustValueForDataType(DateTime datetime)
        {
            // A Utc value is returned unchanged; Local and Unspecified values are treated as local
            // time and converted.
            return datetime.ToUniversalTime();
        }

        public override string ValueAsString
        {
            get { return InternalToString(Value); }
            set { Value = InternalParseValue(value); }
        }

        public override bool IsValidValue(string value)
        {
            DateTime tmp;
            // The text is tested with DateTime.TryParse under the current culture, not with the
            // InternalParseValue used by the ValueAsString setter.
            return (DateTime.TryParse(value, out tmp) && IsValidValue(tmp));
        }

        public virtual bool IsValidValue(DateTime value)
        {
            // Accepts every DateTime; derived classes add their own range check and then call
            // this.
            return true;
        }

        private DateTime defaultValue = new DateTime();

        protected DateTime DefaultValue
        {
            get { return this.defaultValue; }
            set
            {
                this.defaultValue = AdjustValueForDataType(value);
            }
        }

        public override bool IsDefaultValue
        {
            get { return this.value == this.defaultValue; }
        }

        public override void ResetToDefaultValue()
        {
            // Goes through Value so the reset is validated and raises the change event.
            Value = defaultValue;
        }

        private DateTime initialValue ;

        protected DateTime InitialValue
        {
            get { return this.initialValue; }
            set { this.initialValue = AdjustValueForDataType(value); }
        }

        public override bool IsInitialValue
        {
            get { return this.value == this.initialValue; }
        }

        public override void ResetToInitialValue()
        {
            Value = initialValue;
        }

        private DateTime savedValue;

        protected DateTime SavedValue
        {
            get { return this.savedValue; }
            set { this.savedValue = AdjustValueForDataType(value); }
        }

        public override bool IsLastSavedValue
        {
            get { return this.value == this.savedValue; }
        }

        public override void SetSavedValueToCurrentValue()
        {
            // Writes the field directly because Value already holds an adjusted value.
            this.savedValue = Value;
        }


        /// <summary>
        /// Encodes a currently undefined dataitem into an byte array
        /// </summary>
        /// <param name="data"></param>
        public override void EncodeValue(byte[] data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Decodes a currently undefined dataitem from a byte array
        /// </summary>
        /// <param name="data"></param>
        public override void DecodeValue(byte[] data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected virtual DateTime InternalParseValue(string value)
        {
            return RFC3339DateTimeHelpers.Parse(value);
        }

        protected virtual string InternalToString(DateTime value)
        {
            return RFC3339DateTimeHelpers.ToString(value);
        }

        /// <summary>
        /// FFF writes up to three fraction digits and drops trailing zeros, and Z is a literal
        /// character, so the pattern itself does not convert to UTC.
        /// </summary>
        public static string RFC3339DateTimePattern = @"yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'FFF'Z'";
        public static string RFC3339TimePattern = @"HH':'mm':'ss'.'FFF'Z'";
    }
}
