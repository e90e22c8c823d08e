/*
 * Represents hull girder load distributions along the ship as piecewise linear curves, one for
 * each condition, load type and load case. DCLModel creates four curves for each table it reads
 * and adds their points in cross-section order. The curves are stored in DCLHullGirderLoads by the
 * same triple. Callers fetch a curve and evaluate it at a longitudinal position by linear
 * interpolation between neighbouring points.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.DCLC
{
    public enum HullGirderLoadTypeEnum
    {
        Mwv = 1,
        Qwv = 2,
        Mwh = 3,
        Mwt = 4
    }

    public class DCLHullGirderLoad
    {
        /// <summary>
        /// Points are kept in insertion order, with Key as the position and Value as the load.
        /// Nothing sorts them, so GetCurveValue relies on positions having been added in ascending
        /// order.
        /// </summary>
        private List<KeyValuePair<double,double>> _curve;

        public DCLHullGirderLoad(string condition, HullGirderLoadTypeEnum type, HSRLoadCaseEnum loadCase)
        {
            Condition = condition;
            Type = type;
            LoadCase = loadCase;
            _curve = new List<KeyValuePair<double, double>>();
        }

        public string Condition { get; private set; }       
        
        public HullGirderLoadTypeEnum Type { get; private set; }

        public HSRLoadCaseEnum LoadCase { get; private set; }

        public double[] CurvePointPositions
        {
            get {
                // A new array is built on each call, so changing it does not alter the curve.
                double[] positions = new double[_curve.Count];
                for (int iter = 0; iter < _curve.Count; iter++)
                {
                    positions[iter] = _curve[iter].Key;
                }
                return positions;
            } 
        }

        public void AddCurvePoint(double x, double value)
        {
            _curve.Add(new KeyValuePair<double,double>(x, value));
        }

        public double GetCurveValue(double x)
        {
            double value = 0.0;
            bool found = false;
            // Scans pairs of adjacent points and stops at the first segment whose ends bracket x.
            // With points (0, 10) and (10, 30), x = 2.5 gives 10 + 0.25 × 20 = 15. A position
            // outside the curve, or a curve with fewer than two points, returns 0.0.
            for (int iter = 0; iter < _curve.Count -1 && !found; iter++)
            {
                double pos1 = _curve[iter].Key;
                double pos2 = _curve[iter + 1].Key;
                double val1 = _curve[iter].Value;
                double val2 = _curve[iter+1].Value;
                if (pos1 <= x && pos2 >= x)
                {
                    value = DCLUtils.InterpolateValue(pos1, pos2, val1, val2, x);
                    found = true;
                }
            }
            return value;
        }
    }


    public class DCLHullGirderLoads
    {

        private DCLModel _model;

        private Dictionary<string,DCLHullGirderLoad> _curves;

        public DCLHullGirderLoads(DCLModel model)
        {
            _model = model;
            _curves = new Dictionary<string, DCLHullGirderLoad>();
        }

        public void AddCurve(DCLHullGirderLoad curve)
        {
            // The key joins the condition, the load type name and the load case name. Adding the
            // same triple twice makes Dictionary.Add throw.
            string key = curve.Condition + curve.Type.ToString() + curve.LoadCase.ToString();
            _curves.Add(key, curve);
        }

        public DCLHullGirderLoad GetCurve(string condition,HullGirderLoadTypeEnum type, HSRLoadCaseEnum loadCase)
        {
            DCLHullGirderLoad curve;
            string key = condition + type.ToString() + loadCase.ToString();
            // An unknown triple gives null.
            if (!_curves.TryGetValue(key, out curve)) curve = null;
            return curve;
        }

        public DCLHullGirderLoad GetCurve(LoadingTypeEnum condition, HullGirderLoadTypeEnum type, HSRLoadCaseEnum loadCase)
        {
            return GetCurve(DCLUtils.GetConditionString(condition), type, loadCase);
        }
    }
}
