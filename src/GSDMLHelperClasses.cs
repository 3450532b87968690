namespace ZENBELIO.PROFINET.GSDML
{
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Reflection;
using System.Globalization;
using ZENBELIO.PROFINET.GSDML.Resources;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using ZENBELIO.PROFINET.GSDML.Schema;

/// <summary>
/// A useful class for determining if a given node is in an internal or external text list.
/// </summary>
public class XPathHelpers
{
	/// <summary>
	/// Gets a value indicating whether the given node exists within an external text list.
	/// MoveToFirstChild can not have been called past what was passed into this function.
	/// </summary>
	/// <param name="passedNode">The node to test.</param>
	/// <returns><c>true</c> if the passed node is in an external text list; otherwise <c>false</c>.</returns>
	/// <remarks>This function does not change the position of the passed node.</remarks>
	public static bool IsInExternalTextList(XPathNavigator passedNode)
	{
		XPathNavigator nav = passedNode.Clone();

		return ((nav.MoveToParent() && (nav.Name == "Text") &&
			nav.MoveToParent() && nav.MoveToParent() && (nav.Name == "ExternalTextList")));
	}
}

/// <summary>
/// A class with helper methods that implement the IPersistXml pattern.
/// </summary>
public class IPersistXmlHelpers
{
	/// <summary>
	/// Saves an object that implements IXmlSerializable to XML.
	/// </summary>
	/// <param name="rootName">Root name.</param>
	/// <param name="objectToSave">The object to save.</param>
	/// <returns>A string with the XML for the object.</returns>
	public static string SaveToXml(string rootName, IXmlSerializable objectToSave)
	{
		StringBuilder sb = new StringBuilder();

		XmlWriterSettings xmlSettings = new XmlWriterSettings();
		xmlSettings.ConformanceLevel = ConformanceLevel.Fragment;

		using (XmlWriter xmlWriter = XmlWriter.Create(sb, xmlSettings))
		{
			//The root element must be written out before the call is made to WriteXml.
			xmlWriter.WriteStartElement(rootName);
			objectToSave.WriteXml(xmlWriter);
			xmlWriter.WriteEndElement();
		}

		return sb.ToString();
	}

	/// <summary>
	/// Loads an object from XML. The passed object must be able to deserialize itself, meaning
	/// that its ReadXml method should also perform the iteration operations on the XmlReader.
	/// </summary>
	/// <param name="xml">The XML to deserialize.</param>
	/// <param name="objectToLoad">The object to load.</param>
	public static void LoadFromXml(string xml, IXmlSerializable objectToLoad)
	{
		XmlReaderSettings xmlSettings = new XmlReaderSettings();
		xmlSettings.ConformanceLevel = ConformanceLevel.Fragment;

		using (XmlReader xmlReader = XmlReader.Create(new StringReader(xml), xmlSettings))
		{
			objectToLoad.ReadXml(xmlReader);
		}
	}
}

/// <summary>
/// A class that provides helper methods for interacting with GSDML files.
/// </summary>
public class GSDMLHelpers
{
	/// <summary>
	/// An exception that is raised when a non-conforming GSDML filename is passed into some of the library functions.
	/// </summary>
	public class InvalidGSDMLFilenameException : ArgumentException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GSDMLHelpers.InvalidGSDMLFilenameException"/> class.
		/// </summary>
		/// <param name="filename">The invalid filename.</param>
		/// <param name="paramName">Name of the param.</param>
		public InvalidGSDMLFilenameException(string filename, string paramName)
			: base("Invalid filename", paramName)
		{
			this.filename = filename;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GSDMLHelpers.InvalidGSDMLFilenameException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="filename">The invalid filename.</param>
		/// <param name="paramName">Name of the param.</param>
		public InvalidGSDMLFilenameException(string message, string filename, string paramName)
			: base(message, paramName)
		{
			this.filename = filename;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GSDMLHelpers.InvalidGSDMLFilenameException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="filename">The invalid filename.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="innerException">The inner exception.</param>
		public InvalidGSDMLFilenameException(string message, string filename, string paramName, Exception innerException)
			: base(message, paramName, innerException)
		{
			this.filename = filename;
		}

		private string filename;
		/// <summary>
		/// Gets the filename that threw this exception.
		/// </summary>
		/// <value>The filname that is invalid.</value>
		public string Filename
		{
			get { return this.filename; }
		}
	}

	/// <summary>
	/// An exception that is raised when the GSDML filename is for an unsupported version.
	/// </summary>
	/// <remarks>If this exception is thrown, it does not necessarily mean that the filename is for a 'bad' version of GSDML.  An extreme example would be if this library does not support GSDML versions 2.2 and 3.0.</remarks>
	public class UnsupportedGSDMLVersionException : InvalidGSDMLFilenameException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GSDMLHelpers.UnsupportedGSDMLVersionException"/> class.
		/// </summary>
		/// <param name="version">The version string.</param>
		/// <param name="filename">The invalid filename.</param>
		/// <param name="paramName">Name of the param.</param>
		public UnsupportedGSDMLVersionException(string version, string filename, string paramName)
			: base("Unsupported version", filename, paramName)
		{
			this.version = version;
		}

		string version;
		/// <summary>
		/// Gets the version that is unsupported.
		/// </summary>
		/// <value>The version.</value>
		public string Version
		{
			get { return this.version; }
		}

	}

	/// <summary>
	/// An exception that is raised when the date and time in the GSDML filename is invalid.
	/// </summary>
	public class InvalidDateInFilenameException : InvalidGSDMLFilenameException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GSDMLHelpers.InvalidDateInFilenameException"/> class.
		/// </summary>
		/// <param name="date">The subset of the filename that contains the date and time fields.</param>
		/// <param name="filename">The invalid filename.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="innerException">The inner exception.</param>
		public InvalidDateInFilenameException(string date, string filename, string paramName, Exception innerException)
			: base("Invalid date in filename", filename, paramName, innerException)
		{
			this.date = date;
		}

		private string date;
		/// <summary>
		/// Gets the subset of the filename that contains the date and time fields.
		/// </summary>
		/// <value>The date subset of the filename.</value>
		public string Date
		{
			get { return this.date; }
		}
	}

	/// <summary>
	/// Checks to see if a filename is a valid GSDML filename.
	/// </summary>
	/// <param name="filename">The filename to check.</param>
	/// <returns><c>true</c> if the filename meets the format requirements for GSDML; otherwise <c>false</c>.</returns>
	/// <remarks>The filename does not need to contain an absolute path.  This function will throw an ArgumentNullException if the filename is <c>null</c> and returns <c>false</c> if the filename contains an invalid date or time.</remarks>
	public static bool IsFilenameValid(string filename)
	{
		Match match = GetMatch(filename);
		if (!match.Success || (match.Length != filename.Length))
		{
			return false;
		}
		try
		{
			GetDateTimeFromName(filename);
		}
		catch (InvalidDateInFilenameException)
		{
			return false;
		}

		return true;
	}

	private static Match GetMatch(string filename)
	{
		Regex regex = new Regex(@"^GSDML-V(\d\.\d)-([^-]*)-(.*)-(\d{8})(-(\d{6})){0,1}.xml$", RegexOptions.IgnoreCase);
		return regex.Match(filename);
	}

	private static Match ValidateFilename(string filename)
	{
		Match match = GetMatch(filename);
		if (!match.Success || (match.Length != filename.Length))
		{
			throw new GSDMLHelpers.InvalidGSDMLFilenameException(filename, "filename");
		}
		return match;
	}

	/// <summary>
	/// Creates the filename of the corresponding language file.
	/// </summary>
	/// <param name="gsdmlFilename">The GSDML filename to use as a base.</param>
	/// <param name="cultureIdentifier">The culture identifier to use for the language code.</param>
	/// <returns>A filename that represents the localized GSDML file for the specified culture.</returns>
	public static string CreateLanguageFilename(string gsdmlFilename, string cultureIdentifier)
	{
		ValidateFilename(gsdmlFilename);

		StringBuilder sb = new StringBuilder("-Text-");
		sb.Append(cultureIdentifier);
		sb.Append(".xml");
		Regex r = new Regex(".xml$", RegexOptions.IgnoreCase);
		return r.Replace(gsdmlFilename, sb.ToString());
	}

	/// <summary>
	/// Gets the culture embedded in the passed language file name.
	/// </summary>
	/// <param name="languageFilename">The filename to extract the culture from.</param>
	/// <returns>The culture embedded in the language file name.</returns>
	public static string GetCultureFromLanguageFilename(string languageFilename)
	{
		//Example file name
		//GSDML-V2.1-ZENBELIO-FlowMeterDX250-20070503-145123-Text-en.xml
		Regex regex = new Regex(@"^GSDML-V(\d\.\d)-([^-]*)-(.*)-(\d{8})(-(\d{6})){0,1}-Text-(\w\w).xml$", RegexOptions.IgnoreCase);
		Match match = regex.Match(languageFilename);
		if (!match.Success ||
			(match.Length != languageFilename.Length))
		{
			throw new ApplicationException(string.Format("Invalid language file name - {0}", languageFilename));
		}
		return match.Result("$7");
	}

	/// <summary>
	/// Gets the value of the GSDMLVersion enumeration from a filename.
	/// </summary>
	/// <param name="filename">A filename of a GSDML file.</param>
	/// <returns>The corresponding GSDMLVersion enumeration value for the file version of the passed GSDML file name.</returns>
	public static GSDMLVersion GetVersionFromName(string filename)
	{
		Match match = ValidateFilename(filename);
		string version = match.Result("$1");
		char major = version[0];
		char minor = version[2];
		if ((major == '1') && (minor == '0'))
		{
			return GSDMLVersion.V1_0;
		}
		else if ((major == '2') && (minor == '0'))
		{
			return GSDMLVersion.V2_0;
		}
		else if ((major == '2') && (minor == '1'))
		{
			return GSDMLVersion.V2_1;
		}
		else if ((major == '2') && (minor == '2'))
		{
			return GSDMLVersion.V2_2;
		}
		throw new GSDMLHelpers.UnsupportedGSDMLVersionException(version, filename, "filename");
	}

	/// <summary>
	/// Gets the vendor from the filename.  This may be ZENBELIO or another company.
	/// </summary>
	/// <param name="filename">The filename.</param>
	/// <returns>Either ZENBELIO or the vendor's company name.</returns>
	public static string GetVendorFromName(string filename)
	{
		Match match = ValidateFilename(filename);
		return match.Result("$2");
	}

	/// <summary>
	/// Gets the device family from the filename.
	/// </summary>
	/// <param name="filename">The filename.</param>
	/// <returns>A string corresponding to the device family.</returns>
	public static string GetDeviceFamilyFromName(string filename)
	{
		Match match = ValidateFilename(filename);
		return match.Result("$3");
	}

	/// <summary>
	/// Extracts a DateTime structure from a given filename.
	/// </summary>
	/// <param name="filename">The filename to extract the date and time from.</param>
	/// <returns>A DateTime structure that represents the time that the filename was created.</returns>
	/// <remarks>The filename does not need to contain an absolute path.  This function will throw an ArgumentNullException if the filename is <c>null</c> and an InvalidDateInFilenameException if the filename contains an invalid date or time.</remarks>
	public static DateTime GetDateTimeFromName(string filename)
	{
		Match match = ValidateFilename(filename);
		string date = match.Result("$4");
		string time = match.Result("$6");
		if (!match.Success || date.Length != 8 || (time.Length != 0 && time.Length != 6))
		{
			throw new GSDMLHelpers.InvalidGSDMLFilenameException(filename, "filename");
		}

		string format = "yyyyMMdd";
		if (time.Length == 6)
		{
			format += "HHmmss";
		}
		try
		{
			return DateTime.ParseExact(date + time, format, CultureInfo.InvariantCulture);
		}
		catch (Exception e)
		{
			throw new GSDMLHelpers.InvalidDateInFilenameException(date + time, filename, "filename", e);
		}
	}

	/// <summary>
	/// Extracts the date and time from the passed filename as a string.
	/// </summary>
	/// <param name="filename">The filename to extract from.</param>
	/// <returns>The string with the date and time contained in the filename.</returns>
	/// <remarks>The filename does not need to contain an absolute path.  This function will throw an ArgumentNullException if the filename is <c>null</c> and an InvalidGSDMLFilenameException if the filename does not have the GSDML format.</remarks>
	public static string GetDateTimeStringFromName(string filename)
	{
		Match match = ValidateFilename(filename);
		string date = match.Result("$4");
		string time = match.Result("$6");
		if (!match.Success || date.Length != 8 || (time.Length != 0 && time.Length != 6))
		{
			throw new GSDMLHelpers.InvalidGSDMLFilenameException(filename, "filename");
		}
		return date + time;
	}

	/// <summary>
	/// Converts the vendor id string from GSDML to a number.
	/// </summary>
	/// <param name="id">The vendor id from GSDML.</param>
	/// <returns>The vendor id.</returns>
	public static int GetVendorIdFromString(string id)
	{
		return GetIdFromString(id);
	}

	/// <summary>
	/// Converts the device id string from GSDML to a number.
	/// </summary>
	/// <param name="id">The device id from GSDML.</param>
	/// <returns>The device id.</returns>
	public static int GetDeviceIdFromString(string id)
	{
		return GetIdFromString(id);
	}

	private static int GetIdFromString(string id)
	{
		if (id.Length != 4 && id.Length != 6)
		{
			throw new ArgumentException("The length must be 4 or 6 characters.", "id");
		}

		if (id.Length == 6)
		{
			id = id.Substring(2);
		}
		return int.Parse(id, NumberStyles.HexNumber);
	}

	/// <summary>
	/// Generates an HTML view of a GSDML file.
	/// </summary>
	/// <param name="gsdmlFileData">The data for the GSDML file.</param>
	/// <param name="htmlOutput">The output stream that will contain the HTML.</param>
	/// <param name="version">The version of the GSDML data.</param>
	public static void GenerateHTMLView(TextReader gsdmlFileData, TextWriter htmlOutput, GSDMLVersion version)
	{
		GenerateHTMLView(gsdmlFileData, htmlOutput, version, string.Empty);
	}

	/// <summary>
	/// Generates an HTML view of a GSDML file.
	/// </summary>
	/// <param name="gsdmlFileData">The data for the GSDML file.</param>
	/// <param name="htmlOutput">The output stream that will contain the HTML.</param>
	/// <param name="version">The version of the GSDML data.</param>
	/// <param name="language">The language to generate the output in.</param>
	public static void GenerateHTMLView(TextReader gsdmlFileData, TextWriter htmlOutput, GSDMLVersion version, string language)
	{
		XslCompiledTransform xslTransform = SchemaProvider.GetXslStyleSheet(version);

		//The TextReader must be converted to an XmlReader in order to support schema validation.
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		readerSettings.ValidationType = ValidationType.Schema;
		readerSettings.Schemas = SchemaProvider.GetSchemaSet(version);
		readerSettings.IgnoreWhitespace = true;
		readerSettings.IgnoreComments = true;
		XmlReader gsdmlReader = XmlReader.Create(gsdmlFileData, readerSettings);

		XsltArgumentList args = new XsltArgumentList();
		if (language.Length == 2)
		{
			args.AddParam("Language", "", language);
		}
		xslTransform.Transform(gsdmlReader, args, htmlOutput);
	}

	/// <summary>
	/// Gets the identifier number from a string from the GSD file.
	/// </summary>
	/// <param name="identNumber">The string for the identifier number in the GSD file.</param>
	/// <returns>The identifier number.</returns>
	public static uint GetIdentNumberFromString(string identNumber)
	{
		identNumber = identNumber.Substring(2);
		return uint.Parse(identNumber, NumberStyles.HexNumber);
	}

	/// <summary>
	/// Fixes case sensitivity issues with the enumeration.
	/// </summary>
	/// <param name="value">The value to parse.</param>
	/// <returns>An agreed upon string.</returns>
	public static ZENBELIO.PROFINET.GSDML.V2_2.DataTypeEnumT ParseDataType(string value)
	{
		ZENBELIO.PROFINET.GSDML.V2_2.DataTypeEnumT result = ZENBELIO.PROFINET.GSDML.V2_2.DataTypeEnumT.Bit;
		try
		{
			result = (ZENBELIO.PROFINET.GSDML.V2_2.DataTypeEnumT)Enum.Parse(typeof(ZENBELIO.PROFINET.GSDML.V2_2.DataTypeEnumT), value);
		}
		catch (ArgumentException e)
		{
			FieldInfo[] infos = typeof(ZENBELIO.PROFINET.GSDML.V2_2.DataTypeEnumT).GetFields();
			bool ok = false;
			foreach (FieldInfo info in infos)
			{
				//Check to see if there is an XmlEnum Attribute. If so, we can use it to get the appropriate matching name.
				XmlEnumAttribute att = Attribute.GetCustomAttribute(info, typeof(XmlEnumAttribute)) as XmlEnumAttribute;
				if (att != null)
				{
					if (att.Name == value)
					{
						result = (ZENBELIO.PROFINET.GSDML.V2_2.DataTypeEnumT)Enum.Parse(typeof(ZENBELIO.PROFINET.GSDML.V2_2.DataTypeEnumT), info.Name);
						ok = true;
						break;
					}
				}
			}
			if (!ok)
			{
				throw e;
			}
		}
		return result;
	}
}

}
