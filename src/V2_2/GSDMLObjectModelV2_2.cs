namespace ZENBELIO.PROFINET.GSDML.V2_2
{
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// The root of a GSDML file.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
[XmlRoot("ISO15745Profile", Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile", IsNullable = false)]
public class ISO15745Profile
{
	private ProfileBodyT profileBodyField;

	/// <summary>
	/// Gets or sets the body of the profile.
	/// </summary>
	public ProfileBodyT ProfileBody
	{
		get { return this.profileBodyField; }
		set { this.profileBodyField = value; }
	}
}

/// <summary>
/// The body of a GSDML profile.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class ProfileBodyT
{
	private ApplicationProcessT applicationProcessField;

	/// <summary>
	/// Gets or sets the application process.
	/// </summary>
	public ApplicationProcessT ApplicationProcess
	{
		get { return this.applicationProcessField; }
		set { this.applicationProcessField = value; }
	}
}

/// <summary>
/// The lists of items that a device description defines.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class ApplicationProcessT
{
	private DeviceAccessPointItemT[] deviceAccessPointListField;
	private ModuleItemT[] moduleListField;
	private SubmoduleItemT[] submoduleListField;
	private ValueItemT[] valueListField;
	private GraphicItemT[] graphicsListField;
	private CategoryListTCategoryItem[] categoryListField;
	private ExternalTextListT externalTextListField;

	/// <summary>
	/// Gets or sets the device access points.
	/// </summary>
	[XmlArrayItem("DeviceAccessPointItem", IsNullable = false)]
	public DeviceAccessPointItemT[] DeviceAccessPointList
	{
		get { return this.deviceAccessPointListField; }
		set { this.deviceAccessPointListField = value; }
	}

	/// <summary>
	/// Gets or sets the modules.
	/// </summary>
	[XmlArrayItem("ModuleItem", IsNullable = false)]
	public ModuleItemT[] ModuleList
	{
		get { return this.moduleListField; }
		set { this.moduleListField = value; }
	}

	/// <summary>
	/// Gets or sets the submodules.
	/// </summary>
	[XmlArrayItem("SubmoduleItem", IsNullable = false)]
	public SubmoduleItemT[] SubmoduleList
	{
		get { return this.submoduleListField; }
		set { this.submoduleListField = value; }
	}

	/// <summary>
	/// Gets or sets the value items.
	/// </summary>
	[XmlArrayItem("ValueItem", IsNullable = false)]
	public ValueItemT[] ValueList
	{
		get { return this.valueListField; }
		set { this.valueListField = value; }
	}

	/// <summary>
	/// Gets or sets the graphics.
	/// </summary>
	[XmlArrayItem("GraphicItem", IsNullable = false)]
	public GraphicItemT[] GraphicsList
	{
		get { return this.graphicsListField; }
		set { this.graphicsListField = value; }
	}

	/// <summary>
	/// Gets or sets the categories.
	/// </summary>
	[XmlArrayItem("CategoryItem", IsNullable = false)]
	public CategoryListTCategoryItem[] CategoryList
	{
		get { return this.categoryListField; }
		set { this.categoryListField = value; }
	}

	/// <summary>
	/// Gets or sets the texts of the file.
	/// </summary>
	public ExternalTextListT ExternalTextList
	{
		get { return this.externalTextListField; }
		set { this.externalTextListField = value; }
	}
}

/// <summary>
/// The texts of a GSDML file, in the primary language and in further languages.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class ExternalTextListT
{
	private ExternalTextT[] primaryLanguageField;
	private ExternalTextListTLanguage[] languageField;

	/// <summary>
	/// Gets or sets the texts in the primary language.
	/// </summary>
	[XmlArrayItem("Text", IsNullable = false)]
	public ExternalTextT[] PrimaryLanguage
	{
		get { return this.primaryLanguageField; }
		set { this.primaryLanguageField = value; }
	}

	/// <summary>
	/// Gets or sets the texts in further languages.
	/// </summary>
	[XmlElement("Language")]
	public ExternalTextListTLanguage[] Language
	{
		get { return this.languageField; }
		set { this.languageField = value; }
	}
}

/// <summary>
/// The texts in one further language.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class ExternalTextListTLanguage
{
	private string langField;
	private ExternalTextT[] textField;

	/// <summary>
	/// Gets or sets the language code.
	/// </summary>
	[XmlAttribute(Form = XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/XML/1998/namespace")]
	public string lang
	{
		get { return this.langField; }
		set { this.langField = value; }
	}

	/// <summary>
	/// Gets or sets the texts.
	/// </summary>
	[XmlElement("Text")]
	public ExternalTextT[] Text
	{
		get { return this.textField; }
		set { this.textField = value; }
	}
}

/// <summary>
/// One text of a language.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class ExternalTextT
{
	private string textIdField;
	private string valueField;

	/// <summary>
	/// Gets or sets the ID of the text.
	/// </summary>
	[XmlAttribute]
	public string TextId
	{
		get { return this.textIdField; }
		set { this.textIdField = value; }
	}

	/// <summary>
	/// Gets or sets the text.
	/// </summary>
	[XmlAttribute]
	public string Value
	{
		get { return this.valueField; }
		set { this.valueField = value; }
	}
}

/// <summary>
/// A value item: the help text and the named values of a parameter.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class ValueItemT
{
	private string idField;
	private LocalizableTextParameterT helpField;
	private ValueAssignmentsTAssign[] assignmentsField;

	/// <summary>
	/// Gets or sets the ID.
	/// </summary>
	[XmlAttribute]
	public string ID
	{
		get { return this.idField; }
		set { this.idField = value; }
	}

	/// <summary>
	/// Gets or sets the help text.
	/// </summary>
	public LocalizableTextParameterT Help
	{
		get { return this.helpField; }
		set { this.helpField = value; }
	}

	/// <summary>
	/// Gets or sets the named values.
	/// </summary>
	[XmlArrayItem("Assign", IsNullable = false)]
	public ValueAssignmentsTAssign[] Assignments
	{
		get { return this.assignmentsField; }
		set { this.assignmentsField = value; }
	}
}

/// <summary>
/// A named value.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class ValueAssignmentsTAssign
{
	private string contentField;
	private string textIdField;

	/// <summary>
	/// Gets or sets the value.
	/// </summary>
	[XmlAttribute]
	public string Content
	{
		get { return this.contentField; }
		set { this.contentField = value; }
	}

	/// <summary>
	/// Gets or sets the ID of the value's text.
	/// </summary>
	[XmlAttribute]
	public string TextId
	{
		get { return this.textIdField; }
		set { this.textIdField = value; }
	}
}

/// <summary>
/// A reference to a text.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class LocalizableTextParameterT
{
	private string textIdField;

	/// <summary>
	/// Gets or sets the ID of the text.
	/// </summary>
	[XmlAttribute]
	public string TextId
	{
		get { return this.textIdField; }
		set { this.textIdField = value; }
	}
}

/// <summary>
/// A category.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class CategoryListTCategoryItem
{
	private string idField;
	private string textIdField;

	/// <summary>
	/// Gets or sets the ID.
	/// </summary>
	[XmlAttribute]
	public string ID
	{
		get { return this.idField; }
		set { this.idField = value; }
	}

	/// <summary>
	/// Gets or sets the ID of the category's text.
	/// </summary>
	[XmlAttribute]
	public string TextId
	{
		get { return this.textIdField; }
		set { this.textIdField = value; }
	}
}

/// <summary>
/// A device access point.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class DeviceAccessPointItemT
{
	private string idField;

	/// <summary>
	/// Gets or sets the ID.
	/// </summary>
	[XmlAttribute]
	public string ID
	{
		get { return this.idField; }
		set { this.idField = value; }
	}
}

/// <summary>
/// A module.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class ModuleItemT
{
	private string idField;

	/// <summary>
	/// Gets or sets the ID.
	/// </summary>
	[XmlAttribute]
	public string ID
	{
		get { return this.idField; }
		set { this.idField = value; }
	}
}

/// <summary>
/// A graphic.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class GraphicItemT
{
	private string idField;

	/// <summary>
	/// Gets or sets the ID.
	/// </summary>
	[XmlAttribute]
	public string ID
	{
		get { return this.idField; }
		set { this.idField = value; }
	}
}

/// <summary>
/// A submodule.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class SubmoduleItemT
{
	private string idField;
	private RecordDataListT recordDataListField;

	/// <summary>
	/// Gets or sets the ID.
	/// </summary>
	[XmlAttribute]
	public string ID
	{
		get { return this.idField; }
		set { this.idField = value; }
	}

	/// <summary>
	/// Gets or sets the parameter records.
	/// </summary>
	public RecordDataListT RecordDataList
	{
		get { return this.recordDataListField; }
		set { this.recordDataListField = value; }
	}
}

/// <summary>
/// The parameter records of a submodule.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class RecordDataListT
{
	private ParameterRecordDataT[] parameterRecordDataItemField;

	/// <summary>
	/// Gets or sets the parameter records.
	/// </summary>
	[XmlElement("ParameterRecordDataItem")]
	public ParameterRecordDataT[] ParameterRecordDataItem
	{
		get { return this.parameterRecordDataItemField; }
		set { this.parameterRecordDataItemField = value; }
	}
}

/// <summary>
/// A parameter record.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class ParameterRecordDataT
{
	private uint lengthField;
	private ParameterRecordDataTRef[] refField;
	private RecordDataConstT[] constField;

	/// <summary>
	/// Gets or sets the length of the record in bytes.
	/// </summary>
	[XmlAttribute]
	public uint Length
	{
		get { return this.lengthField; }
		set { this.lengthField = value; }
	}

	/// <summary>
	/// Gets or sets the parameters of the record.
	/// </summary>
	[XmlElement("Ref")]
	public ParameterRecordDataTRef[] Ref
	{
		get { return this.refField; }
		set { this.refField = value; }
	}

	/// <summary>
	/// Gets or sets the constant data of the record.
	/// </summary>
	[XmlElement("Const")]
	public RecordDataConstT[] Const
	{
		get { return this.constField; }
		set { this.constField = value; }
	}
}

/// <summary>
/// A parameter in a record.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class ParameterRecordDataTRef
{
	private DataTypeEnumT dataTypeField;
	private uint byteOffsetField;
	private string bitOffsetField;
	private string bitLengthField;
	private ushort lengthField;
	private string defaultValueField;
	private string allowedValuesField;
	private string valueItemTargetField;
	private bool changeableField;
	private bool visibleField;

	/// <summary>
	/// Initializes a new instance of the <see cref="ParameterRecordDataTRef"/> class.
	/// </summary>
	public ParameterRecordDataTRef()
	{
		this.bitOffsetField = "0";
		this.bitLengthField = "1";
		this.changeableField = true;
		this.visibleField = true;
	}

	/// <summary>
	/// Gets or sets the data type.
	/// </summary>
	[XmlAttribute]
	public DataTypeEnumT DataType
	{
		get { return this.dataTypeField; }
		set { this.dataTypeField = value; }
	}

	/// <summary>
	/// Gets or sets the offset of the parameter in the record.
	/// </summary>
	[XmlAttribute]
	public uint ByteOffset
	{
		get { return this.byteOffsetField; }
		set { this.byteOffsetField = value; }
	}

	/// <summary>
	/// Gets or sets the offset of the first bit in its byte.
	/// </summary>
	[XmlAttribute]
	[DefaultValue("0")]
	public string BitOffset
	{
		get { return this.bitOffsetField; }
		set { this.bitOffsetField = value; }
	}

	/// <summary>
	/// Gets or sets the number of bits.
	/// </summary>
	[XmlAttribute]
	[DefaultValue("1")]
	public string BitLength
	{
		get { return this.bitLengthField; }
		set { this.bitLengthField = value; }
	}

	/// <summary>
	/// Gets or sets the number of bytes of a string.
	/// </summary>
	[XmlAttribute]
	public ushort Length
	{
		get { return this.lengthField; }
		set { this.lengthField = value; }
	}

	/// <summary>
	/// Gets or sets the default value.
	/// </summary>
	[XmlAttribute]
	public string DefaultValue
	{
		get { return this.defaultValueField; }
		set { this.defaultValueField = value; }
	}

	/// <summary>
	/// Gets or sets the allowed values.
	/// </summary>
	[XmlAttribute]
	public string AllowedValues
	{
		get { return this.allowedValuesField; }
		set { this.allowedValuesField = value; }
	}

	/// <summary>
	/// Gets or sets the ID of the value item.
	/// </summary>
	[XmlAttribute]
	public string ValueItemTarget
	{
		get { return this.valueItemTargetField; }
		set { this.valueItemTargetField = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the parameter can be changed.
	/// </summary>
	[XmlAttribute]
	[DefaultValue(true)]
	public bool Changeable
	{
		get { return this.changeableField; }
		set { this.changeableField = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the parameter is shown.
	/// </summary>
	[XmlAttribute]
	[DefaultValue(true)]
	public bool Visible
	{
		get { return this.visibleField; }
		set { this.visibleField = value; }
	}
}

/// <summary>
/// Constant data in a record.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public class RecordDataConstT
{
	private uint byteOffsetField;
	private string dataField;

	/// <summary>
	/// Gets or sets the offset of the data in the record.
	/// </summary>
	[XmlAttribute]
	public uint ByteOffset
	{
		get { return this.byteOffsetField; }
		set { this.byteOffsetField = value; }
	}

	/// <summary>
	/// Gets or sets the data as comma separated octets.
	/// </summary>
	[XmlAttribute]
	public string Data
	{
		get { return this.dataField; }
		set { this.dataField = value; }
	}
}

/// <summary>
/// The data types of a parameter.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[XmlType(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
public enum DataTypeEnumT
{
	/// <summary>
	/// Bit
	/// </summary>
	Bit,
	/// <summary>
	/// BitArea
	/// </summary>
	BitArea,
	/// <summary>
	/// Integer8
	/// </summary>
	Integer8,
	/// <summary>
	/// Integer16
	/// </summary>
	Integer16,
	/// <summary>
	/// Integer32
	/// </summary>
	Integer32,
	/// <summary>
	/// Integer64
	/// </summary>
	Integer64,
	/// <summary>
	/// Unsigned8
	/// </summary>
	Unsigned8,
	/// <summary>
	/// Unsigned16
	/// </summary>
	Unsigned16,
	/// <summary>
	/// Unsigned32
	/// </summary>
	Unsigned32,
	/// <summary>
	/// Unsigned64
	/// </summary>
	Unsigned64,
	/// <summary>
	/// Float32
	/// </summary>
	Float32,
	/// <summary>
	/// Float64
	/// </summary>
	Float64,
	/// <summary>
	/// Date
	/// </summary>
	Date,
	/// <summary>
	/// TimeOfDay with date indication
	/// </summary>
	[XmlEnum("TimeOfDay with date indication")]
	TimeOfDaywithdateindication,
	/// <summary>
	/// TimeOfDay without date indication
	/// </summary>
	[XmlEnum("TimeOfDay without date indication")]
	TimeOfDaywithoutdateindication,
	/// <summary>
	/// TimeDifference with date indication
	/// </summary>
	[XmlEnum("TimeDifference with date indication")]
	TimeDifferencewithdateindication,
	/// <summary>
	/// TimeDifference without date indication
	/// </summary>
	[XmlEnum("TimeDifference without date indication")]
	TimeDifferencewithoutdateindication,
	/// <summary>
	/// NetworkTime
	/// </summary>
	NetworkTime,
	/// <summary>
	/// NetworkTimeDifference
	/// </summary>
	NetworkTimeDifference,
	/// <summary>
	/// VisibleString
	/// </summary>
	VisibleString,
	/// <summary>
	/// OctetString
	/// </summary>
	OctetString,
}
}
