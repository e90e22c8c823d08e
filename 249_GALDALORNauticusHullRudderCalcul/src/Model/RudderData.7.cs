/*
 * Holds part of a rudder's stored inputs, flags derived from them, and the plane-geometry routines
 * that turn an outline into areas and centroids. Stored properties call SetValue only when the
 * value changes. The relational lists are created on first read, so their getters never return
 * null. CalcArea reads the rudder outline from GeometryRudderList or the horn outline from
 * GeometryHornList in millimetres, clips it to a height band, and adds up per-edge trapezoid
 * results from Trmapx to get total area, area on the x ≥ 0 side, height, mean breadth and
 * centroid. The *Enabled flags are worked out again from RudderTypeEnum or ProfileType on every
 * read, while Bal_len uses only the arrays passed to it.
 */
using static GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers.Rudder;
using static GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers.RudderArrangement;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using System;
using System.Collections.Generic;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public partial class RudderData : GenericDataBaseModel
    {
        #region Properties

        /// <summary>
        /// Like every stored property here, the setter returns early when the new value equals the
        /// backing field, so SetValue runs only for a real change. Strings are compared by value
        /// with ==.
        /// </summary>
        public string StockSolidYield
        {
            get
            {
                return _stockSolidYield;
            }
            set
            {
                // No change
                if (value == _stockSolidYield)
                {
                    return;
                }
                SetValue(ref _stockSolidYield, value, () => StockSolidYield);
            }
        }
        
        /// <summary>
        /// Stored as free text; nothing in this part checks the value against a list of options.
        /// </summary>
        public string StockSolidOption
        {
            get
            {
                return _stockSolidOption;
            }
            set
            {
                // No change
                if (value == _stockSolidOption)
                {
                    return;
                }
                
                SetValue(ref _stockSolidOption, value, () => StockSolidOption);
            }
        }
        
        /// <summary>
        /// Double setters compare with Equals rather than ==, so assigning NaN over a stored NaN
        /// counts as no change and does not reach SetValue.
        /// </summary>
        public double PintleSolidF1
        {
            get
            {
                return _pintleSolidF1;
            }
            set
            {
                // No change
                if (value.Equals(_pintleSolidF1))
                {
                    return;
                }
                SetValue(ref _pintleSolidF1, value, () => PintleSolidF1);
            }
        }
        
        public double PintleSolidREH
        {
            get
            {
                return _pintleSolidREH;
            }
            set
            {
                // No change
                if (value.Equals(_pintleSolidREH))
                {
                    return;
                }
                SetValue(ref _pintleSolidREH, value, () => PintleSolidREH);
            }
        }      

        public string PintleSolidYield
        {
            get
            {
                return _pintleSolidYield;
            }
            set
            {
                // No change
                if (value == _pintleSolidYield)
                {
                    return;
                }
                SetValue(ref _pintleSolidYield, value, () => PintleSolidYield);
            }
        }       
        
        public string PintleSolidOption
        {
            get
            {
                return _pintleSolidOption;
            }
            set
            {
                // No change
                if (value == _pintleSolidOption)
                {
                    return;
                }              
                SetValue(ref _pintleSolidOption, value, () => PintleSolidOption);
            }
        }               

        #region Calculations - BladeConnectionsListGraph
        /// <summary>
        /// Created on the first read with this object as owner, so callers can add entries without
        /// a null check; XmlIgnore keeps it out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public RelationalList<BladeConnectionsGraphEntry> BladeConnectionsListGraph {
            get {
                if (_bladeConnectionsListGraph == null) {
                    _bladeConnectionsListGraph = new RelationalList<BladeConnectionsGraphEntry>(this, "BladeConnectionsListGraph", true);
                }
                return _bladeConnectionsListGraph;}
        }
        #endregion
        #region Calculations - BladeConnectionsList
        /// <summary>
        /// Same lazy creation as the graph list, but without XmlIgnore, so it stays visible to the
        /// XML serializer.
        /// </summary>
        public RelationalList<BladeConnectionsEntry> BladeConnectionsList {
            get {
                if (_bladeConnectionsList == null) {
                    _bladeConnectionsList = new RelationalList<BladeConnectionsEntry>(this, "BladeConnectionsList", true);
                }
                return _bladeConnectionsList;}
        }
        #endregion

        /// <summary>
        /// Keys are property names and values are invariant-style text such as "0.33".
        /// Dictionary.Add throws on a repeated key, so each name may appear only once, including
        /// DisplayRuleInfo added below.
        /// </summary>
        public override void InitDefaultValues()
        {
            var values = new Dictionary<string, string>();

            values.Add("AlfaFwd", "0.33");
            values.Add("AlfaAft", "0.66");
            values.Add("ConeMomCoeff0", "0.15");
            values.Add("ConePullCoeff0", "0.02");
            values.Add("ConeMomCoeff1", "0.15");
            values.Add("ConePullCoeff1", "0.02");
            values.Add("ConeMomCoeff2", "0.15");
            values.Add("ConePullCoeff2", "0.02");
            values.Add("ConeMomCoeff3", "0.15");
            values.Add("ConePullCoeff3", "0.02");
            values.Add("ConeKeyed0", "true");
            // The dictionary is assigned before DisplayRuleInfo is added, so that entry is added
            // through DefaultValues rather than to the local dictionary.
            DefaultValues = values;

            // The DisplayRuleInfo default is fixed when this method runs; changing DebugFlag later
            // does not change it.
            if (GALDALOR.Commons.GenericDataControl.GenericDataControl.DebugFlag)
            {
                DefaultValues.Add("DisplayRuleInfo", "true");
            }
            else
            {
                DefaultValues.Add("DisplayRuleInfo", "false");
            }
        }
        /// <summary>
        /// Holds the arrangement as a raw int; RudderArrangEnum and RudderArrangDescription are
        /// derived from it on each read.
        /// </summary>
        public int RudderArrang
        {
            get
            {
                return _rudderArrang;
            }
            set
            {
                // No change
                if (value.Equals(_rudderArrang))
                {
                    return;
                }
               
                SetValue(ref _rudderArrang, value, () => RudderArrang);
            }
        }

        /// <summary>
        /// A plain cast with no range check, so an int that matches no member gives an undefined
        /// enum value instead of an error.
        /// </summary>
        [XmlIgnore]
        public ERudderArragementType RudderArrangEnum
        {
            get
            {
                return (ERudderArragementType)_rudderArrang;
            }
        }

        /// <summary>
        /// Gives the resource text for the three named arrangements. Any other value, including an
        /// undefined cast from RudderArrang, falls to the default case and returns null, so callers
        /// must allow for null.
        /// </summary>
        [XmlIgnore]
        public string RudderArrangDescription
        {
            get
            {
                switch (RudderArrangEnum)
                {
                    case ERudderArragementType.Normal:
                        return Resources.RudderArrang_Normal;
                    case ERudderArragementType.NotPropeller:
                        return Resources.RudderArrang_NotPropeller;
                    case ERudderArragementType.BehindFixedPropeller:
                        return Resources.RudderArrang_BehindFixedPropeller;
                    default:
                        return null;
                }
            }
        }
       

        public string RudderId
        {
            get
            {
                return _rudderId;
            }
            set
            {
                // No change
                if (value == _rudderId)
                {
                    return;
                }
               
                SetValue(ref _rudderId, value, () => RudderId);
            }
        }

        public string RudderDescription
        {
            get
            {
                return _rudderDescription;
            }
            set
            {
                // No change
                if (value == _rudderDescription)
                {
                    return;
                }
               
                SetValue(ref _rudderDescription, value, () => RudderDescription);
            }
        }

        #region Scans - GeometryRudderList
        public RelationalList<GeometryRudder> GeometryRudderList {
            get {
                if (_geometryRudderList == null) {
                    _geometryRudderList = new RelationalList<GeometryRudder>(this, "GeometryRudderList", true);
                }
                return _geometryRudderList;}
        }
        #endregion
        #region Scans - GeometryHornList
        public RelationalList<GeometryHorn> GeometryHornList {
            get {
                if (_geometryHornList == null) {
                    _geometryHornList = new RelationalList<GeometryHorn>(this, "GeometryHornList", true);
                }
                return _geometryHornList;}
        }
        #endregion

        /// <summary>
        /// TSC, ScantLen and IceCode are marked XmlIgnore, so they are not written to or read from
        /// XML and must be set again after loading.
        /// </summary>
        [XmlIgnore]
        public double TSC
        {
            get
            {
                return _TSC;
            }
            set
            {
                // No change
                if (value.Equals(_TSC))
                {
                    return;
                }
                
                SetValue(ref _TSC, value, () => TSC);
            }
        }

        [XmlIgnore]
        public double ScantLen
        {
            get
            {
                return _scantLen;
            }
            set
            {
                // No change
                if (value.Equals(_scantLen))
                {
                    return;
                }
               
                SetValue(ref _scantLen, value, () => ScantLen);
            }
        }

        [XmlIgnore]
        public int IceCode
        {
            get
            {
                return _iceCode;
            }
            set
            {
                // No change
                if (value.Equals(_iceCode))
                {
                    return;
                }
               
                SetValue(ref _iceCode, value, () => IceCode);
            }
        }

        /// <summary>
        /// VForward and VForwardApplied are separate fields; nothing in this part copies one into
        /// the other.
        /// </summary>
        public double VForward
        {
            get
            {
                return _vForward;
            }
            set
            {
                // No change
                if (value.Equals(_vForward))
                {
                    return;
                }
                
                SetValue(ref _vForward, value, () => VForward);
            }
        }

        public double VAstern
        {
            get
            {
                return _vAstern;
            }
            set
            {
                // No change
                if (value.Equals(_vAstern))
                {
                    return;
                }
                
                SetValue(ref _vAstern, value, () => VAstern);
            }
        }

        public double VForwardApplied
        {
            get
            {
                return _vForwardApplied;
            }
            set
            {
                // No change
                if (value.Equals(_vForwardApplied))
                {
                    return;
                }
                
                SetValue(ref _vForwardApplied, value, () => VForwardApplied);
            }
        }

        public double VAsternApplied
        {
            get
            {
                return _vAsternApplied;
            }
            set
            {
                // No change
                if (value.Equals(_vAsternApplied))
                {
                    return;
                }
               
                SetValue(ref _vAsternApplied, value, () => VAsternApplied);
            }
        }

        public string IceStrengthening
        {
            get
            {
                return _iceStrengthening;
            }
            set
            {
                // No change
                if (value == _iceStrengthening)
                {
                    return;
                }
                // HasIceStrengthening has no field of its own and is read from _iceStrengthening,
                // so its change is raised by hand right after the stored value changes.
                SetValue(ref _iceStrengthening, value, () => IceStrengthening);
                RaisePropertyChanged("HasIceStrengthening");
            }
        }

        /// <summary>
        /// True for any value except the exact, case-sensitive text "None", so null or an empty
        /// string also counts as strengthened.
        /// </summary>
        [XmlIgnore]
        public bool HasIceStrengthening
        {
            get
            {
                return _iceStrengthening != "None";
            }
        }
        
        /// <summary>
        /// Gets its starting value of 0.66 through the "AlfaAft" key in InitDefaultValues, as
        /// AlfaFwd gets 0.33.
        /// </summary>
        public double AlfaAft
        {
            get
            {
                return _alfaAft;
            }
            set
            {
                // No change
                if (value.Equals(_alfaAft))
                {
                    return;
                }
               
                SetValue(ref _alfaAft, value, () => AlfaAft);
            }
        }

        public double AlfaFwd
        {
            get
            {
                return _alfaFwd;
            }
            set
            {
                // No change
                if (value.Equals(_alfaFwd))
                {
                    return;
                }
               
                SetValue(ref _alfaFwd, value, () => AlfaFwd);
            }
        }
        #region Model details - HcExpression
        /// <summary>
        /// Has no field of its own: get and set both go straight to Hc.Expression, so Hc must exist
        /// before this is used. The five properties below follow the same pattern with Hd, Hh, Hn,
        /// Hs and Hu.
        /// </summary>
        public string HcExpression {get {return Hc.Expression;} set {Hc.Expression = value;}}
        #endregion

        #region Model details - HdExpression
        public string HdExpression {get {return Hd.Expression;} set {Hd.Expression = value;}}
        #endregion

        #region Model details - HhExpression
        public string HhExpression {get {return Hh.Expression;} set {Hh.Expression = value;}}
        #endregion

        #region Model details - HnExpression
        public string HnExpression {get {return Hn.Expression;} set {Hn.Expression = value;}}
        #endregion

        #region Model details - HsExpression
        public string HsExpression {get {return Hs.Expression;} set {Hs.Expression = value;}}
        #endregion

        #region Model details - HuExpression
        public string HuExpression {get {return Hu.Expression;} set {Hu.Expression = value;}}
        #endregion

        /// <summary>
        /// True for six rudder types: BalancedWithShaft, BalancedWithSternPintle, SemiSpade, Spade,
        /// TrunkExtended and BalancedWithHeel. The setter throws the value away, so an assignment
        /// never changes what the getter returns.
        /// </summary>
        [XmlIgnore]
        public bool HcEnabled
        {
            get
            {
                if (RudderTypeEnum == ERudderType.BalancedWithShaft || RudderTypeEnum == ERudderType.BalancedWithSternPintle || RudderTypeEnum == ERudderType.SemiSpade
                    || RudderTypeEnum == ERudderType.Spade || RudderTypeEnum == ERudderType.TrunkExtended || RudderTypeEnum == ERudderType.BalancedWithHeel)
                {
                    return true;
                }
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// True only for BalancedWithShaft, BalancedWithSternPintle and BalancedWithHeel; the empty
        /// setter ignores assignments.
        /// </summary>
        [XmlIgnore]
        public bool HdEnabled
        {
            get
            {
                if (RudderTypeEnum == ERudderType.BalancedWithShaft || RudderTypeEnum == ERudderType.BalancedWithSternPintle || RudderTypeEnum == ERudderType.BalancedWithHeel)
                {
                    return true;
                }
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// True only for SemiSpade.
        /// </summary>
        [XmlIgnore]
        public bool HhEnabled
        {
            get
            {
                if (RudderTypeEnum == ERudderType.SemiSpade)
                {
                    return true;
                }
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// True for SemiSpade, Spade, TrunkExtended and BalancedWithHeel.
        /// </summary>
        [XmlIgnore]
        public bool HnEnabled
        {
            get
            {
                if (RudderTypeEnum == ERudderType.SemiSpade || RudderTypeEnum == ERudderType.Spade
                    || RudderTypeEnum == ERudderType.TrunkExtended || RudderTypeEnum == ERudderType.BalancedWithHeel)
                {
                    return true;
                }
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// True only for BalancedWithSternPintle.
        /// </summary>
        [XmlIgnore]
        public bool HsEnabled
        {
            get
            {
                if (RudderTypeEnum == ERudderType.BalancedWithSternPintle)
                {
                    return true;
                }
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// Same six types as HcEnabled, so the two flags always agree.
        /// </summary>
        [XmlIgnore]
        public bool HuEnabled
        {
            get
            {
                if (RudderTypeEnum == ERudderType.BalancedWithShaft || RudderTypeEnum == ERudderType.BalancedWithSternPintle || RudderTypeEnum == ERudderType.SemiSpade
                    || RudderTypeEnum == ERudderType.Spade || RudderTypeEnum == ERudderType.TrunkExtended || RudderTypeEnum == ERudderType.BalancedWithHeel)
                {
                    return true;
                }
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// Depends only on ProfileType equalling 4; the setter ignores assignments.
        /// </summary>
        [XmlIgnore]
        public bool K2HighLiftEnabled
        {
            get
            {
                return ProfileType == 4;
            }
            set
            {
            }
        }
        /// <summary>
        /// True for BalancedWithSternPintle and SemiSpade, the two types whose horn outline
        /// CalcArea can measure through GeometryHornList.
        /// </summary>
        [XmlIgnore]
        public bool HornEnabled
        {
            get
            {
                if (RudderTypeEnum == ERudderType.BalancedWithSternPintle || RudderTypeEnum == ERudderType.SemiSpade)
                {
                    return true;
                }
                return false;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Stored like the other text properties; nothing in this part writes to it.
        /// </summary>
        public string RuleMessages
        {
            get
            {
                return _ruleMessages;
            }
            set
            {
                // No change
                if (value == _ruleMessages)
                {
                    return;
                }
                
                SetValue(ref _ruleMessages, value, () => RuleMessages);
            }
        }
        #endregion
        #region PureLogic
        /* Translation: TRMAPX */
        void Trmapx(double iX1, double iZ1, double iX2, double iZ2, ref double oArea, ref double oZmo, ref double oXmo, ref long oIstat)
        {
            // Gives the signed area under the segment from (iX1, iZ1) to (iX2, iZ2) down to the
            // line z = 0, plus its first moments: oZmo is x times area and oXmo is z times area.
            // Summed over a closed outline, these give its area and centroid.
            double iToll = 1.0e-07;
            double aij = 0;
            double bij = 0;
            double xn = 0;
            double s1 = 0;
            double zis1 = 0;
            double s11 = 0;
            double s2 = 0;
            double s111 = 0;
            double zis2 = 0;
            double s12 = 0;

            // oIstat is always set to 0 here, so any status the caller passed in is reset by every
            // call.
            oIstat = 0;
            oArea = 0.0e0;
            oZmo = oXmo = oArea;
            // aij is the width taken as x1 − x2 and bij is twice the mean height. Area =
            // aij·bij/2, so it is positive when x falls from point 1 to point 2 over positive z.
            aij = iX1 - iX2;
            bij = iZ1 + iZ2;
            // When the ends lie on opposite sides of z = 0, a single trapezoid would mix positive
            // and negative heights. The segment is split at the crossing into two triangles, and
            // each is handled on its own.
            if (iZ1 * iZ2 < 0d)
            {
                // The x where the segment meets z = 0. Example: (2, 2) to (0, −2) gives xn = 2 +
                // 2·2/(−4) = 1.
                xn = iX1 + iZ1 * aij / (iZ2 - iZ1);
                aij = iX1 - xn;
                bij = iZ1;
                // The first triangle runs from x1 to xn with height z1. Its centroid lies one
                // third of the width in from x1 and one third of the way up, hence the /3 terms.
                s1 = aij * bij / 2.0e0;
                zis1 = (iX1 - aij / 3.0e0) * s1;
                s11 = bij / 3.0e0 * s1;
                aij = xn - iX2;
                bij = iZ2;
                // The second triangle runs from xn to x2 with height z2 (negative here). For (2,
                // 2) to (0, −2) the two areas are 1 and −1, so the total is 0.
                s2 = aij * bij / 2.0e0;
                zis2 = (iX2 + aij / 3.0e0) * s2;
                s12 = bij / 3.0e0 * s2;
                oArea = s1 + s2;
                oZmo = zis1 + zis2;
                oXmo = s11 + s12;
                return;
            }
            // Reached only when neither end is below and the other above z = 0, so a near-zero sum
            // means both heights are near zero. The area is zero, and returning here also avoids
            // dividing by bij below.
            if (System.Math.Abs(bij) < iToll)
            {
                oArea = 0.0e0;
                oZmo = oArea;
                oXmo = oArea;
                return;
            }
            oArea = aij * bij / 2.0e0;
            // Trapezoid centroid x = (x1·z1 + x2·z2 + (z1+z2)(x1+x2)) / (3(z1+z2)). Example: (2,
            // 1) to (0, 3) gives area 4, centroid x = 10/12 and oZmo = 10/3.
            oZmo = (iX1 * iZ1 + iX2 * iZ2 + bij * (iX1 + iX2)) / bij / 3.0e0 * oArea;
            s111 = iZ1 * iZ2;
            // Centroid height = (z1² + z1·z2 + z2²) / (3(z1+z2)), written as (bij − z1·z2/bij)/3.
            // For (2, 1) to (0, 3) this is 13/12, so oXmo = 13/3.
            oXmo = (bij - s111 / bij) / 3.0e0 * oArea;
        }

        /* Translation: CALCAREA */
        public void CalcArea(bool iRudderArea, double iZlow, double iZhigh, bool iExtreme, out double oAtot, out double oAfwd, out double oAaft, out double oH, out double oHzl, out double oBrd, out double oXcog, out double oZcog, out long oIstat)
        {
            long i = 0;
            long endsc = 0;
            long j = 0;
            long j1 = 0;
            long jl = 0;
            long ju = 0;
            long ilx = 0;
            long igx = 0;
            double[] ax = new double[2];
            // Tolerance used by CrossX to detect near-vertical or near-horizontal edges, and at
            // the end to skip the centroid when the area is near zero.
            double iToll = 1.0e-07;
            double zh = 0;
            double zhh = 0;
            double zl = 0;
            double zll = 0;
            double zb = 0;
            double xl = 0;
            double zs = 0;
            double xu = 0;
            double zu = 0;
            double ax1 = 0;
            double ax2 = 0;
            double xb = 0;
            double xc = 0;
            double xb1 = 0;
            double zb1 = 0;
            double xb2 = 0;
            double zb3 = 0;
            double xb3 = 0;
            double yyy = 0;
            double zz = 0;

            // x where the segment from (xl, zs) to (xu, zu) meets the given height
            double CrossX(double zLevel)
            {
                // For a near-vertical edge, x is the same at every height, so xu is exact. For a
                // near-horizontal edge, returning xu avoids dividing by a near-zero height
                // difference. CrossX reads the captured xl, zs, xu and zu when called, so it must
                // run after they are set for the current edge.
                if (System.Math.Abs(xu - xl) < iToll || System.Math.Abs(zu - zs) < iToll)
                {
                    return xu;
                }
                return xl + (zLevel - zs) * (xu - xl) / (zu - zs);
            }

            // Every output starts at zero, so each early return leaves zeros, with the reason in
            // oIstat.
            oAtot = oAfwd = oAaft = oH = oHzl = oBrd = oXcog = oZcog = 0.0e0;
            oIstat = 0;
            // Status 1 means an empty or inverted band.
            if (iZlow > iZhigh)
            {
                oIstat = 1;
                return;
            }
            // The rudder outline needs at least three points and the horn outline at least one;
            // otherwise status 2 is returned with zeros.
            if (iRudderArea)
            {
                endsc = GeometryRudderList.Count;
                if (endsc <= 2)
                {
                    oIstat = 2;
                    return;
                }
            }
            else
            {
                endsc = GeometryHornList.Count;
                if (endsc == 0)
                {
                    oIstat = 2;
                    return;
                }
            }

            // Copies the chosen list into local arrays in millimetres, so the areas come out in
            // mm² and the centroid in mm.
            double[] x1 = new double[endsc];
            double[] z1 = new double[endsc];
            for (i = 0; i < endsc; i++)
            {
                if (iRudderArea)
                {
                    x1[i] = GeometryRudderList[(int)i].RudderX.ValueInMillimeter;
                    z1[i] = GeometryRudderList[(int)i].RudderY.ValueInMillimeter;
                }
                else
                {
                    x1[i] = GeometryHornList[(int)i].HornX.ValueInMillimeter;
                    z1[i] = GeometryHornList[(int)i].HornY.ValueInMillimeter;
                }
            }

            // lowest and highest points, with the next lowest and next highest
            zh = zhh = iZhigh;
            zl = zll = iZlow;
            // zh and zhh track the lowest and second-lowest z, seeded with iZhigh; zl and zll
            // track the highest and second-highest, seeded with iZlow. Equal values count again
            // because of <= and >=, so two points at the same lowest z leave zh = zhh.
            for (i = 0; i < endsc; i++)
            {
                if (z1[i] >= zl)
                {
                    zll = zl;
                    zl = z1[i];
                }
                else if (z1[i] > zll)
                {
                    zll = z1[i];
                }
                if (z1[i] <= zh)
                {
                    zhh = zh;
                    zh = z1[i];
                }
                else if (z1[i] < zhh)
                {
                    zhh = z1[i];
                }
            }

            // With iExtreme the single lowest and highest points set the height. Otherwise each
            // end is the mean of the two most extreme points. Example: z = 0, 100, 1000, 1100 in
            // band [0, 2000] gives 50 to 1050 (oH = 1000) instead of 0 to 1100.
            if (iExtreme)
            {
                oHzl = zh;
                zb = zl;
            }
            else
            {
                oHzl = (zh + zhh) / 2.0e0;
                zb = (zl + zll) / 2.0e0;
            }
            // Both ends are held inside the band, so oH never covers more than iZhigh − iZlow; it
            // can still be zero or negative when the points lie outside the band.
            oHzl = System.Math.Max(oHzl, iZlow);
            zb = System.Math.Min(zb, iZhigh);
            oH = zb - oHzl;
            oXcog = oZcog = 0.0e0;
            xb2 = zb3 = 0.0e0;

            // j = 0: whole area, j = 1: area forward of x = 0
            for (j = 0; j < 2; j++)
            {
                // For each pass, jl marks the previous point as below (−1), inside (0) or above
                // (1) the band, and ilx marks it as at x ≥ 0 (1) or x < 0 (0).
                ax[j] = 0.0e0;
                jl = 0;
                if (z1[0] < iZlow) { jl = -1; }
                if (z1[0] > iZhigh) { jl = 1; }
                ilx = 1;
                if (x1[0] < 0.0e0) { ilx = 0; }
                xl = x1[0];
                zs = z1[0];
                // On the second pass, x is clamped to 0, so the part at x < 0 collapses onto the
                // line x = 0, where vertical edges add no area; only the x ≥ 0 part is measured.
                if (j == 1) { xl = System.Math.Max(0.0e0, x1[0]); }

                // Runs to endsc inclusive, and j1 wraps the last step back to point 0, so the edge
                // from the last point to the first closes the outline.
                for (i = 1; i <= endsc; i++)
                {
                    ax1 = ax2 = xb1 = zb1 = 0.0e0;
                    j1 = i >= endsc ? 0 : i;
                    xu = x1[j1];
                    zu = z1[j1];
                    igx = 1;
                    if (xu < 0.0e0) { igx = 0; }
                    if (j == 1)
                    {
                        // An edge that crosses x = 0 on the second pass is cut there; zs or zu is
                        // replaced by the z of the crossing, (xa·zb − xb·za)/(xa − xb). The two x
                        // values differ in sign here, so the divisor is never zero.
                        if (igx != ilx)
                        {
                            if (igx > 0)
                            {
                                // When entering x ≥ 0, the edge now starts at the crossing, so its
                                // band class jl is worked out again from the new zs.
                                zs = (x1[i - 1] * z1[j1] - x1[j1] * z1[i - 1]) / (x1[i - 1] - x1[j1]);
                                jl = 0;
                                if (zs < iZlow) { jl = -1; }
                                if (zs > iZhigh) { jl = 1; }
                            }
                            else
                            {
                                zu = (x1[i - 1] * z1[j1] - x1[j1] * z1[i - 1]) / (x1[i - 1] - x1[j1]);
                            }
                        }
                        // When leaving x ≥ 0, xu is clamped to 0 together with zu set to the
                        // crossing, so the next edge starts at (0, crossing z).
                        xu = System.Math.Max(0.0e0, x1[j1]);
                    }
                    // Each edge is then clipped against the band: parts below iZlow are replaced
                    // by the line z = iZlow, parts above iZhigh by z = iZhigh, and CrossX supplies
                    // the x where the edge passes each limit. The nine branches cover every pair
                    // of end classes.
                    ju = 0;
                    if (zu < iZlow) { ju = -1; }
                    if (zu > iZhigh) { ju = 1; }

                    if (ju == -1)
                    {
                        if (jl == -1)
                        {
                            // Both ends are below the band, so the edge is replaced by the stretch
                            // of z = iZlow between the same x values.
                            Trmapx(xl, iZlow, xu, iZlow, ref ax1, ref xb, ref xc, ref oIstat);
                            xb1 = xb; zb1 = xc;
                        }
                        else if (jl == 0)
                        {
                            yyy = CrossX(iZlow);
                            Trmapx(xl, zs, yyy, iZlow, ref ax1, ref xb, ref xc, ref oIstat);
                            xb1 = xb; zb1 = xc;
                            Trmapx(yyy, iZlow, xu, iZlow, ref ax2, ref xb, ref xc, ref oIstat);
                            ax1 += ax2;
                            xb1 += xb;
                            zb1 += xc;
                        }
                        else
                        {
                            // The edge goes from above to below: it follows iZhigh to where it
                            // drops through the top, then the part inside the band, then iZlow to
                            // xu. zz keeps the first crossing because yyy is reused.
                            yyy = CrossX(iZhigh);
                            Trmapx(xl, iZhigh, yyy, iZhigh, ref ax1, ref xb, ref xc, ref oIstat);
                            xb1 = xb; zb1 = xc;
                            zz = yyy;
                            yyy = CrossX(iZlow);
                            Trmapx(zz, iZhigh, yyy, iZlow, ref ax2, ref xb, ref xc, ref oIstat);
                            ax1 += ax2;
                            xb1 += xb;
                            zb1 += xc;
                            Trmapx(yyy, iZlow, xu, iZlow, ref ax2, ref xb, ref xc, ref oIstat);
                            ax1 += ax2;
                            xb1 += xb;
                            zb1 += xc;
                        }
                    }
                    else if (ju == 0)
                    {
                        if (jl == -1)
                        {
                            yyy = CrossX(iZlow);
                            Trmapx(xl, iZlow, yyy, iZlow, ref ax1, ref xb, ref xc, ref oIstat);
                            xb1 = xb; zb1 = xc;
                            Trmapx(yyy, iZlow, xu, zu, ref ax2, ref xb, ref xc, ref oIstat);
                            ax1 += ax2;
                            xb1 += xb;
                            zb1 += xc;
                        }
                        else if (jl == 0)
                        {
                            // Both ends are inside the band, so the edge is used unchanged.
                            Trmapx(xl, zs, xu, zu, ref ax1, ref xb, ref xc, ref oIstat);
                            xb1 = xb; zb1 = xc;
                        }
                        else
                        {
                            yyy = CrossX(iZhigh);
                            Trmapx(xl, iZhigh, yyy, iZhigh, ref ax1, ref xb, ref xc, ref oIstat);
                            xb1 = xb; zb1 = xc;
                            Trmapx(yyy, iZhigh, xu, zu, ref ax2, ref xb, ref xc, ref oIstat);
                            ax1 += ax2;
                            xb1 += xb;
                            zb1 += xc;
                        }
                    }
                    else
                    {
                        if (jl == -1)
                        {
                            yyy = CrossX(iZlow);
                            Trmapx(xl, iZlow, yyy, iZlow, ref ax1, ref xb, ref xc, ref oIstat);
                            xb1 = xb; zb1 = xc;
                            // The edge goes from below to above: xb3 keeps the lower crossing
                            // before yyy is reused for the upper one.
                            xb3 = yyy;
                            yyy = CrossX(iZhigh);
                            Trmapx(xb3, iZlow, yyy, iZhigh, ref ax2, ref xb, ref xc, ref oIstat);
                            ax1 += ax2;
                            xb1 += xb;
                            zb1 += xc;
                            Trmapx(yyy, iZhigh, xu, iZhigh, ref ax2, ref xb, ref xc, ref oIstat);
                            ax1 += ax2;
                            xb1 += xb;
                            zb1 += xc;
                        }
                        else if (jl == 0)
                        {
                            yyy = CrossX(iZhigh);
                            Trmapx(xl, zs, yyy, iZhigh, ref ax1, ref xb, ref xc, ref oIstat);
                            xb1 = xb; zb1 = xc;
                            Trmapx(yyy, iZhigh, xu, iZhigh, ref ax2, ref xb, ref xc, ref oIstat);
                            ax1 += ax2;
                            xb1 += xb;
                            zb1 += xc;
                        }
                        else
                        {
                            Trmapx(xl, iZhigh, xu, iZhigh, ref ax1, ref xb, ref xc, ref oIstat);
                            xb1 = xb; zb1 = xc;
                        }
                    }

                    // Area is added on both passes, but moments only on the first, so the centroid
                    // refers to the whole clipped outline.
                    ax[j] += ax1;
                    if (j == 0)
                    {
                        xb2 += xb1;
                        zb3 += zb1;
                    }
                    // The current end becomes the next edge's start, including any clamped x or
                    // crossing z from the second pass.
                    jl = ju;
                    ilx = igx;
                    xl = xu;
                    zs = zu;
                }
            }

            // The summed area is positive for points running counterclockwise with x to the right
            // and z up, so Abs makes the result independent of point order. Example: a 1000 × 1000
            // square from (0, 0) in band [0, 500] gives oAtot = 500000 and oAfwd = 500000, so
            // oAaft = 0.
            oAtot = System.Math.Abs(ax[0]);
            oAfwd = System.Math.Abs(ax[1]);
            // oAaft is the remainder after taking away the x ≥ 0 part, so it is the area at x < 0.
            oAaft = oAtot - oAfwd;
            oBrd = 0.0e0;
            // Mean breadth is area over height, and is left at 0 when the height is not positive.
            // The square example gives 500000 / 500 = 1000.
            if (oH > 0.0e0)
            {
                oBrd = oAtot / oH;
            }
            if (System.Math.Abs(oAtot) > iToll)
            {
                // The moment sums are divided by the signed area, not oAtot, so point order
                // cancels out. The square example gives oXcog = 500 and oZcog = 250.
                oXcog = xb2 / ax[0];
                oZcog = zb3 / ax[0];
            }
        }

        /* Translation: BAL_LEN */
        public void Bal_len(int iPno, double[] iX, double[] iZ, out double oBdr, out double oXmax, out double oXmin, out double oZb)
        {
            int i = 0;
            double l = 0;
            double iToll = 1.0e-07;

            // Both extremes start at 0, so oXmax is never negative and oXmin never positive, even
            // when every x has the same sign. Only the first iPno entries are read, so both arrays
            // must be at least that long.
            oXmax = oXmin = oBdr = oZb = 0.0e0;
            for (i = 0; i < iPno; i++)
            {
                // The strict > keeps the z of the first point that reaches the greatest positive
                // x; oZb stays 0 when no x is positive.
                if (iX[i] > oXmax)
                {
                    oXmax = iX[i];
                    oZb = iZ[i];
                }
                if (iX[i] < oXmin)
                {
                    oXmin = iX[i];
                }
            }
            l = oXmax - oXmin;
            if (System.Math.Abs(l) > iToll)
            {
                // The share of the x span that lies at x ≥ 0. Example: x from −200 to 800 gives
                // 800 / 1000 = 0.8. A span below the tolerance leaves oBdr at 0.
                oBdr = oXmax / l;
            }
        }
    }
        #endregion
}
