/*
 * Loads the sample file into a GSDMLObjectTree and looks up items, categories, value items and
 * localized texts by id. The Culture property picks the language of the texts, and unknown ids
 * fail with KeyNotFoundException.
 */
using System.Collections.Generic;
using Xunit;
using ZENBELIO.PROFINET.GSDML;
using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML.Tests
{
	public class ObjectTreeTests
	{
		[Fact]
		public void ItemsAndTextsComeBackById()
		{
			GSDMLObjectTree tree = Sample.LoadTree();
			tree.Culture = "en";

			Assert.Equal("DAP1", tree.GetDAP("DAP1").ID);
			Assert.Equal("M1", tree.GetModule("M1").ID);
			Assert.Equal("SM2", tree.GetSubmodule("SM2").ID);
			Assert.Equal("G1", tree.GetGraphic("G1").ID);
			// A category id resolves first to its text id and then, through GetCategory, to the
			// text in the current culture.
			Assert.Equal("T_Category", tree.GetCategoryId("C1"));
			Assert.Equal("Sample devices", tree.GetCategory("C1").Text);
			ValueItemT valueItem = tree.GetValueItem("VI1");
			Assert.Equal(3, valueItem.Assignments.Length);
			Assert.Equal("Selects the operating mode", tree.GetLocalizedText(valueItem.Help).Text);

			// A localized text carries the culture actually used and a FileId naming the file it
			// came from.
			LocalizableText text = tree.GetLocalizedText("T_M1_Name");
			Assert.Equal("Parameter module", text.Text);
			Assert.Equal("en", text.Culture);
			Assert.Equal(Sample.Name, ((FileIdentifier)text.FileId).Filename);
		}

		[Fact]
		public void CultureSelectsTheLanguageWhereTheFileHasIt()
		{
			GSDMLObjectTree tree = Sample.LoadTree();
			tree.Culture = "de";

			LocalizableText text = tree.GetLocalizedText("T_M1_Name");
			Assert.Equal("Parametermodul", text.Text);
			Assert.Equal("de", text.Culture);
			Assert.Equal("Beispielgeräte", tree.GetCategory("C1").Text);
			// A text that the language lacks comes in the primary language.
			Assert.Equal("Parameters", tree.GetLocalizedText("T_Record1").Text);
		}

		[Fact]
		public void UnknownIdThrowsKeyNotFoundWithTheLibrarysMessage()
		{
			GSDMLObjectTree tree = Sample.LoadTree();

			// The message is the framework's default one, with no id added to it.
			Assert.Equal("The key could not be found.", Assert.Throws<KeyNotFoundException>(() => tree.GetModule("M9")).Message);
			Assert.Throws<KeyNotFoundException>(() => tree.GetLocalizedText("T_Unknown"));
		}
	}
}
