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
			if (a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i])
					return false;
			}
			return true;
		}
	}
}
