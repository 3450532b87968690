namespace ZENBELIO.PROFINET.GSDML.V2_2
{
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// A container for arbitrary XML elements.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/Common/2003/11/Primitives")]
public class LaxAnyT
{
	private XmlElement[] anyField;

	/// <summary>
	/// Gets or sets the contained elements.
	/// </summary>
	[XmlAnyElement]
	public XmlElement[] Any
	{
		get { return this.anyField; }
		set { this.anyField = value; }
	}
}

/// <summary>
/// A reference to another object.
/// </summary>
[Serializable]
[XmlInclude(typeof(ReferencePartOfT))]
[XmlInclude(typeof(HierarchyReferenceT))]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/Common/2003/11/Primitives")]
[XmlRoot("Reference", Namespace = "http://www.profibus.com/Common/2003/11/Primitives", IsNullable = false)]
public class ReferenceT
{
	private string refNameField;
	private string idField;
	private string nameField;
	private string targetField;
	private ReferenceTypeEnumT refTypeField;

	/// <summary>
	/// Initializes a new instance of the <see cref="ReferenceT"/> class.
	/// </summary>
	public ReferenceT()
	{
		this.refTypeField = ReferenceTypeEnumT.Ref;
	}

	/// <summary>
	/// Gets or sets the name of the reference.
	/// </summary>
	[XmlAttribute]
	public string RefName
	{
		get { return this.refNameField; }
		set { this.refNameField = value; }
	}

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
	/// Gets or sets the name.
	/// </summary>
	[XmlAttribute]
	public string Name
	{
		get { return this.nameField; }
		set { this.nameField = value; }
	}

	/// <summary>
	/// Gets or sets the target.
	/// </summary>
	[XmlAttribute]
	public string Target
	{
		get { return this.targetField; }
		set { this.targetField = value; }
	}

	/// <summary>
	/// Gets or sets the type of the reference.
	/// </summary>
	[XmlAttribute]
	[DefaultValue(ReferenceTypeEnumT.Ref)]
	public ReferenceTypeEnumT RefType
	{
		get { return this.refTypeField; }
		set { this.refTypeField = value; }
	}
}

/// <summary>
/// A reference to an object that this object is a part of.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/Common/2003/11/Primitives")]
[XmlRoot("ReferencePartOf", Namespace = "http://www.profibus.com/Common/2003/11/Primitives", IsNullable = false)]
public class ReferencePartOfT : ReferenceT
{
}

/// <summary>
/// A reference that contains nested references.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/Common/2003/11/Primitives")]
public class HierarchyReferenceT : ReferenceT
{
	private HierarchyReferenceT[] referenceField;

	/// <summary>
	/// Gets or sets the nested references.
	/// </summary>
	[XmlElement("Reference")]
	public HierarchyReferenceT[] Reference
	{
		get { return this.referenceField; }
		set { this.referenceField = value; }
	}
}

/// <summary>
/// A named feature.
/// </summary>
[Serializable]
[XmlInclude(typeof(FeatureReferenceT))]
[XmlInclude(typeof(ObjectHierarchyFeatureT))]
[XmlInclude(typeof(GlobalHierarchyFeatureT))]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/Common/2003/11/Primitives")]
[XmlRoot("Feature", Namespace = "http://www.profibus.com/Common/2003/11/Primitives", IsNullable = false)]
public class FeatureT
{
	private string nameField;

	/// <summary>
	/// Gets or sets the name.
	/// </summary>
	[XmlAttribute]
	public string Name
	{
		get { return this.nameField; }
		set { this.nameField = value; }
	}
}

/// <summary>
/// A reference to a feature.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/Common/2003/11/Primitives")]
[XmlRoot("FeatureReference", Namespace = "http://www.profibus.com/Common/2003/11/Primitives", IsNullable = false)]
public class FeatureReferenceT : FeatureT
{
	private string targetField;

	/// <summary>
	/// Gets or sets the target.
	/// </summary>
	[XmlAttribute]
	public string Target
	{
		get { return this.targetField; }
		set { this.targetField = value; }
	}
}

/// <summary>
/// A feature that describes the parents and children of an object.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/Common/2003/11/Primitives")]
[XmlRoot("Hierarchy", Namespace = "http://www.profibus.com/Common/2003/11/Primitives", IsNullable = false)]
public class ObjectHierarchyFeatureT : FeatureT
{
	private ReferenceT[] parentField;
	private ReferenceT[] childField;
	private LaxAnyT dataField;

	/// <summary>
	/// Gets or sets the parents.
	/// </summary>
	[XmlElement("Parent")]
	public ReferenceT[] Parent
	{
		get { return this.parentField; }
		set { this.parentField = value; }
	}

	/// <summary>
	/// Gets or sets the children.
	/// </summary>
	[XmlElement("Child")]
	public ReferenceT[] Child
	{
		get { return this.childField; }
		set { this.childField = value; }
	}

	/// <summary>
	/// Gets or sets the additional data.
	/// </summary>
	public LaxAnyT Data
	{
		get { return this.dataField; }
		set { this.dataField = value; }
	}
}

/// <summary>
/// The kind of a reference.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[XmlType(Namespace = "http://www.profibus.com/Common/2003/11/Primitives")]
public enum ReferenceTypeEnumT
{
	/// <summary>
	/// A plain reference.
	/// </summary>
	Ref,
}

/// <summary>
/// A feature that places an object in the global hierarchy.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.profibus.com/Common/2003/11/Primitives")]
public class GlobalHierarchyFeatureT : FeatureT
{
}

}
