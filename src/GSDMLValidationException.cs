using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;

namespace ZENBELIO.PROFINET.GSDML
{
   /// <summary>
   /// The base exception for all Validation related exceptions
   /// </summary>
   public class GSDMLValidationException : Exception, IComparable<GSDMLValidationException>
   {
      /// <summary>
      /// Constructs an exception when the inner exception is the cause
      /// </summary>
      /// <param name="message">The message to use</param>
      /// <param name="innerException">The inner exception to use</param>
      public GSDMLValidationException(string message, Exception innerException)
          : base(message, innerException)
      {
      }

      /// <summary>
      /// Construct a GSDML Exception
      /// </summary>
      /// <param name="node">The node that caused the error</param>
      /// <param name="message">The message explaining the exception</param>
      /// <param name="severity">The severity (Warning, Error) of the exception</param>
      public GSDMLValidationException(XPathNavigator node, string message, XmlSeverityType severity)
          : base(BuildMessage(node, message, severity))
      {
         this.hasLineInfo = GSDMLValidationException.GetLineInfo(node, out this.lineNumber, out this.linePosition);
         this.severity = severity;
      }
      
      /// <summary>
      /// Construct a GSDML Exception with a known cause
      /// </summary>
      /// <param name="node">The node that caused the error</param>
      /// <param name="message">The message explaining the exception</param>
      /// <param name="severity">The severity (Warning, Error) of the exception</param>
      /// <param name="innerException">The exception that first caused this one</param>
      public GSDMLValidationException(XPathNavigator node, string message, XmlSeverityType severity, Exception innerException)
          : base(BuildMessage(node, message, severity), innerException)
      {
         this.hasLineInfo = GSDMLValidationException.GetLineInfo(node, out this.lineNumber, out this.linePosition);
         this.severity = severity;
      }

      /// <summary>
      /// Construct a GSDML Exception from an XML Schema Validation Exception
      /// </summary>
      /// <param name="e">The schema validation exception</param>
      /// <param name="severity">The severity (Warning, Error) of the exception</param>
      public GSDMLValidationException(System.Xml.Schema.XmlSchemaException e, XmlSeverityType severity)
          : base(BuildMessage(e, severity), e)
      {
         this.hasLineInfo = true;
         this.lineNumber = e.LineNumber;
         this.linePosition = e.LinePosition;
         this.severity = severity;
      }

      /// <summary>
      /// Get the location (line, position) of the referenced node
      /// </summary>
      /// <param name="node">The node to find the position of</param>
      /// <returns>The line number and position in LN:LPOS format if found</returns>
      public static string GetLocation(XPathNavigator node)
      {
         int lineNumber;
         int linePosition;

         if (GSDMLValidationException.GetLineInfo(node, out lineNumber, out linePosition))
         {
            return string.Format(Resources.ErrorMessages.Location, lineNumber, linePosition);
         } else
         {
            return Resources.ErrorMessages.NoLocation;
         }
      }

      /// <summary>
      /// Get the line info (line number, position) of the specified node if the node is an IXmlLineInfo.
      /// </summary>
      /// <param name="node">The node to find the line info for.</param>
      /// <param name="lineNumber">The line number</param>
      /// <param name="linePosition">The line position</param>
      /// <returns>True if line info was available, false otherwise.</returns>
      protected static bool GetLineInfo(XPathNavigator node, out int lineNumber, out int linePosition)
      {
         IXmlLineInfo lineInfo = node as IXmlLineInfo;

         if ((lineInfo != null) && (lineInfo.HasLineInfo()))
         {
            lineNumber = lineInfo.LineNumber;
            linePosition = lineInfo.LinePosition;
            return true;
         }
         else
         {
            lineNumber = 0;
            linePosition = 0;
            return false;
         }
      }
      
