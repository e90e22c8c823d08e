/*
 * Wraps one slot row of the ship data set and exposes its columns as read-only properties for the
 * rules interface. Each property reads the row on first access and caches the value in a nullable
 * backing field. A missing column becomes an empty string, 0, 0.0 or false, never null. The two
 * yield properties go beyond the row into the ship's materials table, matching on the slot's
 * material ids. TypeOfSlot combines the profile type with the four connection and collar-plate
 * flags into a numeric slot type. SlotShortString turns that type into a short code, and
 * Use_WidthCollarPlateMinusFlange uses it to choose between the two collar-plate widths.
 */
using System;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Values are cached after their first read, so later edits to the underlying row are not seen
    /// by an existing Slot; Slots.Init builds fresh instances to pick them up.
    /// </summary>
    public class Slot
    {
        /// <summary>
        /// _ship is used only to reach the ship-wide materials table in the yield lookups; every
        /// other property reads the single row held in _slRow.
        /// </summary>
        private Ship _ship;
        private CSlotsRow _slRow;

        public Slot(Ship ship, CSlotsRow slRow)
        {
            _ship = ship;
            _slRow = slRow;
        }

        private string _name;
        [RuleInterfaceVisible("Name", "string", false, "Slot Name")]
        public string Name
        {
            get
            {
                // Unlike the nullable caches below, an empty or whitespace name counts as not yet
                // cached, so a row with a missing or blank item is read again on every call.
                if (string.IsNullOrWhiteSpace(_name))
                {
                    if (_slRow.IsmItemNull())
                        _name = string.Empty;
                    else
                        _name = _slRow.mItem;
                }

                return _name;
            }
        }

        private int? _id;
        [RuleInterfaceVisible("Id", "int", false, "Slot Id")]
        public int Id
        {
            get
            {
                if (!_id.HasValue)
                    _id = _slRow.mIdNo;

                return (int)_id;
            }
        }

        private string _profileType;
        [RuleInterfaceVisible("ProfileType", "string", false, "Slot profile type")]
        public string ProfileType
        {
            get
            {
                // Same re-read rule as Name: an empty profile type is fetched from the row again
                // on each call. TypeOfSlot compares this value against "L" and "HP", so an empty
                // value falls into its non-L branch.
                if (string.IsNullOrWhiteSpace(_profileType))
                {
                    if (_slRow.IsmProfileTypeNull())
                        _profileType = string.Empty;
                    else
                        _profileType = _slRow.mProfileType;
                }

                return _profileType;
            }
        }

        private double? _rTop;
        [RuleInterfaceVisible("RTop", "int", false, "Slot radius top")]
        public double RTop
        {
            get
            {
                // A missing radius yields 0.0, and that value is cached like a real one, so
                // callers cannot tell a null column from a stored zero.
                if (!_rTop.HasValue)
                    _rTop = _slRow.IsmRTopNull() ? 0.0 : _slRow.mRTop;

                return (double)_rTop;
            }
        }

        private double? _rBot;
        [RuleInterfaceVisible("RBot", "int", false, "Slot radius bottom")]
        public double RBot
        {
            get
            {
                if (!_rBot.HasValue)
                    _rBot = _slRow.IsmRBotNull() ? 0.0 : _slRow.mRBot;

                return (double)_rBot;
            }
        }

        private bool? _pos1Conn;
        [RuleInterfaceVisible("Pos1Conn", "bool", false, "Connected at Pos1")]
        public bool Pos1Conn
        {
            get
            {
                // A missing flag counts as false; the && short-circuits, so mPos1Conn is only read
                // when the column holds a value.
                if (!_pos1Conn.HasValue)
                    _pos1Conn = !_slRow.IsmPos1ConnNull() && _slRow.mPos1Conn;

                return (bool)_pos1Conn;
            }
        }

        private bool? _pos2Conn;
        [RuleInterfaceVisible("Pos2Conn", "bool", false, "connected at Pos2")]
        public bool Pos2Conn
        {
            get
            {
                if (!_pos2Conn.HasValue)
                    _pos2Conn = !_slRow.IsmPos2ConnNull() && _slRow.mPos2Conn;

                return (bool)_pos2Conn;
            }
        }

        private bool? _pos1CollarPlate;
        [RuleInterfaceVisible("Pos1CollarPlate", "bool", false, "Collar Plate at Pos1")]
        public bool Pos1CollarPlate
        {
            get
            {
                if (!_pos1CollarPlate.HasValue)
                    _pos1CollarPlate = !_slRow.IsmPos1CollarPlateNull() && _slRow.mPos1CollarPlate;

                return (bool)_pos1CollarPlate;
            }
        }

        private bool? _pos2CollarPlate;
        [RuleInterfaceVisible("Pos2CollarPlate", "bool", false, "Collar Plate at Pos2")]
        public bool Pos2CollarPlate
        {
            get
            {
                if (!_pos2CollarPlate.HasValue)
                    _pos2CollarPlate = !_slRow.IsmPos2CollarPlateNull() && _slRow.mPos2CollarPlate;

                return (bool)_pos2CollarPlate;
            }
        }

        /// <summary>
        /// The Pos1 and Pos2 heights, offsets and thicknesses below all follow the same rule: a
        /// null column becomes 0.0 and is cached.
        /// </summary>
        private double? _pos1HTop;
        [RuleInterfaceVisible("Pos1HTop", "double", false, "Pos1 top height")]
        public double Pos1HTop
        {
            get
            {
                if (!_pos1HTop.HasValue)
                    _pos1HTop = _slRow.IsmPos1HTopNull() ? 0.0 : _slRow.mPos1HTop;

                return (double)_pos1HTop;
            }
        }

        private double? _pos1HBot;
        [RuleInterfaceVisible("Pos1HBot", "double", false, "Pos1 bottom height")]
        public double Pos1HBot
        {
            get
            {
                if (!_pos1HBot.HasValue)
                    _pos1HBot = _slRow.IsmPos1HBotNull() ? 0.0 : _slRow.mPos1HBot;

                return (double)_pos1HBot;
            }
        }

        private double? _pos2HTop;
        [RuleInterfaceVisible("Pos2HTop", "double", false, "Pos2 top height")]
        public double Pos2HTop
        {
            get
            {
                if (!_pos2HTop.HasValue)
                    _pos2HTop = _slRow.IsmPos2HTopNull() ? 0.0 : _slRow.mPos2HTop;

                return (double)_pos2HTop;
            }
        }

        private double? _pos2HBot;
        [RuleInterfaceVisible("Pos2HBot", "double", false, "Pos2 bottom height")]
        public double Pos2HBot
        {
            get
            {
                if (!_pos2HBot.HasValue)
                    _pos2HBot = _slRow.IsmPos2HBotNull() ? 0.0 : _slRow.mPos2HBot;

                return (double)_pos2HBot;
            }
        }

        private int? _mat1;
        [RuleInterfaceVisible("Mat1", "int", false, "Material1")]
        public int Mat1
        {
            get
            {
                // A missing material gives id 0, and the Yield1 lookup then tries to match 0
                // against the material ids.
                if (!_mat1.HasValue)
                    _mat1 = _slRow.IsmMat1Null() ? 0 : _slRow.mMat1;

                return (int)_mat1;
            }
        }

        private int? _mat2;
        [RuleInterfaceVisible("Mat2", "int", false, "Material2")]
        public int Mat2
        {
            get
            {
                if (!_mat2.HasValue)
                    _mat2 = _slRow.IsmMat2Null() ? 0 : _slRow.mMat2;

                return (int)_mat2;
            }
        }

        private double? _yield1;
        [RuleInterfaceVisible("Yield1", "double", false, "Yield1")]
        public double Yield1
        {
            get
            {
                // Fills the same _mat1 cache as Mat1, so whichever of the two is read first fixes
                // the material id the other sees.
                if (!_mat1.HasValue)
                    _mat1 = _slRow.IsmMat1Null() ? 0 : _slRow.mMat1;

                if (!_yield1.HasValue)
                {
                    // Scans every row returned by Select on the ship's materials table without
                    // breaking early, so if several live rows share the id, the yield of the last
                    // one wins.
                    foreach (CMaterialsRow m in _ship.CsisShip.ShipData.DataSet.CMaterials.Select())
                    {
                        // Detached and deleted material rows are skipped so their values are not
                        // read.
                        if (m.RowState == System.Data.DataRowState.Detached || m.RowState == System.Data.DataRowState.Deleted)
                            continue;

                        if (m.mId == _mat1)
                            _yield1 = m.IsmYieldNull() ? 0.0 : m.mYield;
                    }
                }

                // When no material matched, _yield1 stays null and 0.0 is returned; the table scan
                // then repeats on the next call instead of caching the miss.
                if (_yield1.HasValue)
                    return (double)_yield1;

                return 0.0;
            }
        }

        private double? _yield2;
        [RuleInterfaceVisible("Yield2", "double", false, "Yield2")]
        public double Yield2
        {
            get
            {
                // Mirrors Yield1, using Mat2 and the _mat2 cache shared with the Mat2 property.
                if (!_mat2.HasValue)
                    _mat2 = _slRow.IsmMat2Null() ? 0 : _slRow.mMat2;

                if (!_yield2.HasValue)
                {
                    foreach (CMaterialsRow m in _ship.CsisShip.ShipData.DataSet.CMaterials.Select())
                    {
                        if (m.RowState == System.Data.DataRowState.Detached || m.RowState == System.Data.DataRowState.Deleted)
                            continue;

                        if (m.mId == _mat2)
                            _yield2 = m.IsmYieldNull() ? 0.0 : m.mYield;
                    }
                }

                if (_yield2.HasValue)
                    return (double)_yield2;

                return 0.0;
            }
        }

        /// <summary>
        /// A missing flange flag counts as false.
        /// </summary>
        private bool? _flange;
        [RuleInterfaceVisible("Flange", "bool", false, "Flange")]
        public bool Flange
        {
            get
            {
                if (!_flange.HasValue)
                    _flange = !_slRow.IsmFlangeNull() && _slRow.mFlange;

                return (bool)_flange;
            }
        }

        private double? _pos1Offset;
        [RuleInterfaceVisible("Pos1Offset", "double", false, "Pos1 Offset")]
        public double Pos1Offset
        {
            get
            {
                if (!_pos1Offset.HasValue)
                    _pos1Offset = _slRow.IsmPos1OffsetNull() ? 0.0 : _slRow.mPos1Offset;

                return (double)_pos1Offset;
            }
        }

        private double? _pos2Offset;
        [RuleInterfaceVisible("Pos2Offset", "double", false, "Pos2 Offset")]
        public double Pos2Offset
        {
            get
            {
                if (!_pos2Offset.HasValue)
                    _pos2Offset = _slRow.IsmPos2OffsetNull() ? 0.0 : _slRow.mPos2Offset;

                return (double)_pos2Offset;
            }
        }

        private double? _pos1Thickness;
        [RuleInterfaceVisible("Pos1Thickness", "double", false, "Pos1 Thickness")]
        public double Pos1Thickness
        {
            get
            {
                if (!_pos1Thickness.HasValue)
                    _pos1Thickness = _slRow.IsmPos1ThicknessNull() ? 0.0 : _slRow.mPos1Thickness;

                return (double)_pos1Thickness;
            }
        }

        private double? _pos2Thickness;
        [RuleInterfaceVisible("Pos2Thickness", "double", false, "Pos2 Thickness")]
        public double Pos2Thickness
        {
            get
            {
                if (!_pos2Thickness.HasValue)
                    _pos2Thickness = _slRow.IsmPos2ThicknessNull() ? 0.0 : _slRow.mPos2Thickness;

                return (double)_pos2Thickness;
            }
        }

        private double? _flangeThickness;
        [RuleInterfaceVisible("FlangeThickness", "double", false, "Flange Thickness")]
        public double FlangeThickness
        {
            get
            {
                if (!_flangeThickness.HasValue)
                    _flangeThickness = _slRow.IsmFlangeThicknessNull() ? 0.0 : _slRow.mFlangeThickness;

                return (double)_flangeThickness;
            }
        }

        private int? _matFlange;
        [RuleInterfaceVisible("MatFlange", "double", false, "Flange material")]
        public int MatFlange
        {
            get
            {
                if (!_matFlange.HasValue)
                    _matFlange = _slRow.IsmMatFlangeNull() ? 0 : _slRow.mMatFlange;

                return (int)_matFlange;
            }
        }


        /// <summary>
        /// Member order matters: the integer from TypeOfSlot (0 to 9) is cast straight to this
        /// enum, so Unknown must stay at 0 and each IDn at n.
        /// </summary>
        private enum SlotTypes
        {
            Unknown,
            ID1,
            ID2,
            ID3,
            ID4,
            ID5,
            ID6,
            ID7,
            ID8,
            ID9
        }

        /// <summary>
        /// For profile types L and HP the recognised flag combinations map to 1, 6, 7, 8 or 9; for
        /// any other profile type, including an empty one, the same combinations map to 1 to 5. Any
        /// combination not listed, such as all four flags false, returns 0.
        /// </summary>
        public int TypeOfSlot()
        {
            int returnType = 0;

            // The combinations are mutually exclusive, so at most one assignment in this branch
            // takes effect even though the ifs are not chained. Example: HP with only Pos1Conn
            // true gives 6, while the same flags on any other profile give 2.
            if (ProfileType == "L" || ProfileType == "HP")
            {
                // All four flags true gives 1 for every profile type; only the remaining cases
                // differ between the two branches.
                if (Pos1Conn == true && Pos2Conn == true && Pos1CollarPlate == true && Pos2CollarPlate == true)
                    returnType = 1;
                if (Pos1Conn == true && Pos2Conn == false && Pos1CollarPlate == false && Pos2CollarPlate == false)
                    returnType = 6;
                // A collar plate on the side opposite the single connection: Pos1 connected with a
                // Pos2 collar plate gives 7, mirrored below by Pos2 connected with a Pos1 collar
                // plate. Pos1 and Pos2 are treated symmetrically in the one-connection cases.
                if (Pos1Conn == true && Pos2Conn == false && Pos1CollarPlate == false && Pos2CollarPlate == true)
                    returnType = 7;
                if (Pos1Conn == false && Pos2Conn == false && Pos1CollarPlate == true && Pos2CollarPlate == true)
                    returnType = 8;
                if (Pos1Conn == true && Pos2Conn == true && Pos1CollarPlate == false && Pos2CollarPlate == false)
                    returnType = 9;
                if (Pos1Conn == false && Pos2Conn == true && Pos1CollarPlate == false && Pos2CollarPlate == false)
                    returnType = 6;
                if (Pos1Conn == false && Pos2Conn == true && Pos1CollarPlate == true && Pos2CollarPlate == false)
                    returnType = 7;
            }
            else
            {
                if (Pos1Conn == true && Pos2Conn == true && Pos1CollarPlate == true && Pos2CollarPlate == true)
                    returnType = 1;
                else if (Pos1Conn == true && Pos2Conn == false && Pos1CollarPlate == false && Pos2CollarPlate == false)
                    returnType = 2;
                else if (Pos1Conn == true && Pos2Conn == false && Pos1CollarPlate == false && Pos2CollarPlate == true)
                    returnType = 3;
                else if (Pos1Conn == false && Pos2Conn == false && Pos1CollarPlate == true && Pos2CollarPlate == true)
                    returnType = 4;
                else if (Pos1Conn == true && Pos2Conn == true && Pos1CollarPlate == false && Pos2CollarPlate == false)
                    returnType = 5;
                else if (Pos1Conn == false && Pos2Conn == true && Pos1CollarPlate == false && Pos2CollarPlate == false)
                    returnType = 2;
                else if (Pos1Conn == false && Pos2Conn == true && Pos1CollarPlate == true && Pos2CollarPlate == false)
                    returnType = 3;
            }
            return returnType;
        }

        public string SlotShortString()
        {
            // (Ident# 1) = whole taper(normal WT - collar plates at both connections)
            // (Ident# 2) = demi / half - collar plate at one connection only(no collar plates)
            // (Ident# 3) = double angle(collar plates at both sides at one connection essentially forming a T)
            // (Ident# 4) = L(collar plates at both sides at both connections essentially forming an L)
            // (Ident# 5) = slot opening(no collar plates)
            // Plus
            // 6: Like 2, but on L - type lugs
            // 7: Like 3, but on L - type lugs
            // 8: Like 4, but on L - type lugs
            // 9: Like 5, but on L - type lugs

            var slotType = (SlotTypes)TypeOfSlot();

            // The default branch is reached only for 0 and produces the text "Unknown", since
            // TypeOfSlot returns nothing above 9.
            switch (slotType)
            {
                case SlotTypes.ID1:
                    return "WT";
                case SlotTypes.ID2:
                    return "D";                
                case SlotTypes.ID3:
                    return "DL";                
                case SlotTypes.ID4:
                    return "LL";                
                case SlotTypes.ID5:
                    return "S";                
                case SlotTypes.ID6:
                    return "Da";                
                case SlotTypes.ID7:
                    return "DLa";                
                case SlotTypes.ID8:
                    return "LLa";
                case SlotTypes.ID9:
                    return "Sa";
                default:
                    return slotType.ToString();
            }
        }

        private double? _widthCollarPlate;
        [RuleInterfaceVisible("WidthCollarPlate", "double", false, "Width of Lug for asym slot")]
        public double WidthCollarPlate
        {
            get
            {
                // A missing width reads as 0.0, which Use_WidthCollarPlateMinusFlange treats the
                // same as an explicit zero.
                if (!_widthCollarPlate.HasValue)
                    _widthCollarPlate = _slRow.IsmWidthCollarPlateNull() ? 0.0 : _slRow.mWidthCollarPlate;

                return (double)_widthCollarPlate;
            }
        }

        private double? _widthCollarPlateMinusFlange;
        [RuleInterfaceVisible("WidthCollarPlateMinusWeb", "double", false, "Distance from flange end to slot opening for new type 7 and 8 only. Used instead of WidthCollarPlate")]
        public double WidthCollarPlateMinusFlange
        {
            get
            {
                if (!_widthCollarPlateMinusFlange.HasValue)
                    _widthCollarPlateMinusFlange = _slRow.IsmWidthCollarPlateMinusFlangeNull() ? 0.0 : _slRow.mWidthCollarPlateMinusFlange;

                return (double)_widthCollarPlateMinusFlange;
            }
        }

        public bool? _use_WidthCollarPlateMinusFlange;
        /// <summary>
        /// True only when the slot type is 7 or 8 and WidthCollarPlate is effectively zero
        /// (magnitude below 0.0001), which marks WidthCollarPlateMinusFlange as the width to use.
        /// Example: type 8 with width 0.0 gives true, type 8 with width 35 gives false, and type 3
        /// always gives false.
        /// </summary>
        public bool Use_WidthCollarPlateMinusFlange
        {
            get
            {
                // Computed once and cached. TypeOfSlot and WidthCollarPlate read cached values
                // themselves, so the result stays consistent for the life of this Slot.
                if (!_use_WidthCollarPlateMinusFlange.HasValue)
                {
                    int sT = TypeOfSlot();

                    if ((sT == 7 || sT == 8))
                        _use_WidthCollarPlateMinusFlange = Math.Abs(WidthCollarPlate) < 0.0001;
                    else
                        _use_WidthCollarPlateMinusFlange = false;
                }

                return (bool)_use_WidthCollarPlateMinusFlange;
            }
        }

    }


}
