/*
 * Capacity-curves page that starts enabled and stays enabled until Disable is called. Nothing here
 * turns it back on, so PULSPart gives its node the grey bullet in every later tree build.
 */
using GALDALOR.Commons.Plugin.Service.Model;



namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public class PULSCapacityCurvesModel : PULSBaseModel
    {
        private bool _isEnabled = true;

        public PULSCapacityCurvesModel(PULSData PULSData)
            : base(PULSData)
        {
        }

        public PULSCapacityCurvesModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        public override bool IsEnabled()
        {
            return _isEnabled;
        }

        public void Disable()
        {
            _isEnabled = false;
        }
    }
}