      #region "Build Exception Message"
      /// <summary>
      /// Build a full Exception Message from a node
      /// </summary>
      /// <param name="node">The node that caused this exception</param>
      /// <param name="message">The exceptions specific error message</param>
      /// <param name="severity">The severity of the exception</param>
      /// <returns>The full formatted message string</returns>
      private static string BuildMessage(XPathNavigator node, string message, XmlSeverityType severity)
      {
         string location = GSDMLValidationException.GetLocation(node);
         return BuildMessage(location, message, severity);
      }

      /// <summary>
      /// Build a full Exception Message from a schema exception
      /// </summary>
      /// <param name="e">The Schema exception that caused this exception</param>
      /// <param name="severity">The severity of the exception</param>
      /// <returns>The full formatted message string</returns>
      private static string BuildMessage(System.Xml.Schema.XmlSchemaException e, XmlSeverityType severity)
      {
         string location = string.Format(Resources.ErrorMessages.Location,
                                                         e.LineNumber, e.LinePosition);
         return BuildMessage(location, e.Message, severity);
      }

      /// <summary>
      /// Build a full exception message from the specified items, using the message format in
      /// the Resources.
      /// </summary>
      /// <param name="location"></param>
      /// <param name="message"></param>
      /// <param name="severity"></param>
      /// <returns></returns>
      private static string BuildMessage(string location, string message, XmlSeverityType severity)
      {
         return string.Format(Resources.ErrorMessages.MessageFormat, 
                              SeverityString(severity), location, message);
      }

      /// <summary>
      /// Get a string representation of the severity enum
      /// </summary>
      /// <param name="severity">The severity enum to get the string from.</param>
      /// <returns>A string representation of the severity.</returns>
      private static string SeverityString(XmlSeverityType severity)
      {
         switch (severity)
         {
            case XmlSeverityType.Error: 
               return Resources.ErrorMessages.Error;
            case XmlSeverityType.Warning: 
               return Resources.ErrorMessages.Warning;
            default: 
               return string.Empty;
         }
      }
      #endregion

      /// <summary>
      /// String representation
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         return this.Message;
      }

      #region IComparable<GSDMLValidationException> Members

      /// <summary>
      /// Compare this to another exception.  Sorts first by line number, then by line position, then by message
      /// </summary>
      /// <param name="other"></param>
      /// <returns></returns>
      public int CompareTo(GSDMLValidationException other)
      {
         int toReturn = 0;
         if (this.hasLineInfo && other.hasLineInfo)
         {
            toReturn = this.lineNumber.CompareTo(other.lineNumber);
            if (0 == toReturn)
            {
               toReturn = this.linePosition.CompareTo(other.linePosition);
               if (0 == toReturn)
               {
                  toReturn = this.Message.CompareTo(other.Message);
               }
            }
         }
         else
         {
            // Exceptions without line information come first.
            toReturn = this.hasLineInfo.CompareTo(other.hasLineInfo);
         }

         return toReturn;
      }

      #endregion

