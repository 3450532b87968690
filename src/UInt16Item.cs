/*
 * Holds an unsigned 16-bit value stored in two bytes at ByteOffset in a record. Encoding turns
 * Value into host-order bytes and passes them, with the host endianness flag, to
 * DataItemHelpers.CopyBytesToBE. Decoding takes ByteLength bytes back through CopyBytesFromBE and
 * reads them with BitConverter.ToUInt16. The record-based constructors fill the default, initial,
 * saved and current values; the second one decodes the initial value from the supplied bytes.
 */
using System;
using System.Text;

using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
	#region UInt16Item
	public sealed class UInt16Item : IntegerItem
	{
		#region UInt16Item Constructors

        public UInt16Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = DefaultValue;
			SavedValue = DefaultValue;
			Value = DefaultValue;
		}

		public UInt16Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = InternalDecodeValue(rdoData);
			SavedValue = InitialValue;
			Value = InitialValue;
		}

		/// <summary>
		/// Leaves all value slots at 0, and the allowed range starts as 0..65535.
		/// </summary>
		public UInt16Item(uint byteOffset) : base(DataTypeEnumT.Unsigned16, byteOffset)
		{
		}

		#endregion UInt16Item Constructors

		#region UInt16Item Properties

		public override ushort ByteLength { get { return 2; } }

		public override decimal DataTypeMinimum { get { return UInt16.MinValue; } }
		public override decimal DataTypeMaximum { get { return UInt16.MaxValue; } }
		
		#endregion UInt16Item Properties

		#region UInt16Item Methods

		#region Value

		public override void EncodeValue(byte[] data)
		{
			// Value has passed the setter's check against AllowedValueList, which starts from
			// 0..65535. On a little-endian host, 258 gives the bytes 02 01 here.
			byte[] buffer = System.BitConverter.GetBytes((UInt16)Value);

			DataItemHelpers.CopyBytesToBE(data, ByteOffset, buffer, System.BitConverter.IsLittleEndian);
		}

		public override void DecodeValue(byte[] data)
		{
			Value = InternalDecodeValue(data);
		}

		private decimal InternalDecodeValue(byte[] data)
		{
			// The two bytes returned by the helper are read as a ushort starting at index 0.
			byte[] temp = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, ByteLength, System.BitConverter.IsLittleEndian);

			return System.BitConverter.ToUInt16(temp, 0);
		}

		#endregion Value

		#endregion UInt16Item Methods
	}
	#endregion UInt16Item
}
