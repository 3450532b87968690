using System;
using System.Diagnostics.CodeAnalysis;
using V2_2 = ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
   /// <summary>
   /// This class represents a NetworkTimeDifferenceItem
   /// </summary>
   public class NetworkTimeDifferenceItem : DataItem
   {
      /// <summary>
      /// Constructor for default rdo
      /// </summary>
      /// <param name="valueItemRef"></param>
      public NetworkTimeDifferenceItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef)
         : base (objectTree, valueItemRef)
      {
         this.DefaultValue = NetworkTimeSpan.Parse(valueItemRef.DefaultValue);
         this.initialValue = this.DefaultValue;
         this.savedValue = this.DefaultValue;
         this.Value = this.DefaultValue;
      }

      /// <summary>
      /// Constructor for specified rdo data
      /// </summary>
      /// <param name="objectTree"></param>
      /// <param name="valueItemRef"></param>
      /// <param name="rdoData"></param>
      public NetworkTimeDifferenceItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef, byte[] rdoData)
         : base(objectTree, valueItemRef)
      {
         this.DefaultValue = NetworkTimeSpan.Parse(valueItemRef.DefaultValue);
         this.initialValue = this.InternalDecodeValue(rdoData);
         this.savedValue = this.initialValue;
         this.Value = this.initialValue;
      }

      /// <summary>
      /// Constructor for specified byte offset (will have default value)
      /// </summary>
      /// <param name="byteOffset"></param>
      public NetworkTimeDifferenceItem(uint byteOffset)
         : base(V2_2.DataTypeEnumT.NetworkTimeDifference, byteOffset)
      {
      }

      /// <summary>
      /// Get the ByteLength of this data item
      /// </summary>
      public override UInt16 ByteLength
      {
         get
         {
            return 8;
         }
      }

      NetworkTimeSpan value;
      public NetworkTimeSpan Value
      {
         get
         {
            return this.value;
         }

         set
         {
            if (this.value != value)
            {
               this.value = value;
               this.OnValueChanged(this, null);
            }
         }
      }

      #region Resettable methods
      #region Value Conversion

      /// <summary>
      /// Get/Set the value of this data item
      /// </summary>
      public override string ValueAsString
      {
         get
         {
            return this.Value.ToString();
         }
         set
         {
            this.Value = NetworkTimeSpan.Parse(value);
         }
      }

      /// <summary>
      /// Determine whether a string value is valid for this data item
      /// </summary>
      /// <param name="value">Value to check</param>
      /// <returns></returns>
      public override bool IsValidValue(string value)
      {
         NetworkTimeSpan valueAsSpan;

         return NetworkTimeSpan.TryParse(value, out valueAsSpan);
      }
      #endregion

      #region DefaultValue

      /// <summary>
      /// Internal storage for DefaultValue
      /// </summary>
      private NetworkTimeSpan defaultValue;
      /// <summary>
      /// Get/Set the defaultValue of this data item
      /// </summary>
      protected NetworkTimeSpan DefaultValue
      {
         get
         {
            return this.defaultValue;
         }
         set
         {
            this.defaultValue = value;
         }
      }

      /// <summary>
      /// Determine whether the current value is the default value for this data item
      /// </summary>
      public override bool IsDefaultValue
      {
         get
         {
            return (this.value == this.defaultValue);
         }
      }

      /// <summary>
      /// Reset this data item to it's default value
      /// </summary>
      public override void ResetToDefaultValue()
      {
         this.Value = this.defaultValue;
      }
      #endregion

      #region InitialValue

      /// <summary>
      /// Internal storage for InitialValue
      /// </summary>
      private NetworkTimeSpan initialValue;
      /// <summary>
      /// Get/Set the InitialValue of this data item
      /// </summary>
      protected NetworkTimeSpan InitialValue
      {
         get
         {
            return this.initialValue;
         }
         set
         {
            this.initialValue = value;
         }
      }

      /// <summary>
      /// Determine whether the current value is the initial value for this data item
      /// </summary>
      public override bool IsInitialValue
      {
         get
         {
            return (this.value == this.initialValue);
         }
      }

      /// <summary>
      /// Reset this data item to it's inital value
      /// </summary>
      public override void ResetToInitialValue()
      {
         this.Value = this.initialValue;
      }
      #endregion

      #region Savable methods

      /// <summary>
      /// Internal storage for SavedValue
      /// </summary>
      private NetworkTimeSpan savedValue;

      /// <summary>
      /// Get the SavedValue for this data item
      /// </summary>
      protected NetworkTimeSpan SavedValue
      {
         get
         {
            return this.savedValue;
         }
         set
         {
            this.savedValue = value;
         }
      }

      /// <summary>
      /// Determine whether the current value is the last saved value for this data item
      /// </summary>
      public override bool IsLastSavedValue
      {
         get
         {
            return (this.value == this.savedValue);
         }
      }

      /// <summary>
      /// Sets the current value as the saved value
      /// </summary>
      public override void SetSavedValueToCurrentValue()
      {
         this.savedValue = this.Value;
      }
      #endregion
      #endregion


      /// <summary>
      /// Encode the Value of this data item into the dynamic rdo data item
      /// </summary>
      /// <param name="data"></param>
      public override void EncodeValue(byte[] data)
      {
         // encode the WholeSeconds part
         NetworkTimeSpan span = this.Value;
         byte[] value = BitConverter.GetBytes(span.WholeSeconds);
         DataItemHelpers.CopyBytesToBE(data, this.ByteOffset, value, BitConverter.IsLittleEndian);

         // encode the EncodedFractionalSeconds
         byte[] fractionalSeconds = BitConverter.GetBytes(this.Value.EncodedFractionalSeconds);
         DataItemHelpers.CopyBytesToBE(data, this.ByteOffset + 4, fractionalSeconds, BitConverter.IsLittleEndian);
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
      /// Decode the dynamic rdo data item into a NetworkTimeSpan
      /// </summary>
      /// <param name="data"></param>
      protected NetworkTimeSpan InternalDecodeValue(byte[] data)
      {
         // decode the WholeSeconds part
         byte[] wholeSecondPart = DataItemHelpers.CopyBytesFromBE(data, this.ByteOffset, sizeof(Int32), BitConverter.IsLittleEndian);
         Int32 wholeSeconds = BitConverter.ToInt32(wholeSecondPart, 0);

         // decode the FractionalSeconds part
         byte[] fractionalSecondsPart = DataItemHelpers.CopyBytesFromBE(data, this.ByteOffset + 4, sizeof(UInt32), BitConverter.IsLittleEndian);
         UInt32 fractionalSeconds = BitConverter.ToUInt32(fractionalSecondsPart, 0);

         return new NetworkTimeSpan(wholeSeconds, fractionalSeconds);
      }
   }
}
