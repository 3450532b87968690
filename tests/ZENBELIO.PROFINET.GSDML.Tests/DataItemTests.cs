/*
 * Checks DataItem, NumericItem and ConstDataItem against a GSDML tree loaded by Sample. The tests
 * cover default values for every data type, a round trip of values encoded into a record's bytes
 * and read back, and help texts and allowed values drawn from a value item in two languages. They
 * also cover range, format and length refusals with their messages, and number parsing that does
 * not depend on the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;
using ZENBELIO.PROFINET.GSDML;
using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML.Tests
{
	public class DataItemTests
	{
		// A value other than the default for each Ref of the sample's first record; the Bit keeps
		// its 1 so that the BitArea beside it in byte 0 must leave it standing.
		static readonly Dictionary<DataTypeEnumT, string> Changed = new Dictionary<DataTypeEnumT, string>
		{
			{ DataTypeEnumT.Bit, "1" },
			{ DataTypeEnumT.BitArea, "2" },
			{ DataTypeEnumT.Integer8, "-100" },
			{ DataTypeEnumT.Unsigned8, "2" },
			{ DataTypeEnumT.Integer16, "12345" },
			{ DataTypeEnumT.Unsigned16, "2000" },
			{ DataTypeEnumT.Integer32, "-123456" },
			{ DataTypeEnumT.Unsigned32, "4000000000" },
			{ DataTypeEnumT.Integer64, "-9000000000000" },
			{ DataTypeEnumT.Unsigned64, "18000000000000000000" },
			{ DataTypeEnumT.Float32, "9.75" },
			{ DataTypeEnumT.Float64, "3.125" },
			{ DataTypeEnumT.Date, "1999-01-02T03:04:05.006Z" },
			{ DataTypeEnumT.TimeOfDaywithdateindication, "2030-01-01T23:59:59.999Z" },
			{ DataTypeEnumT.TimeOfDaywithoutdateindication, "23:00:01.25Z" },
			{ DataTypeEnumT.TimeDifferencewithdateindication, "400.01:02:03.5000000" },
			{ DataTypeEnumT.TimeDifferencewithoutdateindication, "12:00:00" },
			{ DataTypeEnumT.NetworkTime, "2100-01-01T00:00:00.75Z" },
			{ DataTypeEnumT.NetworkTimeDifference, "1999-12-31T00:00:00.5Z" },
			{ DataTypeEnumT.VisibleString, "abc" },
			{ DataTypeEnumT.OctetString, "0xFF,0x00" },
		};

		[Fact]
		public void EveryDataTypeGetsItsDefaultValue()
		{
			GSDMLObjectTree tree = Sample.LoadTree();
			ParameterRecordDataTRef[] refs = Sample.Record(tree).Ref;

			// DataTypeEnumT has 21 members, so 21 distinct types means the first record holds a
			// Ref of every type, matching the 21 keys of Changed.
			Assert.Equal(21, refs.Select(r => r.DataType).Distinct().Count());
			foreach (ParameterRecordDataTRef valueRef in refs)
			{
				DataItem item = DataItem.Create(tree, valueRef);
				Assert.Equal(valueRef.DataType, item.DataType);
				// A new item starts at the Ref's DefaultValue, and ValueAsString must give that
				// string back unchanged.
				Assert.Equal(valueRef.DefaultValue, item.ValueAsString);
				Assert.True(item.IsDefaultValue);
			}
		}

		[Fact]
		public void ValuesEncodedIntoTheRecordAreReadBack()
		{
			GSDMLObjectTree tree = Sample.LoadTree();
			ParameterRecordDataT record = Sample.Record(tree);
			// The buffer is sized from the record's Length and starts all zero, and each item
			// writes only its own bits and bytes.
			byte[] bytes = new byte[record.Length];

			foreach (ParameterRecordDataTRef valueRef in record.Ref)
			{
				DataItem item = DataItem.Create(tree, valueRef);
				item.ValueAsString = Changed[valueRef.DataType];
				// Each value is read back right after it is set, so a parse or format mismatch
				// shows before any encoding happens.
				Assert.Equal(Changed[valueRef.DataType], item.ValueAsString);
				item.EncodeValue(bytes);
			}
			foreach (RecordDataConstT constData in record.Const)
			{
				new ConstDataItem(tree, constData).EncodeValue(bytes);
			}

			// The Bit sits at bit 0 and the BitArea value 2 is shifted to bit 1, giving 1 | 4 = 5.
			// Writing the BitArea must therefore leave the Bit standing.
			Assert.Equal(1 | 2 << 1, bytes[0]);
			// 1999-01-02 was a Saturday: day 6 of a week that starts with Monday as 1.
			Assert.Equal(6, bytes[43 + 4] >> 5);
			// Skip(96) compares every byte from 96 to the end, so the test expects a 98-byte
			// record whose last two bytes come from the Const entries.
			Assert.Equal(new byte[] { 0xAA, 0x55 }, bytes.Skip(96));
			foreach (ParameterRecordDataTRef valueRef in record.Ref)
			{
				// Passing the buffer makes the item read its value from the bytes instead of the
				// default. The test expects IsInitialValue to be true for a value read this way.
				DataItem item = DataItem.Create(tree, valueRef, bytes);
				Assert.Equal(Changed[valueRef.DataType], item.ValueAsString);
				Assert.True(item.IsInitialValue);
			}
		}

		[Fact]
		public void ValueItemTargetGivesHelpTextsAndAllowedValues()
		{
			GSDMLObjectTree tree = Sample.LoadTree();
			// Culture chooses the language of HelpText and of the value texts. It is switched to
			// de below to check the other language.
			tree.Culture = "en";
			DataItem item = DataItem.Create(tree, Sample.Ref(tree, DataTypeEnumT.Unsigned8));

			Assert.Equal("Selects the operating mode", item.HelpText);
			Assert.Equal(new[] { "Off", "On", "Automatic" }, item.ValueItemList.Select(v => v.Text));
			Assert.Equal(new[] { "0", "1", "2" }, item.ValueItemList.Select(v => v.Value));
			// 3 is none of the three assigned values, so IsValidValue refuses it and the setter
			// throws instead of storing it.
			Assert.False(item.IsValidValue("3"));
			Assert.Throws<ArgumentException>(() => item.ValueAsString = "3");

			tree.Culture = "de";
			Assert.Equal("Wählt die Betriebsart", DataItem.Create(tree, Sample.Ref(tree, DataTypeEnumT.Unsigned8)).HelpText);
		}

		[Fact]
		public void AllowedValuesOfTheRefAreKept()
		{
			GSDMLObjectTree tree = Sample.LoadTree();
			NumericItem item = (NumericItem)DataItem.Create(tree, Sample.Ref(tree, DataTypeEnumT.Float32));

			// AllowedValues keeps the Ref's attribute as written, and 10.5 lies above the range
			// 0..10.
			Assert.Equal("0..10", item.AllowedValues);
			Assert.Throws<ArgumentException>(() => item.ValueAsString = "10.5");
			// The list narrows the allowed values to 1.5 and 2, so 1.7 is refused even though it
			// lies within 0..10.
			item.RestrictAllowedValues("1.5 2");
			Assert.Throws<ArgumentException>(() => item.ValueAsString = "1.7");
			item.ValueAsString = "2";
		}

		[Fact]
		public void FileValuesAreReadAlikeInEveryCulture()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// de-DE writes decimals with a comma, so this checks that values in the file such as
			// 0.5 and 1.5 are still read with a point.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				// The Float32 Ref gets the range 0.5..2.5 and the value item VI1, with one
				// assignment changed to 1.5. The expected "1 1.5" holds only the values that meet
				// both, written with a point.
				GSDMLObjectTree tree = Sample.LoadTree(Sample.With("AllowedValues=\"0..10\"", "AllowedValues=\"0.5..2.5\" ValueItemTarget=\"VI1\"")
					.Replace("Content=\"2\"", "Content=\"1.5\""));
				NumericItem item = (NumericItem)DataItem.Create(tree, Sample.Ref(tree, DataTypeEnumT.Float32));

				Assert.Equal("1 1.5", item.AllowedValues);
				Assert.Equal("1.5", item.ValueAsString);
			}
			finally
			{
				// Restoring the culture in finally keeps a failing assertion from leaving de-DE in
				// place for later tests on this thread.
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void DateOutsideItsYearsIsRefused()
		{
			GSDMLObjectTree tree = Sample.LoadTree();
			DataItem item = DataItem.Create(tree, Sample.Ref(tree, DataTypeEnumT.Date));

			// Both dates lie outside the years a Date accepts, so they raise ArgumentException.
			// Text not in RFC 3339 form raises FormatException instead.
			Assert.Throws<ArgumentException>(() => item.ValueAsString = "2051-01-01T00:00:00Z");
			Assert.Throws<ArgumentException>(() => item.ValueAsString = "1950-12-31T23:59:59Z");
			Assert.Throws<FormatException>(() => item.ValueAsString = "18.12.2026");
			// None of the refused settings changes the stored value, so the earlier value is still
			// read back.
			Assert.Equal("2026-12-18T10:30:00Z", item.ValueAsString);
		}

		[Fact]
		public void OctetStringTracksItsDefault()
		{
			GSDMLObjectTree tree = Sample.LoadTree();
			DataItem item = DataItem.Create(tree, Sample.Ref(tree, DataTypeEnumT.OctetString));

			// The last octet differs from the default 0x01,0x02, so IsDefaultValue stays false
			// until ResetToDefaultValue.
			item.ValueAsString = "0x01,0x03";
			Assert.False(item.IsDefaultValue);
			item.ResetToDefaultValue();
			Assert.True(item.IsDefaultValue);
			Assert.Equal("0x01,0x02", item.ValueAsString);
		}

		[Fact]
		public void WrongLengthsAreRefusedWithTheLibrarysMessage()
		{
			GSDMLObjectTree tree = Sample.LoadTree();
			DataItem octets = DataItem.Create(tree, Sample.Ref(tree, DataTypeEnumT.OctetString));
			DataItem text = DataItem.Create(tree, Sample.Ref(tree, DataTypeEnumT.VisibleString));

			// Three octets are refused where the Ref allows two. The message comes from the
			// library's resources, and only its start is matched.
			ArgumentException error = Assert.Throws<ArgumentException>(() => octets.ValueAsString = "0x01,0x02,0x03");
			Assert.StartsWith("OctetString \"3\" is an invalid ByteLength.", error.Message);
			error = Assert.Throws<ArgumentException>(() => text.ValueAsString = "Zenbelio!");
			Assert.StartsWith("\"Zenbelio!\" is an invalid string length for this string data type.", error.Message);
			// The refused nine-character string leaves the earlier eight-character value in place.
			Assert.Equal("Zenbelio", text.ValueAsString);
		}
	}
}
