using System.Xml;
using System.Xml.XPath;

namespace ZENBELIO.PROFINET.GSDML
{
	/// <summary>
	/// The GSDML namespace prefix and the namespace manager that resolves it.
	/// </summary>
	public interface IGEFGSDMLNamespace
	{
		/// <summary>
		/// Gets the namespace prefix, followed by a colon, for XPath expressions.
		/// </summary>
		string GSDMLNS { get; }

		/// <summary>
		/// Gets the namespace manager that resolves the prefix.
		/// </summary>
		XmlNamespaceManager Manager { get; }
	}

	public class GSDMLXPathDocument : IGEFGSDMLNamespace
	{
		private readonly string gsdmlNS = "gsdml";
		protected XPathNavigator nav;
		protected XPathDocument docNav;
		protected XmlNamespaceManager manager;

		public string GSDMLNS { get { return gsdmlNS + ":"; } }
		public XPathNavigator Navigator { get { return nav; } }
		public XmlNamespaceManager Manager { get { return manager; } }

		protected GSDMLXPathDocument()
		{
		}

		protected void Initialize(XmlReader reader)
		{
			docNav = new XPathDocument(reader);
			nav = docNav.CreateNavigator();

			manager = new XmlNamespaceManager(nav.NameTable);
			manager.AddNamespace(gsdmlNS, "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
		}
	}
}
