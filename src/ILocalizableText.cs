namespace ZENBELIO.PROFINET.GSDML
{
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.InteropServices;

/// <summary>
/// A text that is localized from a GSDML file.
/// </summary>
[ComVisible(true)]
public interface IGEFLocalizedText
{
}

/// <summary>
/// Creates localized texts from XML.
/// </summary>
[ComVisible(true)]
public interface IGEFLocalizedTextFactory
{
	/// <summary>
	/// Creates the localized text from XML.
	/// </summary>
	/// <param name="xml">XML data that represents the text.</param>
	/// <returns>The localized text.</returns>
	IGEFLocalizedText CreateLocalizableText(string xml);
}

/// <summary>
/// A factory for creating LocalizableTexts.
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
[Guid("7E53CD36-C778-439a-B5F7-0E64B181FE8E")]
[ComDefaultInterface(typeof(IGEFLocalizedTextFactory))]
public class LocalizableTextFactory : IGEFLocalizedTextFactory
{
	/// <summary>
	/// Creates the LocalizableText from XML.  This is designed to allow interoperability with COM.
	/// </summary>
	/// <param name="xml">XML data that represents the LocalizableText object that you would like to create.</param>
	/// <returns>A new LocalizableText object.</returns>
	public static LocalizableText CreateLocalizableText(string xml)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(LocalizableText));
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.ConformanceLevel = ConformanceLevel.Fragment;
		using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(xml), settings))
		{
			return (LocalizableText)serializer.Deserialize(reader);
		}
	}
	/// <summary>
	/// Creates a new LocalizableText from an XML string.  This is designed to allow access from COM.
	/// </summary>
	/// <param name="xml">The XML to create the object from.</param>
	/// <returns>A new LocalizableText object.</returns>
	IGEFLocalizedText IGEFLocalizedTextFactory.CreateLocalizableText(string xml)
	{
		return CreateLocalizableText(xml);
	}
}

/// <summary>
/// Represents the Text value of an ID that can be localized.
/// </summary>
[Serializable]
[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
[Guid("C5E97454-AB4D-436e-8089-9843F58E1DC8")]
[ComDefaultInterface(typeof(IGEFLocalizedText))]
public class LocalizableText : IGEFLocalizedText, IXmlSerializable
{
	private string _cachedText;
	private string _textId;
	private string _cachedCulture;
	private FileIdentifier _file;

	/// <summary>
	/// This shaves off about a half a millisecond on every call to ReadXml/WriteXml because XmlSerializer
	/// uses up about half a millisecond before the first call.  Thus, it's better for performance
	/// if we reuse XmlSerializer objects.
	/// </summary>
	public static XmlSerializer _cachedFileIDSerializer;

	/// <summary>
	/// Initializes a new instance of the <see cref="LocalizableText"/> class.
	/// </summary>
	public LocalizableText()
	{
		if (LocalizableText._cachedFileIDSerializer == null)
		{
			LocalizableText._cachedFileIDSerializer = new XmlSerializer(typeof(FileIdentifier));
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LocalizableText"/> class.
	/// </summary>
	internal LocalizableText(string textId, FileIdentifier file, string culture, string text)
	{
		this._file = file;
		this._textId = textId;
		this._cachedCulture = culture;
		this._cachedText = text;

		if (LocalizableText._cachedFileIDSerializer == null)
		{
			LocalizableText._cachedFileIDSerializer = new XmlSerializer(typeof(FileIdentifier));
		}
	}

	/// <summary>
	/// Gets the text for the embedded text id within the FileId file.
	/// </summary>
	/// <value>The text.</value>
	public string Text
	{
		get { return _cachedText; }
	}

	/// <summary>
	/// Gets the ID that this object is localizing.
	/// </summary>
	/// <value>The id of the text to localize.</value>
	public string TextId
	{
		get { return _textId; }
	}

	/// <summary>
	/// Gets the culture that this object represents (i.e. "en-US")
	/// </summary>
	/// <value>The culture of this LocalizableText.</value>
	public string Culture
	{
		get { return _cachedCulture; }
	}

	/// <summary>
	/// Gets the FileIdentifier object that identifies the file that contains this localization.
	/// </summary>
	/// <value>The file id.</value>
	public IGEFFileIdentifier FileId
	{
		get { return this._file; }
	}

	/// <summary>
	/// Saves the object to XML.
	/// </summary>
	/// <returns>The XML without external references.</returns>
	public string SaveToXml()
	{
		return IPersistXmlHelpers.SaveToXml("LocalizableText", this);
	}

	/// <summary>
	/// Converts an object into its XML representation.
	/// </summary>
	/// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
	public void WriteXml(System.Xml.XmlWriter writer)
	{
		writer.WriteElementString("CachedText", this._cachedText);
		writer.WriteElementString("TextId", this._textId);
		writer.WriteElementString("CachedCulture", this._cachedCulture);
		XmlSerializer fileIDSerializer = LocalizableText._cachedFileIDSerializer;
		fileIDSerializer.Serialize(writer, this._file);
	}

	/// <summary>
	/// Generates an object from its XML representation.
	/// </summary>
	/// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
	public void ReadXml(System.Xml.XmlReader reader)
	{
		reader.ReadStartElement();
		this._cachedText = reader.ReadElementString("CachedText");
		this._textId = reader.ReadElementString("TextId");
		this._cachedCulture = reader.ReadElementString("CachedCulture");
		XmlSerializer fileIDSerializer = new XmlSerializer(typeof(FileIdentifier));
		this._file = (FileIdentifier)fileIDSerializer.Deserialize(reader);
		reader.ReadEndElement();
	}

	/// <summary>
	/// This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the <see cref="T:System.Xml.Serialization.XmlSchemaProviderAttribute"/> to the class. 
	/// </summary>
	/// <returns>
	/// An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.
	/// </returns>
	public XmlSchema GetSchema()
	{
		return (null);
	}

	/// <summary>
	/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
	/// </summary>
	/// <returns>
	/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
	/// </returns>
	public override string ToString()
	{
		return Text;
	}

	/// <summary>
	/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
	/// </summary>
	/// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
	/// <returns>
	/// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
	/// </returns>
	public override bool Equals(object obj)
	{
		LocalizableText loc = obj as LocalizableText;
		if ((loc != null) &&
			(loc.Text == this.Text) &&
			(loc.TextId == this.TextId) &&
			(loc.Culture == this.Culture) &&
			(loc.FileId.AreEqual(this.FileId)))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Serves as a hash function for a particular type. 
	/// </summary>
	/// <returns>
	/// A hash code for the current <see cref="T:System.Object"/>.
	/// </returns>
	public override int GetHashCode()
	{
		return (this._textId + this._cachedText).GetHashCode();
	}
}

/// <summary>
/// A class used by FileManager to store and retrieve localized Text.
/// </summary>
public class LanguageObject
{
	/// <summary>
	/// Retrieves language localized text.
	/// </summary>
	public readonly string Language;

	/// <summary>
	/// Associative array of xml IDs to language specific text.
	/// </summary>
	public SafeDictionary<string, string> textIdToText;

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="language">The language for which the LanguageObject is localizing text.</param>
	public LanguageObject(string language)
	{
		Language = language;
		textIdToText = new SafeDictionary<string, string>();
	}

	/// <summary>
	/// To be used for data binding.
	/// </summary>
	/// <returns>Descriptive string.</returns>
	public override string ToString()
	{
		return Language;
	}
}

}
