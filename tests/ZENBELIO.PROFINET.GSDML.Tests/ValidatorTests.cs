/*
 * Runs GSDMLValidator on the sample file and on copies with one textual change, each change meant
 * to trip one check. Collect subscribes an empty handler so that validation gathers errors instead
 * of throwing the first, and Single then expects exactly one error. LineOf turns a text fragment
 * into a one-based line number to match the line in messages. The facts cover error order, message
 * format, file name checks, schema errors blocking semantic checks, record layout, ranges, slots
 * and internal failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZENBELIO.PROFINET.GSDML;

namespace ZENBELIO.PROFINET.GSDML.Tests
{
	public class ValidatorTests
	{
		// Validates the text with a subscriber, so that every error is collected.
		static GSDMLValidator Collect(string text, out bool valid, string name = Sample.Name)
		{
			GSDMLValidator validator = new GSDMLValidator();
			// With any subscriber the validator collects errors rather than throwing;
			// WithoutSubscriberTheFirstErrorIsThrown covers the other case.
			validator.ValidationEvent += delegate { };
			// The out flag carries the result, while the returned validator exposes
			// ValidationErrors and ObjectTree for later checks.
			valid = validator.Validate(name, text);
			return validator;
		}

		static GSDMLValidationException Single(string oldText, string newText)
		{
			bool valid;
			GSDMLValidator validator = Collect(Sample.With(oldText, newText), out valid);
			Assert.False(valid);
			// Assert.Single both requires exactly one error and returns it, so a change that trips
			// two checks fails here.
			return Assert.Single(validator.ValidationErrors);
		}

		static int LineOf(string text, string part)
		{
			// Counts the pieces before the first occurrence. For a fragment on line three, two
			// newlines precede it and Split yields three pieces.
			return text.Substring(0, text.IndexOf(part, StringComparison.Ordinal)).Split('\n').Length;
		}

		[Fact]
		public void SampleIsValidFromTextAndFromStream()
		{
			bool valid;
			GSDMLValidator validator = Collect(Sample.Text, out valid);
			Assert.True(valid);
			Assert.Empty(validator.ValidationErrors);
			// A valid run leaves the loaded tree on the validator, so items can be looked up from
			// it.
			Assert.NotNull(validator.ObjectTree.GetDAP("DAP1"));

			using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(Sample.Text)))
			{
				// No subscriber is needed here because the sample raises no error that could be
				// thrown.
				Assert.True(new GSDMLValidator().Validate(Sample.Name, stream));
			}
		}

		[Fact]
		public void SubscriberGetsEveryErrorSortedByLine()
		{
			// The Const is checked before the Refs, so its error is reported first although it
			// stands last.
			string text = Sample.With("Length=\"98\"", "Length=\"90\"");
			// The handler sees errors in the order the checks run, while ValidationErrors comes
			// back sorted by line.
			List<GSDMLValidationException> reported = new List<GSDMLValidationException>();
			GSDMLValidator validator = new GSDMLValidator();
			validator.ValidationEvent += delegate(object sender, GSDMLValidationException e) { reported.Add(e); };

			Assert.False(validator.Validate(Sample.Name, text));

			// Shortening the record length from 98 to 90 yields three errors, at the VisibleString
			// Ref, the OctetString Ref and the Const.
			Assert.Equal(3, reported.Count);
			Assert.IsType<OutOfRangeDataException>(reported[0]);
			Assert.Contains("line " + LineOf(text, "<Const"), reported[0].Message);
			List<GSDMLValidationException> errors = validator.ValidationErrors.ToList();
			Assert.Equal(3, errors.Count);
			Assert.Contains("line " + LineOf(text, "DataType=\"VisibleString\""), errors[0].Message);
			Assert.Contains("line " + LineOf(text, "DataType=\"OctetString\""), errors[1].Message);
			Assert.Contains("line " + LineOf(text, "<Const"), errors[2].Message);
		}

		[Fact]
		public void WithoutSubscriberTheFirstErrorIsThrown()
		{
			// Putting the module in slot 0 clashes with the DAP, and with no subscriber the first
			// error is thrown as its own type.
			string text = Sample.With("UsedInSlots=\"1\"", "UsedInSlots=\"0\"");
			GSDMLValidator validator = new GSDMLValidator();

			Assert.Throws<SlotAlreadyFilledException>(() => validator.Validate(Sample.Name, text));
			// The error is recorded before it is thrown, so HasValidationErrors is true
			// afterwards.
			Assert.True(validator.HasValidationErrors);
		}

		[Fact]
		public void MessageCarriesSeverityLocationAndText()
		{
			// AllowedInSlots is widened to 0 along with UsedInSlots, and the test expects exactly
			// one error, the slot conflict.
			string text = Sample.With("AllowedInSlots=\"1..4\" UsedInSlots=\"1\"", "AllowedInSlots=\"0..4\" UsedInSlots=\"0\"");
			bool valid;
			GSDMLValidationException error = Assert.Single(Collect(text, out valid).ValidationErrors);

			// A message starts with the severity, then line and position, then a double hyphen and
			// a text naming the element by its key attribute.
			Assert.StartsWith("Error: line " + LineOf(text, "<ModuleItemRef") + ", position ", error.Message);
			Assert.Contains(" -- Subslot 0 on ModuleItemRef(ModuleItemTarget=\"M1\") is already defined by DeviceAccessPointItem(ID=\"DAP1\")", error.Message);
		}

		[Fact]
		public void BadFileNamesAreRejectedBeforeAnyXmlIsRead()
		{
			bool valid;
			// The content is not XML at all, so getting only a version error shows that the file
			// name is checked first.
			GSDMLValidationException error = Assert.Single(Collect("not XML", out valid, "GSDML-V9.9-Zenbelio-Sample-20261218.xml").ValidationErrors);
			Assert.False(valid);
			Assert.IsType<GSDMLUnsupportedVersionException>(error);
			Assert.Contains("Version \"9.9\" in \"GSDML-V9.9-Zenbelio-Sample-20261218.xml\"", error.Message);

			error = Assert.Single(Collect("not XML", out valid, "foo.xml").ValidationErrors);
			// A name without the GSDML pattern gives the invalid filename error, quoting the name
			// in single quotes.
			Assert.IsType<GSDMLInvalidFilenameException>(error);
			Assert.Contains("'foo.xml'", error.Message);
		}

		[Fact]
		public void SchemaErrorsStopTheSemanticChecks()
		{
			// A non-numeric Length, a ValueItem without its ID, and a slot conflict that only a
			// semantic check would find.
			string text = Sample.With("Length=\"98\"", "Length=\"many\"")
				.Replace("<ValueItem ID=\"VI1\">", "<ValueItem>")
				.Replace("UsedInSlots=\"1\"", "UsedInSlots=\"0\"");
			bool valid;
			GSDMLValidator validator = Collect(text, out valid);

			Assert.False(valid);
			List<GSDMLValidationException> errors = validator.ValidationErrors.ToList();
			// Only the two schema errors appear, in line order, and the slot conflict is missing
			// because semantic checks do not run after schema errors. The tree is not loaded
			// either, so TopNode is null.
			Assert.Equal(2, errors.Count);
			Assert.All(errors, e => Assert.IsType<GSDMLSchemaValidationException>(e));
			Assert.Contains("line " + LineOf(text, "Length=\"many\""), errors[0].Message);
			Assert.Contains("line " + LineOf(text, "<ValueItem>"), errors[1].Message);
			Assert.Null(validator.ObjectTree.TopNode);
		}

		/// <summary>
		/// Sequences must start at 1, leave no gap and repeat no value. Changing 1 to 3 leaves no
		/// 1, changing 2 to 3 skips 2, and changing 2 to 1 doubles 1.
		/// </summary>
		[Theory]
		[InlineData("TransferSequence=\"1\"", "TransferSequence=\"3\"", "is not one based")]
		[InlineData("TransferSequence=\"2\"", "TransferSequence=\"3\"", "is not continuous")]
		[InlineData("TransferSequence=\"2\"", "TransferSequence=\"1\"", "contains duplicate Transfer Sequences")]
		public void TransferSequenceMustCountFromOne(string oldText, string newText, string message)
		{
			GSDMLValidationException error = Single(oldText, newText);
			Assert.IsType<InvalidTransferSequenceException>(error);
			Assert.Contains(message, error.Message);
		}

		[Fact]
		public void RecordDataLayout()
		{
			// A BitArea that starts on the Bit's bit overlaps it.
			Assert.IsType<OverlappedDataException>(Single("BitOffset=\"1\" BitLength=\"3\"", "BitOffset=\"0\" BitLength=\"3\""));
			// The Const's last byte lies past the record.
			Assert.IsType<OutOfRangeDataException>(Single("Length=\"98\"", "Length=\"97\""));
			// Removing the first Length="8" leaves its Ref without the length that
			// MissingLengthAttributeException reports.
			Assert.IsType<MissingLengthAttributeException>(Single("Length=\"8\" ", ""));

			// A Length on a fixed-size Integer8 is only redundant, so it is reported as a warning,
			// which the message prefix shows.
			GSDMLValidationException warning = Single("DataType=\"Integer8\"", "DataType=\"Integer8\" Length=\"1\"");
			Assert.IsType<OptionalAttributeNotUseException>(warning);
			Assert.StartsWith("Warning:", warning.Message);
		}

		/// <summary>
		/// An offset of 9 is past the last bit of a byte and a length of 16 exceeds 15, and both
		/// messages end with the attribute's name.
		/// </summary>
		[Theory]
		[InlineData("BitOffset=\"0\" DefaultValue=\"1\"", "BitOffset=\"9\" DefaultValue=\"1\"", "\"9\" is an invalid value.  Must be between 0-7: BitOffset")]
		[InlineData("BitLength=\"3\"", "BitLength=\"16\"", "\"16\" is an invalid value.  Must be between 1-15: BitLength")]
		public void BitOffsetAndLengthAreBounded(string oldText, string newText, string message)
		{
			GSDMLValidationException error = Single(oldText, newText);
			Assert.IsType<OutOfRangeException>(error);
			Assert.Contains(message, error.Message);
		}

		/// <summary>
		/// Each new value breaks the data type or the allowed values: words for a number, 3000
		/// above the allowed range, and a date without its time.
		/// </summary>
		[Theory]
		[InlineData("DefaultValue=\"-5\"", "DefaultValue=\"minus five\"")]
		[InlineData("DefaultValue=\"1000\"", "DefaultValue=\"3000\"")]
		[InlineData("DefaultValue=\"2026-12-18T10:30:00Z\"", "DefaultValue=\"2026-12-18\"")]
		public void DefaultValueMustFitTheDataTypeAndAllowedValues(string oldText, string newText)
		{
			GSDMLValidationException error = Single(oldText, newText);
			Assert.IsType<InvalidDefaultValueException>(error);
			// Substring(13) drops DefaultValue= and keeps the quoted value, such as "3000" with
			// its quotes, which the message must contain.
			Assert.Contains(newText.Substring(13), error.Message);
		}

		[Fact]
		public void AllowedValuesOutsideTheDataTypeLeaveNoValue()
		{
			bool valid;
			// A range of 70000..80000 leaves no usable value, so the default value fails as well,
			// giving two errors.
			List<GSDMLValidationException> errors = Collect(Sample.With("AllowedValues=\"0..2000\"", "AllowedValues=\"70000..80000\""), out valid).ValidationErrors.ToList();
			Assert.Equal(2, errors.Count);
			Assert.Contains(errors, e => e is NoAllowedValuesException);
			Assert.Contains(errors, e => e is InvalidDefaultValueException);
		}

		/// <summary>
		/// Each change trips one check, named by the expected exception. The cases cover a slot
		/// beyond the allowed list, a filled slot or subslot, duplicate assignments or user
		/// structure identifiers, out-of-range values, and a subslot number outside the allowed
		/// set.
		/// </summary>
		[Theory]
		[InlineData("AllowedInSlots=\"1..4\"", "AllowedInSlots=\"1..9\"", typeof(InvalidSlotListException))]
		[InlineData("AllowedInSlots=\"1..4\" UsedInSlots=\"1\"", "AllowedInSlots=\"0..4\" UsedInSlots=\"0\"", typeof(SlotAlreadyFilledException))]
		[InlineData("UsedInSubslots=\"2\"", "UsedInSubslots=\"1\"", typeof(SubslotAlreadyFilledException))]
		[InlineData("<Assign Content=\"2\"", "<Assign Content=\"1\"", typeof(DuplicateValuesException))]
		[InlineData("UserStructureIdentifier=\"36865\"", "UserStructureIdentifier=\"36864\"", typeof(DuplicateUserStructureIdentifierException))]
		[InlineData("SendClock=\"32\"", "SendClock=\"200\"", typeof(OutOfRangeException))]
		[InlineData("ReductionRatio=\"1 2 4", "ReductionRatio=\"1 1024 4", typeof(OutOfRangeException))]
		[InlineData("UserStructureIdentifier=\"4096\"", "UserStructureIdentifier=\"40000\"", typeof(OutOfRangeException))]
		[InlineData("Index=\"2\"", "Index=\"40000\"", typeof(OutOfRangeException))]
		[InlineData("ID=\"IF1\" SubslotNumber=\"32768\"", "ID=\"IF1\" SubslotNumber=\"32770\"", typeof(InvalidSetException))]
		public void EachCheckReportsItsOwnException(string oldText, string newText, Type expected)
		{
			// Assert.IsType requires the exact type, so a subclass of the expected exception would
			// fail as well.
			Assert.IsType(expected, Single(oldText, newText));
		}

		[Fact]
		public void UnexpectedFailureIsReportedAsInternalException()
		{
			// A missing value item makes a lookup inside Validate throw, and the validator reports
			// it as a single generic error that keeps the original as InnerException.
			GSDMLValidationException error = Single("ValueItemTarget=\"VI1\"", "ValueItemTarget=\"VI9\"");
			Assert.Equal("Internal exception in Validate", error.Message);
			Assert.IsType<KeyNotFoundException>(error.InnerException);
		}
	}
}
