/*
 * Holds cross-section data objects for stiffener profiles, torsional calculation input, transverse
 * bulkheads and transverse frames. MStiffenerProperties keeps its profile type code and dimensions
 * behind setters that first pass the new value to __ScriptProperty, then store it, then call
 * __EndScriptProperty. __ScriptProperty appends an assignment line to the inherited ScriptLines
 * log. The stiffener's group, form, manufacture kind and type name are computed on each read from
 * StType through the profile library, and its dimension text combines StType with the stored
 * sizes. MTorsionalCalc and MTransverseBulkhead keep fixed-size arrays reached through index
 * accessors, while MTransverseFrameHULS holds only plain fields.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CrossSection;

[System.Runtime.InteropServices.Guid("DCC933FA-7256-4845-B5B5-FA28A1114F20")]
[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
[GALDALOR.ShipRules.Common.RuleInterfaceVisible("StiffenerProperties", "object", false, "The Stiffener properties")]
public class MStiffenerProperties : MPilotObject
{
    private int _type;
    private double _angleWeb;
    private double _angleFlange;
    private double _h;
    private double _bf;
    private double _tw;
    private double _tf;
    private string _russianCode = "";

    /// <summary>
    /// These and the other public fields below are set directly, so assigning them adds no script
    /// line; only the property setters record their changes.
    /// </summary>
    public double twRed;
    public double tfRed;

    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("IdNo", "int", false, "Identification number")] public int IdNo;

    public MEnumEndConnectionTypes EndConnection;

    public MEnumEndBracket EndBracket;

    public int NoStruts;


    public double YCutout;

    public double BCutout;

    public double Breadth;

    public double dweb;

    /// <summary>
    /// Created with the object, so ExternalLink is not null unless something assigns null to it.
    /// </summary>
    public MExternalLink ExternalLink = new MExternalLink();

    /// <summary>
    /// Integer profile type code. StiffenerGroup, Form, StiffenerManufact, ProfileTypeName and
    /// DimensionsString all derive their results from it.
    /// </summary>
    public int StType
    {
        get { return _type; }
        set
        {
            // Records the assignment before the field changes; every setter in this class follows
            // the same record, store, end sequence.
            __ScriptProperty("StType", value);
            _type = value;
            __EndScriptProperty();
        }
    }


    public string RussianCode
    {
        get { return _russianCode; }
        set
        {
            __ScriptProperty("RussianCode", value);
            _russianCode = value;
            __EndScriptProperty();
        }
    }

    public double h
    {
        get { return _h; }
        set
        {
            __ScriptProperty("h", value);
            _h = value;
            __EndScriptProperty();
        }
    }


    public double bf
    {
        get { return _bf; }
        set
        {
            __ScriptProperty("bf", value);
            _bf = value;
            __EndScriptProperty();
        }
    }


    public double tw
    {
        get { return _tw; }
        set
        {
            __ScriptProperty("tw", value);
            _tw = value;
            __EndScriptProperty();
        }
    }


    public double tf
    {
        get { return _tf; }
        set
        {
            __ScriptProperty("tf", value);
            _tf = value;
            __EndScriptProperty();
        }
    }


    public double AngleWeb
    {
        get { return _angleWeb; }
        set
        {
            __ScriptProperty("AngleWeb", value);
            _angleWeb = value;
            __EndScriptProperty();
        }
    }


    public double AngleFlange
    {
        get { return _angleFlange; }
        set
        {
            __ScriptProperty("AngleFlange", value);
            _angleFlange = value;
            __EndScriptProperty();
        }
    }


    /// <summary>
    /// Maps a group to a one-letter code: Flatbar "F", Bulb "B", Angle "L", Tbar "T"; Undefined or
    /// any other value gives a single space.
    /// </summary>
    public static string StiffenerGroupToChar(MEnumStiffenerGroup StiffenerGroup)
    {
        switch (StiffenerGroup)
        {
            case MEnumStiffenerGroup.Flatbar:
                return "F";
            case MEnumStiffenerGroup.Bulb:
                return "B";
            case MEnumStiffenerGroup.Angle:
                return "L";
            case MEnumStiffenerGroup.Tbar:
                return "T";
            default:
                return " ";
        }
    }

    [System.Xml.Serialization.XmlIgnore] 
    public MEnumStiffenerGroup StiffenerGroup
    {
        get
        {
            // StType is resolved against all profile types, then reduced to its category; a
            // category outside the four checked below yields Undefined.
            var profileType = GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(StType, GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.AllProfiles);
            var category = GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetCategoryFromType(profileType);

            if (category == ProfileLibrary.ObjectModel.ProfileCategory.FlatBarsCategory)
                return MEnumStiffenerGroup.Flatbar;

            if (category == ProfileLibrary.ObjectModel.ProfileCategory.BulbsCategory)
                return MEnumStiffenerGroup.Bulb;

            if (category == ProfileLibrary.ObjectModel.ProfileCategory.LprofilesCategory)
                return MEnumStiffenerGroup.Angle;

            if (category == ProfileLibrary.ObjectModel.ProfileCategory.TprofilesCategory)
                return MEnumStiffenerGroup.Tbar;

            return MEnumStiffenerGroup.Undefined;
        }
    }

    /// <summary>
    /// Not serialized; computed on each read from the form code that the profile library gives for
    /// StType.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore] 
    [Obsolete]
    public char Form => GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetProfileFormCode(GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(StType, GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.AllProfiles));

    [System.Xml.Serialization.XmlIgnore]
    [Obsolete]
    public MEnumStiffenerManufact StiffenerManufact
    {
        get 
        {
            var manu = GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetProfileManifactureCode(
                GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(StType, GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.AllProfiles));
            // Only the codes 'R' and 'C' map to a manufacture kind; any other character returns
            // Undefined.
            switch (manu)
            {
                case 'R':
                    return MEnumStiffenerManufact.Rolled;
                case 'C':
                    return MEnumStiffenerManufact.Composite;
                default:
                    return MEnumStiffenerManufact.Undefined;
            }
        }
    }

    /// <summary>
    /// Builds the prefix by appending ".Properties" to the parent's prefix, so a Parent must be set
    /// before this is called.
    /// </summary>
    public override string GetScriptPrefix()
    {
        return Parent.GetScriptPrefix() + ".Properties";
    }

    /// <summary>
    /// Turns one property assignment into a script line such as Parent.ScriptId + ".Properties.h =
    /// 12.5;" and appends it to ScriptLines.
    /// </summary>
    public override void __ScriptProperty(string propertyP, object valueP)
    {
        // Nothing is logged while loading from XML or when scripting is switched off, so those
        // assignments leave no script line.
        if (IsReadingXML || SkipScripting)
            return;

        // Prevents nested logging while another property or script method is already being
        // recorded.
        if (IsInsideScriptProperty)
            return;
        if (IsInsideScriptMethod)
            return;

        if (ScriptLines == null)
            return;

        try
        {
            // Marks that a property is being recorded; setters call __EndScriptProperty right
            // after storing their value.
            IsInsideScriptProperty = true;

            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strBuilder.Append(Parent.ScriptId + ".Properties." + propertyP + " = ");

            if (valueP is string)
            {
                // Strings are wrapped in double quotes, so the value "HP" becomes "HP" in quotes
                // in the script line.
                strBuilder.Append("\"" + ((string)valueP) + "\"");
            }
            else if (valueP is double)
            {
                // Invariant culture keeps the decimal point as "." whatever the machine locale, so
                // 12.5 is written as 12.5 and not 12,5.
                strBuilder.Append(((double)valueP).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                // A null value fails on ToString here; the exception is caught below and no line
                // is added.
                strBuilder.Append(valueP.ToString());
            }
            strBuilder.Append(";");
            ScriptLines.Add(strBuilder.ToString());
        }
        catch (Exception)

        {
        }
    }

    public string ProfileTypeName
    {
        get
        {
            // This text is returned when no library description matches StType.
            var strProfileTypeName = "<No name found>";
            var profileTypeEnum =
                GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(StType, GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.AllProfiles);
            // Scans every description without stopping, so if several match, the last match
            // supplies the name.
            foreach (GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeDescription profileTypeDescription in GALDALOR.Nauticus.Hull.ProfileLibrary.Library.GetProfileTypeDescriptions())
            {
                if (profileTypeDescription.ProfileTypeNumber == profileTypeEnum)
                    strProfileTypeName = profileTypeDescription.LongDescription;
            }
            return strProfileTypeName;
        }
    }


    /// <summary>
    /// Formats dimensions with up to three decimals and no trailing zeros, for example 12.3456
    /// becomes 12.346 and 10.0 becomes 10.
    /// </summary>
    public string DimensionsString
    {
        get
        {
            var category = GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetCategoryFromType(
                GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(StType, GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.AllProfiles));

            // Flat bars and bulbs give only height and web thickness, for example h=300 and tw=12
            // give "300 x 12".
            if (category == ProfileLibrary.ObjectModel.ProfileCategory.FlatBarsCategory || category == ProfileLibrary.ObjectModel.ProfileCategory.BulbsCategory)
                return h.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " x " +
                       tw.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);

            // All other categories give four values, for example h=400, bf=100, tw=10, tf=15.5
            // give "400 x 100 x 10 x 15.5".
            return h.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " x " +
                   bf.ToString("0.###",System.Globalization.CultureInfo.InvariantCulture) + " x " +
                   tw.ToString("0.###",System.Globalization.CultureInfo.InvariantCulture) + " x " +
                   tf.ToString("0.###",System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

[System.Runtime.InteropServices.Guid("4B34D31C-52C0-468b-BF50-1EC39F8033A6")]
[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
public class MTorsionalCalc
{
    /// <summary>
    /// Fixed at 30 slots, all 0.0 until set.
    /// </summary>
    public double[] torsXcrossDecks = new double[30];

    public double torsAftEnd;

    public double torsFwdEnd;

    public int torsSupportFwdEnd;

    public double torsKwFwdEnd;

    public int torsNdeck;

    public int torsHatchArr;

    public int torsNcrossDecks;

    /// <summary>
    /// Four slots that stay null until GetDeckArrangementAtIndex fills them.
    /// </summary>
    public MDeckArrangement[] DeckArrangementList = new MDeckArrangement[4];

    /// <summary>
    /// Gets the X pos of cross deck at the requested index
    /// </summary>
    public double GetTorsXCrossDeckAtIndex(int deckIndex)
    {
        // Are we inside the array bounds?
        if (deckIndex < torsXcrossDecks.GetUpperBound(0))
            return torsXcrossDecks[deckIndex];

        // Default
        return 0.0;
    }

    /// <summary>
    /// Sets the X pos of cross deck at the requested index
    /// </summary>
    public void SetTorsXCrossDeckAtIndex(int deckIndex, double xPosOfCrossDeck)
    {
        // Are we inside the array bounds?
        if (deckIndex < torsXcrossDecks.GetUpperBound(0))
            torsXcrossDecks[deckIndex] = xPosOfCrossDeck;
    }

    /// <summary>
    /// An in-range index with an empty slot gets a new MDeckArrangement that is stored and
    /// returned, so later calls return the same instance. For example, index 2 on a fresh object
    /// creates and stores one. An index outside 0 to 3 returns a new object that is not stored, so
    /// changes made to it are not kept.
    /// </summary>
    public MDeckArrangement GetDeckArrangementAtIndex(int deckIndex)
    {
        if (DeckArrangementList.GetLowerBound(0) <= deckIndex && deckIndex <= DeckArrangementList.GetUpperBound(0))
        {
            if (DeckArrangementList[deckIndex] == null)
                DeckArrangementList[deckIndex] = new MDeckArrangement();
            return DeckArrangementList[deckIndex];
        }

        return new MDeckArrangement();
    }
}

[System.Runtime.InteropServices.Guid("4100022D-43E6-4609-9A94-AF36DA9EE074")]
[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
public class MTransverseBulkhead
{
    public double DistCL;
    public int DoubleSide;
    public int BhdType;
    public int Stiffening;
    public int Hold1and2;
    public int DwLess50K;
    public int FreeboardType;

    public int NewBuilding;
    public int HomCargo;
    public int IfLowerStool;
    public double ZBottBhd;
    public double HAftLstool;
    public double HFwdLstool;
    public double BTopLstool;
    public int TankInLstool;
    public int IfUpperStool;
    public double ZTopBhd;
    public double HAftUstool;
    public double HFwdUstool;
    public double BBottomUstool;
    public int TankInUstool;
    public double hVCorrug;
    public double S1VCorrug;
    public double S2VCorrug;
    public int ShedderArr;
    public int ShedSym;
    public double TShedder;
    public double TGusset;
    public double SigFShedder;
    public double SigFGusset;


    public double HGusset;
    public int NBoundaryPoints;
    public int SymBoundary;
    public double BHopperTank;
    public double HHopperTank;


    public double TFloor;
    public double SigfFloor;
    public double BAftLstool;
    public double BFwdLstool;
    public double BAftUstool;
    public double BFwdUstool;
    public double HShedder;
    public int WebBracket;
    public double SShedder;
    public double SGusset;
    public int StandardBoundary;
    public double YMinBhd;
    public double YMaxBhd;
    public double BreadthBhd;

    public double HoldDbotLen;

    public double YVPTopWing;
    public double HVPTopWing;
    public double HBLTopWing;
    public double BBottTopWing;

    /// <summary>
    /// Boundary point coordinates, 25 slots each; the Y and Z arrays are used in parallel by index.
    /// </summary>
    private double[] _yBoundary = new double[25];
    private double[] _zBoundary = new double[25];

    /// <summary>
    /// The setter replaces the whole array, so the range accepted by Set_yBoundary and
    /// Get_yBoundary then follows the new array's length.
    /// </summary>
    public double[] YBoundary
    {
        get
        {
            return _yBoundary;
        }
        set
        {
            _yBoundary = value;
        }
    }

    public double[] ZBoundary
    {
        get
        {
            return _zBoundary;
        }
        set
        {
            _zBoundary = value;
        }
    }

    /// <summary>
    /// Indexes the array directly; an index outside its length throws IndexOutOfRangeException, and
    /// so do the three accessors below.
    /// </summary>
    public void Set_yBoundary(int member, double value)
    {
        _yBoundary[member] = value;
    }
    public void Set_zBoundary(int member, double value)
    {
        _zBoundary[member] = value;
    }

    public double Get_yBoundary(int member)
    {
        return _yBoundary[member];
    }
    public double Get_zBoundary(int member)
    {
        return _zBoundary[member];
    }


}

[System.Runtime.InteropServices.Guid("FF84376C-FF96-4549-8DC1-0A608ADB0659")]
[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
public class MTransverseFrameHULS
{
    public MEnumTransverseFrameTypeHULS FrameType;
    public char StiffenerType;
    public double GirderHeight;
    public double GirderThickness;
    public double FlangeWidth;
    public double FlangeThickness;
    public double SigmaF;
}
