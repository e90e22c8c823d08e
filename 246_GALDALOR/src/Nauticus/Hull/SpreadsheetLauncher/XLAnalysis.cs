using System;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.SpreadsheetLauncher.Data_v1
{
    /// <summary>
    /// The analysis data file shared with a spreadsheet template: the template to open (Editor),
    /// the inputs the launcher fills from the model, the user's own cells and the run status.
    /// </summary>
    [XmlRoot("XLAnalysis")]
    public class XLAnalysis
    {
        public XLAnalysisEditor Editor { get; set; }
        public XLAnalysisExecuter Executer { get; set; }
        public XLAnalysisExecutionInfo ExecutionInfo { get; set; }
        public XLAnalysisCommonInput CommonInput { get; set; }
        public XLAnalysisCompartments Compartments { get; set; }
        public XLAnalysisFrameTable FrameTable { get; set; }

        [XmlArrayItem("Item")]
        public XLAnalysisItem[] UserData { get; set; }
    }

    public class XLAnalysisEditor
    {
        [XmlAttribute] public string Name { get; set; }
    }

    public class XLAnalysisExecuter
    {
        [XmlAttribute] public string NHversion { get; set; }
    }

    public class XLAnalysisExecutionInfo
    {
        [XmlAttribute] public string Status { get; set; }
    }

    public class XLAnalysisCommonInput
    {
        [XmlElement("Item")] public DataItem[] Item { get; set; }
    }

    public class XLAnalysisCompartments
    {
        [XmlElement("Compartment")] public XLAnalysisCompartmentsCompartment[] Compartment { get; set; }
    }

    public class XLAnalysisCompartmentsCompartment
    {
        [XmlElement("Item")] public DataItem[] Item { get; set; }

        /// <summary>
        /// Value of the first item with the given name (any case), or defaultValue when there is none.
        /// </summary>
        public string GetValue(string name, string defaultValue)
        {
            foreach (var item in Item ?? new DataItem[0])
            {
                if (item != null && string.Equals(item.Name, name, StringComparison.InvariantCultureIgnoreCase))
                    return item.Value;
            }
            return defaultValue;
        }
    }

    public enum XLAnalysisFrameTableFrameRef
    {
        AP,
        FP
    }

    public class XLAnalysisFrameTable
    {
        [XmlAttribute] public XLAnalysisFrameTableFrameRef FrameRef { get; set; }
        [XmlAttribute] public double FrameOffset { get; set; }
        [XmlElement("Spacing")] public XLAnalysisFrameTableSpacing[] Spacing { get; set; }
    }

    public class XLAnalysisFrameTableSpacing
    {
        [XmlAttribute] public string FrameNo { get; set; }
        [XmlAttribute] public double Spacing { get; set; }
    }

    /// <summary>
    /// One named input of the template and the value written into it.
    /// </summary>
    public class DataItem
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Value { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlAttribute] public string Mapping { get; set; }
    }

    /// <summary>
    /// A cell the user picked in the spreadsheet.
    /// </summary>
    public class XLAnalysisItem
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Sheet { get; set; }
        [XmlAttribute] public string Row { get; set; }
        [XmlAttribute] public string Column { get; set; }
        [XmlAttribute] public string Formula { get; set; }
    }
}
