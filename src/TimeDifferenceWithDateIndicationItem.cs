using System;
using System.Diagnostics.CodeAnalysis;
using V2_2 = ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
   /// <summary>
   /// This class represents a TimeDifferenceWithDateIndicationItem
   /// </summary>
   public class TimeDifferenceWithDateIndicationItem : TimeDifferenceItemBase
   {
      /// <summary>
      /// Constructor for default rdo
      /// </summary>
      /// <param name="valueItemRef"></param>
      public TimeDifferenceWithDateIndicationItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef)
         : base (objectTree, valueItemRef)
      {
         this.DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
         this.InitialValue = this.DefaultValue;
         this.SavedValue = this.DefaultValue;
         this.Value = this.DefaultValue;
      }

      /// <summary>
      /// Constructor for specified rdo data
      /// </summary>
      /// <param name="objectTree"></param>
      /// <param name="valueItemRef"></param>
      /// <param name="rdoData"></param>
      public TimeDifferenceWithDateIndicationItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef, byte[] rdoData)
         : base(objectTree, valueItemRef)
      {
         this.DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
         this.InitialValue = this.InternalDecodeValue(rdoData);
         this.SavedValue = this.InitialValue;
         this.Value = this.InitialValue;
      }

      /// <summary>
      /// Constructor for specified byte offset (will have default value)
      /// </summary>
      /// <param name="byteOffset"></param>
      public TimeDifferenceWithDateIndicationItem(uint byteOffset)
         : base(V2_2.DataTypeEnumT.TimeDifferencewithdateindication, byteOffset)
      {
      }

      /// <summary>
      /// Minimum value for this type
      /// </summary>
      public static readonly TimeSpan Minimum = PartsToTimeSpan(0, 0);
      /// <summary>
      /// Maximum value for this type
      /// </summary>
      public static readonly TimeSpan Maximum = PartsToTimeSpan(UInt16.MaxValue, MillisecondsInOneDay - 1);

      /// <summary>
      /// Get the ByteLength of this data item
      /// </summary>
      public override UInt16 ByteLength
      {
         get
         {
            return 6;
         }
      }

      /// <summary>
      /// Get the hard range minimum value
      /// </summary>
      public override TimeSpan MinValue
      {
         get
         {
            return TimeDifferenceWithDateIndicationItem.Minimum;
         }
      }

      /// <summary>
      /// Get the hard range maximum value
      /// </summary>
      public override TimeSpan MaxValue
      {
         get
         {
            return TimeDifferenceWithDateIndicationItem.Maximum;
         }
      }

      /// <summary>
      /// Encode the Value of this data item into the dynamic rdo data item
      /// </summary>
      /// <param name="data"></param>
      public override void EncodeValue(byte[] data)
      {
         UInt16 days;
         UInt32 millisecondsInLastDay;
         TimeDifferenceItemBase.PartsFromTimeSpan(this.Value, out days, out millisecondsInLastDay);

         // encode the Milliseconds
         byte[] value = BitConverter.GetBytes(millisecondsInLastDay);
         DataItemHelpers.CopyBytesToBE(data, this.ByteOffset, value, BitConverter.IsLittleEndian);

         // encode the Days
         byte[] daysValue = BitConverter.GetBytes(days);
         DataItemHelpers.CopyBytesToBE(data, this.ByteOffset + 4, daysValue, BitConverter.IsLittleEndian);
      }

      /// <summary>
      /// Decode the dynamic rdo data item into the current Value
      /// </summary>
      /// <param name="data"></param>
      public override void DecodeValue(byte[] data)
      {
         this.Value = this.InternalDecodeValue(data);
      }

      /// <summary>
      /// Decode the dynamic rdo data item into a TimeSpan
      /// </summary>
      /// <param name="data"></param>
      protected TimeSpan InternalDecodeValue(byte[] data)
      {
         // decode the Milliseconds to a temp value
         byte[] temp = DataItemHelpers.CopyBytesFromBE(data, this.ByteOffset, sizeof(UInt32), BitConverter.IsLittleEndian);
         UInt32 millisecondsInLastDay = BitConverter.ToUInt32(temp, 0);

         // decode the Days to a temp variable
         temp = DataItemHelpers.CopyBytesFromBE(data, this.ByteOffset + 4, sizeof(UInt16), BitConverter.IsLittleEndian);
         UInt16 days = BitConverter.ToUInt16(temp, 0);

         return TimeDifferenceWithDateIndicationItem.PartsToTimeSpan(days, millisecondsInLastDay);
      }
   }
}
