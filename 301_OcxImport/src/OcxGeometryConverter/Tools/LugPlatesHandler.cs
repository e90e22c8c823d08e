using System.Collections.Generic;
using System.Linq;
using OcxReader.OcxConceptModel;
using FunctionTypeEnum = OCX_Schema.ocx.functionTypeType.EnumValues;

namespace OcxImport.OcxGeometryConverter.Tools
{
    /// <summary>
    /// Lug plates (panels of function type lug, or whose plates are lugs) are kept apart from the structure:
    /// they are not converted, and the validators leave them out of the comparison.
    /// </summary>
    public static class LugPlatesHandler
    {
        public static List<Panel> GetLugPlates(Vessel vessel)
        {
            return vessel?.Panels?.Where(IsLugPlate).Concat(vessel.LugPlates ?? new List<Panel>()).Distinct().ToList() ?? new List<Panel>();
        }

        /// <summary>
        /// Moves the lug plates from the vessel's panels to its lug plates.
        /// </summary>
        public static void FilterOutLugPlates(Vessel vessel)
        {
            if (vessel?.Panels == null)
                return;

            var lugPlates = vessel.Panels.Where(IsLugPlate).ToList();
            if (!lugPlates.Any())
                return;

            vessel.LugPlates ??= new List<Panel>();
            vessel.LugPlates.AddRange(lugPlates);
            vessel.Panels.RemoveAll(lugPlates.Contains);
        }

        private static bool IsLugPlate(Panel panel)
        {
            return panel?.FunctionType?.EnumValue == FunctionTypeEnum.lug ||
                   panel?.Plates != null && panel.Plates.Any() && panel.Plates.All(x => x?.FunctionType?.EnumValue == FunctionTypeEnum.lug);
        }
    }
}
