/*
 * Abstract layer between DataItem and the numeric items. It adds the contract for describing and
 * narrowing allowed values, and leaves storage and checking to subclasses such as IntegerItem. Its
 * two constructors pass their arguments straight to DataItem: one takes a parsed reference, the
 * other a data type and byte offset.
 */
using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
	#region NumericItem
	/// <summary>
	/// Abstract value item that is a numeric value,
	/// also known as a value, integer item.
	/// </summary>
	public abstract class NumericItem : DataItem
	{
		#region NumericItem Constructors

        public NumericItem(GSDMLObjectTree objectTree, ParameterRecordDataTRef valueItemRef) : base(objectTree, valueItemRef)
		{
		}

        public NumericItem(DataTypeEnumT type, uint byteOffset) : base(type, byteOffset)
		{
		}

		#endregion NumericItem Constructors

		#region NumericItem Properties

		public abstract string DataTypeRange { get; }

		public abstract bool NoAllowedValues { get; }
		public abstract string AllowedValues { get; }

		#endregion NumericItem Properties

		#region NumericItem Methods

		public abstract void RestrictAllowedValues(string allowedValues);

		#endregion NumericItem Methods
	}
	#endregion NumericItem
}
