namespace ZENBELIO.PROFINET.GSDML
{
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

/// <summary>
/// Identifies a file by its name, size and checksum.
/// </summary>
[ComVisible(true)]
public interface IGEFFileIdentifier
{
	/// <summary>
	/// Gets a value indicating whether the passed object identifies the same file.
	/// </summary>
	/// <param name="obj">The object to compare with.</param>
	/// <returns><c>true</c> if both identify the same file; otherwise <c>false</c>.</returns>
	bool AreEqual(object obj);
}

/// <summary>
/// Creates file identifiers from XML.
/// </summary>
[ComVisible(true)]
public interface IGEFFileIdentifierFactory
{
	/// <summary>
	/// Creates a file identifier from XML.
	/// </summary>
	/// <param name="xml">Xml to create the identifier from.</param>
	/// <returns>The file identifier.</returns>
	IGEFFileIdentifier CreateFileIdentifier(string xml);
}

/// <summary>
/// A factory for creating FileIdentifiers.
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
[Guid("5F6D5A82-C119-4b5b-9B5F-1B3FD9FEC37C")]
[ComDefaultInterface(typeof(IGEFFileIdentifierFactory))]
public class FileIdentifierFactory : IGEFFileIdentifierFactory
{
	/// <summary>
	/// Creates a file identifier from XML.  Intended to allow interoperability with COM.
	/// </summary>
	/// <param name="xml">Xml to create the identifier from.</param>
	/// <returns>A FileIdentifier object.</returns>
	public static FileIdentifier CreateFileIdentifier(string xml)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(FileIdentifier));
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.ConformanceLevel = ConformanceLevel.Fragment;
		using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
		{
			return (FileIdentifier)serializer.Deserialize(reader);
		}
	}
	/// <summary>
	/// Creates an IGEFFileIdentifier from xml data.
	/// </summary>
	/// <param name="xml">Source XML.</param>
	/// <returns>A new FileIdentifier object.</returns>
	IGEFFileIdentifier IGEFFileIdentifierFactory.CreateFileIdentifier(string xml)
	{
		return CreateFileIdentifier(xml);
	}
}

/// <summary>
/// A class that identifies a file.
/// </summary>
[Serializable]
[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
[Guid("A9375009-6FD0-4a48-8FE3-CC496368521A")]
[ComDefaultInterface(typeof(IGEFFileIdentifier))]
public class FileIdentifier :
	IGEFFileIdentifier,
	IXmlSerializable,
	IEquatable<FileIdentifier>
{
	private string filename;
	private byte[] checksum;
	private long filesize;

	/// <summary>
	/// Initializes a new instance of the <see cref="FileIdentifier"/> class.
	/// </summary>
	/// <param name="filename">The filename.</param>
	/// <param name="stream">The stream.</param>
	public FileIdentifier(string filename, Stream stream)
	{
		this.filename = filename;
		this.filesize = stream.Length;
		this.checksum = GenerateFileChecksum(stream);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FileIdentifier"/> class.
	/// </summary>
	internal FileIdentifier()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FileIdentifier"/> class.
	/// </summary>
	/// <param name="filename">The filename.</param>
	internal FileIdentifier(string filename)
	{
		this.filename = filename;
		this.checksum = new byte[1];
		this.filesize = 0;
	}

	FileIdentifier(FileIdentifier toCopy)
	{
		this.filename = toCopy.filename;
		this.filesize = toCopy.filesize;
		this.checksum = toCopy.checksum;
	}

	/// <summary>
	/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
	/// </summary>
	/// <returns>
	/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
	/// </returns>
	public override string ToString()
	{
		return this.Filename;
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
		FileIdentifier id2 = obj as FileIdentifier;
		if (object.ReferenceEquals(obj, null))
		{
			return false;
		}
		return this.Equals(id2);
	}

	/// <summary>
	/// Serves as a hash function for a particular type. 
	/// </summary>
	/// <returns>
	/// A hash code for the current <see cref="T:System.Object"/>.
	/// </returns>
	public override int GetHashCode()
	{
		int retVal = this.filename.GetHashCode();
		return retVal;
	}

	private bool IsChecksumEqual(byte[] checksum)
	{
		bool equal = true;
		if (checksum.Length == this.checksum.Length)
		{
			for (int i = 0; i < checksum.Length; i++)
			{
				if (this.checksum[i] != checksum[i])
				{
					equal = false;
					break;
				}
			}
		}
		else
		{
			equal = false;
		}
		return equal;
	}

	private static byte[] GenerateFileChecksum(Stream stream)
	{
		using (SHA1 sha = new SHA1CryptoServiceProvider())
		{
			return sha.ComputeHash(stream);
		}
	}

	/// <summary>
	/// This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the <see cref="T:System.Xml.Serialization.XmlSchemaProviderAttribute"/> to the class. 
	/// </summary>
	/// <returns>
	/// An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.
	/// </returns>
	public System.Xml.Schema.XmlSchema GetSchema()
	{
		return null;
	}

	/// <summary>
	/// Generates an object from its XML representation.
	/// </summary>
	/// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized. </param>
	public void ReadXml(System.Xml.XmlReader reader)
	{
		reader.ReadStartElement();
		this.filename = reader.ReadElementString("Filename");
		reader.ReadStartElement("Filesize");
		this.filesize = (long)reader.ReadContentAs(typeof(long), null);
		reader.ReadEndElement();
		reader.ReadStartElement("Checksum");
		this.checksum = (byte[])reader.ReadContentAs(typeof(byte[]), null);
		reader.ReadEndElement();
		reader.ReadEndElement();
	}

	/// <summary>
	/// Converts an object into its XML representation.
	/// </summary>
	/// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
	public void WriteXml(System.Xml.XmlWriter writer)
	{
		writer.WriteElementString("Filename", this.Filename);
		writer.WriteStartElement("Filesize");
		writer.WriteValue(this.filesize);
		writer.WriteEndElement();
		writer.WriteStartElement("Checksum");
		writer.WriteValue(this.checksum);
		writer.WriteEndElement();
	}

	/// <summary>
	/// Gets the filename.
	/// </summary>
	/// <value>The filename.</value>
	public string Filename
	{
		get { return this.filename; }
	}

	/// <summary>
	/// Gets the file size.
	/// </summary>
	/// <value>The file size.</value>
	public long FileSize
	{
		get { return this.filesize; }
	}

	/// <summary>
	/// Determines whether the specified object is equal to another FileIdentifier.
	/// </summary>
	/// <param name="obj">The object to compare against.</param>
	/// <returns><c>true</c> if the passed object is equal to this one; otherwise <c>false</c>.</returns>
	public bool AreEqual(object obj)
	{
		return this.Equals(obj as FileIdentifier);
	}

	/// <summary>
	/// Saves to XML.
	/// </summary>
	/// <returns>XML in the form of an XML fragment.</returns>
	public string SaveToXml()
	{
		return IPersistXmlHelpers.SaveToXml("FileIdentifier", this);
	}

	/// <summary>
	/// Determines whether the specified FileIdentifier is equal to this one.
	/// </summary>
	/// <param name="other">The FileIdentifier to compare against.</param>
	/// <returns><c>true</c> if the filename, file size and checksum are equal; otherwise <c>false</c>.</returns>
	public bool Equals(FileIdentifier other)
	{
		//If a null object then they are not equal.
		if (object.ReferenceEquals(other, null))
		{
			return false;
		}
		return ((other.filesize == this.filesize) && (this.IsChecksumEqual(other.checksum)) && (other.filename == this.filename));
	}
}

}
