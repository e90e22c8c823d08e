/*
 * Page summarizing the input values, bound to a PULSData or placed under a parent by name.
 * IsEnabled always returns true, whatever the panel type or debug flag.
 */
using GALDALOR.Commons.Plugin.Service.Model;


namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public class SummaryPULSInputValuesModel : PULSBaseModel
    {
        public SummaryPULSInputValuesModel(PULSData PULSData)
                  : base(PULSData)
        {
        }

        public SummaryPULSInputValuesModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }


        public override bool IsEnabled()
        {
            return true;
        }
    }
}
