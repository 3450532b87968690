/*
 * Floating-point parameter items whose value is held as a double; Float32Item narrows every stored
 * value to single precision and Float64Item keeps it as is. The set of acceptable values is built
 * lazily as the type's full range intersected with the record's AllowedValues text and with the
 * assignments of a referenced value item. RestrictAllowedValues can narrow that set further. The
 * Value setter checks membership and then applies CastToActualType, and encoding writes the IEEE
 * bytes big-endian at ByteOffset.
 */
using System;
using System.Globalization;
using System.Text;
using ZENBELIO.PROFINET.GSDML.Resources;

namespace ZENBELIO.PROFINET.GSDML
{
    public abstract class FloatingPointItem : NumericItem
    {
        public FloatingPointItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef) : base(objectTree, valueItemRef)
        {
            // Runs in the base constructor, before the subclass constructor assigns Value, so the
            // allowed lists are in place when that first assignment is validated.
            Initialize(objectTree, valueItemRef);
        }

        public FloatingPointItem(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef, byte[] rdoData) :
            base(objectTree, valueItemRef)
        {
            // rdoData is not read here; the subclass constructor decodes it.
            Initialize(objectTree, valueItemRef);
        }

        /// <summary>
        /// No allowed lists are loaded here, so AllowedValueList falls back to the full range of
        /// the type.
        /// </summary>
        public FloatingPointItem(V2_2.DataTypeEnumT type, uint byteOffset) : base(type, byteOffset) { }

        private void Initialize(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef)
        {
            if (valueItemRef.AllowedValues != null)
            {
                refAllowedValueList = new FloatingPointValueList(valueItemRef.AllowedValues);
            }

            if (valueItemRef.ValueItemTarget != null)
            {
                // A target that resolves to null, or that has no assignments, adds no restriction.
                V2_2.ValueItemT extValueItem = objectTree.GetValueItem(valueItemRef.ValueItemTarget);

                if (extValueItem != null && extValueItem.Assignments != null)
                {
                    valueItemAllowedValueList = new FloatingPointValueList();
                    valueItemAllowedValueList.BeginUpdate();

                    foreach (V2_2.ValueAssignmentsTAssign assign in extValueItem.Assignments)
                    {
                        // Each assignment must be invariant-culture number text with a dot as the
                        // decimal separator; text that does not parse throws FormatException out
                        // of the constructor.
                        valueItemAllowedValueList.Add(Double.Parse(assign.Content, CultureInfo.InvariantCulture));
                    }
                    valueItemAllowedValueList.EndUpdate();
                }
            }
        }

        private double value;

        public double Value
        {
            get { return this.value; }
            set
            {
                if (!IsValidValue(value))
                {
                    // The message embeds the current allowed list in its string form.
                    string msg = String.Format("{0} is not a valid value, valid values are {1}", value, AllowedValueList);
                    throw new ArgumentException(msg, "value");
                }

                // Narrowing happens after validation; for Float32Item, 0.1 is stored as
                // 0.10000000149011612.
                this.value = CastToActualType(value);
                // Unlike the date and time bases, the event fires on every assignment, even when
                // the value is unchanged.
                OnValueChanged(this, null);
            }
        }

        public override string ValueAsString
        {
            get { return InternalValueAsString(Value); }
            set { Value = InternalParseValue(value); }
        }

