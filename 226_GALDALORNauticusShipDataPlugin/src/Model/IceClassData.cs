using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.UserControls;
using GALDALOR.ShipRules.Common;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using static GALDALOR.ShipRules.Common.PolarClassRulesIcePressure;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// Derives from WorkspaceObject, whose CreateParameter, SetValue, RaisePropertyChanged,
    /// GetChildren and AddReference are used throughout. Most value setters dereference
    /// _csisShipData without a null test, so CsisShipData must be assigned before any of them runs.
    /// </summary>
    public class IceClassData : WorkspaceObject, IIceClassData
    {
        /// <summary>
        /// Flag read by UpdateShipPlotIfCalledFromUndo. While it is true, the next getter that
        /// calls that method redraws the ship plot once and clears the flag.
        /// </summary>
        private bool _mUpdateShipPlotIfCalledFromUndo;
        /// <summary>
        /// Frame table taken from the current workspace's children. It is null when the workspace
        /// has none, so SetXposString and ConvertFromDoubleToFrameNumber repeat the lookup before
        /// use.
        /// </summary>
        private FrameTable.Plugin.Model.FrameTable _frameTable;
        private const int DecimalsInResults = 3;
        /// <summary>
        /// Ship record that every setter writes into. It is null until the CsisShipData property is
        /// assigned, and the getters that test it return neutral values such as false, Collapsed or
        /// "Undefined" while it is null.
        /// </summary>
        private CsisShipData _csisShipData;
        /// <summary>
        /// Input control that draws the ship and bow plots and supplies the dispatcher used by
        /// PerformAction. It stays null until SetControlParenForPlot is called, and plot refreshes
        /// do nothing until then.
        /// </summary>
        private IceClassInputControl _plotControl;
        /// <summary>
        /// Lazily created parameter holders. Each property getter builds its holder on first read,
        /// passing the field's own name and CreateParameter, and the constructor's first access to
        /// each property creates most of them.
        /// </summary>
        private RelationalProperty<LengthParameter> _shipLengthLui;
        private RelationalProperty<LengthParameter> _shipBreathBui;
        private RelationalProperty<LengthParameter> _foreFootAftPos;
        private RelationalProperty<LengthParameter> _doubleBottomHeight;
        private RelationalProperty<LengthParameter> _uiwlParallelAftX;
        private RelationalProperty<LengthParameter> _uiwlParallelFwdX;
        private RelationalProperty<LengthParameter> _uiwlAngle10DegrX;
        private RelationalProperty<LengthParameter> _liwlParallelAftX;
        private RelationalProperty<LengthParameter> _liwlParallelFwdX;
        private RelationalProperty<LengthParameter> _uiwlAftX;
        private RelationalProperty<LengthParameter> _uiwlMidX;
        private RelationalProperty<LengthParameter> _uiwlFwdX;
        private RelationalProperty<LengthParameter> _uiwlAftZ;
        private RelationalProperty<LengthParameter> _uiwlMidZ;
        private RelationalProperty<LengthParameter> _uiwlFwdZ;
        private RelationalProperty<LengthParameter> _liwlAftX;
        private RelationalProperty<LengthParameter> _liwlMidX;
        private RelationalProperty<LengthParameter> _liwlFwdX;
        private RelationalProperty<LengthParameter> _liwlAftZ;
        private RelationalProperty<LengthParameter> _liwlMidZ;
        private RelationalProperty<LengthParameter> _liwlFwdZ;
        /// <summary>
        /// Last frame-number text produced by each ...Txt getter. SetXposString compares a parsed
        /// frame number with this text and ignores input that equals what is already shown.
        /// </summary>
        private string _forefootAftPosTxt;
        private string _upperBowRegionAftTxt;
        private string _uiwlAftTxt;
        private string _uiwlMidTxt;
        private string _uiwlFwdTxt;
        private string _liwlAftTxt;
        private string _liwlMidTxt;
        private string _liwlFwdTxt;
        private string _uiwlParallelAftTxt;
        private string _uiwlParallelFwdTxt;
        private string _uiwlAngle10DegrTxt;
        private string _liwlParallelAftTxt;
        private string _liwlParallelFwdTxt;
        /// <summary>
        /// Plain values mirrored from the ice-class row. Their setters write the row column first
        /// and then update this copy through SetValue, so the row and the copy agree after each
        /// set.
        /// </summary>
        private double _waterLineAngleAtB4;
        private double _stemRakeAtCl;
        private double _stemRakeAtB4;
        private double _waterLineAngleAtB4LowerWl;
        private double _stemRakeAtClLowerWl;
        private double _stemRakeAtB4LowerWl;
        private double _iceDisplacementUpperWl;
        private double _iceDisplacementLowerWl;
        private double _iceDraftBlockCoeff;
        private PropellerTypeEnum _icePropellerType;
        private int _numberOfPropellers;
        private RelationalProperty<LengthParameter> _propellerDiameter;
        private RelationalProperty<LengthParameter> _abrasionIncrement;
        private bool _hasEffectiveProtection;
        private bool _bowIsDesignedForIce;
        private bool _isOpenPropeller;
        private bool _isDuctPropeller;
        private bool _isPoddedPropulsion;
        private bool _isIntendedForAsternOperation;
        private bool _isBowVertical;
        private bool _isBowWithBulb;
        private double _actMachineryPower;
        private double _upperIceWlBowArea;
        private double _lowerIceWlBowArea;
        private BluntOrWedgeBowEnum _bluntOrWedgeBow;
        private double _bowShapeExponent;
        private double _stemAngle;
        private double _hullWaterlineAngleAtStem;
        private RelationalProperty<LengthParameter> _bowLengthUIWL;
        private double _waterplaneAreaAwp;
        /// <summary>
        /// Display text for the eight polar sub-region positions, aft 1–4 then forward 1–4, used
        /// the same way as the waterline text fields.
        /// </summary>
        private string _xPosSubRegion1AftTxt;
        private string _xPosSubRegion2AftTxt;
        private string _xPosSubRegion3AftTxt;
        private string _xPosSubRegion4AftTxt;
        private string _xPosSubRegion1FwdTxt;
        private string _xPosSubRegion2FwdTxt;
        private string _xPosSubRegion3FwdTxt;
        private string _xPosSubRegion4FwdTxt;
        /// <summary>
        /// Waterline (alfa) and frame (betta) angles for the sub-regions. Aft 1–4 map to polar
        /// sub-region rows 0–3, and forward 1–4 map to rows 4–7.
        /// </summary>
        private double _alfaSubRegion1Aft;
        private double _alfaSubRegion2Aft;
        private double _alfaSubRegion3Aft;
        private double _alfaSubRegion4Aft;
        private double _alfaSubRegion1Fwd;
        private double _alfaSubRegion2Fwd;
        private double _alfaSubRegion3Fwd;
        private double _alfaSubRegion4Fwd;
        private double _bettaSubRegion1Aft;
        private double _bettaSubRegion2Aft;
        private double _bettaSubRegion3Aft;
        private double _bettaSubRegion4Aft;
        private double _bettaSubRegion1Fwd;
        private double _bettaSubRegion2Fwd;
        private double _bettaSubRegion3Fwd;
        private double _bettaSubRegion4Fwd;
        /// <summary>
        /// Sub-region positions. Aft values are used directly as the distance passed to the
        /// pressure rules, while forward values are subtracted from Lpp first.
        /// </summary>
        private RelationalProperty<LengthParameter> _xPosSubRegion1Aft;
        private RelationalProperty<LengthParameter> _xPosSubRegion2Aft;
        private RelationalProperty<LengthParameter> _xPosSubRegion3Aft;
        private RelationalProperty<LengthParameter> _xPosSubRegion4Aft;
        private RelationalProperty<LengthParameter> _xPosSubRegion1Fwd;
        private RelationalProperty<LengthParameter> _xPosSubRegion2Fwd;
        private RelationalProperty<LengthParameter> _xPosSubRegion3Fwd;
        private RelationalProperty<LengthParameter> _xPosSubRegion4Fwd;

        /// <summary>
        /// Resolved from the global service container once per instance, when the instance is
        /// constructed.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        
        public IceClassData()
        {
            // The frame table may not exist yet when this object is built; a null result here is
            // retried lazily by the frame-number helpers.
            _frameTable = _workspaceService.CurrentWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            // Seeds default expressions for every length parameter. Each property access also
            // creates its holder, which the UIWL Z text setters rely on because they write to the
            // backing fields directly.
            using (new InitializationScope(false, false))
            {
                // These defaults hold until CsisShipData is assigned, which overwrites them from
                // the record or with that setter's own defaults, such as 0, Lpp/2 and Lpp for the
                // waterline X points.
                ForeFootAftPos.Expression = "0 m";
                UiwlParallelAftX.Expression = "0 m";
                UiwlParallelFwdX.Expression = "10 m";
                UiwlAngle10DegrX.Expression = "8 m";
                LiwlParallelAftX.Expression = "6 m";
                LiwlParallelFwdX.Expression = "3 m";

                UiwlAftX.Expression = "0 m";
                UiwlMidX.Expression = "5 m";
                UiwlFwdX.Expression = "10 m";

                UiwlAftZ.Expression = "3 m";
                UiwlMidZ.Expression = "3 m";
                UiwlFwdZ.Expression = "3 m";

                LiwlAftX.Expression = "0 m";
                LiwlMidX.Expression = "5 m";
                LiwlFwdX.Expression = "10 m";

                LiwlAftZ.Expression = "1 m";
                LiwlMidZ.Expression = "1 m";
                LiwlFwdZ.Expression = "1 m";

                PropellerDiameter.Expression = "0 m";
                AbrasionIncrement.Expression = "0 mm";

                XPosSubRegion1Aft.Expression = "0 m";
                XPosSubRegion2Aft.Expression = "0 m";
                XPosSubRegion3Aft.Expression = "0 m";
                XPosSubRegion4Aft.Expression = "0 m";
                XPosSubRegion1Fwd.Expression = "0 m";
                XPosSubRegion2Fwd.Expression = "0 m";
                XPosSubRegion3Fwd.Expression = "0 m";
                XPosSubRegion4Fwd.Expression = "0 m";

                // Ship length defaults to 10 m and breadth to 0 m here; the CsisShipData setter
                // replaces both with the length and breadth at UIWL derived in
                // GetShipDisplacement.
                ShipLengthLi.Expression = "10 m";
                ShipBreadthBui.Expression = "0 m";
                DoubleBottomHeight.Expression = "0 m";

                BowLengthUIWL.Expression = "0 m";
            }
        }

        #region IceClassData CsisShipData ...

        /// <summary>
        /// Assigning a record loads the ship. The setter reads each column, uses fixed defaults for
        /// null ones, and assigns through the property setters, which write those values straight
        /// back into the row, so null columns become stored defaults.
        /// </summary>
        public CsisShipData CsisShipData
        {
            get
            {
                return _csisShipData;
            }
            set
            {
                // The new value must be non-null, because every following line dereferences it.
                _csisShipData = value;

                ForeFootAftPos.ValueInMeter = _csisShipData.CIceClassDataAttr.IsmForeFootAftPosNull() ? 0 : _csisShipData.CIceClassDataAttr.mForeFootAftPos;

                UiwlParallelAftX.ValueInMeter = _csisShipData.CIceClassDataAttr.IsmUiwlParallelAftXNull() ? 0 : _csisShipData.CIceClassDataAttr.mUiwlParallelAftX;
                UiwlParallelFwdX.ValueInMeter = _csisShipData.CIceClassDataAttr.IsmUiwlParallelFwdXNull() ? 0 : _csisShipData.CIceClassDataAttr.mUiwlParallelFwdX;
                UiwlAngle10DegrX.ValueInMeter = _csisShipData.CIceClassDataAttr.IsmUiwlAngle10DegrXNull() ? 0 : _csisShipData.CIceClassDataAttr.mUiwlAngle10DegrX;

                LiwlParallelAftX.ValueInMeter = _csisShipData.CIceClassDataAttr.IsmLiwlParallelAftXNull() ? 0 : _csisShipData.CIceClassDataAttr.mLiwlParallelAftX;
                LiwlParallelFwdX.ValueInMeter = _csisShipData.CIceClassDataAttr.IsmLiwlParallelFwdXNull() ? 0 : _csisShipData.CIceClassDataAttr.mLiwlParallelFwdX;

                // With fewer than three upper waterline rows, it adds three new upper rows and
                // three new lower rows linked by mIceClassDataId. Only the upper count is tested.
                // The new rows have null positions, so the reads below fall back to the defaults.
                if (_csisShipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows().GetLength(0) < 3)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        var row = _csisShipData.DataSet.CUpperIceClassWaterLine.NewCUpperIceClassWaterLineRow();
                        var row2 = _csisShipData.DataSet.CLowerIceClassWaterLine.NewCLowerIceClassWaterLineRow();
                        row.mIceClassDataId = _csisShipData.CIceClassDataAttr.mIceClassDataId;
                        row2.mIceClassDataId = _csisShipData.CIceClassDataAttr.mIceClassDataId;
                        _csisShipData.DataSet.CUpperIceClassWaterLine.AddCUpperIceClassWaterLineRow(row);
                        _csisShipData.DataSet.CLowerIceClassWaterLine.AddCLowerIceClassWaterLineRow(row2);
                    }
                }


                // Lpp falls back to 3.0 when null. It only sets the default X positions of the
                // waterline points below.
                var shipLpp = 3.0;
                if (!_csisShipData.CVesselPrincipleDataAttr.IsmLppNull())
                    shipLpp = _csisShipData.CVesselPrincipleDataAttr.mLpp;


                // With leftStart at 0, the default aft, mid and forward X are 0, Lpp/2 and Lpp.
                // For Lpp 120 that gives 0, 60 and 120 m.
                var leftStart= 0.0;
                var leftEnd = shipLpp - leftStart;

                // Upper waterline rows 0, 1 and 2 are the aft, mid and forward points. Null X
                // columns take the defaults above, and null Z columns become 0.0.
                if (_csisShipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows().GetLength(0) > 2)
                {
                    var upperIceWaterLineRow =  _csisShipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows();
                    UiwlAftX.ValueInMeter = upperIceWaterLineRow[0].IsmXposNull() ? leftStart : upperIceWaterLineRow[0].mXpos;
                    UiwlMidX.ValueInMeter = upperIceWaterLineRow[1].IsmXposNull() ? 0.5 * (leftStart + leftEnd) : upperIceWaterLineRow[1].mXpos;
                    UiwlFwdX.ValueInMeter = upperIceWaterLineRow[2].IsmXposNull() ? leftEnd : upperIceWaterLineRow[2].mXpos;

                    UiwlAftZ.ValueInMeter = upperIceWaterLineRow[0].IsmZposNull() ? 0.0 : upperIceWaterLineRow[0].mZpos;
                    UiwlMidZ.ValueInMeter = upperIceWaterLineRow[1].IsmZposNull() ? 0.0 : upperIceWaterLineRow[1].mZpos;
                    UiwlFwdZ.ValueInMeter = upperIceWaterLineRow[2].IsmZposNull() ? 0.0 : upperIceWaterLineRow[2].mZpos;
                }

                // The same mapping applies to the lower waterline rows, which are read only when
                // at least three exist.
                if (_csisShipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows().GetLength(0) > 2)
                {
                    var lowerIceWaterRows= _csisShipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows();
                    LiwlAftX.ValueInMeter = lowerIceWaterRows[0].IsmXposNull() ? leftStart : lowerIceWaterRows[0].mXpos;
                    LiwlMidX.ValueInMeter = lowerIceWaterRows[1].IsmXposNull() ? 0.5 * (leftStart + leftEnd) : lowerIceWaterRows[1].mXpos;
                    LiwlFwdX.ValueInMeter = lowerIceWaterRows[2].IsmXposNull() ? leftEnd : lowerIceWaterRows[2].mXpos;

                    LiwlAftZ.ValueInMeter = lowerIceWaterRows[0].IsmZposNull() ? 0.0 : lowerIceWaterRows[0].mZpos;
                    LiwlMidZ.ValueInMeter = lowerIceWaterRows[1].IsmZposNull() ? 0.0 : lowerIceWaterRows[1].mZpos;
                    LiwlFwdZ.ValueInMeter = lowerIceWaterRows[2].IsmZposNull() ? 0.0 : lowerIceWaterRows[2].mZpos;
                }

                // The lower-waterline angles are loaded before the upper ones. Each upper setter
                // copies its value into the lower one when the lower value is below 0.1 in
                // magnitude, so a stored nonzero lower value survives while a stored zero is
                // replaced by the upper value.
                WaterLineAngleAtB4LowerWl = (_csisShipData.CIceClassDataAttr.IsmLiwlWaterLineAngleAtB4Null())? 0.0 : _csisShipData.CIceClassDataAttr.mLiwlWaterLineAngleAtB4;
                StemRakeAtClLowerWl = (_csisShipData.CIceClassDataAttr.IsmLiwlStemRakeAtClNull())? 0.0 : _csisShipData.CIceClassDataAttr.mLiwlStemRakeAtCl;
                StemRakeAtB4LowerWl = (_csisShipData.CIceClassDataAttr.IsmLiwlStemRakeAtB4Null())? 0.0 : _csisShipData.CIceClassDataAttr.mLiwlStemRakeAtB4;


                // Each of these setters also refreshes the bow plot and the required-power
                // notifications. With no control attached, only the notifications take effect.
                WaterLineAngleAtB4 = (_csisShipData.CIceClassDataAttr.IsmWaterLineAngleAtB4Null())? 0.0 : _csisShipData.CIceClassDataAttr.mWaterLineAngleAtB4;
                StemRakeAtCl = (_csisShipData.CIceClassDataAttr.IsmStemRakeAtClNull()) ? 0.0 : _csisShipData.CIceClassDataAttr.mStemRakeAtCl;
                StemRakeAtB4 = (_csisShipData.CIceClassDataAttr.IsmStemRakeAtB4Null())? 0.0 : _csisShipData.CIceClassDataAttr.mStemRakeAtB4;

                //check displacement
                int iceClass;
                double shipDisp, shipLpp2, shipLength, shipBreadth;
                // Computes the displacement at the upper ice waterline. It also yields the length
                // and breadth at UIWL that are assigned to ShipLengthLi and ShipBreadthBui at the
                // end of this setter.
                shipDisp = GetShipDisplacement(out iceClass, out shipLpp2, out shipLength, out shipBreadth);

                // Writing through the property stores the value in mIceDisplacementUpperWl. Later
                // GetShipDisplacement calls then take this stored value while it is positive,
                // instead of recomputing it.
                IceDisplacementUpperWl = shipDisp;


                IceDisplacementLowerWl = (_csisShipData.CIceClassDataAttr.IsmIceDisplacementLowerWlNull())? 0.0 : _csisShipData.CIceClassDataAttr.mIceDisplacementLowerWl;
                IceDraftBlockCoeff = (_csisShipData.CIceClassDataAttr.IsmIceDraftBlockCoeffNull())? 0.0 : _csisShipData.CIceClassDataAttr.mIceDraftBlockCoeff;
                // A null propeller type defaults to FixedPitch, and a stored integer is cast
                // straight to the enum.
                IcePropellerType = (_csisShipData.CIceClassDataAttr.IsmIcePropellerTypeNull())? PropellerTypeEnum.FixedPitch : (PropellerTypeEnum)_csisShipData.CIceClassDataAttr.mIcePropellerType;
                // A null number of propellers reads as 0, and the setter writes that 0 back to the
                // row.
                NumberOfPropellers = (_csisShipData.CIceClassDataAttr.IsmNumberOfPropellersNull())? 0 : _csisShipData.CIceClassDataAttr.mNumberOfPropellers;

                PropellerDiameter.ValueInMeter = (_csisShipData.CIceClassDataAttr.IsmPropellerDiameterNull())? 0.0 : _csisShipData.CIceClassDataAttr.mPropellerDiameter;
                // The abrasion increment defaults to 2.0 mm when null. The HasEffectiveProtection
                // setter two lines below may overwrite it with 1.0 or 2.0 mm when its ice-code and
                // rule-edition conditions hold.
                AbrasionIncrement.ValueInMillimeter = (_csisShipData.CIceClassDataAttr.IsmAbrasionCorrIncrementNull())? 2.0 : _csisShipData.CIceClassDataAttr.mAbrasionCorrIncrement;

                // Boolean columns read as false when null, through the short-circuit on the null
                // test.
                HasEffectiveProtection = (!_csisShipData.CIceClassDataAttr.IsmHasEffectiveProtectionNull() && _csisShipData.CIceClassDataAttr.mHasEffectiveProtection);
                BowIsDesignedForIce = (!_csisShipData.CIceClassDataAttr.IsmBowIsDesignedForIceNull() && _csisShipData.CIceClassDataAttr.mBowIsDesignedForIce);
                IsOpenPropeller = (!_csisShipData.CIceClassDataAttr.IsmIsOpenPropellerNull() && _csisShipData.CIceClassDataAttr.mIsOpenPropeller);
                IsDuctPropeller = (!_csisShipData.CIceClassDataAttr.IsmIsDuctedPropellerNull() && _csisShipData.CIceClassDataAttr.mIsDuctedPropeller);
                ActMachineryPower = (_csisShipData.CIceClassDataAttr.IsmActualMachineryPowerNull())? 0.0 : _csisShipData.CIceClassDataAttr.mActualMachineryPower;
                UpperIceWlBowArea = (_csisShipData.CIceClassDataAttr.IsmUiwlBowWaterLineAreaAwfNull())? 0.0 : _csisShipData.CIceClassDataAttr.mUiwlBowWaterLineAreaAwf;
                LowerIceWlBowArea = (_csisShipData.CIceClassDataAttr.IsmLiwlBowWaterLineAreaAwfNull())? 0.0 : _csisShipData.CIceClassDataAttr.mLiwlBowWaterLineAreaAwf;

                IsPoddedPropulsion = (!_csisShipData.CIceClassDataAttr.IsmHasTrusterOrPoddedPropulsionNull() && _csisShipData.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion);
                IsBowWithBulb = (!_csisShipData.CIceClassDataAttr.IsmIsBowWithBulbNull() && _csisShipData.CIceClassDataAttr.mIsBowWithBulb);
                IsBowVertical = (!_csisShipData.CIceClassDataAttr.IsmIsBowVerticalNull() && _csisShipData.CIceClassDataAttr.mIsBowVertical);
                // A null bow type defaults to Blunt, and a stored integer is cast to the enum.
                BluntOrWedgeBow = (_csisShipData.CIceClassDataAttr.IsmBluntOrWedgeBowNull())? BluntOrWedgeBowEnum.Blunt : (BluntOrWedgeBowEnum)_csisShipData.CIceClassDataAttr.mBluntOrWedgeBow;
                BowShapeExponent = (_csisShipData.CIceClassDataAttr.IsmBowShapeExponentNull())? 0.0 : _csisShipData.CIceClassDataAttr.mBowShapeExponent;
                StemAngle = (_csisShipData.CIceClassDataAttr.IsmStemAngleNull())? 0.0 : _csisShipData.CIceClassDataAttr.mStemAngle;
                HullWaterlineAngleAtStem = (_csisShipData.CIceClassDataAttr.IsmHullWaterlineAngleAtStemNull())? 0.0 : _csisShipData.CIceClassDataAttr.mHullWaterlineAngleAtStem;
                BowLengthUIWL.ValueInMeter = (_csisShipData.CIceClassDataAttr.IsmBowLengthAtUiwlNull())? 0.0 : _csisShipData.CIceClassDataAttr.mBowLengthAtUiwl;
                WaterplaneAreaAwp = (_csisShipData.CIceClassDataAttr.IsmWaterplaneAreaAwpNull())? 0.0 : _csisShipData.CIceClassDataAttr.mWaterplaneAreaAwp;

                // Needs eight polar sub-region rows: rows 0–3 are aft 1–4 and rows 4–7 are forward
                // 1–4. Null X and angle columns read as 0.0, and each angle setter immediately
                // recomputes its sub-region.
                if (_csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows().GetLength(0) > 7)
                {
                    var cPolarSubRegionsRows = _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows();
                    XPosSubRegion1Aft.ValueInMeter = cPolarSubRegionsRows[0].IsmXpositionNull() ? 0.0 : cPolarSubRegionsRows[0].mXposition;
                    XPosSubRegion2Aft.ValueInMeter = cPolarSubRegionsRows[1].IsmXpositionNull() ? 0.0 : cPolarSubRegionsRows[1].mXposition;
                    XPosSubRegion3Aft.ValueInMeter = cPolarSubRegionsRows[2].IsmXpositionNull() ? 0.0 : cPolarSubRegionsRows[2].mXposition;
                    XPosSubRegion4Aft.ValueInMeter = cPolarSubRegionsRows[3].IsmXpositionNull() ? 0.0 : cPolarSubRegionsRows[3].mXposition;
                    XPosSubRegion1Fwd.ValueInMeter = cPolarSubRegionsRows[4].IsmXpositionNull() ? 0.0 : cPolarSubRegionsRows[4].mXposition;
                    XPosSubRegion2Fwd.ValueInMeter = cPolarSubRegionsRows[5].IsmXpositionNull() ? 0.0 : cPolarSubRegionsRows[5].mXposition;
                    XPosSubRegion3Fwd.ValueInMeter = cPolarSubRegionsRows[6].IsmXpositionNull() ? 0.0 : cPolarSubRegionsRows[6].mXposition;
                    XPosSubRegion4Fwd.ValueInMeter = cPolarSubRegionsRows[7].IsmXpositionNull() ? 0.0 : cPolarSubRegionsRows[7].mXposition;

                    AlfaSubRegion1Aft = cPolarSubRegionsRows[0].IsmAlfaWaterlAngleNull() ? 0.0 : cPolarSubRegionsRows[0].mAlfaWaterlAngle;
                    AlfaSubRegion2Aft = cPolarSubRegionsRows[1].IsmAlfaWaterlAngleNull() ? 0.0 : cPolarSubRegionsRows[1].mAlfaWaterlAngle;
                    AlfaSubRegion3Aft = cPolarSubRegionsRows[2].IsmAlfaWaterlAngleNull() ? 0.0 : cPolarSubRegionsRows[2].mAlfaWaterlAngle;
                    AlfaSubRegion4Aft = cPolarSubRegionsRows[3].IsmAlfaWaterlAngleNull() ? 0.0 : cPolarSubRegionsRows[3].mAlfaWaterlAngle;
                    AlfaSubRegion1Fwd = cPolarSubRegionsRows[4].IsmAlfaWaterlAngleNull() ? 0.0 : cPolarSubRegionsRows[4].mAlfaWaterlAngle;
                    AlfaSubRegion2Fwd = cPolarSubRegionsRows[5].IsmAlfaWaterlAngleNull() ? 0.0 : cPolarSubRegionsRows[5].mAlfaWaterlAngle;
                    AlfaSubRegion3Fwd = cPolarSubRegionsRows[6].IsmAlfaWaterlAngleNull() ? 0.0 : cPolarSubRegionsRows[6].mAlfaWaterlAngle;
                    AlfaSubRegion4Fwd = cPolarSubRegionsRows[7].IsmAlfaWaterlAngleNull() ? 0.0 : cPolarSubRegionsRows[7].mAlfaWaterlAngle;

                    BettaSubRegion1Aft = cPolarSubRegionsRows[0].IsmBettaFrameAngleNull() ? 0.0 : cPolarSubRegionsRows[0].mBettaFrameAngle;
                    BettaSubRegion2Aft = cPolarSubRegionsRows[1].IsmBettaFrameAngleNull() ? 0.0 : cPolarSubRegionsRows[1].mBettaFrameAngle;
                    BettaSubRegion3Aft = cPolarSubRegionsRows[2].IsmBettaFrameAngleNull() ? 0.0 : cPolarSubRegionsRows[2].mBettaFrameAngle;
                    BettaSubRegion4Aft = cPolarSubRegionsRows[3].IsmBettaFrameAngleNull() ? 0.0 : cPolarSubRegionsRows[3].mBettaFrameAngle;
                    BettaSubRegion1Fwd = cPolarSubRegionsRows[4].IsmBettaFrameAngleNull() ? 0.0 : cPolarSubRegionsRows[4].mBettaFrameAngle;
                    BettaSubRegion2Fwd = cPolarSubRegionsRows[5].IsmBettaFrameAngleNull() ? 0.0 : cPolarSubRegionsRows[5].mBettaFrameAngle;
                    BettaSubRegion3Fwd = cPolarSubRegionsRows[6].IsmBettaFrameAngleNull() ? 0.0 : cPolarSubRegionsRows[6].mBettaFrameAngle;
                    BettaSubRegion4Fwd = cPolarSubRegionsRows[7].IsmBettaFrameAngleNull() ? 0.0 : cPolarSubRegionsRows[7].mBettaFrameAngle;
                }
                else
                {
                    // With seven rows or fewer, it adds eight new rows with sub-region ids 1 to 8,
                    // and the sub-region properties keep their current values.
                    for (int i = 0; i < 8; i++)
                    {
                        var row = _csisShipData.DataSet.CPolarSubRegions.NewCPolarSubRegionsRow();
                        row.mIceClassDataId = _csisShipData.CIceClassDataAttr.mIceClassDataId;
                        row.mSubRegionId = i + 1;
                        _csisShipData.DataSet.CPolarSubRegions.AddCPolarSubRegionsRow(row);
                    }
                }
                // The mid-body load patch depends only on ice class and displacement, so it is
                // refreshed here regardless of which sub-region branch ran.
                UpdateDesignLoadPatchMid();

                // Its setter also redraws and recomputes the four aft sub-regions, so those
                // outputs reflect the angles and positions loaded above.
                IsIntendedForAsternOperation = (!_csisShipData.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull() && _csisShipData.CIceClassDataAttr.mIsDesignedForAsternOperation);

                // The length and breadth at UIWL come from GetShipDisplacement: stored UIWL values
                // when present, otherwise Lrule and B.
                ShipLengthLi.ValueInMeter = shipLength;
                ShipBreadthBui.ValueInMeter = shipBreadth;

                // A null double-bottom height reads as 0.0.
                DoubleBottomHeight.ValueInMeter = (_csisShipData.CIceClassDataAttr.IsmBowDblBottomHeightNull())? 0.0 : _csisShipData.CIceClassDataAttr.mBowDblBottomHeight;
            }
        }
        #endregion

        #region Internal functions

        /// <summary>
        /// Until this is called, PerformAction returns early and writes nothing back, and plot
        /// updates do nothing.
        /// </summary>
        internal void SetControlParenForPlot(IceClassInputControl plotControl)
        {
            _plotControl = plotControl;
        }

        internal IceClassInputControl GetControlParenForPlot()
        {
            return _plotControl;
        }

        internal void UpdateShipPlot()
        {
            // The null-conditional call makes this a no-op while no control is attached.
            _plotControl?.UpdateShipPlot();
        }

        /// <summary>
        /// Recomputes all eight sub-regions, each of which also refreshes its aft or bow load
        /// patch. It then refreshes the mid patch and copies IsIceBreaker into the row's
        /// mIsIcebreaker flag.
        /// </summary>
        internal void UpdatePolarSubregions()
        {
            UpdateSubregionAft1();
            UpdateSubregionAft2();
            UpdateSubregionAft3();
            UpdateSubregionAft4();
            UpdateSubregionFwd1();
            UpdateSubregionFwd2();
            UpdateSubregionFwd3();
            UpdateSubregionFwd4();

            UpdateDesignLoadPatchMid();
            // Guarded because this can run before a ship record is loaded, unlike the value
            // setters.
            if (_csisShipData != null && _csisShipData.CIceClassDataAttr != null)
                _csisShipData.CIceClassDataAttr.mIsIcebreaker = IsIceBreaker;
        }

        private void UpdateShipPlotIfCalledFromUndo()
        {
            // Redraws once per set flag and then clears it, so several getters calling this in a
            // row cause at most one redraw.
            if (_mUpdateShipPlotIfCalledFromUndo)
            {
                UpdateShipPlot();
                _mUpdateShipPlotIfCalledFromUndo = false;
            }
        }

        private void UpdateIceBowPlot()
        {
            // Runs only when a control is attached. It also re-raises the bow-area and
            // validity-range messages, which depend on the same angles and areas.
            if (_plotControl != null)
            {
                _plotControl.UpdateBowPlot();
                RaisePropertyChanged("CheckIfBowAreasAreReasonable");
                RaisePropertyChanged("CheckParameterValidityRange");
            }
        }

        #endregion


        #region Text

        public string SelectedIceClass
        {
            get
            {
                // Shows "Undefined" until a record is loaded. Otherwise it casts the ice code to
                // IceType and returns that value's description text.
                string iceClassText = "Undefined";
                if (_csisShipData != null)
                {
                    IceType iceClass = (IceType)_csisShipData.CVesselClassNotationsAttr.mIceCode;
                    iceClassText = new EnumerationExtension(typeof(IceType)).GetDescription(iceClass);
                }

                return iceClassText;
            }
        }

        public LengthParameter ShipLengthLi
        {
            get
            {
                // Holds the ship length at UIWL. PerformAction writes changes into
                // mShipLengthAtUiwl and rechecks power and validity.
                if (_shipLengthLui == null)
                {
                    _shipLengthLui = new RelationalProperty<LengthParameter>(this, "_shipLengthLui", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_shipLengthLui");
                }
                return _shipLengthLui.Value;
            }
        }
  
        public LengthParameter ShipBreadthBui
        {
            get
            {
                // Holds the ship breadth at UIWL. PerformAction writes changes into
                // mShipBreadthAtUiwl without further refresh.
                if (_shipBreathBui == null)
                {
                    _shipBreathBui = new RelationalProperty<LengthParameter>(this, "_shipBreathBui", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_shipBreathBui");
                }
                return _shipBreathBui.Value;
            }
        }

        public LengthParameter ForeFootAftPos
        {
            get
            {
                // Aft end of the fore-foot region. PerformAction copies changes into
                // mForeFootAftPos and redraws; CheckIceRegionInput compares it with the forward
                // UIWL point.
                if (_foreFootAftPos == null)
                {
                    _foreFootAftPos = new RelationalProperty<LengthParameter>(this, "_foreFootAftPos", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_foreFootAftPos");
                }
                return _foreFootAftPos.Value;
            }
        }

        public String ForeFootAftPosTxt
        {
            get
            {
                // The getter renders the position as a frame number and, as a side effect,
                // refreshes the metre tooltip.
                _forefootAftPosTxt = GetXposString(ForeFootAftPos, "ForeFootAftPosToolTip");
                return _forefootAftPosTxt;
            }
            set
            {
                // Frame-number input is ignored while no ship is loaded. Otherwise SetXposString
                // parses it and updates the parameter's expression, and the data-flow path stores
                // it.
                if (_csisShipData == null)
                    return;

                SetXposString(value, ForeFootAftPos, ref _forefootAftPosTxt, "ForeFootAftPosToolTip");
            }
        }

        /// <summary>
        /// Set by reflection from GetXposString and SetXposString using this property's name as a
        /// string, so the name and the string passed there must match.
        /// </summary>
        public String ForeFootAftPosToolTip { get; set; }


        public LengthParameter UpperBowRegionAftStart
        {
            get
            { 
                // Computed on every read and not stored. Without a record it returns 24.4 m;
                // otherwise it asks the region-border rules.
                LengthParameter ret = new LengthParameter(24.4);
                if(_csisShipData != null)
                {
                    // Lpp falls back to 1.0, Lrule falls back to Lpp and the ice code falls back
                    // to 0 when null. The rule call also takes the forward parallel UIWL position.
                    double shipLpp = _csisShipData.CVesselPrincipleDataAttr.IsmLppNull() ? 1.0 : _csisShipData.CVesselPrincipleDataAttr.mLpp;
                    double shipLrule = _csisShipData.CVesselPrincipleDataAttr.IsmLruleNull() ? shipLpp : _csisShipData.CVesselPrincipleDataAttr.mLrule;
                    int iceCode = _csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : _csisShipData.CVesselClassNotationsAttr.mIceCode;
                    // Reads the _uiwlParallelFwdX field directly, which the constructor's default
                    // assignment has already created.
                    ret.ValueInMeter = IceClassRulesRegionBorders.GetBalticUpperBowRegionAftPosition(iceCode, _uiwlParallelFwdX.Value.ValueInMeter, shipLpp, shipLrule);
                }
                return ret;
            }           
        }

        public String UpperBowRegionAftTxt
        {
            get
            {
                // Same frame-number rendering as the other position texts, applied to the freshly
                // computed region start.
                _upperBowRegionAftTxt = GetXposString(UpperBowRegionAftStart, "UpperBowRegionAftToolTip");
                return _upperBowRegionAftTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                SetXposString(value, UpperBowRegionAftStart, ref _upperBowRegionAftTxt, "UpperBowRegionAftToolTip");
            }
        }

        public String UpperBowRegionAftToolTip { get; set; }

        public LengthParameter DoubleBottomHeight
        {
            get
            {
                if (_doubleBottomHeight == null)
                {
                    _doubleBottomHeight = new RelationalProperty<LengthParameter>(this, "_doubleBottomHeight", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_doubleBottomHeight");
                }

                // Checks the undo redraw flag on every read, so a bound view reading this value
                // can trigger the pending plot refresh.
                UpdateShipPlotIfCalledFromUndo();

                return _doubleBottomHeight.Value;
            }
        }

        public LengthParameter UiwlAftX
        {
            get
            {
                // Aft point of the upper ice waterline, stored in row 0 of the upper waterline
                // rows as mXpos.
                if (_uiwlAftX == null)
                {
                    _uiwlAftX = new RelationalProperty<LengthParameter>(this, "_uiwlAftX", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_uiwlAftX");
                }
                return _uiwlAftX.Value;
            }
        }

        public String UiwlAftTxt
        {
            get
            {
                // Renders the aft UIWL position as frame text and updates UiwlAftToolTip.
                _uiwlAftTxt = GetXposString(UiwlAftX, "UiwlAftToolTip");
                return _uiwlAftTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                SetXposString(value, UiwlAftX, ref _uiwlAftTxt, "UiwlAftToolTip");
                // Changing a waterline end position can change the hull span tested in
                // CanCalculateFrom3D, so that flag is re-raised.
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }
        public String UiwlAftToolTip { get; set; }

        public LengthParameter UiwlMidX
        {
            get
            {
                // Mid or knuckle point of the upper ice waterline, row 1. CheckIceRegionInput
                // requires it to lie between 0 and the forward point.
                if (_uiwlMidX == null)
                {
                    _uiwlMidX = new RelationalProperty<LengthParameter>(this, "_uiwlMidX", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_uiwlMidX");
                }
                return _uiwlMidX.Value;
            }
        }

        public String UiwlMidTxt
        {
            get
            {
                _uiwlMidTxt = GetXposString(UiwlMidX, "UiwlMidToolTip");
                return _uiwlMidTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                // Parses the mid-point input and re-raises CanCalculateFrom3D like the other
                // waterline positions.
                SetXposString(value, UiwlMidX, ref _uiwlMidTxt, "UiwlMidToolTip");
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }
        public String UiwlMidToolTip { get; set; }

        public LengthParameter UiwlFwdX
        {
            get
            {
                if (_uiwlFwdX == null)
                {
                    _uiwlFwdX = new RelationalProperty<LengthParameter>(this, "_uiwlFwdX", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_uiwlFwdX");
                }
                // With a loaded record, each read resets the value to mLpp minus a zero offset.
                // The forward UIWL point therefore reads as Lpp; for Lpp 150 it reads 150 m.
                if (_csisShipData != null)
                {
                    double toff = 0.0;
                    _uiwlFwdX.Value.ValueInMeter = _csisShipData.CVesselPrincipleDataAttr.mLpp - toff;
                }
                return _uiwlFwdX.Value;
            }
        }

        public String UiwlFwdTxt
        {
            get
            {
                // Renders the forward UIWL position as frame text and updates UiwlFwdToolTip.
                _uiwlFwdTxt = GetXposString(UiwlFwdX, "UiwlFwdToolTip");
                return _uiwlFwdTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                SetXposString(value, UiwlFwdX, ref _uiwlFwdTxt, "UiwlFwdToolTip");
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }
        public String UiwlFwdToolTip { get; set; }
        // Derived
        public LengthParameter UiwlAftZ
        {
            get
            {
                // Draft (Z) of the aft UIWL point, row 0's mZpos. CanCalculateFrom3D requires it
                // to be above zero.
                if (_uiwlAftZ == null)
                {
                    _uiwlAftZ = new RelationalProperty<LengthParameter>(this, "_uiwlAftZ", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_uiwlAftZ");
                }
                return _uiwlAftZ.Value;
            }
        }
        public String UiwlAftTxtZ
        {
            get
            {
                // Formatted with three decimals in the UI culture, so 3.5 m reads "3.500", or
                // "3,500" under a comma-decimal culture.
                UpdateShipPlotIfCalledFromUndo();
                return UiwlAftZ.ValueInMeter.ToString("0.000", CultureInfo.CurrentUICulture);
            }
            set
            {
                // Writes the field directly, so the holder must already exist; the constructor
                // creates it. The text is taken as metres, so "4.2" becomes the expression "4.2
                // m".
                _uiwlAftZ.Value.Expression = value + " m";
                UpdateShipPlot();
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }

        public LengthParameter UiwlMidZ
        {
            get
            {
                // Draft of the mid UIWL point, row 1's mZpos. CanCalculateFrom3D does not test it.
                if (_uiwlMidZ == null)
                {
                    _uiwlMidZ = new RelationalProperty<LengthParameter>(this, "_uiwlMidZ", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_uiwlMidZ");
                }
                return _uiwlMidZ.Value;
            }
        }
        public String UiwlMidTxtZ
        {
            get
            {
                UpdateShipPlotIfCalledFromUndo();
                return UiwlMidZ.ValueInMeter.ToString("0.000", CultureInfo.CurrentUICulture);
            }
            set
            {
                // Same direct field write as the aft Z setter, then a redraw and a re-raise of
                // CanCalculateFrom3D.
                _uiwlMidZ.Value.Expression = value + " m";
                UpdateShipPlot();
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }

        public LengthParameter UiwlFwdZ
        {
            get
            {
                // Draft of the forward UIWL point, row 2's mZpos. CheckIceRegionInput compares it
                // with MinAllowedForwardDraft.
                if (_uiwlFwdZ == null)
                {
                    _uiwlFwdZ = new RelationalProperty<LengthParameter>(this, "_uiwlFwdZ", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_uiwlFwdZ");
                }
                return _uiwlFwdZ.Value;
            }
        }
        public String UiwlFwdTxtZ
        {
            get
            {
                UpdateShipPlotIfCalledFromUndo();
                return UiwlFwdZ.ValueInMeter.ToString("0.000", CultureInfo.CurrentUICulture);
            }
            set
            {
                // Direct field write. The holder is created by the constructor's default
                // assignment.
                _uiwlFwdZ.Value.Expression = value + " m";
                UpdateShipPlot();
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }     

        public LengthParameter LiwlAftX
        {
            get
            {
                // Aft point of the lower ice waterline, row 0 of the lower waterline rows.
                if (_liwlAftX == null)
                {
                    _liwlAftX = new RelationalProperty<LengthParameter>(this, "_liwlAftX", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_liwlAftX");
                }
                return _liwlAftX.Value;
            }
        }

        public String LiwlAftTxt
        {
            get
            {
                // Renders the aft LIWL position as frame text and updates LiwlAftToolTip.
                _liwlAftTxt = GetXposString(LiwlAftX, "LiwlAftToolTip");
                return _liwlAftTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                SetXposString(value, LiwlAftX, ref _liwlAftTxt, "LiwlAftToolTip");
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }
        public String LiwlAftToolTip { get; set; }

        public LengthParameter LiwlMidX
        {
            get
            {
                // Mid point of the lower ice waterline, row 1. It is bounded between 0 and the
                // forward point in CheckIceRegionInput.
                if (_liwlMidX == null)
                {
                    _liwlMidX = new RelationalProperty<LengthParameter>(this, "_liwlMidX", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_liwlMidX");
                }
                return _liwlMidX.Value;
            }
        }

        public String LiwlMidTxt
        {
            get
            {
                _liwlMidTxt = GetXposString(LiwlMidX, "LiwlMidToolTip");
                return _liwlMidTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                SetXposString(value, LiwlMidX, ref _liwlMidTxt, "LiwlMidToolTip");
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }
        public String LiwlMidToolTip { get; set; }

        public LengthParameter LiwlFwdX
        {
            get
            {
                if (_liwlFwdX == null)
                {
                    _liwlFwdX = new RelationalProperty<LengthParameter>(this, "_liwlFwdX", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_liwlFwdX");
                }
                // Like UiwlFwdX, each read with a loaded record resets the value to mLpp, so the
                // forward LIWL point also reads as Lpp.
                if (_csisShipData != null)
                {
                    _liwlFwdX.Value.ValueInMeter = _csisShipData.CVesselPrincipleDataAttr.mLpp;
                }
                return _liwlFwdX.Value;
            }
        }

        public String LiwlFwdTxt
        {
            get
            {
                _liwlFwdTxt = GetXposString(LiwlFwdX, "LiwlFwdToolTip");
                return _liwlFwdTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                SetXposString(value, LiwlFwdX, ref _liwlFwdTxt, "LiwlFwdToolTip");
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }
        public String LiwlFwdToolTip { get; set; }

        public LengthParameter LiwlAftZ
        {
            get
            {
                if (_liwlAftZ == null)
                {
                    // Draft of the aft LIWL point. CanCalculateFrom3D requires it to be above
                    // zero.
                    _liwlAftZ = new RelationalProperty<LengthParameter>(this, "_liwlAftZ", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_liwlAftZ");
                }
                return _liwlAftZ.Value;
            }
        }

        public String LiwlAftTxtZ
        {
            get
            {
                UpdateShipPlotIfCalledFromUndo();
                return LiwlAftZ.ValueInMeter.ToString("0.000", CultureInfo.CurrentUICulture);
            }
            set
            {
                // Goes through the property rather than the field, so the holder is created on
                // demand if needed.
                LiwlAftZ.Expression = value + " m";
                UpdateShipPlot();
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }

        public LengthParameter LiwlMidZ
        {
            get
            {
                if (_liwlMidZ == null)
                {
                    // Draft of the mid LIWL point. It is plotted and stored but not range-checked
                    // in this class.
                    _liwlMidZ = new RelationalProperty<LengthParameter>(this, "_liwlMidZ", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_liwlMidZ");
                }
                return _liwlMidZ.Value;
            }
        }
        public String LiwlMidTxtZ
        {
            get
            {
                UpdateShipPlotIfCalledFromUndo();
                return LiwlMidZ.ValueInMeter.ToString("0.000", CultureInfo.CurrentUICulture);
            }
            set
            {
                LiwlMidZ.Expression = value + " m";
                UpdateShipPlot();
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }

        public LengthParameter LiwlFwdZ
        {
            get
            {
                if (_liwlFwdZ == null)
                {
                    // Draft of the forward LIWL point. It must reach MinAllowedForwardDraft in
                    // CheckIceRegionInput and be positive for CanCalculateFrom3D.
                    _liwlFwdZ = new RelationalProperty<LengthParameter>(this, "_liwlFwdZ", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_liwlFwdZ");
                }
                return _liwlFwdZ.Value;
            }
        }
        public String LiwlFwdTxtZ
        {
            get
            {
                UpdateShipPlotIfCalledFromUndo();
                return LiwlFwdZ.ValueInMeter.ToString("0.000", CultureInfo.CurrentUICulture);
            }
            set
            {
                LiwlFwdZ.Expression = value + " m";
                UpdateShipPlot();
                RaisePropertyChanged("CanCalculateFrom3D");
            }
        }

        public LengthParameter MinAllowedForwardDraft
        {
            get 
            {
                // Returns a new parameter on each read, computed by the region-border rules from
                // the whole record. CheckIceRegionInput compares both forward drafts with it.
                return new LengthParameter(IceClassRulesRegionBorders.GetMinimumAllowedForwardDraftInMeter(_csisShipData));
            }
        }

        private void UpdateMinAllowedForwardDraft()
        {
            // Raised when the upper displacement changes, so views re-read the minimum forward
            // draft.
            RaisePropertyChanged("MinAllowedForwardDraft");
        }

        // Parallel (extension of UIWL) body aft

        public LengthParameter UiwlParallelAftX
        {
            // Aft parallel point of the UIWL, stored in mUiwlParallelAftX by PerformAction. For
            // ice codes above 2, CheckIceRegionInput expects it not to lie forward of the forward
            // parallel point.
            get
            {
                if (_uiwlParallelAftX == null)
                {
                    _uiwlParallelAftX = new RelationalProperty<LengthParameter>(this, "_uiwlParallelAftX", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_uiwlParallelAftX");
                }
                return _uiwlParallelAftX.Value;
            }
        }

        public String UiwlParallelAftTxt
        {
            get
            {
                _uiwlParallelAftTxt = GetXposString(UiwlParallelAftX, "UiwlParallelAftToolTip");
                return _uiwlParallelAftTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                SetXposString(value, UiwlParallelAftX, ref _uiwlParallelAftTxt, "UiwlParallelAftToolTip");
                // Re-raises its own name after parsing, so the view re-reads the frame text that
                // SetXposString may have changed.
                RaisePropertyChanged("UiwlParallelAftTxt");
            }
        }
        public String UiwlParallelAftToolTip { get; set; }

        // Parallel (extension of UIWL) body fwd

        public LengthParameter UiwlParallelFwdX
        {
            // Forward parallel point of the UIWL. It is also an input of UpperBowRegionAftStart
            // and defines the bow length in CheckIfBowAreasAreReasonable.
            get
            {
                if (_uiwlParallelFwdX == null)
                {
                    _uiwlParallelFwdX = new RelationalProperty<LengthParameter>(this, "_uiwlParallelFwdX", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_uiwlParallelFwdX");
                }
                return _uiwlParallelFwdX.Value;
            }
        }

        public String UiwlParallelFwdTxt
        {
            get
            {
                _uiwlParallelFwdTxt = GetXposString(UiwlParallelFwdX, "UiwlParallelFwdToolTip");
                return _uiwlParallelFwdTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                SetXposString(value, UiwlParallelFwdX, ref _uiwlParallelFwdTxt, "UiwlParallelFwdToolTip");
                RaisePropertyChanged("UiwlParallelFwdTxt");
                // The upper bow region start is computed from this position, so its text is
                // re-raised as well.
                RaisePropertyChanged("UpperBowRegionAftTxt");
            }
        }

        public void ExternalRaisePropertyChanged(string property)
        {
            // Lets other objects raise a change notification on this instance by property name.
            RaisePropertyChanged(property);
        }

        public String UiwlParallelFwdToolTip { get; set; }

        // 10 degree body

        public LengthParameter UiwlAngle10DegrX
        {
            // Position of the 10° UIWL point. For ice codes above 7, CheckIceRegionInput requires
            // it to be at or forward of the forward parallel point.
            get
            {
                if (_uiwlAngle10DegrX == null)
                {
                    _uiwlAngle10DegrX = new RelationalProperty<LengthParameter>(this, "_uiwlAngle10DegrX", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_uiwlAngle10DegrX");
                }
                return _uiwlAngle10DegrX.Value;
            }
        }

        public String UiwlAngle10DegrTxt
        {
            get 
            { 
                _uiwlAngle10DegrTxt = GetXposString(UiwlAngle10DegrX, "UiwlAngle10DegrToolTip");
                return _uiwlAngle10DegrTxt; 
            }
            set 
            {
                if (_csisShipData == null)
                    return;

                SetXposString(value, UiwlAngle10DegrX, ref _uiwlAngle10DegrTxt, "UiwlAngle10DegrToolTip");
                // Re-raises its own text after parsing, like the upper parallel setters.
                RaisePropertyChanged("UiwlAngle10DegrTxt");
            }
        }
        public String UiwlAngle10DegrToolTip { get; set; }


        // Parallel (extension of LIWL) body aft

        public LengthParameter LiwlParallelAftX
        {
            // Aft parallel point of the LIWL. For ice codes above 2, it is checked against the
            // forward LIWL parallel point.
            get
            {
                if (_liwlParallelAftX == null)
                {
                    _liwlParallelAftX = new RelationalProperty<LengthParameter>(this, "_liwlParallelAftX", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_liwlParallelAftX");
                }
                return _liwlParallelAftX.Value;
            }
        }

        public String LiwlParallelAftTxt
        {
            get
            {
                _liwlParallelAftTxt = GetXposString(LiwlParallelAftX, "LiwlParallelAftToolTip");
                return _liwlParallelAftTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                // Unlike the upper parallel setters, this one does not re-raise its own text.
                SetXposString(value, LiwlParallelAftX, ref _liwlParallelAftTxt, "LiwlParallelAftToolTip");
            }
        }
        public String LiwlParallelAftToolTip { get; set; }

        // Parallel (extension of LIWL) body fwd

        public LengthParameter LiwlParallelFwdX
        {
            // Forward parallel point of the LIWL. It defines the LIWL bow length in
            // CheckIfBowAreasAreReasonable.
            get
            {
                if (_liwlParallelFwdX == null)
                {
                    _liwlParallelFwdX = new RelationalProperty<LengthParameter>(this, "_liwlParallelFwdX", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_liwlParallelFwdX");
                }
                return _liwlParallelFwdX.Value;
            }
        }

        public String LiwlParallelFwdTxt
        {
            get
            {
                _liwlParallelFwdTxt = GetXposString(LiwlParallelFwdX, "LiwlParallelFwdToolTip");
                return _liwlParallelFwdTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                SetXposString(value, LiwlParallelFwdX, ref _liwlParallelFwdTxt, "LiwlParallelFwdToolTip");
            }
        }
        public String LiwlParallelFwdToolTip { get; set; }


        // Water line angles et cetera ................

        public double WaterLineAngleAtB4
        {
            get
            {
                return _waterLineAngleAtB4;
            }
            // Requires a loaded record, since the row is written before anything else.
            set
            {
                _csisShipData.CIceClassDataAttr.mWaterLineAngleAtB4 = value;
                SetValue(ref _waterLineAngleAtB4, value, "WaterLineAngleAtB4");
                UpdateIceBowPlot();
                UpdateRequiredMachineryPower();
                // A lower-waterline angle below 0.1 in magnitude is treated as unset and takes
                // this value. With the lower angle at 0.05 and 22 entered here, the lower angle
                // becomes 22; with the lower angle at 30, it stays 30.
                if (Math.Abs(_waterLineAngleAtB4LowerWl) < 0.1)
                    WaterLineAngleAtB4LowerWl = value;

                RaisePropertyChanged("WaterLineAngleAtB4");
            }
        }

        public double StemRakeAtCl
        {
            get
            {
                return _stemRakeAtCl;
            }
            set
            {
                _csisShipData.CIceClassDataAttr.mStemRakeAtCl = value;
                SetValue(ref _stemRakeAtCl, value, "StemRakeAtCl");
                // Unlike the other angle setters, this one also redraws the ship plot before the
                // bow plot.
                UpdateShipPlot();
                UpdateIceBowPlot();
                UpdateRequiredMachineryPower();
                // Same copy rule as the waterline angle: it fills the lower-waterline stem rake at
                // the centreline only while that value is below 0.1.
                if (Math.Abs(_stemRakeAtClLowerWl) < 0.1)
                    StemRakeAtClLowerWl = value;

                RaisePropertyChanged("StemRakeAtCl");
            }
        }

        public double StemRakeAtB4
        {
            get
            {
                return _stemRakeAtB4;
            }
            set
            {
                _csisShipData.CIceClassDataAttr.mStemRakeAtB4 = value;
                SetValue(ref _stemRakeAtB4, value, "StemRakeAtB4");
                UpdateIceBowPlot();
                UpdateRequiredMachineryPower();
                // Fills the lower-waterline stem rake at B4 only while it is below 0.1 in
                // magnitude.
                if (Math.Abs(_stemRakeAtB4LowerWl) < 0.1)
                    StemRakeAtB4LowerWl = value;

                RaisePropertyChanged("StemRakeAtB4");
            }
        }

        public double WaterLineAngleAtB4LowerWl
        {
            get
            {
                return _waterLineAngleAtB4LowerWl;
            }
            set
            {
                // The lower-waterline setters copy nothing back to the upper values.
                _csisShipData.CIceClassDataAttr.mLiwlWaterLineAngleAtB4 = value;
                SetValue(ref _waterLineAngleAtB4LowerWl, value, "WaterLineAngleAtB4LowerWl");
                UpdateIceBowPlot();
                UpdateRequiredMachineryPower();

                RaisePropertyChanged("WaterLineAngleAtB4LowerWl");
            }
        }

        public double StemRakeAtClLowerWl
        {
            get
            {
                return _stemRakeAtClLowerWl;
            }
            set
            {
                // Writes the row column, then refreshes the bow plot and required power like the
                // upper counterpart.
                _csisShipData.CIceClassDataAttr.mLiwlStemRakeAtCl = value;
                SetValue(ref _stemRakeAtClLowerWl, value, "StemRakeAtClLowerWl");
                UpdateIceBowPlot();
                UpdateRequiredMachineryPower();

                RaisePropertyChanged("StemRakeAtClLowerWl");
            }
        }

        public double StemRakeAtB4LowerWl
        {
            get
            {
                return _stemRakeAtB4LowerWl;
            }
            set
            {
                // Writes the row column, then refreshes the bow plot and required power.
                _csisShipData.CIceClassDataAttr.mLiwlStemRakeAtB4 = value;
                SetValue(ref _stemRakeAtB4LowerWl, value, "StemRakeAtB4LowerWl");
                UpdateIceBowPlot();
                UpdateRequiredMachineryPower();

                RaisePropertyChanged("StemRakeAtB4LowerWl");
            }
        }

        public double IceDisplacementUpperWl
        {
            get
            {
                return _iceDisplacementUpperWl;
            }
            set
            {
                // Stores the value first, so the negative check below sees it in the record.
                _csisShipData.CIceClassDataAttr.mIceDisplacementUpperWl = value;
                SetValue(ref _iceDisplacementUpperWl, value, "IceDisplacementUpperWl");
                UpdateRequiredMachineryPower();
                UpdateMinAllowedForwardDraft();

                // A negative value triggers CheckShipDisplacement. That GetShipDisplacement call
                // sees the negative stored value and sets this property again to the computed
                // L·B·T·Cb·1.025; entering -1 with L 100, B 20, T 8 and Cb 0.7 ends at 11480.
                if (value < 0.0)
                {
                    CheckShipDisplacement();
                }
            }
        }

        public double IceDisplacementLowerWl
        {
            get
            {
                return _iceDisplacementLowerWl;
            }
            set
            {
                // Stored and used for required power only; GetShipDisplacement does not read it.
                _csisShipData.CIceClassDataAttr.mIceDisplacementLowerWl = value;
                SetValue(ref _iceDisplacementLowerWl, value, "IceDisplacementLowerWl");
                UpdateRequiredMachineryPower();
            }
        }

        public double IceDraftBlockCoeff
        {
            get
            {
                return _iceDraftBlockCoeff;
            }
            set
            {
                // Stored without triggering any recalculation in this class.
                _csisShipData.CIceClassDataAttr.mIceDraftBlockCoeff = value;
                SetValue(ref _iceDraftBlockCoeff, value, "IceDraftBlockCoeff");
            }
        }

        public PropellerTypeEnum IcePropellerType
        {
            get
            {
                return _icePropellerType;
            }
            set
            {
                // Stored as the enum's integer value, the same cast the CsisShipData setter
                // reverses.
                _csisShipData.CIceClassDataAttr.mIcePropellerType = (int) value;
                SetValue(ref _icePropellerType, value, "IcePropellerType");
                UpdateRequiredMachineryPower();
            }
        }

        public int NumberOfPropellers
        {
            get
            {
                return _numberOfPropellers;
            }
            set
            {
                // Stored as given and then required power is re-raised. No range is applied here.
                _csisShipData.CIceClassDataAttr.mNumberOfPropellers = value;
                SetValue(ref _numberOfPropellers, value, "NumberOfPropellers");
                UpdateRequiredMachineryPower();
            }
        }

        public LengthParameter PropellerDiameter
        {
            get
            {
                // Stored in metres by PerformAction, which then refreshes required power and
                // validity.
                if (_propellerDiameter == null)
                {
                    _propellerDiameter = new RelationalProperty<LengthParameter>(this, "_propellerDiameter", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_propellerDiameter");
                }
                return _propellerDiameter.Value;
            }
        }

        public LengthParameter AbrasionIncrement
        {
            get
            {
                // Kept in millimetres. PerformAction stores ValueInMillimeter in
                // mAbrasionCorrIncrement, and the protection setter sets 1.0 or 2.0 mm.
                if (_abrasionIncrement == null)
                {
                    _abrasionIncrement = new RelationalProperty<LengthParameter>(this, "_abrasionIncrement", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_abrasionIncrement");
                }
                return _abrasionIncrement.Value;
            }
        }

        public bool HasEffectiveProtection
        {
            get
            {
                return _hasEffectiveProtection;
            }
            set
            {        
                _csisShipData.CIceClassDataAttr.mHasEffectiveProtection = value;
                SetValue(ref _hasEffectiveProtection, value, "HasEffectiveProtection");

                // Raised before the early return, since IsTcFieldEnabled depends on this flag even
                // when the abrasion rule below does not apply.
                RaisePropertyChanged("IsTcFieldEnabled");

                // The abrasion rule applies only when the ice code is set and at most 7, the rule
                // edition is 202107 or later, and the rule category is not otehr_ice_class.
                // Otherwise the increment is left unchanged.
                if (_csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() ||
                    _csisShipData.CVesselClassNotationsAttr.mIceCode > 7 ||
                    _csisShipData.RuleEdition < 202107 ||
                    _csisShipData.RuleCategoryEnum == RuleCategories.otehr_ice_class) return;

                // LR july 2021, Ch.6 Sec.2 4.3
                if (value)
                    AbrasionIncrement.ValueInMillimeter = 1.0;
                else
                    AbrasionIncrement.ValueInMillimeter = 2.0;

                // Notifies the view of the increment set just above.
                RaisePropertyChanged("AbrasionIncrement");
            }
        }

        public bool BowIsDesignedForIce
        {
            get
            {
                return _bowIsDesignedForIce;
            }
            set
            {
                _csisShipData.CIceClassDataAttr.mBowIsDesignedForIce = value;
                SetValue(ref _bowIsDesignedForIce, value, "BowIsDesignedForIce");
                // Feeds required power, which is re-raised after the row is written.
                UpdateRequiredMachineryPower();
            }
        }

        public bool IsIceBreaker
        {
            get
            {
                // False without a record. Otherwise it is true only when the ship type notation
                // equals 32, with a null notation counted as 0.
                if (_csisShipData == null)
                    return false;

                return (_csisShipData.CVesselClassNotationsAttr.IsmShipTypeNotationNull() ? 0 : _csisShipData.CVesselClassNotationsAttr.mShipTypeNotation) == 32;
            }
        }

        public bool IsOpenPropeller
        {
            get
            {
                return _isOpenPropeller;
            }
            set
            {
                _csisShipData.CIceClassDataAttr.mIsOpenPropeller = value;
                SetValue(ref _isOpenPropeller, value, "IsOpenPropeller");                
                // Stores the open-propeller flag and re-raises required power.
                UpdateRequiredMachineryPower();
            }
        }

        public bool IsDuctPropeller
        {
            get
            {
                return _isDuctPropeller;
            }
            set
            {
                _csisShipData.CIceClassDataAttr.mIsDuctedPropeller = value;
                SetValue(ref _isDuctPropeller, value, "IsDuctPropeller");
                // Stores the ducted-propeller flag under mIsDuctedPropeller and re-raises required
                // power.
                UpdateRequiredMachineryPower();
            }
        }

        public bool IsPoddedPropulsion
        {
            get
            {
                return _isPoddedPropulsion;
            }
            set
            {
                // Writes mHasTrusterOrPoddedPropulsion and only redraws; required power is not
                // re-raised.
                _csisShipData.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion = value;
                SetValue(ref _isPoddedPropulsion, value, "IsPoddedPropulsion");
                UpdateShipPlot();
            }
        }

        public bool IsIntendedForAsternOperation
        {
            get
            {
                return _isIntendedForAsternOperation;
            }
            set
            {
                _csisShipData.CIceClassDataAttr.mIsDesignedForAsternOperation = value;
                // HasSternSubRegions returns this value, so the aft sub-regions are recomputed.
                // When true they get rule pressures; when false their outputs are zeros and the
                // aft patch comes from the stern non-bow rule.
                SetValue(ref _isIntendedForAsternOperation, value, "IsIntendedForAsternOperation");
                UpdateShipPlot();

                UpdateSubregionAft1();
                UpdateSubregionAft2();
                UpdateSubregionAft3();
                UpdateSubregionAft4();

                // Views bound to HasSternSubRegions re-read it, since it mirrors this flag.
                RaisePropertyChanged("HasSternSubRegions");
            }
        }

        public bool IsBowVertical
        {
            get
            {
                return _isBowVertical;
            }
            set
            {             
                _csisShipData.CIceClassDataAttr.mIsBowVertical = value;
                // For ice codes above 12, a vertical bow zeroes the frame angle in the forward
                // calculations and turns off HasBowSubRegions. That is why all four forward
                // sub-regions are recomputed and both flags re-raised.
                SetValue(ref _isBowVertical, value, "IsBowVertical");
                UpdateShipPlot();

                UpdateSubregionFwd1();
                UpdateSubregionFwd2();
                UpdateSubregionFwd3();
                UpdateSubregionFwd4();

                RaisePropertyChanged("HasBowSubRegions");
                RaisePropertyChanged("IsPolarClassItemsVisible");
            }
        }

        public bool IsBowWithBulb
        {
            get
            {
                return _isBowWithBulb;
            }
            set
            {    
                _csisShipData.CIceClassDataAttr.mIsBowWithBulb = value;
                // The bulb only enters the pressure calls for ice codes above 12, but the forward
                // sub-regions are recomputed for any code.
                SetValue(ref _isBowWithBulb, value, "IsBowWithBulb");
                UpdateShipPlot();

                UpdateSubregionFwd1();
                UpdateSubregionFwd2();
                UpdateSubregionFwd3();
                UpdateSubregionFwd4();

                // IsPolarClassItemsVisible collapses when the bow has a bulb, so it is re-raised.
                RaisePropertyChanged("IsPolarClassItemsVisible");
            }
        }       

        public double ActMachineryPower
        {
            get
            {
                return _actMachineryPower;
            }
            set
            {
                _csisShipData.CIceClassDataAttr.mActualMachineryPower = value;
                // Only the satisfaction message depends on this value, so that is the only extra
                // notification.
                SetValue(ref _actMachineryPower, value, "ActMachineryPower");
                RaisePropertyChanged("CheckIfMachineryPowerIsSatisfied");
            }
        }

        public double ReqMachineryPower
        {
            get
            {
                // The int cast truncates the kW result, so 5432.9 becomes 5432. This passes true,
                // and ReqMachineryPowerLowerIceWaterline passes false.
                return (int) IceClassRulesMachinery.MachineryRequiredOutputInkW(_csisShipData, true);
            }
        }

        public double ReqMachineryPowerLowerIceWaterline
        {
            get
            {
                // The same rule calculation with the false flag, truncated to whole kW.
                return (int)IceClassRulesMachinery.MachineryRequiredOutputInkW(_csisShipData, false);
            }
        }

        internal void UpdateRequiredMachineryPower()
        {  
            // Nothing is cached. Raising these names makes bound views re-run the rule calculation
            // and the comparison message.
            RaisePropertyChanged("ReqMachineryPower");
            RaisePropertyChanged("ReqMachineryPowerLowerIceWaterline");
            RaisePropertyChanged("CheckIfMachineryPowerIsSatisfied");
        }

        public string CheckIfMachineryPowerIsSatisfied
        {
            get
            {
                double reqPower = ReqMachineryPower;
                double reqPowerLower = ReqMachineryPowerLowerIceWaterline;
                double actPower = _actMachineryPower;

                // The order of tests matters: being below both requirements gives the combined
                // message first. For actual 5000 kW with 6000 at UIWL and 4000 at LIWL, the UIWL
                // warning is returned; empty text means both requirements are met.
                if (actPower < reqPower && actPower < reqPowerLower)
                {
                    return "Please specify actual machinery power > requirement!";
                }

                if (actPower < reqPower)
                {
                    return "Warning! Machinery power is less than requirement at UIWL!";
                }

                if (actPower < reqPowerLower)
                {
                    return "Warning! Machinery power is less than requirement at LIWL!";
                }
                
                return "";
            }
        }

        public double UpperIceWlBowArea
        {
            get
            {                 
                return _upperIceWlBowArea;
            }
            set
            {
                // Stores the UIWL bow waterline area, then re-raises required power and both area
                // and validity messages.
                _csisShipData.CIceClassDataAttr.mUiwlBowWaterLineAreaAwf = value;
                SetValue(ref _upperIceWlBowArea, value, "UpperIceWlBowArea");
                UpdateRequiredMachineryPower();

                RaisePropertyChanged("CheckIfBowAreasAreReasonable");
                RaisePropertyChanged("CheckParameterValidityRange");
            }
        }

        public double LowerIceWlBowArea
        {
            get
            {
                return _lowerIceWlBowArea;
            }
            set
            {
                // Stores the LIWL bow waterline area, with the same refreshes as the upper area.
                _csisShipData.CIceClassDataAttr.mLiwlBowWaterLineAreaAwf = value;
                SetValue(ref _lowerIceWlBowArea, value, "LowerIceWlBowArea");
                UpdateRequiredMachineryPower();

                RaisePropertyChanged("CheckIfBowAreasAreReasonable");
                RaisePropertyChanged("CheckParameterValidityRange");
            }
        }


        public string CheckIfBowAreasAreReasonable
        {
            get
            {
                // Models the bow at each waterline as a triangle ending in a full-breadth
                // rectangle. A check runs only when the area, the angle (strictly 0–90) and both X
                // positions are positive, and the UIWL message wins over the LIWL one.
                if (_upperIceWlBowArea > 0 && _waterLineAngleAtB4 > 0.0 && _waterLineAngleAtB4 < 90.0 && _uiwlParallelFwdX != null && _uiwlParallelFwdX.Value.ValueInMeter > 0 && _uiwlFwdX != null && _uiwlFwdX.Value.ValueInMeter > 0)
                {
                    var shipBreadth = _csisShipData.CVesselPrincipleDataAttr.mB;
                    double bowLengthAtUiwl = (_uiwlFwdX.Value.ValueInMeter - _uiwlParallelFwdX.Value.ValueInMeter);

                    // The overhang length is half the breadth divided by the tangent of the angle.
                    // With B 20 and 45° that is 10 m, with a triangle area of 100 m².
                    double overhangLengthAtUiwl = shipBreadth / 2.0 / Math.Tan(_waterLineAngleAtB4 * Math.PI / 180.0);
                    double overhangArea = 0.5 * shipBreadth * overhangLengthAtUiwl;

                    double catspawLengthAtUiwl = bowLengthAtUiwl - overhangLengthAtUiwl;
                    double rectArea = catspawLengthAtUiwl * shipBreadth;

                    // With UiwlFwdX 100 and parallel point 80 (bow length 20), the rectangle is
                    // 10·20 = 200 m², the minimum is (int)(0.4·20·20) = 160 and the maximum is
                    // (int)(2·100 + 200) = 400.
                    int minArea = (int)(0.4 * bowLengthAtUiwl * shipBreadth);

                    // When the overhang exceeds the bow length, the rectangle is dropped and the
                    // minimum becomes bow length² · tan(angle). With 20° and bow length 20 that is
                    // (int)(400·0.364) = 145, and the maximum is (int)(2·274.7) = 549.
                    if (catspawLengthAtUiwl < 0)
                    {
                        rectArea = 0;
                        minArea = (int)(bowLengthAtUiwl * bowLengthAtUiwl * Math.Tan(_waterLineAngleAtB4 * Math.PI / 180.0));
                    }

                    int maxArea = (int)(2 * overhangArea + rectArea);

                    // Both bounds are truncated to int before the comparison, so an area of 400.5
                    // against a maximum of 400 still fails.
                    if (_upperIceWlBowArea < minArea || _upperIceWlBowArea > maxArea)
                        return "Please check input! Expected area to be between " + minArea.ToString() + " and " + maxArea.ToString() + " at UIWL for given angles";

                }

                if (_lowerIceWlBowArea > 0 && _waterLineAngleAtB4LowerWl > 0.0 && _waterLineAngleAtB4LowerWl < 90.0 && _liwlParallelFwdX != null && _liwlParallelFwdX.Value.ValueInMeter > 0 && _liwlFwdX != null && _liwlFwdX.Value.ValueInMeter > 0)
                {
                    // The LIWL check uses the same breadth B with its own angle and X points.
                    var shipBreadth = _csisShipData.CVesselPrincipleDataAttr.mB;
                    double bowLengthAtLiwl = (_liwlFwdX.Value.ValueInMeter - _liwlParallelFwdX.Value.ValueInMeter);
                    double overhangLengthAtLiwl = shipBreadth / 2.0 / Math.Tan(_waterLineAngleAtB4LowerWl * Math.PI / 180.0);
                    double overhangArea = 0.5 * shipBreadth * overhangLengthAtLiwl;

                    double catspawLengthAtLiwl = bowLengthAtLiwl - overhangLengthAtLiwl;
                    double rectArea = catspawLengthAtLiwl * shipBreadth;
                    int minArea = (int)(0.4 * bowLengthAtLiwl * shipBreadth);

                    if (catspawLengthAtLiwl < 0)
                    {
                        rectArea = 0;
                        minArea = (int)(bowLengthAtLiwl * bowLengthAtLiwl * Math.Tan(_waterLineAngleAtB4LowerWl * Math.PI / 180.0));
                    }

                    int maxArea = (int)(2 * overhangArea + rectArea);
                    if (_lowerIceWlBowArea < minArea || _lowerIceWlBowArea > maxArea)
                        return "Please check input! Expected area to be between " + minArea.ToString() + " and " + maxArea.ToString() + " at LIWL for given angles";
                }
                
                return "";
            }
        }

        public string CheckParameterValidityRange
        {
            get
            {
                string validityText;

                // Runs the rule check for the upper waterline first. When that call returns true,
                // the lower-waterline check runs and its text replaces the first, so the first
                // text is kept only when that call returns false.
                if (IceClassRulesParameterValidity.CheckBalticParameterValidityRange(_csisShipData, out validityText, true))
                {
                    IceClassRulesParameterValidity.CheckBalticParameterValidityRange(_csisShipData, out validityText, false);
                }
                
                return validityText;
            }
        }

        public string CheckIceRegionInput
        {
            get
            {
                // Collects each failed check as its own line. A header is prefixed only when at
                // least one check failed, so empty text means all checks passed.
                string txt = "";

                // The fore-foot check runs only for ice codes that have a fore-foot belt.
                if (IsForeFootInputItemsEnabled)
                {
                    if (_foreFootAftPos > UiwlFwdX)
                        txt += "Position for aft end of fore foot ice region must be less than Lpp (at FP)! \r\n";
                }

                // With a record loaded, UiwlFwdX reads as Lpp, so this bounds the mid point to
                // 0..Lpp.
                if (_uiwlMidX.Value.ValueInMeter < 0.0 || _uiwlMidX.Value.ValueInMeter > UiwlFwdX.ValueInMeter)
                    txt += "Optional midship or knucke point position for upper ice waterline must be placed within 0 (at AP) and Lpp (at FP)! \r\n";

                if (_liwlMidX.Value.ValueInMeter < 0.0 || _liwlMidX.Value.ValueInMeter > LiwlFwdX.ValueInMeter)
                    txt += "Optional midship or knucke point position for lower ice waterline must be placed within 0 (at AP) and Lpp (at FP)! \r\n";

                // Both forward drafts are compared with the rule minimum computed freshly for each
                // comparison.
                if (_uiwlFwdZ.Value < MinAllowedForwardDraft.Value)
                    txt += "Forward upper ice water line is lower than minimum allowed forward draft! \r\n";

                if (_liwlFwdZ.Value < MinAllowedForwardDraft.Value)
                    txt += "Forward lower ice water line is lower than minimum allowed forward draft! \r\n";

                // The parallel-point order is checked only for ice codes above 2.
                if (IsNotBasicIceClass && _uiwlParallelFwdX.Value < _uiwlParallelAftX.Value)
                    txt += "Forward parallel point position at upper waterline should be larger than aft parallel point position! \r\n";

                // The checks guarded by IsPolarClassItemsEnabled (ice code above 7) cover: 10°
                // point order, bow shape exponent within 0–1, stem angle within (0, 80), waterline
                // angle at stem within (0, 90), positive bow length and positive waterplane area.
                if (IsPolarClassItemsEnabled && _uiwlAngle10DegrX.Value.ValueInMeter < _uiwlParallelFwdX.Value.ValueInMeter)
                    txt += "Forward 10 degree point position at upper waterline should be larger than forward parallel point position! \r\n";
                    
                if (IsPolarClassItemsEnabled)
                {
                    if (_bowShapeExponent < 0 || _bowShapeExponent > 1.0)
                        txt += "Bow shape exponent has to be >= 0.0 and <= 1.0! \r\n";
                }
                
                if (IsPolarClassItemsEnabled)
                {
                    if (_stemAngle <= 0 || _stemAngle >= 80.0)
                        txt += "Stem angle has to be > 0.0 and < 80.0 degrees! \r\n";
                }
                
                if (IsPolarClassItemsEnabled)
                {
                    if (_hullWaterlineAngleAtStem <= 0 || _hullWaterlineAngleAtStem >= 90.0)
                        txt += "Hull waterline angle at stem has to be > 0.0 and < 90.0 degrees! \r\n";
                }
                
                if (IsPolarClassItemsEnabled && BowLengthUIWL.ValueInMeter <= 0.0)
                    txt += "Bow length at upper ice waterline has to be larger than 0! \r\n";

                if(IsPolarClassItemsEnabled && _waterplaneAreaAwp <= 0)
                    txt += "Waterplane area has to be larger than 0! \r\n";
                                
                if (IsNotBasicIceClass && _liwlParallelFwdX.Value  < _liwlParallelAftX.Value)
                    txt += "Forward parallel point position at lower ice waterline should be larger than aft parallel point position! \r\n";
                
                if (!string.IsNullOrEmpty(txt))
                    txt = "Error: Please check input: \r\n" + txt;
                
                return txt;
            }
        }

        public string XPosSubRegion1AftTxt
        {
            get
            {
                // Renders sub-region 1 aft as frame text and updates its tooltip.
                _xPosSubRegion1AftTxt = GetXposString(XPosSubRegion1Aft, "XPosSubRegion1AftToolTip");
                return _xPosSubRegion1AftTxt;
            }
            set
            {
                // After parsing, it recomputes aft sub-region 1 directly, so its outputs refresh
                // even before the data-flow write-back runs.
                if (_csisShipData == null)
                    return;

                SetXposString(value, XPosSubRegion1Aft, ref _xPosSubRegion1AftTxt, "XPosSubRegion1AftToolTip");

                UpdateSubregionAft1();
                RaisePropertyChanged("XPosSubRegion1AftTxt");
            }
        }

        public string XPosSubRegion2AftTxt
        {
            get
            {
                // Renders sub-region 2 aft, row 1 of the polar sub-region rows.
                _xPosSubRegion2AftTxt = GetXposString(XPosSubRegion2Aft, "XPosSubRegion2AftToolTip");
                return _xPosSubRegion2AftTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                // Parses the input and recomputes aft sub-region 2.
                SetXposString(value, XPosSubRegion2Aft, ref _xPosSubRegion2AftTxt, "XPosSubRegion2AftToolTip");

                UpdateSubregionAft2();
                RaisePropertyChanged("XPosSubRegion2AftTxt");
            }
        }

        public string XPosSubRegion3AftTxt
        {
            get
            {
                // Renders sub-region 3 aft, row 2.
                _xPosSubRegion3AftTxt = GetXposString(XPosSubRegion3Aft, "XPosSubRegion3AftToolTip");
                return _xPosSubRegion3AftTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                // Parses the input and recomputes aft sub-region 3.
                SetXposString(value, XPosSubRegion3Aft, ref _xPosSubRegion3AftTxt, "XPosSubRegion3AftToolTip");

                UpdateSubregionAft3();
                RaisePropertyChanged("XPosSubRegion3AftTxt");
            }
        }

        public string XPosSubRegion4AftTxt
        {
            get
            {
                // Renders sub-region 4 aft, row 3.
                _xPosSubRegion4AftTxt = GetXposString(XPosSubRegion4Aft, "XPosSubRegion4AftToolTip");
                return _xPosSubRegion4AftTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                // Parses the input and recomputes aft sub-region 4.
                SetXposString(value, XPosSubRegion4Aft, ref _xPosSubRegion4AftTxt, "XPosSubRegion4AftToolTip");
                UpdateSubregionAft4();
                RaisePropertyChanged("XPosSubRegion4AftTxt");
            }
        }

        public string XPosSubRegion1FwdTxt
        {
            get
            {
                // Renders sub-region 1 forward, row 4. The shown frame is the stored position, not
                // the distance from Lpp.
                _xPosSubRegion1FwdTxt = GetXposString(XPosSubRegion1Fwd, "XPosSubRegion1FwdToolTip");
                return _xPosSubRegion1FwdTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                // Parses the input and recomputes forward sub-region 1 together with the bow load
                // patch.
                SetXposString(value, XPosSubRegion1Fwd, ref _xPosSubRegion1FwdTxt, "XPosSubRegion1FwdToolTip");

                UpdateSubregionFwd1();
                RaisePropertyChanged("XPosSubRegion1FwdTxt");
            }
        }

        public string XPosSubRegion2FwdTxt
        {
            get
            {
                // Renders sub-region 2 forward, row 5.
                _xPosSubRegion2FwdTxt = GetXposString(XPosSubRegion2Fwd, "XPosSubRegion2FwdToolTip");
                return _xPosSubRegion2FwdTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                // Parses the input and recomputes forward sub-region 2.
                SetXposString(value, XPosSubRegion2Fwd, ref _xPosSubRegion2FwdTxt, "XPosSubRegion2FwdToolTip");

                UpdateSubregionFwd2();
                RaisePropertyChanged("XPosSubRegion2FwdTxt");
            }
        }

        public string XPosSubRegion3FwdTxt
        {
            get
            {
                // Renders sub-region 3 forward, row 6.
                _xPosSubRegion3FwdTxt = GetXposString(XPosSubRegion3Fwd, "XPosSubRegion3FwdToolTip");
                return _xPosSubRegion3FwdTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                // Parses the input and recomputes forward sub-region 3.
                SetXposString(value, XPosSubRegion3Fwd, ref _xPosSubRegion3FwdTxt, "XPosSubRegion3FwdToolTip");

                UpdateSubregionFwd3();
                RaisePropertyChanged("XPosSubRegion3FwdTxt");
            }
        }

        public string XPosSubRegion4FwdTxt
        {
            get
            {
                // Renders sub-region 4 forward, row 7.
                _xPosSubRegion4FwdTxt = GetXposString(XPosSubRegion4Fwd, "XPosSubRegion4FwdToolTip");
                return _xPosSubRegion4FwdTxt;
            }
            set
            {
                if (_csisShipData == null)
                    return;

                // Parses the input and recomputes forward sub-region 4.
                SetXposString(value, XPosSubRegion4Fwd, ref _xPosSubRegion4FwdTxt, "XPosSubRegion4FwdToolTip");

                UpdateSubregionFwd4();
                RaisePropertyChanged("XPosSubRegion4FwdTxt");
            }
        }

        /// <summary>
        /// Reflection targets for the sub-region tooltips. Their names must match the strings
        /// passed to GetXposString and SetXposString.
        /// </summary>
        public string XPosSubRegion1AftToolTip { get; set; }
        public string XPosSubRegion2AftToolTip { get; set; }
        public string XPosSubRegion3AftToolTip { get; set; }
        public string XPosSubRegion4AftToolTip { get; set; }

        public string XPosSubRegion1FwdToolTip { get; set; }
        public string XPosSubRegion2FwdToolTip { get; set; }
        public string XPosSubRegion3FwdToolTip { get; set; }
        public string XPosSubRegion4FwdToolTip { get; set; }

        public LengthParameter XPosSubRegion1Aft
        {
            get
            {
                // Row 0's mXposition. It is passed unchanged as the nearest-end distance in the
                // aft pressure calculation.
                if (_xPosSubRegion1Aft == null)
                {
                    _xPosSubRegion1Aft = new RelationalProperty<LengthParameter>(this, "_xPosSubRegion1Aft", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_xPosSubRegion1Aft");
                }
                return _xPosSubRegion1Aft.Value;
            }
        }

        public LengthParameter XPosSubRegion2Aft
        {
            get
            {
                // Row 1's mXposition, passed unchanged as the distance for aft sub-region 2.
                if (_xPosSubRegion2Aft == null)
                {
                    _xPosSubRegion2Aft = new RelationalProperty<LengthParameter>(this, "_xPosSubRegion2Aft", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_xPosSubRegion2Aft");
                }
                return _xPosSubRegion2Aft.Value;
            }
        }

        public LengthParameter XPosSubRegion3Aft
        {
            get
            {
                // Row 2's mXposition. In the aft load-patch calculation, 12.0 m is added to it.
                if (_xPosSubRegion3Aft == null)
                {
                    _xPosSubRegion3Aft = new RelationalProperty<LengthParameter>(this, "_xPosSubRegion3Aft", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_xPosSubRegion3Aft");
                }
                return _xPosSubRegion3Aft.Value;
            }
        }

        public LengthParameter XPosSubRegion4Aft
        {
            get
            {
                // Row 3's mXposition. In the aft load-patch calculation, 24.0 m is added to it.
                if (_xPosSubRegion4Aft == null)
                {
                    _xPosSubRegion4Aft = new RelationalProperty<LengthParameter>(this, "_xPosSubRegion4Aft", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_xPosSubRegion4Aft");
                }
                return _xPosSubRegion4Aft.Value;
            }
        }


        public LengthParameter XPosSubRegion1Fwd
        {
            get
            {
                // Row 4's mXposition. It is subtracted from Lpp to give the distance used for
                // forward sub-region 1.
                if (_xPosSubRegion1Fwd == null)
                {
                    _xPosSubRegion1Fwd = new RelationalProperty<LengthParameter>(this, "_xPosSubRegion1Fwd", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_xPosSubRegion1Fwd");
                }
                return _xPosSubRegion1Fwd.Value;
            }
        }

        public LengthParameter XPosSubRegion2Fwd
        {
            get
            {
                // Row 5's mXposition, subtracted from Lpp for forward sub-region 2.
                if (_xPosSubRegion2Fwd == null)
                {
                    _xPosSubRegion2Fwd = new RelationalProperty<LengthParameter>(this, "_xPosSubRegion2Fwd", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_xPosSubRegion2Fwd");
                }
                return _xPosSubRegion2Fwd.Value;
            }
        }

        public LengthParameter XPosSubRegion3Fwd
        {
            get
            {
                // Row 6's mXposition, subtracted from Lpp for forward sub-region 3.
                if (_xPosSubRegion3Fwd == null)
                {
                    _xPosSubRegion3Fwd = new RelationalProperty<LengthParameter>(this, "_xPosSubRegion3Fwd", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_xPosSubRegion3Fwd");
                }
                return _xPosSubRegion3Fwd.Value;
            }
        }

        public LengthParameter XPosSubRegion4Fwd
        {
            get
            {
                // Row 7's mXposition, subtracted from Lpp for forward sub-region 4.
                if (_xPosSubRegion4Fwd == null)
                {
                    _xPosSubRegion4Fwd = new RelationalProperty<LengthParameter>(this, "_xPosSubRegion4Fwd", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_xPosSubRegion4Fwd");
                }
                return _xPosSubRegion4Fwd.Value;
            }
        }

        public double AlfaSubRegion1Aft
        {
            get
            {
                return _alfaSubRegion1Aft;
            }
            set
            {
                // Writes row 0 of the polar sub-region rows, which the CsisShipData setter ensures
                // exist, then recomputes aft sub-region 1 and the aft patch.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[0].mAlfaWaterlAngle = value;
                SetValue(ref _alfaSubRegion1Aft, value, "AlfaSubRegion1Aft");
                UpdateSubregionAft1();
                RaisePropertyChanged("AlfaSubRegion1Aft");
            }
        }

        public double AlfaSubRegion2Aft
        {
            get
            {
                return _alfaSubRegion2Aft;
            }
            set
            {
                // Writes row 1's waterline angle and recomputes aft sub-region 2.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[1].mAlfaWaterlAngle = value;
                SetValue(ref _alfaSubRegion2Aft, value, "AlfaSubRegion2Aft");
                UpdateSubregionAft2();
                RaisePropertyChanged("AlfaSubRegion2Aft");
            }
        }

        public double AlfaSubRegion3Aft
        {
            get
            {
                return _alfaSubRegion3Aft;
            }
            set
            {
                // Writes row 2's waterline angle and recomputes aft sub-region 3.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[2].mAlfaWaterlAngle = value;
                SetValue(ref _alfaSubRegion3Aft, value, "AlfaSubRegion3Aft");
                UpdateSubregionAft3();
                RaisePropertyChanged("AlfaSubRegion3Aft");
            }
        }

        public double AlfaSubRegion4Aft
        {
            get
            {
                return _alfaSubRegion4Aft;
            }
            set
            {
                // Writes row 3's waterline angle and recomputes aft sub-region 4.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[3].mAlfaWaterlAngle = value;
                SetValue(ref _alfaSubRegion4Aft, value, "AlfaSubRegion4Aft");
                UpdateSubregionAft4();
                RaisePropertyChanged("AlfaSubRegion4Aft");
            }
        }

        public double AlfaSubRegion1Fwd
        {
            get
            {
                return _alfaSubRegion1Fwd;
            }
            set
            {
                // The forward sub-regions use rows 4–7. This writes row 4 and recomputes forward
                // sub-region 1 and the bow patch.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[4].mAlfaWaterlAngle = value;
                SetValue(ref _alfaSubRegion1Fwd, value, "AlfaSubRegion1Fwd");
                UpdateSubregionFwd1();
                RaisePropertyChanged("AlfaSubRegion1Fwd");
            }
        }

        public double AlfaSubRegion2Fwd
        {
            get
            {
                return _alfaSubRegion2Fwd;
            }
            set
            {
                // Writes row 5's waterline angle and recomputes forward sub-region 2.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[5].mAlfaWaterlAngle = value;
                SetValue(ref _alfaSubRegion2Fwd, value, "AlfaSubRegion2Fwd");
                UpdateSubregionFwd2();
                RaisePropertyChanged("AlfaSubRegion2Fwd");
            }
        }

        public double AlfaSubRegion3Fwd
        {
            get
            {
                return _alfaSubRegion3Fwd;
            }
            set
            {
                // Writes row 6's waterline angle and recomputes forward sub-region 3.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[6].mAlfaWaterlAngle = value;
                SetValue(ref _alfaSubRegion3Fwd, value, "AlfaSubRegion3Fwd");
                UpdateSubregionFwd3();
                RaisePropertyChanged("AlfaSubRegion3Fwd");
            }
        }

        public double AlfaSubRegion4Fwd
        {
            get
            {
                return _alfaSubRegion4Fwd;
            }
            set
            {
                // Writes row 7's waterline angle and recomputes forward sub-region 4.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[7].mAlfaWaterlAngle = value;
                SetValue(ref _alfaSubRegion4Fwd, value, "AlfaSubRegion4Fwd");
                UpdateSubregionFwd4();
                RaisePropertyChanged("AlfaSubRegion4Fwd");
            }
        }

        public double BettaSubRegion1Aft
        {
            get
            {
                return _bettaSubRegion1Aft;
            }
            set
            {
                // Frame angle for aft sub-region 1, row 0. It is passed unchanged to the pressure
                // rules.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[0].mBettaFrameAngle = value;
                SetValue(ref _bettaSubRegion1Aft, value, "BettaSubRegion1Aft");
                UpdateSubregionAft1();
                RaisePropertyChanged("BettaSubRegion1Aft");
            }
        }

        public double BettaSubRegion2Aft
        {
            get
            {
                return _bettaSubRegion2Aft;
            }
            set
            {
                // Writes row 1's frame angle and recomputes aft sub-region 2.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[1].mBettaFrameAngle = value;
                SetValue(ref _bettaSubRegion2Aft, value, "BettaSubRegion2Aft");
                UpdateSubregionAft2();
                RaisePropertyChanged("BettaSubRegion2Aft");
            }
        }

        public double BettaSubRegion3Aft
        {
            get
            {
                return _bettaSubRegion3Aft;
            }
            set
            {
                // Writes row 2's frame angle and recomputes aft sub-region 3.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[2].mBettaFrameAngle = value;
                SetValue(ref _bettaSubRegion3Aft, value, "BettaSubRegion3Aft");
                UpdateSubregionAft3();
                RaisePropertyChanged("BettaSubRegion3Aft");
            }
        }

        public double BettaSubRegion4Aft
        {
            get
            {
                return _bettaSubRegion4Aft;
            }
            set
            {
                // Writes row 3's frame angle and recomputes aft sub-region 4.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[3].mBettaFrameAngle = value;
                SetValue(ref _bettaSubRegion4Aft, value, "BettaSubRegion4Aft");
                UpdateSubregionAft4();
                RaisePropertyChanged("BettaSubRegion4Aft");
            }
        }

        public double BettaSubRegion1Fwd
        {
            get
            {
                return _bettaSubRegion1Fwd;
            }
            set
            {
                // Writes row 4's frame angle. It is stored as entered; the forward calculations
                // use 0 instead when the ice code is above 12 and the bow is vertical.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[4].mBettaFrameAngle = value;
                SetValue(ref _bettaSubRegion1Fwd, value, "BettaSubRegion1Fwd");
                UpdateSubregionFwd1();
                RaisePropertyChanged("BettaSubRegion1Fwd");
            }
        }

        public double BettaSubRegion2Fwd
        {
            get
            {
                return _bettaSubRegion2Fwd;
            }
            set
            {
                // Writes row 5's frame angle and recomputes forward sub-region 2.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[5].mBettaFrameAngle = value;
                SetValue(ref _bettaSubRegion2Fwd, value, "BettaSubRegion2Fwd");
                UpdateSubregionFwd2();
                RaisePropertyChanged("BettaSubRegion2Fwd");
            }
        }

        public double BettaSubRegion3Fwd
        {
            get
            {
                return _bettaSubRegion3Fwd;
            }
            set
            {
                // Writes row 6's frame angle and recomputes forward sub-region 3.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[6].mBettaFrameAngle = value;
                SetValue(ref _bettaSubRegion3Fwd, value, "BettaSubRegion3Fwd");
                UpdateSubregionFwd3();
                RaisePropertyChanged("BettaSubRegion3Fwd");
            }
        }

        public double BettaSubRegion4Fwd
        {
            get
            {
                return _bettaSubRegion4Fwd;
            }
            set
            {
                // Writes row 7's frame angle and recomputes forward sub-region 4.
                _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[7].mBettaFrameAngle = value;
                SetValue(ref _bettaSubRegion4Fwd, value, "BettaSubRegion4Fwd");
                UpdateSubregionFwd4();
                RaisePropertyChanged("BettaSubRegion4Fwd");
            }
        }

        #endregion

        #region subregion output

        /// <summary>
        /// Force, line load and pressure results filled by the UpdateSubregion methods, rounded to
        /// three decimals. They are plain auto-properties, so those methods raise the
        /// notifications.
        /// </summary>
        public double FiSubregion1Aft { get; set; }
        public double FiSubregion2Aft { get; set; }
        public double FiSubregion3Aft { get; set; }
        public double FiSubregion4Aft { get; set; }
        public double QiSubregion1Aft { get; set; }
        public double QiSubregion2Aft { get; set; }
        public double QiSubregion3Aft { get; set; }
        public double QiSubregion4Aft { get; set; }
        public double PiSubregion1Aft { get; set; }
        public double PiSubregion2Aft { get; set; }
        public double PiSubregion3Aft { get; set; }
        public double PiSubregion4Aft { get; set; }

        public double FiSubregion1Fwd { get; set; }
        public double FiSubregion2Fwd { get; set; }
        public double FiSubregion3Fwd { get; set; }
        public double FiSubregion4Fwd { get; set; }
        public double QiSubregion1Fwd { get; set; }
        public double QiSubregion2Fwd { get; set; }
        public double QiSubregion3Fwd { get; set; }
        public double QiSubregion4Fwd { get; set; }
        public double PiSubregion1Fwd { get; set; }
        public double PiSubregion2Fwd { get; set; }
        public double PiSubregion3Fwd { get; set; }
        public double PiSubregion4Fwd { get; set; }

        /// <summary>
        /// Load patch width, height and average pressure for the aft, mid-body and bow regions,
        /// filled by the UpdateDesignLoadPatch methods.
        /// </summary>
        public double DesignLoadPatchAftW { get; set; }
        public double DesignLoadPatchMidW { get; set; }
        public double DesignLoadPatchBowW { get; set; }

        public double DesignLoadPatchAftB { get; set; }
        public double DesignLoadPatchMidB { get; set; }
        public double DesignLoadPatchBowB { get; set; }

        public double DesignLoadPatchAftPavg { get; set; }
        public double DesignLoadPatchMidPavg { get; set; }
        public double DesignLoadPatchBowPavg { get; set; }

        #endregion

        #region Internal methods

        private double GetShipDisplacement(out int iceClass, out double shipLpp, out double shipLengthAtUiwl, out double shipBreadthAtUiwl)
        {
            // Without a record, all outputs are zero and the displacement is 0.0.
            if(_csisShipData == null)
            {
                iceClass = 0;
                shipLpp = shipLengthAtUiwl = shipBreadthAtUiwl = 0.0;
                return 0.0;
            }
            // Lpp falls back to 0. The length at UIWL uses the stored value, else Lrule, else 0,
            // and the breadth at UIWL uses the stored value, else B.
            shipLpp = _csisShipData.CVesselPrincipleDataAttr.IsmLppNull() ? 0.0 : _csisShipData.CVesselPrincipleDataAttr.mLpp;
            double shipLrule = _csisShipData.CVesselPrincipleDataAttr.IsmLruleNull() ? 0.0 : _csisShipData.CVesselPrincipleDataAttr.mLrule;
            shipLengthAtUiwl = _csisShipData.CIceClassDataAttr.IsmShipLengthAtUiwlNull() ? shipLrule : _csisShipData.CIceClassDataAttr.mShipLengthAtUiwl;
            var shipBreadth = _csisShipData.CVesselPrincipleDataAttr.IsmBNull() ? 0.0 : _csisShipData.CVesselPrincipleDataAttr.mB;
            double shipT = _csisShipData.CVesselPrincipleDataAttr.IsmTNull() ? 0.0 : _csisShipData.CVesselPrincipleDataAttr.mT;
            double shipCb = _csisShipData.CVesselPrincipleDataAttr.IsmCbNull() ? 0.0 : _csisShipData.CVesselPrincipleDataAttr.mCb;
            shipBreadthAtUiwl = _csisShipData.CIceClassDataAttr.IsmShipBreadthAtUiwlNull() ? shipBreadth : _csisShipData.CIceClassDataAttr.mShipBreadthAtUiwl;
            // For L 100, B 20, T 8 and Cb 0.7 this gives 100·20·8·0.7·1.025 = 11480.
            double shipDisp = shipLengthAtUiwl * shipBreadthAtUiwl * shipT * shipCb * 1.025;

            // For rule editions below 202107, the breadth B replaces the UIWL breadth in the
            // formula; the results differ only when a UIWL breadth is stored.
            if (_csisShipData.RuleEdition < 202107)
            {
                shipDisp = shipLengthAtUiwl * shipBreadth * shipT * shipCb * 1.025;
            }

            // If user input
            if (!_csisShipData.CIceClassDataAttr.IsmIceDisplacementUpperWlNull())
            {
                // A stored positive displacement overrides the computed one. A stored negative one
                // is replaced by writing the computed value through IceDisplacementUpperWl, and a
                // stored zero keeps the computed result without storing it.
                if (_csisShipData.CIceClassDataAttr.mIceDisplacementUpperWl > 0.0)
                    shipDisp = _csisShipData.CIceClassDataAttr.mIceDisplacementUpperWl;
                else if (_csisShipData.CIceClassDataAttr.mIceDisplacementUpperWl < 0.0)
                    IceDisplacementUpperWl = shipDisp;
            }
            
            iceClass = _csisShipData.CVesselClassNotationsAttr.mIceCode;

            return shipDisp;
        }

        private void UpdateSubregionAft1()
        {
            int iceClass;
            double shipLpp, shipLength, shipBreadth;
            // Each sub-region update recomputes the displacement, so a changed stored displacement
            // reaches every result.
            double shipDisplacement = GetShipDisplacement(out iceClass, out shipLpp, out shipLength, out shipBreadth);
            PressureOutput pressureData;
            // Aft sub-regions get rule pressures only when HasSternSubRegions is true. The
            // position is passed directly as the nearest-end distance, along with both angles and
            // no bulb.
            if (HasSternSubRegions)
            {
                double nearestBowOrSternDist = XPosSubRegion1Aft.ValueInMeter;
                double wlAngle_alfa = AlfaSubRegion1Aft;
                double frameAngle_Betta = BettaSubRegion1Aft;

                pressureData = PolarClassRulesIcePressure.IcePressurePolarBow(iceClass, IceBeltRegion.Bow, shipDisplacement, nearestBowOrSternDist, shipLength, wlAngle_alfa, frameAngle_Betta, false);
                // Force, line load and pressure are each rounded to three decimals.
                FiSubregion1Aft = Math.Round(pressureData.IceForce, 3);
                QiSubregion1Aft = Math.Round(pressureData.IceLineLoad, 3);
                PiSubregion1Aft = Math.Round(pressureData.BowIcePressure, 3);
            }
            else
            {
                // Without stern sub-regions, the outputs are set to zero rather than left at old
                // values.
                FiSubregion1Aft = 0.0;
                QiSubregion1Aft = 0.0;
                PiSubregion1Aft = 0.0;
            }
            RaisePropertyChanged("FiSubregion1Aft");
            RaisePropertyChanged("QiSubregion1Aft");
            RaisePropertyChanged("PiSubregion1Aft");
            // Every aft update also recomputes the aft load patch from all four aft sub-regions,
            // so changing one region can change the shared patch.
            UpdateDesignLoadPatchAft(iceClass, shipLength, shipDisplacement, false);
        }


        private void UpdateSubregionAft2()
        {
            int iceClass;
            double shipLpp, shipLength, shipBreadth;
            // Same flow as aft sub-region 1, using sub-region 2's position and angles from row 1.
            double shipDisplacement = GetShipDisplacement(out iceClass, out shipLpp, out shipLength, out shipBreadth);
            PressureOutput pressureData; 
            if (HasSternSubRegions)
            {
                double nearestBowOrSternDist = XPosSubRegion2Aft.ValueInMeter;
                double wlAngle_alfa = AlfaSubRegion2Aft;
                double frameAngle_Betta = BettaSubRegion2Aft;

                // The distance is the stored position itself; no offset is added here, unlike in
                // the aft patch.
                pressureData = PolarClassRulesIcePressure.IcePressurePolarBow(iceClass, IceBeltRegion.Bow, shipDisplacement, nearestBowOrSternDist, shipLength, wlAngle_alfa, frameAngle_Betta, false);
                FiSubregion2Aft = Math.Round(pressureData.IceForce, 3);
                QiSubregion2Aft = Math.Round(pressureData.IceLineLoad, 3);
                PiSubregion2Aft = Math.Round(pressureData.BowIcePressure, 3);
            }
            else
            {
                FiSubregion2Aft = 0.0;
                QiSubregion2Aft = 0.0;
                PiSubregion2Aft = 0.0;
            }
            RaisePropertyChanged("FiSubregion2Aft");
            RaisePropertyChanged("QiSubregion2Aft");
            RaisePropertyChanged("PiSubregion2Aft");
            UpdateDesignLoadPatchAft(iceClass, shipLength, shipDisplacement, false);
        }

        private void UpdateSubregionAft3()
        {
            int iceClass;
            double shipLpp, shipLength, shipBreadth;
            // Same flow for aft sub-region 3, row 2.
            double shipDisplacement = GetShipDisplacement(out iceClass, out shipLpp, out shipLength, out shipBreadth);
            PressureOutput pressureData;
            if (HasSternSubRegions)
            {
                double nearestBowOrSternDist = XPosSubRegion3Aft.ValueInMeter;
                double wlAngle_alfa = AlfaSubRegion3Aft;
                double frameAngle_Betta = BettaSubRegion3Aft;

                // The plain position is used here, while UpdateDesignLoadPatchAft adds 12.0 m to
                // it.
                pressureData = PolarClassRulesIcePressure.IcePressurePolarBow(iceClass, IceBeltRegion.Bow, shipDisplacement, nearestBowOrSternDist, shipLength, wlAngle_alfa, frameAngle_Betta, false);
                FiSubregion3Aft = Math.Round(pressureData.IceForce, 3);
                QiSubregion3Aft = Math.Round(pressureData.IceLineLoad, 3);
                PiSubregion3Aft = Math.Round(pressureData.BowIcePressure, 3);
            }
            else
            {
                FiSubregion3Aft = 0.0;
                QiSubregion3Aft = 0.0;
                PiSubregion3Aft = 0.0;
            }
            RaisePropertyChanged("FiSubregion3Aft");
            RaisePropertyChanged("QiSubregion3Aft");
            RaisePropertyChanged("PiSubregion3Aft");
            UpdateDesignLoadPatchAft(iceClass, shipLength, shipDisplacement, false);
        }

        private void UpdateSubregionAft4()
        {
            int iceClass;
            double shipLpp, shipLength, shipBreadth;
            // Same flow for aft sub-region 4, row 3.
            double shipDisplacement = GetShipDisplacement(out iceClass, out shipLpp, out shipLength, out shipBreadth);
            PressureOutput pressureData;
            if (HasSternSubRegions)
            {
                double nearestBowOrSternDist = XPosSubRegion4Aft.ValueInMeter;
                double wlAngle_alfa = AlfaSubRegion4Aft;
                double frameAngle_Betta = BettaSubRegion4Aft;

                // The plain position is used here, while the aft patch adds 24.0 m.
                pressureData = PolarClassRulesIcePressure.IcePressurePolarBow(iceClass, IceBeltRegion.Bow, shipDisplacement, nearestBowOrSternDist, shipLength, wlAngle_alfa, frameAngle_Betta, false);
                FiSubregion4Aft = Math.Round(pressureData.IceForce, 3);
                QiSubregion4Aft = Math.Round(pressureData.IceLineLoad, 3);
                PiSubregion4Aft = Math.Round(pressureData.BowIcePressure, 3);
            }
            else
            {
                FiSubregion4Aft = 0.0;
                QiSubregion4Aft = 0.0;
                PiSubregion4Aft = 0.0;
            }
            RaisePropertyChanged("FiSubregion4Aft");
            RaisePropertyChanged("QiSubregion4Aft");
            RaisePropertyChanged("PiSubregion4Aft");
            UpdateDesignLoadPatchAft(iceClass, shipLength, shipDisplacement, false);
        }

        private void UpdateSubregionFwd1()
        {
            int iceClass;
            double shipLpp, shipLength, shipBreadth;
            // Forward sub-regions are always computed, whatever the stern flag says.
            double shipDisplacement = GetShipDisplacement(out iceClass, out shipLpp, out shipLength, out shipBreadth);
            bool hasBulb = false;
            // The bulb only counts for ice codes above 12; for lower codes, false is passed
            // whatever the bow has.
            if (iceClass > 12)
                hasBulb = _isBowWithBulb;
            
            // The distance is measured back from Lpp: with Lpp 120 and a position of 110 m, the
            // distance is 10 m.
            double nearestBowOrSternDist = shipLpp - XPosSubRegion1Fwd.ValueInMeter;
            double wlAngle_alfa = AlfaSubRegion1Fwd;
            double frameAngle_Betta = BettaSubRegion1Fwd;

            // For a vertical bow at ice codes above 12, the frame angle is set to 0 for the
            // calculation only; the stored betta is unchanged.
            if (iceClass > 12 && IsBowVertical)
                frameAngle_Betta = 0.0;

            PressureOutput pressureData = PolarClassRulesIcePressure.IcePressurePolarBow(iceClass, IceBeltRegion.Bow, shipDisplacement, nearestBowOrSternDist, shipLength, wlAngle_alfa, frameAngle_Betta, hasBulb);
            FiSubregion1Fwd = Math.Round(pressureData.IceForce, 3);
            QiSubregion1Fwd = Math.Round(pressureData.IceLineLoad, 3);
            PiSubregion1Fwd = Math.Round(pressureData.BowIcePressure, 3);
            RaisePropertyChanged("FiSubregion1Fwd");
            RaisePropertyChanged("QiSubregion1Fwd");
            RaisePropertyChanged("PiSubregion1Fwd");
            // Also refreshes the bow load patch from all four forward sub-regions.
            UpdateDesignLoadPatchBow(iceClass, shipLpp, shipLength, shipDisplacement, hasBulb);
        }

        private void UpdateSubregionFwd2()
        {
            int iceClass;
            double shipLpp, shipLength, shipBreadth;
            // Same flow as forward sub-region 1, using row 5's position and angles.
            double shipDisplacement = GetShipDisplacement(out iceClass, out shipLpp, out shipLength, out shipBreadth);
            bool hasBulb = false;
            if (iceClass > 12)
                hasBulb = _isBowWithBulb;

            double nearestBowOrSternDist = shipLpp - XPosSubRegion2Fwd.ValueInMeter;
            double wlAngle_alfa = AlfaSubRegion2Fwd;
            double frameAngle_Betta = BettaSubRegion2Fwd;

            // The same vertical-bow override of the frame angle applies.
            if (iceClass > 12 && IsBowVertical)
                frameAngle_Betta = 0.0;

            PressureOutput pressureData = PolarClassRulesIcePressure.IcePressurePolarBow(iceClass, IceBeltRegion.Bow, shipDisplacement, nearestBowOrSternDist, shipLength, wlAngle_alfa, frameAngle_Betta, hasBulb);
            FiSubregion2Fwd = Math.Round(pressureData.IceForce, 3);
            QiSubregion2Fwd = Math.Round(pressureData.IceLineLoad, 3);
            PiSubregion2Fwd = Math.Round(pressureData.BowIcePressure, 3);
            RaisePropertyChanged("FiSubregion2Fwd");
            RaisePropertyChanged("QiSubregion2Fwd");
            RaisePropertyChanged("PiSubregion2Fwd");
            UpdateDesignLoadPatchBow(iceClass, shipLpp, shipLength, shipDisplacement, hasBulb);
        }

        private void UpdateSubregionFwd3()
        {
            int iceClass;
            double shipLpp, shipLength, shipBreadth;
            // Same flow for forward sub-region 3, row 6.
            double shipDisplacement = GetShipDisplacement(out iceClass, out shipLpp, out shipLength, out shipBreadth);
            bool hasBulb = false;
            if (iceClass > 12)
                hasBulb = _isBowWithBulb;

            double nearestBowOrSternDist = shipLpp - XPosSubRegion3Fwd.ValueInMeter;
            double wlAngle_alfa = AlfaSubRegion3Fwd;
            double frameAngle_Betta = BettaSubRegion3Fwd;

            // The same vertical-bow override applies.
            if (iceClass > 12 && IsBowVertical)
                frameAngle_Betta = 0.0;

            PressureOutput pressureData = PolarClassRulesIcePressure.IcePressurePolarBow(iceClass, IceBeltRegion.Bow, shipDisplacement, nearestBowOrSternDist, shipLength, wlAngle_alfa, frameAngle_Betta, hasBulb);
            FiSubregion3Fwd = Math.Round(pressureData.IceForce, 3);
            QiSubregion3Fwd = Math.Round(pressureData.IceLineLoad, 3);
            PiSubregion3Fwd = Math.Round(pressureData.BowIcePressure, 3);
            RaisePropertyChanged("FiSubregion3Fwd");
            RaisePropertyChanged("QiSubregion3Fwd");
            RaisePropertyChanged("PiSubregion3Fwd");
            UpdateDesignLoadPatchBow(iceClass, shipLpp, shipLength, shipDisplacement, hasBulb);
        }

        private void UpdateSubregionFwd4()
        {
            int iceClass;
            double shipLpp, shipLength, shipBreadth;
            // Same flow for forward sub-region 4, row 7.
            double shipDisplacement = GetShipDisplacement(out iceClass, out shipLpp, out shipLength, out shipBreadth);
            bool hasBulb = false;
            if (iceClass > 12)
                hasBulb = _isBowWithBulb;

            double nearestBowOrSternDist = shipLpp - XPosSubRegion4Fwd.ValueInMeter;
            double wlAngle_alfa = AlfaSubRegion4Fwd;
            double frameAngle_Betta = BettaSubRegion4Fwd;

            // The same vertical-bow override applies.
            if (iceClass > 12 && IsBowVertical)
                frameAngle_Betta = 0.0;

            PressureOutput pressureData = PolarClassRulesIcePressure.IcePressurePolarBow(iceClass, IceBeltRegion.Bow, shipDisplacement, nearestBowOrSternDist, shipLength, wlAngle_alfa, frameAngle_Betta, hasBulb);
            FiSubregion4Fwd = Math.Round(pressureData.IceForce, 3);
            QiSubregion4Fwd = Math.Round(pressureData.IceLineLoad, 3);
            PiSubregion4Fwd = Math.Round(pressureData.BowIcePressure, 3);
            RaisePropertyChanged("FiSubregion4Fwd");
            RaisePropertyChanged("QiSubregion4Fwd");
            RaisePropertyChanged("PiSubregion4Fwd");
            UpdateDesignLoadPatchBow(iceClass, shipLpp, shipLength, shipDisplacement, hasBulb);
        }

        private void UpdateDesignLoadPatchAft(int iceClass, double shipL, double shipDisplacement, bool hasBulb)
        {
            PressureOutput pressureData;
            // With stern sub-regions, the four aft regions feed the sub-region rule with
            // isVertical false, and the callers here always pass hasBulb false. Without them, the
            // patch comes from the non-bow rule for the stern region using only ice class and
            // displacement.
            if (HasSternSubRegions )
            {
                SubRegionData data1 = new SubRegionData { NearestBowOrSternDist = XPosSubRegion1Aft.ValueInMeter, WlAngle_alfa = AlfaSubRegion1Aft, FrameAngle_Betta = BettaSubRegion1Aft };
                SubRegionData data2 = new SubRegionData { NearestBowOrSternDist = XPosSubRegion2Aft.ValueInMeter, WlAngle_alfa = AlfaSubRegion2Aft, FrameAngle_Betta = BettaSubRegion2Aft };
                // The third and fourth distances are increased by fixed 12.0 m and 24.0 m offsets
                // before being passed to the rule; the first two are passed as stored.
                SubRegionData data3 = new SubRegionData { NearestBowOrSternDist = XPosSubRegion3Aft.ValueInMeter + 12.0, WlAngle_alfa = AlfaSubRegion3Aft, FrameAngle_Betta = BettaSubRegion3Aft };
                SubRegionData data4 = new SubRegionData { NearestBowOrSternDist = XPosSubRegion4Aft.ValueInMeter + 24.0, WlAngle_alfa = AlfaSubRegion4Aft, FrameAngle_Betta = BettaSubRegion4Aft };
                pressureData = PolarClassRulesIcePressure.IcePressurePolarBowSubRegions(iceClass, IceBeltRegion.Bow, shipDisplacement, shipL, hasBulb, false, data1, data2, data3, data4);
            }
            else
            {
                pressureData = PolarClassRulesIcePressure.IcePressurePolarNonBow(iceClass, IceBeltRegion.Stern, shipDisplacement);
            }
            // Width, height and average pressure are rounded to three decimals and then announced.
            DesignLoadPatchAftW = Math.Round(pressureData.LoadPatchWidth, 3);
            DesignLoadPatchAftB = Math.Round(pressureData.LoadPatchHeight, 3);
            DesignLoadPatchAftPavg = Math.Round(pressureData.AveragePatchPressure, 3);
            RaisePropertyChanged("DesignLoadPatchAftW");
            RaisePropertyChanged("DesignLoadPatchAftB");
            RaisePropertyChanged("DesignLoadPatchAftPavg");
        }

        private void UpdateDesignLoadPatchMid()
        {
            int iceClass;
            double shipLpp, shipLength, shipBreadth;
            // Only the ice class and displacement are used; the length and breadth outputs are
            // ignored.
            double shipDisplacement = GetShipDisplacement(out iceClass, out shipLpp, out shipLength, out shipBreadth);

            PressureOutput pressureData = PolarClassRulesIcePressure.IcePressurePolarNonBow(iceClass, IceBeltRegion.Midbody, shipDisplacement);
            DesignLoadPatchMidW = Math.Round(pressureData.LoadPatchWidth, 3);
            DesignLoadPatchMidB = Math.Round(pressureData.LoadPatchHeight, 3);
            DesignLoadPatchMidPavg = Math.Round(pressureData.AveragePatchPressure, 3);
            RaisePropertyChanged("DesignLoadPatchMidW");
            RaisePropertyChanged("DesignLoadPatchMidB");
            RaisePropertyChanged("DesignLoadPatchMidPavg");
        }

        private void UpdateDesignLoadPatchBow(int iceClass, double shipLpp, double shipLengthAtUiwl, double shipDisplacement, bool hasBulb)
        {
            PressureOutput pressureData;
            // isVertical is set only for ice codes above 12 with a vertical bow, matching the
            // frame-angle override in the forward updates.
            bool isVertical = iceClass > 12 && IsBowVertical;

            // Distances are measured from Lpp as in the forward updates, but the frame angles are
            // passed as stored; any vertical handling rests on isVertical.
            SubRegionData data1 = new SubRegionData { NearestBowOrSternDist = shipLpp - XPosSubRegion1Fwd.ValueInMeter, WlAngle_alfa = AlfaSubRegion1Fwd, FrameAngle_Betta = BettaSubRegion1Fwd };
            SubRegionData data2 = new SubRegionData { NearestBowOrSternDist = shipLpp - XPosSubRegion2Fwd.ValueInMeter, WlAngle_alfa = AlfaSubRegion2Fwd, FrameAngle_Betta = BettaSubRegion2Fwd };
            SubRegionData data3 = new SubRegionData { NearestBowOrSternDist = shipLpp - XPosSubRegion3Fwd.ValueInMeter, WlAngle_alfa = AlfaSubRegion3Fwd, FrameAngle_Betta = BettaSubRegion3Fwd };
            SubRegionData data4 = new SubRegionData { NearestBowOrSternDist = shipLpp - XPosSubRegion4Fwd.ValueInMeter, WlAngle_alfa = AlfaSubRegion4Fwd, FrameAngle_Betta = BettaSubRegion4Fwd };

            // The length at UIWL, not Lpp, is passed as the ship length.
            pressureData = PolarClassRulesIcePressure.IcePressurePolarBowSubRegions(iceClass, IceBeltRegion.Bow, shipDisplacement, shipLengthAtUiwl, hasBulb, isVertical, data1, data2, data3, data4);
            
            DesignLoadPatchBowW = Math.Round(pressureData.LoadPatchWidth, 3);
            DesignLoadPatchBowB = Math.Round(pressureData.LoadPatchHeight, 3);
            DesignLoadPatchBowPavg = Math.Round(pressureData.AveragePatchPressure, 3);
            RaisePropertyChanged("DesignLoadPatchBowW");
            RaisePropertyChanged("DesignLoadPatchBowB");
            RaisePropertyChanged("DesignLoadPatchBowPavg");
        }

        #endregion

        #region IceClassPlugIn internal class methods 

        public Visibility IsBalticClassItemVisible
        {
            get
            {
                // Collapsed only for a set ice code above 7, so with no record or a null code the
                // items show.
                if (_csisShipData != null && !_csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() && _csisShipData.CVesselClassNotationsAttr.mIceCode > 7)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility IsBalticButNotBasicClassItemVisible
        {
            get
            {
                if (_csisShipData != null && !_csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull())
                {
                    // Visible for codes 3–7, and also when no record or no code is set.
                    if (_csisShipData.CVesselClassNotationsAttr.mIceCode > 7 || _csisShipData.CVesselClassNotationsAttr.mIceCode < 3)
                        return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public Visibility IsBalticButNotIceEClassItemVisible
        {
            get
            {
                if (_csisShipData != null && !_csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull())
                {
                    // Visible for codes 1 and 3–7, excluding 2, and also without a record or code.
                    if (_csisShipData.CVesselClassNotationsAttr.mIceCode > 7 || _csisShipData.CVesselClassNotationsAttr.mIceCode < 1 || _csisShipData.CVesselClassNotationsAttr.mIceCode == 2)
                        return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }


        public Visibility IsPolarClassItemVisible
        {
            get
            {
                // Collapsed for a set ice code of 7 or less; visible for higher codes, with no
                // record or with a null code.
                if (_csisShipData != null && !_csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() && _csisShipData.CVesselClassNotationsAttr.mIceCode <= 7)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility IsPolarClassItem2021JulyVisible
        {
            get
            {
                if (_csisShipData != null )
                {
                    int ruleRev = _csisShipData.RuleEdition;
                    
                    // Shown only for set codes above 7 under rule edition 202107 or later. It
                    // stays visible when there is no record or no code.
                    if (!_csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() && (ruleRev < 202107 || _csisShipData.CVesselClassNotationsAttr.mIceCode <= 7))
                        return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public bool IsPolarClassItemsEnabled
        {
            get
            {
                // True for codes above 7 and false without a record.
                if (_csisShipData != null && _csisShipData.CVesselClassNotationsAttr.mIceCode > 7)
                    return true;

                return false;
            }
        }
       
        public Visibility IsPolarClassItemsVisible
        {
            get
            {
                if (_csisShipData != null)
                {
                    // Collapsed for set codes up to 7. For higher or null codes, it is also
                    // collapsed when the bow has a bulb or is vertical.
                    if (!_csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() && _csisShipData.CVesselClassNotationsAttr.mIceCode <= 7)
                        return Visibility.Collapsed;
                    else if (IsBowWithBulb || IsBowVertical)
                        return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }


        public BluntOrWedgeBowEnum BluntOrWedgeBow
        {
            get
            {
                return _bluntOrWedgeBow;
            }
            set
            {
                // Stored as an int, and then the polar enable flag and the input check are
                // re-raised.
                _csisShipData.CIceClassDataAttr.mBluntOrWedgeBow = (int)value;
                SetValue(ref _bluntOrWedgeBow, value, "BluntOrWedgeBow");
                RaisePropertyChanged("IsPolarClassItemsEnabled");
                RaisePropertyChanged("CheckIceRegionInput");
            }
        }

        public BluntOrWedgeBowEnum[] BluntOrWedgeBowOptions
        {
            get
            {
                // All enum values for a selection list, ordered by underlying value as
                // Enum.GetValues returns them.
                return (BluntOrWedgeBowEnum[])Enum.GetValues(typeof(BluntOrWedgeBowEnum));
            }
        }

        public double BowShapeExponent
        {
            get
            {
                return _bowShapeExponent;
            }
            set
            {
                // Must lie within 0–1 for polar codes; CheckIceRegionInput is re-raised so the
                // message updates.
                _csisShipData.CIceClassDataAttr.mBowShapeExponent = value;
                SetValue(ref _bowShapeExponent, value, "BowShapeExponent");
                RaisePropertyChanged("CheckIceRegionInput");
            }
        }

        public double StemAngle
        {
            get
            {
                return _stemAngle;
            }
            set
            {
                // Must lie strictly between 0 and 80 degrees for polar codes, as checked in
                // CheckIceRegionInput.
                _csisShipData.CIceClassDataAttr.mStemAngle = value;
                SetValue(ref _stemAngle, value, "StemAngle");
                RaisePropertyChanged("CheckIceRegionInput");
            }
        }

        public double HullWaterlineAngleAtStem
        {
            get
            {
                return _hullWaterlineAngleAtStem;
            }
            set
            {
                // Must lie strictly between 0 and 90 degrees for polar codes.
                _csisShipData.CIceClassDataAttr.mHullWaterlineAngleAtStem = value;
                SetValue(ref _hullWaterlineAngleAtStem, value, "HullWaterlineAngleAtStem");
                RaisePropertyChanged("CheckIceRegionInput");
            }
        }

        public LengthParameter BowLengthUIWL
        {
            get
            {
                // Bow length at UIWL. PerformAction stores it in mBowLengthAtUiwl, and polar codes
                // require it to be positive.
                if (_bowLengthUIWL == null)
                {
                    _bowLengthUIWL = new RelationalProperty<LengthParameter>(this, "_bowLengthUIWL", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("_bowLengthUIWL");
                }

                return _bowLengthUIWL.Value;
            }
        }

        public double WaterplaneAreaAwp
        {
            get
            {
                return _waterplaneAreaAwp;
            }
            set
            {
                // Must be positive for polar codes, as checked in CheckIceRegionInput.
                _csisShipData.CIceClassDataAttr.mWaterplaneAreaAwp = value;
                SetValue(ref _waterplaneAreaAwp, value, "WaterplaneAreaAwp");
                RaisePropertyChanged("CheckIceRegionInput");
            }
        }


        public Visibility IsBalticClassWarningVisible
        {
            get
            {   
                // Visible for codes 3–7. With no record, the null-conditional comparison is false
                // and the warning collapses.
                if (_csisShipData?.CVesselClassNotationsAttr.mIceCode > 2 && _csisShipData.CVesselClassNotationsAttr.mIceCode <= 7)
                    return Visibility.Visible;
                
                return Visibility.Collapsed;
            }
        }

        public bool IsBalticClassItemsEnabled
        {
            get
            {
                // True for codes 1–7.
                if (_csisShipData != null && _csisShipData.CVesselClassNotationsAttr.mIceCode > 0 && _csisShipData.CVesselClassNotationsAttr.mIceCode <= 7)
                    return true;
                
                return false;
            }
        }

        public bool IsBalticButNotIceEClassItemsEnabled
        {
            get
            {
                // True for codes 1 and 3–7.
                if (_csisShipData != null && _csisShipData.CVesselClassNotationsAttr.mIceCode > 0 && _csisShipData.CVesselClassNotationsAttr.mIceCode <= 7 && _csisShipData.CVesselClassNotationsAttr.mIceCode != 2)
                    return true;

                return false;
            }
        }

        public bool IsBalticButNotBasicClassItemsEnabled
        {
            get
            {
                // True for codes 3–7.
                if (_csisShipData != null && _csisShipData.CVesselClassNotationsAttr.mIceCode > 2 && _csisShipData.CVesselClassNotationsAttr.mIceCode <= 7)
                    return true;

                return false;
            }
        }

        public bool IsTcFieldEnabled
        {
            get
            {
                // Requires effective protection and a code of 1–7; the HasEffectiveProtection
                // setter re-raises this flag.
                if (HasEffectiveProtection && IsBalticClassItemsEnabled)
                    return true;

                return false;
            }
        }

        public bool IsNotBasicIceClass
        {
            get
            {
                // True for codes above 2, which includes every code above 7.
                if (_csisShipData != null && _csisShipData.CVesselClassNotationsAttr.mIceCode > 2)
                    return true;

                return false;
            }
        }

        public bool IsBasicClassIceCItemsEnabled
        {
            get
            {
                // True only for code 1; IsBasicClassIceCItemVisible applies the same test.
                if (_csisShipData != null && _csisShipData.CVesselClassNotationsAttr.mIceCode == 1)
                {
                    return true;
                }

                return false;
            }
        }

        public Visibility IsBasicClassIceCItemVisible
        {
            get
            {
                if (_csisShipData != null && _csisShipData.CVesselClassNotationsAttr.mIceCode == 1)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        public Visibility IsUpperBowRegionInputItemsVisible
        {
            get
            {
                if (_csisShipData != null)
                {
                    // Passes the ice code and the record's mV value to HasBalticUpperBowIceBelt,
                    // each 0 when null.
                    int iceCode = _csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : _csisShipData.CVesselClassNotationsAttr.mIceCode;
                    double speedsqrt = _csisShipData.CVesselShipDataAttr.IsmVNull() ? 0.0 : _csisShipData.CVesselShipDataAttr.mV;

                    if (IceClassRulesRegionBorders.HasBalticUpperBowIceBelt(iceCode, speedsqrt))
                        return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public bool IsUpperBowRegionInputItemsEnabled
        {
            get
            {
                if (_csisShipData == null)
                    return false;

                // Same inputs as the visibility twin, returning the rule result as a bool.
                int iceCode = _csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : _csisShipData.CVesselClassNotationsAttr.mIceCode;
                double speedsqrt = _csisShipData.CVesselShipDataAttr.IsmVNull() ? 0.0 : _csisShipData.CVesselShipDataAttr.mV;
                
                return IceClassRulesRegionBorders.HasBalticUpperBowIceBelt(iceCode, speedsqrt);
            }
        }
        
        public Visibility IsForeFootInputItemsVisible
        {
            get
            {
                if (_csisShipData != null)
                {
                    // Delegates to HasBalticForeFootIceBelt with the ice code, 0 when null.
                    int iceCode = _csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : _csisShipData.CVesselClassNotationsAttr.mIceCode;

                    if (IceClassRulesRegionBorders.HasBalticForeFootIceBelt(iceCode))
                        return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public bool IsForeFootInputItemsEnabled
        {
            get
            {
                if (_csisShipData == null)
                    return false;

                // Same test as the visibility twin. CheckIceRegionInput uses it to decide whether
                // to check the fore-foot position.
                int iceCode = _csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : _csisShipData.CVesselClassNotationsAttr.mIceCode;
                
                return IceClassRulesRegionBorders.HasBalticForeFootIceBelt(iceCode);
            }
        }

        public bool IsDblBottomHeightItemsEnabled
        {
            get
            {
                if (_csisShipData == null)
                    return false;

                int iceCode = _csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : _csisShipData.CVesselClassNotationsAttr.mIceCode;
                
                // Enabled only for codes 3 and 4.
                return (iceCode == 4 || iceCode == 3);
            }
        }

        public Visibility IsDblBottomHeightItemsVisible
        {
            get
            {
                // Follows fore-foot visibility, while enabling uses its own code test, so the item
                // can be visible but disabled.
                return IsForeFootInputItemsVisible;
            }
        }

        public bool IsUiwlZeroDegAftEnabled
        {
            get
            {
                if (_csisShipData == null)
                    return false;

                // With a record loaded this equals IsNotBasicIceClass, true for codes above 2.
                return IsNotBasicIceClass; 
            }
        }

        public bool IsLiwlZeroDegAftEnabled
        {
            get
            {
                // Polar codes, as classified by IsPolarIceClass, disable it; otherwise it is
                // enabled above code 2.
                if (_csisShipData == null)
                    return false;

                // No tickboxes, parallel part or 10 degree waterline input for polar classes:
                if (IceClassRulesRegionBorders.IsPolarIceClass(_csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : _csisShipData.CVesselClassNotationsAttr.mIceCode))
                    return false;

                // Parallel part is not required at Finnish-Swedish waterline bow region:
                return IsNotBasicIceClass;
            }
        }

        public bool IsLiwlZeroDegFwdEnabled
        {
            get
            {
                if (_csisShipData == null)
                    return false;

                // No tickboxes, parallel part or 10 degree waterline input for polar classes:
                if (IceClassRulesRegionBorders.IsPolarIceClass(_csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : _csisShipData.CVesselClassNotationsAttr.mIceCode))
                    return false;

                // Enabled for every non-polar code, including codes 1 and 2.
                return true;
            }
        }

        public bool CanCalculateFrom3D
        {
            get
            {
                if (_csisShipData == null)
                    return false;

                var geoServ = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
                // Insets the UIWL span by 10 % at each end before asking the geometry service, so
                // aft 0 and forward 100 test for hull form between 10 and 90 m.
                double deltapos = (UiwlFwdX.ValueInMeter - UiwlAftX.ValueInMeter) * 0.1;

                if (!geoServ.HullFormExists(UiwlAftX.ValueInMeter + deltapos, UiwlFwdX.ValueInMeter - deltapos))
                    return false;

                // All four end drafts must be positive; the mid-point drafts are not tested.
                if (UiwlAftZ.ValueInMeter > 0.0 && UiwlFwdZ.ValueInMeter > 0.0 && LiwlFwdZ.ValueInMeter > 0.0 && LiwlAftZ.ValueInMeter > 0.0)
                    return true;

                return false;
            }
        }

        public bool HasSternSubRegions
        {
            get
            {
                // Mirrors IsIntendedForAsternOperation, which decides whether aft sub-regions get
                // rule pressures.
                return IsIntendedForAsternOperation;
            }
        }

        public bool HasBowSubRegions
        {
            get
            {
                if (_csisShipData == null)
                    return false;

                // False only for codes above 12 with a vertical bow. A null code counts as 0,
                // which gives true.
                return (_csisShipData.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : _csisShipData.CVesselClassNotationsAttr.mIceCode) <= 12 || !IsBowVertical;
            }
        }

        #endregion

        #region DataFlow related functionality 
        public override void UpdateDataFlowRelations()
        {
            // Adds every child, cast to IDataFlowSource, as a data-flow reference of this object.
            foreach (IRelationalObject child in GetChildren())
            {
                AddReference(child as IDataFlowSource);
            }
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            // With no record or no plot control, nothing is written back, and the parameter
            // changes stay only in the parameter objects.
            if (_csisShipData == null)
                return;

            if (_plotControl == null)
                return;

            // For each changed source, it queues on the control's dispatcher a write into the
            // record plus notifications. Values are read when the queued action runs, not when
            // PerformAction is called.
            if (sourceArray.Contains<IDataFlowSource>(ShipLengthLi))
            {
                // The length at UIWL feeds required power and the validity checks, so both are
                // re-raised after the write.
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.mShipLengthAtUiwl = ShipLengthLi.ValueInMeter;
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            if (sourceArray.Contains<IDataFlowSource>(ShipBreadthBui))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The breadth at UIWL is stored without any refresh.
                    _csisShipData.CIceClassDataAttr.mShipBreadthAtUiwl = ShipBreadthBui.ValueInMeter;
                }));
            }

            if (sourceArray.Contains<IDataFlowSource>(ForeFootAftPos))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Stores the fore-foot position, updates its frame text and redraws.
                    _csisShipData.CIceClassDataAttr.mForeFootAftPos = ForeFootAftPos.ValueInMeter;
                    RaisePropertyChanged("ForeFootAftPosTxt");
                    UpdateShipPlot();
                }));
            }
            if (sourceArray.Contains<IDataFlowSource>(DoubleBottomHeight))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Stores the double-bottom height, re-raises it and redraws.
                    _csisShipData.CIceClassDataAttr.mBowDblBottomHeight = DoubleBottomHeight.ValueInMeter;
                    RaisePropertyChanged("DoubleBottomHeight");
                    UpdateShipPlot();
                }));
            }

            #region UpperIceClassWaterLine 

            // Upper waterline rows 0, 1 and 2 hold the aft, mid and forward points, with X written
            // to mXpos and Z to mZpos. Each write also updates the text, redraws and rechecks
            // power and validity.
            if (sourceArray.Contains<IDataFlowSource>(UiwlAftX))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[0].mXpos = UiwlAftX.ValueInMeter;
                    RaisePropertyChanged("UiwlAftTxt");
                    UpdateShipPlot();
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Aft UIWL draft to row 0's mZpos.
            if (sourceArray.Contains<IDataFlowSource>(UiwlAftZ))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[0].mZpos = UiwlAftZ.ValueInMeter;
                    RaisePropertyChanged("UiwlAftTxtZ");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Mid UIWL position to row 1's mXpos.
            if (sourceArray.Contains<IDataFlowSource>(UiwlMidX))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[1].mXpos = UiwlMidX.ValueInMeter;
                    RaisePropertyChanged("UiwlMidTxt");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Mid UIWL draft to row 1's mZpos.
            if (sourceArray.Contains<IDataFlowSource>(UiwlMidZ))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[1].mZpos = UiwlMidZ.ValueInMeter;
                    RaisePropertyChanged("UiwlMidTxtZ");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Forward UIWL position to row 2's mXpos. The value read is Lpp whenever a record is
            // loaded, because of the UiwlFwdX getter.
            if (sourceArray.Contains<IDataFlowSource>(UiwlFwdX))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[2].mXpos = UiwlFwdX.ValueInMeter;
                    RaisePropertyChanged("UiwlFwdTxt");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }
        #endregion

            #region UpperIceClassWaterLine

            // Forward UIWL draft to row 2's mZpos.
            if (sourceArray.Contains<IDataFlowSource>(UiwlFwdZ))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[2].mZpos = UiwlFwdZ.ValueInMeter;
                    RaisePropertyChanged("UiwlFwdTxtZ");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }
            #endregion

            #region LowerIceClassWaterLine
            // The lower waterline uses the same row mapping in the lower waterline rows.
            if (sourceArray.Contains<IDataFlowSource>(LiwlAftX))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[0].mXpos = LiwlAftX.ValueInMeter;
                    RaisePropertyChanged("LiwlAftTxt");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Aft LIWL draft to row 0's mZpos.
            if (sourceArray.Contains<IDataFlowSource>(LiwlAftZ))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[0].mZpos = LiwlAftZ.ValueInMeter;
                    RaisePropertyChanged("LiwlAftTxtZ");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Mid LIWL position to row 1's mXpos.
            if (sourceArray.Contains<IDataFlowSource>(LiwlMidX))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[1].mXpos = LiwlMidX.ValueInMeter;
                    RaisePropertyChanged("LiwlMidTxt");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Mid LIWL draft to row 1's mZpos.
            if (sourceArray.Contains<IDataFlowSource>(LiwlMidZ))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[1].mZpos = LiwlMidZ.ValueInMeter;
                    RaisePropertyChanged("LiwlMidTxtZ");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Forward LIWL position to row 2's mXpos, which reads as Lpp through the LiwlFwdX
            // getter.
            if (sourceArray.Contains<IDataFlowSource>(LiwlFwdX))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[2].mXpos = LiwlFwdX.ValueInMeter;
                    RaisePropertyChanged("LiwlFwdTxt");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Forward LIWL draft to row 2's mZpos.
            if (sourceArray.Contains<IDataFlowSource>(LiwlFwdZ))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[2].mZpos = LiwlFwdZ.ValueInMeter;
                    RaisePropertyChanged("LiwlFwdTxtZ");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Parallel and 10° points go to their own scalar columns rather than to waterline
            // rows.
            if (sourceArray.Contains<IDataFlowSource>(UiwlParallelAftX))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.mUiwlParallelAftX = UiwlParallelAftX.ValueInMeter;
                    RaisePropertyChanged("UiwlParallelAftTxt");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Forward UIWL parallel point to mUiwlParallelFwdX.
            if (sourceArray.Contains<IDataFlowSource>(UiwlParallelFwdX))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.mUiwlParallelFwdX = UiwlParallelFwdX.ValueInMeter;
                    RaisePropertyChanged("UiwlParallelFwdTxt");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // 10° UIWL point to mUiwlAngle10DegrX.
            if (sourceArray.Contains<IDataFlowSource>(UiwlAngle10DegrX))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.mUiwlAngle10DegrX = UiwlAngle10DegrX.ValueInMeter;
                    RaisePropertyChanged("UiwlAngle10DegrTxt");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Aft LIWL parallel point to mLiwlParallelAftX.
            if (sourceArray.Contains<IDataFlowSource>(LiwlParallelAftX))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.mLiwlParallelAftX = LiwlParallelAftX.ValueInMeter;
                    RaisePropertyChanged("LiwlParallelAftTxt");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            // Forward LIWL parallel point to mLiwlParallelFwdX.
            if (sourceArray.Contains<IDataFlowSource>(LiwlParallelFwdX))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.mLiwlParallelFwdX = LiwlParallelFwdX.ValueInMeter;
                    RaisePropertyChanged("LiwlParallelFwdTxt");
                    UpdateShipPlot();                    
                    CheckMachineryPowerAndValidityRange();
                }));
            }
        #endregion

            #region Power

            // Propeller diameter in metres, followed by a recheck of power and validity.
            if (sourceArray.Contains<IDataFlowSource>(PropellerDiameter))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.mPropellerDiameter = PropellerDiameter.ValueInMeter;
                    CheckMachineryPowerAndValidityRange();
                }));
            }

            if (sourceArray.Contains<IDataFlowSource>(AbrasionIncrement))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The abrasion increment is stored in millimetres without any refresh.
                    _csisShipData.CIceClassDataAttr.mAbrasionCorrIncrement = AbrasionIncrement.ValueInMillimeter; 
                }));
            }

            #endregion

            #region Polar class related

            if (sourceArray.Contains<IDataFlowSource>(BowLengthUIWL))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Bow length at UIWL, followed by a recheck of power and validity.
                    _csisShipData.CIceClassDataAttr.mBowLengthAtUiwl = BowLengthUIWL.ValueInMeter;
                    CheckMachineryPowerAndValidityRange();
                }));
            }

        #endregion

            #region subregion polar class

            // Sub-region positions go to polar sub-region rows 0–7, and each recomputes its own
            // sub-region. Only sub-region 1 aft also rechecks power and validity.
            if (sourceArray.Contains<IDataFlowSource>(XPosSubRegion1Aft))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[0].mXposition = XPosSubRegion1Aft.ValueInMeter;
                    RaisePropertyChanged("XPosSubRegion1AftTxt");
                    UpdateSubregionAft1();                    
                    CheckMachineryPowerAndValidityRange();                    
                }));
            }

            if (sourceArray.Contains<IDataFlowSource>(XPosSubRegion2Aft))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Row 1, then aft sub-region 2 is recomputed.
                    _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[1].mXposition = XPosSubRegion2Aft.ValueInMeter;
                    RaisePropertyChanged("XPosSubRegion2AftTxt");
                    UpdateSubregionAft2();
                }));
            }

            if (sourceArray.Contains<IDataFlowSource>(XPosSubRegion3Aft))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Row 2, then aft sub-region 3 is recomputed.
                    _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[2].mXposition = XPosSubRegion3Aft.ValueInMeter;
                    RaisePropertyChanged("XPosSubRegion3AftTxt");
                    UpdateSubregionAft3();
                }));
            }

            if (sourceArray.Contains<IDataFlowSource>(XPosSubRegion4Aft))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Row 3, then aft sub-region 4 is recomputed.
                    _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[3].mXposition = XPosSubRegion4Aft.ValueInMeter;
                    RaisePropertyChanged("XPosSubRegion4AftTxt");
                    UpdateSubregionAft4();
                }));
            }

            if (sourceArray.Contains<IDataFlowSource>(XPosSubRegion1Fwd))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Row 4, then forward sub-region 1 and the bow patch are recomputed.
                    _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[4].mXposition = XPosSubRegion1Fwd.ValueInMeter;
                    RaisePropertyChanged("XPosSubRegion1FwdTxt");
                    UpdateSubregionFwd1();
                }));
            }

            if (sourceArray.Contains<IDataFlowSource>(XPosSubRegion2Fwd))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Row 5, then forward sub-region 2 is recomputed.
                    _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[5].mXposition = XPosSubRegion2Fwd.ValueInMeter;
                    RaisePropertyChanged("XPosSubRegion2FwdTxt");
                    UpdateSubregionFwd2();
                }));
            }

            if (sourceArray.Contains<IDataFlowSource>(XPosSubRegion3Fwd))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Row 6, then forward sub-region 3 is recomputed.
                    _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[6].mXposition = XPosSubRegion3Fwd.ValueInMeter;
                    RaisePropertyChanged("XPosSubRegion3FwdTxt");
                    UpdateSubregionFwd3();
                }));
            }

            if (sourceArray.Contains<IDataFlowSource>(XPosSubRegion4Fwd))
            {
                _plotControl.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Row 7, then forward sub-region 4 is recomputed.
                    _csisShipData.CIceClassDataAttr.GetCPolarSubRegionsRows()[7].mXposition = XPosSubRegion4Fwd.ValueInMeter;
                    RaisePropertyChanged("XPosSubRegion4FwdTxt");
                    UpdateSubregionFwd4();
                }));
            }

            #endregion
        }
        #endregion

        #region Textbox and Check functionality 

        private void CheckMachineryPowerAndValidityRange()
        {
            // Re-raises required power, the validity range and the ice-region input check
            // together, since a geometry change can affect all three.
            UpdateRequiredMachineryPower();
            RaisePropertyChanged("CheckParameterValidityRange");
            RaisePropertyChanged("CheckIceRegionInput");
        }

        private void CheckShipDisplacement()
        {
            int iceClass;
            double shipLpp, shipLength, shipBreadth;

            // Called only from the displacement setter for negative values. Its side effect inside
            // GetShipDisplacement replaces the stored displacement, and its outputs are discarded.
            GetShipDisplacement(out iceClass, out shipLpp, out shipLength, out shipBreadth);
        }

        private void SetXposString(String newValue, LengthParameter storedItem, ref String localItem, String toolTipName)
        {
            // Parses frame-number or position text. If the text resolves to a frame different from
            // the one shown, it sets the parameter's expression and the metre tooltip; empty text
            // or a missing frame table leaves everything unchanged.
            if (String.IsNullOrEmpty(newValue))
                return;

            if (_frameTable == null)
            {
                _frameTable = _workspaceService.CurrentWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            }

            newValue = newValue.Trim();

            // Strips "mm" from frame input that carries an offset so the frame table can parse it,
            // turning "#45+200mm" into "#45+200". The suffix is added back below.
            if (newValue.StartsWith("#") && newValue.LastIndexOf('m') > 2)
            {
                newValue = newValue.Replace("mm", "");
            }

            String frameNum, restString;
            double posValue;
            // TryEvaluateXPosString splits the input into a frame number, a position value and a
            // remaining text used as the tooltip prefix.
            if (_frameTable != null && _frameTable.TryEvaluateXPosString(newValue, out frameNum, out posValue, out restString))
            {
                // localItem holds the text last shown, so re-entering the same frame does nothing.
                if (frameNum != null && frameNum != localItem)
                {
                    // posValue is in millimetres, so 12500 becomes 12.5 m in the tooltip.
                    double valueinm = posValue / 1000.0;

                    // A frame with a +/- sign after its first character gets "mm" appended, so the
                    // expression states the offset unit: "#45+200" becomes "#45+200mm", while
                    // "#45" is stored as is.
                    if (frameNum.StartsWith("#") && (frameNum.LastIndexOf('+') > 1 || frameNum.LastIndexOf('-') > 1))
                    {
                        storedItem.Expression = (frameNum + "mm");
                    }
                    else
                    {
                        storedItem.Expression = (frameNum);
                    }

                    String tooltip = restString + valueinm.ToString(CultureInfo.CurrentUICulture) + " m";

                    // Looks up a public instance string property named toolTipName with no index
                    // parameters. When found, it is set and its change is raised; a name that
                    // matches no property is ignored silently.
                    PropertyInfo tt = this.GetType().GetProperty(toolTipName, BindingFlags.Instance | BindingFlags.Public, null, typeof(String), new Type[] { }, null);

                    if (tt != null)
                    {
                        tt.SetValue(this, tooltip, null);
                        RaisePropertyChanged(toolTipName);
                    }

                }
            }
        }

        public string ConvertFromDoubleToFrameNumber(double framePosInMillimeter)
        {
            // Looks up the frame table again in case it was created after this object.
            if (_frameTable == null)
            {
                _frameTable = _workspaceService.CurrentWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            }
            if (_frameTable != null)
            {
                // Truncates the position to whole millimetres in invariant culture before the
                // lookup, so 12345.9 mm is passed as "12345". A "#" is prefixed to the result.
                String ret = "#" + _frameTable.Convert_PosToFrame(((int)(framePosInMillimeter)).ToString(CultureInfo.InvariantCulture));
                // Appends "mm" when the frame text carries a +/- offset after its first character,
                // matching the form SetXposString accepts.
                if (ret.LastIndexOf('+') > 1 || ret.LastIndexOf('-') > 1)
                    ret += "mm";
                return ret;
            }

            // Without a frame table, the position text is empty.
            return String.Empty;
        }

        private String GetXposString(LengthParameter storedItem, String toolTipName)
        {
            // Returns the frame text for a parameter, or an empty string for a null one.
            String ret = "";

            if (storedItem != null)
            {
                ret = ConvertFromDoubleToFrameNumber(storedItem.ValueInMillimeter);

                // The tooltip shows metres with up to four decimals in the UI culture, so 12.34567
                // m shows as "12.3457 m".
                String tooltippPosValue = storedItem.ValueInMeter.ToString("0.####", CultureInfo.CurrentUICulture) + " m";

                PropertyInfo tt = this.GetType().GetProperty(toolTipName, BindingFlags.Instance | BindingFlags.Public, null, typeof(String), new Type[] { }, null);

                if (tt != null)
                {
                    tt.SetValue(this, tooltippPosValue, null);
                    RaisePropertyChanged(toolTipName);
                }

                // Each read of a position text also checks the undo redraw flag.
                UpdateShipPlotIfCalledFromUndo();
            }
            return ret;
        }


        /// <summary>
        /// Millimetre views of the UIWL aft point for callers working in mm; setting 12500 gives
        /// 12.5 m.
        /// </summary>
        public double UiwlAftXInMM
        {
            get
            {
                return UiwlAftX.ValueInMillimeter;
            }
            set
            {
                UiwlAftX.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Millimetre view of the aft UIWL draft.
        /// </summary>
        public double UiwlAftZInMM
        {
            get
            {
                return UiwlAftZ.ValueInMillimeter;
            }
            set
            {
                UiwlAftZ.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Millimetre view of the mid UIWL point.
        /// </summary>
        public double UiwlMidXInMM
        {
            get
            {
                return UiwlMidX.ValueInMillimeter;
            }
            set
            {
                UiwlMidX.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Millimetre view of the mid UIWL draft.
        /// </summary>
        public double UiwlMidZInMM
        {
            get
            {
                return UiwlMidZ.ValueInMillimeter;
            }
            set
            {
                UiwlMidZ.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Millimetre view of the forward UIWL point. Its getter goes through UiwlFwdX, so it reads
        /// Lpp when a record is loaded.
        /// </summary>
        public double UiwlFwdXInMM
        {
            get
            {
                return UiwlFwdX.ValueInMillimeter;
            }
            set
            {
                UiwlFwdX.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Millimetre view of the forward UIWL draft.
        /// </summary>
        public double UiwlFwdZInMM
        {
            get
            {
                return UiwlFwdZ.ValueInMillimeter;
            }
            set
            {
                UiwlFwdZ.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Millimetre view of the aft LIWL point.
        /// </summary>
        public double LiwlAftXInMM
        {
            get
            {
                return LiwlAftX.ValueInMillimeter;
            }
            set
            {
                LiwlAftX.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Millimetre view of the aft LIWL draft.
        /// </summary>
        public double LiwlAftZInMM
        {
            get
            {
                return LiwlAftZ.ValueInMillimeter;
            }
            set
            {
                LiwlAftZ.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Millimetre view of the mid LIWL point.
        /// </summary>
        public double LiwlMidXInMM
        {
            get
            {
                return LiwlMidX.ValueInMillimeter;
            }
            set
            {
                LiwlMidX.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Millimetre view of the mid LIWL draft.
        /// </summary>
        public double LiwlMidZInMM
        {
            get
            {
                return LiwlMidZ.ValueInMillimeter;
            }
            set
            {
                LiwlMidZ.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Millimetre view of the forward LIWL point, which also reads Lpp when a record is loaded.
        /// </summary>
        public double LiwlFwdXInMM
        {
            get
            {
                return LiwlFwdX.ValueInMillimeter;
            }
            set
            {
                LiwlFwdX.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Millimetre view of the forward LIWL draft.
        /// </summary>
        public double LiwlFwdZInMM
        {
            get
            {
                return LiwlFwdZ.ValueInMillimeter;
            }
            set
            {
                LiwlFwdZ.ValueInMillimeter = value;
            }
        }

        /// <summary>
        /// Millimetre view of the aft UIWL parallel point.
        /// </summary>
        public double UiwlParallelAftXInMM
        {
            get
            {
                return UiwlParallelAftX.ValueInMillimeter;
            }
            set
            {
                UiwlParallelAftX.ValueInMillimeter = value;
            }
        }

        /// <summary>
        /// Millimetre view of the forward UIWL parallel point.
        /// </summary>
        public double UiwlParallelFwdXInMM
        {
            get
            {
                return UiwlParallelFwdX.ValueInMillimeter;
            }
            set
            {
                UiwlParallelFwdX.ValueInMillimeter = value;
            }
        }

        /// <summary>
        /// Millimetre view of the 10° UIWL point.
        /// </summary>
        public double UiwlAngle10DegrXInMM
        {
            get
            {
                return UiwlAngle10DegrX.ValueInMillimeter;
            }
            set
            {
                UiwlAngle10DegrX.ValueInMillimeter = value;
            }
        }

        /// <summary>
        /// Millimetre view of the aft LIWL parallel point.
        /// </summary>
        public double LiwlParallelAftXInMM
        {
            get
            {
                return LiwlParallelAftX.ValueInMillimeter;
            }
            set
            {
                LiwlParallelAftX.ValueInMillimeter = value;
            }
        }

        /// <summary>
        /// Millimetre view of the forward LIWL parallel point.
        /// </summary>
        public double LiwlParallelFwdXInMM
        {
            get
            {
                return LiwlParallelFwdX.ValueInMillimeter;
            }
            set
            {
                LiwlParallelFwdX.ValueInMillimeter = value;
            }
        }

        public double PolarSternRegionForwardPos { get; set; }

        /// <summary>
        /// Millimetre views of the sub-region positions, aft 1–4 then forward 1–4. They set the
        /// same parameters that PerformAction writes to the polar sub-region rows.
        /// </summary>
        public double XPosSubRegion1AftInMM
        {
            get
            {
                return XPosSubRegion1Aft.ValueInMillimeter;
            }
            set
            {
                XPosSubRegion1Aft.ValueInMillimeter = value;
            }
        }
        public double XPosSubRegion2AftInMM
        {
            get
            {
                return XPosSubRegion2Aft.ValueInMillimeter;
            }
            set
            {
                XPosSubRegion2Aft.ValueInMillimeter = value;
            }
        }
        public double XPosSubRegion3AftInMM
        {
            get
            {
                return XPosSubRegion3Aft.ValueInMillimeter;
            }
            set
            {
                XPosSubRegion3Aft.ValueInMillimeter = value;
            }
        }
        public double XPosSubRegion4AftInMM
        {
            get
            {
                return XPosSubRegion4Aft.ValueInMillimeter;
            }
            set
            {
                XPosSubRegion4Aft.ValueInMillimeter = value;
            }
        }
        /// <summary>
        /// Forward sub-region positions in mm. They are stored as positions; conversion to a
        /// distance from Lpp happens only in the pressure calculations.
        /// </summary>
        public double XPosSubRegion1FwdInMM
        {
            get
            {
                return XPosSubRegion1Fwd.ValueInMillimeter;
            }
            set
            {
                XPosSubRegion1Fwd.ValueInMillimeter = value;
            }
        }
        public double XPosSubRegion2FwdInMM
        {
            get
            {
                return XPosSubRegion2Fwd.ValueInMillimeter;
            }
            set
            {
                XPosSubRegion2Fwd.ValueInMillimeter = value;
            }
        }
        public double XPosSubRegion3FwdInMM
        {
            get
            {
                return XPosSubRegion3Fwd.ValueInMillimeter;
            }
            set
            {
                XPosSubRegion3Fwd.ValueInMillimeter = value;
            }
        }
        public double XPosSubRegion4FwdInMM
        {
            get
            {
                return XPosSubRegion4Fwd.ValueInMillimeter;
            }
            set
            {
                XPosSubRegion4Fwd.ValueInMillimeter = value;
            }
        }
        #endregion
    }
}
