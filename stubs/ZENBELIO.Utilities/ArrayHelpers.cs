// Stands in for the maker's utility library ZENBELIO.Utilities, which cannot be had: only the
// members that the GSDML library calls.
namespace ZENBELIO.Utilities
{
	/// <summary>
	/// Helpers for arrays.
	/// </summary>
	public static class ArrayHelpers
	{
		/// <summary>
		/// Gets a value indicating whether two byte arrays have the same length and the same bytes.
		/// </summary>
		public static bool ArraysEqual(byte[] a, byte[] b)
		{
			return System.Linq.Enumerable.SequenceEqual(a, b);
		}
	}
}
