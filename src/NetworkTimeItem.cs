/*
 * Holds an 8-byte network time as a NetworkTime value and tracks its current, default, initial and
 * last saved versions like the other data items. It derives from DataItem directly, so assignments
 * are neither adjusted nor range-checked. EncodeValue writes the seconds field at ByteOffset and
 * the encoded fractional seconds four bytes later, each big-endian. InternalDecodeValue reads both
 * four-byte fields back and builds a new NetworkTime from them.
 */
using System;

namespace ZENBELIO.PROFINET.GSDML
{
    public class NetworkTimeItem : DataItem
    {
        public NetworkTimeItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef) :
            base(objectTree, valueItemRef)
        {
            // NetworkTime.Parse reads the description's default text; a parse failure propagates
            // out of the constructor.
            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            InitialValue = DefaultValue;
            SavedValue = DefaultValue;
            Value = DefaultValue;
        }

        public NetworkTimeItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef, byte[] rdoData) :
            base(objectTree, valueItemRef)
        {
            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            // The initial value comes from the record bytes while the default still comes from the
            // description, so IsDefaultValue compares the two.
            InitialValue = InternalDecodeValue(rdoData);
            SavedValue = InitialValue;
            Value = InitialValue;
        }


        public NetworkTimeItem(uint byteOffset) : base(V2_2.DataTypeEnumT.NetworkTime, byteOffset)
        { }

        public override UInt16 ByteLength
        {
            // Four bytes of seconds followed by four bytes of fractional seconds.
            get { return 8; }
        }


        private NetworkTime value;

        public NetworkTime Value
        {
            get { return this.value; }
            set
            {
                // No validation happens here; the change event fires only when the new value
                // compares unequal to the current one.
                if (this.value != value)
                {
                    this.value = value;
                    OnValueChanged(this,null);
                }
            }
        }

        public override string ValueAsString
        {
            // Shows the value in NetworkTime's own ToString form.
            get { return Value.ToString(); }
            set { Value = InternalParseValue(value); }
        }

        public override bool IsValidValue(string value)
        {
            DateTime tmp;
            // Checks the text with DateTime.TryParse, not with the NetworkTime.Parse used by the
            // ValueAsString setter.
            return (DateTime.TryParse(value, out tmp));
        }

        private NetworkTime defaultValue;

        protected NetworkTime DefaultValue
        {
            get { return this.defaultValue; }
            set
            {
                this.defaultValue = value;
            }
        }

        public override bool IsDefaultValue
        {
            get { return this.value == this.defaultValue; }
        }

        public override void ResetToDefaultValue()
        {
            // Goes through Value so the change event can fire.
            Value = defaultValue;
        }

        private NetworkTime initialValue;

        protected NetworkTime InitialValue
        {
            get { return this.initialValue; }
            set { this.initialValue = value; }
        }

        public override bool IsInitialValue
        {
            get { return this.value == this.initialValue; }
        }

        public override void ResetToInitialValue()
        {
            Value = initialValue;
        }

        private NetworkTime savedValue;

        protected NetworkTime SavedValue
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


        /// <summary>
        /// Encodes the network time into a byte array
        /// </summary>
        /// <param name="data"></param>
        public override void EncodeValue(byte[] data)
        {
            NetworkTime ntp = Value;

            //Encode seconds
            byte[] bytes = BitConverter.GetBytes(ntp.SecondsSinceTimeBase);
            // CopyBytesToBE reverses the host-order bytes on little-endian machines, so the record
            // holds them big-endian.
            DataItemHelpers.CopyBytesToBE(data,ByteOffset,bytes,BitConverter.IsLittleEndian);

            //Encode fractional seconds
            byte[] fractionalSecondsBytes = BitConverter.GetBytes(Value.EncodedFractionalSeconds);
            DataItemHelpers.CopyBytesToBE(data, ByteOffset + 4, fractionalSecondsBytes, BitConverter.IsLittleEndian);
        }

        /// <summary>
        /// Decodes the raw date and sets the new value.
        /// </summary>
        /// <param name="data"></param>
        public override void DecodeValue(byte[] data)
        {
            Value = InternalDecodeValue(data);
        }

        /// <summary>
        /// Decodes the raw network time.
        /// </summary>
        /// <param name="data"></param>
        protected NetworkTime InternalDecodeValue(byte[] data)
        {
            byte[] bytes = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, 4, BitConverter.IsLittleEndian);

            // The bytes are already in host order, so ToUInt32 reads the seconds directly.
            uint seconds = BitConverter.ToUInt32(bytes, 0);

            byte[] fractionalSecondsBytes = DataItemHelpers.CopyBytesFromBE(data, ByteOffset + 4, 4, BitConverter.IsLittleEndian);
            
            // The fractional field is passed to the NetworkTime constructor as read, with no
            // scaling here.
            uint fractionalSeconds = BitConverter.ToUInt32(fractionalSecondsBytes, 0);

            return new NetworkTime(seconds, fractionalSeconds);
        }

        protected NetworkTime InternalParseValue(string value)
        {
            return NetworkTime.Parse(value);
        }


    }
}
