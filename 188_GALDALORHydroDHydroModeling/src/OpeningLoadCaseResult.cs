using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Result for an opening on a hydrostatic load case.
    /// </summary>
    public class OpeningLoadCaseResult : PositionResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpeningLoadCaseResult"/> class.
        /// </summary>
        /// <param name="opening">Opening</param>
        /// <param name="loadingCondition">LoadingCondition</param>
        public OpeningLoadCaseResult(IOpening opening, LoadingCondition loadingCondition)
            : base(opening.Position, loadingCondition)
        {
            // Name and type are copied once at construction, so later renaming or retyping the
            // opening is not reflected.
            this.Name = opening.Name;
            this.OpeningType = opening.OpeningType;
        }

        /// <summary>
        /// Gets the name of the opening.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [TableColumnOrder(-1)]
        public string Name { get; private set; }
        
        /// <summary>
        /// Gets the opening type.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [TableColumnOrder(0)]
        [Description("Type")]
        public OpeningType OpeningType { get; private set; }
    }
}
