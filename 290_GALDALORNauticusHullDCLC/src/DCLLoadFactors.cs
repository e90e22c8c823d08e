/*
 * Keeps the load combination factors for each loading condition and load case in one object with
 * fourteen settable coefficients. DCLModel creates an entry the first time a condition and load
 * case appear in the factor table. It then fills the coefficients one table row at a time, so an
 * entry can exist with only some coefficients set.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.DCLC
{
    public class DCLLoadFactor
    {
        public DCLLoadFactor(string condition, HSRLoadCaseEnum loadCase)
        {
            Condition = condition;
            LoadCase = loadCase;
        }

        public string Condition { get; private set; }

        public HSRLoadCaseEnum LoadCase { get; private set; }

        /// <summary>
        /// Any coefficient that is never assigned keeps the double default of 0.0.
        /// </summary>
        public double Cwv { get; set; }
        public double Cqw { get; set; }
        public double Cwh { get; set; }
        public double Cwt { get; set; }
        public double Cxs { get; set; }
        public double Cxp { get; set; }
        public double Cxg { get; set; }
        public double Cys { get; set; }
        public double Cyr { get; set; }
        public double Cyg { get; set; }
        public double Czh { get; set; }
        public double Czr { get; set; }
        public double Czp { get; set; }
        public double Cyw { get; set; }
    }

    public class DCLLoadFactors
    {
        private DCLModel _model;
        private Dictionary<string, DCLLoadFactor> _loadFactors;

        public DCLLoadFactors(DCLModel model)
        {
            _model = model;
            _loadFactors = new Dictionary<string, DCLLoadFactor>();
        }

        private DCLModel Model { get { return _model; } }

        public void AddLoadFactor(DCLLoadFactor loadFactor)
        {
            // A null factor is ignored. A repeated condition and load case makes Dictionary.Add
            // throw, which is why the reader looks an entry up before creating one.
            if (loadFactor == null) return;

            string key = loadFactor.Condition + loadFactor.LoadCase.ToString();
            _loadFactors.Add(key, loadFactor);
        }

        public DCLLoadFactor GetLoadFactor(string condition, HSRLoadCaseEnum loadCase)
        {
            DCLLoadFactor loadFactor;
            string key = condition + loadCase.ToString();
            // Returns null when no factor was stored for the pair, which the reader uses as its
            // signal to create one.
            if (!_loadFactors.TryGetValue(key, out loadFactor)) loadFactor = null;
            return loadFactor;
        }

        public DCLLoadFactor GetLoadFactor(LoadingTypeEnum condition, HSRLoadCaseEnum loadCase)
        {
            return GetLoadFactor(DCLUtils.GetConditionString(condition), loadCase);
        }
    }
}
