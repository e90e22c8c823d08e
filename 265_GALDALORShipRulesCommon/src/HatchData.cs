using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// The hatch opening of a cargo hold as FEMCommands_Compartments works it out once and keeps it:
    /// the aft, knuckle and forward x, the half breadths there, the top of the coaming, and whether
    /// the opening is rectangular.
    /// </summary>
    internal class HatchData
    {
        public readonly CompAndLoadsDS.CCompartment csisComp;
        public readonly double xAft, xKnu, xFwd, yPoAft, yPoKnu, yPoFwd, zTop;

        public HatchData(CompAndLoadsDS.CCompartment csisComp, double xAft, double xKnu, double xFwd, double yPoAft, double yPoKnu, double yPoFwd, double zTop, bool isRectangular)
        {
            this.csisComp = csisComp;
            this.xAft = xAft;
            this.xKnu = xKnu;
            this.xFwd = xFwd;
            this.yPoAft = yPoAft;
            this.yPoKnu = yPoKnu;
            this.yPoFwd = yPoFwd;
            this.zTop = zTop;
            IsRectangular = isRectangular;
        }

        public bool IsRectangular { get; }
    }
}
