/*
 * Estimates the number of ice load cycles per blade. It copies the data model's ice class,
 * propeller location and propeller data into the shared IceCommonData as display strings and
 * converted units, then builds an IceClassCriteria on that data. The estimator counts cycles and
 * divides by the blade count. CommitNiceEstimated stores the rounded figure on the model and
 * raises a change notice.
 */
using System;
using System.Linq.Expressions;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public class IceLoadNumber
    {
        private readonly DataModel _dataModel;
        private readonly IceCommonData _iceCommonData;
        private IceClassCriteria _iceClassCriteria;

        public IceLoadNumber(DataModel datamodel)
        {
            _dataModel = datamodel;
            _iceCommonData = datamodel.IceCommonDataCpm;
        }

        /// <summary>
        /// Must run before the criteria calculation. It fills IceCommonData and builds a new
        /// IceClassCriteria each time it is called.
        /// </summary>
        public void Initialize()
        {
            // Four ice classes get a formatted label and any other class falls back to its enum
            // name.
            if (_dataModel.IceClass == IceClassEnum.Ice1A)
            {
                _iceCommonData.IceClassNotation = "ICE-1A";
            }
            else if (_dataModel.IceClass == IceClassEnum.Ice1B)
            {
                _iceCommonData.IceClassNotation = "ICE-1B";
            }
            else if (_dataModel.IceClass == IceClassEnum.Ice1C)
            {
                _iceCommonData.IceClassNotation = "ICE-1C";
            }
            else if (_dataModel.IceClass == IceClassEnum.Ice1ASuper)
            {
                _iceCommonData.IceClassNotation = "ICE-1A*";
            }
            else
            {
                _iceCommonData.IceClassNotation = _dataModel.IceClass.ToString();
            }

            if (_dataModel.PropellerLocation == PropellerLocationEnum.Pulling)
            {
                _iceCommonData.PropellerLocation = "Pulling propeller";
            }
            else if (_dataModel.PropellerLocation == PropellerLocationEnum.BowMounted)
            {
                _iceCommonData.PropellerLocation = "Bow mounted propeller";
            }
            else if (_dataModel.PropellerLocation == PropellerLocationEnum.SternFirstOperationDAV)
            {
                _iceCommonData.PropellerLocation = "Stern first operation (DAV)";
            }
            else
            {
                _iceCommonData.PropellerLocation = _dataModel.PropellerLocation.ToString();
            }

            _iceCommonData.IsIceBreaker = _dataModel.IsIceBreaker;
            _iceCommonData.PropellerType = _dataModel.PropellerType.ToString();
            _iceCommonData.PropellerApplication = _dataModel.PropulsionType.ToString();
            // Units are normalised before handing over: speed in rpm, and depth and diameter in
            // metres.
            _iceCommonData.PropSpeedBollardConditon = _dataModel.PropellerSpeed.ConvertTo(RotationalSpeed.rpm);
            _iceCommonData.DepthOfPropellerCentreline_LIWL = _dataModel.h0.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
            _iceCommonData.PropellerDiameter = _dataModel.PropellerDiameter.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
            _iceCommonData.NoOfBlades = _dataModel.NumberOfBlades;

            _iceClassCriteria = new IceClassCriteria(_iceCommonData);
        }

        public double CalculateIceLoadNumber()
        {
            // Initialize is called first, so every estimate uses the current model values rather
            // than those captured at an earlier call.
            Initialize();
            _iceClassCriteria.CalculateNumberOfIceLoads(false);
            // Total load cycles are shared out per blade, for example 12000 cycles on 4 blades
            // give 3000.
            var niceEst = _iceCommonData.Nice_LoadCycles/ _dataModel.NumberOfBlades;
            return niceEst;
        }

        /// <summary>
        /// Calculate and commit result to model output
        /// </summary>
        public void CommitNiceEstimated()
        {
            //  calculate NumberOfIceCycles
            try
            {
                var result = CalculateIceLoadNumber();
                // A NaN or infinite estimate stores 0 and leaves HasCalculatedEstNice unchanged. A
                // finite one is rounded to a whole number, with midpoints going to the even
                // neighbour (2.5 becomes 2), and sets the flag.
                if (! (double.IsNaN(result) || double.IsInfinity(result)))
                {
                    _dataModel.NiceEstimate = Math.Round(result, 0);
                    _dataModel.HasCalculatedEstNice = true;
                }
                else
                {
                    _dataModel.NiceEstimate = 0.0;
                }
                // The notification is raised on both paths. An exception anywhere in the try block
                // is swallowed, so a failed calculation keeps the old estimate and may skip the
                // notification.
                _dataModel.NotifyPropertyChanged(() => _dataModel.NiceEstimate);
            }
            catch{}
        }

    }
}
