/*
 * Holds the upper pintle and upper bearing inputs and results of the rudder data model as
 * change-guarded properties. It turns them into a two-row material table for a report dictionary.
 * It also declares the row types used for the bending, blade-connection and rudder-horn lines. The
 * editable entry classes pair a serialized Section and Height with XmlIgnore result values. The
 * bending and blade-connection entries listen to their own PropertyChanged, so a Height change
 * reruns their line method and raises a refresh of all properties, while the graph entry classes
 * are plain field holders filled once by their constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
  public partial class RudderData : GenericDataBaseModel
  {
    /// <summary>
    /// Setter pattern shared by the backing-field properties of this class: the early return keeps
    /// SetValue from running when the value has not changed. For doubles, Equals treats NaN as
    /// equal to NaN, so assigning NaN twice is skipped as well, which a == comparison would not do.
    /// </summary>
    public double PintUpperPm
    {
      get => _pintUpperPm;
      set
      {
        if (value.Equals(_pintUpperPm)) return;
        SetValue(ref _pintUpperPm, value, () => PintUpperPm);
      }
    }


    /// <summary>
    /// The caption is derived only from the Is202107 flag, so XmlIgnore keeps it out of XML
    /// serialization. It shows the "Allowable" wording when the flag is true and the "Max." wording
    /// otherwise.
    /// </summary>
    [XmlIgnore]
    public string PintUpperPmCaption => Is202107 ? "Allowable surface pressure, bushing" : "Max. surface pressure, bushing";

    public double PintUpperP
    {
      get => _pintUpperP;
      set
      {
        if (value.Equals(_pintUpperP)) return;
        SetValue(ref _pintUpperP, value, () => PintUpperP);
      }
    }

    /// <summary>
    /// Forwards both ways to PintUpperDb.Expression with no equality guard. PintUpperDb must be
    /// non-null before this property is read or written, otherwise a NullReferenceException is
    /// thrown.
    /// </summary>
    public string PintUpperDbExpression { get => PintUpperDb.Expression; set => PintUpperDb.Expression = value; }

    public double PintUpperK
    {
      get => _pintUpperK;
      set
      {
        if (value.Equals(_pintUpperK)) return;
        SetValue(ref _pintUpperK, value, () => PintUpperK);
      }
    }

    public double PintUpperREH
    {
      get => _pintUpperREH;
      set
      {
        if (value.Equals(_pintUpperREH)) return;
        SetValue(ref _pintUpperREH, value, () => PintUpperREH);
      }
    }

    /// <summary>
    /// Strings are compared with ==, which compares content. An equal string held in a different
    /// instance is therefore skipped, and so is null replacing null.
    /// </summary>
    public string PintUpperOption
    {
      get => _pintUpperOption;
      set
      {
        if (value == _pintUpperOption) return;
        SetValue(ref _pintUpperOption, value, () => PintUpperOption);
      }
    }

    public int PintUppOptionTag
    {
      get => _pintUppOptionTag;
      set
      {
        if (value.Equals(_pintUppOptionTag)) return;
        SetValue(ref _pintUppOptionTag, value, () => PintUppOptionTag);
      }
    }

    public string PintUpperYield
    {
      get => _pintUpperYield;
      set
      {
        if (value == _pintUpperYield) return;
        SetValue(ref _pintUpperYield, value, () => PintUpperYield);
      }
    }

    /// <summary>
    /// The value read is worked out on each access by RudderRulesInterface.GetMaterialK from the
    /// current BearingUpperREH, so it follows the bearing yield stress.
    /// </summary>
    public double BearingUpperK
    {
      get => RudderRulesInterface.GetMaterialK(BearingUpperREH);
      set
      {
        if (value.Equals(_bearingUpperK)) return;
        SetValue(ref _bearingUpperK, value, () => BearingUpperK);
      }
    }

    /// <summary>
    /// BearingUpperK is read from this value, so changing it also changes the bearing k that
    /// CreateUpperBearingMaterialList writes into its table.
    /// </summary>
    public double BearingUpperREH
    {
      get => _bearingUpperREH;
      set
      {
        if (value.Equals(_bearingUpperREH)) return;
        SetValue(ref _bearingUpperREH, value, () => BearingUpperREH);
      }
    }

    public string BearingUpperOption
    {
      get => _bearingUpperOption;
      set
      {
        if (value == _bearingUpperOption) return;
        SetValue(ref _bearingUpperOption, value, () => BearingUpperOption);
      }
    }

    public int BeaUppOptionTag
    {
      get => _beaUppOptionTag;
      set
      {
        if (value.Equals(_beaUppOptionTag)) return;
        SetValue(ref _beaUppOptionTag, value, () => BeaUppOptionTag);
      }
    }

    public string BearingUpperYield
    {
      get => _bearingUpperYield;
      set
      {
        if (value == _bearingUpperYield) return;
        SetValue(ref _bearingUpperYield, value, () => BearingUpperYield);
      }
    }

    /// <summary>
    /// Builds the upper material table with one pintle row and one bearing row. Each row carries
    /// the yield text, the option description, and ReH and k already formatted as strings. The
    /// finished list is stored in uTableList under a fixed key. Dictionary.Add throws
    /// ArgumentException if that key is already present, so the table can be added only once per
    /// dictionary, and a null dictionary throws NullReferenceException.
    /// </summary>
    public void CreateUpperBearingMaterialList(Dictionary<string, object> uTableList)
    {
      // These two elements supply the display format for k and ReH. When an element's
      // PropertyDecimals is null, the value is written with plain ToString. Otherwise it goes
      // through StringFormat, e.g. a format of "{0:F1}" would turn 235 into "235.0".
      var klikk = new RudderDataElement(this, "K");
      var reh = new RudderDataElement(this, "REH");

      // The bearing row reads k through the BearingUpperK getter, so it holds the factor derived
      // from BearingUpperREH at the moment the table is built, not a separately stored value.
      var rt = new List<CMaterialData>()
      {
        new CMaterialData{Item=Resources.RH_Pintle, Material=PintUpperYield, Descr=PintUpperOption,
          ReH = reh.PropertyDecimals==null? PintUpperREH.ToString() : string.Format(reh.StringFormat, PintUpperREH),
          k = klikk.PropertyDecimals==null? PintUpperK.ToString() : string.Format(klikk.StringFormat, PintUpperK)},
        new CMaterialData{Item=Resources.RH_Bearing, Material=BearingUpperYield, Descr=BearingUpperOption,
          ReH = reh.PropertyDecimals==null? BearingUpperREH.ToString() : string.Format(reh.StringFormat, BearingUpperREH),
          k = klikk.PropertyDecimals==null? BearingUpperK.ToString() : string.Format(klikk.StringFormat, BearingUpperK)},
      };

      // The list is stored by reference, so later changes to that list object are visible through
      // the dictionary entry.
      uTableList.Add("RudderData%UpperBearingMaterialList", rt);
    }

    /// <summary>
    /// Report row type with every column held as a string, so number formatting is fixed when the
    /// row is built rather than when it is displayed.
    /// </summary>
    public class CMaterialData { 
      public string Item { get; set; }
      public string Material { get; set; }
      public string Descr { get; set; }
      public string ReH { get; set; }
      public string k { get; set; }
    }

    public bool PintUpperOk2Print
    {
      get => _pintUpperOk2Print;
      set
      {
        if (value.Equals(_pintUpperOk2Print)) return;
        SetValue(ref _pintUpperOk2Print, value, () => PintUpperOk2Print);
      }
    }

    /// <summary>
    /// The required values for the upper pintle are stored results with the same equality guard as
    /// the inputs above. They are set from outside the property rather than computed in their
    /// getters.
    /// </summary>
    public double PintUpperReqAb
    {
      get => _pintUpperReqAb;
      set
      {
        if (value.Equals(_pintUpperReqAb)) return;
        SetValue(ref _pintUpperReqAb, value, () => PintUpperReqAb);
      }
    }

    public double PintUpperReqF
    {
      get => _pintUpperReqF;
      set
      {
        if (value.Equals(_pintUpperReqF)) return;
        SetValue(ref _pintUpperReqF, value, () => PintUpperReqF);
      }
    }

    public double PintUpperReqClearance
    {
      get => _pintUpperReqClearance;
      set
      {
        if (value.Equals(_pintUpperReqClearance)) return;
        SetValue(ref _pintUpperReqClearance, value, () => PintUpperReqClearance);
      }
    }

    public double PintUpperReqTv
    {
      get => _pintUpperReqTv;
      set
      {
        if (value.Equals(_pintUpperReqTv)) return;
        SetValue(ref _pintUpperReqTv, value, () => PintUpperReqTv);
      }
    }

    public double PintUpperReqTgr
    {
      get => _pintUpperReqTgr;
      set
      {
        if (value.Equals(_pintUpperReqTgr)) return;
        SetValue(ref _pintUpperReqTgr, value, () => PintUpperReqTgr);
      }
    }

#region Help related

    /// <summary>
    /// Static help lookup shared by all instances. Each row pairs a destination key with a title,
    /// and row 0 is the header ("Dest", "Title"), so lookups of real keys start at index 1, with
    /// GetLength(0) giving the row count. Some keys occur more than once with different titles, for
    /// example "C14S01" and "C14S01_1". A scan that stops at the first match returns the earlier
    /// title.
    /// </summary>
    private static string[,] gCh14_Dest_Title =
    {
      { "Dest", "Title"},
      {"C14S01_2_1_1_Tab3", "Rudder profile type - coefficient"},
      { "C00", "Rudders and steering"},
      { "C14S01", "RUDDERS, SOLE PIECES AND RUDDER HORNS"},
      { "C14S01_1", "General"},
      { "C14S01_1_1", "Basic assumptions"},
      { "C14S01_1_1_1", "Vessels shall be provided with means for steering (directional control) of adequate strength and" },
      { "C14S01_1_1_2", "Steering may be achieved by means of rudders, foils, flaps, steerable propellers or jets, yaw control" },
      { "C14S01_1_1_3", "Requirements in this section are related to rudder and rudder design. For requirement to steering gear" },
      { "C14S01_1_1_4", "All scantlings requirements given in this chapter are based on gross scantlings, hence the gross" },
      { "C14S01_1_1_5", "This chapter applies to ordinary profile rudders, and to some enhanced profile rudders with special" },
      { "C14S01_1_1_6", "This chapter applies to rudders made of steel. Rudders made of material different from steel will be" },
      { "C14S01_1_2", "Definitions" },
      { "C14S01_1_2_1", "Maximum ahead service speed and maximum astern speed shall be specified." },
      { "C14S01_1_2_2", "Maximum ahead service speed is the maximum service speed  . See " },
      { "C14S01_1_2_3", "Maximum astern speed is the speed which it is estimated the ship can attain at the designed maximum" },
      { "C14S01_1_2_4", "Some terms used for rudder, rudder stock and supporting structure are shown in " },
      { "C14S01_1_3", "Documentation requirements" },
      { "C14S01_1_3_1", "Documentation shall be submitted as required by " },
      { "C14S01_1_3_2", "For general requirements to documentation, see " },
      { "C14S01_1_3_3", "For a full definition of the documentation types, see " },
      { "C14S01_1_4", "Certification requirements" },
      { "C14S01_1_4_1", "Components shall be certified as required by " },
      { "C14S01_1_4_2", "For a definition of the certificate types, see " },
      { "C14S01_1_5", "Design considerations" },
      { "C14S01_1_5_1", "Effective means shall be provided for supporting the weight of the rudder without excessive bearing" },
      { "C14S01_1_5_2", "All rudder bearings shall be accessible for measuring of wear without lifting or dismantling the rudder." },
      { "C14S01_1_5_3", "Suitable arrangements shall be provided to prevent the rudder from lifting. The arrangement shall" },
      { "C14S01_1_5_4", "Means for draining the rudder completely after pressure testing or possible leakages shall be provided." },
      { "C14S01_1_5_5", "In rudder trunks which are open to the sea, a seal or stuffing box shall be fitted above the deepest" },
      { "C14S01_1_5_6", "Vibrations in the rudder structural elements are not considered in relation to the requirements for" },
      { "C14S01_1_5_7", "Over-balanced rudders are subject to special consideration with respect to type of steering gear and" },
      { "C14S01_1_6", "Materials" },
      { "C14S01_1_6_1", "Welded parts of rudders shall be made of approved rolled hull materials." },
      { "C14S01_1_6_2", "Material factor   for normal and high tensile steel plating may be taken into account when specified in" },
      { "C14S01_1_6_3", "Material grades for plates and sections for rudders, rudder trunks and rudder horns are in general to" },
      { "C14S01_1_6_4", "Rudder stocks, pintles, coupling bolts, keys, rudder horns and rudder members shall be made of rolled," },
      { "C14S01_1_6_5", "Nodular cast iron may be accepted in certain parts after special considerations. Materials with" },
      { "C14S01_1_6_6", "For rudder stocks, pintles, keys and bolts the minimum yield stress shall not be less than 200 N/mm ." },
      { "C14S01_1_7", "Equivalence" },
      { "C14S01_1_7_1", "The Society may accept alternative calculation methods to those shown in this chapter provided it is" },
      { "C14S01_1_7_2", "Direct analyses adopted to justify an alternative design shall take into consideration all relevant modes" },
      { "C14S01_1_7_3", "If deemed necessary by the Society, lab tests, or full scale tests may be requested to validate the" },
      { "C14S01_2", "Rudder force and rudder torque" },
      { "C14S01_2_1", "Rudder blades without cut-outs" },
      { "C14S01_2_1_1", "The rudder force " },
      { "C14S01_2_1_2", "The rudder torque " },
      { "C14S01_2_2", "Rudder blades with cut-outs (semi-spade rudders)" },
      { "C14S01_2_2_1", "The total rudder force " },
      { "C14S01_3", "Rudder strength" },
      { "C14S01_3_1", "Strength calculations" },
      { "C14S01_3_1_1", "The rudder force and resulting rudder torque as given in " },
      { "C14S01_3_1_2", "The bending moments, shear forces and torques as well as the reaction forces shall be determined" },
      { "C14S01_3_1_3", "At and above the upper carrier bearing above neck bearing the bending moment shall be taken as" },
      { "C14S01_4", "Rudder stock and rudder shaft scantlings" },
      { "C14S01_4_1", "Rudder stock scantlings" },
      { "C14S01_4_1_1", "Rudder stock diameter required for the transmission of the rudder torque" },
      { "C14S01_4_1_2", "Rudder stock scantlings due to combined loads" },
      { "C14S01_4_1_3", "High strength steel" },
      { "C14S01_4_1_4", "In steering systems with more than one rudder where the torque from one actuator can be transferred" },
      { "C14S01_4_2", "Rudder shaft scantlings" },
      { "C14S01_4_2_1", "At the lower bearing, the rudder shaft diameter, in mm, shall not be less than:" },
      { "C14S01_5", "Rudder blade" },
      { "C14S01_5_1", "Permissible stresses" },
      { "C14S01_5_1_1", "The section modulus and the web area of a horizontal section of the rudder blade shall be such that the" },
      { "C14S01_5_2", "Rudder plating" },
      { "C14S01_5_2_1", "The thickness of the rudder side, top and bottom plating, in mm, shall not be less than:" },
      { "C14S01_5_2_2", "When a cover plate is welded to rudder plating the following applies:" },
      { "C14S01_5_3", "Connections of rudder blade structure with solid parts" },
      { "C14S01_5_3_1", "Solid parts in forged or cast steel, which house the rudder stock or the pintle, are normally to be" },
      { "C14S01_5_3_2", "The solid parts are in general to be connected to the rudder structure by means of two horizontal web" },
      { "C14S01_5_3_3", "Minimum section modulus of the connection with the rudder stock housing" },
      { "C14S01_5_3_4", "The thickness of the horizontal web plates connected to the solid parts, in mm, as well as that of the" },
      { "C14S01_5_3_5", "The thickness of the vertical web plates welded to the solid part where the rudder stock is housed" },
      { "C14S01_5_4", "Single plate rudders" },
      { "C14S01_5_4_1", "Mainpiece diameter" },
      { "C14S01_5_4_2", "Blade thickness" },
      { "C14S01_5_4_3", "Arms" },
      { "C14S01_6", "Rudder stock and shaft couplings" },
      { "C14S01_6_1", "Connection to steering gear" },
      { "C14S01_6_1_1", "The connection between rudder stock and steering gear shall be according to " },
      { "C14S01_6_2", "Horizontal flange couplings" },
      { "C14S01_6_2_1", "The diameter of the coupling bolts, in mm, shall not be less than:" },
      { "C14S01_6_2_2", "The thickness of the coupling flanges, in mm, shall not be less than the greater of the following" },
      { "C14S01_6_2_3", "The thickness of coupling flanges at the root section, in mm, shall not be less than:" },
      { "C14S01_6_2_4", "The width of material between the perimeter of the bolt holes and the perimeter of the flange shall not" },
      { "C14S01_6_2_5", "Coupling bolts shall be fitted bolts and their nuts shall be locked effectively." },
      { "C14S01_6_2_6", "Requirements for welding and design details when the rudder stock is connected to the rudder by" },
      { "C14S01_6_3", "Vertical flange couplings" },
      { "C14S01_6_3_1", "The diameter of the coupling bolts, in mm, shall not be less than" },
      { "C14S01_6_3_2", "The first moment of area of the bolt assembly about the centre of the coupling, in cm , shall be not" },
      { "C14S01_6_3_3", "The thickness of the coupling flanges shall be not less than the bolt diameter, and the width of the" },
      { "C14S01_6_3_4", "Coupling bolts shall be fitted bolts and their nuts shall be locked effectively." },
      { "C14S01_6_4", "Cone couplings with key" },
      { "C14S01_6_4_1", "A rudder stock cone coupling connection without hydraulic arrangement for mounting and dismounting" },
      { "C14S01_6_4_2", "An effective sealing shall be provided at each end of the cone coupling." },
      { "C14S01_6_4_3", "Tapered key-fitted (keyed) connections shall be designed to transmit rudder torque in all normal" },
      { "C14S01_6_4_4", "The contact area in way of the conical coupling shall be at least 70%, evenly distributed." },
      { "C14S01_6_4_5", "Tapering and coupling length" },
      { "C14S01_6_4_6", "Dimensions of key" },
      { "C14S01_6_4_7", "The dimensions of the slugging nut, in mm, shall be as follows (see " },
      { "C14S01_6_4_8", "Push-up" },
      { "C14S01_6_5", "Cone couplings with special arrangements for mounting and" },
      { "C14S01_6_5_1", "An effective sealing shall be provided at each end of the cone coupling." },
      { "C14S01_6_5_2", "Where the stock diameter exceeds 200 mm, the press fit is recommended to be effected by a hydraulic" },
      { "C14S01_6_5_3", "The contact area in way of the conical coupling shall be at least 70 %, evenly distributed." },
      { "C14S01_6_5_4", "Push-up pressure" },
      { "C14S01_6_5_5", "Push-up length" },
      { "C14S01_6_6", "Rudder shaft couplings" },
      { "C14S01_6_6_1", "The cone coupling at the lower end of the rudder shaft shall be as required in " },
      { "C14S01_6_6_2", "The vertical coupling at the upper end of the rudder shaft shall be as required in " },
      { "C14S01_7", "Pintles" },
      { "C14S01_7_1", "Scantlings" },
      { "C14S01_7_1_1", "The pintle diameter, in mm, shall not be less than:" },
      { "C14S01_7_2", "Couplings" },
      { "C14S01_7_2_1", "Tapering" },
      { "C14S01_7_2_2", "Push-up pressure for pintle couplings" },
      { "C14S01_7_3", "Dimensions of threads and nuts" },
      { "C14S01_7_3_1", "The minimum dimensions of threads and nuts shall be determined according to " },
      { "C14S01_7_4", "Pintle housing" },
      { "C14S01_7_4_1", "Length" },
      { "C14S01_7_4_2", "Thickness" },
      { "C14S01_8", "Rudder stock bearing, rudder shaft bearing and pintle bearing" },
      { "C14S01_8_1", "Liners and bushes" },
      { "C14S01_8_1_1", "Rudder stock bearing" },
      { "C14S01_8_1_2", "Pintle bearing" },
      { "C14S01_8_2", "Minimum bearing surface" },
      { "C14S01_8_2_1", "An adequate lubrication shall be provided." },
      { "C14S01_8_3", "Bearing dimensions" },
      { "C14S01_8_3_1", "The length/diameter ratio of the bearing surface shall not be greater than 1.2." },
      { "C14S01_8_3_2", "The thickness, in mm, of bearing material outside of the bushing shall not be less than:" },
      { "C14S01_8_4", "Bearing clearances" },
      { "C14S01_8_4_1", "With metal bearings, clearances in mm shall not be less than " },
      { "C14S01_9", "Strength of sole pieces and of rudder horns" },
      { "C14S01_9_1", "Sole piece" },
      { "C14S01_9_1_1", "Section modulus and sectional area" },
      { "C14S01_9_1_2", "von Mises stress" },
      { "C14S01_9_1_3", "The sole piece shall be sloped in order to avoid pressure from keel blocks when docking. The sole" },
      { "C14S01_9_2", "Rudder horn" },
      { "C14S01_9_2_1", "Rudder horn" },
      { "C14S01_9_2_2", "von Mises stress" },
      { "C14S01_9_2_3", "Rudder horn plating" },
      { "C14S01_9_2_4", "Connection to hull structure" },
      { "C14S01_9_2_5", "Requirements for welding of rudder horns are described in " },
      { "C14S01_9_3", "Rudder trunk" },
      { "C14S01_9_3_1", "Scantlings" },
      { "C14S01_9_3_2", "Requirements for welding of rudder trunks are described in " },
      { "C14S01", "GUIDELINES FOR CALCULATION OF BENDING MOMENT" },
      { "C14S01_1", "General" },
      { "C14S01_2", "Spade rudder" },
      { "C14S01_2_1", "Data for the analysis" },
      { "C14S01_2_2", "Moments and forces" },
      { "C14S01_3", "Spade rudder with trunk" },
      { "C14S01_3_1", "Data for the analysis" },
      { "C14S01_3_2", "Moments and forces" },
      { "C14S01_4", "Rudder supported by sole piece" },
      { "C14S01_4_1", "Data for the analysis" },
      { "C14S01_4_2", "Moments and forces" },
      { "C14S01_5", "Semi spade rudder with one elastic support" },
      { "C14S01_5_1", "Data for the analysis" },
      { "C14S01_5_2", "Moments and forces" },
      { "C14S01_5_3", "Rudder horn" },
      { "C14S01_6", "Semi spade rudder with 2-conjugate elastic support" },
      { "C14S01_6_1", "Data for the analysis" },
      { "C14S01_6_2", "Moments and forces" },
      { "C14S01_6_3", "Rudder horn bending moment" },
      { "C14S01_6_4", "Rudder horn shear force" },
      { "C14S01_6_5", "Rudder horn shear stress calculation" },
      { "C14S01_6_6", "Rudder horn bending stress calculation" },
      { "C14A01_2", "Appendix A, Spade rudder" },
      { "C14A01_3", "Appendix A, Spade rudder with trunk" },
      { "C14A01_4", "Appendix A, Rudder supported by sole piece" },
      { "C14A01_5", "Appendix A, Semi spade rudder" },
      { "C06S02_14_2_1", "ICE:Rudder and steering arrangements" },
    };

#endregion

    /// <summary>
    /// Plain point for the bending-moment graph: public fields set once by the constructor, with no
    /// change notifications.
    /// </summary>
    public class BendingGraphEntry : WorkspaceObject
    {
      public string Section;
      public double hs;
      public double M;

      public BendingGraphEntry(string iSection, double ihs, double iM)
      {
        Section = iSection;
        hs = ihs;
        M = iM;
      }
    }

    /// <summary>
    /// Editable row of the bending table. Section and Height are the serialized inputs, while
    /// RBGASub, RBGLCoGASub and RBGMb are XmlIgnore results. When the row is created through the
    /// parameterless constructor, as XmlSerializer does, the results start at zero from Reset.
    /// </summary>
    public class BendingEntry : WorkspaceObject
    {
      private string _section;
      private double _height;
      private double _rBGASub;
      private double _rBGlCoGASub;
      private double _rBGmb;

      /// <summary>
      /// Removing the handler before adding it keeps it attached exactly once, and removing a
      /// handler that is not attached does nothing. Reset then clears every field with iAll true
      /// and sets Marker to true.
      /// </summary>
      public BendingEntry()
      {
        PropertyChanged -= PropertyChangedEventHandler;
        PropertyChanged += PropertyChangedEventHandler;
        Reset();
      }

      /// <summary>
      /// Only a "Height" change triggers the recalculation, after which PropertyChanged is raised
      /// with an empty name, which bindings take as all properties changed. That second event
      /// arrives back here with an empty name rather than "Height", so it does not recurse.
      /// </summary>
      private void PropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
        if (e.PropertyName == "Height")
        {
          CalcBendingLine();
          RaisePropertyChanged("");
        }

      }

      /// <summary>
      /// With iAll false, Section and Height are kept and only the three results are zeroed, while
      /// Marker is set to true in both cases. Fields are written directly, so no PropertyChanged is
      /// raised and the Height handler does not run.
      /// </summary>
      public void Reset(bool iAll = true)
      {
        if (iAll)
        {
          _section = "";
          _height = 0.0;
        }
        _rBGASub = 0.0;
        _rBGlCoGASub = 0.0;
        _rBGmb = 0.0;
        Marker = true;
      }
     
      public bool CalcBendingLine()
      {

        return true;
      }

      /// <summary>
      /// Uses the same single subscription and full reset as the parameterless constructor, with
      /// parent and name passed on to WorkspaceObject.
      /// </summary>
      public BendingEntry(CompositeConcept parent, string name)
        : base(parent, name)
      {
        PropertyChanged -= PropertyChangedEventHandler;
        PropertyChanged += PropertyChangedEventHandler;
        Reset();
      }

      public string Section { get => _section;  
        set
        {
            _section = value;
            RaisePropertyChanged("Section");
        }
      }

      /// <summary>
      /// There is no equality guard, so every assignment, even of the same value, raises "Height"
      /// and reruns the line method through the handler.
      /// </summary>
      public double Height
      {
        get => _height;
        set
        {
          _height = value;
          RaisePropertyChanged("Height");
        }
      }

      /// <summary>
      /// Results are excluded from XML. Each write raises only its own property name, which never
      /// matches the handler's "Height" branch, so setting results does not loop back into the
      /// recalculation.
      /// </summary>
      [XmlIgnore] public double  RBGASub
      {
        get => _rBGASub;
        set
        {
          _rBGASub = value;
          RaisePropertyChanged("RBGASub");
        }
      }

      [XmlIgnore] public double  RBGLCoGASub
      {
        get => _rBGlCoGASub;
        set
        {
          _rBGlCoGASub = value;
          RaisePropertyChanged("RBGLCoGASub");
        }
      }

      [XmlIgnore] public double RBGMb
      {
        get => _rBGmb;
        set
        {
          _rBGmb = value;
          RaisePropertyChanged("RBGMb");
        }
      }

      /// <summary>
      /// Auto-property without notification; Reset sets it back to true.
      /// </summary>
      [XmlIgnore] public bool Marker { get; set;}
    }

    /// <summary>
    /// Plain point for the blade-connections graph, filled by the constructor with no change
    /// notifications.
    /// </summary>
    public class BladeConnectionsGraphEntry : WorkspaceObject
    {
      public string Section;
      public double Hx;
      public double b;
      public double Ws;

      public BladeConnectionsGraphEntry(string iSection, double iHx, double ib, double iWs)
      {
        Section = iSection;
        Hx = iHx;
        b = ib;
        Ws = iWs;
      }
    }

    /// <summary>
    /// Editable row of the blade-connections table, wired like BendingEntry: Section and Height are
    /// serialized inputs, and a Height change reruns the line method and then raises a refresh of
    /// all properties.
    /// </summary>
    public class BladeConnectionsEntry : WorkspaceObject
    {
      private string _section;
      private double _height;
      /// <summary>
      /// These backing fields are public. Code that writes them directly skips
      /// RaisePropertyChanged, so bound views are not told about the change.
      /// </summary>
      public double _hx;
      public double _b;
      public double _ws;
      public bool _marker;

      public BladeConnectionsEntry()
      {
        PropertyChanged -= PropertyChangedEventHandler;
        PropertyChanged += PropertyChangedEventHandler;
        Reset();
      }

      /// <summary>
      /// Uses the same Height-only trigger as BendingEntry. The empty-name event raised afterwards
      /// does not match "Height", so it does not loop.
      /// </summary>
      private void PropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
        if (e.PropertyName == "Height")
        {
          CalcBladeConnectionsLine();
          RaisePropertyChanged("");
        }
      }

      private void CalcBladeConnectionsLine()
      {
      }

      public BladeConnectionsEntry(CompositeConcept parent, string name)
        : base(parent, name)
      {
        PropertyChanged -= PropertyChangedEventHandler;
        PropertyChanged += PropertyChangedEventHandler;
        Reset();
      }

      /// <summary>
      /// With iAll false, Section and Height are kept and only _hx, _b and _ws are zeroed, while
      /// _marker becomes true either way. Fields are set directly, so no events are raised.
      /// </summary>
      public void Reset(bool iAll = true)
      {
        if (iAll)
        {
          _section = "";
          _height = 0.0;
        }
        _hx = 0.0;
        _b = 0.0;
        _ws = 0.0;
        _marker  = true;
      }

      public string Section
      {
        get => _section;
        set
        {
          _section = value;
          RaisePropertyChanged("Section");
        }
      }

      /// <summary>
      /// Each assignment raises "Height", even for an unchanged value, and so reruns the line
      /// method through the handler.
      /// </summary>
      public double Height
      {
        get => _height;
        set
        {
          _height = value;
          RaisePropertyChanged("Height");
        }
      }

      [XmlIgnore] public double Hx
      {
        get => _hx;
        set
        {
          _hx = value;
          RaisePropertyChanged("Hx");
        }
      }

      [XmlIgnore] public double B
      {
        get => _b;
        set
        {
          _b = value;
          RaisePropertyChanged("B");
        }
      }

      [XmlIgnore] public double Ws
      {
        get => _ws;
        set
        {
          _ws = value;
          RaisePropertyChanged("Ws");
        }
      }

      /// <summary>
      /// Marker reads and writes the public _marker field directly, without notification.
      /// </summary>
      [XmlIgnore] public bool Marker {
        get => _marker;
        set => _marker = value;
      }
    }

    /// <summary>
    /// Plain point for the rudder-horn graph. Unlike the editable entries, whose Reset sets Marker
    /// to true, this constructor starts Marker as false.
    /// </summary>
    public class HornGraphEntry : WorkspaceObject
    {
      public string Name;
      public double Height; 
      public double Mb;
      public double Zx;
      public bool Marker;


      public HornGraphEntry(string iName, double iHeight, double iMb, double iZx)
      {
        Name = iName;
        Height = iHeight;
        Mb = iMb;
        Zx = iZx;
        Marker = false;
      }
    }

    /// <summary>
    /// Editable row of the rudder-horn table, with serialized Section and Height and XmlIgnore
    /// results MbHorn and Zx. Like the other entries, it subscribes once to its own PropertyChanged
    /// in both constructors.
    /// </summary>
    public class HornEntry : WorkspaceObject
    {
      private string _section;
      private double _height;
      private double _mbHorn;
      private double _zx;
      private bool _marker;

      public HornEntry()
      {
        PropertyChanged -= PropertyChangedEventHandler;
        PropertyChanged += PropertyChangedEventHandler;
        Reset();
      }

      public HornEntry(CompositeConcept parent, string name)
        : base(parent, name)
      {
        PropertyChanged -= PropertyChangedEventHandler;
        PropertyChanged += PropertyChangedEventHandler;
        Reset();
      }

      /// <summary>
      /// Private and without an iAll switch, so it always clears inputs and results together. Only
      /// the two constructors call it, and writing the fields directly raises no events.
      /// </summary>
      private void Reset()
      {
        _section = "";
        _height = 0.0;
        _mbHorn = 0.0;
        _zx = 0.0;
        _marker = true;
      }

      private void PropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
        if (e.PropertyName == "Height")
        {
        }
      }

      /// <summary>
      /// Writes MbHorn and Zx through their properties, so each raises its own change event, and it
      /// always reports true.
      /// </summary>
      public bool CalcHornLine()
      {
        MbHorn = Height * 2.1;
        Zx = 99.0;

        return true;
      }

      public string Section { get => _section;  
        set
        {
            _section = value;
            RaisePropertyChanged("Section");
        }
      }

      /// <summary>
      /// Each assignment raises "Height", even for an unchanged value.
      /// </summary>
      public double Height
      {
        get => _height;
        set
        {
          _height = value;
          RaisePropertyChanged("Height");
        }
      }

      [XmlIgnore] public double  MbHorn
      {
        get => _mbHorn;
        set
        {
          _mbHorn = value;
          RaisePropertyChanged("MbHorn");
        }
      }

      [XmlIgnore] public double  Zx
      {
        get => _zx;
        set
        {
          _zx = value;
          RaisePropertyChanged("Zx");
        }
      }

      /// <summary>
      /// Backed by _marker, which Reset sets to true; changes raise no notification.
      /// </summary>
      [XmlIgnore] public bool Marker { get => _marker;  set => _marker = value;}
    }
  }

}
