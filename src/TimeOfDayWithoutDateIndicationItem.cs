/*
 * Encodes only a time of day, as four big-endian bytes of milliseconds since midnight. Every value
 * is converted to UTC and rebased onto BaseTime, so stored values differ only in their time of day
 * and equality checks ignore the date. Text passes through the RFC 3339 time-only helpers.
 */
using System;

namespace ZENBELIO.PROFINET.GSDML
{
    public class TimeOfDayWithoutDateIndicationItem : DateTimeItemBase
    {
        /// <summary>
        /// The day and month fields are both 1, so the culture's field order does not change the
        /// parsed date.
        /// </summary>
        public static readonly DateTime BaseTime = DateTime.SpecifyKind(DateTime.Parse("1/1/2000 00:00:00"), DateTimeKind.Utc);

        public TimeOfDayWithoutDateIndicationItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef) :
            base(objectTree, valueItemRef)
        {
            // RebaseTime already returns a UTC-kind value, so ToUniversalTime leaves it as is, and
            // the DefaultValue setter rebases it again to the same value.
            DefaultValue = RebaseTime(InternalParseValue(valueItemRef.DefaultValue)).ToUniversalTime();
            InitialValue = DefaultValue;
            SavedValue = DefaultValue;
            Value = DefaultValue;
        }

        public TimeOfDayWithoutDateIndicationItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef, byte[] rdoData) :
            base(objectTree, valueItemRef)
        {
            DefaultValue = (RebaseTime(InternalParseValue(valueItemRef.DefaultValue)).ToUniversalTime());
            InitialValue = InternalDecodeValue(rdoData);
            SavedValue = InitialValue;
            Value = InitialValue;
        }

        public TimeOfDayWithoutDateIndicationItem(uint byteOffset) : 
            base(V2_2.DataTypeEnumT.TimeOfDaywithoutdateindication, byteOffset)
        { }

        public override UInt16 ByteLength
        {
            get { return 4; }
        }

        private DateTime RebaseTime(DateTime time)
        {
           // Example: 10:00 local time on a UTC+2 machine becomes BaseTime plus 08:00.
           return BaseTime + time.ToUniversalTime().TimeOfDay;
        }

        protected override DateTime AdjustValueForDataType(DateTime datetime)
        {
            // Replaces the plain UTC conversion for the Value setter and all tracked values;
            // validation stays the base check, which accepts every DateTime.
            return RebaseTime(datetime);
        }


        protected override DateTime InternalParseValue(string value)
        {
            return Utilities.RFC3339DateTimeHelpers.ParseTime(value);
        }

        protected override string InternalToString(DateTime value)
        {
            return Utilities.RFC3339DateTimeHelpers.ToTimeString(value);
        }


        public override void EncodeValue(byte[] data)
        {
            //Encode time of day from midnight as milliseconds
            uint ms = (uint)Math.Round(Value.TimeOfDay.TotalMilliseconds);
            // The time of day is at most about 86,400,000 ms, well inside the 4-byte unsigned
            // field.
            byte[] lsbms = BitConverter.GetBytes(ms);
            DataItemHelpers.CopyBytesToBE(data, ByteOffset, lsbms, BitConverter.IsLittleEndian);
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
        /// Decodes the raw time.
        /// </summary>
        /// <param name="data"></param>
        protected DateTime InternalDecodeValue(byte[] data)
        {
            byte[] msByte = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, 4, BitConverter.IsLittleEndian);

            uint millisecond = BitConverter.ToUInt32(msByte, 0);
            TimeSpan tsMilliseconds = new TimeSpan(0, 0, 0, 0, (int)millisecond);

            // A count above one day lands on a later date, but the Value setter rebases it; for
            // example, 90,000,000 ms is stored as BaseTime plus 01:00.
            return BaseTime + tsMilliseconds;
        }
    }
}
