/*
 * Holds a signed 16-bit value stored in two bytes at ByteOffset in a record. Encoding turns Value
 * into host-order bytes and passes them, with the host endianness flag, to
 * DataItemHelpers.CopyBytesToBE. Decoding takes ByteLength bytes back through CopyBytesFromBE and
 * reads them with BitConverter.ToInt16. The record-based constructors fill the default, initial,
 * saved and current values; the second one decodes the initial value from the supplied bytes.
 */
using System;
using System.Text;

using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
	#region Int16Item
	public sealed class Int16Item : IntegerItem
	{
		#region Int16Item Constructors

        public Int16Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = DefaultValue;
			SavedValue = DefaultValue;
			Value = DefaultValue;
		}

        public Int16Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = InternalDecodeValue(rdoData);
			SavedValue = InitialValue;
			Value = InitialValue;
		}

		/// <summary>
		/// Leaves all value slots at 0, and the allowed range starts as the full Int16 span.
		/// </summary>
		public Int16Item(uint byteOffset) : base(DataTypeEnumT.Integer16, byteOffset)
		{
		}

		#endregion Int16Item Constructors

		#region Int16Item Properties

		public override ushort ByteLength { get { return 2; } }

		public override decimal DataTypeMinimum { get { return Int16.MinValue; } }
		public override decimal DataTypeMaximum { get { return Int16.MaxValue; } }

		#endregion Int16Item Properties

		#region Int16Item Methods

		#region Value

		public override void EncodeValue(byte[] data)
		{
			// The Value setter only accepts entries of AllowedValueList, which starts from the
			// Int16 range, so the cast sees a whole number in range. On a little-endian host, −2
			// gives the bytes FE FF here.
			byte[] buffer = System.BitConverter.GetBytes((Int16)Value);

			DataItemHelpers.CopyBytesToBE(data, ByteOffset, buffer, System.BitConverter.IsLittleEndian);
		}

		public override void DecodeValue(byte[] data)
		{
			Value = InternalDecodeValue(data);
		}

		private decimal InternalDecodeValue(byte[] data)
		{
			// The bytes returned by the helper are read as a short starting at index 0.
			byte[] temp = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, ByteLength, System.BitConverter.IsLittleEndian);

			return System.BitConverter.ToInt16(temp, 0);
		}

		#endregion Value

		#endregion Int16Item Methods
	}
	#endregion Int16Item
}
