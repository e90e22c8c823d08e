using System.Collections.Generic;
using OCX_Schema.ocx;
using OcxReader.OcxConceptModel;

namespace OcxReader.Interfaces
{
    /// <summary>
    /// Lets callers skip whole categories while reading, so downstream code must tolerate missing
    /// parts.
    /// </summary>
    public interface IFiltering
    {
        bool IncludeBrackets { get; }
        bool IncludeCutouts { get; }
        bool IncludePlates { get; }
        bool IncludeStiffeners { get; }
        bool IncludeStructuralModel { get; }
        bool IncludeCompartments { get; }

        bool IncludeFrameTable { get; }
        bool IncludeMainStructuralArrangements { get; }
        bool IncludeEndConsSlotsAndGenData { get; }

        /// <summary>
        /// Check if the object is in include ranges.
        /// </summary>
        bool IsIncluded(functionTypeType.EnumValues functionType);

        /// <summary>
        /// Check if the object is in exclude ranges.
        /// </summary>
        bool IsExcluded(List<OcxCurve> panelBaseOuterContour);
    }
}
