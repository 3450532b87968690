/*
 * Holds a signed 8-bit value stored in one byte at ByteOffset in a record. Encoding reinterprets
 * Value as an unsigned byte and passes it to DataItemHelpers.CopyBytesToBE. Decoding reads the
 * byte back through CopyBytesFromBE and restores the sign. The record-based constructors fill the
 * default, initial, saved and current values; the second one decodes the initial value from the
 * supplied bytes, and the offset-only constructor leaves them all at 0.
 */
using System;

using ZENBELIO.PROFINET.GSDML.V2_2;
using System.ComponentModel;

namespace ZENBELIO.PROFINET.GSDML
{
	#region Int8Item
	public sealed class Int8Item : IntegerItem
	{
		#region Int8Item Constructors

		public Int8Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = DefaultValue;
			SavedValue = DefaultValue;
			Value = DefaultValue;
		}

        public Int8Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = InternalDecodeValue(rdoData);
			SavedValue = InitialValue;
			Value = InitialValue;
		}

		/// <summary>
		/// Leaves all value slots at 0, and the allowed range starts as −128..127.
		/// </summary>
		public Int8Item(uint byteOffset) : base(DataTypeEnumT.Integer8, byteOffset)
		{
		}

		#endregion Int8Item Constructors

		#region Int8Item Properties

		public override ushort ByteLength { get { return 1; } }

		public override decimal DataTypeMinimum { get { return SByte.MinValue; } }
		public override decimal DataTypeMaximum { get { return SByte.MaxValue; } }

		#endregion Int8Item Properties

		#region Int8Item Methods

		#region Value

		public override void EncodeValue(byte[] data)
        {
            // Converts through sbyte first so that negative values keep their bit pattern. −1
            // becomes sbyte −1 and then byte 0xFF; casting the decimal straight to byte would not
            // accept −1.
            byte[] buffer = new byte[] { (byte)(sbyte)Value };
                
            DataItemHelpers.CopyBytesToBE(data, ByteOffset, buffer, BitConverter.IsLittleEndian);
		}

		public override void DecodeValue(byte[] data)
		{
			Value = InternalDecodeValue(data);
		}

		private decimal InternalDecodeValue(byte[] data)
		{
            byte[] temp = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, ByteLength, BitConverter.IsLittleEndian);
                
			// Reads the byte back as signed: 0xFF becomes −1 and 0x7F stays 127.
			return (sbyte)temp[0];
		}

		#endregion Value

		#endregion Int8Item Methods
	}
	#endregion Int8Item
}
