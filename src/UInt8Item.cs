/*
 * Holds an unsigned 8-bit value stored in one byte at ByteOffset in a record. Encoding wraps Value
 * in a one-byte array and passes it to DataItemHelpers.CopyBytesToBE. Decoding reads the byte back
 * through CopyBytesFromBE. The record-based constructors fill the default, initial, saved and
 * current values; the second one decodes the initial value from the supplied bytes, and the
 * offset-only constructor leaves them all at 0.
 */
using System;

using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
	#region UInt8Item
	public sealed class UInt8Item : IntegerItem
	{
		#region UInt8Item Constructors

        public UInt8Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef)
			: base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = DefaultValue;
			SavedValue = DefaultValue;
			Value = DefaultValue;
		}

		public UInt8Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData)
			: base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = InternalDecodeValue(rdoData);
			SavedValue = InitialValue;
			Value = InitialValue;
		}

		/// <summary>
		/// Leaves all value slots at 0, and the allowed range starts as 0..255.
		/// </summary>
		public UInt8Item(uint byteOffset) : base(DataTypeEnumT.Unsigned8, byteOffset)
		{
		}

		#endregion UInt8Item Constructors

		#region UInt8Item Properties

		public override ushort ByteLength { get { return 1; } }

		public override decimal DataTypeMinimum { get { return Byte.MinValue; } }
		public override decimal DataTypeMaximum { get { return Byte.MaxValue; } }

		#endregion UInt8Item Properties

		#region UInt8Item Methods

		#region Value

		public override void EncodeValue(byte[] data)
		{
			// Value has passed the setter's check against 0..255, so the direct byte cast fits:
			// 200 becomes 0xC8.
			DataItemHelpers.CopyBytesToBE(data, ByteOffset, new byte[] { (byte)Value }, BitConverter.IsLittleEndian);
		}

		public override void DecodeValue(byte[] data)
		{
			Value = InternalDecodeValue(data);
		}

		private decimal InternalDecodeValue(byte[] data)
		{
			byte[] temp = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, ByteLength, BitConverter.IsLittleEndian);

			
			// The single byte is returned unsigned, so 0xC8 reads back as 200.
			return temp[0];
		}

		#endregion Value

		#endregion UInt8Item Methods
	}
	#endregion UInt8Item
}
