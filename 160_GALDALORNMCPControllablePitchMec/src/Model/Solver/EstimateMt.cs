/*
 * Estimates MtEstimate from propeller diameter, speed, thrust Tho, blade count, Vs and DeltaW,
 * clamped to between 0.5 and 1.0. CommitMtEstimated stores it rounded to three decimals and
 * notifies, or stores zero when the result is NaN or infinite.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ControllablePitchMechanism.ViewModel;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver
{
    public class EstimateMt
    {
        private readonly DataModel _dataModel;

        public EstimateMt(DataModel dataModel)
        {
            _dataModel = dataModel;
        }

        public double Estimate()
        {
            var propDiameter = _dataModel.PropellerDiameter.ConvertTo(Length.Meter);
            var propSpeed = _dataModel.PropellerSpeed.ConvertTo(RotationalSpeed.rpm);
            var thrustCurrentPropeller = _dataModel.Tho.ConvertTo(Force.Kilonewton);
            var numberOfBlades = _dataModel.NumberOfBlades;
            var vs = _dataModel.Vs;
            var deltaW = _dataModel.DeltaW;
            // With n = rpm / 60 in rev/s, this divides thrust in kN by 1.025 · n² · D⁴. A NaN, for
            // example from zero speed producing infinity times zero below, passes through Math.Max
            // and Math.Min unchanged, so the commit then writes zero.
            var torqueOperational =
                (thrustCurrentPropeller) / (1.025 * Math.Pow((propSpeed / 60.0), 2.0) * Math.Pow(propDiameter, 4.0));
            var mc = Math.Min(1.0,
                Math.Max(0.5, (Math.Pow(numberOfBlades, 0.7)) * deltaW * vs * 0.51444 /
                              (10.0 * (torqueOperational) * ((propSpeed / 60.0)) * (propDiameter))));
            return mc;
        }

        public void CommitMtEstimated()
        {
            try
            {
                var mtInit = Estimate();
                if (!double.IsNaN(mtInit) && !double.IsInfinity(mtInit))
                {
                    _dataModel.MtEstimate = Math.Round(mtInit, 3);
                    _dataModel.HasCalculateEstMt = true;
                }
                else
                {
                    _dataModel.MtEstimate = 0;
                }

                _dataModel.NotifyPropertyChanged(() => _dataModel.MtEstimate);
            }
            catch
            {
                // ignored
            }
        }
    }
}
