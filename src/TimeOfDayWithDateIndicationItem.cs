/*
 * Encodes a UTC DateTime in 6 bytes: milliseconds since midnight as a big-endian uint, then the
 * whole days since Minimum as a big-endian ushort. Minimum and Maximum bound the value so the day
 * count fits in two bytes, and decoding rebuilds the value by adding both parts to Minimum.
 */
using System;

namespace ZENBELIO.PROFINET.GSDML
{
    public class TimeOfDayWithDateIndicationItem : DateTimeItemBase
    {
        public static readonly DateTime Minimum = DateTime.SpecifyKind(new DateTime(1984, 1, 1), DateTimeKind.Utc);
        /// <summary>
        /// Lies 65535 days after Minimum, the largest count the two-byte day field holds.
        /// </summary>
        public static readonly DateTime Maximum = Minimum + new TimeSpan(UInt16.MaxValue, 0, 0, 0);

        public TimeOfDayWithDateIndicationItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef) :
            base(objectTree, valueItemRef)
        {
            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            InitialValue = DefaultValue;
            SavedValue = DefaultValue;
            Value = DefaultValue;
        }

        public TimeOfDayWithDateIndicationItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef, byte[] rdoData) :
            base(objectTree, valueItemRef)
        {
            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            InitialValue = InternalDecodeValue(rdoData);
            SavedValue = InitialValue;
            Value = InitialValue;
        }


        public TimeOfDayWithDateIndicationItem(uint byteOffset) : base(V2_2.DataTypeEnumT.TimeOfDaywithdateindication, byteOffset)
        { }

        public override UInt16 ByteLength
        {
            get { return 6; }
        }

        public override bool IsValidValue(DateTime value)
        {
            DateTime tmpValue = AdjustValueForDataType(value);
            // Converts to UTC before comparing, since both bounds are UTC.
            return (TimeOfDayWithDateIndicationItem.Minimum <= tmpValue && tmpValue <= TimeOfDayWithDateIndicationItem.Maximum && base.IsValidValue(tmpValue));

        }

        public override void EncodeValue(byte[] data)
        {
            //Encode time of day from midnight as milliseconds
            uint ms = (uint)Math.Round(Value.TimeOfDay.TotalMilliseconds);
            // Example: 13:45:30.250 gives 49,530,250 ms; Math.Round settles any sub-millisecond
            // ticks.
            byte[] lsbms = BitConverter.GetBytes(ms);
            DataItemHelpers.CopyBytesToBE(data, ByteOffset, lsbms, BitConverter.IsLittleEndian);

            //Encode the date
            TimeSpan ts = Value.Date - TimeOfDayWithDateIndicationItem.Minimum;
            //Math.Truncate rounds down, because we are only interested in the full days,
            //without the hours
            ushort days = (ushort)Math.Truncate(ts.TotalDays);
            // Minimum is at midnight, so the difference of the two dates is a whole number of
            // days, at most 65535 when Value is in range.
            byte[] bytes = BitConverter.GetBytes(days);
            DataItemHelpers.CopyBytesToBE(data, ByteOffset + 4, bytes, BitConverter.IsLittleEndian);
        }

        /// <summary>
        /// Decodes the raw date and sets the new value.
        /// </summary>
        /// <param name="data"></param>
        public override void DecodeValue(byte[] data)
        {
            Value = InternalDecodeValue(data);
        }

        /// <summary>
        /// Decodes the raw date.
        /// </summary>
        /// <param name="data"></param>
        protected DateTime InternalDecodeValue(byte[] data)
        {
            byte[] msByte = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, 4, BitConverter.IsLittleEndian);

            uint millisecond = BitConverter.ToUInt32(msByte, 0);
            // A count above one day's milliseconds spills into the following days rather than
            // failing.
            TimeSpan tsMilliseconds = new TimeSpan(0, 0, 0, 0, (int)millisecond);

            byte[] daysByte = DataItemHelpers.CopyBytesFromBE(data, ByteOffset + 4, 2, BitConverter.IsLittleEndian);
            ushort days = BitConverter.ToUInt16(daysByte, 0);
            TimeSpan tsDays = new TimeSpan(days, 0, 0, 0);
            // Adding to the UTC Minimum keeps the UTC kind; a result beyond Maximum makes
            // DecodeValue's Value assignment throw.
            return TimeOfDayWithDateIndicationItem.Minimum + tsDays + tsMilliseconds; 
        }
    }
}
