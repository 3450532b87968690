/*
 * Holds an unsigned 64-bit value stored in eight bytes at ByteOffset in a record. Encoding turns
 * Value into host-order bytes and passes them, with the host endianness flag, to
 * DataItemHelpers.CopyBytesToBE. Decoding takes ByteLength bytes back through CopyBytesFromBE and
 * reads them with BitConverter.ToUInt64. The record-based constructors fill the default, initial,
 * saved and current values; the second one decodes the initial value from the supplied bytes.
 */
using System;
using System.Text;

using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
	#region UInt64Item
	public sealed class UInt64Item : IntegerItem
	{
		#region UInt64Item Constructors

        public UInt64Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = DefaultValue;
			SavedValue = DefaultValue;
			Value = DefaultValue;
		}

        public UInt64Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData)
			: base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = InternalDecodeValue(rdoData);
			SavedValue = InitialValue;
			Value = InitialValue;
		}

		/// <summary>
		/// Leaves all value slots at 0, and the allowed range starts as the full UInt64 span.
		/// </summary>
		public UInt64Item(uint byteOffset) : base(DataTypeEnumT.Unsigned64, byteOffset)
		{
		}

		#endregion UInt64Item Constructors

		#region UInt64Item Properties

		public override ushort ByteLength { get { return 8; } }

		public override decimal DataTypeMinimum { get { return UInt64.MinValue; } }
		/// <summary>
		/// A decimal holds UInt64.MaxValue exactly, so the top of the range compares without
		/// rounding.
		/// </summary>
		public override decimal DataTypeMaximum { get { return UInt64.MaxValue; } }
		
		#endregion UInt64Item Properties

		#region UInt64Item Methods

		#region Value

		public override void EncodeValue(byte[] data)
		{
            // Value has passed the setter's check against AllowedValueList, which starts from the
            // UInt64 range, so the cast gets a whole number in range.
            byte[] buffer = BitConverter.GetBytes((UInt64)Value);
                
			DataItemHelpers.CopyBytesToBE(data, ByteOffset, buffer, BitConverter.IsLittleEndian);
		}

		public override void DecodeValue(byte[] data)
		{
			Value = InternalDecodeValue(data);
		}

		private decimal InternalDecodeValue(byte[] data)
		{
            // The eight bytes returned by the helper are read as a ulong starting at index 0.
            byte[] temp = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, ByteLength, BitConverter.IsLittleEndian);

			return System.BitConverter.ToUInt64(temp, 0);
		}

		#endregion Value

		#endregion UInt64Item Methods
	}
	#endregion UInt64Item
}
