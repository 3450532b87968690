/*
 * Deserializes a GSDML device description from a string or stream into an ISO15745Profile object
 * graph and indexes its application-process lists by ID for quick lookup. Load resets all state,
 * deserializes, builds the ID tables in LoadLists, then picks the text table matching Culture in
 * LoadLanguage, so the lookups give results only after a successful Load. Text lookups try the
 * current language first and fall back to the primary-language table. Setting Culture after a load
 * rebuilds the current-language table, so later lookups follow the new language.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;

using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
	public class GSDMLObjectTree
	{
		private ISO15745Profile topNode;
		private FileIdentifier file;
		/// <summary>
		/// Text table for Culture, null when no ExternalTextList language has a lang equal to
		/// Culture; primaryLanguage is then the only source of texts.
		/// </summary>
		private LanguageObject currentLanguage;
		private LanguageObject primaryLanguage;

		/// <summary>
		/// Each table maps an element ID to its item and stays null when the document lacks that
		/// list.
		/// </summary>
		private SafeDictionary<string, ValueItemT> valueIdToValueItem;
		private SafeDictionary<string, string> categoryIdToTextId;
		private SafeDictionary<string, DeviceAccessPointItemT> dAPIdToDAPItem;
		private SafeDictionary<string, ModuleItemT> moduleIdToModuleItem;
		private SafeDictionary<string, SubmoduleItemT> submoduleIdToSubmoduleItem;
		private SafeDictionary<string, GraphicItemT> graphicIdToGraphicItem;

		/// <summary>
		/// Two-letter ISO language code, for example "de", compared exactly with each language's
		/// lang attribute.
		/// </summary>
		string culture;

		public ISO15745Profile TopNode
		{
			get { return topNode; }
		}

		public IGEFFileIdentifier File
		{
			get { return file; }
		}

		public string Culture
		{
			get { return culture; }
			set
			{
				culture = value;
				// Before any Load there is no document to read texts from, so the value is only
				// stored and applied by the next Load.
				if (TopNode != null)
					LoadLanguage(culture);
			}
		}

		public GSDMLObjectTree()
		{
			// Use the default UI culture as the culture
			culture = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
			Reset();
		}

		private void Reset()
		{
			topNode = null;
			file = null;
			ClearLists();
			currentLanguage = null;
		}

		/// <summary>
		/// Loads the specified XML text into the ZENBELIO.PROFINET.GSDML.V2_2.ISO15745Profile
		/// </summary>
		/// <param name="file">The FileIdentifier containing the URI and SubPath of this file in the File Set
		/// This is important because a GSDML file can reference external files</param>
		/// <param name="fileData">XML Text to deserialize into an object</param>
		public void Load(FileIdentifier file, string fileData)
		{
			Load(file, new StringReader(fileData));
		}

		public void Load(FileIdentifier file, Stream fileData)
		{
			Load(file, new StreamReader(fileData));
		}

		private void Load(FileIdentifier file, TextReader fileData)
		{
			// Clearing first drops every table from an earlier document; if this one fails to
			// deserialize, topNode stays null while file already holds the new identifier.
			Reset();

			this.file = file;

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.ValidationType = ValidationType.Schema;
			settings.IgnoreWhitespace = true;
			settings.IgnoreComments = true;

			XmlReader reader = XmlReader.Create(fileData, settings);
			XmlSerializer ser = new XmlSerializer(typeof(ISO15745Profile));

			try
			{
				topNode = (ISO15745Profile)ser.Deserialize(reader);
				// LoadLists must run before LoadLanguage and before any text lookup because it
				// builds primaryLanguage, the fallback used by GetLocalizedText.
				LoadLists();
				LoadLanguage(culture);
			}
			catch (Exception ex)
			{
				// Any failure from reading, deserializing or indexing surfaces as one exception
				// with the cause kept as InnerException.
				throw new Exception("Internal exception in Load", ex);
			}
		}

		private bool LoadLanguage(string culture)
		{
			ApplicationProcessT applicationProcess = topNode.ProfileBody.ApplicationProcess;

			currentLanguage = null;

			// Tries each language entry in order and stops at the first lang equal to culture;
			// "de" matches lang "de" but not "de-DE". With no match, currentLanguage stays null
			// and every text comes from the primary language.
			if (applicationProcess.ExternalTextList.Language != null)
				foreach (ExternalTextListTLanguage lang in applicationProcess.ExternalTextList.Language)
					if (lang.lang == culture)
					{
						currentLanguage =  new LanguageObject(lang.lang);
						foreach (ExternalTextT text in lang.Text)
							currentLanguage.textIdToText.Add(text.TextId, text.Value);
						return true;
					}
			return false;
		}

		private void LoadLists()
		{
			ApplicationProcessT applicationProcess = topNode.ProfileBody.ApplicationProcess;

			// The primary table is labeled "en" whatever the document's own primary language is.
			primaryLanguage = new LanguageObject("en");
			foreach (ExternalTextT text in applicationProcess.ExternalTextList.PrimaryLanguage)
				primaryLanguage.textIdToText.Add(text.TextId, text.Value);

			if (applicationProcess.ValueList != null)
			{
				// Sized to the list length up front, since each item adds one entry.
				valueIdToValueItem = new SafeDictionary<string, ValueItemT>(applicationProcess.ValueList.Length);
				foreach (ValueItemT item in applicationProcess.ValueList)
					valueIdToValueItem.Add(item.ID, item);
			}
			if (applicationProcess.GraphicsList != null)
			{
				graphicIdToGraphicItem = new SafeDictionary<string, GraphicItemT>(applicationProcess.GraphicsList.Length);
				foreach (GraphicItemT item in applicationProcess.GraphicsList)
					graphicIdToGraphicItem.Add(item.ID, item);
			}
			if (applicationProcess.CategoryList != null)
			{
				categoryIdToTextId = new SafeDictionary<string, string>(applicationProcess.CategoryList.Length);
				foreach (CategoryListTCategoryItem item in applicationProcess.CategoryList)
					categoryIdToTextId.Add(item.ID, item.TextId);
			}
			if (applicationProcess.DeviceAccessPointList != null)
			{
				dAPIdToDAPItem = new SafeDictionary<string, DeviceAccessPointItemT>(applicationProcess.DeviceAccessPointList.Length);
				foreach (DeviceAccessPointItemT item in applicationProcess.DeviceAccessPointList)
					dAPIdToDAPItem.Add(item.ID, item);
			}

			if (applicationProcess.ModuleList != null)
			{
				moduleIdToModuleItem = new SafeDictionary<string, ModuleItemT>(applicationProcess.ModuleList.Length);
				foreach (ModuleItemT item in applicationProcess.ModuleList)
					moduleIdToModuleItem.Add(item.ID, item);
			}
			if (applicationProcess.SubmoduleList != null)
			{
				submoduleIdToSubmoduleItem = new SafeDictionary<string, SubmoduleItemT>(applicationProcess.SubmoduleList.Length);
				foreach (SubmoduleItemT item in applicationProcess.SubmoduleList)
					submoduleIdToSubmoduleItem.Add(item.ID, item);
			}
		}

		private void ClearLists()
		{
			primaryLanguage = null;
			valueIdToValueItem = null;
			categoryIdToTextId = null;
			dAPIdToDAPItem = null;
			moduleIdToModuleItem = null;
			submoduleIdToSubmoduleItem = null;
			graphicIdToGraphicItem = null;
		}

		public LocalizableText GetLocalizedText(string textId)
		{
			// Falls back when there is no current language or it lacks this ID, so a text missing
			// from a translation still resolves, reported with culture "en" instead of Culture.
			if (currentLanguage != null && currentLanguage.textIdToText.ContainsKey(textId))
			{
				string text = currentLanguage.textIdToText[textId];
				return new LocalizableText(textId, file, Culture, text);
			}
			else
			{
				string text = primaryLanguage.textIdToText[textId];
				return new LocalizableText(textId, file, "en", text);
			}
		}

		public LocalizableText GetLocalizedText(LocalizableTextParameterT textParam)
		{
			return GetLocalizedText(textParam.TextId);
		}

		public ValueItemT GetValueItem(string id)
		{
			return valueIdToValueItem[id];
		}

		public string GetCategoryId(string id)
		{
			return categoryIdToTextId[id];
		}

		public LocalizableText GetCategory(string id)
		{
			// Two-step lookup: category ID to text ID, then text ID through the same
			// current-then-primary language fallback.
			string textId = categoryIdToTextId[id];
			return GetLocalizedText(textId);
		}

		public DeviceAccessPointItemT GetDAP(string id)
		{
			return dAPIdToDAPItem[id];
		}

		public ModuleItemT GetModule(string id)
		{
			return moduleIdToModuleItem[id];
		}

		public SubmoduleItemT GetSubmodule(string id)
		{
			return submoduleIdToSubmoduleItem[id];
		}

		public GraphicItemT GetGraphic(string id)
		{
			// When the document has no GraphicsList the table was never built, so this returns
			// null instead of indexing a null table.
			if (graphicIdToGraphicItem == null)
				return null;
			return graphicIdToGraphicItem[id];
		}
	}
}
