/*
 * Holds the midship external sea pressure for each loading condition and load case: one point's
 * coordinates together with its port and starboard pressures. DCLModel adds entries while reading
 * the file. Lookups use the same condition-plus-load-case key as the other DCL stores.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.DCLC
{
    public class DCLExternalSeaPressure
    {
        public DCLExternalSeaPressure(string condition, HSRLoadCaseEnum loadCase,
            double x, double y, double z, double pPo, double pSb)
        {
            Condition = condition;
            LoadCase = loadCase;

            X = x;
            Y = y;
            Z = z;
            PPo = pPo;
            PSb = pSb;
            // Both factors start at zero. They are the only values that can be set after
            // construction, so callers assign them later.
            FactorPo = 0.0;
            FactorSb = 0.0;
        }


        public string Condition { get; private set; }

        public HSRLoadCaseEnum LoadCase { get; private set; }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
        public double PPo { get; private set; }
        public double PSb { get; private set; }

        public double FactorPo { get; set; }
        public double FactorSb { get; set; }
    }

    public class DCLExternalSeaPressures
    {
        private DCLModel _model;
        private Dictionary<string, DCLExternalSeaPressure> _pressures;

        public DCLExternalSeaPressures(DCLModel model)
        {
            _model = model;
            _pressures = new Dictionary<string, DCLExternalSeaPressure>();
        }

        public void AddPressure(DCLExternalSeaPressure pressure)
        {
            // The key joins the condition and the load case name. A repeated pair makes
            // Dictionary.Add throw.
            string key = pressure.Condition + pressure.LoadCase.ToString();
            _pressures.Add(key, pressure);
        }

        public DCLExternalSeaPressure GetPressure(string condition, HSRLoadCaseEnum loadCase)
        {
            DCLExternalSeaPressure pressure;
            string key = condition + loadCase.ToString();
            // Returns null for a pair that was never added.
            if (!_pressures.TryGetValue(key, out pressure)) pressure = null;
            return pressure;
        }

        public DCLExternalSeaPressure GetPressure(LoadingTypeEnum condition, HSRLoadCaseEnum loadCase)
        {
            // Every condition other than the four full-load ones is looked up under "Ball".
            return GetPressure(DCLUtils.GetConditionString(condition), loadCase);
        }
    }
}
