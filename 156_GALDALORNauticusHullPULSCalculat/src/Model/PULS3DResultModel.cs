/*
 * Browser-tree page for 3D results. It is enabled only for unstiffened data, or for any data while
 * PULSBaseModel.DebugAllTreeEntriesOn is set. While it is enabled, PULSPart lists it in place of
 * the stiffened 3D page.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public class PULS3DResultModel : PULS3DBaseModel
    {
        public PULS3DResultModel(PULSData PULSData)
           : base(PULSData)
        {
        }

        public PULS3DResultModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        public override bool IsEnabled()
        {
            return PULSData.PULSTypeEnum == Helpers.PULS.EPULSType.Unstiffened
                || PULSBaseModel.DebugAllTreeEntriesOn;
        }
    }
}
