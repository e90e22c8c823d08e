using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.ExportImportHMX;

/// <summary>The main structural (girder and bulkhead) positions of an hmx file.</summary>
[Serializable]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class HullModelGirderPositions
{
   [XmlElement("GirderPosition")]
   public HullModelGirderPositionsGirderPosition[] GirderPosition { get; set; }
}

/// <summary>One longitudinal position: its frame and whether a bulkhead or web frame stands there.</summary>
[Serializable]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class HullModelGirderPositionsGirderPosition
{
   [XmlAttribute]
   public string FrameNo { get; set; }

   [XmlAttribute]
   public bool HasBulkhead { get; set; }

   [XmlIgnore]
   public bool HasBulkheadSpecified { get; set; }

   [XmlAttribute]
   public bool HasWebframe { get; set; }

   [XmlIgnore]
   public bool HasWebframeSpecified { get; set; }
}
