/*
 * Groups the load inputs for one compartment into a value type: a load type, a set of numeric
 * parameters and a standard flag. Because it is a struct, assignment copies it, and every double
 * defaults to zero.
 */
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
    public struct CompartmentLoadData
    {      
        public CompLoadTypeEnum loadType;
        public double density;
        public double fillingHeight;
        public double bulkCargoMass;
        public double angleOfRepose;
        public double permeability;
        public double rollPeriod;
        public double rollRadiusOfGyration;
        public double metacentricHeight;
        public double pressureValveSetting;
        public double staticOverPressure;
        public double DBStressInnerBottom;
        public bool standard;
    }
}