      private XmlSeverityType severity;
      private int lineNumber;
      private int linePosition;
      private bool hasLineInfo = false;
   }

   /// <summary>
   /// This class is thrown when a general GSDML Schema Validation error occurs
   /// </summary>
   public class GSDMLSchemaValidationException : GSDMLValidationException
   {
      /// <summary>
      /// Construct a GSDML Schema Validation
      /// </summary>
      /// <param name="schemaError">The schema validation event that reported the error</param>
      public GSDMLSchemaValidationException(ValidationEventArgs schemaError) :
         base(schemaError.Exception, schemaError.Severity)
      {
      }

   }

   /// <summary>
   /// This class is thrown when a general GSDML Validation error occurs
   /// </summary>
   public class GSDMLXPathValidationException : GSDMLValidationException
   {
      /// <summary>
      /// Construct a GSDML Exception
      /// </summary>
      /// <param name="node">The node that caused the error</param>
      /// <param name="message">The message explaining the exception</param>
      public GSDMLXPathValidationException(XPathNavigator node, string message)
          : base(node, message, XmlSeverityType.Error)
      {
      }

      /// <summary>
      /// Construct a GSDML Exception
      /// </summary>
      /// <param name="node">The node that caused the error</param>
      /// <param name="message">The message explaining the exception</param>
      /// <param name="innerException">The exception that first caused this one</param>
      public GSDMLXPathValidationException(XPathNavigator node, string message, Exception innerException)
          : base(node, message, XmlSeverityType.Error, innerException)
      {
      }

      /// <summary>
      /// Construct a GSDML Exception
      /// </summary>
      /// <param name="node">The node that caused the error</param>
      /// <param name="message">The message explaining the exception</param>
      /// <param name="severity">The severity (Warning, Error) of the exception</param>
      public GSDMLXPathValidationException(XPathNavigator node, string message, XmlSeverityType severity)
          : base(node, message, severity)
      {
      }
   }

   /// <summary>
   /// This exception is thrown if the filename of a GSDML file does not adhere to the file name format
   /// </summary>
   public class GSDMLInvalidFilenameException : GSDMLValidationException
   {
      /// <summary>
      /// Construct an exception for an invalid GSDML file name
      /// </summary>
      /// <param name="e">The exception reporting the invalid file name</param>
      public GSDMLInvalidFilenameException(GSDMLHelpers.InvalidGSDMLFilenameException e) :
         base(BuildMessage(e), e)
      {
      }

      /// <summary>
      /// Build a formatted message for this exception
      /// </summary>
      /// <returns></returns>
      private static string BuildMessage(GSDMLHelpers.InvalidGSDMLFilenameException e)
      {
         return string.Format(Resources.ErrorMessages.InvalidFileName, e.Filename);
      }
   }

   /// <summary>
   /// This exception is thrown if the version of a GSDML file is incompatible with this tool
   /// </summary>
   public class GSDMLUnsupportedVersionException : GSDMLValidationException
   {
      /// <summary>
      /// Construct an exception for an unsupported GSDML version
      /// </summary>
      /// <param name="e">The exception reporting the unsupported version</param>
      public GSDMLUnsupportedVersionException(GSDMLHelpers.UnsupportedGSDMLVersionException e) :
         base(BuildMessage(e), e)
      {
      }

      /// <summary>
      /// Build a formatted message for this exception
      /// </summary>
      /// <returns></returns>
      private static string BuildMessage(GSDMLHelpers.UnsupportedGSDMLVersionException e)
      {
         return string.Format(Resources.ErrorMessages.UnsupportedFileVersion, e.Version, e.Filename);
      }
   }

   /// <summary>
   /// This exception is thrown if a DataType attribute is missing
   /// </summary>
   public class MissingLengthAttributeException : GSDMLXPathValidationException
   {
      /// <summary>
      /// Construct an exception from a missing attribute
      /// </summary>
      /// <param name="node">The node that caused the error</param>
      public MissingLengthAttributeException(XPathNavigator node)
         : base(node, BuildMessage(node))
      {
         this.type = node.GetAttribute("DataType", "");
      }

      /// <summary>
      /// Build a message from the invalid DataType
      /// </summary>
      /// <param name="node"></param>
      /// <returns></returns>
      private static string BuildMessage(XPathNavigator node)
      {
         return string.Format(Resources.ErrorMessages.MissingLengthAttribute, node.GetAttribute("DataType", ""));
      }

      

      private string type;
   }

   /// <summary>
   /// This exception is thrown if a subset value is not found within a set
   /// </summary>
   public class InvalidSetException : GSDMLXPathValidationException
   {
      /// <summary>
      /// Construct a GSDML Exception
      /// </summary>
      /// <param name="node">The node that caused the error</param>
      /// <param name="subsetName">The subset value element/attributes name</param>
      /// <param name="subsetValue">The value that does not exist in the set</param>
      /// <param name="parentSetName">The element/attributes name of the set</param>
      /// <param name="parentSetValue">The set value</param>
      /// <param name="innerException">Any inner exception that caused this one</param>
      public InvalidSetException(XPathNavigator node, string subsetName, string subsetValue, 
                                   string parentSetName, string parentSetValue, Exception innerException) :
         base(node, BuildMessage(node, subsetName, subsetValue, parentSetName, parentSetValue), innerException)
      {
         this.parentSetName = parentSetName;
         this.parentSetValue = parentSetValue;
         this.subsetName = subsetName;
         this.subsetValue = subsetValue;
      }

      /// <summary>
      /// Construct a GSDML Exception
      /// </summary>
      /// <param name="node">The node that caused the error</param>
      /// <param name="subsetName">The subset value element/attributes name</param>
      /// <param name="subsetValue">The value that does not exist in the set</param>
      /// <param name="parentSetName">The element/attributes name of the set</param>
      /// <param name="parentSetValue">The set value</param>
      public InvalidSetException(XPathNavigator node, string subsetName, string subsetValue, 
                                   string parentSetName, string parentSetValue) :
         base(node, BuildMessage(node, subsetName, subsetValue, parentSetName, parentSetValue))
      {
         this.parentSetName = parentSetName;
         this.parentSetValue = parentSetValue;
         this.subsetName = subsetName;
         this.subsetValue = subsetValue;
      }

      /// <summary>
      /// Build a message from the subset node, subset value, parent set name, and parent set value
      /// </summary>
      /// <param name="node">The node that caused the exception</param>
      /// <param name="subsetName">The name of the subset reference</param>
      /// <param name="subsetValue">The subset reference value</param>
      /// <param name="parentSetName">The name of the parent set</param>
      /// <param name="parentSetValue">The value of the set</param>
      /// <returns></returns>
      private static string BuildMessage(XPathNavigator node, string subsetName, string subsetValue, string parentSetName, string parentSetValue)
      {
         return string.Format(Resources.ErrorMessages.InvalidSet, subsetName, subsetValue, parentSetName, parentSetValue);
      }

      private string parentSetName;
      private string parentSetValue;
      private string subsetName;
      private string subsetValue;
   }
      

   /// <summary>
   /// This exception is thrown if a subslot range contains slots that are not present in the referenced module
   /// </summary>
   public class InvalidRangeException : InvalidSetException
   {
      /// <summary>
      /// Construct a InvalidRangeException
      /// </summary>
      /// <param name="node">The node that caused the error</param>
      /// <param name="subsetSlotListName">The attribute name</param>
      /// <param name="subsetSlotList">The subslot range</param>
      /// <param name="slotListName">The referenced module name</param>
      /// <param name="slotList">The referenced module subslot range</param>
      /// <param name="innerException">Any inner exception that caused this one</param>
      public InvalidRangeException(XPathNavigator node, string subsetSlotListName, 
                                 string subsetSlotList, string slotListName, string slotList, Exception innerException) :
         base(node, subsetSlotListName, subsetSlotList, 
                      slotListName, slotList, innerException)
      {
      }
   }

   /// <summary>
   /// This exception is thrown if a subslot range contains slots that are not present in the referenced module
   /// </summary>
   public class InvalidSlotListException : InvalidSetException
   {
      /// <summary>
      /// Construct a InvalidSlotListException
      /// </summary>
      /// <param name="node">The node that caused the error</param>
      /// <param name="subsetSlotListName">The attribute name</param>
      /// <param name="subsetSlotList">The subslot range</param>
      /// <param name="slotListName">The referenced module name</param>
      /// <param name="slotList">The referenced module subslot range</param>
      public InvalidSlotListException(XPathNavigator node, string subsetSlotListName, 
                                 string subsetSlotList, string slotListName, string slotList) :
         base(node, subsetSlotListName, subsetSlotList, 
                      slotListName, slotList)
      {
      }
   }

   /// <summary>
   /// This exception is thrown if a slot in a module/subslot/submodule list does not get re-used properly when inserting modules into and existing slot
   /// </summary>
   public class SlotAlreadyFilledException : GSDMLXPathValidationException
   {
      /// <summary>
      /// Construct a SlotAlreadyFilledException
      /// </summary>
      /// <param name="slot">The slot the item is for</param>
      /// <param name="item">The item that fills the slot</param>
      /// <param name="existingSlotContent">The existingSlotContent that already fills the slot</param>
      public SlotAlreadyFilledException(int slot, XPathNavigator item, XPathNavigator existingSlotContent) :
         base(item, BuildMessage(slot, item, existingSlotContent))
      {
      }
      
      /// <summary>
      /// Build a message from the slot, the item and the existing slot content
      /// </summary>
      /// <param name="slot">The slot the item is for</param>
      /// <param name="item">The item that fills the slot</param>
      /// <param name="existingSlotContent">The existingSlotContent that already fills the slot</param>
      /// <returns></returns>
      protected static string BuildMessage(int slot, XPathNavigator item, XPathNavigator existingSlotContent)
      {
         return string.Format(Resources.ErrorMessages.SlotAlreadyFilled,
                              slot, GetSlotContent(item), 
                              GetSlotContent(existingSlotContent),
                              GSDMLXPathValidationException.GetLocation(existingSlotContent));
      }

      /// <summary>
      /// Get the string for a item, including specialized handling 
      /// for DeviceAccessPointItem and ModuleItemRef
      /// </summary>
      /// <param name="node"></param>
      /// <returns></returns>
      protected static string GetSlotContent(XPathNavigator node)
      {
         string output = node.Name;

         if (node.Name == "ModuleItemRef")
         {
            output += @"(ModuleItemTarget=""" + node.GetAttribute("ModuleItemTarget", "") + @""")";
         } else if (node.Name == "DeviceAccessPointItem")
         {
            output += @"(ID=""" + node.GetAttribute("ID", "") + @""")";
         }

         return output;
      }
   }

   /// <summary>
   /// This exception is thrown if a subslot in a module/subslot/submodule list does not get re-used properly when inserting modules into and existing slot
   /// </summary>
   public class SubslotAlreadyFilledException : GSDMLXPathValidationException
   {
      /// <summary>
      /// Construct a SubslotAlreadyFilledException
      /// </summary>
      /// <param name="slot">The slot the item is for</param>
      /// <param name="item">The item that fills the slot</param>
      /// <param name="existingSlotContent">The existingSlotContent that already fills the slot</param>
      public SubslotAlreadyFilledException(int slot, XPathNavigator item, XPathNavigator existingSlotContent) :
         base(item, BuildMessage(slot, item, existingSlotContent))
      {
      }
      
      /// <summary>
      /// Build a message from the subslot, the item and the existing subslot content
      /// </summary>
      /// <param name="slot">The slot the item is for</param>
      /// <param name="item">The item that fills the slot</param>
      /// <param name="existingSlotContent">The existingSlotContent that already fills the slot</param>
      /// <returns></returns>
      protected static string BuildMessage(int slot, XPathNavigator item, XPathNavigator existingSlotContent)
      {
         return string.Format(Resources.ErrorMessages.SubslotAlreadyFilled,
                              slot, GetSlotContent(item), 
                              GetSlotContent(existingSlotContent),
                              GSDMLValidationException.GetLocation(existingSlotContent));
      }

      /// <summary>
      /// Get the string for a item, including specialized handling 
      /// for SubmoduleItemRef
      /// </summary>
      /// <param name="node"></param>
      /// <returns></returns>
      protected static string GetSlotContent(XPathNavigator node)
      {
         string output = node.Name;

         if (node.Name == "SubmoduleItemRef")
         {
            output += " SubmoduleItemTarget=\"" + node.GetAttribute("SubmoduleItemTarget", "") + '"';
         }

         return output;
      }
   }

   /// <summary>
   /// This exception is thrown if a invalid transfer sequence is found in a SubmoduleItem
   /// </summary>
   public class InvalidTransferSequenceException : GSDMLXPathValidationException
   {
      /// <summary>
      /// Identifies a specific TransferSequence exception
      /// </summary>
      public enum ErrorType
      {
         /// <summary>
         /// The TransferSequence must start at one for all data items.
         /// </summary>
         NotOneBased,
         /// <summary>
         /// All TransferSequence values must be continuous - 1,2,3 or 1,2,4 etc.
         /// </summary>
         NotContinuous,
         /// <summary>
         /// No value may be re-used in TransferSequence for a submodule
         /// </summary>
         Duplicates
      };

      /// <summary>
      /// Construct an exception from an invalid TransferSequence attribute
      /// </summary>
      /// <param name="node">The node that caused the error</param>
      /// <param name="type">The specific type of transfersequence exception</param>
      public InvalidTransferSequenceException(XPathNavigator node, ErrorType type)
         : base(node, BuildMessage(type))
      {
         this.type = type;
      }

      /// <summary>
      /// Build a exception string based on the exception type
      /// </summary>
      /// <param name="type">The type of transfer sequence exception</param>
      /// <returns>A string representing this type of exception</returns>
      private static string BuildMessage(ErrorType type)
      {
         switch (type)
         {
            case ErrorType.NotOneBased: 
               return Resources.ErrorMessages.TransferSequenceNotOneBased;
            case ErrorType.NotContinuous: 
               return Resources.ErrorMessages.TransferSequenceNotContinuous;
            case ErrorType.Duplicates: 
               return Resources.ErrorMessages.TransferSequenceContainsDuplicates;
            default: 
               throw new ArgumentException("", "type");
         }
      }

      private ErrorType type;
   }


   /// <summary>
   /// This exception is thrown if two data items overlap each other
   /// </summary>
   public class OverlappedDataException : GSDMLXPathValidationException
   {
      /// <summary>
      /// Construct a OverlappedDataException
      /// </summary>
      /// <param name="node">The node to cause the exception</param>
      /// <param name="type">The type of data item that overlaps</param>
      /// <param name="overlappedByte">The byte offset that they overlap at</param>
      /// <param name="overlappedBit">The bit offset within the byte that they overlap at</param>
      /// <param name="data1">The first item that overlaps</param>
      /// <param name="data2">The second item that overlaps</param>
      public OverlappedDataException(XPathNavigator node, string type, uint overlappedByte, uint overlappedBit, 
                                        XPathNavigator data1, XPathNavigator data2) :
         base(node, BuildMessage(type, overlappedByte, overlappedBit, data1, data2))
      {
         this.overlappedByte = overlappedByte;
         this.overlappedBit = overlappedBit;
         this.type = type;
      }

      /// <summary>
      /// Build the full exception message
      /// </summary>
      /// <param name="type">The DataType of the items</param>
      /// <param name="overlappedByte">The byte that they overlap in</param>
      /// <param name="overlappedBit">The bit that they overlap in</param>
      /// <param name="data1">The first item that overlaps</param>
      /// <param name="data2">The second item that overlaps</param>
      /// <returns>A full exception message</returns>
      private static string BuildMessage(string type, uint overlappedByte, uint overlappedBit, XPathNavigator data1, XPathNavigator data2)
      {
         return string.Format(Resources.ErrorMessages.DataOverlap,
                              type, overlappedByte, overlappedBit, 
                              GSDMLValidationException.GetLocation(data1),
                              GSDMLValidationException.GetLocation(data2));
      }

      private uint overlappedByte;
      private uint overlappedBit;
      private string type;
   }

   /// <summary>
   /// This type is thrown if data items are out of the range of their containing submodule
   /// </summary>
   public class OutOfRangeDataException : GSDMLXPathValidationException
   {
      /// <summary>
      /// Construct that message from the node, min, max, and value
      /// </summary>
      /// <param name="node">The node that caused the exception</param>
      /// <param name="min">The minimum range that the value should be in</param>
      /// <param name="max">The maximum range that the value should be in</param>
      /// <param name="value">The value that was out of the range</param>
      public OutOfRangeDataException(XPathNavigator node, uint min, uint max, uint value) :
         base(node, BuildMessage(node, min, max, value))
      {
         minimum = min;
         maximum = max;
         this.value = value;
      }

      /// <summary>
      /// Build a full message from the specified items
      /// </summary>
      /// <param name="node">The node that was out of range</param>
      /// <param name="min">The minimum value it should be</param>
      /// <param name="max">The maximum value it should be</param>
      /// <param name="value">The value</param>
      /// <returns></returns>
      private static string BuildMessage(XPathNavigator node, uint min, uint max, uint value)
      {
         return string.Format(Resources.ErrorMessages.OutOfRangeData, 
               node.Name, value, min, max);
      }

      private uint minimum;
      private uint maximum;
      private uint value;
   }

   /// <summary>
   /// This type is thrown if a submodule has an out of range value
   /// </summary>
   public class OutOfRangeException : GSDMLXPathValidationException
   {
      /// <summary>
      /// Construct that message from the node, min, max, and value
      /// </summary>
      /// <param name="node">The node that caused the exception</param>
      /// <param name="min">The minimum range that the value should be in</param>
      /// <param name="max">The maximum range that the value should be in</param>
      /// <param name="value">The value that was out of the range</param>
      public OutOfRangeException(XPathNavigator node, decimal min, decimal max, decimal value) :
         base(node, BuildMessage(node, min, max, value))
      {
         minimum = min;
         maximum = max;
         this.value = value.ToString();
      }

      /// <summary>
      /// Construct that message from the node, min, max, and value
      /// </summary>
      /// <param name="node">The node that caused the exception</param>
      /// <param name="min">The minimum range that the value should be in</param>
      /// <param name="max">The maximum range that the value should be in</param>
      /// <param name="value">The value that was out of the range</param>
      public OutOfRangeException(XPathNavigator node, decimal min, decimal max, string value) :
         base(node, BuildMessage(node, min, max, value))
      {
         minimum = min;
         maximum = max;
         this.value = value;
      }

      /// <summary>
      /// Build a full message from the specified items
      /// </summary>
      /// <param name="node">The node that was out of range</param>
      /// <param name="min">The minimum value it should be</param>
      /// <param name="max">The maximum value it should be</param>
      /// <param name="value">The value</param>
      /// <returns></returns>
      private static string BuildMessage(XPathNavigator node, decimal min, decimal max, decimal value)
      {
         return string.Format(Resources.ErrorMessages.OutOfRange, 
               value, min, max, node.Name);
      }

      /// <summary>
      /// Build a full message from the specified items
      /// </summary>
      /// <param name="node">The node that was out of range</param>
      /// <param name="min">The minimum value it should be</param>
      /// <param name="max">The maximum value it should be</param>
      /// <param name="value">The value</param>
      /// <returns></returns>
      private static string BuildMessage(XPathNavigator node, decimal min, decimal max, string value)
      {
         return string.Format(Resources.ErrorMessages.OutOfRange,
               value, min, max, node.Name);
      }

      private decimal minimum;
      private decimal maximum;
      private string value;
   }

   /// <summary>
   /// This type is thrown if a submodule has an optional attribute that is not used
   /// </summary>
   public class OptionalAttributeNotUseException : GSDMLXPathValidationException
   {
      /// <summary>
      /// Construct a warning for an attribute that should not be used
      /// </summary>
      /// <param name="node">The attribute node that caused the warning</param>
      public OptionalAttributeNotUseException(XPathNavigator node)
         : base(node, BuildMessage(node), XmlSeverityType.Warning)
      {
         this.attributeName = node.Name;
      }

      /// <summary>
      /// Build a message from the attribute name
      /// </summary>
      /// <param name="node"></param>
      /// <returns></returns>
      private static string BuildMessage(XPathNavigator node)
      {
         return string.Format(Resources.ErrorMessages.OptionalAttributeNotUsed, node.Name);
      }

      string attributeName;
   }
}
