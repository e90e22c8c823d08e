/*
 * Browser-tree page for stiffened 3D results. It is enabled for stiffened data, or for any data
 * while PULSBaseModel.DebugAllTreeEntriesOn is set. PULSPart lists it only when the plain 3D page
 * is disabled.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public class PULSStiffened3DResultModel : PULS3DBaseModel
    {
        public PULSStiffened3DResultModel(PULSData PULSData)
           : base(PULSData)
        {
        }

        public PULSStiffened3DResultModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }


        public override bool IsEnabled()
        {
            return PULSData.PULSTypeEnum == Helpers.PULS.EPULSType.Stiffened
                || PULSBaseModel.DebugAllTreeEntriesOn;
        }
    }
}
