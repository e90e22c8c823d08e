/*
 * Browser-tree page for unstiffened panels. It is enabled when PULSData.PULSTypeEnum is
 * Unstiffened, or for any data while PULSBaseModel.DebugAllTreeEntriesOn is set. PULSPart greys
 * its node otherwise.
 */
using GALDALOR.Commons.Plugin.Service.Model;



namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public class PULSUnstiffenedPanelModel : PULSBaseModel
    {
        public PULSUnstiffenedPanelModel(PULSData PULSData)
            : base(PULSData)
        {
        }

        public PULSUnstiffenedPanelModel(CompositeConcept parent, string name)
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
