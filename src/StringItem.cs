/*
 * Handles a visible string parameter limited to ByteLength ASCII bytes. Text passes through ASCII
 * encoding on the way in, and the current value is tracked against default, initial and last-saved
 * strings in the same way as the other item types. In the record buffer the string fills its
 * ByteLength region, padded with zero bytes, and decoding strips the trailing zero characters
 * again.
 */
using System;
using System.Text;
using ZENBELIO.PROFINET.GSDML.V2_2;
using ZENBELIO.PROFINET.GSDML.Resources;

namespace ZENBELIO.PROFINET.GSDML
{
    public class StringItem : DataItem
    {
        ushort byteLength;
        string stringValue;
        string initialValue;
        string defaultValue;
        string savedValue;


        public StringItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef)
            : base(objectTree, valueItemRef)
        {
            this.byteLength = valueItemRef.Length;
            // If the GSDML default is given, it is converted the same way the Value setter
            // converts text, so the default and the current value compare consistently.
            this.defaultValue = ConvertToAscii(valueItemRef.DefaultValue);
            this.initialValue = this.defaultValue;
            this.savedValue = this.defaultValue;
            this.stringValue = this.defaultValue;
        }

        public StringItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData)
            : base(objectTree, valueItemRef)
        {
            this.byteLength = valueItemRef.Length;
            this.defaultValue = ConvertToAscii(valueItemRef.DefaultValue);
            this.initialValue = InternalDecodeValue(rdoData);
            this.savedValue = this.initialValue;
            this.stringValue = this.initialValue;
        }


        public StringItem(uint byteOffset, ushort byteLength)
            : base(DataTypeEnumT.VisibleString, byteOffset)
        {
            this.byteLength = byteLength;
            this.defaultValue = String.Empty;
            this.initialValue = this.defaultValue;
            this.savedValue = this.defaultValue;
            this.stringValue = this.defaultValue;
        }


        /// <summary>
        /// Encoding.ASCII replaces characters outside ASCII with '?', so the returned string holds
        /// only ASCII characters.
        /// </summary>
        string ConvertToAscii(string value)
        {
            // filter out any values that are not in the ASCII codepage
            byte[] temp = System.Text.Encoding.ASCII.GetBytes(value);
            return System.Text.Encoding.ASCII.GetString(temp);
        }

        public override UInt16 ByteLength
        {
            get { return this.byteLength; }
        }

        public int MaxLength
        {
            get { return this.byteLength; }
        }

        public string Value
        {
            get { return this.stringValue; }
            set
            {
                // Only strings that encode to more than ByteLength bytes are rejected, with
                // ArgumentException. Shorter strings are allowed and get padded when encoded.
                int temp = System.Text.Encoding.ASCII.GetByteCount(value);
                if (temp > this.ByteLength)
                    throw new ArgumentException(String.Format(ErrorMessages.InvalidStringLength, value, temp, ByteLength), "value");

                this.stringValue = ConvertToAscii(value);
                OnValueChanged(this, null);
            }
        }

        public override bool IsValidValue(String value)
        {
            // make sure the number of ASCII bytes doesn't exceed byteLength
            int temp = System.Text.Encoding.ASCII.GetByteCount(value);
            return (temp <= ByteLength);
        }


        public override String ValueAsString
        {
            get
            {
                return this.Value;
            }
            set
            {
                this.Value = value;
            }
        }

        public override bool IsDefaultValue
        {
            // Uses ordinal string equality, with no case folding.
            get { return this.stringValue == this.defaultValue; }
        }
        public override void ResetToDefaultValue()
        {
            this.Value = this.defaultValue;
        }

        public override bool IsInitialValue
        {
            get { return this.stringValue == this.initialValue; }
        }

        public override void ResetToInitialValue()
        {
            this.Value = this.initialValue;
        }

        public override bool IsLastSavedValue
        {
            get { return this.stringValue == this.savedValue; }
        }

        public override void SetSavedValueToCurrentValue()
        {
            this.savedValue = Value;
        }

        public override void EncodeValue(byte[] data)
        {
            // pad the string
            byte[] temp = new byte[ByteLength];
            // The zero-filled buffer pads short values: "AB" with ByteLength 4 is written as 0x41
            // 0x42 0x00 0x00.
            System.Text.Encoding.ASCII.GetBytes(Value, 0, Value.Length, temp, 0);
            DataItemHelpers.CopyBytesToBE(data, ByteOffset, temp, false);
        }

        public override void DecodeValue(byte[] data)
        {
            Value = InternalDecodeValue(data);
        }

        string InternalDecodeValue(byte[] data)
        {
            byte[] decStringVal = DataItemHelpers.CopyBytesFromBE(data, this.ByteOffset, this.ByteLength, false);
            string temp = System.Text.Encoding.ASCII.GetString(decStringVal);
            // Trailing NUL characters from the padding are dropped, so "AB" written into a 4-byte
            // region decodes back to "AB".
            return temp.TrimEnd(new char[] { '\0' });
        }
    }
}
