/*
 * Rules-info page bound to a PULSData or placed under a parent by name. It adds nothing to
 * PULSBaseModel, so its enablement is whatever the base class decides.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using OBBEBEX.Sigma.ApplicationCore;


namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public class RulesInfoModel : PULSBaseModel
    {
        public RulesInfoModel(PULSData PULSData)
                  : base(PULSData)
        {
        }

        public RulesInfoModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }
    }
}
