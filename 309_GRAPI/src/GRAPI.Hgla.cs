// The GRAPI elements of the hull girder load adjuster's load cases, the pressure grids, cargo temperature loads and the corrosion
// addition functions, as the FE load-condition and corrosion addition commands write them.
using System.Xml;
using Altova.Xml;

namespace GRAPI
{
    public partial class SystemType
    {
        /// <summary>
        /// Expression-bodied, so every access calls Elements again with the element name and a
        /// factory that wraps a node in the typed class; the same pattern runs through every list
        /// and attribute property below.
        /// </summary>
        public ElementList<CorrosionAdditionsType> CorrosionAdditions => Elements("CorrosionAdditions", n => new CorrosionAdditionsType(n));
    }

    public class CorrosionAdditionsType : TypeBase
    {
        public CorrosionAdditionsType(XmlNode node) : base(node) { }
        public ElementList<CorrosionAdditionType> CorrosionAddition => Elements("CorrosionAddition", n => new CorrosionAdditionType(n));
    }

    public class CorrosionAdditionType : TypeBase
    {
        public CorrosionAdditionType(XmlNode node) : base(node) { }
        /// <summary>
        /// The identity converter keeps the attribute text as it is.
        /// </summary>
        public AttributeValue<string> Name => Attribute("Name", s => s);
        /// <summary>
        /// Two child lists, one of JSPressureFunctionType elements and one of constant additions;
        /// nothing here decides between them.
        /// </summary>
        public ElementList<JSPressureFunctionType> CorrosionAdditionJS => Elements("CorrosionAdditionJS", n => new JSPressureFunctionType(n));
        public ElementList<ConstantCorrosionAdditionType> ConstantCorrosionAddition => Elements("ConstantCorrosionAddition", n => new ConstantCorrosionAdditionType(n));
    }

    /// <summary>One corrosion addition for the whole of a compartment's plates (stainless steel: none).</summary>
    public class ConstantCorrosionAdditionType : TypeBase
    {
        public ConstantCorrosionAdditionType(XmlNode node) : base(node) { }
        /// <summary>
        /// Read through XsParse.Boolean, and the value below through XsParse.Double, rather than as
        /// raw strings.
        /// </summary>
        public AttributeValue<bool> IsStainless => Attribute("IsStainless", XsParse.Boolean);
        public AttributeValue<double> CorrosionAdditionValue => Attribute("CorrosionAdditionValue", XsParse.Double);
    }

    /// <summary>A regular grid of pressure points: the distinct x, y and z values.</summary>
    public class GridType : TypeBase
    {
        public GridType(XmlNode node) : base(node) { }
        /// <summary>
        /// Each axis has its own list of value groups, read from XValues, YValues and ZValues.
        /// </summary>
        public ElementList<GridValuesType> XValues => Elements("XValues", n => new GridValuesType(n));
        public ElementList<GridValuesType> YValues => Elements("YValues", n => new GridValuesType(n));
        public ElementList<GridValuesType> ZValues => Elements("ZValues", n => new GridValuesType(n));
    }

    public class GridValuesType : TypeBase
    {
        public GridValuesType(XmlNode node) : base(node) { }
        /// <summary>
        /// Read from its own attribute, not counted from the Val elements.
        /// </summary>
        public AttributeValue<int> NumberOfValues => Attribute("NumberOfValues", XsParse.Int);
        public ElementList<GridValueType> Val => Elements("Val", n => new GridValueType(n));
    }

    public class GridValueType : TypeBase
    {
        public GridValueType(XmlNode node) : base(node) { }
        /// <summary>
        /// Each value sits in a Val attribute of a Val element.
        /// </summary>
        public AttributeValue<double> Val => Attribute("Val", XsParse.Double);
    }

    public class hglaloadcasesType : TypeBase
    {
        public hglaloadcasesType(XmlNode node) : base(node) { }
        /// <summary>
        /// One hglaloadcasedata element per load condition.
        /// </summary>
        public ElementList<hglaloadcasedataType> hglaloadcasedata => Elements("hglaloadcasedata", n => new hglaloadcasedataType(n));
    }

