/*
 * Base for items whose value is a whole number kept as a decimal, adding allowed-value checks and
 * four value slots: current, default, initial and last saved. The allowed set is built lazily on
 * first read. It starts from the subclass's data type range and is intersected with the
 * reference's AllowedValues and with the assignment contents of the value item the reference
 * targets. RestrictAllowedValues can narrow it further. Every write through Value is checked
 * against that set and raises OnValueChanged, whereas the default, initial and saved slots are
 * plain fields that subclass constructors fill. Subclasses supply the range and the byte encoding,
 * and may override parsing and formatting.
 */
using System;

using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
	#region IntegerItem
	/// <summary>
	/// Abstract value or integer item where its value is an integer.
	/// </summary>
	public abstract class IntegerItem : NumericItem
	{
		#region IntegerItem Fields

		/// <summary>
		/// Cached combined list; null until AllowedValueList is first read.
		/// </summary>
		private IntegerValueList allowedValueList;
		/// <summary>
		/// Restriction taken from the reference's AllowedValues; null when it has none.
		/// </summary>
		private IntegerValueList refAllowedValueList;
		/// <summary>
		/// Restriction taken from the targeted value item's assignments; null when there is no
		/// target, no such item, or no assignments.
		/// </summary>
		private IntegerValueList valueItemAllowedValueList;

		/// <summary>
		/// Current value; written only by the Value setter, so it has always passed IsValidValue.
		/// </summary>
		private decimal value;

		private decimal defaultValue;
		private decimal initialValue;
		private decimal savedValue;

		#endregion IntegerItem Fields

		#region IntegerItem Constructors

		/// <summary>
		/// Both record-based constructors run the same setup, so the record bytes play no part at
		/// this level.
		/// </summary>
		public IntegerItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef) : base(objectTree, valueItemRef)
		{
			Initialize(objectTree, valueItemRef);
		}

        public IntegerItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef, byte[] rdoData) : base(objectTree, valueItemRef)
		{
			Initialize(objectTree, valueItemRef);
		}

        public IntegerItem(DataTypeEnumT type, uint byteOffset) : base(type, byteOffset)
		{
		}

        /// <summary>
        /// Only gathers the two optional restriction lists and leaves combining them to
        /// AllowedValueList. DataTypeMinimum and DataTypeMaximum are abstract, and in BitAreaItem
        /// they depend on fields that are set after this base constructor runs.
        /// </summary>
        private void Initialize(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef)
        {
            if (valueItemRef.AllowedValues != null)
                refAllowedValueList = new IntegerValueList(valueItemRef.AllowedValues);

            if (valueItemRef.ValueItemTarget != null)
            {
                ValueItemT valueItem = objectTree.GetValueItem(valueItemRef.ValueItemTarget);

                if (valueItem != null && valueItem.Assignments != null)
                {
                    valueItemAllowedValueList = new IntegerValueList();

                    valueItemAllowedValueList.BeginUpdate();

                    foreach (ValueAssignmentsTAssign assignment in valueItem.Assignments)
                    {
                        // Each assignment's content must parse with decimal.Parse; text that is
                        // not a number throws FormatException and stops construction.
                        valueItemAllowedValueList.Add(decimal.Parse(assignment.Content));
                    }

                    valueItemAllowedValueList.EndUpdate();
                }
            }
        }

		#endregion IntegerItem Constructors

		#region IntegerItem Properties

		#region Data Type

		public abstract decimal DataTypeMinimum { get; }
		public abstract decimal DataTypeMaximum { get; }

		#endregion Data Type

		#region Value

		public decimal Value
		{
			get { return value; }
			// Rejects fractions and values missing from AllowedValueList with an ArgumentException
			// whose message lists the allowed values; otherwise it stores the value and raises
			// OnValueChanged. Subclass constructors assign through here, so a default outside the
			// allowed set throws during construction.
			set
			{
                if (!IsValidValue(value))
                {
                    string message = string.Format("{0} is not a valid value, valid values are {1}", value, AllowedValueList);

                    throw new System.ArgumentException(message, "value");
                }

				this.value = value;
				OnValueChanged(this, null);
			}
		}

		/// <summary>
		/// Goes through the overridable parse and format hooks. Bad text throws while parsing, and
		/// a parsed value outside the allowed set throws in the Value setter.
		/// </summary>
		public override string ValueAsString
		{
			get { return InternalValueAsString(Value); }
			set { Value = InternalParseValue(value); }
		}

		#endregion Value

		#region Default

		/// <summary>
		/// Plain storage that neither validates nor notifies; subclass constructors set it before
		/// assigning Value.
		/// </summary>
		protected decimal DefaultValue
		{
			get { return defaultValue; }
			set { defaultValue = value; }
		}

		/// <summary>
		/// Uses decimal equality, so 5 and 5.0 count as equal.
		/// </summary>
		public override bool IsDefaultValue
		{
			get { return (value == defaultValue); }
		}

		/// <summary>
		/// Goes through the Value setter, so it throws if a later restriction has excluded the
		/// default.
		/// </summary>
		public override void ResetToDefaultValue()
		{
			Value = defaultValue;
		}

		#endregion Default

		#region Initial

		protected decimal InitialValue
		{
			get { return initialValue; }
			set { initialValue = value; }
		}

		public override bool IsInitialValue
		{
			get { return (value == initialValue); }
		}

		public override void ResetToInitialValue()
		{
			Value = initialValue;
		}

		#endregion Initial

		#region Last Saved

		protected decimal SavedValue
		{
			get { return savedValue; }
			set { savedValue = value; }
		}

		public override bool IsLastSavedValue
		{
			get { return (value == savedValue); }
		}

		/// <summary>
		/// Needs no check because Value has already passed validation.
		/// </summary>
		public override void SetSavedValueToCurrentValue()
		{
			savedValue = Value;
		}

		#endregion Last Saved

		#region Allowed Values

		/// <summary>
		/// Built on first read and then cached. With a UInt8Item it starts as 0..255 and is cut
		/// down by Intersection with each optional list in turn. Only RestrictAllowedValues
		/// replaces the cached list.
		/// </summary>
		public IntegerValueList AllowedValueList
		{
			get 
            {
                if (allowedValueList == null)
                {
                    allowedValueList = new IntegerValueList(new IntegerRange(DataTypeMinimum, DataTypeMaximum));

                    if (refAllowedValueList != null)
                        allowedValueList = allowedValueList.Intersection(refAllowedValueList);

                    if (valueItemAllowedValueList != null)
                        allowedValueList = allowedValueList.Intersection(valueItemAllowedValueList);
                }

                return allowedValueList;
            }
		}

		#endregion Allowed Values

		#endregion IntegerItem Properties

		#region IntegerItem Methods

		#region Value

		/// <summary>
		/// Returns false instead of throwing for text that does not parse. decimal.TryParse uses
		/// the current culture.
		/// </summary>
		public override bool IsValidValue(string value)
		{
            decimal result;

			return decimal.TryParse(value, out result) && IsValidValue(result);
		}

		private bool IsValidValue(decimal value)
		{
			// Comparing with Truncate rejects fractions: 2.5 truncates to 2, so it fails before
			// the list is consulted.
			return (value == decimal.Truncate(value) && AllowedValueList.Contains(value));
		}
		#endregion Value

		#region Allowed Values

		/// <summary>
		/// Narrows the cached list further, so repeated calls add up. The current Value is not
		/// checked again and may now fall outside the list.
		/// </summary>
		public override void RestrictAllowedValues(string allowedValues)
		{
            IntegerValueList restrictionList = new IntegerValueList(allowedValues);

            allowedValueList = AllowedValueList.Intersection(restrictionList);
		}

		/// <summary>
		/// Describes only the data type's full range and ignores every restriction.
		/// </summary>
		public override string DataTypeRange { get { return new IntegerRange(DataTypeMinimum, DataTypeMaximum).ToString(); } }

		public override bool NoAllowedValues { get { return AllowedValueList.IsEmpty; } }
		public override string AllowedValues { get { return AllowedValueList.ToString(); } }

		#endregion Allowed Values

		#region Value Parsing and Customisation
		
		/// <summary>
		/// decimal.Parse uses the current culture and throws FormatException on text that is not a
		/// number; BitItem overrides this.
		/// </summary>
		protected virtual decimal InternalParseValue(string value)
		{
			return decimal.Parse(value);
		}

        protected virtual string InternalValueAsString(decimal value)
        {
            return (value).ToString();
        }

		#endregion Value Parsing and Customisation

		#endregion IntegerItem Methods
	}
	#endregion IntegerItem
}
