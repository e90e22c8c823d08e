/*
 * Connects hull workspace data with the FE manager. Initialization stores an x-range in
 * millimetres and resolves the workspace service, the room service and the workspace's
 * GirdersAndBulkheads child. The other methods read that shared state to filter girder locations
 * to the range, build waterline points from the bow geometry, list webframe and bulkhead target
 * positions, and pack boundary-condition settings from the FEAnalysis into a tuple. Conversions
 * between frame strings and millimetre values go through one XPositionStringHelper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Interfaces;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using System.Windows;

namespace GALDALOR.Obrezo.Hull.FEAPlugin.Model
{
    public class FEManagerVersionBridge : IFEManagerVersionBridge
    {
        #region properties

        /// <summary>
        /// Inclusive bounds, in millimetres, that every range filter here compares against;
        /// GetTargetWFandBHDPositions treats NaN in either bound as an undefined extent.
        /// </summary>
        private double _minX { get; set; }
        private double _maxX { get; set; }
        private IWorkspaceService _workspaceService;
        private IGlobalGeometryAndRoomsService _roomService;
        private GirdersAndBulkheads _girdersAndBulkheads;

        private XPositionStringHelper _xPositionHelper;
        private FEAnalysis _feAnalysis;
        #endregion
        #region Constructor
        public FEManagerVersionBridge(FEAnalysis fea)
        {
            _feAnalysis = fea;
            _xPositionHelper = new XPositionStringHelper();
        }
        #endregion Constructor

        #region public methods

        /// <summary>
        /// Returns false if any lookup or the cast to PluginWorkspace throws, and fields assigned
        /// before the failure keep their new values. A workspace with no GirdersAndBulkheads child
        /// does not throw; the field is just null.
        /// </summary>
        public bool Initialization(double minX, double maxX)
        {
            try
            {
                this._minX = minX;
                this._maxX = maxX;
                _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                _girdersAndBulkheads = ((PluginWorkspace)(object)_workspaceService.CurrentWorkspace).Children.OfType<GirdersAndBulkheads>()
                        .FirstOrDefault();
                _roomService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Changes only the range and leaves the resolved services and girder data as they are.
        /// </summary>
        public void UpdateExtend(double xMinInMillimeter, double xMaxInMillimeter)
        {
            this._minX = xMinInMillimeter;
            this._maxX = xMaxInMillimeter;
        }

        /// <summary>
        /// Points are grouped by draught, then by x. For example, draughts [5, 10] and in-range x
        /// values 12000 and 15000 mm give four points: (12, y, 5), (15, y, 5), (12, y, 10), (15, y,
        /// 10). Here x is divided by 1000 and the draught is used unchanged as z.
        /// </summary>
        public List<Point3D> GetWaterLineCurvePoints(List<double> draughts)
        {
            XPositionStringHelper xPositionHelper = new XPositionStringHelper();
            List<double> xPositionList = new List<double>();
            List<Point3D> WLCurvePoints = new List<Point3D>();
            // With no girder data this returns an empty list before the room service is used.
            if (_girdersAndBulkheads == null) return WLCurvePoints;
            foreach (var gb in _girdersAndBulkheads.GirderPositions.Locations)
            {
                double xPosiMm = xPositionHelper.ConvertFromFrameNoToDoubleInmm(gb.XPosition);
                if (xPosiMm >= _minX && xPosiMm <= _maxX)
                {
                    xPositionList.Add(xPosiMm);
                }
            }

            foreach (var draught in draughts)
            {
                foreach (var xp in xPositionList)
                {
                    // The bow impact geometry is fetched again for each point, and the y value
                    // comes from the x and the draught.
                    double yPosM = _roomService.GetBowImpactGeometry().GetYFromXZ(xp / 1000.0, draught, 50);
                    WLCurvePoints.Add(new Point3D(xp / 1000.0, yPosM, draught));
                }
            }

            return WLCurvePoints;
        }

        /// <summary>
        /// Shows a message and returns null if either extent is NaN. Returns an empty list if there
        /// is no girder data.
        /// </summary>
        public List<(double, string)> GetTargetWFandBHDPositions()
        {
            if (double.IsNaN(_minX) || double.IsNaN(_maxX))
            {
                MessageBox.Show("Please define model extents in General Settings first.");
                return null;
            }
            string bulkheadIndicator = "bulkhead";
            string webframeIndicator = "webframe";
            string typeIndicator = string.Empty;
            List<(double Position, string TypeIndicator)> posList = new List<(double Position, string TypeIndicator)>();
            XPositionStringHelper xPositionHelper = new XPositionStringHelper();
            var gPositions = this._girdersAndBulkheads?.GirderPositions.Locations;

            if (gPositions != null)
            {
                foreach (var gb in gPositions)
                {
                    // The indicator is reset for each location, so a location with neither flag
                    // gets an empty string. A bulkhead wins over a webframe.
                    typeIndicator = string.Empty;
                    if (gb.HasBulkhead) typeIndicator = bulkheadIndicator;
                    else if (gb.HasWebframe) typeIndicator = webframeIndicator;

                    double xPosiMm = xPositionHelper.ConvertFromFrameNoToDoubleInmm(gb.XPosition);
                    if (xPosiMm >= this._minX && xPosiMm <= this._maxX)
                    {
                        posList.Add((xPosiMm, typeIndicator));
                    }
                }
                // These steps pad the list so it starts at _minX and ends at _maxX, using untyped
                // entries. For example, with a range of 10000–50000 and positions 12000 and 48000,
                // the result is (10000,""), 12000, 48000, (50000,""). If no position is in range,
                // only the two bounds are returned. The Count check stops First() from throwing on
                // an empty list.
                if (posList.Count == 0 || posList.First().Position > this._minX)
                {
                    posList.Insert(0, (_minX, string.Empty));
                }

                if (posList.Count == 0 || posList.Last().Position < this._maxX)
                {
                    posList.Add((_maxX, string.Empty));
                }
            }
            return posList;
        }

        public double ConvertFromFrameNoToDoubleInmm(string frameString)
        {
            return _xPositionHelper.ConvertFromFrameNoToDoubleInmm(frameString);
        }

        public string ConvertFromDoubleToFrameNumber(double doubleValue)
        {
            return _xPositionHelper.ConvertFromDoubleToFrameNumber(doubleValue);
        }

        public string ValidateXposString(string newValue, string oldValue)
        {
            return _xPositionHelper.ValidateXposString(newValue, oldValue);
        }

        /// <summary>
        /// Returns six extent strings (aft, fwd, minY, maxY, minZ, maxZ), the cargo hold region as
        /// an int, nine doubles and the DOF integers. The doubles are neutral axis y and z, MoI,
        /// area, the default torsional reference, then the aft-most, aft-target, fwd-target and
        /// fwd-most bulkhead positions divided by 1000.
        /// </summary>
        public Tuple<string[], int, double[], int[]> BCData()
        {
            var modelExtent = _feAnalysis.GeneralSettings.ModelExtent;
            string[] extents = { modelExtent.aft, modelExtent.fwd, modelExtent.minY, modelExtent.maxY, modelExtent.minZ, modelExtent.maxZ };

            var cargoHoldNo = (int)_feAnalysis.GeneralSettings.CargoHoldRegion;

            var neutralAxis = _feAnalysis.BoundaryConditions.NeutralAxis;
            // An empty user entry falls back to the stored default string, and the same applies to
            // z, MoI and area.
            string y = string.IsNullOrEmpty(neutralAxis.y) ? neutralAxis.yDefault : neutralAxis.y;
            string z = string.IsNullOrEmpty(neutralAxis.z) ? neutralAxis.zDefault : neutralAxis.z;

            var beamProperty = _feAnalysis.BoundaryConditions.EndBeamProperty;
            string moi = string.IsNullOrEmpty(beamProperty.MoI) ? beamProperty.MoIDefault : beamProperty.MoI;
            string area = string.IsNullOrEmpty(beamProperty.Area) ? beamProperty.AreaDefault : beamProperty.Area;

            double[] beamPropertyValues = {DoubleParse(y), DoubleParse(z), DoubleParse(moi), DoubleParse(area),
                DoubleParse(_feAnalysis.BoundaryConditions.GetDefaultValueOfVTorsionalRef()),
                _xPositionHelper.ConvertFromFrameNoToDoubleInmm( _feAnalysis.GeneralSettings.BHDPosition.aftMost)/1000.0,
                _xPositionHelper.ConvertFromFrameNoToDoubleInmm( _feAnalysis.GeneralSettings.BHDPosition.aftTarget)/1000.0,
                _xPositionHelper.ConvertFromFrameNoToDoubleInmm( _feAnalysis.GeneralSettings.BHDPosition.fwdTarget) / 1000.0,
                _xPositionHelper.ConvertFromFrameNoToDoubleInmm( _feAnalysis.GeneralSettings.BHDPosition.fwdMost) / 1000.0 };

            // int.Parse throws if any DOF string is not an integer, unlike the doubles, which fall
            // back to 0.
            var dofs = _feAnalysis.BoundaryConditions.ReadDOFValues(false, _feAnalysis.GeneralSettings.CargoHoldRegion).Select(x => int.Parse(x)).ToArray();

            return new Tuple<string[], int, double[], int[]>(extents, cargoHoldNo, beamPropertyValues, dofs);
        }

        /// <summary>
        /// Parses with the invariant culture, so the decimal separator is a dot. Text that does not
        /// parse yields 0, because TryParse sets the out value to 0 and the result flag is ignored.
        /// </summary>
        private double DoubleParse(string str)
        {
            double.TryParse(str, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out var value);
            return value;
        }

        /// <summary>
        /// Returns the raw frame strings of every location without a bulkhead, in stored order. It
        /// does not filter by the x-range or by HasWebframe.
        /// </summary>
        public List<string> GetWebFramePositions()
        {
            List<string> ret = new List<string>();
            if (this._girdersAndBulkheads != null)
            {
                foreach (var gb in this._girdersAndBulkheads.GirderPositions.Locations.Where(x => !x.HasBulkhead).ToList())
                {
                    ret.Add(gb.XPosition);
                }
            }
            return ret;
        }


        #endregion pubilc methods
    }
}
