namespace ZENBELIO.PROFINET.GSDML.Schema
{
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;

/// <summary>
/// Provides the schema and the HTML view's stylesheet that are embedded in the library. All
/// versions share the GSDML namespace, so one schema and one stylesheet serve every version.
/// </summary>
public static class SchemaProvider
{
	/// <summary>
	/// Gets the compiled schema set for a GSDML version.
	/// </summary>
	/// <param name="version">The version of the GSDML file.</param>
	/// <returns>The schema set.</returns>
	public static XmlSchemaSet GetSchemaSet(GSDMLVersion version)
	{
		XmlSchemaSet schemaSet = new XmlSchemaSet();
		foreach (string name in new string[] { "xml.xsd", "GSDML.xsd" })
		{
			using (XmlReader reader = XmlReader.Create(OpenResource(name)))
			{
				schemaSet.Add(null, reader);
			}
		}
		schemaSet.Compile();
		return schemaSet;
	}

	/// <summary>
	/// Gets the stylesheet that turns a GSDML file into an HTML view.
	/// </summary>
	/// <param name="version">The version of the GSDML file.</param>
	/// <returns>The compiled stylesheet.</returns>
	public static XslCompiledTransform GetXslStyleSheet(GSDMLVersion version)
	{
		XslCompiledTransform transform = new XslCompiledTransform();
		using (XmlReader reader = XmlReader.Create(OpenResource("GSDML.xsl")))
		{
			transform.Load(reader);
		}
		return transform;
	}

	private static Stream OpenResource(string name)
	{
		return typeof(SchemaProvider).Assembly.GetManifestResourceStream("ZENBELIO.PROFINET.GSDML.Schema." + name);
	}
}

}
