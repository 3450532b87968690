/*
 * Renders the sample file to HTML through GSDMLHelpers.GenerateHTMLView and checks that the
 * device, its modules and submodules, and their texts appear. This is checked in the default
 * language and in German.
 */
using System.IO;
using Xunit;
using ZENBELIO.PROFINET.GSDML;
using ZENBELIO.PROFINET.GSDML.Schema;

namespace ZENBELIO.PROFINET.GSDML.Tests
{
	public class HtmlViewTests
	{
		/// <summary>
		/// With no argument the overload without a language is called; otherwise only the first
		/// given language is passed on.
		/// </summary>
		static string View(params string[] language)
		{
			StringWriter html = new StringWriter();
			if (language.Length == 0)
				GSDMLHelpers.GenerateHTMLView(new StringReader(Sample.Text), html, GSDMLVersion.V2_2);
			else
				GSDMLHelpers.GenerateHTMLView(new StringReader(Sample.Text), html, GSDMLVersion.V2_2, language[0]);
			return html.ToString();
		}

		[Fact]
		public void NamesTheDeviceItsItemsAndTheirTexts()
		{
			string html = View();

			Assert.Contains("<html>", html);
			Assert.Contains("Zenbelio", html);
			Assert.Contains("Zenbelio sample I/O device", html);
			// Both the ids and the names and info texts they resolve to must appear somewhere in
			// the page.
			foreach (string part in new string[] { "DAP1", "Sample head station", "Head station with one interface",
				"M1", "Parameter module", "DAP1_VSM", "SM1", "Parameter submodule", "SM2", "Submodule without parameters" })
			{
				Assert.Contains(part, html);
			}
		}

		[Fact]
		public void TextsComeInTheLanguageAskedFor()
		{
			string html = View("de");

			Assert.Contains("Beispiel-Kopfstation", html);
			Assert.Contains("Parametermodul", html);
			Assert.DoesNotContain("Parameter module", html);
			// The German texts lack the info texts, which come in the primary language.
			Assert.Contains("Head station with one interface", html);
		}
	}
}
