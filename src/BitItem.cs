/*
 * Holds one flag bit at a given bit position in one byte of a record, with a Boolean view over the
 * integer Value. Encoding sets or clears only that bit and decoding tests it. Parsing and
 * formatting deal only in "0" and "1". The record-based constructors fill the default, initial,
 * saved and current values; the offset-only constructor leaves them all at 0.
 */
using System;

using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
    public sealed class BitItem : IntegerItem
    {
        #region BitItem Fields

        /// <summary>
        /// Bit position inside the byte at ByteOffset; 0 selects the least significant bit and 7
        /// the most significant.
        /// </summary>
        private byte bitOffset;

        #endregion BitItem Fields

        #region BitItem Constructors

        public BitItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef) : base(objectTree, valueItemRef)
        {
            bitOffset = byte.Parse(valueItemRef.BitOffset);

            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            InitialValue = DefaultValue;
            SavedValue = DefaultValue;
            Value = DefaultValue;
        }

        public BitItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData) : base(objectTree, valueItemRef)
        {
            bitOffset = byte.Parse(valueItemRef.BitOffset);

            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            InitialValue = InternalDecodeValue(rdoData);
            SavedValue = InitialValue;
            Value = InitialValue;
        }

        public BitItem(uint byteOffset, byte bitOffset) : base(DataTypeEnumT.Bit, byteOffset)
        {
            this.bitOffset = bitOffset;
        }

        #endregion BitItem Constructors

        #region BitItem Properties

        /// <summary>
        /// Any nonzero Value reads as true. Writing stores 1 or 0 through the Value setter, so it
        /// is still checked against the allowed list.
        /// </summary>
        public bool ValueAsBool
        {
            get { return Value != 0; }
            set { Value = value ? 1 : 0; }
        }

        public override byte BitLength { get { return 1; } }
        public override byte BitOffset { get { return bitOffset; } }

        public override ushort ByteLength { get { return 0; } }

        public override decimal DataTypeMinimum { get { return 0; } }
        public override decimal DataTypeMaximum { get { return 1; } }

        #endregion BitItem Properties

        #region BitItem Methods

        #region Value

        /// <summary>
        /// First checks that the buffer reaches ByteOffset, then changes only the chosen bit.
        /// BitOffset 3 gives mask 0x08, so Value 0 ANDs the byte with 0xF7 and any other Value ORs
        /// it with 0x08.
        /// </summary>
        public override void EncodeValue(byte[] data)
        {
            if (data.Length <= ByteOffset)
                throw new System.ArgumentException("Buffer is too small", "data");

            byte mask = 0x01;

            mask <<= BitOffset;

            if (Value == 0)
            {
                mask = (byte)~mask;

                data[ByteOffset] &= mask;
            }
            else
            {
                data[ByteOffset] |= mask;
            }
        }

        public override void DecodeValue(byte[] data)
        {
            Value = InternalDecodeValue(data);
        }

        private decimal InternalDecodeValue(byte[] data)
        {
            if (data.Length <= ByteOffset)
                throw new System.ArgumentException("Buffer is too small", "data");

            byte mask = 0x01;

            mask <<= BitOffset;

            // Returns 1 only when the masked byte equals the mask. BitOffset 3 and byte 0x0C give
            // 0x0C & 0x08 = 0x08, so the result is 1.
            if ((data[ByteOffset] & mask) == mask)
                return 1;

            return 0;
        }

        /// <summary>
        /// Accepts only the exact strings "0" and "1"; anything else, such as "01" or " 1", throws
        /// FormatException. The constructors parse the reference default with this method, so such
        /// a default fails during construction.
        /// </summary>
        protected override decimal InternalParseValue(string value)
        {
            if (value == "0")
                return 0;

            if (value == "1")
                return 1;

            throw new FormatException(ZENBELIO.PROFINET.GSDML.Resources.ErrorMessages.InvalidBitValue);
        }

        /// <summary>
        /// Any value other than 1 formats as "0".
        /// </summary>
        protected override string InternalValueAsString(decimal value)
        {
            if (value != 1)
                return "0";

            return "1";
        }

        #endregion Value

        #endregion BitItem Methods
    }
}