    /// <summary>One load condition's targets for the hull girder load adjuster.</summary>
    public class hglaloadcasedataType : TypeBase
    {
        public hglaloadcasedataType(XmlNode node) : base(node) { }
        public AttributeValue<string> loadcasename => Attribute("loadcasename", s => s);
        /// <summary>
        /// afttargetbhd and fwdtargetbhd are parsed as doubles.
        /// </summary>
        public AttributeValue<double> afttargetbhd => Attribute("afttargetbhd", XsParse.Double);
        public AttributeValue<double> fwdtargetbhd => Attribute("fwdtargetbhd", XsParse.Double);
        /// <summary>
        /// These flags and positions are kept as raw strings; this class neither parses nor checks
        /// them.
        /// </summary>
        public AttributeValue<string> hogsagwbm => Attribute("hogsagwbm", s => s);
        public AttributeValue<string> adjustvbm => Attribute("adjustvbm", s => s);
        public AttributeValue<string> adjustvsf => Attribute("adjustvsf", s => s);
        public AttributeValue<string> adjusthbm => Attribute("adjusthbm", s => s);
        public AttributeValue<string> adjusttm => Attribute("adjusttm", s => s);
        public AttributeValue<string> calculationpositiontargetvbm => Attribute("calculationpositiontargetvbm", s => s);
        public AttributeValue<string> calculationpositiontargethbm => Attribute("calculationpositiontargethbm", s => s);
        public AttributeValue<string> calculationpositiontargettm => Attribute("calculationpositiontargettm", s => s);
        public AttributeValue<string> applicationpositiontargetvsf => Attribute("applicationpositiontargetvsf", s => s);
        /// <summary>
        /// Unlike the other position attributes, this one is parsed as a double.
        /// </summary>
        public AttributeValue<double> applicationpositiontargettm => Attribute("applicationpositiontargettm", XsParse.Double);
        /// <summary>
        /// Four target values, plus and minus for aft and for fwd, all parsed as doubles.
        /// </summary>
        public AttributeValue<double> targetvsfaftplus => Attribute("targetvsfaftplus", XsParse.Double);
        public AttributeValue<double> targetvsfaftminus => Attribute("targetvsfaftminus", XsParse.Double);
        public AttributeValue<double> targetvsffwdplus => Attribute("targetvsffwdplus", XsParse.Double);
        public AttributeValue<double> targetvsffwdminus => Attribute("targetvsffwdminus", XsParse.Double);
        /// <summary>
        /// The three moment targets share one wrapper type and are read from differently named
        /// child elements.
        /// </summary>
        public ElementList<ITargetBendingMomentType> targetvbm => Elements("targetvbm", n => new ITargetBendingMomentType(n));
        public ElementList<ITargetBendingMomentType> targethbm => Elements("targethbm", n => new ITargetBendingMomentType(n));
        public ElementList<ITargetBendingMomentType> targettm => Elements("targettm", n => new ITargetBendingMomentType(n));
    }

    /// <summary>A moment target: either a table along the ship or one constant.</summary>
    public class ITargetBendingMomentType : TypeBase
    {
        public ITargetBendingMomentType(XmlNode node) : base(node) { }
        /// <summary>
        /// Both lists are always read; the class itself makes no choice between them.
        /// </summary>
        public ElementList<TargetBendingMomentTableType> target_bending_moment_table => Elements("target_bending_moment_table", n => new TargetBendingMomentTableType(n));
        public ElementList<TargetBendingMomentConstantType> target_bending_moment_constant => Elements("target_bending_moment_constant", n => new TargetBendingMomentConstantType(n));
    }

    public class TargetBendingMomentTableType : TypeBase
    {
        public TargetBendingMomentTableType(XmlNode node) : base(node) { }
        /// <summary>
        /// A table nests three levels: the table, its target_bending_moment elements, then row
        /// elements with a position and a value.
        /// </summary>
        public ElementList<target_bending_momentType> target_bending_moment => Elements("target_bending_moment", n => new target_bending_momentType(n));
    }

    public class target_bending_momentType : TypeBase
    {
        public target_bending_momentType(XmlNode node) : base(node) { }
        /// <summary>
        /// Each row element becomes a TargetBendingMomentRowType.
        /// </summary>
        public ElementList<TargetBendingMomentRowType> row => Elements("row", n => new TargetBendingMomentRowType(n));
    }

    public class TargetBendingMomentRowType : TypeBase
    {
        public TargetBendingMomentRowType(XmlNode node) : base(node) { }
        /// <summary>
        /// Position of the row as distance_from_ap and the moment at that position, both parsed as
        /// doubles.
        /// </summary>
        public AttributeValue<double> distance_from_ap => Attribute("distance_from_ap", XsParse.Double);
        public AttributeValue<double> target_bending_moment => Attribute("target_bending_moment", XsParse.Double);
    }

    public class TargetBendingMomentConstantType : TypeBase
    {
        public TargetBendingMomentConstantType(XmlNode node) : base(node) { }
        /// <summary>
        /// A single value read as a double, with no position.
        /// </summary>
        public AttributeValue<double> target_bending_moment => Attribute("target_bending_moment", XsParse.Double);
    }

    /// <summary>A cargo temperature load: its temperature over height as a script function.</summary>
    public class TemperatureCargoLoadType : TypeBase
    {
        public TemperatureCargoLoadType(XmlNode node) : base(node) { }
        /// <summary>
        /// The function is a LoadFunctionType element; this class only exposes it.
        /// </summary>
        public ElementList<LoadFunctionType> TemperatureFunction => Elements("TemperatureFunction", n => new LoadFunctionType(n));
    }

    public partial class PlatesType
    {
        /// <summary>The points of the cross-section segment the plate was made from.</summary>
        public ElementList<PointType> SegmentPoint => Elements("SegmentPoint", n => new PointType(n));
    }
}
