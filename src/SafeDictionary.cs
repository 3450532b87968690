namespace ZENBELIO.PROFINET.GSDML
{
using System;
using System.Collections.Generic;
using ZENBELIO.PROFINET.GSDML.Resources;

/// <summary>
/// Generic Safe Dictionary, 
/// using this class instead of a normal dictionary, will throw less-weird exceptions
/// </summary>
/// <typeparam name="keyType">The type of key.</typeparam>
/// <typeparam name="valueType">The type of value.</typeparam>
[Serializable]
public class SafeDictionary<keyType, valueType> : Dictionary<keyType, valueType>
{
	/// <summary>
	/// Default constructor.
	/// </summary>
	public SafeDictionary()
	{
	}

	/// <summary>
	/// Constructor for specified size.
	/// </summary>
	/// <param name="capacity">The capacity of the dictionary.</param>
	public SafeDictionary(int capacity)
		: base(capacity)
	{
	}
	/// <summary>
	/// Indexer.
	/// </summary>
	/// <param name="key">The key.</param>
	/// <returns>The value.</returns>
	public new valueType this[keyType key]
	{
		get
		{
			try
			{
				return base[key];

			}
			catch (KeyNotFoundException err)
			{
				throw new KeyNotFoundException(string.Format(ErrorStrings.KeyNotFound, key), err);
			}
		}
		set
		{
			base[key] = value;
		}
	}
}

}
