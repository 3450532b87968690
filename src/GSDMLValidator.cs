/*
 * Checks a GSDML device description in two passes. First the XML is read through a
 * schema-validating XmlReader, with the schema set chosen from the version parsed out of the file
 * name. Only if that pass produces no errors is the object tree loaded and the semantic checks
 * run, in a fixed order: slots, subslots, value items, record data, then numeric ranges. Every
 * failure goes through OnValidationError, which records it in one shared list and raises
 * ValidationEvent, or throws it when nobody is subscribed. Nested helper classes check slot maps,
 * record data layouts and bit overlaps, and report through their own events, which the validator
 * forwards into that same list. The list is sorted before the public Validate returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using ZENBELIO.PROFINET.GSDML.Schema;
using ZENBELIO.PROFINET.GSDML.V2_2;
using ZENBELIO.PROFINET.GSDML.Resources;

namespace ZENBELIO.PROFINET.GSDML
{

    /// <summary>
    /// Validator class for GSDML-V2.2 files
    /// </summary>
    public class GSDMLValidator : GSDMLXPathDocument
    {
        /// <summary>
        /// Signature shared by the validator's event and the events of its nested helpers, so that
        /// GSDMLValidationEventHandler can subscribe to all of them and gather their errors into
        /// one list.
        /// </summary>
        public delegate void ValidationEventDelegate(object sender, GSDMLValidationException exception);

        /// <summary>
        /// Bounds for Bit and BitArea Ref elements in ValidateDataType. An omitted BitOffset
        /// becomes 0, and BitLength is 1 unless it is read from a BitArea. Offsets must lie in 0..7
        /// and lengths in 1..15, both inclusive.
        /// </summary>
        static readonly byte DefaultBitOffset = 0;
        static readonly byte MinimumBitOffset = 0;
        static readonly byte MaximumBitOffset = 7;
        static readonly byte DefaultBitLength = 1;
        static readonly byte MinimumBitLength = 1;
        static readonly byte MaximumBitLength = 15;

        #region Events
        /// <summary>
        /// Without a subscriber, the first reported error is thrown out of the run instead of only
        /// being collected, so callers that want the full error list must subscribe before calling
        /// Validate.
        /// </summary>
        public event ValidationEventDelegate ValidationEvent;
        #endregion

        #region Private members
        /// <summary>
        /// Errors of the current run. It is cleared at the start of every ValidateInitialize, so
        /// earlier results are discarded, and it is sorted with the default ordering of
        /// GSDMLValidationException before a run returns normally.
        /// </summary>
        List<GSDMLValidationException> validationErrors;        
        #endregion

        /// <summary>
        /// Validates the GSDML file
        /// </summary>
        /// <param name="filename">String containing the name of the file</param>
        /// <param name="fileData">String containing the contents of the GSDML file</param>
        /// <returns>True if the GSDML file does not contain any errors, false if errors are present</returns>
        public bool Validate(String filename, String fileData)
        {
            bool returnValue = false;
            try
            {
                // The schema pass comes first. The semantic checks run only when it left no error,
                // because they walk the navigator built by that pass and expect schema-conforming
                // attributes.
                returnValue = ValidateInitialize(filename, new StringReader(fileData));
                if (returnValue)
                {
                    // The object tree is loaded from the same text so that
                    // RecordDataItemValidation can resolve ValueItemTarget references through
                    // ObjectTree.GetValueItem.
                    ObjectTree.Load(new FileIdentifier(filename), fileData);
                    returnValue = Validate();
                }             
            }
            catch (GSDMLValidationException ex)
            {
                // Validation errors thrown by OnValidationError when there is no subscriber leave
                // Validate here, without reaching the sort below.
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other exception from either pass, such as a parse failure inside a nested
                // helper, is wrapped and reported as one more validation error. Without a
                // subscriber, this report itself throws.
                OnValidationError(new GSDMLValidationException("Internal exception in Validate", ex));
                returnValue = false;
            }
            // Runs after every run that was not ended by a thrown validation error, whether it
            // passed or failed, so ValidationErrors is then ordered by the exceptions' own
            // comparison.
            validationErrors.Sort();
            return returnValue;
        }

        /// <summary>
        /// Validates the GSDML file
        /// </summary>
        /// <param name="filename">Stream containing the name of the file</param>
        /// <param name="fileData">Stream containing the contents of the GSDML file</param>
        /// <returns>True if the GSDML file does not contain any errors, false if errors are present</returns>
        public bool Validate(String filename, Stream fileData)
        {
            bool returnValue = false;
            try
            {
                // The stream is read twice, once by the schema pass and once by the object tree,
                // so it is rewound before each read. A stream that cannot seek fails here and is
                // reported through the generic catch below.
                fileData.Seek(0, SeekOrigin.Begin);
                returnValue = ValidateInitialize(filename, new StreamReader(fileData));
                if (returnValue)
                {
                    // Second rewind, because the StreamReader given to the schema pass has
                    // consumed the stream.
                    fileData.Seek(0, SeekOrigin.Begin);
                    ObjectTree.Load(new FileIdentifier(filename), fileData);
                    returnValue = Validate();
                }
            }
            catch (GSDMLValidationException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                OnValidationError(new GSDMLValidationException("Internal exception in Validate", ex));
                returnValue = false;
            }
            validationErrors.Sort();
            return returnValue;
        }

        /// <summary>
        /// Resets the error list, derives the schema version from the file name alone, and reads
        /// the document through a schema-validating reader. It returns true only if neither the
        /// file name nor the schema pass produced an error.
        /// </summary>
        private bool ValidateInitialize(String filename, TextReader fileData)
        {
            // Cleared first, so every run starts empty even if the previous one was ended by a
            // thrown error.
            validationErrors.Clear();

            GSDMLVersion version;
            try
            {
                // The version comes from the file name, not from the content. An unsupported or
                // malformed name is reported and stops the run before any XML is read.
                version = GSDMLHelpers.GetVersionFromName(filename);
            }
            catch (GSDMLHelpers.UnsupportedGSDMLVersionException ex)
            {
                OnValidationError(new GSDMLUnsupportedVersionException(ex));
                return false;
            }
            catch (GSDMLHelpers.InvalidGSDMLFilenameException ex)
            {
                OnValidationError(new GSDMLInvalidFilenameException(ex));
                return false;
            }
            // Whitespace and comments are skipped by the reader, so they never appear as nodes of
            // the document built from it.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            // The schema set depends on the version parsed from the file name, so a file named for
            // one version is checked against that version's schema.
            settings.Schemas = SchemaProvider.GetSchemaSet(version);
            // Because a handler is attached, the XmlReader reports schema problems as events
            // rather than throwing, so every schema error of the document can be collected in one
            // run.
            settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(SchemaValidationEventHandler);
            XmlReader reader = XmlReader.Create(fileData, settings);
            // The schema events counted below can only arise while Initialize reads through this
            // reader.
            Initialize(reader);
            // The tree is reset to an empty one here. It is filled only after the schema pass
            // succeeds, so after a failed schema pass ObjectTree stays empty.
            ObjectTree = new GSDMLObjectTree();

            // Success means the list is still empty after the filename and schema checks.
            return validationErrors.Count == 0;
        }

        /// <summary>
        /// Runs every semantic check in order without stopping after a failing check. Each check
        /// reports through OnValidationError, so the result is true only if none of them added an
        /// error, unless the first error throws for lack of a subscriber.
        /// </summary>
        private bool Validate()
        {
            ValidateSlots();
            ValidateSubslots();
            ValidateValueItems();
            ValidateRecordDataList();
            ValidateOtherItems();
            return validationErrors.Count == 0;
        }

        #region Constructor
        public GSDMLValidator()
            :base()
        {
            // The list must exist before any OnValidationError call, since even the filename check
            // reports through it.
            validationErrors = new List<GSDMLValidationException>();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Single sink for every error. The error is recorded before anything else, so it appears
        /// in validationErrors even when it is then thrown. With a subscriber the run continues;
        /// without one, the exception ends the run at the first error.
        /// </summary>
        private void OnValidationError(GSDMLValidationException exception)
        {
            validationErrors.Add(exception);
            if (ValidationEvent != null)
            {
                ValidationEvent(this, exception);
            }
            else
            {
                throw exception;
            }
        }

        /// <summary>
        /// Adapter from the XmlReader schema callback. Every event the reader raises counts as an
        /// error whatever its Severity, so any reported schema event makes the schema pass fail.
        /// </summary>
        private void SchemaValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            OnValidationError(new GSDMLSchemaValidationException(e));
        }

        /// <summary>
        /// Forwards errors from the nested helpers into the shared list and on to this validator's
        /// subscribers. The helpers do not record errors themselves.
        /// </summary>
        private void GSDMLValidationEventHandler(object sender, GSDMLValidationException exception)
        {
            OnValidationError(exception);
        }

        /// <summary>
        /// Validates the slot attribute lists for each device access point item
        /// </summary>
        private void ValidateSlots()
        {
            // for each device access item
            XPathExpression xpath = XPathExpression.Compile("//" + GSDMLNS + "DeviceAccessPointItem", Manager);
            // Each DeviceAccessPointItem gets its own slot map, built from its PhysicalSlots. Slot
            // numbers are therefore unique only within one access point, and modules of different
            // access points never conflict.
            foreach (XPathNavigator node in Navigator.Select(xpath))
            {
                // retrieve all module item refs
                xpath = XPathExpression.Compile("child::*/child::" + GSDMLNS + "ModuleItemRef", Manager);
                // ModuleItemRef elements are grandchildren of the access point, one level below
                // whatever list element contains them.
                XPathNodeIterator iterator = node.Select(xpath);

                // if there are any module item refs
                if (iterator.Count > 0)
                {
                    // recover slot assignments from device and validate
                    SlotListValidation slotMap = new SlotListValidation(node);
                    // Subscribing is what brings the helper's errors into validationErrors;
                    // without a subscriber the helper drops them silently.
                    slotMap.ValidationEvent += new ValidationEventDelegate(GSDMLValidationEventHandler);
                    // The access point's own slot attributes are entered first, so its fixed and
                    // used slots are occupied before any referenced module claims them. They are
                    // checked only when the access point references at least one module.
                    slotMap.ValidateNode(node);
                    foreach (XPathNavigator item in iterator)
                    {
                        // One map is shared by all refs of this access point. If two refs name
                        // slot 3 in FixedInSlots or UsedInSlots, one SlotAlreadyFilledException
                        // names both of them.
                        slotMap.ValidateNode(item);
                    }
                }
            }
        }

        /// <summary>
        /// Validates the slot attribute lists for each subslot.
        /// </summary>
        private void ValidateSubslots()
        {
            // for each registered module (including virtual submodule items)
           XPathExpression xpath = XPathExpression.Compile("//" + GSDMLNS + "DeviceAccessPointItem | //" + GSDMLNS + "ModuleItem", Manager);
            // Both access points and modules can be parents of submodule refs, and each gets its
            // own subslot map from PhysicalSubslots. Unlike ValidateSlots, the parent's own
            // attributes are never entered, so only the refs' subslot lists occupy the map.
            foreach (XPathNavigator node in Navigator.Select(xpath))
            {
                // retrieve all submodule refs
                xpath = XPathExpression.Compile("child::*/child::" + GSDMLNS + "SubmoduleItemRef", Manager);
                // SubslotItemRef elements are likewise grandchildren of the parent, found under
                // any of its child elements.
                XPathNodeIterator iterator = node.Select(xpath);

                // if there are any submodule item refs
                if (iterator.Count > 0)
                {
                    // recover subslot assignments from device/module and validate
                    SubslotListValidation subslotMap = new SubslotListValidation(node);
                    subslotMap.ValidationEvent += new ValidationEventDelegate(GSDMLValidationEventHandler);
                    foreach (XPathNavigator item in iterator)
                    {
                        // Repeated FixedInSubslots or UsedInSubslots numbers among refs of the
                        // same parent are reported as SubslotAlreadyFilledException.
                        subslotMap.ValidateNode(item);
                    }
                }
            }
        }

        /// <summary>
        /// Validates the record data list in submodules.
        /// </summary>
        private void ValidateRecordDataList()
        {
            // for each registered RecordDataList (including virtual submodule items)
            XPathExpression xpath = XPathExpression.Compile("//" + GSDMLNS + "RecordDataList", Manager);
            // Each RecordDataList is checked twice: first the TransferSequence numbering across
            // both parameter item kinds, then the layout of each plain ParameterRecordDataItem.
            // F_ParameterRecordDataItem elements take part only in the sequence check.
            foreach (XPathNavigator node in Navigator.Select(xpath))
            {
                // checks the consistency of transfer sequence of ParameterRecordDataItem and
                // F_ParameterRecordDataItem.
                ValidateTransferSequence(node);

                // retrieve all ParameterRecordDataItems
                xpath = XPathExpression.Compile("child::" + GSDMLNS + "ParameterRecordDataItem", Manager);
                foreach (XPathNavigator item in node.Select(xpath))
                {
                    // A new helper is made for each item because it holds that item's Length, and
                    // overlaps are looked for only among that item's own Const and Ref children.
                    RecordDataItemValidation recordValidation = new RecordDataItemValidation(item, this);
                    recordValidation.ValidationEvent += new ValidationEventDelegate(GSDMLValidationEventHandler);
                    recordValidation.Validate();
                }
            }
        }

        /// <summary>
        /// Validates the consistency of transfer sequence of ParameterRecordDataItem
        /// and F_ParameterRecordDataItem. 
        /// </summary>
        /// <param name="node"></param>
        private void ValidateTransferSequence(XPathNavigator node)
        {
            XPathExpression xpath;
            // TransferSequence values of both item kinds in one list share a single numbering, so
            // both kinds are gathered into one list before checking.
            xpath = XPathExpression.Compile("child::"+GSDMLNS+"ParameterRecordDataItem/attribute::TransferSequence", Manager);
            XPathExpression xpathSafe;
            xpathSafe = XPathExpression.Compile("child::" + GSDMLNS + "F_ParameterRecordDataItem/attribute::TransferSequence", Manager);
            XPathNodeIterator iteSafe = node.Select(xpathSafe);

            XPathNodeIterator ite = node.Select(xpath);
            // With zero or one attribute there is nothing to compare, so a lone item with
            // TransferSequence 5 is accepted.
            if ((ite.Count + iteSafe.Count) > 1)
            {
                List<Int32> list = new List<Int32>();

                foreach (XPathNavigator n in ite)
                {
                    // ValueAsInt throws on text that is not an integer. That exception is not
                    // caught here and reaches the public Validate as an internal exception.
                    list.Add(n.ValueAsInt);
                }
                foreach (XPathNavigator n in iteSafe)
                {
                    list.Add(n.ValueAsInt);
                }
                // Sorting lets a valid set read 1, 2, 3 and so on, so each value only has to be
                // compared with its predecessor.
                list.Sort();

                // previous starts at 0, so the first nonzero value must be 1.
                int previous = 0;
                foreach (Int32 i in list)
                {   // only checks from second item, because first item should have TransferSequence="1".
                    // (since ParameterRecordDataItem/attribute::TransferSequence is "use=optional", this
                    //  case may not happen.)
                    if (i != 0)
                    {
                        // Every nonzero value must be exactly one above the previous value. For
                        // example, 1,2,4 fails at 4 (previous is 2) as NotContinuous; 2,3 fails at
                        // 2 (previous is 0) as NotOneBased; 1,1,2 fails at the second 1 (previous
                        // is 1) as Duplicates. Zeros are skipped but still become previous, so
                        // 0,0,1,2 passes.
                        if ((i -1)!= previous)
                        {
                            InvalidTransferSequenceException.ErrorType type;
                            if (previous == 0)
                            {
                                type = InvalidTransferSequenceException.ErrorType.NotOneBased;
                            }
                            else if (previous == i)
                            {
                                type = InvalidTransferSequenceException.ErrorType.Duplicates;
                            }
                            else
                            {
                                type = InvalidTransferSequenceException.ErrorType.NotContinuous;
                            }
                            OnValidationError(new InvalidTransferSequenceException(node,
                                           type));
                            // Only the first break in the numbering is reported for a list, and
                            // the remaining values are not examined.
                            break;
                        }
                    }
                    previous = i;
                }
            }
        }

        /// <summary>
        /// Validates whether the value of the attribute "content" in the ValueItem element
        /// is a one-to-one mapping.
        /// </summary>
        private void ValidateValueItems()
        {
            XPathExpression xpath;
            string xpathToAssignments;
            xpath = XPathExpression.Compile("//"+this.GSDMLNS+"ValueList/child::"+GSDMLNS+"ValueItem", Manager);
            // Within each ValueItem, the Content values of its Assign elements must all differ,
            // and so must their TextId values. The two attributes are checked independently, so
            // two assigns that share a TextId fail even when their Content differs.
            foreach (XPathNavigator valueItem in Navigator.Select(xpath))
            {
                xpathToAssignments = "child::"+GSDMLNS+"Assignments/child::"+GSDMLNS+"Assign";

                xpath = XPathExpression.Compile(xpathToAssignments+"/@Content", Manager);
                // CheckForDuplicates compares raw attribute text, so values are not normalized
                // before comparison.
                CheckForDuplicates(valueItem, xpath);

                xpath = XPathExpression.Compile(xpathToAssignments + "/@TextId", Manager);
                CheckForDuplicates(valueItem, xpath);
            }
        }


        /// <summary>
        /// Validates the range values of submodule attributes
        /// </summary>
        private void ValidateOtherItems()
        {
            XPathExpression xpath;
            string xpathToProfileBody;

            // SendClock on both timing element kinds is parsed as a value list (isValueList is
            // true), so every number in the attribute must lie in 1..128. The first number outside
            // that range ends the check of that attribute with one error.
            xpath = XPathExpression.Compile(
                string.Format("//{0}TimingProperties/@SendClock|//{0}RT_Class3TimingProperties/@SendClock",GSDMLNS), Manager);
            ValidateRange(xpath, 1, 128, true);

            xpath = XPathExpression.Compile(
                string.Format("//{0}TimingProperties/@ReductionRatio|//{0}RT_Class3TimingProperties/@ReductionRatio", GSDMLNS), Manager);
            // ReductionRatio follows the same per-entry rule, with the closed interval 1..512.
            ValidateRange(xpath, 1, 512, true);

            // validation unit diag type list
            // value ranges of attributes are closed intervals. That is, the bound values for each attribute can be used.
            xpathToProfileBody = "//"+GSDMLNS+"ISO15745Profile/"+GSDMLNS+"ProfileBody/"+GSDMLNS+ 
                                 "ApplicationProcess/"+GSDMLNS+"UnitDiagTypeList/";
            // Value range of UserStructureIdenfiers (vendor-specific) : 0 - 32767
            xpath = XPathExpression.Compile(xpathToProfileBody+GSDMLNS + "UnitDiagTypeItem/@UserStructureIdentifier", Manager);
            // isValueList defaults to false here, so each attribute is assigned whole as a single
            // value and must lie in the interval.
            ValidateRange(xpath, 0, 32767 );

            // Value range of UserStructureIdenfiers (profile-specific) : 36864 - 40959
            xpath = XPathExpression.Compile(xpathToProfileBody+GSDMLNS + "ProfileUnitDiagTypeItem/@UserStructureIdentifier", Manager);
            ValidateRange(xpath, 36864, 40959);

            // This is to check the combination of UserStructureIdentifier and API for ProfileUnitDiagTypeItem
            xpath = XPathExpression.Compile(xpathToProfileBody + GSDMLNS + "ProfileUnitDiagTypeItem", Manager);
            XPathNodeIterator nodeIterator = Navigator.Select(xpath);  // all ProfileUnitDiagTypeItem elements in all API modules
            if (nodeIterator.Count > 0)                                // if there is any.
            {   //Create as many 2D dictionaries as the number of API items needed to be checked.
                // if there is a same UserStructureidentifier under one API module, two neighboring ProfileUnitDiagTypeItem elements 
                // may reside under different API elements. This dictionary helps to handle this kind of things.
                Dictionary<string, Dictionary<string, XPathNavigator>> UnitDiagTypeDic 
                    = new Dictionary<string, Dictionary<string, XPathNavigator>>();
                // Keys are the raw attribute strings, so the pair is compared as text. API values
                // that differ only in spelling, such as "0" and "00", count as different APIs, and
                // all elements lacking the attribute share one key.
                foreach (System.Xml.XPath.XPathNavigator ProfUnitItem in nodeIterator)
                {
                    string userStructureIdentifier = ProfUnitItem.GetAttribute("UserStructureIdentifier", "");
                    string api = ProfUnitItem.GetAttribute("API", "");
                    if (!UnitDiagTypeDic.ContainsKey(api))
                    {
                        UnitDiagTypeDic[api] = new Dictionary<string, XPathNavigator>();
                    }
                    if (UnitDiagTypeDic[api].ContainsKey(userStructureIdentifier))
                    {
                        // The error names the new element and the first element that claimed the
                        // same identifier under the same API. Later repeats are each compared with
                        // that first element, which stays in the map.
                        OnValidationError(new DuplicateUserStructureIdentifierException(ProfUnitItem, 
                             UnitDiagTypeDic[api][userStructureIdentifier]));
                    }
                    else
                    {
                        // Cloned because the iterator may move its current navigator on each step.
                        // Storing it directly could leave the map pointing wherever the iteration
                        // ends.
                        UnitDiagTypeDic[api][userStructureIdentifier] = ProfUnitItem.Clone();
                    }
                }
            }

            // validation of slot attribute lists
            // VirtualSubmodules
            xpath = XPathExpression.Compile("//"+GSDMLNS + "VirtualSubmoduleItem/@FixedInSubslots", Manager);
            ValidateRange(xpath, 1, 32767, true);   // Value ranges cannot be specified in the GSDML schema
                                                    // because of the use of indirect references.
                                                    // The valid ranges should be checked here.
            // Index attribute for RecordDataItem
            xpath = XPathExpression.Compile("//" + GSDMLNS + "VirtualSubmoduleItem[@API='0']/" + GSDMLNS 
                                                    + "RecordDataList/" + GSDMLNS + "F_ParameterRecordDataItem/@Index", Manager);
            // The Index range is checked only under submodules whose API attribute is exactly the
            // text '0'.
            ValidateRange(xpath, 0, 32767);  // Value range of Index (user-specific = not used by the profile) : 0 - 32767
            xpath = XPathExpression.Compile("//" + GSDMLNS + "VirtualSubmoduleItem[@API='0']/" + GSDMLNS 
                                                    + "RecordDataList/" + GSDMLNS + "ParameterRecordDataItem/@Index", Manager);
            ValidateRange(xpath, 0, 32767);  // Value range of Index (user-specific = not used by the profile) : 0 - 32767
            // for other modules
            xpath = XPathExpression.Compile("//" + GSDMLNS + "SubmoduleItem[@API='0']/" + GSDMLNS
                                                    + "RecordDataList/" + GSDMLNS + "ParameterRecordDataItem/@Index", Manager);
            // Plain SubmoduleItem entries are filtered to API '0' as well, while interface and
            // port submodules below are checked without an API filter.
            ValidateRange(xpath, 0, 32767);
            xpath = XPathExpression.Compile("//" + GSDMLNS + "InterfaceSubmoduleItem/"+GSDMLNS
                                                    + "RecordDataList/" + GSDMLNS + "ParameterRecordDataItem/@Index", Manager);
            ValidateRange(xpath, 0, 32767);
            xpath = XPathExpression.Compile("//" + GSDMLNS + "PortSubmoduleItem/" + GSDMLNS
                                                    + "RecordDataList/" + GSDMLNS + "ParameterRecordDataItem/@Index", Manager);
            ValidateRange(xpath, 0, 32767);

            // SubslotNumber for Interface submodules can have only those allowed values
            string allAIISlots = "32768 33024 33280 33536 33792 " +
                    "34048 34304 34560 34816 35072 35328 35584 35840 36096 36352 36608";
            xpath = XPathExpression.Compile("//"+GSDMLNS+"InterfaceSubmoduleItem/@SubslotNumber", Manager);
            // The allowed values are given as an explicit list rather than as min..max, and
            // isValueList is false, so each SubslotNumber must equal one of the listed numbers
            // exactly.
            ValidateRange(xpath, allAIISlots, false) ;
        }

        /// <summary>
        /// Shorthand for checking each matched attribute as one value against the closed interval
        /// min..max.
        /// </summary>
        private void ValidateRange(XPathExpression xpath, int min, int max)
        {
            ValidateRange(xpath, min, max, false);
        }

        /// <summary>
        /// Evaluates xpath over the whole document and checks each matched node's text against
        /// allowedValues, either as one value or, when isValueList is set, number by number. Each
        /// failing node produces exactly one error.
        /// </summary>
        private void ValidateRange(XPathExpression xpath, string allowedValues, bool isValueList)
        {
            XPathNodeIterator nodeIterator = Navigator.Select(xpath);
            if (nodeIterator.Count > 0)
            {
                // allowedValueList is parsed only to shape the error message. A continuous range
                // reports its bounds through OutOfRangeException, and any other set reports the
                // allowed-values text through InvalidSetException.
                IntegerValueList allowedValueList = new IntegerValueList(allowedValues);

                // One Int32Item is reused for all nodes. Its allowed-value restriction is what
                // makes an assignment outside the set fail, and the catch below relies on that
                // failure being an ArgumentException.
                Int32Item item = new Int32Item(0);
                item.RestrictAllowedValues(allowedValues);
                foreach (XPathNavigator node in nodeIterator)
                {
                    try
                    {
                        if (isValueList)
                        {
                            // A list that IntegerValueList cannot parse is reported here only if
                            // the failure is an ArgumentException. Any other exception type
                            // escapes to the public Validate.
                            IntegerValueList list = new IntegerValueList(node.Value);
                            foreach(decimal decValue in list.GetValueEnumerator()) 
                            {   
                                // Entries are enumerated as decimal and cast to int, which
                                // truncates any fractional part before the value is tested.
                                int value = (int)decValue;
                                item.Value = value;
                            }
                        }
                        else
                        {
                            // ValueAsString parses the node text itself. A parse failure is
                            // reported here only if it surfaces as an ArgumentException, since a
                            // FormatException is not caught in this method.
                            item.ValueAsString = node.Value;
                        }
                    }
                    catch (ArgumentException)
                    {
                        GSDMLXPathValidationException exception = null;

                        if (allowedValueList.IsContinuousRange)
                        {
                            exception = new OutOfRangeException(node, allowedValueList.Minimum, allowedValueList.Maximum, node.Value);
                        }
                        else
                        {
                            exception = new InvalidSetException(node, node.Name, node.Value, ErrorMessages.AllowedValues, allowedValues);
                        }
                        OnValidationError(exception);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the allowed-values text in min..max form and delegates; for example, 1 and 128
        /// become "1..128".
        /// </summary>
        private void ValidateRange(XPathExpression xpath, int min, int max, bool isValueList)
        {
            string allowedValues = 
                min.ToString()+".."+max.ToString();
            ValidateRange(xpath, allowedValues, isValueList);
        }

        /// <summary>
        /// Compares the string values of the nodes that exp selects under parentNode. The first
        /// node seen for each value is kept, and every later node with the same text is reported
        /// against it together with the parent. Matching is exact text, so "1" and "01" are not
        /// duplicates.
        /// </summary>
        private void CheckForDuplicates(XPathNavigator parentNode, XPathExpression exp)
        {
            Dictionary<String, XPathNavigator> firstNodeByValue = new Dictionary<string, XPathNavigator>();
            XPathNodeIterator result = parentNode.Select(exp);
            foreach (XPathNavigator navigator in result)
            {
                if (firstNodeByValue.ContainsKey(navigator.Value))
                {
                    OnValidationError(new DuplicateValuesException(parentNode, firstNodeByValue[navigator.Value], navigator));
                }
                else
                {
                    firstNodeByValue[navigator.Value] = navigator;
                }
            }
        }


        #endregion

        #region properties

        /// <summary>
        /// Replaced by an empty tree in every ValidateInitialize and loaded only when the schema
        /// pass succeeds. RecordDataItemValidation reads it through its parent reference.
        /// </summary>
        public GSDMLObjectTree ObjectTree { get; private set; }


        /// <summary>
        /// Reflects the last run, including a run that threw on its first error, because the error
        /// is recorded before it is thrown.
        /// </summary>
        public bool HasValidationErrors
        {get{return validationErrors.Count > 0;}}
        /// <summary>
        /// Exposes the live list, so it is emptied and refilled by the next Validate call and is
        /// sorted only once a run returns normally.
        /// </summary>
        public IEnumerable<GSDMLValidationException> ValidationErrors
        { get { return this.validationErrors; } }
        #endregion

        #region Private classes


        /// <summary>
        /// Validation of slot attribute lists for device access and module items.
        /// </summary>
        private class SlotListValidation : Dictionary<double, XPathNavigator>
        {
            #region Private members
            /// <summary>
            /// The parent's physical list. Every allowed, fixed or used list checked by this
            /// instance must fall inside it, either directly or through the node's own allowed
            /// list.
            /// </summary>
            IntegerValueList slots;
            #endregion

            #region Constructors
            public SlotListValidation(XPathNavigator parent)
            {
                // The attribute name comes from the virtual Physical property. C# dispatches that
                // call to the override even during base construction, so a SubslotListValidation
                // reads PhysicalSubslots.
                slots = new IntegerValueList(parent.GetAttribute(Physical, ""));
            }
            #endregion

            /// <summary>
            /// The attribute names are virtual so that the same checks serve both slots and
            /// subslots; the subclass only swaps these names and the conflict exception type.
            /// </summary>
            protected virtual string Physical { get { return "PhysicalSlots"; } }
            protected virtual string AllowedIn { get { return "AllowedInSlots"; } }
            protected virtual string FixedIn { get { return "FixedInSlots"; } }
            protected virtual string UsedIn { get { return "UsedInSlots"; } }

            #region Public members
            #region Events
            public event ValidationEventDelegate ValidationEvent;
            #endregion

            /// <summary>
            /// Enters the node's fixed and used numbers in the shared map, then checks containment.
            /// With an allowed list, allowed must lie within physical, and fixed and used within
            /// allowed. Without one, fixed and used must lie directly within physical.
            /// </summary>
            public void ValidateNode(XPathNavigator node)
            {
                string allowedAttribute = node.GetAttribute(AllowedIn, "");
                string fixedAttribute = node.GetAttribute(FixedIn, "");
                string usedAttribute = node.GetAttribute(UsedIn, "");

                IntegerValueList allowed = null;
                IntegerValueList fixedSlots = null;
                IntegerValueList used = null;

                // An absent attribute leaves its list null, and Add ignores a null list, so such
                // attributes never occupy the map.
                if (allowedAttribute != string.Empty)
                {
                    allowed = new IntegerValueList(allowedAttribute);
                }
                if (fixedAttribute != string.Empty)
                {
                    fixedSlots = new IntegerValueList(fixedAttribute);
                }
                if (usedAttribute != string.Empty)
                {
                    used = new IntegerValueList(usedAttribute);
                }

                // update slots used so that slot use can be tracked later
                Add(node, used);
                Add(node, fixedSlots);

                // validate relationships between slot types
                if (allowed != null)
                {
                    // physical should contain allowed
                    if (!slots.Contains(allowed))
                    {
                        OnValidationError(new InvalidSlotListException(node, AllowedIn, allowed.ToString(), Physical, slots.ToString()));
                    }

                    // allowed should contain fixed
                    if (!allowed.Contains(fixedSlots))
                    {
                        OnValidationError(new InvalidSlotListException(node, FixedIn, fixedSlots.ToString(), AllowedIn, allowed.ToString()));
                    }

                    // allowed should contain used
                    if (!allowed.Contains(used))
                    {
                        OnValidationError(new InvalidSlotListException(node, UsedIn, used.ToString(), AllowedIn, allowed.ToString()));
                    }
                }
                else
                {
                    // physical should contain fixed
                    if (!slots.Contains(fixedSlots))
                    {
                        OnValidationError(new InvalidSlotListException(node, FixedIn, fixedSlots.ToString(), Physical, slots.ToString()));
                    }

                    // physical should contain used
                    if (!slots.Contains(used))
                    {
                        OnValidationError(new InvalidSlotListException(node, UsedIn, used.ToString(), Physical, slots.ToString()));
                    }
                }
            }
            #endregion

            #region Private members
            /// <summary>
            /// Slot numbers are enumerated as decimal and stored under a double key. The first node
            /// to claim a number keeps it, and every later claim reports both nodes. For example, a
            /// ref with FixedInSlots 1..3 and another with UsedInSlots 3 give one error for slot 3.
            /// </summary>
            private void Add(XPathNavigator node, IntegerValueList slots)
            {
                if (slots != null)
                {
                    foreach(decimal value in slots.GetValueEnumerator())
                    {
                        double key = (double)value;
                        // if slot does not already exist, add it
                        if (!ContainsKey(key))
                        {
                            // Cloned so that the stored node keeps its position when the caller's
                            // iterator moves on.
                            base[key] = node.Clone();
                        }
                        // otherwise, there is a conflict
                        else
                        {                           
                            // The key is cast back to int for the message. The concrete exception
                            // comes from the virtual factory, so a subslot map reports subslot
                            // conflicts.
                            OnValidationError(GetSlotAlreadyFilledException((int)key, node, base[key]));
                        }
                    }
                }
            }
            #endregion

            #region Private methods
            /// <summary>
            /// Unlike the validator's own method, this one neither records nor throws; without a
            /// subscriber the error is simply dropped.
            /// </summary>
            private void OnValidationError(GSDMLValidationException exception)
            {
                if (ValidationEvent != null)
                {
                    ValidationEvent(this, exception);
                }
            }
            #endregion

            #region Protected methods

            protected virtual GSDMLValidationException GetSlotAlreadyFilledException(int slot, XPathNavigator newContent, XPathNavigator existingContent)
            {
                return new SlotAlreadyFilledException(slot, newContent, existingContent);
            }
            #endregion
        }

        /// <summary>
        /// Validation of slot attribute lists for module and submodule items.
        /// </summary>
        private class SubslotListValidation : SlotListValidation
        {
            #region Constructors
            /// <summary>
            /// Only the attribute names and the conflict exception differ from the base class, so
            /// this constructor just passes the parent through.
            /// </summary>
            public SubslotListValidation(XPathNavigator parent) : base(parent)
            {
            }
            #endregion

            #region Protected members
            protected override string Physical { get { return "PhysicalSubslots"; } }
            protected override string AllowedIn { get { return "AllowedInSubslots"; } }
            protected override string FixedIn { get { return "FixedInSubslots"; } }
            protected override string UsedIn { get { return "UsedInSubslots"; } }
            #endregion

            #region Protected methods
            protected override GSDMLValidationException GetSlotAlreadyFilledException(int slot, XPathNavigator newContent, XPathNavigator existingContent)
            {
                return new SubslotAlreadyFilledException(slot, newContent, existingContent);
            }
            #endregion
        }


        /// <summary>
        /// Validation of attributes of ParameterRecordDataItem.
        /// </summary>
        private class RecordDataItemValidation
        {
            #region Events
            public event ValidationEventDelegate ValidationEvent;
            #endregion

            #region Private members
            /// <summary>
            /// Length of this record data item.
            /// </summary>
            uint length;
            /// <summary>
            /// The ParameterRecordDataItem element. Its Const and Ref children are selected
            /// relative to it, and it is named in overlap errors.
            /// </summary>
            XPathNavigator rdoNode;
            /// <summary>
            /// The validator itself, used here only for its namespace prefix and
            /// XmlNamespaceManager when compiling child queries.
            /// </summary>
            IGEFGSDMLNamespace gsdmlNS;
            /// <summary>
            /// Kept so that ValidateDefaultValue can reach ObjectTree when resolving
            /// ValueItemTarget.
            /// </summary>
            GSDMLValidator parent;
            #endregion

            #region Constructor
            public RecordDataItemValidation(XPathNavigator rdoNode, GSDMLValidator parent)
            {
                this.parent = parent;
                this.gsdmlNS = parent;
                this.rdoNode = rdoNode;
                // Length is parsed at once. A missing or non-numeric value throws from this
                // constructor, which the public Validate turns into an internal-exception error
                // that ends the remaining checks.
                length = uint.Parse(rdoNode.GetAttribute("Length", ""));
            }
            #endregion

            #region Public methods

            /// <summary>
            /// Const and Ref elements are checked for overlaps as two separate lists. Each list is
            /// compared only with itself, so a Const is never compared with a Ref.
            /// </summary>
            public void Validate()
            {
                ValidateConstElements();
                ValidateRefElements();
            }
            #endregion

            #region Private methods
            /// <summary>
            /// Like the slot helper, this drops the error when nothing is subscribed.
            /// </summary>
            private void OnValidationError(GSDMLValidationException exception)
            {
                if (ValidationEvent != null)
                {
                    ValidationEvent(this, exception);
                }
            }

            /// <summary>
            /// Each Const becomes an octet string starting at its ByteOffset. Its last byte is
            /// checked against Length, and all Const sections are then checked for overlaps.
            /// </summary>
            private void ValidateConstElements()
            {
                XPathExpression xpath = XPathExpression.Compile("child::" + gsdmlNS.GSDMLNS + "Const", gsdmlNS.Manager);
                List<DataSection> list = new List<DataSection>();
                foreach (XPathNavigator constNode in this.rdoNode.Select(xpath))
                {
                    // ByteOffset is parsed with UInt32.Parse, so a missing or malformed attribute
                    // throws a FormatException that reaches the public Validate as an internal
                    // exception.
                    string byteOffset = constNode.GetAttribute("ByteOffset", "");
                    string data = constNode.GetAttribute("Data", "");
                    // currently this function only takes octet type data.
                    uint uiByteOffset = UInt32.Parse(byteOffset);
                    // The section's size is taken from the OctetStringItem built from the Data
                    // text.
                    OctetStringItem osItem = new OctetStringItem(uiByteOffset, data);
                    // The cloned element is kept as the tag so that an overlap error can point at
                    // both colliding elements.
                    DataSection ds = new DataSection(osItem, constNode.Clone());
                    // A section whose end exceeds Length is reported but still added, so it also
                    // takes part in the overlap check.
                    ValidateEndByte(ds, constNode);
                    list.Add(ds);
                }

                // Only the first overlap found in the sorted list is reported.
                ValidateDataSections(list);
            }

            private void ValidateRefElements()
            {
                XPathExpression xpath = XPathExpression.Compile("child::" + gsdmlNS.GSDMLNS + "Ref", gsdmlNS.Manager);
                List<DataSection> list = new List<DataSection>();

                foreach (XPathNavigator refNode in this.rdoNode.Select(xpath))
                {
                    DataTypeEnumT dataType;
                    UInt32 byteOffset;
                    UInt16 byteLength;
                    Byte bitOffset;
                    Byte bitLength;
                    // retrieve DataTypes as well as data for Const elements.
                    // if there is any inconsistency in DataTypes, any attributes,
                    // validation procedure should not go forward,
                    // because they require the results of ValidateDataType;
                    bool proceed = ValidateDataType(refNode, out dataType, out byteOffset, out byteLength, out bitOffset, out bitLength);
                    // A Ref whose type-related attributes failed is left out of the end-byte and
                    // overlap checks, and its default value is not tested.
                    if (proceed)
                    {
                        // DataItem.Create turns the type and geometry into a typed item whose
                        // offsets and lengths drive DataSection's bit arithmetic.
                        DataItem item = DataItem.Create(dataType, byteOffset, byteLength, bitOffset, bitLength);
                        DataSection ds = new DataSection(item, refNode.Clone());
                        ValidateEndByte(ds, refNode);
                        list.Add(ds);
                        // The default value is checked only after the section has been listed, so
                        // a bad default never affects the layout checks.
                        ValidateDefaultValue(refNode, item);
                    }
                }
                ValidateDataSections(list);
            }
            /// <summary>
            /// check if the data sections does not overlap.
            /// </summary>
            /// <param name="list"> list of data sections.</param>
            private bool ValidateDataSections(List<DataSection> list)
            {
                UInt32 byteOffset, bitOffset;
                object tag1, tag2;
                // ContainsOverlaps sorts the list in place. The offsets it returns belong to the
                // later of the two colliding sections.
                if (DataSection.ContainsOverlaps(list, out byteOffset, out bitOffset, out tag1, out tag2))
                {
                    XPathNavigator node1 = tag1 as XPathNavigator;
                    XPathNavigator node2 = tag2 as XPathNavigator;
                    // node1.Name is the element name, so the message shows which kind of element
                    // collided.
                    OnValidationError(new OverlappedDataException(rdoNode, node1.Name, byteOffset, bitOffset, node1, node2));
                    return false;
                }

                return true;
            }

            /// <summary>
            /// check if the attributes conform each other.
            /// </summary>
            /// <param name="dataSection">data section to check</param>
            /// <param name="node"> corresponding XPath navigator</param>
            /// <returns>true: if validation goes smoothly, false: otherwise</returns>
            private bool ValidateEndByte(DataSection dataSection, XPathNavigator node)
            {
                // The last allowed byte index is Length - 1, and the section's last bit divided by
                // 8 gives its last byte. With Length 4, bytes 0..3 are allowed; a section starting
                // at bit 24 with 16 bits ends at bit 39, which is byte 4, and is reported.
                UInt32 maxEndByte = length - 1;
                UInt32 endByte = dataSection.EndBit / 8;
                if (endByte > maxEndByte)
                {
                    // The error carries the allowed range 0..maxEndByte and the computed end byte,
                    // and points at the offending element.
                    OnValidationError(new OutOfRangeDataException(node.Clone(), 0, maxEndByte, endByte));
                    return false;
                }

                return true;
            }

            /// <summary>
            /// validate if the attributes matches respective data type.
            /// </summary>
            /// <param name="refNode">Ref element XPath navigator</param>
            /// <param name="dataType">(Output) data type for this Ref element</param>
            /// <returns>true: if validation goes smoothly, false: otherwise</returns>
            private bool ValidateDataType(XPathNavigator refNode, out DataTypeEnumT dataType, out uint byteOffset, out ushort byteLength, out byte bitOffset, out byte bitLength)
            {
                bool returnValue = true;

                // The outputs start at zero so the caller gets defined values even when the method
                // returns false.
                byteOffset = 0;
                byteLength = 0;
                bitOffset = 0;
                bitLength = 0;

                // The parsed type decides which attributes are read: only VisibleString and
                // OctetString read Length, and only Bit and BitArea read BitOffset and BitLength.
                dataType = GSDMLHelpers.ParseDataType(refNode.GetAttribute("DataType", ""));
                string attrByteOffset = refNode.GetAttribute("ByteOffset", "");
                if (attrByteOffset != String.Empty)
                {
                    // An omitted ByteOffset counts as 0.
                    byteOffset = Convert.ToUInt32(attrByteOffset);
                }

                // Attribute "Length" and "ByteLength" are equivalent.
                string attrByteLength = refNode.GetAttribute("Length", "");


                switch (dataType)
                {
                    // length has to be specified for VisibleString and OctetString data types.
                    case DataTypeEnumT.VisibleString:
                    case DataTypeEnumT.OctetString:
                        // Length is required for these types. Without it, the method returns false
                        // and the Ref is left out of the later checks.
                        if (attrByteLength == string.Empty)
                        {
                            returnValue = false;
                            OnValidationError(new MissingLengthAttributeException(refNode));
                        }
                        else
                        {
                            // A Length above 65535 makes Convert.ToUInt16 throw OverflowException,
                            // which is not caught in this class.
                            byteLength = Convert.ToUInt16(attrByteLength);
                        }
                        break;
                    // length should be specified for bit-area elements (BitOffset (0..7) and BitLength (1..15))
                    case DataTypeEnumT.Bit:
                    case DataTypeEnumT.BitArea:
                        // check the bit offset
                        // attrBitOffset and attrBitLength should be treated as string of integer values here.
                        // Because their original value may be beyond the range of byte type.
                        // For example, string "256" cannot be cast into byte (System.OverflowException)
                        string attrBitOffset = refNode.GetAttribute("BitOffset", "");
                        string attrBitLength = refNode.GetAttribute("BitLength", "");

                        // BitOffset defaults to 0 when it is omitted.
                        bitOffset = DefaultBitOffset;
                        if (attrBitOffset != string.Empty)
                        {
                            bitOffset = Convert.ToByte(attrBitOffset);
                        }

                        bitLength = DefaultBitLength;
                        // BitLength is read only for BitArea, so a Bit element always occupies one
                        // bit, even if it carries a BitLength attribute.
                        if (dataType == DataTypeEnumT.BitArea && attrBitLength != string.Empty)
                        {
                            bitLength = Convert.ToByte(attrBitLength);
                        }

                        // the fields within a byte of which is not specified is supplemented with zeroes.
                        // such a results of checking BitField is already made in Schema validation done before
                        // this procedure.
                        if (bitOffset < MinimumBitOffset || bitOffset > MaximumBitOffset)
                        {
                            // The clone is moved onto the attribute so that the error points at
                            // BitOffset itself, while refNode stays on the Ref element.
                            XPathNavigator bitOffsetNode = refNode.Clone();
                            bitOffsetNode.MoveToAttribute("BitOffset", "");
                            returnValue = false;
                            // For example, BitOffset 9 is reported with the bounds 0..7, and
                            // returnValue turns false, so the Ref is left out of the later checks.
                            OnValidationError(new OutOfRangeException(bitOffsetNode, MinimumBitOffset, MaximumBitOffset, bitOffset));
                        }

                        // For example, a BitArea with BitLength 16 fails here and is likewise left
                        // out.
                        if (bitLength < MinimumBitLength || bitLength > MaximumBitLength)
                        {
                            XPathNavigator bitLengthNode = refNode.Clone();
                            bitLengthNode.MoveToAttribute("BitLength", "");
                            returnValue = false;
                            OnValidationError(new OutOfRangeException(bitLengthNode, MinimumBitLength, MaximumBitLength, bitLength));
                        }
                        break;
                    // for other data types, "length" attribute should not be specified.
                    default:
                        // Length on any other type is reported, but returnValue stays true. The
                        // Ref is still laid out, with byteLength left at 0 so the type determines
                        // its size.
                        if (attrByteLength != string.Empty)
                        {
                            XPathNavigator lengthNode = refNode.Clone();
                            lengthNode.MoveToAttribute("Length", "");
                            OnValidationError(new OptionalAttributeNotUseException(lengthNode));
                        }
                        break;
                }

                return returnValue;
            }

            /// <summary>
            /// check if default value conforms to this data type.
            /// </summary>
            /// <param name="refNode"> Ref element for the corresponding RecordDataItem</param>
            /// <param name="dataItem"> data item for this Ref element</param>
            /// <returns> true : if validation goes smoothly. false: otherwise</returns>
            private bool ValidateDefaultValue(XPathNavigator refNode, DataItem dataItem)
            {
                bool returnValue = true;

                // Only numeric items get allowed-value restrictions; for other types, only the
                // DefaultValue parse below runs.
                NumericItem numericItem = dataItem as NumericItem;
                if (numericItem != null)
                {
                    // if Allowed Values exist, set allowed value range recorded in the data type item.
                    String allowedValues = refNode.GetAttribute("AllowedValues", "");
                    if (allowedValues != String.Empty)
                    {
                        try
                        {
                            // The AllowedValues text narrows the item's accepted set. An
                            // OverflowException, raised when the text does not fit the data type's
                            // range, is reported; other exceptions are not caught here.
                            numericItem.RestrictAllowedValues(allowedValues);
                        }
                        catch (OverflowException ex)
                        {
                            OnValidationError(new InvalidRangeException(refNode, "Allowed Values", allowedValues, "Data Type Range", numericItem.DataTypeRange, ex));
                        }
                    }

                    String valueItemTarget = refNode.GetAttribute("ValueItemTarget", "");
                    string valueName = "";
                    if (valueItemTarget != String.Empty)
                    {
                        // With a ValueItemTarget, the Content values of the referenced item's
                        // assignments are joined with spaces and applied through a second
                        // RestrictAllowedValues call. For example, contents 1, 2 and 5 become "1 2
                        // 5 ".
                        ValueItemT valueItem = 
                            parent.ObjectTree.GetValueItem(valueItemTarget);
                        if (valueItem.Assignments != null)
                        {
                            StringBuilder sb = new StringBuilder(200);
                            foreach(ValueAssignmentsTAssign assignment in valueItem.Assignments)
                            {
                                sb.Append(assignment.Content);
                                sb.Append(" ");

                            }
                            numericItem.RestrictAllowedValues(sb.ToString());
                        }
                    }

                    // just for confirmation that some values are allowed.
                    if (numericItem.NoAllowedValues)
                    {
                        // Reported when the restrictions leave no value at all that the item could
                        // take.
                        OnValidationError(new NoAllowedValuesException(refNode, allowedValues, valueName, numericItem.DataTypeRange.ToString()));
                    }
                }

                // check if default value can be loaded consistently with respect to related attributes.
                string valueString = refNode.GetAttribute("DefaultValue", "");
                try
                {
                    // Assigning through ValueAsString parses DefaultValue and, for numeric items,
                    // tests it against the restricted set built above.
                    dataItem.ValueAsString = valueString;
                }
                catch (FormatException ex)
                {
                    // FormatException means the text could not be parsed for this data type.
                    OnValidationError(new InvalidDefaultValueException(refNode, valueString, ex));
                }
                catch (ArgumentException ex)
                {
                    // the setter for ValueAsString validates if an assigned value is within 
                    // the allowed range, so Allowed Values are taken into account here.
                    if (ex.ParamName == "value")
                    {
                        OnValidationError(new InvalidDefaultValueException(refNode, valueString, ex));
                    }
                    else
                    {   // something wrong, if this happens
                        // An ArgumentException for any other parameter is rethrown and reaches the
                        // public Validate as an internal exception.
                        throw ex;
                    }
                }
                catch (OverflowException ex)
                {
                    // OverflowException means the text could be read but does not fit the data
                    // type.
                    OnValidationError(new InvalidDefaultValueException(refNode, valueString, ex));
                }

                return returnValue;
            }

            #endregion
        }


        /// <summary>
        /// The bit span one Const or Ref occupies inside the record, with its source element as the
        /// tag. Sorting orders sections by byte offset, then bit offset, then byte length, then bit
        /// length.
        /// </summary>
        private class DataSection : IComparable<DataSection>
        {
            object tag;

            DataItem dataItem;
            public DataItem DataItem
            {
                get
                {
                    return dataItem;
                }
            }
            /// <summary>
            /// Absolute first bit; for example, ByteOffset 2 with BitOffset 3 starts at bit 19.
            /// </summary>
            public UInt32 StartBit
            {
                get
                {
                    return DataItem.ByteOffset * 8 + DataItem.BitOffset;
                }
            }

            // the data type which does not use "length" attribute implicitly has byteLength 
            // and bitLength equal to zero. In this case, its length is defined by 
            // the data type itslef.
            public UInt32 LengthInBits
            {
                get
                {
                    // A bit length takes precedence over a byte length: a BitArea of 4 bits spans
                    // 4 bits, and an octet string of 3 bytes spans 24.
                    if (DataItem.BitLength != 0)
                    {
                        return DataItem.BitLength;
                    }
                    else
                    {
                        return (UInt32)(DataItem.ByteLength * 8);
                    }

                }
            }
            public UInt32 EndBit
            {
                get
                {
                    // Inclusive last bit; for example, a section starting at bit 19 with 4 bits
                    // ends at bit 22.
                    return StartBit + LengthInBits - 1;
                }
            }

            public object Tag
            {
                get
                {
                    return tag;
                }
                set
                {
                    tag = value;
                }
            }

            public DataSection(DataItem dataItem, object tag)
            {
                this.dataItem = dataItem;
                this.tag = tag;
            }

            /// <summary>
            /// Sorts the list in place and compares each section only with its next neighbour. Any
            /// section that overlaps a later one also overlaps its immediate successor in start
            /// order, so checking neighbours is enough. For example, sections spanning bits 0..15
            /// and 8..15 report byte 1, bit 0 of the second.
            /// </summary>
            public static bool ContainsOverlaps(List<DataSection> data, out UInt32 byteOffset,
                                                out UInt32 bitOffset, out object tag1, out object tag2)
            {
                byteOffset = 0; bitOffset = 0; tag1 = null; tag2 = null;
                data.Sort();
                for (int i = 0; i < data.Count - 1; i++)
                {
                    UInt32 nextStart = data[i + 1].StartBit;
                    if (nextStart <= data[i].EndBit)
                    {
                        tag1 = data[i].tag;
                        tag2 = data[i + 1].tag;
                        byteOffset = data[i + 1].DataItem.ByteOffset;
                        bitOffset = data[i + 1].DataItem.BitOffset;

                        return true;
                    }
                }
                return false;
            }

            #region IComparable<DataSection> Members
            /// <summary>
            /// Sections at the same byte and bit offset are ordered by length, shorter first. This
            /// changes only which pair is reported, not whether an overlap is found.
            /// </summary>
            public int CompareTo(DataSection obj)
            {
                int returnValue = DataItem.ByteOffset.CompareTo(obj.dataItem.ByteOffset);
                if (returnValue != 0)
                {
                    return returnValue;
                }
                else
                {
                    byte bitOffset = DataItem.BitOffset;
                    returnValue = bitOffset.CompareTo(obj.dataItem.BitOffset);
                    if (returnValue != 0)
                    {
                        return returnValue;
                    }
                    else
                    {
                        returnValue = DataItem.ByteLength.CompareTo(obj.DataItem.ByteLength);
                        if (returnValue != 0)
                        {
                            return returnValue;
                        }
                        else
                        {
                            returnValue = DataItem.BitLength.CompareTo(obj.DataItem.BitLength);
                            return returnValue;
                        }
                    }
                }
            }
            #endregion
        }
        #endregion
    }
}
