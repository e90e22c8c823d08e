using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.ExportImportHMX;

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXAdministrativeSession_info
{
   private string dateField;
   private string timeField;
   private string userField;

   [XmlAttribute]
   public string date
   {
      get => dateField;
      set => dateField = value;
   }

   [XmlAttribute]
   public string time
   {
      get => timeField;
      set => timeField = value;
   }

   [XmlAttribute]
   public string user
   {
      get => userField;
      set => userField = value;
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXIDDATA
{
   private string nAMEField;
   private string dATEField;
   private string sIGNATUREField;
   private string cOMMENTSField;

   public string NAME
   {
      get => nAMEField;
      set => nAMEField = value;
   }

   public string DATE
   {
      get => dATEField;
      set => dATEField = value;
   }

   public string SIGNATURE
   {
      get => sIGNATUREField;
      set => sIGNATUREField = value;
   }

   public string COMMENTS
   {
      get => cOMMENTSField;
      set => cOMMENTSField = value;
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXPOSITION
{
   private double dISTAPField;
   private bool mIDSHIPField;
   private string fromFrameField;
   private string toFrameField;

   public double DISTAP
   {
      get => dISTAPField;
      set => dISTAPField = value;
   }

   public bool MIDSHIP
   {
      get => mIDSHIPField;
      set => mIDSHIPField = value;
   }

   public string FromFrame
   {
      get => fromFrameField;
      set => fromFrameField = value;
   }

   public string ToFrame
   {
      get => toFrameField;
      set => toFrameField = value;
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXMATERIAL
{
   private double yIELDBOTTField;
   private double yIELDDECKField;
   private double yIELDBETWField;
   private double yIELDABDECKField;
   private bool yIELDABDECKFieldSpecified;
   private double hHSBOTTField;
   private bool hHSBOTTFieldSpecified;
   private double hHSDECKField;
   private bool hHSDECKFieldSpecified;

   public double YIELDBOTT
   {
      get => yIELDBOTTField;
      set => yIELDBOTTField = value;
   }

   public double YIELDDECK
   {
      get => yIELDDECKField;
      set => yIELDDECKField = value;
   }

   public double YIELDBETW
   {
      get => yIELDBETWField;
      set => yIELDBETWField = value;
   }

   public double YIELDABDECK
   {
      get => yIELDABDECKField;
      set => yIELDABDECKField = value;
   }

   [XmlIgnore]
   public bool YIELDABDECKSpecified
   {
      get => yIELDABDECKFieldSpecified;
      set => yIELDABDECKFieldSpecified = value;
   }

   public double HHSBOTT
   {
      get => hHSBOTTField;
      set => hHSBOTTField = value;
   }

   [XmlIgnore]
   public bool HHSBOTTSpecified
   {
      get => hHSBOTTFieldSpecified;
      set => hHSBOTTFieldSpecified = value;
   }

   public double HHSDECK
   {
      get => hHSDECKField;
      set => hHSDECKField = value;
   }

   [XmlIgnore]
   public bool HHSDECKSpecified
   {
      get => hHSDECKFieldSpecified;
      set => hHSDECKFieldSpecified = value;
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXCONTMEMBER
{
   private double dISTCLField;
   private double hBLField;

   public double DISTCL
   {
      get => dISTCLField;
      set => dISTCLField = value;
   }

   public double HBL
   {
      get => hBLField;
      set => hBLField = value;
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXMISC
{
   private Section2DLXMISCSTRUCTTYPE sTRUCTTYPEField;
   private double hSIDEField;
   private double sTDSPANField;
   private double sTDSPACEField;

   public Section2DLXMISCSTRUCTTYPE STRUCTTYPE
   {
      get => sTRUCTTYPEField;
      set => sTRUCTTYPEField = value;
   }

   public double HSIDE
   {
      get => hSIDEField;
      set => hSIDEField = value;
   }

   public double STDSPAN
   {
      get => sTDSPANField;
      set => sTDSPANField = value;
   }

   public double STDSPACE
   {
      get => sTDSPACEField;
      set => sTDSPACEField = value;
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXPANEL
{
   private string cORRUGATEDField;
   private double bENDEFFField;
   private double sHEAREFFField;
   private Section2DLXPANELSHAPE sHAPEField;
   private Section2DLXPANELPLATE[] pLATESField;
   private Section2DLXPANELLSTIFF[] lONGSField;
   private Section2DLXPANELCUTOUT[] cUTOUTSField;
   private Section2DLXPANELTSTIFF[] tRVSTIFFSField;
   private string nameField;

   public string CORRUGATED
   {
      get => cORRUGATEDField;
      set => cORRUGATEDField = value;
   }

   public double BENDEFF
   {
      get => bENDEFFField;
      set => bENDEFFField = value;
   }

   public double SHEAREFF
   {
      get => sHEAREFFField;
      set => sHEAREFFField = value;
   }

   public Section2DLXPANELSHAPE SHAPE
   {
      get => sHAPEField;
      set => sHAPEField = value;
   }

   [XmlArrayItem("PLATE", IsNullable = false)]
   public Section2DLXPANELPLATE[] PLATES
   {
      get => pLATESField;
      set => pLATESField = value;
   }

   [XmlArrayItem("LSTIFF", IsNullable = false)]
   public Section2DLXPANELLSTIFF[] LONGS
   {
      get => lONGSField;
      set => lONGSField = value;
   }

   [XmlArrayItem("CUTOUT", IsNullable = false)]
   public Section2DLXPANELCUTOUT[] CUTOUTS
   {
      get => cUTOUTSField;
      set => cUTOUTSField = value;
   }

   [XmlArrayItem("TSTIFF", IsNullable = false)]
   public Section2DLXPANELTSTIFF[] TRVSTIFFS
   {
      get => tRVSTIFFSField;
      set => tRVSTIFFSField = value;
   }

   [XmlAttribute]
   public string Name
   {
      get => nameField;
      set => nameField = value;
   }

   [XmlIgnore]
   public string ExternalName { get; set; }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXPANELSHAPE
{
   private Section2DLXPANELSHAPENODE nODEField;
   private Section2DLXPANELSHAPESEGMENT[] sEGMENTField;

   public Section2DLXPANELSHAPENODE NODE
   {
      get => nODEField;
      set => nODEField = value;
   }

   [XmlElement("SEGMENT")]
   public Section2DLXPANELSHAPESEGMENT[] SEGMENT
   {
      get => sEGMENTField;
      set => sEGMENTField = value;
   }

   public override string ToString()
   {
      try
      {
         if (SEGMENT != null && SEGMENT.Length > 1)
         {
            Section2DLXPANELSHAPESEGMENT last = SEGMENT[SEGMENT.Length - 1];
            return string.Format("2DLXPANEL {0}/{1} to {2}/{3}. {4} points. ",
               NODE.Y.ToString(), NODE.Z.ToString(), last.Y.ToString(), last.Z.ToString(), SEGMENT.Length + 1);
         }
      }
      catch
      {
      }

      return base.ToString();
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXPANELSHAPENODE
{
   private double yField;
   private double zField;
   private string valueField;

   [XmlAttribute]
   public double Y
   {
      get => yField;
      set => yField = value;
   }

   [XmlAttribute]
   public double Z
   {
      get => zField;
      set => zField = value;
   }

   [XmlText]
   public string Value
   {
      get => valueField;
      set => valueField = value;
   }

   public override string ToString()
   {
      return "[" + Y.ToString() + " / " + Z.ToString() + "]";
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXPANELSHAPESEGMENT
{
   private double yField;
   private double zField;
   private Level1Position positionField;
   private Level2Position girderField;
   private double radiusField;
   private string leftCompartmentField;
   private string rightCompartmentField;
   private string valueField;

   [XmlAttribute]
   public double Y
   {
      get => yField;
      set => yField = value;
   }

   [XmlAttribute]
   public double Z
   {
      get => zField;
      set => zField = value;
   }

   [XmlAttribute]
   public Level1Position Position
   {
      get => positionField;
      set => positionField = value;
   }

   [XmlAttribute]
   public Level2Position Girder
   {
      get => girderField;
      set => girderField = value;
   }

   [XmlAttribute]
   public double Radius
   {
      get => radiusField;
      set => radiusField = value;
   }

   [XmlAttribute]
   public string LeftCompartment
   {
      get => leftCompartmentField;
      set => leftCompartmentField = value;
   }

   [XmlAttribute]
   public string RightCompartment
   {
      get => rightCompartmentField;
      set => rightCompartmentField = value;
   }

   [XmlText]
   public string Value
   {
      get => valueField;
      set => valueField = value;
   }

   [XmlIgnore]
   public object __SegmentInfo { get; set; }

   public override string ToString()
   {
      if (Radius > 0d)
         return "[" + Y.ToString() + " / " + Z.ToString() + "] Radius=" + Radius.ToString();
      return "[" + Y.ToString() + " / " + Z.ToString() + "]";
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXPANELPLATE
{
   private double widthField;
   private PosRefCodeTypes refCodeField;
   private double thicknessField;
   private double yieldField;
   private int materialIdField;
   private bool materialIdFieldSpecified;
   private Materials materialField;
   private string externalTagField;
   private Section2DLXPANELPLATESide sideField;
   private bool sideFieldSpecified;
   private string valueField;

   [XmlAttribute]
   public double Width
   {
      get => widthField;
      set => widthField = value;
   }

   [XmlAttribute]
   public PosRefCodeTypes RefCode
   {
      get => refCodeField;
      set => refCodeField = value;
   }

   [XmlAttribute]
   public double Thickness
   {
      get => thicknessField;
      set => thicknessField = value;
   }

   [XmlAttribute]
   public double Yield
   {
      get => yieldField;
      set => yieldField = value;
   }

   [XmlAttribute]
   public int MaterialId
   {
      get => materialIdField;
      set => materialIdField = value;
   }

   [XmlIgnore]
   public bool MaterialIdSpecified
   {
      get => materialIdFieldSpecified;
      set => materialIdFieldSpecified = value;
   }

   [XmlAttribute]
   public Materials Material
   {
      get => materialField;
      set => materialField = value;
   }

   [XmlAttribute]
   public string ExternalTag
   {
      get => externalTagField;
      set => externalTagField = value;
   }

   [XmlAttribute]
   public Section2DLXPANELPLATESide Side
   {
      get => sideField;
      set => sideField = value;
   }

   [XmlIgnore]
   public bool SideSpecified
   {
      get => sideFieldSpecified;
      set => sideFieldSpecified = value;
   }

   [XmlText]
   public string Value
   {
      get => valueField;
      set => valueField = value;
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXPANELLSTIFF
{
   private StiffenerFrameData aftFrameField;
   private StiffenerFrameData fwdFrameField;
   private string nameField;
   private double positionField;
   private PosRefCodeTypes refCodeField;
   private int typeField;
   private string rusCodeField;
   private double hField;
   private double bfField;
   private double tField;
   private double tfField;
   private double webAngleField;
   private double flAngleField;
   private double spanField;
   private double yieldField;
   private int materialIdField;
   private bool materialIdFieldSpecified;
   private double kField;
   private bool buckStiffField;
   private string externalTagField;
   private double weldingTgapField;
   private bool weldingTgapFieldSpecified;
   private bool constructionTypeField;
   private bool constructionTypeFieldSpecified;
   private StiffenerYZContinuation yZContinuationField;
   private bool yZContinuationFieldSpecified;

   public StiffenerFrameData AftFrame
   {
      get => aftFrameField;
      set => aftFrameField = value;
   }

   public StiffenerFrameData FwdFrame
   {
      get => fwdFrameField;
      set => fwdFrameField = value;
   }

   [XmlAttribute]
   public string Name
   {
      get => nameField;
      set => nameField = value;
   }

   [XmlAttribute]
   public double Position
   {
      get => positionField;
      set => positionField = value;
   }

   [XmlAttribute]
   public PosRefCodeTypes RefCode
   {
      get => refCodeField;
      set => refCodeField = value;
   }

   [XmlAttribute]
   public int Type
   {
      get => typeField;
      set => typeField = value;
   }

   [XmlAttribute]
   public string RusCode
   {
      get => rusCodeField;
      set => rusCodeField = value;
   }

   [XmlAttribute]
   public double H
   {
      get => hField;
      set => hField = value;
   }

   [XmlAttribute]
   public double BF
   {
      get => bfField;
      set => bfField = value;
   }

   [XmlAttribute]
   public double T
   {
      get => tField;
      set => tField = value;
   }

   [XmlAttribute]
   public double TF
   {
      get => tfField;
      set => tfField = value;
   }

   [XmlAttribute]
   public double WebAngle
   {
      get => webAngleField;
      set => webAngleField = value;
   }

   [XmlAttribute]
   public double FlAngle
   {
      get => flAngleField;
      set => flAngleField = value;
   }

   [XmlAttribute]
   public double Span
   {
      get => spanField;
      set => spanField = value;
   }

   [XmlAttribute]
   public double Yield
   {
      get => yieldField;
      set => yieldField = value;
   }

   [XmlAttribute]
   public int MaterialId
   {
      get => materialIdField;
      set => materialIdField = value;
   }

   [XmlIgnore]
   public bool MaterialIdSpecified
   {
      get => materialIdFieldSpecified;
      set => materialIdFieldSpecified = value;
   }

   [XmlAttribute]
   public double K
   {
      get => kField;
      set => kField = value;
   }

   [XmlAttribute]
   public bool BuckStiff
   {
      get => buckStiffField;
      set => buckStiffField = value;
   }

   [XmlAttribute]
   public string ExternalTag
   {
      get => externalTagField;
      set => externalTagField = value;
   }

   [XmlAttribute]
   public double WeldingTgap
   {
      get => weldingTgapField;
      set => weldingTgapField = value;
   }

   [XmlIgnore]
   public bool WeldingTgapSpecified
   {
      get => weldingTgapFieldSpecified;
      set => weldingTgapFieldSpecified = value;
   }

   [XmlAttribute]
   public bool ConstructionType
   {
      get => constructionTypeField;
      set => constructionTypeField = value;
   }

   [XmlIgnore]
   public bool ConstructionTypeSpecified
   {
      get => constructionTypeFieldSpecified;
      set => constructionTypeFieldSpecified = value;
   }

   [XmlAttribute]
   public StiffenerYZContinuation YZContinuation
   {
      get => yZContinuationField;
      set => yZContinuationField = value;
   }

   [XmlIgnore]
   public bool YZContinuationSpecified
   {
      get => yZContinuationFieldSpecified;
      set => yZContinuationFieldSpecified = value;
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXPANELCUTOUT
{
   private double positionField;
   private PosRefCodeTypes refCodeField;
   private double widthField;
   private string valueField;

   [XmlAttribute]
   public double Position
   {
      get => positionField;
      set => positionField = value;
   }

   [XmlAttribute]
   public PosRefCodeTypes RefCode
   {
      get => refCodeField;
      set => refCodeField = value;
   }

   [XmlAttribute]
   public double Width
   {
      get => widthField;
      set => widthField = value;
   }

   [XmlText]
   public string Value
   {
      get => valueField;
      set => valueField = value;
   }
}
