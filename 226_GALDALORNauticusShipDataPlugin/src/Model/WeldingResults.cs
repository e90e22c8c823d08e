/*
 * Owns a collection of WeldingResult objects, created lazily the first time WeldingResultList is
 * read, so the list is never returned null.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public class WeldingResults:WorkspaceObject
    {
        private RelationalList<WeldingResult> _weldingResultList;

        public RelationalList<WeldingResult> WeldingResultList
        {
            get { return _weldingResultList ?? (_weldingResultList = new RelationalList<WeldingResult>(this, "WeldingResultList")); }
        }

    }
}
