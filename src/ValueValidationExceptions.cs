/*
 * Defines exceptions that report value errors in a GSDML file, each tied to the XPath node where
 * the error lies. Each constructor fills a format string from Resources.ErrorMessages in a static
 * BuildMessage. The method must be static because the base constructor needs the message before
 * the instance exists. Some of the types also keep their inputs in public fields, so callers can
 * read the values without parsing the message.
 */
using System;
using System.Xml.XPath;

namespace ZENBELIO.PROFINET.GSDML
{
	public class DuplicateValuesException : GSDMLXPathValidationException
	{
		/// <summary>
		/// node is the element where the clash is reported. The message names node and data1 and
		/// gives the locations of both data1 and data2, so each occurrence can be found.
		/// </summary>
		public DuplicateValuesException(XPathNavigator node, XPathNavigator data1, XPathNavigator data2) :
				base(node, BuildMessage(node, data1, data2))
		{
		}
		private static string BuildMessage(XPathNavigator node, XPathNavigator data1, XPathNavigator data2)
		{
			return String.Format(Resources.ErrorMessages.InvalidValueItemException,
				node.Name, data1.Name,
				GSDMLValidationException.GetLocation(data1), GSDMLValidationException.GetLocation(data2));
		}
	}
	public class NoAllowedValuesException : GSDMLXPathValidationException
	{
		public string allowedValues;
		public string valueItemTargetValues;
		public string dataRangeValues;

		/// <summary>
		/// The three strings go into the message as passed and are then copied into the public
		/// fields.
		/// </summary>
		public NoAllowedValuesException(XPathNavigator node, string allowedValues, string valueItemTargetValues, string dataRangeValues) :
				base(node, BuildMessage(allowedValues, valueItemTargetValues, dataRangeValues))
		{
			this.allowedValues = allowedValues;
			this.valueItemTargetValues = valueItemTargetValues;
			this.dataRangeValues = dataRangeValues;
		}
		private static string BuildMessage(string allowedValues, string valueItemTargetValues, string dataRangeValues)
		{
			return String.Format(Resources.ErrorMessages.NoAllowedValues,
				allowedValues, valueItemTargetValues, dataRangeValues);
		}
	}
	public class InvalidDefaultValueException : GSDMLXPathValidationException
	{
		public string defaultValue;

		/// <summary>
		/// innerException is handed to the base, so the cause of the refusal stays reachable.
		/// </summary>
		public InvalidDefaultValueException(XPathNavigator node, string defaultValue, Exception innerException) :
				base(node, BuildMessage(defaultValue), innerException)
		{
			this.defaultValue = defaultValue;
		}

		private static string BuildMessage(string defaultValue)
		{
			return String.Format(Resources.ErrorMessages.InvalidDefaultValue, defaultValue);
		}
	}
	public class DuplicateUserStructureIdentifierException : GSDMLXPathValidationException
	{
		public string userStructureIdentifier;
		public string api;

		/// <summary>
		/// The error is reported at userStructure1, and the message points to userStructure2's
		/// location. The identifier and API are both read from the first structure with an empty
		/// namespace URI, so a missing attribute yields an empty string.
		/// </summary>
		public DuplicateUserStructureIdentifierException(XPathNavigator userStructure1, XPathNavigator userStructure2) :
				base(userStructure1, BuildMessage(userStructure1, userStructure2))
		{
			userStructureIdentifier = userStructure1.GetAttribute("UserStructureIdentifier", "");
			api = userStructure1.GetAttribute("API", "");
		}

		protected static string BuildMessage(XPathNavigator userStructure1, XPathNavigator userStructure2)
		{
			string userStructureIdentifier = userStructure1.GetAttribute("UserStructureIdentifier", "");
			string api = userStructure1.GetAttribute("API", "");

			return String.Format(Resources.ErrorMessages.DuplicateUserStructureIdentifier,
				userStructureIdentifier, api,
				GSDMLValidationException.GetLocation(userStructure2));
		}
	}
}
