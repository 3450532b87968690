/*
 * Turns GSDML parameter record definitions into typed data items that read and write their values
 * at fixed byte offsets of a record data buffer. DataItem.Create looks up the concrete class for a
 * GSDML data type in a static table and builds it by reflection, choosing a constructor by its
 * exact parameter list. The base constructor reads the offset, visibility, changeability, help
 * text and optional text/value assignments from the object tree. Subclasses then move values in
 * and out of the shared byte buffer through EncodeValue and DecodeValue, using the byte-copy
 * helpers here, and ConstDataItem writes fixed bytes the same way. Subclasses report value changes
 * through ValueChanged by calling OnValueChanged.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.PROFINET.GSDML.V2_2;
using ZENBELIO.PROFINET.GSDML.Resources;
using System.Reflection;

namespace ZENBELIO.PROFINET.GSDML
{
    /// <summary>
    /// Holds one value assignment: the localized text shown for it and the raw content string.
    /// ToString yields the text, so anything that formats the item as a string shows the text,
    /// while Value keeps the content.
    /// </summary>
    public struct ValueItem
    {
        string text;
        string value;


        public ValueItem(string text, string value)
        {
            this.text = text;
            this.value = value;
        }

        public override string ToString()
        {
            return Text;
        }

        public string Text
        {
            get { return text; }
        }

        public string Value
        {
            get { return value; }
        }
    }



    /// <summary>
    /// Static byte helpers shared by the item classes: parsing a hex list into bytes, and copying
    /// between a value array and a region of a record buffer, optionally reversing the byte order.
    /// </summary>
    class DataItemHelpers
    {
        // used to convert hex strings into byte arrays
        public static byte[] ParseOctetString(string value)
        {
            byte[] result;

            // The pattern allows one or two hex digits per element and no spaces, e.g. "0x1,0xAB".
            // It is not anchored, so it is the length check below that forces the whole string to
            // match.
            System.Text.RegularExpressions.Regex pattern = new System.Text.RegularExpressions.Regex("(0x[0-9a-fA-F][0-9a-fA-F]?,)*0x[0-9a-fA-F][0-9a-fA-F]?",
                 System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            System.Text.RegularExpressions.Match match = pattern.Match(value);
            // A match as long as the input must start at index 0 and cover all of it; anything
            // else, including an empty string, ends in FormatException. Example: "0x01,0xff"
            // splits into two parts and yields {0x01, 0xFF}.
            if (match.Success && match.Length == value.Length)
            {
                string[] hex = value.Split(',');
                result = new byte[hex.Length];
                for (int i = 0; i < hex.Length; i++)
                {
                    string hexValue = hex[i].Substring(2); // we need to cut off the 0x
                    result[i] = Byte.Parse(hexValue, System.Globalization.NumberStyles.HexNumber);
                }
            }
            else
            {
                throw new FormatException();
            }
            return result;
        }

        /// <summary>
        /// Copies a byte array that is in big endian format
        /// the to the buffer
        /// </summary>
        public static void CopyBytesToBE(byte[] copyTo, uint byteOffset, byte[] copyFrom, bool isLittleEndian)
        {
            // Requires the whole source to fit at byteOffset. The sum is computed as long (uint
            // plus int), so a large offset cannot wrap past the check.
            if (copyTo.Length < byteOffset + copyFrom.Length)
                throw new ArgumentException("Buffer is too small", "copyTo");

            // we need to flip around the bytes for little endian systems
            for (int i = 0; i < copyFrom.Length; i++)
            {
                int index;
                if (isLittleEndian)
                {
                    // With isLittleEndian the source is written reversed: {1,2,3} at offset 4
                    // gives copyTo[4]=3, copyTo[5]=2 and copyTo[6]=1. Each call shown in this
                    // document passes false, so the bytes go across in order.
                    index = copyFrom.Length - i - 1;
                }
                else
                {
                    index = i;
                }
                
                copyTo[i+byteOffset] = copyFrom[index];
            }
        }

        /// <summary>
        /// Returns a new array of byteLength bytes read from copyFrom starting at byteOffset; the
        /// source buffer is left unchanged.
        /// </summary>
        public static byte[] CopyBytesFromBE(byte[] copyFrom, uint byteOffset, uint byteLength, bool isLittleEndian)
        {
            if (copyFrom.Length < byteOffset + byteLength)
                throw new ArgumentException("Buffer is too small", "copyFrom");

            byte[] data = new byte[byteLength];

            // we need to flip around the bytes for little endian systems
            for (int i = 0; i < byteLength; i++)
            {
                int index;
                if (isLittleEndian)
                {
                    // Here the reversal happens on the destination side: with byteLength 2 and
                    // isLittleEndian, copyFrom[off] lands in data[1] and copyFrom[off+1] lands in
                    // data[0].
                    index = (int)(byteLength - i - 1);
                }
                else
                {
                    index = i;
                }

                data[index] = copyFrom[i + byteOffset];
            }

            return data;
        }
    }


    /// <summary>
    /// Represents a const data element in an RDA
    /// </summary>
    public class ConstDataItem
    {
       uint byteOffset;
       byte[] value;

        /// <summary>
        /// Parses the constant's hex data once, at construction, so a malformed Data string throws
        /// FormatException here rather than when the value is encoded.
        /// </summary>
        public ConstDataItem(GSDMLObjectTree objectTree, RecordDataConstT constData)
        {
            byteOffset = constData.ByteOffset;
            value = DataItemHelpers.ParseOctetString(constData.Data);
        }

        public void EncodeValue(byte[] data)
        {
            // Writes the constant bytes in their listed order at byteOffset, overwriting whatever
            // the buffer held there. Throws ArgumentException if the buffer is too short.
            DataItemHelpers.CopyBytesToBE(data, byteOffset, value, false);
        }
    }


    /// <summary>
    /// Maps each supported GSDML data type to the DataItem subclass that handles it. Every Create
    /// overload goes through this table, so an item class can only be created once it has an entry
    /// here.
    /// </summary>
    static class GSDMLTypeToDataItemType
    {
        static Dictionary<DataTypeEnumT, Type> dictionary;

        /// <summary>
        /// The static constructor fills the table once, before first use. Dictionary.Add throws on
        /// a duplicate key, so each enum value can appear only once.
        /// </summary>
        static GSDMLTypeToDataItemType()
        {
            dictionary = new Dictionary<DataTypeEnumT, Type>();
            dictionary.Add(DataTypeEnumT.Bit, typeof(BitItem));
            dictionary.Add(DataTypeEnumT.BitArea, typeof(BitAreaItem));
            dictionary.Add(DataTypeEnumT.Integer8, typeof(Int8Item));
            dictionary.Add(DataTypeEnumT.Unsigned8, typeof(UInt8Item));
            dictionary.Add(DataTypeEnumT.Integer16, typeof(Int16Item));
            dictionary.Add(DataTypeEnumT.Unsigned16, typeof(UInt16Item));
            dictionary.Add(DataTypeEnumT.Integer32, typeof(Int32Item));
            dictionary.Add(DataTypeEnumT.Unsigned32, typeof(UInt32Item));
            dictionary.Add(DataTypeEnumT.Integer64, typeof(Int64Item));
            dictionary.Add(DataTypeEnumT.Unsigned64, typeof(UInt64Item));
            dictionary.Add(DataTypeEnumT.Float32, typeof(Float32Item));
            dictionary.Add(DataTypeEnumT.Float64, typeof(Float64Item));
            dictionary.Add(DataTypeEnumT.Date, typeof(DateItem));
            dictionary.Add(DataTypeEnumT.NetworkTime, typeof(NetworkTimeItem));
            dictionary.Add(DataTypeEnumT.NetworkTimeDifference, typeof(NetworkTimeDifferenceItem));
            dictionary.Add(DataTypeEnumT.TimeDifferencewithdateindication, typeof(TimeDifferenceWithDateIndicationItem));
            dictionary.Add(DataTypeEnumT.TimeOfDaywithdateindication, typeof(TimeOfDayWithDateIndicationItem));
            dictionary.Add(DataTypeEnumT.TimeDifferencewithoutdateindication, typeof(TimeDifferenceWithoutDateIndicationItem));
            dictionary.Add(DataTypeEnumT.TimeOfDaywithoutdateindication, typeof(TimeOfDayWithoutDateIndicationItem));
            dictionary.Add(DataTypeEnumT.OctetString, typeof(OctetStringItem));
            dictionary.Add(DataTypeEnumT.VisibleString, typeof(StringItem));

        }

        public static Type GetDataItemType(DataTypeEnumT t)
        {
            // The indexer throws KeyNotFoundException for a type with no entry, and each Create
            // overload turns that into an UnsupportedType error.
            return dictionary[t];
        }
    }

    public abstract class DataItem
    {
        /// <summary>
        /// Builds an item whose starting value is decoded from existing record data. The mapped
        /// class must have a public constructor taking exactly (GSDMLObjectTree,
        /// ParameterRecordDataTRef, byte[]); if it does not, UnsupportedType is thrown.
        /// </summary>
        public static DataItem Create(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData)
        {
            Type t;
            try
            {
                t = GSDMLTypeToDataItemType.GetDataItemType(valueItemRef.DataType);
            }
            catch (KeyNotFoundException)
            {
                // we couldn't find the entry, so we don't support it
                throw new Exception(ZENBELIO.PROFINET.GSDML.Resources.ErrorMessages.UnsupportedType);
            }

            Type[] paramTypes = new Type[] { typeof(GSDMLObjectTree), typeof(ParameterRecordDataTRef), typeof(byte[]) };
            object[] paramObjs = new object[] { objectTree, valueItemRef, rdoData };
            ConstructorInfo constructor = t.GetConstructor(paramTypes);
            if (constructor != null)
            {
                // If the constructor itself throws, ConstructorInfo.Invoke passes the exception to
                // the caller wrapped in a TargetInvocationException.
                DataItem dataItem = (DataItem)constructor.Invoke(paramObjs);
                return dataItem;
            }
            else
            {
                throw new Exception(ZENBELIO.PROFINET.GSDML.Resources.ErrorMessages.UnsupportedType);
            }
        }

        /// <summary>
        /// Creates an instance of a derived class of DataItem from a spec'ed record data objectTree
        /// </summary>
        public static DataItem Create(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef)
        {
            Type t;
            try
            {
                t = GSDMLTypeToDataItemType.GetDataItemType(valueItemRef.DataType);
            }
            catch (KeyNotFoundException)
            {
                // we couldn't find the entry, so we don't support it
                throw new Exception(ZENBELIO.PROFINET.GSDML.Resources.ErrorMessages.UnsupportedType);
            }

            // Uses the same lookup as the overload above, but no record data is passed, so the
            // constructor has only the GSDML definition to start from.
            Type[] paramTypes = new Type[] { typeof(GSDMLObjectTree), typeof(ParameterRecordDataTRef) };
            object[] paramObjs = new object[] { objectTree, valueItemRef };
            ConstructorInfo constructor = t.GetConstructor(paramTypes);
            if (constructor != null)
            {
                DataItem dataItem = (DataItem)constructor.Invoke(paramObjs);
                return dataItem;
            }
            else
            {
                throw new Exception(ZENBELIO.PROFINET.GSDML.Resources.ErrorMessages.UnsupportedType);
            }
        }
        
        /// <summary>
        /// Builds an item from a bare layout description, with no GSDML object tree. Constructors
        /// are tried in a fixed order: (uint), (uint, byte, byte), (uint, ushort), (uint, byte).
        /// The first one the class declares wins and receives only the arguments it names; the rest
        /// are ignored. For example, OctetStringItem and StringItem match (uint, ushort) and get
        /// byteOffset and byteLength.
        /// </summary>
        public static DataItem Create(DataTypeEnumT type, uint byteOffset, ushort byteLength, byte bitOffset, byte bitLength)
        {
            Type t;
            try
            {
                t = GSDMLTypeToDataItemType.GetDataItemType(type);
            }
            catch (KeyNotFoundException)
            {
                // we couldn't find the entry, so we don't support it
                throw new Exception(ZENBELIO.PROFINET.GSDML.Resources.ErrorMessages.UnsupportedType);
            }

            ConstructorInfo constructor = t.GetConstructor(new Type[] { typeof(uint) });
            if (constructor != null)
            {
                DataItem item = (DataItem)constructor.Invoke(new object[] { byteOffset });
                return item;
            }

            // This is checked before (uint, byte), so a class that offers both constructors is
            // built with the bit length as well as the bit offset.
            constructor = t.GetConstructor(new Type[] { typeof(uint), typeof(byte), typeof(byte) });
            if (constructor != null)
            {
                DataItem dataItem = (DataItem)constructor.Invoke(new object[] { byteOffset, bitOffset, bitLength });
                return dataItem;
            }

            constructor = t.GetConstructor(new Type[] { typeof(uint), typeof(ushort) });
            if (constructor != null)
            {
                DataItem dataItem = (DataItem)constructor.Invoke(new object[] { byteOffset, byteLength });
                return dataItem;
            }

            constructor = t.GetConstructor(new Type[] { typeof(uint), typeof(byte) });
            if (constructor != null)
            {
                DataItem dataItem = (DataItem)constructor.Invoke(new object[] { byteOffset, bitOffset });
                return dataItem;
            }

            throw new Exception(ZENBELIO.PROFINET.GSDML.Resources.ErrorMessages.UnsupportedType);
        }

        /// <summary>
        /// Each subclass fills in this contract. ByteLength is the size of the item's region in the
        /// record buffer, and ValueAsString and IsValidValue work on the text form. The Is…Value
        /// properties compare the current value with the default, initial or last saved value,
        /// which the Reset and SetSaved methods restore or update.
        /// </summary>
        public abstract UInt16 ByteLength { get; }
        public abstract bool IsValidValue(string value);
        public abstract String ValueAsString { get; set; }
        public abstract bool IsDefaultValue { get; }
        public abstract void ResetToDefaultValue();
        public abstract bool IsInitialValue { get; }
        public abstract void ResetToInitialValue();
        public abstract bool IsLastSavedValue { get; }
        public abstract void SetSavedValueToCurrentValue();
        /// <summary>
        /// EncodeValue writes the current value into a record buffer at ByteOffset, and DecodeValue
        /// reads it back from one.
        /// </summary>
        public abstract void EncodeValue(byte[] data);
        public abstract void DecodeValue(byte[] data);

        public event EventHandler ValueChanged;
        /// <summary>
        /// Subclasses call this from their value setters, passing themselves as the sender.
        /// </summary>
        protected void OnValueChanged(object sender, EventArgs e)
        {
            // Copy to a temporary variable to be thread-safe. 
            EventHandler handler = ValueChanged;
            if (handler != null)
                handler(sender, e);
        }

        DataTypeEnumT type;
        public DataTypeEnumT DataType
        {
            get { return type; }
        }

        /// <summary>
        /// Returns 0 for items that occupy whole bytes; subclasses may override it.
        /// </summary>
        public virtual byte BitOffset
        {
            get { return 0; }
        }

        public virtual byte BitLength
        {
            get { return 0; }
        }

        uint byteOffset;
        public uint ByteOffset
        {
            get { return byteOffset; }
        }

        string helpText;
        public string HelpText
        {
            get { return helpText; }
            private set { helpText = value; }
        }

        bool changeable;
        public bool Changeable
        {
            get { return changeable; }
            protected set { changeable = value; }
        }

        bool visibile;
        public bool Visibile
        {
            get { return visibile; }
            protected set { visibile = value; }
        }

        List<ValueItem> valueItemList;
        public IEnumerable<ValueItem> ValueItemList
        {
            get { return valueItemList; }
        }

        /// <summary>
        /// Reads the common settings from the parameter reference. HelpText stays empty and
        /// ValueItemList stays null unless the reference names a value item target. ValueItemList
        /// is also null when that value item has no Assignments.
        /// </summary>
        protected DataItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef)
        {
            type = valueItemRef.DataType;
            byteOffset = valueItemRef.ByteOffset;
            helpText = String.Empty;
            visibile = valueItemRef.Visible;
            changeable = valueItemRef.Changeable;
            if (valueItemRef.ValueItemTarget != null && valueItemRef.ValueItemTarget.Length > 0)
            {
                ValueItemT valueItem = objectTree.GetValueItem(valueItemRef.ValueItemTarget);
                if (valueItem.Help != null)
                    helpText = objectTree.GetLocalizedText(valueItem.Help).Text;

                // read in the value assignments
                if (valueItem.Assignments != null)
                {
                    valueItemList = new List<ValueItem>();

                    // Each assignment becomes a ValueItem that pairs its localized text with its
                    // Content string, in the order the GSDML lists them.
                    foreach (ValueAssignmentsTAssign valueAssignment in valueItem.Assignments)
                    {
                        string text = objectTree.GetLocalizedText(valueAssignment.TextId).Text;
                        valueItemList.Add(new ValueItem(text, valueAssignment.Content));
                    }
                }
            }
        }

        /// <summary>
        /// Used by the layout-only constructors. It sets only DataType and ByteOffset, so HelpText
        /// and ValueItemList stay null and Changeable and Visibile stay false until a subclass sets
        /// them.
        /// </summary>
        protected DataItem(DataTypeEnumT type, uint byteOffset)
        {
            this.type = type;
            this.byteOffset = byteOffset;
        }
    }
}
