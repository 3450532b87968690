/*
 * Holds a date with a time of day as a UTC DateTime and packs it into 7 bytes for a parameter
 * record. The constructors set the default from the description text. They take the initial value
 * either from that default or from decoded record bytes, then assign Value last so the base setter
 * validates it against Minimum and Maximum. EncodeValue and InternalDecodeValue use the same
 * layout in opposite directions: milliseconds within the minute, minute, hour, weekday with day of
 * month, month, and a one-byte year.
 */
using System;

namespace ZENBELIO.PROFINET.GSDML
{
    public class DateItem : DateTimeItemBase
    {
        /// <summary>
        /// Minimum and Maximum match the one-byte year window used below, where byte values 51 to
        /// 99 belong to one century and 0 to 50 to the next, so every year in range round-trips.
        /// </summary>
        public static readonly DateTime Minimum = DateTime.SpecifyKind(new DateTime(1951, 1, 1), DateTimeKind.Utc);
        public static readonly DateTime Maximum = DateTime.SpecifyKind(new DateTime(2050, 12, 31), DateTimeKind.Utc);

        public DateItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef) :
            base(objectTree, valueItemRef)
        {
            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            InitialValue = DefaultValue;
            SavedValue = DefaultValue;
            // Assigned last because the Value setter validates and raises the change event; a
            // default outside Minimum..Maximum throws from the constructor.
            Value = DefaultValue;
        }

        public DateItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef, byte[] rdoData) :
            base(objectTree, valueItemRef)
        {
            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            // Decodes at the ByteOffset set by the base constructor; the default still comes from
            // the description, so IsDefaultValue compares the two.
            InitialValue = InternalDecodeValue(rdoData);
            SavedValue = InitialValue;
            Value = InitialValue;
        }


        public DateItem(uint byteOffset) : base(V2_2.DataTypeEnumT.Date, byteOffset)
        { }

        public override UInt16 ByteLength
        {
            get { return 7; }
        }

        public override bool IsValidValue(DateTime value)
        {
            DateTime tmpValue = AdjustValueForDataType(value);
            return (DateItem.Minimum <= tmpValue && tmpValue <= DateItem.Maximum && base.IsValidValue(tmpValue));
        
        }

        public override void EncodeValue(byte[] data)
        {
            //Encode the milliseconds of the date
            ushort milliseconds = (ushort)(Value.Millisecond + Value.Second * 1000);
            // Seconds and milliseconds share one 16-bit field. For example, 12.345 s gives 12345
            // (0x3039), written big-endian as 0x30 0x39; the largest value, 59999, fits a ushort.
            byte[] bytes = BitConverter.GetBytes(milliseconds);
            DataItemHelpers.CopyBytesToBE(data, ByteOffset, bytes,BitConverter.IsLittleEndian);

            //Encode the minutes of the date
            data[ByteOffset + 2] = (byte)Value.Minute;

            //Encode the hours of the date
            data[ByteOffset + 3] = (byte)Value.Hour;

            //Encode the days of the date
            byte days = (byte)(Value.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)Value.DayOfWeek); //Monday is 1, Sunday 7
            // Example: a Wednesday (3) on day 15 gives 3 << 5 = 96, then 96 | 15 = 111 (0x6F).
            days = (byte)(days << 5); //move the day of week into the upper three bits
            days = (byte)(days | (byte)Value.Day); //day of month in the lower five bits
            data[ByteOffset + 4] = days;

            //Encode the actual month
            data[ByteOffset + 5] = (byte)Value.Month;

            //Encode the actual year
            byte year;

            if (1951 <= Value.Year && Value.Year <= 1999)
            {
                year = (byte)(Value.Year - 1900);
            }
            else if (2000 <= Value.Year && Value.Year <= 2050)
            {
                year = (byte)(Value.Year - 2000);
            }
            else
            {
                // The Value setter rejects years outside Minimum..Maximum, so this is reached only
                // while Value still holds its field default, as after the byteOffset constructor.
                throw new ApplicationException("Year must be between 1951 and 2050");
            }
            data[ByteOffset + 6] = year;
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
            int year, day, hour, minute, seconds, milliseconds;
            byte[] millisecBytes = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, 2, BitConverter.IsLittleEndian);
            
            ushort millisecondsInMinute = BitConverter.ToUInt16(millisecBytes, 0);

            // Example: 12345 splits into 12 seconds and 345 milliseconds; a stored field above
            // 59999 yields 60 or more seconds, which the DateTime constructor rejects.
            seconds = millisecondsInMinute / 1000;
            milliseconds = millisecondsInMinute % 1000;

            minute = data[ByteOffset + 2];
            hour = data[ByteOffset + 3];
            // Keeps only the low five bits; the weekday bits are dropped because DateTime derives
            // the weekday from the date.
            day = data[ByteOffset + 4] & 31;

            int month = data[ByteOffset + 5];

            byte encodedYear = data[ByteOffset + 6];

            // Byte values 100 to 255 match neither branch and throw.
            if (51 <= encodedYear && encodedYear <= 99)
            {
                year = encodedYear + 1900;
            }
            else if (0 <= encodedYear && encodedYear <= 50)
            {
                year = encodedYear + 2000;
            }
            else //Year is out of boundaries
            {
                throw new ApplicationException("Year must be between 0 and 99");
            }
            DateTime date = new DateTime(year, month, day, hour, minute, seconds, milliseconds);
            // Marking the result as UTC lets the UTC Minimum/Maximum comparison and the base
            // ToUniversalTime adjustment take it unchanged.
            return DateTime.SpecifyKind(date, DateTimeKind.Utc);
        }
 
    }
}