        public override bool IsValidValue(string value)
        {
            double tmp;
            // Accepts a sign, decimal point, exponent and thousands separators under the invariant
            // culture, e.g. "1,000.5" parses as 1000.5 and "2e3" as 2000.
            return (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmp) && IsValidValue(tmp));
        }

        protected virtual bool IsValidValue(double value)
        {
            // Checks the value as passed, before CastToActualType narrows it.
            return AllowedValueList.Contains(value);
        }

        private double defaultValue;

        protected double DefaultValue
        {
            get { return this.defaultValue; }
            set
            {
                this.defaultValue = CastToActualType(value);
            }
        }

        public override bool IsDefaultValue
        {
            // Exact equality; both sides pass through CastToActualType, so for Float32Item a value
            // assigned as 0.1 equals a default parsed from "0.1".
            get { return this.value == this.defaultValue; }
        }

        public override void ResetToDefaultValue()
        {
            Value = defaultValue;
        }

        private double initialValue;

        protected double InitialValue
        {
            get { return this.initialValue; }
            set { this.initialValue = CastToActualType(value); }
        }

        public override bool IsInitialValue
        {
            get { return this.value == this.initialValue; }
        }

        public override void ResetToInitialValue()
        {
            Value = initialValue;
        }

        private double savedValue;

        protected double SavedValue
        {
            get { return this.savedValue; }
            set { this.savedValue = CastToActualType(value); }
        }

        public override bool IsLastSavedValue
        {
            get { return this.value == this.savedValue; }
        }

        public override void SetSavedValueToCurrentValue()
        {
            this.savedValue = Value;
        }

        /// <summary>
        /// allowedValueList caches the combined result on first read; the other two hold the
        /// restrictions read from the description.
        /// </summary>
        private FloatingPointValueList allowedValueList;
        private FloatingPointValueList refAllowedValueList;
        private FloatingPointValueList valueItemAllowedValueList;

        public abstract double DataTypeMinimum
        {
            get;
        }

        public abstract double DataTypeMaximum
        {
            get;
        }

        public FloatingPointValueList AllowedValueList
        {
            get
            {
                // Once built, the cached list is reused, so afterwards only RestrictAllowedValues
                // changes it.
                if (this.allowedValueList == null)
                {
                    // Starts from the full finite range of the type, DataTypeMinimum to
                    // DataTypeMaximum.
                    this.allowedValueList = new FloatingPointValueList(new FloatingPointRange(DataTypeMinimum, DataTypeMaximum));

                    if (refAllowedValueList != null)
                    {
                        // Intersection returns the combined list, which replaces the cache; each
                        // step can only keep or remove values.
                        this.allowedValueList = this.allowedValueList.Intersection(refAllowedValueList);
                    }

                    if (valueItemAllowedValueList != null)
                    {
                        this.allowedValueList = this.allowedValueList.Intersection(valueItemAllowedValueList);
                    }
                }

                return this.allowedValueList;
            }
        }

        public override void RestrictAllowedValues(string allowedValues)
        {
            FloatingPointValueList newAllowedValueList = new FloatingPointValueList(allowedValues);
            // Reading AllowedValueList first builds the cache if needed, so the new restriction
            // combines with the description's limits and with any earlier call.
            this.allowedValueList = this.AllowedValueList.Intersection(newAllowedValueList);
        }

        public override string DataTypeRange
        {
            // Reports the type's full range, unaffected by any restriction.
            get { return new FloatingPointRange(DataTypeMinimum, DataTypeMaximum).ToString(); }
        }

        public override bool NoAllowedValues
        {
            // True when the intersections leave no acceptable value.
            get { return this.AllowedValueList.IsEmpty; }
        }

        public override string AllowedValues
        {
            get { return this.AllowedValueList.ToString(); }
        }

        protected abstract double InternalParseValue(string value);

        protected abstract string InternalValueAsString(double value);
        protected abstract double CastToActualType(double value); 
    }

    public sealed class Float32Item : FloatingPointItem
    {
        public Float32Item(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef)
            : base(objectTree, valueItemRef)
        {
            // The default text is parsed with Single.Parse, so it gets float rounding; assigning
            // Value last validates it against the allowed list and throws if it falls outside.
            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            InitialValue = DefaultValue;
            SavedValue = DefaultValue;
            Value = DefaultValue;
        }

        public Float32Item(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef, byte[] rdoData) :
            base(objectTree, valueItemRef)
        {
            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            // The initial value comes from the record bytes while the default still comes from the
            // description, so IsDefaultValue compares the two.
            InitialValue = InternalDecodeValue(rdoData);
            SavedValue = InitialValue;
            Value = InitialValue;
        }
        /// <summary>
        /// Constructor for simple data items,for example those nested within Value Items
        /// </summary>
        /// <param name="byteOffset"></param>
        public Float32Item(uint byteOffset)
            : base(V2_2.DataTypeEnumT.Float32, byteOffset)
        { }


        public override void EncodeValue(byte[] data)
        {
            // Example: 1.0 becomes the float bytes 3F 80 00 00, written in big-endian order at
            // ByteOffset.
            byte[] bytes = BitConverter.GetBytes((float)Value);
            DataItemHelpers.CopyBytesToBE(data, ByteOffset, bytes, BitConverter.IsLittleEndian);
            InternalDecodeValue(data);
        }

        public override void DecodeValue(byte[] data)
        {
            Value = InternalDecodeValue(data);
        }

        public double InternalDecodeValue(byte[] data)
        {
            // Reads ByteLength (4) bytes and puts them into host order before conversion.
            byte[] bytes = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, ByteLength, BitConverter.IsLittleEndian);
            return BitConverter.ToSingle(bytes, 0);
        }
        protected override double InternalParseValue(string value)
        {
            return Single.Parse(value, CultureInfo.InvariantCulture);
        }
        
        protected override string InternalValueAsString(double value)
        {
            // "R" gives a round-trippable string for the float; for example, the stored
            // 0.10000000149011612 prints as "0.1".
            return ((float)value).ToString("R", CultureInfo.InvariantCulture);
        }

        protected override double CastToActualType(double value)
        {
            return (float)value;
        }

        public override UInt16 ByteLength
        {
            get { return 4; }
        }

        public override double DataTypeMaximum
        {
            get { return Single.MaxValue; }
        }

        public override double DataTypeMinimum
        {
            // Single.MinValue is the most negative finite float, about -3.4e38, not the smallest
            // positive one.
            get { return Single.MinValue; }
        }
    }

    /// <summary>
    /// This class represents a Float64 data item
    /// </summary>
    public sealed class Float64Item : FloatingPointItem
    {
        public Float64Item(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef)
            : base(objectTree, valueItemRef)
        {
            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            InitialValue = DefaultValue;
            SavedValue = DefaultValue;
            Value = DefaultValue;
        }

        public Float64Item(GSDMLObjectTree objectTree, V2_2.ParameterRecordDataTRef valueItemRef, byte[] rdoData) :
            base(objectTree, valueItemRef)
        {
            DefaultValue = InternalParseValue(valueItemRef.DefaultValue);
            // As with Float32Item, the initial value is decoded from the record while the default
            // stays the parsed description text.
            InitialValue = InternalDecodeValue(rdoData);
            SavedValue = InitialValue;
            Value = InitialValue;
        }

        /// <summary>
        /// Constructor for simple data items,for example those nested within Value Items
        /// </summary>
        /// <param name="byteOffset"></param>
        public Float64Item(uint byteOffset)
            : base(V2_2.DataTypeEnumT.Float64, byteOffset)
        { }

        public override void EncodeValue(byte[] data)
        {
            // Example: 1.0 becomes 3F F0 00 00 00 00 00 00 at ByteOffset.
            byte[] bytes = BitConverter.GetBytes(Value);
            DataItemHelpers.CopyBytesToBE(data, ByteOffset, bytes, BitConverter.IsLittleEndian);
        }

        public override void DecodeValue(byte[] data)
        {
            Value = InternalDecodeValue(data);
        }

        public double InternalDecodeValue(byte[] data)
        {
            // Reads ByteLength (8) bytes and puts them into host order.
            byte[] bytes = DataItemHelpers.CopyBytesFromBE(data, ByteOffset, ByteLength, BitConverter.IsLittleEndian);
            return BitConverter.ToDouble(bytes, 0);
        }

        protected override double InternalParseValue(string value)
        {
            return Double.Parse(value, CultureInfo.InvariantCulture);
        }

        protected override string InternalValueAsString(double value)
        {
            // "R" keeps enough digits for the double to parse back to the same value.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        protected override double CastToActualType(double value)
        {
            // A double needs no narrowing, so every value is stored as given.
            return value;
        }

        public override UInt16 ByteLength
        {
            get { return 8; }
        }

        public override double DataTypeMaximum
        {
            get { return Double.MaxValue; }
        }

        public override double DataTypeMinimum
        {
           // Double.MinValue is the most negative finite double, not the smallest positive one.
           get { return Double.MinValue; }
        }
    }
}
