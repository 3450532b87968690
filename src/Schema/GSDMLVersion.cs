namespace ZENBELIO.PROFINET.GSDML.Schema
{
	/// <summary>
	/// The GSDML versions that a file name can name.
	/// </summary>
	public enum GSDMLVersion
	{
		/// <summary>GSDML V1.0</summary>
		V1_0,
		/// <summary>GSDML V2.0</summary>
		V2_0,
		/// <summary>GSDML V2.1</summary>
		V2_1,
		/// <summary>GSDML V2.2</summary>
		V2_2,
	}
}
