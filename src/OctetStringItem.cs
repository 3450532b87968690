/*
 * Handles an octet string parameter: a fixed number of raw bytes, edited as text such as
 * "0x01,0xFF" and stored in a record buffer at ByteOffset without reordering. Alongside the
 * current bytes it keeps default, initial and last-saved arrays, so callers can compare against
 * them or revert. The GSDML constructors take the default from the definition and, when record
 * data is given, take the initial value from that data. The layout-only constructors start every
 * array from a parsed string or from zeros.
 */
using System;
using ZENBELIO.PROFINET.GSDML.V2_2;
using ZENBELIO.PROFINET.GSDML.Resources;
using ZENBELIO.Utilities;

namespace ZENBELIO.PROFINET.GSDML
{
    public class OctetStringItem : DataItem
    {

        byte[] octetStringValue;
        byte[] defaultValue;
        byte[] initialValue;
        byte[] savedValue;
        ushort byteLength;


        public OctetStringItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef)
            : base(objectTree, valueItemRef)
        {
            this.byteLength = valueItemRef.Length;
            this.defaultValue = DataItemHelpers.ParseOctetString(valueItemRef.DefaultValue);
            this.initialValue = (byte[])this.defaultValue.Clone();
            this.savedValue = (byte[])this.defaultValue.Clone();
            this.octetStringValue = (byte[])this.defaultValue.Clone();
        }

        /// <summary>
        /// Initial, saved and current values come from the bytes at ByteOffset in rdoData, while
        /// the default still comes from the GSDML definition.
        /// </summary>
        public OctetStringItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData)
            : base(objectTree, valueItemRef)
        {
            this.byteLength = valueItemRef.Length;
            this.defaultValue = DataItemHelpers.ParseOctetString(valueItemRef.DefaultValue);
            this.initialValue = InternalDecodeValue(rdoData);
            this.savedValue = (byte[])this.initialValue.Clone();
            this.octetStringValue = (byte[])this.initialValue.Clone();

        }

        public OctetStringItem(uint byteOffset, string data)
            : base(DataTypeEnumT.OctetString, byteOffset)
        {
            this.octetStringValue = DataItemHelpers.ParseOctetString(data);
            this.byteLength = (ushort)this.octetStringValue.Length;
            this.initialValue = (byte[])this.octetStringValue.Clone();
            this.savedValue = (byte[])this.octetStringValue.Clone();
            this.defaultValue = (byte[])this.octetStringValue.Clone();
        }

        /// <summary>
        /// Used by DataItem.Create's (uint, ushort) lookup. All four arrays start as byteLength
        /// zero bytes.
        /// </summary>
        public OctetStringItem(uint byteOffset, ushort byteLength)
            : base(DataTypeEnumT.OctetString, byteOffset)
        {
            this.octetStringValue = new byte[byteLength];
            this.byteLength = (ushort)this.octetStringValue.Length;
            this.initialValue = (byte[])this.octetStringValue.Clone();
            this.savedValue = (byte[])this.octetStringValue.Clone();
            this.defaultValue = (byte[])this.octetStringValue.Clone();

        }

        /// <summary>
        /// The getter returns the stored array itself. The setter requires exactly ByteLength
        /// bytes, keeps the caller's array without copying it, and raises ValueChanged.
        /// </summary>
        public byte[] Value
        {
            get { return this.octetStringValue; }
            set
            {
                if (value.Length != ByteLength)
                    throw new ArgumentException(String.Format(ErrorMessages.InvalidByteLength, this.DataType, value.Length), "value");
                this.octetStringValue = value;
                OnValueChanged(this, null);
            }
        }

        public override String ValueAsString
        {
            get
            {
                // Formats each byte as two uppercase hex digits, so {0x01, 0xAB} becomes
                // "0x01,0xAB", which ParseOctetString accepts back.
                int baLength = this.octetStringValue.GetLength(0);
                String outputString = "";
                for (int i = 0; i < baLength; i++)
                {
                    if (i > 0)
                        outputString += ",";

                    // write hex
                    outputString += String.Format("0x{0:X2}", (this.octetStringValue[i]));
                }
                return outputString;
            }
            set
            {
                // An empty string resets the value to ByteLength zero bytes. Any other text must
                // parse and have the right length, or FormatException or ArgumentException is
                // thrown.
                if (value.Length == 0)
                {
                    Value = new byte[this.ByteLength];
                    return;
                }
                Value = DataItemHelpers.ParseOctetString(value);
            }
        }

        public override bool IsDefaultValue
        {
            get { return ArrayHelpers.ArraysEqual(this.octetStringValue, this.defaultValue); }
        }

        public override void ResetToDefaultValue()
        {
            // After this, Value refers to the defaultValue array itself, not to a copy.
            this.Value = this.defaultValue;
        }

        public override bool IsInitialValue
        {
            get { return ArrayHelpers.ArraysEqual(this.octetStringValue, this.initialValue); }
        }

        public override void ResetToInitialValue()
        {
            this.Value = this.initialValue;
        }

        public override bool IsLastSavedValue
        {
            get { return ArrayHelpers.ArraysEqual(this.octetStringValue, this.savedValue); }
        }

        public override void SetSavedValueToCurrentValue()
        {
            // Stores a reference to the current array, not a copy of it.
            this.savedValue = Value;
        }

        /// <summary>
        /// Returns false for text that does not parse, including the empty string that the
        /// ValueAsString setter accepts, and for a byte count other than ByteLength.
        /// </summary>
        public override bool IsValidValue(String value)
        {
            bool isValid = true;
            try
            {
                byte[] octetValue = DataItemHelpers.ParseOctetString(value);
                if (octetValue.Length != this.ByteLength)
                    isValid = false;

            }
            catch (FormatException)
            {
                isValid = false;
            }
            return isValid;
        }

        public override UInt16 ByteLength
        {
            get { return this.byteLength; }
        }

        public override void EncodeValue(byte[] data)
        {
            DataItemHelpers.CopyBytesToBE(data, this.ByteOffset, this.Value, false);
        }

        public override void DecodeValue(byte[] data)
        {
            Value = InternalDecodeValue(data);
        }

        /// <summary>
        /// Reads ByteLength bytes at ByteOffset without reordering them. Throws ArgumentException
        /// if the buffer is too short.
        /// </summary>
        byte[] InternalDecodeValue(byte[] data)
        {
            return DataItemHelpers.CopyBytesFromBE(data, ByteOffset, ByteLength, false);
        }
    }
}
