/*
 * Round-trips FileIdentifier and LocalizableText through SaveToXml and the matching factories,
 * both the static methods and the interface implementations. It also serializes an array of texts
 * with XmlSerializer.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Xunit;
using ZENBELIO.PROFINET.GSDML;

namespace ZENBELIO.PROFINET.GSDML.Tests
{
	public class PersistTests
	{
		[Fact]
		public void FileIdentifierRoundTrip()
		{
			FileIdentifier id = new FileIdentifier(Sample.Name, new MemoryStream(Encoding.UTF8.GetBytes(Sample.Text)));
			// Appending a space changes the content under the same name, so identifiers must
			// depend on content as well as on the name.
			FileIdentifier other = new FileIdentifier(Sample.Name, new MemoryStream(Encoding.UTF8.GetBytes(Sample.Text + " ")));

			FileIdentifier copy = FileIdentifierFactory.CreateFileIdentifier(id.SaveToXml());

			Assert.Equal(id, copy);
			Assert.True(copy.AreEqual(id));
			Assert.NotEqual(other, copy);
			Assert.True(((IGEFFileIdentifierFactory)new FileIdentifierFactory()).CreateFileIdentifier(id.SaveToXml()).AreEqual(id));
		}

		[Fact]
		public void LocalizableTextRoundTrip()
		{
			GSDMLObjectTree tree = Sample.LoadTree();
			tree.Culture = "de";
			LocalizableText text = tree.GetLocalizedText("T_M1_Name");

			// The copy must keep text and culture and still differ from another id's text in the
			// same culture.
			LocalizableText copy = LocalizableTextFactory.CreateLocalizableText(text.SaveToXml());

			Assert.Equal(text, copy);
			Assert.Equal("Parametermodul", copy.Text);
			Assert.Equal("de", copy.Culture);
			Assert.NotEqual(tree.GetLocalizedText("T_SM1_Name"), copy);
			Assert.Equal(text, ((IGEFLocalizedTextFactory)new LocalizableTextFactory()).CreateLocalizableText(text.SaveToXml()));

			// Each text, and the file identifier in it, reads only its own elements.
			LocalizableText[] texts = { text, tree.GetLocalizedText("T_SM1_Name") };
			XmlSerializer serializer = new XmlSerializer(typeof(LocalizableText[]));
			StringWriter writer = new StringWriter();
			serializer.Serialize(writer, texts);
			Assert.Equal(texts, (LocalizableText[])serializer.Deserialize(new StringReader(writer.ToString())));
		}
	}
}
