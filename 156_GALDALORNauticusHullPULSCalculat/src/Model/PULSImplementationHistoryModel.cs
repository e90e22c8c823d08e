/*
 * Implementation-history page bound to a PULSData or placed under a parent by name. IsEnabled
 * always returns true, whatever the panel type or debug flag.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public class PULSImplementationHistoryModel : PULSBaseModel
    {
        public PULSImplementationHistoryModel(PULSData PULSData)
                  : base(PULSData)
        {
        }

        public PULSImplementationHistoryModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }


        public override bool IsEnabled()
        {
            return true;
        }
    }
}
