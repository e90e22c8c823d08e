/*
 * Browser-tree page for stiffened panels. It is enabled when PULSData.PULSTypeEnum is Stiffened,
 * or for any data while PULSBaseModel.DebugAllTreeEntriesOn is set. PULSPart greys its node
 * otherwise.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public class PULSStiffenedPanelModel : PULSBaseModel
    {
        public PULSStiffenedPanelModel(PULSData PULSData)
              : base(PULSData)
        {
        }

        public PULSStiffenedPanelModel(CompositeConcept parent, string name)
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
