/*
 * Estimates the pitch at engine MCR. It starts from an empirical pitch ratio and adjusts it until
 * the power absorbed, computed by PropellerBladeCPMCommonCal.CalculatePowerAbsorbed, matches the
 * engine MCR. The result, pitch ratio times diameter in metres, is committed to Hmcr70Estimate
 * rounded to three decimals, unless it is not finite or InterpolationFail is set.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver
{
    public class EstimatePitchMcr
    {
        private readonly DataModel _dataModel;
        public EstimatePitchMcr(DataModel dataModel)
        {
            _dataModel = dataModel;
        }
        public double Estimate()
        {
            var vs = _dataModel.Vs;
            var w = _dataModel.W;
            var eAr = _dataModel.EAR;
            var z = _dataModel.NumberOfBlades;
            var engineMcr = _dataModel.EnginePower.ConvertTo(RateOfEnergy.kW);
            var propDiameter = _dataModel.PropellerDiameter.ConvertTo(Length.Meter);
            var propSpeed = _dataModel.PropellerSpeed.ConvertTo(RotationalSpeed.rpm);
            var propType = _dataModel.PropellerType == PropellerTypeEnum.Open
                ? "open"
                : "ducted";
            var vAdvance = vs * 0.51444 * (1 - w);
            var nPropeller = (propSpeed / 60.0);
            var lambdaP = (1000 * engineMcr) / (6440.264939859076 * Math.Pow(propSpeed / 60.0, 3) * Math.Pow(propDiameter, 5));
            var j = vAdvance / (nPropeller * propDiameter);
            // The starting ratio grows with lambdaP and the advance coefficient j and is floored
            // at 0.3; non-open propellers subtract 0.2 instead of 0.25.
            var pitch = propType == "open"
                ? Math.Max(12.5 * lambdaP + 0.8 * j - 0.25, 0.3)
                : Math.Max(12.5 * lambdaP + 0.8 * j - 0.2, 0.3);
            // -9999 makes the loop run at least once. The loop stops when absorbed power is within
            // MCR / 5000 of MCR, for example 1 kW for 5000 kW. Each step raises the ratio by 0.02
            // times the relative shortfall, so being 500 kW short at 5000 kW adds 0.002.
            var offsetValue = -9999.0;
            while (Math.Abs(offsetValue) > engineMcr / 5000.0)
            {
                var Pabs = PropellerBladeCPMCommonCal.CalculatePowerAbsorbed(vs, w, propSpeed, eAr, z, propDiameter,
                    propType, pitch);
                offsetValue = engineMcr - Pabs;
                pitch += 0.02 * offsetValue / engineMcr;
                // Leaving the range 0.3 to 2.0 sets InterpolationFail and stops the loop. The
                // out-of-range value is still returned, but CommitPmcrEstimated rejects it because
                // the flag is set.
                if (pitch > 2.0 || pitch < 0.3)
                {
                    _dataModel.InterpolationFail = true;
                    break;
                }
            }

            return pitch * propDiameter;
        }

        public void CommitPmcrEstimated()
        {
            try
            {
                var pitchInit = Estimate();
                if (!double.IsNaN(pitchInit) && !double.IsInfinity(pitchInit) && !_dataModel.InterpolationFail)
                {
                    _dataModel.Hmcr70Estimate = Math.Round(pitchInit, 3);
                    _dataModel.HasCalculatedEstHmcr = true;
                }
                else
                {
                    _dataModel.Hmcr70Estimate = 0;
                }

                _dataModel.NotifyPropertyChanged(() => _dataModel.Hmcr70Estimate);
            }
            catch
            {
                // ignored
            }
        }
    }
}
