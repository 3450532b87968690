/*
 * Checks the static helpers of GSDMLHelpers and XPathHelpers. They pull the version, vendor,
 * device family and timestamp out of a GSDML file name, build and read language file names, and
 * parse hex ids and data type names. XPathHelpers tells whether an XPath node belongs to an
 * external text list. Each fact works on literal strings or on the sample file's raw text, so no
 * object tree is loaded.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Xunit;
using ZENBELIO.PROFINET.GSDML;
using ZENBELIO.PROFINET.GSDML.Schema;
using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML.Tests
{
	public class HelperTests
	{
		/// <summary>
		/// The timestamp in this name has a time-of-day part after the date part, while Sample.Name
		/// has only a date part, so both name forms are exercised.
		/// </summary>
		const string Timed = "GSDML-V2.1-Zenbelio-Flow-Meter-20261218-103000.xml";

		[Fact]
		public void FileNamePartsComeOutOfTheName()
		{
			Assert.True(GSDMLHelpers.IsFilenameValid(Timed));
			Assert.Equal(GSDMLVersion.V2_1, GSDMLHelpers.GetVersionFromName(Timed));
			Assert.Equal(GSDMLVersion.V2_2, GSDMLHelpers.GetVersionFromName(Sample.Name));
			Assert.Equal("Zenbelio", GSDMLHelpers.GetVendorFromName(Timed));
			Assert.Equal("Flow-Meter", GSDMLHelpers.GetDeviceFamilyFromName(Timed));
			// The time part sets hours, minutes and seconds; a name with only a date part yields
			// midnight, as the next assertion shows.
			Assert.Equal(new DateTime(2026, 12, 18, 10, 30, 0), GSDMLHelpers.GetDateTimeFromName(Timed));
			Assert.Equal(new DateTime(2026, 12, 18), GSDMLHelpers.GetDateTimeFromName(Sample.Name));
			// The string form joins the date and time parts without the hyphen between them.
			Assert.Equal("20261218103000", GSDMLHelpers.GetDateTimeStringFromName(Timed));

			string languageFile = GSDMLHelpers.CreateLanguageFilename(Sample.Name, "de");
			// The language file name keeps the base name and inserts "-Text-" and the culture
			// before the extension.
			Assert.Equal("GSDML-V2.2-Zenbelio-Sample-20261218-Text-de.xml", languageFile);
			Assert.Equal("de", GSDMLHelpers.GetCultureFromLanguageFilename(languageFile));
		}

		[Fact]
		public void BadNamesThrowTheirOwnExceptions()
		{
			Assert.False(GSDMLHelpers.IsFilenameValid("foo.xml"));
			// Month 13 and day 99 make the name invalid although its shape is right, and
			// GetDateTimeFromName reports this with its own exception rather than the general
			// filename one.
			Assert.False(GSDMLHelpers.IsFilenameValid("GSDML-V2.2-Zenbelio-Sample-20261399.xml"));
			Assert.Throws<GSDMLHelpers.InvalidDateInFilenameException>(() => GSDMLHelpers.GetDateTimeFromName("GSDML-V2.2-Zenbelio-Sample-20261399.xml"));
			// A well-formed name whose version is not in GSDMLVersion gets
			// UnsupportedGSDMLVersionException.
			Assert.Throws<GSDMLHelpers.UnsupportedGSDMLVersionException>(() => GSDMLHelpers.GetVersionFromName("GSDML-V3.0-Zenbelio-Sample-20261218.xml"));
			// Every name-reading helper, given a name without the GSDML pattern, throws
			// InvalidGSDMLFilenameException and carries the rejected name in Filename.
			foreach (Func<string, object> member in new Func<string, object>[] {
				n => GSDMLHelpers.GetVersionFromName(n), n => GSDMLHelpers.GetVendorFromName(n),
				n => GSDMLHelpers.GetDeviceFamilyFromName(n), n => GSDMLHelpers.GetDateTimeFromName(n),
				n => GSDMLHelpers.GetDateTimeStringFromName(n), n => GSDMLHelpers.CreateLanguageFilename(n, "de") })
			{
				Assert.Equal("foo.xml", Assert.Throws<GSDMLHelpers.InvalidGSDMLFilenameException>(() => member("foo.xml")).Filename);
			}
			// A plain GSDML name has no Text-culture part, so GetCultureFromLanguageFilename
			// refuses it with a plain ApplicationException.
			Assert.Throws<ApplicationException>(() => GSDMLHelpers.GetCultureFromLanguageFilename(Sample.Name));
		}

		[Fact]
		public void IdsAndDataTypesAreParsed()
		{
			// Vendor and device ids parse as hexadecimal with or without the 0x prefix, and five
			// hex digits throw. Ident numbers take eight digits and come back unsigned.
			Assert.Equal(0x1234, GSDMLHelpers.GetVendorIdFromString("0x1234"));
			Assert.Equal(0x00A1, GSDMLHelpers.GetDeviceIdFromString("00A1"));
			Assert.Throws<ArgumentException>(() => GSDMLHelpers.GetVendorIdFromString("0x12345"));
			Assert.Equal(16u, GSDMLHelpers.GetIdentNumberFromString("0x00000010"));

			Assert.Equal(DataTypeEnumT.Unsigned16, GSDMLHelpers.ParseDataType("Unsigned16"));
			// Names with spaces map to enum members whose names drop the spaces, and an unknown
			// name throws ArgumentException.
			Assert.Equal(DataTypeEnumT.TimeDifferencewithoutdateindication, GSDMLHelpers.ParseDataType("TimeDifference without date indication"));
			Assert.Throws<ArgumentException>(() => GSDMLHelpers.ParseDataType("Integer128"));
		}

		[Fact]
		public void ExternalTextListTest()
		{
			// The prefix g must be registered on the document's name table for the queries below
			// to match elements in the GSDML namespace.
			XPathNavigator root = new XPathDocument(new StringReader(Sample.Text)).CreateNavigator();
			XmlNamespaceManager manager = new XmlNamespaceManager(root.NameTable);
			manager.AddNamespace("g", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

			// Attributes of Text entries under PrimaryLanguage or Language belong to the external
			// text list. An attribute of a module item does not, and neither does a Text element
			// itself.
			Assert.True(XPathHelpers.IsInExternalTextList(root.SelectSingleNode("//g:PrimaryLanguage/g:Text/@Value", manager)));
			Assert.True(XPathHelpers.IsInExternalTextList(root.SelectSingleNode("//g:Language/g:Text/@TextId", manager)));
			Assert.False(XPathHelpers.IsInExternalTextList(root.SelectSingleNode("//g:ModuleItem/@ID", manager)));
			Assert.False(XPathHelpers.IsInExternalTextList(root.SelectSingleNode("//g:PrimaryLanguage/g:Text", manager)));
		}
	}
}
