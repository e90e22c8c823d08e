/*
 * Holds one subcase's boundary-condition selection: an ID, whether a subcase defined it, and its
 * referenced SPC and load IDs.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam
{
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

    public class BoundaryConditionSet
    {
        public BoundaryConditionSet()
        {
        }

        public int Id { get; set; }
        public bool IsSubcaseDefined { get; set; }
        public List<int> SpcIds;
        public List<int> LoadIds;
    }
}
