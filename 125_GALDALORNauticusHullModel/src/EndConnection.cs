/*
 * Wraps one end-connection row from the ship's data set and exposes its values, through
 * RuleInterfaceVisible attributes, to rule calculations. Most properties read a row column once,
 * replace a null with a fallback such as 0, and keep the result in a nullable field, so later
 * edits to the row are not seen by the same instance. Yield properties first resolve a material id
 * from the row and then take that material's yield from the CMaterials table, which is reached
 * through the Ship given to the constructor. The GetAw and GetAwc methods take plate thicknesses
 * from the caller and multiply them by the Dw or Dwc depths. How that depth is split between web
 * stiffener and bracket depends on the support stiffener side, the bracket type and, for the Aw
 * methods, the heel geometry.
 */
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Nothing in the class writes back to the row or the ship. All state beyond the two
    /// constructor arguments is the set of lazily filled caches below.
    /// </summary>
    public class EndConnection
    {
        /// <summary>
        /// Used only to reach the ship's data set, whose CMaterials table supplies yield values by
        /// material id.
        /// </summary>
        Ship _ship;
        /// <summary>
        /// The row that every property and area method reads. It is set once in the constructor and
        /// never replaced, so caches filled from it stay tied to this one row.
        /// </summary>
        CEndConnectionsRow _ecRow;
        string _name;
        /// <summary>
        /// The nullable fields from here on are lazy caches. Null means the row has not been read
        /// yet. Once a getter fills one, that value is reused for the life of the object.
        /// </summary>
        int? _id;
        double? _aftBracketThickness;
        int? _aftBracketMat;
        double? _aftBracketYield;
        double? _fwdBracketThickness;
        int? _fwdBracketMat;
        double? _fwdBracketYield;
        double? _webStiffenerThickness;
        int? _webStiffenerMat;
        double? _webStiffenerYield;
        /// <summary>
        /// Depths read from the row's computed DwAft, DwFwd, DwcAft and DwcFwd values. The area
        /// methods read them through the matching properties.
        /// </summary>
        double? _dwAft;
        double? _dwFwd;
        double? _dwcAft;
        double? _dwcFwd;
        /// <summary>
        /// Material ids filled from the row's Get...MaterialId helpers on first use.
        /// </summary>
        int? _unifiedMaterial;
        int? _webStiffTrippingBrktMaterial;
        int? _webStiffBracketMaterial;
        int? _backingBracketMaterial;
        /// <summary>
        /// Yields looked up from CMaterials for the ids above. A lookup that fails or finds no
        /// yield is cached as 0.0.
        /// </summary>
        double? _unifiedYield;
        double? _webStiffTrippingBrktYield;
        double? _webStiffBracketYield;
        double? _backingBracketYield;
        /// <summary>
        /// Thicknesses filled from the row's Get...Thickness helpers on first use.
        /// </summary>
        double? _webStiffTrippingBrktThickness;
        double? _webStiffBracketThickness;
        double? _backingBracketThickness;

        /// <summary>
        /// Neither argument is checked. A null row fails on the first property read. A null ship
        /// fails only when a yield getter reaches the materials table.
        /// </summary>
        public EndConnection(Ship ship, CEndConnectionsRow ecRow)
        {
            _ship = ship;
            _ecRow = ecRow;
        }

        [RuleInterfaceVisible("Name", "string", false, "End Connection Name")]
        public string Name
        {
            get
            {
                // The cache test uses IsNullOrWhiteSpace. A null, empty or blank stored name is
                // therefore read from the row again on every call instead of being cached.
                if (string.IsNullOrWhiteSpace(_name))
                {
                    // A null name column becomes string.Empty, so callers never receive null.
                    if (_ecRow.IsmNameNull())
                    {
                        _name = string.Empty;
                    }
                    else
                    {
                        _name = _ecRow.mName;
                    }
                }
                return _name;
            }
        }

        [RuleInterfaceVisible("Id", "int", false, "End Connection Id")]
        public int Id
        {
            get
            {
                if (!_id.HasValue)
                {
                    // mId is read without a null check and cached on first access.
                    _id = _ecRow.mId;
                }
                return _id.Value;
            }
        }

        /// <summary>
        /// Not cached: each call reads the row again. A null column is reported as NOWEBSTIFF.
        /// </summary>
        [RuleInterfaceVisible("SupportStiffener", "int", false, "Supporting stiffener side. 0=NOWEBSTIFF, 1=SUPPWEBSTIFFAFT, 2=SUPPWEBSTIFFFWD, 3=TRIBRACKETAFT, 4=TRIBRACKETFWD")]
        public int SupportStiffener
        {
            get
            {
                if (!_ecRow.IsmSupportStiffenerNull())
                {
                    return _ecRow.mSupportStiffener;
                }
                return (int)ESuppStiffener.NOWEBSTIFF;
            }
        }

        [RuleInterfaceVisible("AftBracketThickness", "double", false, "Gross aft bracket thickness")]
        public double AftBracketThickness
        {
            get
            {
                if (!_aftBracketThickness.HasValue)
                {
                    // A null thickness is cached as 0.0, so callers cannot tell an unset bracket
                    // from a zero-thickness one.
                    _aftBracketThickness = _ecRow.IsmAftBracketThicknessNull() ? 0.0 : _ecRow.mAftBracketThickness;
                }
                return _aftBracketThickness.Value;
            }
        }

        [RuleInterfaceVisible("AftBracketMat", "int", false, "Aft bracket material")]
        public int AftBracketMat
        {
            get
            {
                if (!_aftBracketMat.HasValue)
                {
                    // A null material column maps to id 0.
                    _aftBracketMat = _ecRow.IsmAftBracketMaterialNull() ? 0 : _ecRow.mAftBracketMaterial;
                }
                return _aftBracketMat.Value;
            }
        }

        [RuleInterfaceVisible("AftBracketYield", "double", false, "Aft bracket yield")]
        public double AftBracketYield
        {
            get
            {
                // Resolves the material id with the same rule as AftBracketMat. This keeps the
                // yield correct even if AftBracketMat has never been read, and both getters share
                // one cached id.
                if (!_aftBracketMat.HasValue)
                {
                    _aftBracketMat = _ecRow.IsmAftBracketMaterialNull() ? 0 : _ecRow.mAftBracketMaterial;
                }

                if (!_aftBracketYield.HasValue)
                {
                    // With no aft bracket, the yield is cached as 0.0 without touching the
                    // materials table.
                    if (_ecRow.BracketTypeAft == EBracketType.NOBRACKET)
                    {
                        _aftBracketYield = 0.0;
                    }
                    else
                    {
                        // Scans every material row and skips detached or deleted ones. The loop
                        // does not stop at a match, so if several live rows share the id, the last
                        // one wins.
                        CMaterialsRow[] materials = (CMaterialsRow[])_ship.CsisShip.ShipData.DataSet.CMaterials.Select();
                        foreach (CMaterialsRow material in materials)
                        {
                            if (material.RowState == System.Data.DataRowState.Detached || material.RowState == System.Data.DataRowState.Deleted)
                            {
                                continue;
                            }
                            if (material.mId == _aftBracketMat)
                            {
                                _aftBracketYield = material.IsmYieldNull() ? 0.0 : material.mYield;
                            }
                        }
                    }
                }

                // If no live row matched the id, the cache stays null. The getter then returns 0
                // and runs the scan again on the next call.
                if (_aftBracketYield.HasValue)
                {
                    return _aftBracketYield.Value;
                }
                return 0;
            }
        }

        [RuleInterfaceVisible("FwdBracketThickness", "double", false, "Gross forward bracket thickness")]
        public double FwdBracketThickness
        {
            get
            {
                if (!_fwdBracketThickness.HasValue)
                {
                    // A null forward thickness is cached as 0.0, as on the aft side.
                    _fwdBracketThickness = _ecRow.IsmFwdBracketThicknessNull() ? 0.0 : _ecRow.mFwdBracketThickness;
                }
                return _fwdBracketThickness.Value;
            }
        }

        [RuleInterfaceVisible("FwdBracketMat", "int", false, "Fwd bracket material")]
        public int FwdBracketMat
        {
            get
            {
                if (!_fwdBracketMat.HasValue)
                {
                    // A null forward material column maps to id 0.
                    _fwdBracketMat = _ecRow.IsmFwdBracketMaterialNull() ? 0 : _ecRow.mFwdBracketMaterial;
                }
                return _fwdBracketMat.Value;
            }
        }

        [RuleInterfaceVisible("FwdBracketYield", "double", false, "Fwd bracket yield")]
        public double FwdBracketYield
        {
            get
            {
                // Same sequence as AftBracketYield: resolve and cache the forward material id,
                // return 0.0 for NOBRACKET, otherwise scan the live material rows for that id.
                if (!_fwdBracketMat.HasValue)
                {
                    _fwdBracketMat = _ecRow.IsmFwdBracketMaterialNull() ? 0 : _ecRow.mFwdBracketMaterial;
                }

                if (!_fwdBracketYield.HasValue)
                {
                    if (_ecRow.BracketTypeFwd == EBracketType.NOBRACKET)
                    {
                        _fwdBracketYield = 0.0;
                    }
                    else
                    {
                        CMaterialsRow[] materials = (CMaterialsRow[])_ship.CsisShip.ShipData.DataSet.CMaterials.Select();
                        foreach (CMaterialsRow material in materials)
                        {
                            if (material.RowState == System.Data.DataRowState.Detached || material.RowState == System.Data.DataRowState.Deleted)
                            {
                                continue;
                            }
                            if (material.mId == _fwdBracketMat)
                            {
                                _fwdBracketYield = material.IsmYieldNull() ? 0.0 : material.mYield;
                            }
                        }        
                    }
                }

                if (_fwdBracketYield.HasValue)
                {
                    return _fwdBracketYield.Value;
                }
                return 0;
            }
        }

        [RuleInterfaceVisible("WebStiffenerThickness", "double", false, "Gross web stiffener thickness")]
        public double WebStiffenerThickness
        {
            get
            {
                if (!_webStiffenerThickness.HasValue)
                {
                    // A null web stiffener thickness is cached as 0.0.
                    _webStiffenerThickness = _ecRow.IsmWebStiffenerThicknessNull() ? 0.0 : _ecRow.mWebStiffenerThickness;
                }
                return _webStiffenerThickness.Value;
            }
        }

        [RuleInterfaceVisible("WebStiffenerMat", "int", false, "Web stiffener material")]
        public int WebStiffenerMat
        {
            get
            {
                if (!_webStiffenerMat.HasValue)
                {
                    // The fallback for a null material depends on the support stiffener. With no
                    // stiffener recorded, or NOWEBSTIFF, the id falls back to 0; any other support
                    // code falls back to 1. Example: support code 2 with a null material column
                    // gives id 1.
                    if (_ecRow.IsmSupportStiffenerNull() || _ecRow.mSupportStiffener == (int)ESuppStiffener.NOWEBSTIFF)
                    {
                        _webStiffenerMat = _ecRow.IsmWebStiffenerMaterialNull() ? 0 : _ecRow.mWebStiffenerMaterial;
                    }
                    else
                    {
                        _webStiffenerMat = _ecRow.IsmWebStiffenerMaterialNull() ? 1 : _ecRow.mWebStiffenerMaterial;
                    }
                }
                return _webStiffenerMat.Value;
            }
        }

        [RuleInterfaceVisible("WebStiffenerYield", "double", false, "Gross web stiffener yield")]
        public double WebStiffenerYield
        {
            get
            {
                // Repeats WebStiffenerMat's resolution, so whichever getter runs first fills the
                // shared cached id with the same value.
                if (!_webStiffenerMat.HasValue)
                {
                    if (_ecRow.IsmSupportStiffenerNull() || _ecRow.mSupportStiffener == (int)ESuppStiffener.NOWEBSTIFF)
                    {
                        _webStiffenerMat = _ecRow.IsmWebStiffenerMaterialNull() ? 0 : _ecRow.mWebStiffenerMaterial;
                    }
                    else
                    {
                        _webStiffenerMat = _ecRow.IsmWebStiffenerMaterialNull() ? 1 : _ecRow.mWebStiffenerMaterial;
                    }
                }

                if (!_webStiffenerYield.HasValue)
                {
                    // Unlike the bracket yields, there is no shortcut on bracket or stiffener
                    // type. The scan runs even when the id is 0, and the result is 0 only when no
                    // live material row carries that id.
                    CMaterialsRow[] materials = (CMaterialsRow[])_ship.CsisShip.ShipData.DataSet.CMaterials.Select();
                    foreach (CMaterialsRow material in materials)
                    {
                        if (material.RowState == System.Data.DataRowState.Detached || material.RowState == System.Data.DataRowState.Deleted)
                        {
                            continue;
                        }
                        if (material.mId == _webStiffenerMat)
                        {
                            _webStiffenerYield = material.IsmYieldNull() ? 0.0 : material.mYield;
                        }
                    }
                }
                // An unmatched id leaves the cache null, so the scan repeats on later calls while
                // 0 is returned.
                if (_webStiffenerYield.HasValue)
                {
                    return _webStiffenerYield.Value;
                }
                return 0;
            }
        }

        [RuleInterfaceVisible("DwAft", "double", false, "dw Aft for End Connection")]
        public double DwAft
        {
            get
            {
                if (!_dwAft.HasValue)
                {
                    // The row's value is stored as read. If the cache is still null afterwards,
                    // 0.0 is returned.
                    _dwAft = _ecRow.DwAft;
                }
                return _dwAft.HasValue ? _dwAft.Value : 0.0;
            }
        }

        [RuleInterfaceVisible("DwFwd", "double", false, "dw Forward for End Connection")]
        public double DwFwd
        {
            get
            {
                if (!_dwFwd.HasValue)
                {
                    // Same read-once rule as DwAft for the forward depth.
                    _dwFwd = _ecRow.DwFwd;
                }
                return _dwFwd.HasValue ? _dwFwd.Value : 0.0;
            }
        }

        [RuleInterfaceVisible("DwcAft", "double", false, "dwc Aft for End Connection")]
        public double DwcAft
        {
            get
            {
                if (!_dwcAft.HasValue)
                {
                    // Same read-once rule for the aft depth at welding, used by GetAwcAft.
                    _dwcAft = _ecRow.DwcAft;
                }
                return _dwcAft.HasValue ? _dwcAft.Value : 0.0;
            }
        }

        [RuleInterfaceVisible("DwcFwd", "double", false, "dwc Forward for End Connection")]
        public double DwcFwd
        {
            get
            {
                if (!_dwcFwd.HasValue)
                {
                    // Same read-once rule for the forward depth at welding, used by GetAwcFwd.
                    _dwcFwd = _ecRow.DwcFwd;
                }
                return _dwcFwd.HasValue ? _dwcFwd.Value : 0.0;
            }
        }

        /// <summary>
        /// Returns an aft area as the depth d = DwAft times thickness, with both thicknesses
        /// supplied by the caller. Branches are tried in this order: a bracket without a web
        /// stiffener; a tripping bracket aft; a web stiffener on the aft side, split by bracket and
        /// heel shape; a stiffener or tripping bracket on the forward side. Every other combination
        /// returns 0, including NOWEBSTIFF with no aft bracket.
        /// </summary>
        [RuleInterfaceVisible("AwAft", "double", false, "Aft net cross section area")]
        public double GetAwAft(double tAftBracket, double tWebStiff)
        {
            double d = DwAft;

            // No web stiffener but an aft bracket: the whole depth is bracket. Example: d = 200
            // and tAftBracket = 12 give 2400.
            if (_ecRow.SupportStiffener == ESuppStiffener.NOWEBSTIFF && _ecRow.BracketTypeAft != EBracketType.NOBRACKET)
            {
                return tAftBracket * d;
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.TRIBRACKETAFT)
            {
                // A tripping bracket aft counts the full depth at bracket thickness, whatever the
                // aft bracket type.
                return tAftBracket * d;
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.SUPPWEBSTIFFAFT)
            {
                if (_ecRow.BracketTypeAft == EBracketType.NOBRACKET)
                {
                    // A web stiffener with no aft bracket counts the full depth at web stiffener
                    // thickness.
                    return tWebStiff * d;
                }
                else if (_ecRow.BracketTypeAft == EBracketType.SOFTBRACKET)
                {
                    // Soft bracket: dw is the run along the web stiffener from the heel to where
                    // the bracket begins, less the heel radius. Only the part of d beyond dw is
                    // counted at bracket thickness. A heel type that is neither soft nor hard
                    // falls through to the final return of 0.
                    if (_ecRow.HeelType == EHeelType.SOFTHEEL)
                    {
                        // find point on the soft heel
                        if (_ecRow.AftBracketHeight < _ecRow.WebStiffenerHeightHeel)
                        {
                            // A bracket lower than the web stiffener heel leaves the whole depth
                            // in the web stiffener.
                            return tWebStiff * d;
                        }
                        else
                        {
                            // The point sits at X = SuppStiffHeight, raised above the heel by
                            // SuppStiffHeight scaled by the bracket's length-to-height ratio.
                            // Example: SuppStiffHeight 300, AftBracketHeight 400,
                            // AftBracketHeightToe 100 and BracketLengthAft 500 give Y = heel +
                            // 300/300 × 400 = heel + 400. The distance from (0, heel) is then 500,
                            // and a heel radius of 50 leaves dw = 450.
                            Vector2Dnet pointOnHeel = new Vector2Dnet();
                            pointOnHeel.X = _ecRow.SuppStiffHeight;
                            pointOnHeel.Y = _ecRow.WebStiffenerHeightHeel + _ecRow.SuppStiffHeight / (_ecRow.AftBracketHeight - _ecRow.AftBracketHeightToe) * (_ecRow.BracketLengthAft - _ecRow.AftBracketHeightToe);
                            double dw = System.Math.Sqrt(System.Math.Pow(0 - pointOnHeel.X, 2) + System.Math.Pow(_ecRow.WebStiffenerHeightHeel - pointOnHeel.Y, 2)) - _ecRow.WebStiffenerRadiusHeel;
                            // When the stiffener share already exceeds d, the whole depth is web
                            // stiffener and the bracket contributes nothing.
                            if (dw > d)
                            {
                                return tWebStiff * d;
                            }
                            else
                            {
                                // Example: d = 600, dw = 450, tAftBracket = 12 and tWebStiff = 10
                                // give 150 × 12 + 450 × 10 = 1800 + 4500 = 6300.
                                return (d - dw) * tAftBracket + dw * tWebStiff;
                            }
                        }
                    }
                    else if (_ecRow.HeelType == EHeelType.HARDHEEL)
                    {
                        // find point on the hard heel
                        if (_ecRow.AftBracketHeight < _ecRow.WebStiffenerHeightHeel)
                        {
                            return tWebStiff * d;
                        }
                        else
                        {
                            // Hard heel: dw is measured from the corner (WebStiffenerHeightHeel +
                            // WebStiffenerRadiusHeel, 1.33 × WebStiffenerRadiusHeel +
                            // WebStiffenerHeightHeel) to a point at X = SuppStiffHeight, less the
                            // heel radius. The radius-bracket branch below uses the same corner.
                            Vector2Dnet pointOnHeel = new Vector2Dnet();
                            pointOnHeel.X = _ecRow.SuppStiffHeight;
                            pointOnHeel.Y = 1.33 * _ecRow.WebStiffenerRadiusHeel + _ecRow.WebStiffenerHeightHeel + (_ecRow.SuppStiffHeight - _ecRow.WebStiffenerRadiusHeel - _ecRow.WebStiffenerHeightHeel) / (_ecRow.AftBracketHeight - _ecRow.AftBracketHeightToe) * (_ecRow.BracketLengthAft - _ecRow.AftBracketHeightToe);
                            double dw = System.Math.Sqrt(System.Math.Pow(_ecRow.WebStiffenerHeightHeel + _ecRow.WebStiffenerRadiusHeel - pointOnHeel.X, 2) + System.Math.Pow(1.33 * _ecRow.WebStiffenerRadiusHeel + _ecRow.WebStiffenerHeightHeel - pointOnHeel.Y, 2)) - _ecRow.WebStiffenerRadiusHeel;
                            if (dw > d)
                            {
                                return tWebStiff * d;
                            }
                            else
                            {
                                return (d - dw) * tAftBracket + dw * tWebStiff;
                            }
                        }
                    }
                }
                else if (_ecRow.BracketTypeAft == EBracketType.RADIUSBRACKET)
                {
                    // As with the soft bracket, a bracket lower than the heel height counts the
                    // whole depth as web stiffener.
                    if (_ecRow.AftBracketHeight < _ecRow.WebStiffenerHeightHeel)
                    {
                        return tWebStiff * d;
                    }
                    else
                    {
                        // find intersection of straight line and radius

                        // find length of straight line
                        double aftBracketStraightPartLength = System.Math.Sqrt(System.Math.Pow(_ecRow.AftBracketHeightToe - _ecRow.BracketLengthAft, 2) + System.Math.Pow(_ecRow.AftBracketHeight - _ecRow.AftBracketHeightToe, 2));
                        // The straight edge is treated as a chord whose ends the midpoint formula
                        // below places at (BracketLengthAft, AftBracketHeightToe) and
                        // (AftBracketHeightToe, AftBracketHeight). Its length L is what the
                        // bracket radius has to span.
                        if (aftBracketStraightPartLength < 0)
                        {
                            return 0;
                        }

                        // R² − L²/4 is the squared distance from the chord's midpoint to the
                        // centre of a circle of radius BracketRadiusAft that passes through both
                        // chord ends. A negative value means the radius cannot span the chord, and
                        // the area is reported as 0. Example: R = 300 and L = 400 give 90000 −
                        // 40000 = 50000, so dh ≈ 223.6.
                        double aftBracketStraightPartHeightToCenterRadius = System.Math.Pow(_ecRow.BracketRadiusAft, 2) - 0.25 * System.Math.Pow(aftBracketStraightPartLength, 2);
                        if (aftBracketStraightPartHeightToCenterRadius < 0)
                        {
                            return 0;
                        }
                        else
                        {
                            double dh = System.Math.Sqrt(aftBracketStraightPartHeightToCenterRadius);
                            Vector2Dnet centerCoordAft = new Vector2Dnet();
                            // The centre is the chord midpoint moved dh along the chord's unit
                            // normal; the square-root divisor is L again. X is then shifted by
                            // SuppStiffHeight into the frame used for the heel point and the
                            // reference line.
                            centerCoordAft.X = 0.5 * _ecRow.BracketLengthAft + 0.5 * _ecRow.AftBracketHeightToe + dh / System.Math.Sqrt(System.Math.Pow(_ecRow.AftBracketHeight - _ecRow.AftBracketHeightToe, 2) + System.Math.Pow(_ecRow.BracketLengthAft - _ecRow.AftBracketHeightToe, 2)) * (_ecRow.AftBracketHeight - _ecRow.AftBracketHeightToe);
                            centerCoordAft.X = centerCoordAft.X + _ecRow.SuppStiffHeight;
                            centerCoordAft.Y = 0.5 * _ecRow.AftBracketHeightToe + 0.5 * _ecRow.AftBracketHeight - dh / System.Math.Sqrt(System.Math.Pow(_ecRow.AftBracketHeight - _ecRow.AftBracketHeightToe, 2) + System.Math.Pow(_ecRow.BracketLengthAft - _ecRow.AftBracketHeightToe, 2)) * (_ecRow.AftBracketHeightToe - _ecRow.BracketLengthAft);

                            // calculate point on heel
                            Vector2Dnet pointOnHeel = new Vector2Dnet();
                            // The heel point depends on heel type. For any other type it keeps the
                            // value new Vector2Dnet() gave it.
                            if (_ecRow.HeelType == EHeelType.SOFTHEEL)
                            {
                                // EHeelType 0 = "Soft heel"
                                pointOnHeel.X = 0;
                                pointOnHeel.Y = _ecRow.WebStiffenerHeightHeel;
                            }
                            else if (_ecRow.HeelType == EHeelType.HARDHEEL)
                            {
                                // EHeelType 1 = "Hard heel"
                                pointOnHeel.X = _ecRow.WebStiffenerHeightHeel + _ecRow.WebStiffenerRadiusHeel;
                                pointOnHeel.Y = 1.33 * _ecRow.WebStiffenerRadiusHeel + _ecRow.WebStiffenerHeightHeel;
                            }

                            // calculate x
                            Vector2Dnet CDv = centerCoordAft - pointOnHeel;
                            // The line from the heel point through the radius centre is evaluated
                            // at X = SuppStiffHeight to give the reference point.
                            Vector2Dnet ReferencePoint = new Vector2Dnet();
                            ReferencePoint.X = _ecRow.SuppStiffHeight;
                            // Example: heel point (0, 50), centre (500, 550) and SuppStiffHeight
                            // 300 give CDv = (500, 500) and Y = 50 + 300/500 × 500 = 350. Then ev
                            // = (300, 300) with length ≈ 424.3, and a heel radius of 50 gives dw ≈
                            // 374.3.
                            ReferencePoint.Y = pointOnHeel.Y + (_ecRow.SuppStiffHeight - pointOnHeel.X) / CDv.X * CDv.Y;

                            // find ev
                            Vector2Dnet ev = ReferencePoint - pointOnHeel;

                            // calculate the height above the heel
                            double dw = ev.Length - _ecRow.WebStiffenerRadiusHeel;
                            // As in the soft-bracket branch, a dw beyond d leaves the whole depth
                            // in the web stiffener. Otherwise dw is counted at web thickness and
                            // the rest at bracket thickness.
                            if (dw > d)
                            {
                                return tWebStiff * d;
                            }
                            else
                            {
                                double rest = d - dw;
                                return dw * tWebStiff + rest * tAftBracket;
                            }
                        }
                    }
                }
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.SUPPWEBSTIFFFWD || _ecRow.SupportStiffener == ESuppStiffener.TRIBRACKETFWD)
            {
                // With the stiffener or tripping bracket on the forward side, the aft side is
                // bracket only. It is counted over the full depth when an aft bracket exists; with
                // no aft bracket the method reaches the final 0.
                if (_ecRow.BracketTypeAft != EBracketType.NOBRACKET)
                {
                    return tAftBracket * d;
                }
            }

            // Reached for NOWEBSTIFF without an aft bracket, an unrecognised support code, an
            // unmatched bracket or heel type, or a forward-side stiffener with no aft bracket.
            return 0;
        }

        /// <summary>
        /// Mirror of GetAwAft for the forward side. DwFwd, the forward bracket height, toe, length
        /// and BracketRadiusFwd replace their aft counterparts, and the aft-side support codes take
        /// the place the forward ones have there. The heel fields, SuppStiffHeight and the web
        /// stiffener thickness are shared by both sides.
        /// </summary>
        [RuleInterfaceVisible("AwFwd", "double", false, "Forward net cross section area")]
        public double GetAwFwd(double tFwdBracket, double tWebStiff)
        {
            double d = DwFwd;
            if (_ecRow.SupportStiffener == ESuppStiffener.NOWEBSTIFF && _ecRow.BracketTypeFwd != EBracketType.NOBRACKET)
            {
                // No web stiffener but a forward bracket: the full forward depth is counted at
                // bracket thickness.
                return tFwdBracket * d;
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.TRIBRACKETFWD)
            {
                // A tripping bracket forward counts the full depth at bracket thickness, whatever
                // the forward bracket type.
                return tFwdBracket * d;
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.SUPPWEBSTIFFFWD)
            {
                if (_ecRow.BracketTypeFwd == EBracketType.NOBRACKET)
                {
                    return tWebStiff * d;
                }
                else if (_ecRow.BracketTypeFwd == EBracketType.SOFTBRACKET)
                {
                    // Same soft and hard heel construction as the aft method, using the forward
                    // bracket height, toe and length. Other heel types fall through to 0.
                    if (_ecRow.HeelType == EHeelType.SOFTHEEL)
                    {
                        // find point on the soft heel
                        if (_ecRow.FwdBracketHeight < _ecRow.WebStiffenerHeightHeel)
                        {
                            return tWebStiff * d;
                        }
                        else
                        {
                            Vector2Dnet pointOnHeel = new Vector2Dnet();
                            pointOnHeel.X = _ecRow.SuppStiffHeight;
                            // Only the forward bracket fields change here. The heel height and
                            // SuppStiffHeight are the same values the aft method uses, so both
                            // sides share one heel.
                            pointOnHeel.Y = _ecRow.WebStiffenerHeightHeel + _ecRow.SuppStiffHeight / (_ecRow.FwdBracketHeight - _ecRow.FwdBracketHeightToe) * (_ecRow.BracketLengthFwd - _ecRow.FwdBracketHeightToe);
                            double dw = System.Math.Sqrt(System.Math.Pow(0 - pointOnHeel.X, 2) + System.Math.Pow(_ecRow.WebStiffenerHeightHeel - pointOnHeel.Y, 2)) - _ecRow.WebStiffenerRadiusHeel;
                            if (dw > d)
                            {
                                return tWebStiff * d;
                            }
                            else
                            {
                                return (d - dw) * tFwdBracket + dw * tWebStiff;
                            }
                        }
                    }
                    else if (_ecRow.HeelType == EHeelType.HARDHEEL)
                    {
                        // find point on the hard heel
                        if (_ecRow.FwdBracketHeight < _ecRow.WebStiffenerHeightHeel)
                        {
                            return tWebStiff * d;
                        }
                        else
                        {
                            Vector2Dnet pointOnHeel = new Vector2Dnet();
                            pointOnHeel.X = _ecRow.SuppStiffHeight;
                            pointOnHeel.Y = 1.33 * _ecRow.WebStiffenerRadiusHeel + _ecRow.WebStiffenerHeightHeel + (_ecRow.SuppStiffHeight - _ecRow.WebStiffenerRadiusHeel - _ecRow.WebStiffenerHeightHeel) / (_ecRow.FwdBracketHeight - _ecRow.FwdBracketHeightToe) * (_ecRow.BracketLengthFwd - _ecRow.FwdBracketHeightToe);
                            // Hard heel on the forward side uses the same corner point as the aft
                            // method; only the scaled rise to the point at X = SuppStiffHeight
                            // uses forward bracket fields.
                            double dw = System.Math.Sqrt(System.Math.Pow(_ecRow.WebStiffenerRadiusHeel + _ecRow.WebStiffenerHeightHeel - pointOnHeel.X, 2) + System.Math.Pow(1.33 * _ecRow.WebStiffenerRadiusHeel + _ecRow.WebStiffenerHeightHeel - pointOnHeel.Y, 2)) - _ecRow.WebStiffenerRadiusHeel;
                            if (dw > d)
                            {
                                return tWebStiff * d;
                            }
                            else
                            {
                                return (d - dw) * tFwdBracket + dw * tWebStiff;
                            }
                        }
                    }
                }
                else if (_ecRow.BracketTypeFwd == EBracketType.RADIUSBRACKET)
                {
                    // Radius bracket: the same chord length, centre offset and reference-line
                    // steps as the aft method, with BracketRadiusFwd and the forward bracket
                    // fields.
                    if (_ecRow.FwdBracketHeight < _ecRow.WebStiffenerHeightHeel)
                    {
                        return tWebStiff * d;
                    }
                    else
                    {
                        // find intersection of straight line and radius

                        // find length of straight line
                        double fwdBracketStraightPartLength = System.Math.Sqrt(System.Math.Pow(_ecRow.FwdBracketHeightToe - _ecRow.BracketLengthFwd, 2) + System.Math.Pow(_ecRow.FwdBracketHeight - _ecRow.FwdBracketHeightToe, 2));
                        if (fwdBracketStraightPartLength < 0)
                        {
                            return 0;
                        }

                        double fwdBracketStraightPartHeightToCenterRadius = System.Math.Pow(_ecRow.BracketRadiusFwd, 2) - 0.25 * System.Math.Pow(fwdBracketStraightPartLength, 2);
                        // A radius too small to reach both ends of the forward chord gives an area
                        // of 0, as on the aft side.
                        if (fwdBracketStraightPartHeightToCenterRadius < 0)
                        {
                            return 0;
                        }
                        else
                        {
                            double dh = System.Math.Sqrt(fwdBracketStraightPartHeightToCenterRadius);
                            Vector2Dnet centerCoordFwd = new Vector2Dnet();
                            centerCoordFwd.X = 0.5 * _ecRow.BracketLengthFwd + 0.5 * _ecRow.FwdBracketHeightToe + dh / System.Math.Sqrt(System.Math.Pow(_ecRow.FwdBracketHeight - _ecRow.FwdBracketHeightToe, 2) + System.Math.Pow(_ecRow.BracketLengthFwd - _ecRow.FwdBracketHeightToe, 2)) * (_ecRow.FwdBracketHeight - _ecRow.FwdBracketHeightToe);
                            centerCoordFwd.X = centerCoordFwd.X + _ecRow.SuppStiffHeight;
                            centerCoordFwd.Y = 0.5 * _ecRow.FwdBracketHeightToe + 0.5 * _ecRow.FwdBracketHeight - dh / System.Math.Sqrt(System.Math.Pow(_ecRow.FwdBracketHeight - _ecRow.FwdBracketHeightToe, 2) + System.Math.Pow(_ecRow.BracketLengthFwd - _ecRow.FwdBracketHeightToe, 2)) * (_ecRow.FwdBracketHeightToe - _ecRow.BracketLengthFwd);
                            // calculate point on heel
                            Vector2Dnet pointOnHeel = new Vector2Dnet();
                            if (_ecRow.HeelType == EHeelType.SOFTHEEL)
                            {
                                // EHeelType 0 = "Soft heel"
                                pointOnHeel.X = 0;
                                pointOnHeel.Y = _ecRow.WebStiffenerHeightHeel;
                            }
                            else if (_ecRow.HeelType == EHeelType.HARDHEEL)
                            {
                                // EHeelType 1 = "Hard heel"
                                pointOnHeel.X = _ecRow.WebStiffenerHeightHeel + _ecRow.WebStiffenerRadiusHeel;
                                pointOnHeel.Y = 1.33 * _ecRow.WebStiffenerRadiusHeel + _ecRow.WebStiffenerHeightHeel;
                            }

                            // calculate x
                            Vector2Dnet CDv = centerCoordFwd - pointOnHeel;
                            Vector2Dnet ReferencePoint = new Vector2Dnet();
                            ReferencePoint.X = _ecRow.SuppStiffHeight;
                            ReferencePoint.Y = pointOnHeel.Y + (_ecRow.SuppStiffHeight - pointOnHeel.X) / CDv.X * CDv.Y;

                            // find ev
                            Vector2Dnet ev = ReferencePoint - pointOnHeel;

                            // calculate the height above the heel
                            double dw = ev.Length - _ecRow.WebStiffenerRadiusHeel;
                            // Example: d = 500, dw = 374.3, tWebStiff = 10 and tFwdBracket = 12
                            // give 3743 + 125.7 × 12 ≈ 3743 + 1508.4 = 5251.4.
                            if (dw > d)
                            {
                                return tWebStiff * d;
                            }
                            else
                            {
                                double rest = d - dw;
                                return dw * tWebStiff + rest * tFwdBracket;
                            }
                        }
                    }
                }
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.SUPPWEBSTIFFAFT || _ecRow.SupportStiffener == ESuppStiffener.TRIBRACKETAFT)
            {
                // With the stiffener or tripping bracket on the aft side, the forward side is
                // bracket only, counted over the full forward depth when a forward bracket exists.
                if (_ecRow.BracketTypeFwd != EBracketType.NOBRACKET)
                {
                    return tFwdBracket * d;
                }
            }
            // Reached for NOWEBSTIFF without a forward bracket, unrecognised codes or types, or an
            // aft-side stiffener with no forward bracket.
            return 0;
        }

        /// <summary>
        /// Welding-section counterpart of GetAwAft, using DwcAft. The branch order is the same, but
        /// the web-stiffener-with-bracket case uses no heel geometry: BracketLengthAft is taken at
        /// bracket thickness and the rest of dwc at web thickness, for any bracket type other than
        /// NOBRACKET.
        /// </summary>
        [RuleInterfaceVisible("AwcAft", "double", false, "Aft net cross section area at welding")]
        public double GetAwcAft(double tAftBracket, double tWebStif)
        {
            double dwc = DwcAft;

            if (_ecRow.SupportStiffener == ESuppStiffener.NOWEBSTIFF && _ecRow.BracketTypeAft != EBracketType.NOBRACKET)
            {
                return dwc * tAftBracket;
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.TRIBRACKETAFT)
            {
                return dwc * tAftBracket;
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.SUPPWEBSTIFFAFT)
            {
                if (_ecRow.BracketTypeAft == EBracketType.NOBRACKET)
                {
                    return dwc * tWebStif;
                }
                else
                {
                    // Example: dwc = 200, BracketLengthAft = 150, tWebStif = 10 and tAftBracket =
                    // 12 give 50 × 10 + 150 × 12 = 500 + 1800 = 2300.
                    return (dwc - _ecRow.BracketLengthAft) * tWebStif + _ecRow.BracketLengthAft * tAftBracket;
                }
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.SUPPWEBSTIFFFWD || _ecRow.SupportStiffener == ESuppStiffener.TRIBRACKETFWD)
            {
                if (_ecRow.BracketTypeAft != EBracketType.NOBRACKET)
                {
                    // A forward-side stiffener or tripping bracket leaves the aft weld section as
                    // bracket only, if an aft bracket exists.
                    return tAftBracket * dwc;
                }
            }

            // NOWEBSTIFF without an aft bracket, or an unrecognised support code, gives 0.
            return 0;
        }

        /// <summary>
        /// Mirror of GetAwcAft for the forward side, using DwcFwd and BracketLengthFwd, with the
        /// aft-side support codes swapped in for the forward ones.
        /// </summary>
        [RuleInterfaceVisible("AwcFwd", "double", false, "Forward net cross section area at welding")]
        public double GetAwcFwd(double tFwdBracket, double tWebStiff)
        {
            double dwc = DwcFwd;

            if (_ecRow.SupportStiffener == ESuppStiffener.NOWEBSTIFF && _ecRow.BracketTypeFwd != EBracketType.NOBRACKET)
            {
                return dwc * tFwdBracket;
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.TRIBRACKETFWD)
            {
                return dwc * tFwdBracket;
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.SUPPWEBSTIFFFWD)
            {
                if (_ecRow.BracketTypeFwd == EBracketType.NOBRACKET)
                {
                    return dwc * tWebStiff;
                }
                else
                {
                    // Example: dwc = 300, BracketLengthFwd = 100, tWebStiff = 10 and tFwdBracket =
                    // 14 give 200 × 10 + 100 × 14 = 3400.
                    return (dwc - _ecRow.BracketLengthFwd) * tWebStiff + _ecRow.BracketLengthFwd * tFwdBracket;
                }
            }
            else if (_ecRow.SupportStiffener == ESuppStiffener.SUPPWEBSTIFFAFT || _ecRow.SupportStiffener == ESuppStiffener.TRIBRACKETAFT)
            {
                if (_ecRow.BracketTypeFwd != EBracketType.NOBRACKET)
                {
                    return tFwdBracket * dwc;
                }
            }

            // NOWEBSTIFF without a forward bracket, or an unrecognised support code, gives 0.
            return 0;
        }

        [RuleInterfaceVisible("ECType", "int", false, "end connection type")]
        public int GetECType()
        {
            // Returns the stored type code as it is, with no null check and no caching.
            return _ecRow.mType;
        }

        [RuleInterfaceVisible("ECTypeShortString", "string", false, "end connection type short name")]
        public string ECTypeShortString()
        {
            // Codes up to 32 are returned as plain numbers; larger codes have 32 subtracted and an
            // F appended. Example: 7 gives "7", 32 gives "32", 35 gives "3F".
            if (_ecRow.mType <= 32)
            {
                return _ecRow.mType.ToString();
            }
            else
            {
                return (_ecRow.mType - 32).ToString() + "F";
            }
        }

        [RuleInterfaceVisible("Material_Unified", "int", false, "Common material Id (Use min yield if several are defined)")]
        public int Material_Unified
        {
            get
            {
                if (!_unifiedMaterial.HasValue)
                {
                    // The choice among several materials is left to the row's
                    // GetUnifiedMaterialId; this getter only caches its answer.
                    _unifiedMaterial = _ecRow.GetUnifiedMaterialId();
                }
                return _unifiedMaterial.Value; 
            }
        }

        [RuleInterfaceVisible("Material_WebStiffTrippingBrkt", "int", false, "Web stiffener/Tripping bracket material id")]
        public int Material_WebStiffTrippingBrkt
        {
            get
            {
                if (!_webStiffTrippingBrktMaterial.HasValue)
                {
                    // Cached on first read from the row helper. Yield_WebStiffTrippingBrkt goes
                    // through this getter, so it shares the cached id.
                    _webStiffTrippingBrktMaterial = _ecRow.GetWebStiffTrippingBrktMaterialId();
                }
                return _webStiffTrippingBrktMaterial.Value;
            }
        }

        [RuleInterfaceVisible("Material_WebStiffBracket", "int", false, "Web stiffener bracket material id")]
        public int Material_WebStiffBracket
        {
            get
            {
                if (!_webStiffBracketMaterial.HasValue)
                {
                    // Cached on first read. Yield_WebStiffBracket resolves its id through this
                    // getter.
                    _webStiffBracketMaterial = _ecRow.GetWebStiffBracketMaterialId();
                }
                return _webStiffBracketMaterial.Value;
            }
        }

        [RuleInterfaceVisible("Material_BackingBracket", "int", false, "Backing bracket material id")]
        public int Material_BackingBracket
        {
            get
            {
                if (!_backingBracketMaterial.HasValue)
                {
                    // Cached on first read. Yield_BackingBracket resolves its id through this
                    // getter.
                    _backingBracketMaterial = _ecRow.GetBackingBracketMaterialId();
                }
                return _backingBracketMaterial.Value;
            }
        }

        [RuleInterfaceVisible("Yield_Unified", "double", false, "Common yield (Minimum yield if several are defined)")]
        public double Yield_Unified
        {
            get
            {
                if (!_unifiedYield.HasValue)
                {
                    try
                    {
                        // An id of 0 returns 0 without filling the cache, so the id is checked
                        // again on every later call.
                        if (Material_Unified == 0)
                        {
                            return 0;
                        }
                        // FindBymId looks the id up by primary key. For an id missing from the
                        // table it returns null, the IsmYieldNull call then throws, and the catch
                        // caches 0.0. Any other exception inside the try is also turned into a
                        // cached 0.0.
                        CMaterialsRow material = _ship.CsisShip.ShipData.DataSet.CMaterials.FindBymId(Material_Unified);
                        _unifiedYield = material.IsmYieldNull() ? 0.0 : material.mYield;
                    }
                    catch
                    {
                        _unifiedYield = 0.0;
                        //Material is not defined.
                    }
                }
                return _unifiedYield.Value;
            }
        }

        [RuleInterfaceVisible("Yield_WebStiffTrippingBrkt", "double", false, "Web stiffener or tripping bracket yield")]
        public double Yield_WebStiffTrippingBrkt
        {
            get
            {
                if (!_webStiffTrippingBrktYield.HasValue)
                {
                    try
                    {
                        // Same pattern as Yield_Unified: id 0 returns 0 uncached, and a failed
                        // lookup caches 0.0.
                        if (Material_WebStiffTrippingBrkt == 0)
                        {
                            return 0;
                        }
                        CMaterialsRow material = _ship.CsisShip.ShipData.DataSet.CMaterials.FindBymId(Material_WebStiffTrippingBrkt);
                        _webStiffTrippingBrktYield = material.IsmYieldNull() ? 0.0 : material.mYield;
                    }
                    catch
                    {
                        _webStiffTrippingBrktYield = 0.0;
                        //Material is not defined.
                    }
                }
                return _webStiffTrippingBrktYield.Value;
            }
        }

        [RuleInterfaceVisible("Yield_WebStiffBracket", "double", false, "Web stiffener bracket yield")]
        public double Yield_WebStiffBracket
        {
            get
            {
                if (!_webStiffBracketYield.HasValue)
                {
                    try
                    {
                        if (Material_WebStiffBracket == 0)
                        {
                            return 0;
                        }
                        // Same primary-key lookup and catch-all as Yield_Unified, for the web
                        // stiffener bracket material.
                        CMaterialsRow material = _ship.CsisShip.ShipData.DataSet.CMaterials.FindBymId(Material_WebStiffBracket);
                        _webStiffBracketYield = material.IsmYieldNull() ? 0.0 : material.mYield;
                    }
                    catch
                    {
                        _webStiffBracketYield = 0.0;
                        //Material is not defined.
                    }
                }
                return _webStiffBracketYield.Value;
            }
        }

        [RuleInterfaceVisible("Yield_BackingBracket", "double", false, "Backing bracket yield")]
        public double Yield_BackingBracket
        {
            get
            {
                if (!_backingBracketYield.HasValue)
                {
                    try
                    {
                        if (Material_BackingBracket == 0)
                        {
                            return 0;
                        }
                        // Same primary-key lookup and catch-all as Yield_Unified, for the backing
                        // bracket material.
                        CMaterialsRow material = _ship.CsisShip.ShipData.DataSet.CMaterials.FindBymId(Material_BackingBracket);
                        _backingBracketYield = material.IsmYieldNull() ? 0.0 : material.mYield;
                    }
                    catch
                    {
                        _backingBracketYield = 0.0;
                        //Material is not defined.
                    }
                }
                return _backingBracketYield.Value;
            }
        }

        [RuleInterfaceVisible("Thickness_WebStiffTrippingBrkt", "int", false, "Web stiffener/tripping bracket thickness")]
        public double Thickness_WebStiffTrippingBrkt
        {
            get
            {
                if (!_webStiffTrippingBrktThickness.HasValue)
                {
                    // The value comes from the row helper and is cached on first read, so later
                    // row edits are not reflected.
                    _webStiffTrippingBrktThickness = _ecRow.GetWebStiffTrippingBrktThickness();
                }
                return _webStiffTrippingBrktThickness.Value; 
            }
        }

        [RuleInterfaceVisible("Thickness_WebStiffBracket", "int", false, "Web stiffener bracket thickness")]
        public double Thickness_WebStiffBracket
        {
            get
            {
                if (!_webStiffBracketThickness.HasValue)
                {
                    // Cached from the row helper on first read, like the other thickness
                    // properties.
                    _webStiffBracketThickness = _ecRow.GetWebStiffBracketThickness();
                }
                return _webStiffBracketThickness.Value;
            }
        }

        [RuleInterfaceVisible("Thickness_BackingBracket", "int", false, "Backing bracket thickness")]
        public double Thickness_BackingBracket
        {
            get
            {
                if (!_backingBracketThickness.HasValue)
                {
                    // Cached from the row helper on first read, like the other thickness
                    // properties.
                    _backingBracketThickness = _ecRow.GetBackingBracketThickness();
                }
                return _backingBracketThickness.Value;
            }
        }

        [RuleInterfaceVisible("HasSoftHeel", "bool", false, "The heel type of the end connection is softheel")]
        public bool HasSoftHeel
        {
            get
            {
                // Not cached. A null heel type gives false; otherwise the result is true only when
                // the stored raw code equals 1. The raw mHeelType column is read here, not the
                // HeelType enum property the area methods use.
                if (_ecRow.IsmHeelTypeNull())
                {
                    return false;
                }
                return _ecRow.mHeelType == 1;
            }
        }
    }
}
