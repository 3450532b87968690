using System.Xml;
using System.Xml.XPath;

namespace ZENBELIO.PROFINET.GSDML
{
	public class GSDMLXPathDocument : IGEFGSDMLNamespace
	{
		private readonly string gsdmlNS = "gdsml";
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
