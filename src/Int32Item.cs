/*
 * Holds a signed 32-bit value stored in four bytes at ByteOffset in a record. Encoding turns Value
 * into host-order bytes and passes them, with the host endianness flag, to
 * DataItemHelpers.CopyBytesToBE. Decoding takes ByteLength bytes back through CopyBytesFromBE and
 * reads them with BitConverter.ToInt32. The record-based constructors fill the default, initial,
 * saved and current values; the second one decodes the initial value from the supplied bytes.
 */
using System;
using System.Text;

using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
	#region Int32Item
	public sealed class Int32Item : IntegerItem
	{
		#region Int32Item Constructors

		public Int32Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = DefaultValue;
			SavedValue = DefaultValue;
			Value = DefaultValue;
		}

		public Int32Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = InternalDecodeValue(rdoData);
			SavedValue = InitialValue;
			Value = InitialValue;
		}

		/// <summary>
		/// Leaves all value slots at 0, and the allowed range starts as the full Int32 span.
		/// </summary>
		public Int32Item(uint byteOffset) : base(DataTypeEnumT.Integer32, byteOffset)
		{
		}

		#endregion Int32Item Constructors

		#region Int32Item Properties

		public override ushort ByteLength { get { return 4; } }

		public override decimal DataTypeMinimum { get { return Int32.MinValue; } }
		public override decimal DataTypeMaximum { get { return Int32.MaxValue; } }

		#endregion Int32Item Properties

		#region Int32Item Methods

		#region Value

		public override void EncodeValue(byte[] data)
		{
            // Value has passed the setter's check against AllowedValueList, which starts from the
            // Int32 range. On a little-endian host, 1 gives the bytes 01 00 00 00 here.
            byte[] buffer = System.BitConverter.GetBytes((Int32)Value);

			DataItemHelpers.CopyBytesToBE(data, ByteOffset, buffer, System.BitConverter.IsLittleEndian);
		}

        public override void DecodeValue(byte[] data)
		{
			Value = InternalDecodeValue(data);
		}

		private decimal InternalDecodeValue(byte[] data)
		{
            // The four bytes returned by the helper are read as an int starting at index 0.
            byte[] temp = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, ByteLength, System.BitConverter.IsLittleEndian);

            return System.BitConverter.ToInt32(temp, 0);
		}

		#endregion Value

		#endregion Int32Item Methods
	}
	#endregion Int32Item
}
