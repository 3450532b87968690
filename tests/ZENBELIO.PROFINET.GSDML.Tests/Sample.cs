using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZENBELIO.PROFINET.GSDML;
using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML.Tests
{
	/// <summary>
	/// The sample GSDML file of example/, and copies of it with one change.
	/// </summary>
	static class Sample
	{
		public const string Name = "GSDML-V2.2-Zenbelio-Sample-20261218.xml";

		public static string Text
		{
			get { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, Name)); }
		}

		/// <summary>
		/// The sample's text with one occurrence of oldText replaced.
		/// </summary>
		public static string With(string oldText, string newText)
		{
			string text = Text;
			int index = text.IndexOf(oldText, StringComparison.Ordinal);
			Assert.True(index >= 0, oldText + " is not in the sample");
			return text.Substring(0, index) + newText + text.Substring(index + oldText.Length);
		}

		public static GSDMLObjectTree LoadTree()
		{
			return LoadTree(Text);
		}

		public static GSDMLObjectTree LoadTree(string text)
		{
			GSDMLObjectTree tree = new GSDMLObjectTree();
			tree.Load(new FileIdentifier(Name, new MemoryStream(Encoding.UTF8.GetBytes(text))), text);
			return tree;
		}

		/// <summary>
		/// The first parameter record of the submodule SM1, which has a Ref of every data type.
		/// </summary>
		public static ParameterRecordDataT Record(GSDMLObjectTree tree)
		{
			return tree.GetSubmodule("SM1").RecordDataList.ParameterRecordDataItem[0];
		}

		public static ParameterRecordDataTRef Ref(GSDMLObjectTree tree, DataTypeEnumT type)
		{
			return Record(tree).Ref.First(r => r.DataType == type);
		}
	}
}
