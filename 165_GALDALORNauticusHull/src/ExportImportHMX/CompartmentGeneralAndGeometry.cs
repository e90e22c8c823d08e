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
public class CompartmentGeneral
{
   private double topOfFlowThroughBWEField;
   private bool topOfFlowThroughBWEFieldSpecified;
   private int holdNoField;
   private bool holdNoFieldSpecified;
   private int lengthField;
   private bool lengthFieldSpecified;
   private int topOfAirPipeField;
   private bool topOfAirPipeFieldSpecified;
   private double volumeField;
   private bool volumeFieldSpecified;
   private int cgXField;
   private bool cgXFieldSpecified;
   private int cgYField;
   private bool cgYFieldSpecified;
   private int cgZField;
   private bool cgZFieldSpecified;
   private int freeSurfaceYField;
   private bool freeSurfaceYFieldSpecified;
   private bool isHeatedField;
   private bool ballastWaterExchangeByFlowThroughField;
   private bool ballastWaterExchangeByFlowThroughFieldSpecified;
   private CompartmentGeneralVesselArea vesselAreaField;
   private bool vesselAreaFieldSpecified;

   public CompartmentGeneral()
   {
      isHeatedField = false;
   }

   [XmlAttribute]
   public double TopOfFlowThroughBWE
   {
      get => topOfFlowThroughBWEField;
      set => topOfFlowThroughBWEField = value;
   }

   [XmlIgnore]
   public bool TopOfFlowThroughBWESpecified
   {
      get => topOfFlowThroughBWEFieldSpecified;
      set => topOfFlowThroughBWEFieldSpecified = value;
   }

   [XmlAttribute]
   public int HoldNo
   {
      get => holdNoField;
      set => holdNoField = value;
   }

   [XmlIgnore]
   public bool HoldNoSpecified
   {
      get => holdNoFieldSpecified;
      set => holdNoFieldSpecified = value;
   }

   [XmlAttribute]
   public int Length
   {
      get => lengthField;
      set => lengthField = value;
   }

   [XmlIgnore]
   public bool LengthSpecified
   {
      get => lengthFieldSpecified;
      set => lengthFieldSpecified = value;
   }

   [XmlAttribute]
   public int TopOfAirPipe
   {
      get => topOfAirPipeField;
      set => topOfAirPipeField = value;
   }

   [XmlIgnore]
   public bool TopOfAirPipeSpecified
   {
      get => topOfAirPipeFieldSpecified;
      set => topOfAirPipeFieldSpecified = value;
   }

   [XmlAttribute]
   public double Volume
   {
      get => volumeField;
      set => volumeField = value;
   }

   [XmlIgnore]
   public bool VolumeSpecified
   {
      get => volumeFieldSpecified;
      set => volumeFieldSpecified = value;
   }

   [XmlAttribute]
   public int CgX
   {
      get => cgXField;
      set => cgXField = value;
   }

   [XmlIgnore]
   public bool CgXSpecified
   {
      get => cgXFieldSpecified;
      set => cgXFieldSpecified = value;
   }

   [XmlAttribute]
   public int CgY
   {
      get => cgYField;
      set => cgYField = value;
   }

   [XmlIgnore]
   public bool CgYSpecified
   {
      get => cgYFieldSpecified;
      set => cgYFieldSpecified = value;
   }

   [XmlAttribute]
   public int CgZ
   {
      get => cgZField;
      set => cgZField = value;
   }

   [XmlIgnore]
   public bool CgZSpecified
   {
      get => cgZFieldSpecified;
      set => cgZFieldSpecified = value;
   }

   [XmlAttribute]
   public int FreeSurfaceY
   {
      get => freeSurfaceYField;
      set => freeSurfaceYField = value;
   }

   [XmlIgnore]
   public bool FreeSurfaceYSpecified
   {
      get => freeSurfaceYFieldSpecified;
      set => freeSurfaceYFieldSpecified = value;
   }

   [XmlAttribute]
   [DefaultValue(false)]
   public bool IsHeated
   {
      get => isHeatedField;
      set => isHeatedField = value;
   }

   [XmlAttribute]
   public bool BallastWaterExchangeByFlowThrough
   {
      get => ballastWaterExchangeByFlowThroughField;
      set => ballastWaterExchangeByFlowThroughField = value;
   }

   [XmlIgnore]
   public bool BallastWaterExchangeByFlowThroughSpecified
   {
      get => ballastWaterExchangeByFlowThroughFieldSpecified;
      set => ballastWaterExchangeByFlowThroughFieldSpecified = value;
   }

   [XmlAttribute]
   public CompartmentGeneralVesselArea VesselArea
   {
      get => vesselAreaField;
      set => vesselAreaField = value;
   }

   [XmlIgnore]
   public bool VesselAreaSpecified
   {
      get => vesselAreaFieldSpecified;
      set => vesselAreaFieldSpecified = value;
   }
}

[Serializable]
[GeneratedCode("xsd", "4.8.3928.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class CompartmentGeometry
{
   private BoundaryData boundingBoxField;
   private HighestPointsInHeel highestPointsInHeelField;

   public BoundaryData BoundingBox
   {
      get => boundingBoxField;
      set => boundingBoxField = value;
   }

   public HighestPointsInHeel HighestPointsInHeel
   {
      get => highestPointsInHeelField;
      set => highestPointsInHeelField = value;
   }
}
