using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// One row of the dialog that creates several loading conditions at once (see
    /// <see cref="MultipleLoadingConditionGeneratorModel"/>): the values the new loading condition gets.
    /// </summary>
    public class LoadingConditionModel
    {
        public string Name { get; set; }

        public IEnumerable<Reference<Location>> Locations { get; set; }

        public Reference<Location> Location { get; set; }

        public LoadingConditionType LoadingConditionType { get; set; }

        public Length? WaterLineZ { get; set; }

        public Angle? TrimAngle { get; set; }

        public Length? DraftAft { get; set; }

        public Length? DraftFore { get; set; }

        public Angle? HeelAngle { get; set; }
    }
}
