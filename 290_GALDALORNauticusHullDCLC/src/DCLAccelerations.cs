/*
 * Stores one six-component acceleration set for each loading condition and load case, and returns
 * it for the same pair. DCLModel fills the store while reading the result file. Callers can query
 * by condition string or by LoadingTypeEnum, which is first reduced to "Full" or "Ball".
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.DCLC
{
    /// <summary>
    /// The values cannot change after construction. The six components are kept in the order surge,
    /// sway, heave, roll, pitch, yaw, which is the cell order DCLModel reads them in.
    /// </summary>
    public class DCLAcceleration
    {
        public DCLAcceleration(string condition, HSRLoadCaseEnum loadCase,
            double surge, double sway, double heave, double roll, double pitch, double yaw)
        {
            Condition = condition;
            LoadCase = loadCase;

            Surge = surge;
            Sway = sway;
            Heave = heave;
            Roll = roll;
            Pitch = pitch;
            Yaw = yaw;
        }

        public string Condition { get; private set; }

        public HSRLoadCaseEnum LoadCase { get; private set; }

        public double Surge { get; private set; }
        public double Sway { get; private set; }
        public double Heave { get; private set; }
        public double Roll { get; private set; }
        public double Pitch { get; private set; }
        public double Yaw { get; private set; }
    }

    public class DCLAccelerations
    {
        private DCLModel _model;
        private Dictionary<string, DCLAcceleration> _accelerations;

        public DCLAccelerations(DCLModel model)
        {
            _model = model;
            _accelerations = new Dictionary<string, DCLAcceleration>();
        }

        public DCLModel Model { get { return _model; } }

        public void AddAcceleration(DCLAcceleration acceleration)
        {
            if (acceleration == null) return;

            // The key is the condition text followed by the load case enum name. Adding a second
            // acceleration for the same pair makes Dictionary.Add throw ArgumentException.
            string key = acceleration.Condition + acceleration.LoadCase.ToString();
            _accelerations.Add(key, acceleration);
        }

        public DCLAcceleration GetAcceleration(string condition, HSRLoadCaseEnum loadCase)
        {
            DCLAcceleration acceleration;
            string key = condition + loadCase.ToString();
            // A missing pair gives null rather than an exception, so callers must check the
            // result.
            if (!_accelerations.TryGetValue(key, out acceleration)) acceleration = null;
            return acceleration;
        }

        public DCLAcceleration GetAcceleration(LoadingTypeEnum condition, HSRLoadCaseEnum loadCase)
        {
            // Every LoadingTypeEnum value other than the four full-load values is looked up under
            // "Ball".
            return GetAcceleration(DCLUtils.GetConditionString(condition), loadCase);
        }

    }

}
