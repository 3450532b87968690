/*
 * Holds a signed 64-bit value stored in eight bytes at ByteOffset in a record. Encoding turns
 * Value into host-order bytes and passes them, with the host endianness flag, to
 * DataItemHelpers.CopyBytesToBE. Decoding takes ByteLength bytes back through CopyBytesFromBE and
 * reads them with BitConverter.ToInt64. The record-based constructors fill the default, initial,
 * saved and current values; the second one decodes the initial value from the supplied bytes.
 */
using System;
using System.Text;

using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
	#region Int64Item
	public sealed class Int64Item : IntegerItem
	{
		#region Int64Item Constructors

		public Int64Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = DefaultValue;
			SavedValue = DefaultValue;
			Value = DefaultValue;
		}

		public Int64Item(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData) : base(objectTree, valueItemRef)
		{
			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = InternalDecodeValue(rdoData);
			SavedValue = InitialValue;
			Value = InitialValue;
		}

		/// <summary>
		/// Leaves all value slots at 0, and the allowed range starts as the full Int64 span.
		/// </summary>
		public Int64Item(uint byteOffset) : base(DataTypeEnumT.Integer64, byteOffset)
		{
		}

		#endregion Int64Item Constructors

		#region Int64Item Properties

		public override ushort ByteLength { get { return 8; } }

		/// <summary>
		/// A decimal holds every Int64 exactly, so range checks at the extremes involve no
		/// rounding.
		/// </summary>
		public override decimal DataTypeMinimum { get { return Int64.MinValue; } }
		public override decimal DataTypeMaximum { get { return Int64.MaxValue; } }
			
		#endregion Int64Item Properties

		#region Int64Item Methods

		#region Value

		public override void EncodeValue(byte[] data)
		{
            // Value has passed the setter's check against AllowedValueList, which starts from the
            // Int64 range, so the cast gets a whole number in range.
            byte[] buffer = BitConverter.GetBytes((Int64)Value);
                
			DataItemHelpers.CopyBytesToBE(data, ByteOffset, buffer, BitConverter.IsLittleEndian);
		}

		public override void DecodeValue(byte[] data)
		{
			Value = InternalDecodeValue(data);
		}

		private decimal InternalDecodeValue(byte[] data)
		{
            // The eight bytes returned by the helper are read as a long starting at index 0.
            byte[] temp = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, ByteLength, BitConverter.IsLittleEndian);

			return System.BitConverter.ToInt64(temp, 0);
		}

		#endregion Value

		#endregion Int64Item Methods
	}
	#endregion Int64Item
}
