/*
 * Holds an unsigned 32-bit value stored in four bytes at ByteOffset in a record. Encoding turns
 * Value into host-order bytes and passes them, with the host endianness flag, to
 * DataItemHelpers.CopyBytesToBE. Decoding takes ByteLength bytes back through CopyBytesFromBE and
 * reads them with BitConverter.ToUInt32. The record-based constructors fill the default, initial,
 * saved and current values; the second one decodes the initial value from the supplied bytes.
 */
using System;
using System.Text;

using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
	#region UInt32Item
	public sealed class UInt32Item : IntegerItem
	{
		#region UInt32Item Constructors

		public UInt32Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef) : base(objectTree,valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = DefaultValue;
			SavedValue = DefaultValue;
			Value = DefaultValue;
		}

		public UInt32Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = InternalDecodeValue(rdoData);
			SavedValue = InitialValue;
			Value = InitialValue;
		}

		/// <summary>
		/// Leaves all value slots at 0, and the allowed range starts as the full UInt32 span.
		/// </summary>
		public UInt32Item(uint byteOffset) : base(DataTypeEnumT.Unsigned32, byteOffset)
		{
		}

		#endregion UInt32Item Constructors

		#region UInt32Item Properties

		public override ushort ByteLength { get { return 4; } }

		public override decimal DataTypeMinimum { get { return UInt32.MinValue; } }
		public override decimal DataTypeMaximum { get { return UInt32.MaxValue; } }

		#endregion UInt32Item Properties

		#region UInt32Item Methods

		#region Value

		public override void EncodeValue(byte[] data)
		{
            // Value has passed the setter's check against AllowedValueList, which starts from the
            // UInt32 range, so the cast gets a whole number in range. A negative value would make
            // the decimal cast throw OverflowException.
            byte[] buffer = BitConverter.GetBytes((UInt32)Value);
                
            DataItemHelpers.CopyBytesToBE(data, ByteOffset, buffer, System.BitConverter.IsLittleEndian);
		}

		public override void DecodeValue(byte[] data)
		{
			Value = InternalDecodeValue(data);
		}

		private decimal InternalDecodeValue(byte[] data)
		{
            // The four bytes returned by the helper are read as a uint starting at index 0.
            byte[] temp = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, ByteLength, System.BitConverter.IsLittleEndian);

			return System.BitConverter.ToUInt32(temp, 0);
		}

		#endregion Value

		#endregion UInt32Item Methods
	}
	#endregion UInt32Item
}
