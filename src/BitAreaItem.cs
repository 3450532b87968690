/*
 * Holds an unsigned field of bitLength bits that starts bitOffset bits into a record, and writes
 * it into or reads it from a byte array. Each constructor works out the largest value, 2^bitLength
 * − 1, which DataTypeMaximum exposes and which encoding and decoding shift into place as a mask.
 * The bytes the field covers are walked from the highest index backwards, so byte ByteOffset + n −
 * 1 takes the lowest eight bits of the shifted mask and value. Value checking and the default,
 * initial and saved slots come from IntegerItem, and the two record-based constructors fill those
 * slots.
 */
using System;
using System.Text;

using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
	public sealed class BitAreaItem : IntegerItem
	{
		#region BitAreaItem Fields

		/// <summary>
		/// Largest value the field can hold: bitLength 3 gives 2^3 − 1 = 7.
		/// </summary>
		private ushort m_maxValue;
		private byte bitLength;
		private byte bitOffset;

		#endregion BitAreaItem Fields

		#region BitAreaItem Constructors

		/// <summary>
		/// Parses the offset and length from the reference, then puts the parsed default into all
		/// four value slots.
		/// </summary>
		public BitAreaItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef) : base(objectTree, valueItemRef)
		{
			bitOffset = byte.Parse(valueItemRef.BitOffset);
			bitLength = byte.Parse(valueItemRef.BitLength);

			// This must be set before any Value assignment. The first read of AllowedValueList
			// caches the range DataTypeMinimum..DataTypeMaximum, so a zero maximum here would fix
			// the allowed range at 0..0.
			m_maxValue = (ushort)(Math.Pow(2, bitLength) - 1);

			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			InitialValue = DefaultValue;
			SavedValue = DefaultValue;
			Value = DefaultValue;
		}

        public BitAreaItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData) : base(objectTree, valueItemRef)
		{
			bitOffset = byte.Parse(valueItemRef.BitOffset);
			bitLength = byte.Parse(valueItemRef.BitLength);

			m_maxValue = (ushort)(Math.Pow(2, bitLength) - 1);

			DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
			// The default still comes from the reference, while the initial, saved and current
			// values are decoded from the supplied record bytes.
			InitialValue = InternalDecodeValue(rdoData);
			SavedValue = InitialValue;
			Value = InitialValue;
		}

        /// <summary>
        /// Only this constructor checks the length, accepting 1 to 15 bits. It sets no value slots,
        /// so they stay 0.
        /// </summary>
        public BitAreaItem(uint byteOffset, byte bitOffset, byte bitLength) : base(DataTypeEnumT.BitArea, byteOffset)
		{
			if (bitLength <= 0 || bitLength >= 16)
				throw new System.ArgumentException(ZENBELIO.PROFINET.GSDML.Resources.ErrorMessages.InvalidBitLength, "bitLength");

			this.bitOffset = bitOffset;
			this.bitLength = bitLength;

			m_maxValue = (ushort)(System.Math.Pow(2, bitLength) - 1);
		}

		#endregion BitAreaItem Constructors

		#region BitAreaItem Properties

		/// <summary>
		/// Reports zero bytes; the bytes the field really covers are counted by
		/// CalculateByteLength.
		/// </summary>
		public override ushort ByteLength { get { return 0; } }

		public override decimal DataTypeMinimum { get { return 0; } }
		public override decimal DataTypeMaximum { get { return m_maxValue; } }

		public override byte BitLength { get { return bitLength; } }
		public override byte BitOffset { get { return bitOffset; } }

		#endregion BitAreaItem Properties

		#region BitAreaItem Methods

		/// <summary>
		/// Counts the bytes the field covers. Offset 6 and length 4 give (6 + 4 − 1) / 8 + 1 = 2
		/// bytes.
		/// </summary>
		private ushort CalculateByteLength()
		{
			return (ushort)(((BitOffset + BitLength - 1) / 8) + 1);
		}

		#region Value

		/// <summary>
		/// Clears the field's bits and ORs in the new value, so other bits in the covered bytes
		/// keep their state. Offset 2, length 3, Value 5 and ByteOffset 10 give mask 7 &lt;&lt; 2 =
		/// 0x1C, inverted to 0xE3, and bits 5 &lt;&lt; 2 = 0x14, so data[10] becomes (data[10]
		/// &amp; 0xE3) | 0x14.
		/// </summary>
		public override void EncodeValue(byte[] data)
		{
			int mask = (int)DataTypeMaximum;
			mask <<= bitOffset;
			mask = ~mask;

			// BitConverter returns bytes in host order; on a little-endian host index 0 is the
			// least significant byte, which the loop writes to the highest address.
			byte[] maskArray = System.BitConverter.GetBytes(mask);
			
			int bits = (int)Value;
			bits <<= bitOffset;

			byte[] bitArray = System.BitConverter.GetBytes(bits);

			uint byteLength = CalculateByteLength();
			// Index of the last covered byte; the loop counts backwards from here.
			uint byteValue = ByteOffset + byteLength - 1;

			for (uint byteCount = 0; byteCount < byteLength; byteCount++)
			{
				data[byteValue - byteCount] &= maskArray[byteCount];
				data[byteValue - byteCount] |= bitArray[byteCount];
			}
		}

		/// <summary>
		/// Reads the field as an int, using the same masking and shifting as InternalDecodeValue.
		/// </summary>
		int TestDecode(byte[] data)
		{
			int mask = (int)DataTypeMaximum;
			mask <<= bitOffset;

			byte[] maskArray = System.BitConverter.GetBytes(mask);

			byte[] bitArray = new byte[4];

			uint byteLength = CalculateByteLength();
			uint byteValue = ByteOffset + byteLength - 1;

			for (uint byteCount = 0; byteCount < byteLength; byteCount++)
			{
				byte bits = data[byteValue - byteCount];
				bits &= maskArray[byteCount];

				bitArray[byteCount] = bits;
			}

			int value = System.BitConverter.ToInt32(bitArray, 0);
			value >>= bitOffset;

			return value;
		}

		public override void DecodeValue(byte[] data)
		{
			Value = InternalDecodeValue(data);
		}

		/// <summary>
		/// Masks each covered byte, collects the results least significant first into a four-byte
		/// buffer, then shifts right by the offset. With offset 6, length 4, ByteOffset 0 and data
		/// {0x02, 0x40}, the mask is 0x3C0. data[1] &amp; 0xC0 gives 0x40 and data[0] &amp; 0x03
		/// gives 0x02, so on a little-endian host 0x0240 &gt;&gt; 6 = 9.
		/// </summary>
		private decimal InternalDecodeValue(byte[] data)
		{
			int mask = (int)DataTypeMaximum;
			mask <<= bitOffset;

			byte[] maskArray = System.BitConverter.GetBytes(mask);

			byte[] bitArray = new byte[4];

			// Same span formula as CalculateByteLength.
			uint byteLength = (uint)(((BitOffset + BitLength - 1) / 8) + 1);
			uint byteValue = ByteOffset + byteLength - 1;

			for (uint byteCount = 0; byteCount < byteLength; byteCount++)
			{
				byte bits = data[byteValue - byteCount];
				bits &= maskArray[byteCount];

				bitArray[byteCount] = bits;
			}

			int value = System.BitConverter.ToInt32(bitArray, 0);
			value >>= bitOffset;

			return value;
		}

		#endregion Value

		#endregion BitAreaItem Methods
	}
}
