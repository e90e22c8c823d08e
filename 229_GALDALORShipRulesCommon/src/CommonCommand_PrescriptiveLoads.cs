/*
 * Shared base for prescriptive load commands: it creates compartment-load and deck-load rows in
 * the compartment-and-loads dataset, reads compartment and cross-section geometry and ship
 * principal data, resolves hull girder load curves for loading conditions, and keeps validation
 * messages for them. Geometry read from CompartmentsDSF and the cross-section commands is mostly
 * multiplied by 1000 on the way out, and positions passed in are divided by 1000. The helpers
 * compCmd, crossSecCmd, CrossSectionComponent and ShipHM are built on first use from _csisShip, so
 * that field must be assigned before any of them is touched. Curve choices are stored on a loading
 * condition as comma-separated keys written by GetHullGirderLoadCurveTypeString and parsed again
 * by the Get...Curve(string) lookups. Messages live in CrossSectionComponent.Errors and are
 * matched by text and reference object, so the Update...Messages methods can create, replace or
 * clear them as loading conditions change.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Common;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Abstract base implementing PrescriptiveLoadsInterface. The constructor sets none of the ship
    /// or dataset fields, so _csisShip and _csisDSCompAndLoads must be assigned before use. Most
    /// getters return 0, false, null or an empty list when those fields are null, but the notation
    /// properties read _csisShip.ShipData without a check.
    /// </summary>
    public abstract class CommonCommand_PrescriptiveLoads : PrescriptiveLoadsInterface
    {
        // Common error message strings for all prescriptive loads.
        private static string _messageNoCompartmentLoads = "No compartment loads are specified for the loading condition ";
        /// <summary>
        /// Used as a prefix: the duplicated name is appended to it. UpdateMessage and
        /// DeleteMessages then find the message by Contains on this prefix, so changing the text
        /// stops older messages from being found.
        /// </summary>
        private static string _messageNotUniqueLoadingConditionName = "Loading condition name is not unique: ";
        /// <summary>
        /// Prefix for the previous-trade sum message. The sum is appended to it, and UpdateMessage
        /// locates the existing message through this prefix, so the message is replaced when the
        /// sum changes instead of being added a second time.
        /// </summary>
        private static string _messageLifeTimeFractionPrevious = "Sum of \"Life time fraction\" for previous trade loading conditions = ";
        /// <summary>
        /// Same prefix scheme as the previous-trade message, but checked against maxExposure
        /// instead of 1.0.
        /// </summary>
        private static string _messageLifeTimeFractionFuture = "Sum of \"Life time fraction\" for future trade loading conditions = ";
        /// <summary>
        /// Added with no reference object, so DeleteMessages(null, ...) is the call that clears it.
        /// </summary>
        private static string _messageNoPastOperationLoadingConditions = "Age (previous trade) is greater than 0, but no loading conditions for \"Previous trade\" exist";
        /// <summary>
        /// Error text shared by every loading condition of the checked type. It is added with no
        /// reference object, so a single entry covers all of them.
        /// </summary>
        private static string _messageSteelCoilTierNoIllegalValue = "Tier number for steel coil must be a positive integer value or 1.5";

        /// <summary>
        /// Source of ship data and geometry. The lazy helpers below keep the value they read at
        /// creation, so assigning a new ship afterwards does not reach helpers that have already
        /// been built.
        /// </summary>
        protected CsisShip _csisShip;
        /// <summary>
        /// Dataset holding compartments, compartment loads, loading conditions and their attribute
        /// rows. Lookups and GetLoadingConditions return nothing when it is null.
        /// </summary>
        protected CompAndLoadsDS _csisDSCompAndLoads;
        protected string _vesselID;
        protected int _csisDataVersion;

        /// <summary>
        /// Backing field for ShipHM. It stays null until ShipHM is first read.
        /// </summary>
        protected GALDALOR.Nauticus.Hull.Model.Ship _shipHM;

        private FEMCommands_Compartments _compCmd;
        /// <summary>
        /// Built on first read and then reused for every later call. It backs
        /// GetCSISCompartmentHatchVolume and the limitz overload of
        /// GetCSISCompartmentCentreOfGravity.
        /// </summary>
        protected FEMCommands_Compartments compCmd
        {
            get
            {
                if (_compCmd == null)
                {
                    _compCmd = new FEMCommands_Compartments(_csisShip);
                    _compCmd.SetCSISShip(_csisShip);
                    // Reads the backing field and not the property, so no component is built here.
                    // It hands over a component only if one already exists at this moment.
                    if (_crossSectionComponent != null)
                        _compCmd.CrossSectionComponent = CrossSectionComponent;
                }
                return _compCmd;
            }
            // Lets a caller inject a command. An injected instance is used as given; it is not
            // passed _csisShip or the component.
            set { _compCmd = value; }
        }

        private FEMCommands_CrossSections _crossSecCmd;
        /// <summary>
        /// Lazily built cross-section command used by every GetCrossSection... helper and by
        /// IsCSISCompartmentDoubleSideTank. It follows the same rules as compCmd.
        /// </summary>
        protected FEMCommands_CrossSections crossSecCmd
        {
            get
            {
                if (_crossSecCmd == null)
                {
                    _crossSecCmd = new FEMCommands_CrossSections(_csisShip);
                    _crossSecCmd.SetCSISShip(_csisShip);
                    if (_crossSectionComponent != null)
                        _crossSecCmd.CrossSectionComponent = CrossSectionComponent;
                }
                return _crossSecCmd;
            }
            set { _crossSecCmd = value; }
        }

        /// <summary>
        /// Only clears the lazy command fields. Everything else starts at its default value until
        /// it is assigned.
        /// </summary>
        public CommonCommand_PrescriptiveLoads()
        {
            _compCmd = null;
            _crossSecCmd = null;
        }

        protected CrossSectionComponent _crossSectionComponent;
        /// <summary>
        /// Also serves as the message store: CreateMessage, UpdateMessage and DeleteMessages all
        /// work on its Errors collection. Because the getter builds a component when none exists,
        /// reading it never yields null unless a caller has just set it to null.
        /// </summary>
        public CrossSectionComponent CrossSectionComponent
        {
            get
            {
                if (_crossSectionComponent == null)
                {
                    _crossSectionComponent = new GALDALOR.Nauticus.Hull.CrossSection.CrossSectionComponent();
                    _crossSectionComponent.Ship = _csisShip;
                    // Extents are loaded once, when the component is built here. A component
                    // supplied through the setter is used exactly as given.
                    _crossSectionComponent.LoadCrossectionExtents();
                }
                return _crossSectionComponent;
            }
            set { _crossSectionComponent = value; }
        }

        /// <summary>
        /// Hull model built on first read: CsisShip is assigned before Init so that Init can see
        /// the ship. It is read by OffshoreShip, by the container check in
        /// UpdateFatigueFractionOfOperationMessages and by CreateDeckLoad for main dimensions.
        /// </summary>
        protected GALDALOR.Nauticus.Hull.Model.Ship ShipHM
        {
            get
            {
                if (_shipHM == null)
                {
                    _shipHM = new GALDALOR.Nauticus.Hull.Model.Ship();
                    _shipHM.CsisShip = _csisShip;
                    _shipHM.Init();
                }
                return _shipHM;
            }
        }

        #region Property virtue functions
        /// <summary>
        /// Creates a new compartment-load row that links loadingCondition and compartment, then
        /// fills its attribute row from compLoadData. Free surface and centre-of-gravity positions
        /// are taken from the compartment itself, scaled and rounded. Returns null when either
        /// argument is null or the factory returns no row; a created row is returned even when it
        /// has no attribute row.
        /// </summary>
        protected CCompLoad CreateCompartmentLoad(CLoadCondition loadingCondition, CCompartment compartment, CompartmentLoadData compLoadData)
        {
            if (loadingCondition == null)
                return null;
            if (compartment == null)
                return null;

            // The row gets a fresh random OID. The condition and compartment OIDs are parsed with
            // new Guid, which throws FormatException if C_OID is not a GUID string.
            CCompLoad compLoad = csisCompAndLoadsDSF.CreateCompLoad(_csisDSCompAndLoads, Guid.NewGuid(),
                new Guid(loadingCondition.C_OID), new Guid(compartment.C_OID));
            if (compLoad != null)
            {
                CCompLoadAttr compLoadAttr = CompartmentLoadsDSF.CCompLoadAttr(compLoad);
                if (compLoadAttr != null)
                {
                    // The enum is stored as its integer value in the attribute row.
                    compLoadAttr.mCompLoadType = (int)compLoadData.loadType;
                    compLoadAttr.mDensityStowageRate = compLoadData.density;
                    compLoadAttr.mFillingHeightTopOfHatch = compLoadData.fillingHeight;
                    compLoadAttr.mBulkCargoMass = compLoadData.bulkCargoMass;
                    compLoadAttr.mAngleOfRepose = compLoadData.angleOfRepose;
                    compLoadAttr.mPermeability = compLoadData.permeability;
                    compLoadAttr.mPressureValveSettingS = compLoadData.pressureValveSetting;
                    compLoadAttr.mStaticOverpressureSD = compLoadData.staticOverPressure;
                    compLoadAttr.mRollPeriod = compLoadData.rollPeriod;
                    compLoadAttr.mRollRadiusOfGyration = compLoadData.rollRadiusOfGyration;
                    compLoadAttr.mMetacentricHeight = compLoadData.metacentricHeight;

                    // Some stuff that are not really used in the calculations (according to the CSR), - assign default stuff.
                    compLoadAttr.mDblBottomStressBottom = 0;
                    compLoadAttr.mDblBottomStressInner = compLoadData.DBStressInnerBottom;
                    compLoadAttr.mStillWaterBendMom = 0;
                    // Both free surface centres are scaled by 1000 and rounded to whole numbers by
                    // the helpers below.
                    compLoadAttr.mCompLoadXfs = GetCSISCompartmentFreeSurfaceCentreX(compartment);
                    double yfs = GetCSISCompartmentFreeSurfaceCentreY(compartment);
                    compLoadAttr.mCompLoadYfs = yfs;
                    double xcog = 0;
                    double ycog = 0;
                    double zcog = 0;
                    // The centre of gravity of the whole compartment is used; it is scaled and
                    // rounded to integers, for example 12.3456 becomes 12346.
                    GetCSISCompartmentCentreOfGravity(compartment, ref xcog, ref ycog, ref zcog);
                    compLoadAttr.mCompLoadXcog = xcog;
                    compLoadAttr.mCompLoadYcog = ycog;
                    compLoadAttr.mCompLoadZcog = zcog;

                    compLoadAttr.mTemperatureLoadDescription = "<none>";
                }
            }
            return compLoad;
        }

        /// <summary>
        /// Returns a list of all defined CCompLoad's for a loading condition in a certain compartment
        /// </summary>
        /// <param name="loadCondition">The loading condition
        /// <param name="compartment">The compartment whose loads are to be returned
        /// <returns>The CCompLoad's.</returns>
        protected int GetCompartmentLoads(CLoadCondition loadCondition, CCompartment compartment, List<CCompLoad> compLoads)
        {
            if (loadCondition == null || loadCondition.RowState == System.Data.DataRowState.Deleted ||
                loadCondition.RowState == System.Data.DataRowState.Detached)
                return 0;
            if (compartment == null || compartment.RowState == System.Data.DataRowState.Deleted ||
                compartment.RowState == System.Data.DataRowState.Detached)
                return 0;
            if (compLoads == null)
                return 0;

            CCompLoad[] loads = loadCondition.GetCCompLoadRows();
            if (loads != null && loads.Length > 0)
            {
                for (int l = 0; l < loads.Length; l++)
                {
                    CCompLoad load = loads[l] as CCompLoad;
                    // The load matches the compartment by comparing OID strings. Loads whose
                    // compartment reference is null are skipped.
                    if (load != null && !load.IsrCompartmentNull() && load.rCompartment == compartment.C_OID)
                        compLoads.Add(load);
                }
            }
            return compLoads.Count;
        }
		
        /// <summary>
        /// Returns a list all defined CCompLoad's for a loading condition.
        /// </summary>
        /// <param name="loadCondition">The loading condition
        /// <param name="compLoads>The CCompLoad's.</returns>
        protected int GetAllCompartmentLoads(CLoadCondition loadCondition, List<CCompLoad> compLoads)
        {
            if (loadCondition == null || loadCondition.RowState == System.Data.DataRowState.Deleted ||
                loadCondition.RowState == System.Data.DataRowState.Detached)
                return 0;
            if (compLoads == null)
                return 0;

            CCompLoad[] loads = loadCondition.GetCCompLoadRows();
            if (loads != null && loads.Length > 0)
            {
                for (int l = 0; l < loads.Length; l++)
                {
                    CCompLoad load = loads[l] as CCompLoad;
                    if (load != null)
                        compLoads.Add(load);
                }
            }
            return compLoads.Count;
        }

        /// <summary>
        /// Fills compartments with every compartment that has no load yet in loadingCondition, and
        /// on symmetric ships keeps only the half selected by the centre test below. The list is
        /// then sorted by SortCompartments, including any entries the caller had already put in it.
        /// </summary>
        public void GetCompartmentsRelevantForCompartmentLoads(CLoadCondition loadingCondition, bool isSymmetric,
            List<CCompartment> compartments)
        {

            if (loadingCondition == null)
                return;
            if (compartments == null)
                return;
            if (_csisDSCompAndLoads == null)
                return;

            // DataTable.Select() with no filter returns the current rows, so deleted compartments
            // are not visited.
            foreach (CCompartment comp in _csisDSCompAndLoads.CCompartmentTable.Select())
            {
                // A new list for each compartment, so the count checked below belongs to this
                // compartment only.
                List<CCompLoad> compLoads = new List<CCompLoad>();

                // If a compartment load already exists within this comp, skip this comp.
                if (GetCompartmentLoads(loadingCondition, comp, compLoads) > 0)
                    continue;

                // If symmetric, use portside compartments only.
                if (isSymmetric)
                {
                    double compXmin = 0;
                    double compYmin = 0;
                    double compZmin = 0;
                    double compXmax = 0;
                    double compYmax = 0;
                    double compZmax = 0;
                    GetCSISCompartmentBoundingBox(comp, ref compXmin, ref compYmin, ref compZmin,
                        ref compXmax, ref compYmax, ref compZmax);
                    // The bounding box is scaled by 1000, so the limit is -10 in those units. For
                    // ymin -15000 and ymax -2000 the centre is -8500, so the compartment is
                    // skipped; a centreline compartment with centre 0 is kept.
                    if ((compYmin + compYmax) / 2 <= -10.0)
                        continue;
                }

                // Otherwise, add the comp to the list.
                compartments.Add(comp);
            }

            // And finally sort them.
            SortCompartments(compartments);
        }
        #endregion Tank attribute virtue conversion functions

        #region Get Global Hull Data functions
        /// <summary>
        /// Casts the raw integer to the enum. A value the enum does not define is cast anyway.
        /// </summary>
        public static CSRCompartmentTypeEnum GetCSISCompartmentCSRType(CCompartment csisComp)
        {
            return (CSRCompartmentTypeEnum)CompartmentsDSF.GetCSISCompartmentCSRType(csisComp);
        }

        /// <summary>
        /// The category returned here is the MELVENIX compartment type code.
        /// </summary>
        public static int GetCSISCompartmentCategory(CCompartment csisComp)
        {
            return CompartmentsDSF.GetCSISCompartmentMELVENIXType(csisComp);
        }

        /// <summary>
        /// The refs are filled by CompartmentsDSF and then each one is multiplied by 1000. A caller
        /// that passes the same variable for several refs gets it multiplied once per alias.
        /// </summary>
        public static void GetCSISCompartmentBoundingBox(CCompartment csisComp, ref double xmin, ref double ymin,
            ref double zmin, ref double xmax, ref double ymax, ref double zmax)
        {
            CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
            xmin = xmin * 1000;
            ymin = ymin * 1000;
            zmin = zmin * 1000;
            xmax = xmax * 1000;
            ymax = ymax * 1000;
            zmax = zmax * 1000;
        }

        /// <summary>
        /// Scaled by 1000, like the other length getters in this group.
        /// </summary>
        protected  static double GetCSISCompartmentLength(CCompartment csisComp)
        {
            double length = CompartmentsDSF.GetCSISCompartmentLength(csisComp);
            return length * 1000;
        }

        /// <summary>
        /// The hold number is passed through unscaled. SortCompartments uses it as its second sort
        /// key.
        /// </summary>
        protected static int GetCSISCompartmentHoldNo(CCompartment csisComp)
        {
            return CompartmentsDSF.GetCSISCompartmentHoldNo(csisComp);
        }

        /// <summary>
        /// Height of the top of the hatch, scaled by 1000.
        /// </summary>
        protected static double GetCSISCompartmentTopOfHatch(CCompartment csisComp)
        {
            double foh = CompartmentsDSF.GetCSISCompartmentTopOfHatch(csisComp);
            return foh * 1000;
        }

        /// <summary>
        /// Scaled by 1000, like the other hatch dimensions.
        /// </summary>
        protected static double GetCSISCompartmentLengthOfHatch(CCompartment csisComp)
        {
            double length = CompartmentsDSF.GetCSISCompartmentLengthOfHatch(csisComp);
            return length * 1000; ;
        }

        /// <summary>
        /// Hatch breadth, scaled by 1000.
        /// </summary>
        protected static double GetCSISCompartmentBreadthOfHatch(CCompartment csisComp)
        {
            double breadth = CompartmentsDSF.GetCSISCompartmentBreadthOfHatch(csisComp);
            return breadth * 1000;
        }

        /// <summary>
        /// Passed through without scaling, as is Mhd below.
        /// </summary>
        protected static double GetCSISCompartmentMh(CCompartment csisComp)
        {
            return CompartmentsDSF.GetCSISCompartmentMh(csisComp);
        }

        protected static double GetCSISCompartmentMhd(CCompartment csisComp)
        {
            return CompartmentsDSF.GetCSISCompartmentMhd(csisComp);
        }

        /// <summary>
        /// The volume is not scaled, unlike the lengths above.
        /// </summary>
        protected static double GetCSISCompartmentVolume(CCompartment csisComp)
        {
            double volume = CompartmentsDSF.GetCSISCompartmentVolume(csisComp);
            return volume;
        }

        protected static double GetCSISCompartmentLowerStoolVolume(CCompartment csisComp)
        {
            return CompartmentsDSF.GetCSISCompartmentLowerStoolVolume(csisComp);
        }

        /// <summary>
        /// An instance method because it goes through the lazy compCmd; a null compartment gives 0.
        /// </summary>
        protected double GetCSISCompartmentHatchVolume(CCompartment csisComp)
        {
            if (csisComp == null)
                return 0;
            return compCmd.GetCSISCompartmentHatchVolume(csisComp);
        }

        /// <summary>
        /// Default filling height: the top of the compartment's bounding box, raised to the heel
        /// points when they lie higher, then rounded to a whole number. Derived classes may
        /// override it, and the ratio overload below uses whatever the override returns.
        /// </summary>
        protected virtual double GetCSISCompartmentDefaultFillingHeight(CCompartment csisComp)
        {
            if (csisComp == null)
                return 0;
            double zmin = 0;
            double zmax = 0;
            // Only zmax, the last output, is read afterwards. zmin is passed for the other five
            // refs as a discard slot.
            GetCSISCompartmentBoundingBox(csisComp, ref zmin, ref zmin, ref zmin, ref zmin, ref zmin, ref zmax);
            // Get any additional height to use (i.e. if the hopper heights are larger than the comp z min).
            double yPo = 0;
            double yPort = 0;
            double yPo1 = 0;
            double yPort1 = 0;
            // The second and fourth outputs of GetCSISCompartmentMaxPointsInHeel, its z values,
            // land in yPort and yPort1. The larger of them replaces zmax only when it is higher,
            // and only when the heel points are available.
            if (GetCSISCompartmentMaxPointsInHeel(csisComp, ref yPo, ref yPort, ref yPo1, ref yPort1))
                zmax = Math.Max(zmax, Math.Max(yPort, yPort1));
            // Rounding away from zero means that, for example, 23456.5 becomes 23457.
            return Math.Round(zmax, 0, MidpointRounding.AwayFromZero);       // Round to nearest integer
        }

        /// <summary>
        /// Interpolates between the bottom of the compartment and the default filling height. A
        /// ratio of 0 gives the bottom and 1 gives the full default height.
        /// </summary>
        protected double GetCSISCompartmentDefaultFillingHeight(CCompartment csisComp, double fillingRatio)
        {
            if (csisComp == null)
                return 0;
            double zmin = 0;
            double zmax = 0;
            // May call an override of the virtual overload.
            double hmax = GetCSISCompartmentDefaultFillingHeight(csisComp);
            // The third output, the box's z minimum, is written into the local called zmax; the
            // others are discarded in zmin.
            GetCSISCompartmentBoundingBox(csisComp, ref zmin, ref zmin, ref zmax, ref zmin, ref zmin, ref zmin);
            // For example, a bottom at 1800, hmax 21000 and ratio 0.5 give 1800 + 0.5 × 19200 =
            // 11400.
            double fillingHeight = zmax + (fillingRatio * (hmax - zmax));
            return Math.Round(fillingHeight, 0, MidpointRounding.AwayFromZero);  // Round to nearest integer
        }

        /// <summary>
        /// Tests whether the compartment's box overlaps the band between the inner side and the
        /// half breadth, and between the hopper or inner bottom and the deck, by more than 0.5 in
        /// each direction. The result is false when there is no cross section or no inner side.
        /// </summary>
        protected bool IsCSISCompartmentDoubleSideTank(CCompartment csisComp)
        {
            if (csisComp == null)
                return false;

            double xmin = 0;
            double ymin = 0;
            double zmin = 0;
            double xmax = 0;
            double ymax = 0;
            double zmax = 0;
            // Calls CompartmentsDSF directly, so these coordinates are not scaled by 1000. They
            // stay in the same units as the cross-section values and GetMouldedBreadth compared
            // below.
            CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);

            // Takes the cross section at the longitudinal middle of the box.
            MCrossSection crossSection = crossSecCmd.GetCrossSectionAtX((xmin + xmax) / 2, null);
            if (crossSection == null)
                return false;

            bool isDoubleSideTank = false;
            if (crossSecCmd.GetCrossSectionInnerSide(crossSection))
            {
                double YInner = crossSecCmd.GetCrossSectionInnerSideY(crossSection);
                // Half of the moulded breadth gives the outer limit of the side band.
                double YOuter = GetMouldedBreadth() / 2.0;
                // The band starts above whichever is higher, the hopper or the inner bottom.
                double zInner = Math.Max(crossSecCmd.GetCrossSectionHopperHeight(crossSection),
                    crossSecCmd.GetCrossSectionInnerBottomHeight(crossSection));
                // The deck height is read at the inner-side y.
                double zOuter = crossSecCmd.GetCrossSectionDeckHeight(crossSection, YInner);

                // If crossSection has a top wing, check if its deck height intersects the inner/outer side.
                if( crossSecCmd.GetCrossSectionTopWing(crossSection))
                {
                    double topWingBottomHeight = crossSecCmd.GetCrossSectionTopWingBottomHeight(crossSection);
                    // A top-wing bottom height of zero or less is ignored, so the deck height
                    // stays as the upper limit.
                    if (topWingBottomHeight > 0)
                        zOuter = Math.Min(zOuter, topWingBottomHeight);
                }

                // Taking absolute values folds both sides onto positive y, so the test works the
                // same for compartments on either side.
                double y1 = Math.Min(Math.Abs(ymin), Math.Abs(ymax));
                double y2 = Math.Max(Math.Abs(ymin), Math.Abs(ymax));
                double yOverLap = FEMCommands_Parent.GetOverlapLength(YInner, YOuter, y1, y2);
                double z1 = zmin;
                double z2 = zmax;
                double zOverLap = FEMCommands_Parent.GetOverlapLength(zInner, zOuter, z1, z2);
                // The 0.5 limit is in the unscaled units, and both overlaps must exceed it.
                if (yOverLap > 0.5 && zOverLap > 0.5)
                    isDoubleSideTank = true;
            }
            return isDoubleSideTank;
        }

        /// <summary>
        /// In this base every compartment is Undefined, so SortCompartments orders by hold number
        /// alone unless a subclass overrides this method.
        /// </summary>
        protected virtual CompLoadTypeEnum GetCSISCompartmentContent(CCompartment csisComp)
        {
            return CompLoadTypeEnum.Undefined;
        }

        /// <summary>
        /// Returns an empty string for a null compartment or a null name column, never null.
        /// </summary>
        protected static string GetCSISCompartmentName(CCompartment csisComp)
        {
            if (csisComp == null)
                return "";
            if (csisComp.IsmNameNull())
                return "";
            return csisComp.mName;
        }

        /// <summary>
        /// Scales all four outputs by 1000 only on success. On failure it returns false and leaves
        /// them as CompartmentsDSF left them.
        /// </summary>
        private static bool GetCSISCompartmentMaxPointsInHeel(CCompartment csisComp, ref double yPo, ref double zPo,
            ref double ySb, ref double zSb)
        {
            if (csisComp == null)
                return false;

            if (!CompartmentsDSF.GetCSISCompartmentMaxPointsInHeel(csisComp, ref yPo, ref zPo, ref ySb, ref zSb))
                return false;

            yPo = yPo * 1000;
            zPo = zPo * 1000;
            ySb = ySb * 1000;
            zSb = zSb * 1000;
            return true;
        }

        /// <summary>
        /// Scales by 1000 and rounds each coordinate to a whole number, away from zero.
        /// </summary>
        protected static void GetCSISCompartmentCentreOfGravity(CCompartment csisComp, ref double xCOG, ref double yCOG, ref double zCOG)
        {
            CompartmentsDSF.GetCSISCompartmentCentreOfGravity(csisComp, ref xCOG, ref yCOG, ref zCOG);
            xCOG = Math.Round(xCOG * 1000, 0, MidpointRounding.AwayFromZero);
            yCOG = Math.Round(yCOG * 1000, 0, MidpointRounding.AwayFromZero);
            zCOG = Math.Round(zCOG * 1000, 0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// limitz is given in scaled units and divided by 1000 before it is passed on. The outputs
        /// are scaled and rounded even when ok is false.
        /// </summary>
        protected bool GetCSISCompartmentCentreOfGravity(CCompartment csisComp, double limitz,
            ref double xCOG, ref double yCOG, ref double zCOG)
        {
            bool ok = compCmd.GetCSISCompartmentCentreOfGravity(csisComp, limitz / 1000, ref xCOG, ref yCOG, ref zCOG);
            xCOG = Math.Round(xCOG * 1000, 0, MidpointRounding.AwayFromZero);
            yCOG = Math.Round(yCOG * 1000, 0, MidpointRounding.AwayFromZero);
            zCOG = Math.Round(zCOG * 1000, 0, MidpointRounding.AwayFromZero);
            return ok;
        }

        /// <summary>
        /// Scaled by 1000 and rounded to a whole number.
        /// </summary>
        protected static double GetCSISCompartmentFreeSurfaceCentreY(CCompartment csisComp)
        {
            double y = CompartmentsDSF.GetCSISCompartmentFreeSurfaceCentreY(csisComp);
            return Math.Round(y * 1000, 0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Reads the value through the static FEMCommands_Compartments helper instead of
        /// CompartmentsDSF; scaling and rounding match the Y version.
        /// </summary>
        protected static double GetCSISCompartmentFreeSurfaceCentreX(CCompartment csisComp)
        {
            double x = FEMCommands_Compartments.GetCSISCompartmentFreeSurfaceCentreX(csisComp);
            return Math.Round(x * 1000, 0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Returns the inner bottom breadth
        /// </summary>
        /// <param name="x">The max B.H length (mm)
        /// <returns>Inner bottom breat (mm)
        protected double GetCrossSectionInnerBottomBreadth(double x)
        {
            // x is divided by 1000 to pick the scantling cross section, and the result is scaled
            // back by 1000.
            double breadth = crossSecCmd.GetCrossSectionInnerBottomBreadth(crossSecCmd.GetScantlingsAtX(x / 1000));
            return breadth * 1000;
        }

        /// <summary>
        /// Both x and y are divided by 1000; y defaults to 0.
        /// </summary>
        protected double GetCrossSectionInnerBottomHeight(double x, double y = 0.0)
        {
            double h = crossSecCmd.GetCrossSectionInnerBottomHeight(crossSecCmd.GetScantlingsAtX(x / 1000), y / 1000);
            return h * 1000;
        }

        protected double GetCrossSectionHopperHeight(double x)
        {
            double h = crossSecCmd.GetCrossSectionHopperHeight(crossSecCmd.GetScantlingsAtX(x / 1000));
            return h * 1000;
        }

        /// <summary>
        /// y and z are scaled even when ok is false.
        /// </summary>
        public bool GetCrossSectionHopperStartPoint(double x, ref double y, ref double z)
        {
            MCrossSection crossSection = crossSecCmd.GetScantlingsAtX(x / 1000);
            bool ok = crossSecCmd.GetCrossSectionHopperStartPoint(crossSection, ref y, ref z);
            y = y * 1000;
            z = z * 1000;
            return ok;
        }

        /// <summary>
        /// Mirrors GetCrossSectionHopperStartPoint for the end point.
        /// </summary>
        public bool GetCrossSectionHopperEndPoint(double x, ref double y, ref double z)
        {
            MCrossSection crossSection = crossSecCmd.GetScantlingsAtX(x / 1000);
            bool ok = crossSecCmd.GetCrossSectionHopperEndPoint(crossSection, ref y, ref z);
            y = y * 1000;
            z = z * 1000;
            return ok;
        }

        /// <summary>
        /// Measures the hold breadth 0.1 unscaled units above the higher of the hopper and the
        /// inner bottom, so the level sits just inside the hold. Returns 0 when there is no cross
        /// section at x.
        /// </summary>
        protected double GetCrossSectionHoldBreadth(double x)
        {
            MCrossSection crossSection = crossSecCmd.GetScantlingsAtX(x / 1000);
            if (crossSection == null)
                return 0;
            double z = Math.Max(crossSecCmd.GetCrossSectionHopperHeight(crossSection),
                                crossSecCmd.GetCrossSectionInnerBottomHeight(crossSection, 0)) + 0.1;
            double breadth = crossSecCmd.GetCrossSectionHoldBreadth(crossSection, z, 0);
            return breadth * 1000;
        }

        /// <summary>
        /// Same as the overload above, but at a caller-given z, which is divided by 1000.
        /// </summary>
        protected double GetCrossSectionHoldBreadth(double x, double z)
        {
            MCrossSection crossSection = crossSecCmd.GetScantlingsAtX(x / 1000);
            if (crossSection == null)
                return 0;
            double breadth = crossSecCmd.GetCrossSectionHoldBreadth(crossSection, z/1000, 0);
            return breadth * 1000;
        }

        /// <summary>
        /// x and y are divided by 1000 and the deck height is scaled back by 1000.
        /// </summary>
        public double GetCrossSectionDeckHeight(double x, double y)
        {
            MCrossSection crossSection = crossSecCmd.GetScantlingsAtX(x / 1000);
            double deckHeight = crossSecCmd.GetCrossSectionDeckHeight(crossSection, y / 1000);
            return deckHeight * 1000;
        }

        /// <summary>
        /// The lists are filled by the command and then scaled in place. Entries that were already
        /// in the lists are scaled as well.
        /// </summary>
        public void GetCrossSectionTopWingGeometry(double x, List<double> yPos, List<double> zPos)
        {
            MCrossSection crossSection = crossSecCmd.GetScantlingsAtX(x / 1000);
            crossSecCmd.GetCrossSectionTopWingGeometry(crossSection, yPos, zPos);
            for (int p = 0; p < yPos.Count; p++)
                yPos[p] *= 1000;
            for (int p = 0; p < zPos.Count; p++)
                zPos[p] *= 1000;
        }

        /// <summary>
        /// Passes the scaled-down x to the command's x-based overload.
        /// </summary>
        public bool GetCrossSectionInnerSide(double x)
        {
            return crossSecCmd.GetCrossSectionInnerSide(x / 1000);
        }

        /// <summary>
        /// Inner-side y at the given x, scaled by 1000.
        /// </summary>
        public double GetCrossSectionInnerSideY(double x)
        {
            double y = crossSecCmd.GetCrossSectionInnerSideY(x / 1000);
            return y * 1000;
        }

        /// <summary>
        /// The out values are scaled even when ok is false.
        /// </summary>
        public bool GetCrossSectionUpperPointOfSlopedInnerSide(double x, double maxSegmentY,
            out double y, out double z)
        {
            bool ok = crossSecCmd.GetCrossSectionUpperPointOfSlopedInnerSide(x / 1000, maxSegmentY / 1000,
                out y, out z);
            y = y * 1000;
            z = z * 1000;
            return ok;
        }

        /// <summary>
        /// The deck corner coordinates are scaled in place after the call.
        /// </summary>
        public void GetCrossSectionDeckCorner(double x, ref double yDC, ref double zDC)
        {
            crossSecCmd.GetCrossSectionDeckCorner(x / 1000, ref yDC, ref zDC);
            yDC = yDC * 1000;
            zDC = zDC * 1000;
        }
        #endregion

        #region Loading condition get data functions
        /// <summary>
        /// Density is passed through without scaling.
        /// </summary>
        protected static double GetCSISCompartmentLoadDensity(CCompLoad csisCompLoad)
        {
            double density = FEMCommands_LoadConditions.GetCSISCompartmentLoadDensity(csisCompLoad);
            return density;
        }

        /// <summary>
        /// The tier number is returned as a double, because UpdateSteelCoilTierMessage accepts 1.5
        /// as well as whole numbers.
        /// </summary>
        protected static double GetCSISCompartmentLoadSteelCoilTierNo(CCompLoad csisCompLoad)
        {
            double tierNo = FEMCommands_LoadConditions.GetCSISCompartmentLoadSteelCoilTierNo(csisCompLoad);
            return tierNo;
        }

        protected static double GetCSISCompartmentLoadBulkCargoMass(CCompLoad csisCompLoad)
        {
            return FEMCommands_LoadConditions.GetCSISCompartmentLoadBulkCargoMass(csisCompLoad);
        }

        protected static double GetCSISCompartmentLoadAngleOfRepose(CCompLoad csisCompLoad)
        {
            return FEMCommands_LoadConditions.GetCSISCompartmentLoadAngleOfRepose(csisCompLoad);
        }

        /// <summary>
        /// Resolves the load's compartment reference by OID. Returns null for a null load, a null
        /// or empty reference, or no dataset.
        /// </summary>
        protected CCompartment GetCSISCompartmentLoadCompartment(CCompLoad compLoad)
        {
            if (compLoad == null)
                return null;
            if (compLoad.IsrCompartmentNull())
                return null;
            if (compLoad.rCompartment == "")
                return null;

            if (_csisDSCompAndLoads == null)
                return null;

            return CompartmentsDSF.GetCompartmentByOID(_csisDSCompAndLoads, compLoad.rCompartment);
        }

        /// <summary>
        /// Scaled by 1000. SetCSISCompartmentLoadFillingHeight divides by 1000, so a value read
        /// here and written back is unchanged.
        /// </summary>
        public static double GetCSISCompartmentLoadFillingHeight(CCompLoad csisCompLoad)
        {
            double height = FEMCommands_LoadConditions.GetCSISCompartmentLoadFillingHeight(csisCompLoad);
            return height * 1000;
        }

        /// <summary>
        /// The height is given in scaled units and stored divided by 1000.
        /// </summary>
        public static void SetCSISCompartmentLoadFillingHeight(CCompLoad csisCompLoad, double height)
        {
            FEMCommands_LoadConditions.SetCSISCompartmentLoadFillingHeight(csisCompLoad, height / 1000);
        }

        /// <summary>
        /// The base throws System.Exception, so callers must use a subclass that overrides this
        /// method.
        /// </summary>
        public virtual bool CalculateHeavyBulkLoadFillingHeight(CCompLoad compLoad, ref double fillingHeight)
        {
            throw new System.Exception("This method is implemented in the CSR and MELVENIX classes");
        }

        /// <summary>
        /// Casts the stored integer to CompLoadTypeEnum.
        /// </summary>
        public static CompLoadTypeEnum GetCSISCompartmentLoadType(CCompLoad csisCompLoad)
        {
            return (CompLoadTypeEnum)CompartmentLoadsDSF.GetCSISCompartmentLoadType(csisCompLoad);
        }

        /// <summary>
        /// A null load counts as not bulk.
        /// </summary>
        public static bool IsBulkCompartmentLoad(CCompLoad compLoad)
        {
            if (compLoad == null)
                return false;
            return IsBulkCompartmentLoad(GetCSISCompartmentLoadType(compLoad));
        }

        /// <summary>
        /// Nine types count as bulk; every other value, Undefined included, returns false. The list
        /// is rebuilt on each call.
        /// </summary>
        public static bool IsBulkCompartmentLoad(CompLoadTypeEnum compLoadType)
        {
            List<CompLoadTypeEnum> bulkLoads = new List<CompLoadTypeEnum>()
            {
                CompLoadTypeEnum.Bulk,
                CompLoadTypeEnum.SNOW,
                CompLoadTypeEnum.COAL_DUST,
                CompLoadTypeEnum.BulkGrain,
                CompLoadTypeEnum.HeavyBulk,
                CompLoadTypeEnum.STEEL_COILS_BULK,
                CompLoadTypeEnum.STEEL_COILS_SADDLE,
                CompLoadTypeEnum.STEEL_COILS_SKIDS,
                CompLoadTypeEnum.STEEL_PRODUCTS
            };
            return bulkLoads.Contains(compLoadType);
        }

        public static string GetCSISLoadConditionName(CLoadCondition csisLoadCondition)
        {
            return FEMCommands_LoadConditions.GetCSISLoadConditionName(csisLoadCondition);
        }

        /// <summary>
        /// A null condition or a null column gives (LoadingTypeEnum)0.
        /// </summary>
        public static LoadingTypeEnum GetCSISLoadConditionCondition(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;
            if (csisLoadCondition.IsmLoadingTypeNull())
                return 0;
            return (LoadingTypeEnum)(csisLoadCondition.mLoadingType);
        }

        /// <summary>
        /// A null condition or a null column gives (HSRLoadApplicationEnum)0.
        /// </summary>
        public static HSRLoadApplicationEnum GetCSISLoadConditionApplication(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;
            if (csisLoadCondition.IsmApplicationNull())
                return 0;
            return (HSRLoadApplicationEnum)(csisLoadCondition.mApplication);
        }

        /// <summary>
        /// A null condition or a null column gives (HSRDensityTypeEnum)0.
        /// </summary>
        public static HSRDensityTypeEnum GetCSISLoadConditionDensityType(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;
            if (csisLoadCondition.IsmDensityTypeNull())
                return 0;
            return (HSRDensityTypeEnum)(csisLoadCondition.mDensityType);
        }

        public static int GetCSISLoadConditionType(CLoadCondition csisLoadCondition)
        {
            return FEMCommands_LoadConditions.GetCSISLoadConditionType(csisLoadCondition);
        }

        /// <summary>
        /// Missing data counts as future trade (false). That decides which fraction sum and which
        /// life, age at conversion or design life, a condition is set against.
        /// </summary>
        protected static bool GetCSISLoadConditionPastOperation(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
                return false;
            if (loadingCondition.IsmPastOperationNull())
                return false;
            return loadingCondition.mPastOperation;
        }

        /// <summary>
        /// A null fraction counts as 0 in the fatigue sums.
        /// </summary>
        protected static double GetCSISLoadConditionFractionOfOperation(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
                return 0;
            if (loadingCondition.IsmFatiguePartOfTimeNull())
                return 0;
            return loadingCondition.mFatiguePartOfTime;
        }

        /// <summary>
        /// Returns 0 when the condition or its column is null.
        /// </summary>
        protected static double GetCSISLoadConditionYearsAtSea(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
                return 0;
            if (loadingCondition.IsmYearsAtSeaNull())
                return 0;
            return loadingCondition.mYearsAtSea;
        }
		
        /// <summary>
        /// The draught is returned as stored, not scaled. The null check is needed because a typed
        /// DataRow throws when a null column is read directly.
        /// </summary>
        protected double GetMouldedDraught()
        {
            if (_csisShip == null)
                return 0;
            double draught = 0;
            if (!_csisShip.ShipData.CVesselPrincipleDataAttr.IsmTNull())
                draught = _csisShip.ShipData.CVesselPrincipleDataAttr.mT;
            return draught;
        }

        /// <summary>
        /// Damaged draught, unscaled, or 0 when the ship or the column is missing.
        /// </summary>
        protected double GetDamagedDraught()
        {
            if (_csisShip == null)
                return 0;
            double draught = 0;
            if (!_csisShip.ShipData.CVesselPrincipleDataAttr.IsmDllNull())
                draught = _csisShip.ShipData.CVesselPrincipleDataAttr.mDll;
            return draught;
        }

        /// <summary>
        /// Unscaled, and compared unscaled in IsCSISCompartmentDoubleSideTank. GetFractionOfB
        /// multiplies it as well.
        /// </summary>
        protected double GetMouldedBreadth()
        {
            if (_csisShip == null)
                return 0;
            double breadth = 0;
            if (!_csisShip.ShipData.CVesselPrincipleDataAttr.IsmBNull())
                breadth = _csisShip.ShipData.CVesselPrincipleDataAttr.mB;
            return breadth;
        }

        /// <summary>
        /// Rule length, or 0 when it is missing.
        /// </summary>
        protected double GetRuleLength()
        {
            if (_csisShip == null)
                return 0;
            double length = 0;
            if (!_csisShip.ShipData.CVesselPrincipleDataAttr.IsmLruleNull())
                length = _csisShip.ShipData.CVesselPrincipleDataAttr.mLrule;
            return length;
        }

        /// <summary>
        /// Block coefficient, or 0 when it is missing.
        /// </summary>
        protected double GetBlockCoefficient()
        {
            if (_csisShip == null)
                return 0;
            double cb = 0;
            if (!_csisShip.ShipData.CVesselPrincipleDataAttr.IsmCbNull())
                cb = _csisShip.ShipData.CVesselPrincipleDataAttr.mCb;
            return cb;
        }

        /// <summary>
        /// This and the following ballast draught getters read the ship-data attribute row rather
        /// than the principal data. Each returns 0 when the value is missing.
        /// </summary>
        protected double GetMinimumDesignDraughtAP()
        {
            if (_csisShip == null)
                return 0;
            double draughtMA = 0;
            if (!_csisShip.ShipData.CVesselShipDataAttr.IsmTmaNull())
                draughtMA = _csisShip.ShipData.CVesselShipDataAttr.mTma;
            return draughtMA;
        }

        protected double GetMinimumDesignDraughtFP()
        {
            if (_csisShip == null)
                return 0;
            double draughtMF = 0;
            if (!_csisShip.ShipData.CVesselShipDataAttr.IsmTmfNull())
                draughtMF = _csisShip.ShipData.CVesselShipDataAttr.mTmf;
            return draughtMF;
        }

        protected double GetNormalBallastDraughtAP()
        {
            if (_csisShip == null)
                return 0;
            double draughtNBA = 0;
            if (!_csisShip.ShipData.CVesselShipDataAttr.IsmTnbaNull())
                draughtNBA = _csisShip.ShipData.CVesselShipDataAttr.mTnba;
            return draughtNBA;
        }

        protected double GetNormalBallastDraughtFP()
        {
            if (_csisShip == null)
                return 0;
            double draughtNBF = 0;
            if (!_csisShip.ShipData.CVesselShipDataAttr.IsmTnbfNull())
                draughtNBF = _csisShip.ShipData.CVesselShipDataAttr.mTnbf;
            return draughtNBF;
        }

        protected double GetHeavyBallastDraughtAP()
        {
            if (_csisShip == null)
                return 0;
            double draughtHBA = 0;
            if (!_csisShip.ShipData.CVesselShipDataAttr.IsmThbaNull())
                draughtHBA = _csisShip.ShipData.CVesselShipDataAttr.mThba;
            return draughtHBA;
        }

        protected double GetHeavyBallastDraughtFP()
        {
            if (_csisShip == null)
                return 0;
            double draughtHBF = 0;
            if (!_csisShip.ShipData.CVesselShipDataAttr.IsmThbfNull())
                draughtHBF = _csisShip.ShipData.CVesselShipDataAttr.mThbf;
            return draughtHBF;
        }

        /// <summary>
        /// The default is 3.0. The stored maximum replaces it only when the use flag is present and
        /// true and the value itself is not null.
        /// </summary>
        protected double GetMaxBulkCargoDensity()
        {
            double maxBulkCargoDensity = 3.0;
            if (_csisShip == null)
                return maxBulkCargoDensity;
            if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmUseMaxCargoDensityNull() &&
                _csisShip.ShipData.CVesselClassNotationsAttr.mUseMaxCargoDensity &&
                !_csisShip.ShipData.CVesselClassNotationsAttr.IsmMaxCargoDensityNull())
                maxBulkCargoDensity = _csisShip.ShipData.CVesselClassNotationsAttr.mMaxCargoDensity;
            return maxBulkCargoDensity;
        }

        /// <summary>
        /// Same rule as the overload above, with a caller-chosen default.
        /// </summary>
        protected double GetMaxBulkCargoDensity(double defaultDensity)
        {
            double maxBulkCargoDensity = defaultDensity;
            if (_csisShip == null)
                return maxBulkCargoDensity;
            if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmUseMaxCargoDensityNull() &&
                _csisShip.ShipData.CVesselClassNotationsAttr.mUseMaxCargoDensity &&
                !_csisShip.ShipData.CVesselClassNotationsAttr.IsmMaxCargoDensityNull())
                maxBulkCargoDensity = _csisShip.ShipData.CVesselClassNotationsAttr.mMaxCargoDensity;
            return maxBulkCargoDensity;
        }

        /// <summary>
        /// Returns false when the ship or the flag is missing.
        /// </summary>
        protected bool GetAlternateBulkCargoDensityLessThan1p78()
        {
            if (_csisShip == null)
                return false;
            bool alternateDensity = false;
            if (!_csisShip.ShipData.CVesselShipDataAttr.IsmAlternateDensityLE1p78Null())
                alternateDensity = _csisShip.ShipData.CVesselShipDataAttr.mAlternateDensityLE1p78;
            return alternateDensity;
        }

        /// <summary>
        /// The design life in the same units as the stored column. CalculateFatigueYearsAtSea
        /// multiplies future-trade fractions by it.
        /// </summary>
        public double GetFatigueDesignLife()
        {
            if (_csisShip == null)
                return 0;
            double designLife = 0;
            if (!_csisShip.ShipData.CVesselShipDataAttr.IsmFatDesignlifeNull())
                designLife = _csisShip.ShipData.CVesselShipDataAttr.mFatDesignlife;
            return designLife;
        }

        /// <summary>
        /// Previous-trade fractions are multiplied by this age in CalculateFatigueYearsAtSea.
        /// </summary>
        public double GetAgeAtConversion()
        {
            if (_csisShip == null)
                return 0;
            double ageAtConversion = 0;
            if (!_csisShip.ShipData.CVesselShipDataAttr.IsmAgeAtConversionNull())
                ageAtConversion = _csisShip.ShipData.CVesselShipDataAttr.mAgeAtConversion;
            return ageAtConversion;
        }

        /// <summary>
        /// UpdateFatiguePastOperationLoadingConditionsMessage calls this virtual overload, so in
        /// this base age at conversion is never applied there.
        /// </summary>
        public virtual bool GetConversion(bool checkLoadingConditions)
        {
            // Need to override in MELVENIX because BC-A rules are currently not prepared for conversions.
            return false;
        }

        /// <summary>
        /// Conversion is true if an offshore ship has the conversion flag set, or, when
        /// checkLoadingConditions is true, if any loading condition of the given type is marked as
        /// previous trade.
        /// </summary>
        protected bool GetConversion(bool checkLoadingConditions,
            LoadConditionTypeEnum loadingConditionType)
        {
            if (_csisShip == null)
                return false;
            bool conversion = false;
            // Reading OffshoreShip builds ShipHM if it does not exist yet.
            if (OffshoreShip)
            {
                if (!_csisShip.ShipData.CVesselShipDataAttr.IsmConversionNull())
                    conversion = _csisShip.ShipData.CVesselShipDataAttr.mConversion;
            }
            // The loading-condition scan runs only if the flag has not already decided the result.
            if (!conversion && checkLoadingConditions)
            {
                bool pastOperationFound = false;
                List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
                GetLoadingConditions((int)loadingConditionType, loadingConditions);
                foreach (CLoadCondition loadCondition in loadingConditions)
                {
                    if (GetCSISLoadConditionPastOperation(loadCondition))
                        pastOperationFound = true;
                }
                if (pastOperationFound)
                    conversion = true;
            }
            return conversion;
        }

        /// <summary>
        /// Reads _csisShip without a null check and returns 0 when the column is null.
        /// </summary>
        protected int RuleEdition
        {
            get
            {
                int ruleEdition = 0;
                if (!_csisShip.ShipData.CVesselPrincipleDataAttr.IsmRuleEditionNull())
                    ruleEdition = _csisShip.ShipData.CVesselPrincipleDataAttr.mRuleEdition;
                return ruleEdition;
            }
        }

        /// <summary>
        /// The bulk carrier notation as an integer; 0 when the column is null.
        /// </summary>
        public int ClassNotationBulkCarrier
        {
            get
            {
                int bulkCarrier = 0;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmBulkCarrierNull())
                    bulkCarrier = _csisShip.ShipData.CVesselClassNotationsAttr.mBulkCarrier;
                return bulkCarrier;
            }
        }

        /// <summary>
        /// Requires both a bulk carrier notation greater than 0 and the combination flag. Either
        /// one alone gives false.
        /// </summary>
        public bool ClassNotationCombinationCarrier
        {
            get
            {
                bool combinationCarrier = false;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmCombinationCarrierNull())
                    combinationCarrier = _csisShip.ShipData.CVesselClassNotationsAttr.mCombinationCarrier;
                return (ClassNotationBulkCarrier > 0) && combinationCarrier;
            }
        }

        /// <summary>
        /// The tanker notation as an integer; 0 when the column is null.
        /// </summary>
        public int ClassNotationTanker
        {
            get
            {
                int tanker = 0;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmTankerNull())
                    tanker = _csisShip.ShipData.CVesselClassNotationsAttr.mTanker;
                return tanker;
            }
        }

        /// <summary>
        /// Ore notation flag, or false when the column is null.
        /// </summary>
        public bool ClassNotationOreCarrier
        {
            get
            {
                bool oreCarrier = false;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmOreNull())
                    oreCarrier = _csisShip.ShipData.CVesselClassNotationsAttr.mOre;
                return oreCarrier;
            }
        }

        /// <summary>
        /// Barge notation flag, or false when the column is null.
        /// </summary>
        public bool ClassNotationBarge
        {
            get
            {
                bool barge = false;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmBargeNull())
                    barge = _csisShip.ShipData.CVesselClassNotationsAttr.mBarge;
                return barge;
            }
        }

        /// <summary>
        /// Container notation flag, or false when the column is null.
        /// </summary>
        public bool ClassNotationContainerCarrier
        {
            get
            {
                bool containerCarrier = false;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmContainerNull())
                    containerCarrier = _csisShip.ShipData.CVesselClassNotationsAttr.mContainer;
                return containerCarrier;
            }
        }

        /// <summary>
        /// Under 1A1 rules the stored offshore flag decides. Under the offshore rule set only
        /// production and storage units count. Under any other rules the result is false.
        /// </summary>
        public bool OffshoreShip
        {
            get
            {
                bool offShoreShip = false;
                if (ShipHM.ApplicableRules.Is1A1)
                {
                    if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmOffshoreShipNull())
                        offShoreShip = _csisShip.ShipData.CVesselClassNotationsAttr.mOffshoreShip;
                }
                else if(ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
                {
                    if(ShipHM.ApplicableRules.IsProductionAndStorageUnit)
                        offShoreShip = true;
                }
                return offShoreShip;
            }
        }
        #endregion

        #region Get curve data functions
        /// <summary>
        /// Appends every still-water bending curve of shipType that has a condition set. With
        /// fatigue true only Fatigue-condition curves are kept; otherwise all the others are kept.
        /// The count returned includes entries already in the list.
        /// </summary>
        protected int GetStillWaterBendingMomentCurves(string shipType, bool fatigue,
            List<CMomentAndShearForceCurves> curves)
        {
            if (curves == null)
                return 0;
            if (_csisShip == null)
                return 0;
            foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
            {
                CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                // A row with any of these columns null is skipped, because reading a null typed
                // column would throw.
                if (myCurve.IsmShipTypeNull() || myCurve.mShipType != shipType)
                    continue;
                if (myCurve.IsmBendingOrShearNull() ||
                    myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.Bending)
                    continue;
                if (myCurve.IsmStillWaterOrWaveNull() ||
                    myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Stillwater)
                    continue;
                if (myCurve.IsmConditionNull())
                    continue;
                if (fatigue)
                {
                    if (myCurve.mCondition == (string)CSRCurveCondition.Fatigue)
                        curves.Add(myCurve);
                }
                else
                {
                    if (myCurve.mCondition != (string)CSRCurveCondition.Fatigue)
                        curves.Add(myCurve);
                }
            }
            return curves.Count;
        }

        /// <summary>
        /// Keeps scanning after a match, so if several rows fit, the last one in table order is
        /// returned.
        /// </summary>
        protected CMomentAndShearForceCurves GetStillWaterBendingMomentCurve(string shipType, string condition, string hogOrsag)
        {
            if (_csisShip == null)
                return null;
            CMomentAndShearForceCurves curve = null;
            foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
            {
                CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                if (myCurve.IsmShipTypeNull() || myCurve.mShipType != shipType)
                    continue;
                if (myCurve.IsmBendingOrShearNull() ||
                    myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.Bending)
                    continue;
                if (myCurve.IsmStillWaterOrWaveNull() ||
                    myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Stillwater)
                    continue;
                if (myCurve.IsmConditionNull())
                    continue;
                if (myCurve.mCondition != condition)
                    continue;
                if (myCurve.IsmHogOrSagNull())
                    continue;
                if (myCurve.mHogOrSag != hogOrsag)
                    continue;
                curve = myCurve;
            }
            return curve;
        }

        public CMomentAndShearForceCurves GetStillWaterBendingMomentCurve(string typeString)
        {
            if (_csisShip == null)
                return null;
            if (typeString == "")
                return null;
            if (typeString == "<none>")
                return null;
            CMomentAndShearForceCurves curve = null;
            char[] delimiterChars = { ',' };
            string[] types = typeString.Split(delimiterChars);

            // Fewer than three fields matches nothing. A key with more than four fields falls into
            // the else branch below and ignores the index.
            if ((types != null) && (types.Length > 2))
            {
                foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
                {
                    CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                    if (myCurve.IsmShipTypeNull() || myCurve.mShipType != types[0])
                        continue;
                    if (myCurve.IsmBendingOrShearNull() ||
                        myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.Bending)
                        continue;
                    if (myCurve.IsmStillWaterOrWaveNull() ||
                        myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Stillwater)
                        continue;
                    if (myCurve.IsmConditionNull())
                        continue;
                    if (myCurve.mCondition != types[1])
                        continue;
                    if (myCurve.IsmHogOrSagNull())
                        continue;
                    if (myCurve.mHogOrSag != types[2])
                        continue;
                    // The index is compared as text against mIndex.ToString(), so "2" matches but
                    // "02" does not. Rows without an index never match a four-field key.
                    if (types.Length == 4)
                    {
                        if (!myCurve.IsmIndexNull())
                        {
                            if (myCurve.mIndex.ToString() == types[3])
                                curve = myCurve;
                        }
                    }
                    else
                        curve = myCurve;
                }
            }
            return curve;
        }

        /// <summary>
        /// Uses the single still-water curve key stored on the condition.
        /// </summary>
        public CMomentAndShearForceCurves GetStillWaterBendingMomentCurve(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
                return null;
            if (loadingCondition.IsmStillWaterBMCurveNull())
                return null;
            return GetStillWaterBendingMomentCurve(loadingCondition.mStillWaterBMCurve);
        }

        /// <summary>
        /// Sagging and Hogging read separate keys. Any other enum value returns null.
        /// </summary>
        public CMomentAndShearForceCurves GetStillWaterBendingMomentCurve(CLoadCondition loadingCondition,
            CSRCurveHogOrSag hogOrSag)
        {
            if (loadingCondition == null)
                return null;
            CMomentAndShearForceCurves curve = null;
            if (hogOrSag == CSRCurveHogOrSag.Sagging)
            {
                if (!loadingCondition.IsmStillWaterBMCurveSagNull())
                    curve = GetStillWaterBendingMomentCurve(loadingCondition.mStillWaterBMCurveSag);
            }
            else if (hogOrSag == CSRCurveHogOrSag.Hogging)
            {
                if (!loadingCondition.IsmStillWaterBMCurveHogNull())
                    curve = GetStillWaterBendingMomentCurve(loadingCondition.mStillWaterBMCurveHog);
            }
            return curve;
        }

        /// <summary>
        /// Same as the still-water version but filters on Wave curves.
        /// </summary>
        protected int GetWaveBendingMomentCurves(string shipType, bool fatigue,
            List<CMomentAndShearForceCurves> curves)
        {
            if (curves == null)
                return 0;
            if (_csisShip == null)
                return 0;
            foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
            {
                CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                if (myCurve.IsmShipTypeNull() || myCurve.mShipType != shipType)
                    continue;
                if (myCurve.IsmBendingOrShearNull() ||
                    myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.Bending)
                    continue;
                if (myCurve.IsmStillWaterOrWaveNull() ||
                    myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Wave)
                    continue;
                if (myCurve.IsmConditionNull())
                    continue;
                if (fatigue)
                {
                    if (myCurve.mCondition == (string)CSRCurveCondition.Fatigue)
                        curves.Add(myCurve);
                }
                else
                {
                    if (myCurve.mCondition != (string)CSRCurveCondition.Fatigue)
                        curves.Add(myCurve);
                }
            }
            return curves.Count;
        }

        /// <summary>
        /// The last matching row wins, as in the still-water lookup.
        /// </summary>
        protected CMomentAndShearForceCurves GetWaveBendingMomentCurve(string shipType, string condition, string hogOrsag)
        {
            if (_csisShip == null)
                return null;
            CMomentAndShearForceCurves curve = null;
            foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
            {
                CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                if (myCurve.IsmShipTypeNull() || myCurve.mShipType != shipType)
                    continue;
                if (myCurve.IsmBendingOrShearNull() ||
                    myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.Bending)
                    continue;
                if (myCurve.IsmStillWaterOrWaveNull() ||
                    myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Wave)
                    continue;
                if (myCurve.IsmConditionNull())
                    continue;
                if (myCurve.mCondition != condition)
                    continue;
                if (myCurve.IsmHogOrSagNull())
                    continue;
                if (myCurve.mHogOrSag != hogOrsag)
                    continue;
                curve = myCurve;
            }
            return curve;
        }

        /// <summary>
        /// Same key parsing as the still-water lookup, with the Wave filter.
        /// </summary>
        public CMomentAndShearForceCurves GetWaveBendingMomentCurve(string typeString)
        {
            if (_csisShip == null)
                return null;
            if (typeString == "")
                return null;
            if (typeString == "<none>")
                return null;
            CMomentAndShearForceCurves curve = null;
            char[] delimiterChars = { ',' };
            string[] types = typeString.Split(delimiterChars);

            if ((types != null) && (types.Length > 2))
            {
                foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
                {
                    CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                    if (myCurve.IsmShipTypeNull() || myCurve.mShipType != types[0])
                        continue;
                    if (myCurve.IsmBendingOrShearNull() ||
                        myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.Bending)
                        continue;
                    if (myCurve.IsmStillWaterOrWaveNull() ||
                        myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Wave)
                        continue;
                    if (myCurve.IsmConditionNull())
                        continue;
                    if (myCurve.mCondition != types[1])
                        continue;
                    if (myCurve.IsmHogOrSagNull())
                        continue;
                    if (myCurve.mHogOrSag != types[2])
                        continue;
                    if (types.Length == 4)
                    {
                        if (!myCurve.IsmIndexNull())
                        {
                            if (myCurve.mIndex.ToString() == types[3])
                                curve = myCurve;
                        }
                    }
                    else
                        curve = myCurve;
                }
            }
            return curve;
        }

        /// <summary>
        /// Uses the single wave curve key stored on the condition.
        /// </summary>
        public CMomentAndShearForceCurves GetWaveBendingMomentCurve(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
                return null;
            if (loadingCondition.IsmWaveBMCurveNull())
                return null;
            return GetWaveBendingMomentCurve(loadingCondition.mWaveBMCurve);
        }

        /// <summary>
        /// Only Sagging and Hogging are resolved; other values return null.
        /// </summary>
        public CMomentAndShearForceCurves GetWaveBendingMomentCurve(CLoadCondition loadingCondition,
            CSRCurveHogOrSag hogOrSag)
        {
            if (loadingCondition == null)
                return null;
            CMomentAndShearForceCurves curve = null;
            if (hogOrSag == CSRCurveHogOrSag.Sagging)
            {
                if (!loadingCondition.IsmWaveBMCurveSagNull())
                    curve = GetWaveBendingMomentCurve(loadingCondition.mWaveBMCurveSag);
            }
            else if (hogOrSag == CSRCurveHogOrSag.Hogging)
            {
                if (!loadingCondition.IsmWaveBMCurveHogNull())
                    curve = GetWaveBendingMomentCurve(loadingCondition.mWaveBMCurveHog);
            }
            return curve;
        }

        /// <summary>
        /// Filters on Bending and Wave, the same as GetWaveBendingMomentCurve, so which curve it
        /// finds depends only on the key stored in mHorizontalWaveBMCurve.
        /// </summary>
        public CMomentAndShearForceCurves GetWaveHorizontalMomentCurve(string typeString)
        {
            if (_csisShip == null)
                return null;
            if (typeString == "")
                return null;
            if (typeString == "<none>")
                return null;
            CMomentAndShearForceCurves curve = null;
            char[] delimiterChars = { ',' };
            string[] types = typeString.Split(delimiterChars);

            if ((types != null) && (types.Length > 2))
            {
                foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
                {
                    CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                    if (myCurve.IsmShipTypeNull() || myCurve.mShipType != types[0])
                        continue;
                    if (myCurve.IsmBendingOrShearNull() ||
                        myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.Bending)
                        continue;
                    if (myCurve.IsmStillWaterOrWaveNull() ||
                        myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Wave)
                        continue;
                    if (myCurve.IsmConditionNull())
                        continue;
                    if (myCurve.mCondition != types[1])
                        continue;
                    if (myCurve.IsmHogOrSagNull())
                        continue;
                    if (myCurve.mHogOrSag != types[2])
                        continue;
                    if (types.Length == 4)
                    {
                        if (!myCurve.IsmIndexNull())
                        {
                            if (myCurve.mIndex.ToString() == types[3])
                                curve = myCurve;
                        }
                    }
                    else
                        curve = myCurve;
                }
            }
            return curve;
        }

        /// <summary>
        /// Returns null when the horizontal key is null.
        /// </summary>
        public CMomentAndShearForceCurves GetWaveHorizontalMomentCurve(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
                return null;
            if (loadingCondition.IsmHorizontalWaveBMCurveNull())
                return null;
            return GetWaveHorizontalMomentCurve(loadingCondition.mHorizontalWaveBMCurve);
        }

        /// <summary>
        /// Same parsing, but selects Shear rows of still-water type.
        /// </summary>
        public CMomentAndShearForceCurves GetStillWaterShearForceCurve(string typeString)
        {
            if (_csisShip == null)
                return null;
            if (typeString == "")
                return null;
            if (typeString == "<none>")
                return null;
            CMomentAndShearForceCurves curve = null;
            char[] delimiterChars = { ',' };
            string[] types = typeString.Split(delimiterChars);

            if ((types != null) && (types.Length > 2))
            {
                foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
                {
                    CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                    if (myCurve.IsmShipTypeNull() || myCurve.mShipType != types[0])
                        continue;
                    if (myCurve.IsmBendingOrShearNull() ||
                        myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.Shear)
                        continue;
                    if (myCurve.IsmStillWaterOrWaveNull() ||
                        myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Stillwater)
                        continue;
                    if (myCurve.IsmConditionNull())
                        continue;
                    if (myCurve.mCondition != types[1])
                        continue;
                    if (myCurve.IsmHogOrSagNull())
                        continue;
                    if (myCurve.mHogOrSag != types[2])
                        continue;
                    if (types.Length == 4)
                    {
                        if (!myCurve.IsmIndexNull())
                        {
                            if (myCurve.mIndex.ToString() == types[3])
                                curve = myCurve;
                        }
                    }
                    else
                        curve = myCurve;
                }
            }
            return curve;
        }

        /// <summary>
        /// Shear curves are chosen with Positive and Negative. Sagging, Hogging and other values
        /// return null.
        /// </summary>
        public CMomentAndShearForceCurves GetStillWaterShearForceCurve(CLoadCondition loadingCondition,
            CSRCurveHogOrSag hogOrSag)
        {
            if (loadingCondition == null)
                return null;
            CMomentAndShearForceCurves curve = null;
            if (hogOrSag == CSRCurveHogOrSag.Positive)
            {
                if (!loadingCondition.IsmVerticalStillwaterSFCurvePosNull())
                    curve = GetStillWaterShearForceCurve(loadingCondition.mVerticalStillwaterSFCurvePos);
            }
            else if (hogOrSag == CSRCurveHogOrSag.Negative)
            {
                if (!loadingCondition.IsmVerticalStillwaterSFCurveNegNull())
                    curve = GetStillWaterShearForceCurve(loadingCondition.mVerticalStillwaterSFCurveNeg);
            }
            return curve;
        }

        /// <summary>
        /// Shear rows of wave type.
        /// </summary>
        public CMomentAndShearForceCurves GetWaveShearForceCurve(string typeString)
        {
            if (_csisShip == null)
                return null;
            if (typeString == "")
                return null;
            if (typeString == "<none>")
                return null;
            CMomentAndShearForceCurves curve = null;
            char[] delimiterChars = { ',' };
            string[] types = typeString.Split(delimiterChars);

            if ((types != null) && (types.Length > 2))
            {
                foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
                {
                    CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                    if (myCurve.IsmShipTypeNull() || myCurve.mShipType != types[0])
                        continue;
                    if (myCurve.IsmBendingOrShearNull() ||
                        myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.Shear)
                        continue;
                    if (myCurve.IsmStillWaterOrWaveNull() ||
                        myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Wave)
                        continue;
                    if (myCurve.IsmConditionNull())
                        continue;
                    if (myCurve.mCondition != types[1])
                        continue;
                    if (myCurve.IsmHogOrSagNull())
                        continue;
                    if (myCurve.mHogOrSag != types[2])
                        continue;
                    if (types.Length == 4)
                    {
                        if (!myCurve.IsmIndexNull())
                        {
                            if (myCurve.mIndex.ToString() == types[3])
                                curve = myCurve;
                        }
                    }
                    else
                        curve = myCurve;
                }
            }
            return curve;
        }

        /// <summary>
        /// Positive and Negative each read their own stored key.
        /// </summary>
        public CMomentAndShearForceCurves GetWaveShearForceCurve(CLoadCondition loadingCondition,
            CSRCurveHogOrSag hogOrSag)
        {
            if (loadingCondition == null)
                return null;
            CMomentAndShearForceCurves curve = null;
            if (hogOrSag == CSRCurveHogOrSag.Positive)
            {
                if (!loadingCondition.IsmVerticalWaveSFCurvePosNull())
                    curve = GetWaveShearForceCurve(loadingCondition.mVerticalWaveSFCurvePos);
            }
            else if (hogOrSag == CSRCurveHogOrSag.Negative)
            {
                if (!loadingCondition.IsmVerticalWaveSFCurveNegNull())
                    curve = GetWaveShearForceCurve(loadingCondition.mVerticalWaveSFCurveNeg);
            }
            return curve;
        }

        /// <summary>
        /// Filters on Bending and Stillwater, the same as the still-water bending lookup, so the
        /// key stored for torsion picks the row.
        /// </summary>
        public CMomentAndShearForceCurves GetStillWaterTorsionMomentCurve(string typeString)
        {
            if (_csisShip == null)
                return null;
            if (typeString == "")
                return null;
            if (typeString == "<none>")
                return null;
            CMomentAndShearForceCurves curve = null;
            char[] delimiterChars = { ',' };
            string[] types = typeString.Split(delimiterChars);

            if ((types != null) && (types.Length > 2))
            {
                foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
                {
                    CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                    if (myCurve.IsmShipTypeNull() || myCurve.mShipType != types[0])
                        continue;
                    if (myCurve.IsmBendingOrShearNull() ||
                        myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.Bending)
                        continue;
                    if (myCurve.IsmStillWaterOrWaveNull() ||
                        myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Stillwater)
                        continue;
                    if (myCurve.IsmConditionNull())
                        continue;
                    if (myCurve.mCondition != types[1])
                        continue;
                    if (myCurve.IsmHogOrSagNull())
                        continue;
                    if (myCurve.mHogOrSag != types[2])
                        continue;
                    if (types.Length == 4)
                    {
                        if (!myCurve.IsmIndexNull())
                        {
                            if (myCurve.mIndex.ToString() == types[3])
                                curve = myCurve;
                        }
                    }
                    else
                        curve = myCurve;
                }
            }
            return curve;
        }

        /// <summary>
        /// Returns null when the torsion key is null.
        /// </summary>
        public CMomentAndShearForceCurves GetStillWaterTorsionMomentCurve(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
                return null;
            if (loadingCondition.IsmStillwaterTorsionCurveNull())
                return null;
            return GetStillWaterTorsionMomentCurve(loadingCondition.mStillwaterTorsionCurve);
        }

        /// <summary>
        /// Filters on Bending and Wave, like GetWaveBendingMomentCurve.
        /// </summary>
        public CMomentAndShearForceCurves GetWaveTorsionMomentCurve(string typeString)
        {
            if (_csisShip == null)
                return null;
            if (typeString == "")
                return null;
            if (typeString == "<none>")
                return null;
            CMomentAndShearForceCurves curve = null;
            char[] delimiterChars = { ',' };
            string[] types = typeString.Split(delimiterChars);

            if ((types != null) && (types.Length > 2))
            {
                foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
                {
                    CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                    if (myCurve.IsmShipTypeNull() || myCurve.mShipType != types[0])
                        continue;
                    if (myCurve.IsmBendingOrShearNull() ||
                        myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.Bending)
                        continue;
                    if (myCurve.IsmStillWaterOrWaveNull() ||
                        myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Wave)
                        continue;
                    if (myCurve.IsmConditionNull())
                        continue;
                    if (myCurve.mCondition != types[1])
                        continue;
                    if (myCurve.IsmHogOrSagNull())
                        continue;
                    if (myCurve.mHogOrSag != types[2])
                        continue;
                    if (types.Length == 4)
                    {
                        if (!myCurve.IsmIndexNull())
                        {
                            if (myCurve.mIndex.ToString() == types[3])
                                curve = myCurve;
                        }
                    }
                    else
                        curve = myCurve;
                }
            }
            return curve;
        }

        /// <summary>
        /// Returns null when the wave torsion key is null.
        /// </summary>
        public CMomentAndShearForceCurves GetWaveTorsionMomentCurve(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
                return null;
            if (loadingCondition.IsmWaveTorsionCurveNull())
                return null;
            return GetWaveTorsionMomentCurve(loadingCondition.mWaveTorsionCurve);
        }

        /// <summary>
        /// Selects BiMoment rows of wave type.
        /// </summary>
        public CMomentAndShearForceCurves GetBiMomentCurve(string typeString)
        {
            if (_csisShip == null)
                return null;
            if (typeString == "")
                return null;
            if (typeString == "<none>")
                return null;
            CMomentAndShearForceCurves curve = null;
            char[] delimiterChars = { ',' };
            string[] types = typeString.Split(delimiterChars);

            if ((types != null) && (types.Length > 2))
            {
                foreach (System.Data.DataRow row in _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select())
                {
                    CMomentAndShearForceCurves myCurve = (CMomentAndShearForceCurves)row;
                    if (myCurve.IsmShipTypeNull() || myCurve.mShipType != types[0])
                        continue;
                    if (myCurve.IsmBendingOrShearNull() ||
                        myCurve.mBendingOrShear != (string)CSRCurveBendingOrShear.BiMoment)
                        continue;
                    if (myCurve.IsmStillWaterOrWaveNull() ||
                        myCurve.mStillWaterOrWave != (string)CSRCurveStillwaterOrWave.Wave)
                        continue;
                    if (myCurve.IsmConditionNull())
                        continue;
                    if (myCurve.mCondition != types[1])
                        continue;
                    if (myCurve.IsmHogOrSagNull())
                        continue;
                    if (myCurve.mHogOrSag != types[2])
                        continue;
                    if (types.Length == 4)
                    {
                        if (!myCurve.IsmIndexNull())
                        {
                            if (myCurve.mIndex.ToString() == types[3])
                                curve = myCurve;
                        }
                    }
                    else
                        curve = myCurve;
                }
            }
            return curve;
        }

        /// <summary>
        /// Each of the eight bimoment cases reads its own key column. Any other enum value returns
        /// null.
        /// </summary>
        public CMomentAndShearForceCurves GetBiMomentCurve(CLoadCondition loadingCondition,
            CSRCurveHogOrSag hogOrSag)
        {
            if (loadingCondition == null)
                return null;
            CMomentAndShearForceCurves curve = null;
            if (hogOrSag == CSRCurveHogOrSag.BiMoment_OST_1P)
            {
                if (!loadingCondition.IsmBiMoment_OST_1PNull())
                    curve = GetBiMomentCurve(loadingCondition.mBiMoment_OST_1P);
            }
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OST_2P)
            {
                if (!loadingCondition.IsmBiMoment_OST_2PNull())
                    curve = GetBiMomentCurve(loadingCondition.mBiMoment_OST_2P);
            }
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OST_1S)
            {
                if (!loadingCondition.IsmBiMoment_OST_1SNull())
                    curve = GetBiMomentCurve(loadingCondition.mBiMoment_OST_1S);
            }
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OST_2S)
            {
                if (!loadingCondition.IsmBiMoment_OST_2SNull())
                    curve = GetBiMomentCurve(loadingCondition.mBiMoment_OST_2S);
            }
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OSA_1P)
            {
                if (!loadingCondition.IsmBiMoment_OSA_1PNull())
                    curve = GetBiMomentCurve(loadingCondition.mBiMoment_OSA_1P);
            }
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OSA_2P)
            {
                if (!loadingCondition.IsmBiMoment_OSA_2PNull())
                    curve = GetBiMomentCurve(loadingCondition.mBiMoment_OSA_2P);
            }
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OSA_1S)
            {
                if (!loadingCondition.IsmBiMoment_OSA_1SNull())
                    curve = GetBiMomentCurve(loadingCondition.mBiMoment_OSA_1S);
            }
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OSA_2S)
            {
                if (!loadingCondition.IsmBiMoment_OSA_2SNull())
                    curve = GetBiMomentCurve(loadingCondition.mBiMoment_OSA_2S);
            }
            
            return curve;
        }
        #endregion

        #region Set curve data functions
        public void SetStillWaterBendingMomentCurve(CLoadCondition loadingCondition,
            CMomentAndShearForceCurves curve)
        {
            if (loadingCondition == null)
                return;

            string curveString = GetHullGirderLoadCurveTypeString(curve);
            loadingCondition.mStillWaterBMCurve = curveString;
        }

        /// <summary>
        /// Sagging writes the sag key; every other value, Positive included, writes the hog key.
        /// </summary>
        public void SetStillWaterBendingMomentCurve(CLoadCondition loadingCondition,
            CMomentAndShearForceCurves curve, CSRCurveHogOrSag hogOrSag)
        {
            if (loadingCondition == null)
                return;

            string curveString = GetHullGirderLoadCurveTypeString(curve);
            if (hogOrSag == CSRCurveHogOrSag.Sagging)
                loadingCondition.mStillWaterBMCurveSag = curveString;
            else
                loadingCondition.mStillWaterBMCurveHog = curveString;
        }

        /// <summary>
        /// Writes the wave bending key.
        /// </summary>
        public void SetWaveBendingMomentCurve(CLoadCondition loadingCondition,
            CMomentAndShearForceCurves curve)
        {
            if (loadingCondition == null)
                return;

            string curveString = GetHullGirderLoadCurveTypeString(curve);
            loadingCondition.mWaveBMCurve = curveString;
        }

        /// <summary>
        /// Non-Sagging values write the hog key, as in the still-water setter.
        /// </summary>
        public void SetWaveBendingMomentCurve(CLoadCondition loadingCondition,
            CMomentAndShearForceCurves curve, CSRCurveHogOrSag hogOrSag)
        {
            if (loadingCondition == null)
                return;

            string curveString = GetHullGirderLoadCurveTypeString(curve);
            if (hogOrSag == CSRCurveHogOrSag.Sagging)
                loadingCondition.mWaveBMCurveSag = curveString;
            else
                loadingCondition.mWaveBMCurveHog = curveString;
        }

        /// <summary>
        /// Writes the horizontal wave key.
        /// </summary>
        public void SetWaveHorizontalMomentCurve(CLoadCondition loadingCondition, CMomentAndShearForceCurves curve)
        {
            if (loadingCondition == null)
                return;

            string curveString = GetHullGirderLoadCurveTypeString(curve);
            loadingCondition.mHorizontalWaveBMCurve = curveString;
        }

        /// <summary>
        /// Only Positive and Negative write anything. Other values leave the condition unchanged.
        /// </summary>
        public void SetStillWaterShearForceCurve(CLoadCondition loadingCondition,
            CMomentAndShearForceCurves curve, CSRCurveHogOrSag hogOrSag)
        {
            if (loadingCondition == null)
                return;

            string curveString = GetHullGirderLoadCurveTypeString(curve);
            if (hogOrSag == CSRCurveHogOrSag.Positive)
                loadingCondition.mVerticalStillwaterSFCurvePos = curveString;
            else if (hogOrSag == CSRCurveHogOrSag.Negative)
                loadingCondition.mVerticalStillwaterSFCurveNeg = curveString;
        }

        /// <summary>
        /// Only Positive and Negative write anything here too.
        /// </summary>
        public void SetWaveShearForceCurve(CLoadCondition loadingCondition,
            CMomentAndShearForceCurves curve, CSRCurveHogOrSag hogOrSag)
        {
            if (loadingCondition == null)
                return;

            string curveString = GetHullGirderLoadCurveTypeString(curve);
            if (hogOrSag == CSRCurveHogOrSag.Positive)
                loadingCondition.mVerticalWaveSFCurvePos = curveString;
            else if (hogOrSag == CSRCurveHogOrSag.Negative)
                loadingCondition.mVerticalWaveSFCurveNeg = curveString;
        }

        /// <summary>
        /// Writes the still-water torsion key.
        /// </summary>
        public void SetStillWaterTorsionCurve(CLoadCondition loadingCondition, CMomentAndShearForceCurves curve)
        {
            if (loadingCondition == null)
                return;

            string curveString = GetHullGirderLoadCurveTypeString(curve);
            loadingCondition.mStillwaterTorsionCurve = curveString;
        }

        /// <summary>
        /// Writes the wave torsion key.
        /// </summary>
        public void SetWaveTorsionCurve(CLoadCondition loadingCondition, CMomentAndShearForceCurves curve)
        {
            if (loadingCondition == null)
                return;

            string curveString = GetHullGirderLoadCurveTypeString(curve);
            loadingCondition.mWaveTorsionCurve = curveString;
        }

        /// <summary>
        /// An enum value outside the eight bimoment cases writes nothing.
        /// </summary>
        public void SetBiMomentCurve(CLoadCondition loadingCondition, CMomentAndShearForceCurves curve,
            CSRCurveHogOrSag hogOrSag)
        {
            if (loadingCondition == null)
                return;

            string curveString = GetHullGirderLoadCurveTypeString(curve);
            if (hogOrSag == CSRCurveHogOrSag.BiMoment_OST_1P)
                loadingCondition.mBiMoment_OST_1P = curveString;
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OST_2P)
                loadingCondition.mBiMoment_OST_2P = curveString;
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OST_1S)
                loadingCondition.mBiMoment_OST_1S = curveString;
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OST_2S)
                loadingCondition.mBiMoment_OST_2S = curveString;
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OSA_1P)
                loadingCondition.mBiMoment_OSA_1P = curveString;
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OSA_2P)
                loadingCondition.mBiMoment_OSA_2P = curveString;
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OSA_1S)
                loadingCondition.mBiMoment_OSA_1S = curveString;
            else if (hogOrSag == CSRCurveHogOrSag.BiMoment_OSA_2S)
                loadingCondition.mBiMoment_OSA_2S = curveString;
        }
        #endregion

        #region Virtue bending moment and shear force curve functions
        public virtual string GetHullGirderLoadCurveTypeString(CMomentAndShearForceCurves curve)
        {
            string curveString = "<none>";
            if (curve != null)
            {
                if (!curve.IsmConditionNull() && !curve.IsmHogOrSagNull())
                {
                    curveString = curve.mShipType + "," + curve.mCondition + "," + curve.mHogOrSag;
                    if (!curve.IsmIndexNull())
                        curveString = curveString + "," + curve.mIndex.ToString();
                }
            }
            return curveString;
        }

        /// <summary>
        /// A text for display, not a lookup key: condition and hog/sag joined by " - ". The index
        /// is shown only for UserDefined curves.
        /// </summary>
        public virtual string GetStillWaterBendingMomentCurveDisplayString(CMomentAndShearForceCurves curve)
        {
            string curveString = "<none>";
            if (curve != null)
            {
                if (!curve.IsmConditionNull() && !curve.IsmHogOrSagNull())
                {
                    curveString = curve.mCondition + " - " + curve.mHogOrSag;
                    if (curve.mHogOrSag == (string)CSRCurveHogOrSag.UserDefined)
                    {
                        if (!curve.IsmIndexNull())
                            curveString = curveString + " - " + curve.mIndex.ToString();
                    }
                }
            }
            return curveString;
        }

        /// <summary>
        /// Returns an empty string, never null, for a null curve or description.
        /// </summary>
        public string GetCurveDescription(CMomentAndShearForceCurves curve)
        {
            if (curve == null)
                return "";
            if (curve.IsmDescriptionNull())
                return "";
            return curve.mDescription;
        }

        /// <summary>
        /// These description helpers resolve the key with the matching lookup. An unresolved key
        /// gives an empty string.
        /// </summary>
        public string GetStillWaterBendingMomentCurveDescription(string typeString)
        {
            CMomentAndShearForceCurves curve = GetStillWaterBendingMomentCurve(typeString);
            return GetCurveDescription(curve);
        }

        public string GetWaveBendingMomentCurveDescription(string typeString)
        {
            CMomentAndShearForceCurves curve = GetWaveBendingMomentCurve(typeString);
            return GetCurveDescription(curve);
        }

        public string GetWaveHorizontalMomentCurveDescription(string typeString)
        {
            CMomentAndShearForceCurves curve = GetWaveHorizontalMomentCurve(typeString);
            return GetCurveDescription(curve);
        }

        public string GetStillWaterShearForceCurveDescription(string typeString)
        {
            CMomentAndShearForceCurves curve = GetStillWaterShearForceCurve(typeString);
            return GetCurveDescription(curve);
        }

        public string GetWaveShearForceCurveDescription(string typeString)
        {
            CMomentAndShearForceCurves curve = GetWaveShearForceCurve(typeString);
            return GetCurveDescription(curve);
        }

        public string GetStillWaterTorsionMomentCurveDescription(string typeString)
        {
            CMomentAndShearForceCurves curve = GetStillWaterTorsionMomentCurve(typeString);
            return GetCurveDescription(curve);
        }

        public string GetWaveTorsionMomentCurveDescription(string typeString)
        {
            CMomentAndShearForceCurves curve = GetWaveTorsionMomentCurve(typeString);
            return GetCurveDescription(curve);
        }

        public string GetBiMomentCurveDescription(string typeString)
        {
            CMomentAndShearForceCurves curve = GetBiMomentCurve(typeString);
            return GetCurveDescription(curve);
        }
        #endregion

        #region Hold ballast/empty hold functions
        /// <summary>
        /// Splits the empty-holds notation into alternatives at each "OR", after upper-casing it,
        /// and strips spaces. For example "1,3 or 2,4" gives "1,3" and "2,4". Nothing is added
        /// unless the option flag is set and the text is not empty.
        /// </summary>
        protected void GetEmptyHoldsStrings(List<string> emptyHoldsStrings)
        {
            if (emptyHoldsStrings == null)
                return;
            if ((_csisShip == null) || (_csisShip.ShipData == null) || (_csisShip.ShipData.CVesselClassNotationsAttr == null))
                return;
            if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmEmptyHoldsOptNull() &&
                _csisShip.ShipData.CVesselClassNotationsAttr.mEmptyHoldsOpt &&
                !_csisShip.ShipData.CVesselClassNotationsAttr.IsmEmptyHoldsNull())
            {
                string emptyHoldsString = _csisShip.ShipData.CVesselClassNotationsAttr.mEmptyHolds;
                if (emptyHoldsString.Length > 0)
                {
                    emptyHoldsString = emptyHoldsString.ToUpper();
                    // IndexOf must be greater than 0, so a text that starts with "OR" is not split
                    // and goes to the else branch as a single entry.
                    if (emptyHoldsString.IndexOf("OR") > 0)
                    {
                        emptyHoldsString = emptyHoldsString.Replace("OR", "|");
                        char[] delimiterChars = { '|' };
                        string[] emptyHoldsStringArray = emptyHoldsString.Split(delimiterChars);
                        if (emptyHoldsStringArray != null && emptyHoldsStringArray.Length > 0)
                        {
                            for (int l = 0; l < emptyHoldsStringArray.Length; l++)
                                emptyHoldsStrings.Add(emptyHoldsStringArray[l].Replace(" ", ""));
                            // Split always returns at least one element, so this return is reached
                            // whenever the text contains "OR" after its first position.
                            return;
                        }
                    }
                    else
                        emptyHoldsStrings.Add(emptyHoldsString.Replace(" ", ""));
                }
            }
        }

        /// <summary>
        /// Splits on commas and keeps only the digits of each piece, so "H1, H3" gives 1 and 3,
        /// while "1-2" becomes 12. Pieces without digits are skipped. Convert.ToInt32 throws
        /// OverflowException for digit runs beyond the int range.
        /// </summary>
        protected void GetEmptyHoldsFromString(string emptyHoldsString, List<int> emptyHolds)
        {
            if (emptyHoldsString.Length <= 0)
                return;
            if (emptyHolds == null)
                return;

            char[] delimiterChars = { ',' };
            string[] holdStrings = emptyHoldsString.Split(delimiterChars);
            if (holdStrings != null && holdStrings.Length > 0)
            {
                for (int l = 0; l < holdStrings.Length; l++)
                {
                    string holdValue = "";
                    string holdString = holdStrings[l];
                    for (int i = 0; i < holdString.Length; i++)
                    {
                        char myChar = holdString[i];
                        if (myChar >= '0' && myChar <= '9')
                            holdValue += myChar;
                    }
                    if (holdValue.Length > 0)
                    {
                        int val = Convert.ToInt32(holdValue);
                        emptyHolds.Add(val);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same digit parser for the seagoing ballast-hold notation and appends to
        /// ballastHolds.
        /// </summary>
        public void GetHoldsAssignedAsBallastHoldsSeagoing(List<int> ballastHolds)
        {
            if (ballastHolds == null)
                return;
            if ((_csisShip == null) || (_csisShip.ShipData == null) || (_csisShip.ShipData.CVesselClassNotationsAttr == null))
                return;
            if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmWaterBallastHoldsSeaNull())
            {
                string ballastHoldsString = _csisShip.ShipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea;
                GetEmptyHoldsFromString(ballastHoldsString, ballastHolds);
            }
        }
        #endregion

        #region Auxiliary get functions
        /// <summary>
        /// fraction × moulded breadth, rounded to four decimals without scaling. For example 0.25 ×
        /// 32 gives 8.
        /// </summary>
        protected double GetFractionOfB(double fraction)
        {
            return Math.Round((fraction * GetMouldedBreadth()), 4, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Divides the converter's result by 1000. Without a ship it returns 0.
        /// </summary>
        public double FrameNoTom(string frameNo)
        {
            double mm = 0;
            if( _csisShip != null)
                mm = csisFrameTableDSF.FrameNoToMM(_csisShip.FrameTable.CFrametable, frameNo);
            return (mm / 1000);
        }

        /// <summary>
        /// Exchange sort into descending order of content value, with ties broken by descending
        /// hold number. For example (content 1, hold 2), (3, 1), (1, 5) becomes (3, 1), (1, 5), (1,
        /// 2). Compartments that are equal on both keys may change places.
        /// </summary>
        protected void SortCompartments(List<CCompartment> compartments)
        {
            if (compartments == null)
                return;
            if (compartments.Count < 2)
                return;
            for (int c = 0; c < compartments.Count - 1; c++)
            {
                for (int i = c + 1; i < compartments.Count; i++)
                {
                    CCompartment comp1 = compartments[c];
                    CCompartment comp2 = compartments[i];
                    int content1 = (int)GetCSISCompartmentContent(comp1);
                    int content2 = (int)GetCSISCompartmentContent(comp2);
                    if (content2 > content1)
                    {
                        compartments[c] = comp2;
                        compartments[i] = comp1;
                    }
                    else if (content1 == content2)
                    {
                        int no1 = GetCSISCompartmentHoldNo(comp1);
                        int no2 = GetCSISCompartmentHoldNo(comp2);
                        if (no2 > no1)
                        {
                            compartments[c] = comp2;
                            compartments[i] = comp1;
                        }
                    }
                }
            }
        }
        #endregion

        #region Virtual methods
        /// <summary>
        /// Add a new error message in crossSectionComponent.Errors unless this message already exists
        /// </summary>
        protected void CreateMessage(string text)
        {
            // Shorthand overloads that set the message type and pass a null reference.
            CreateMessage(MessageType.Information, text, null);
        }

        protected void CreateMessage(string text, object referenceObject)
        {
            CreateMessage(MessageType.Information, text, referenceObject);
        }
        protected void CreateWarning(string text)
        {
            CreateMessage(MessageType.Warning, text, null);
        }

        protected void CreateWarning(string text, object referenceObject)
        {
            CreateMessage(MessageType.Warning, text, referenceObject);
        }

        protected void CreateError(string text)
        {
            CreateMessage(MessageType.Error, text, null);
        }

        protected void CreateError(string text, object referenceObject)
        {
            CreateMessage(MessageType.Error, text, referenceObject);
        }

        /// <summary>
        /// Adds the message only if Errors has no Message with the same text and the same reference
        /// object. The reference is compared by identity, so two different objects never share a
        /// message.
        /// </summary>
        protected void CreateMessage(MessageType messageType, string text, object referenceObject)
        {
            if (CrossSectionComponent == null)
                return;
            if (CrossSectionComponent.Errors == null)
                return;

            // Check if the same error message already exists
            bool exists = false;
            foreach (object obj in CrossSectionComponent.Errors)
            {
                if (obj == null)
                    continue;
                // Only exact GALDALOR.Common.Message instances are compared; any other entry type
                // is ignored.
                if (obj.GetType() != typeof(GALDALOR.Common.Message))
                    continue;
                GALDALOR.Common.Message message = (GALDALOR.Common.Message)obj;
                if (message.Text == null || message.Text != text)
                    continue;
                if (message.ReferenceObject != referenceObject)
                    continue;
                exists = true;
            }

            // If it does not exist, add it
            if (!exists)
            {
                // The reference object is set after construction so the duplicate check and the
                // delete helpers can match on it.
                GALDALOR.Common.Message message = new GALDALOR.Common.Message(text, "", messageType, null);
                message.ReferenceObject = referenceObject;
                CrossSectionComponent.Errors.Add(message);
            }
        }

        /// <summary>
        /// Finds a message and updates it if the type of referenceobject and 
        /// type of error is the same, Returns true if message is found
        /// </summary>
        protected bool UpdateMessage(object referenceObject, string containsText, string newText,
            MessageType newErrorType)
        {
            if (CrossSectionComponent == null)
                return false;
            if (CrossSectionComponent.Errors == null)
                return false;

            GALDALOR.Common.Message messageExist = null;
            foreach (GALDALOR.Common.Message message in CrossSectionComponent.Errors)
            {
                if (message == null)
                    continue;
                if (message.ReferenceObject != referenceObject)
                    continue;
                if (message.Text.Contains(containsText))
                    messageExist = message;
            }
            if (messageExist == null)
                return false;

            // If the same message or file type already exists update
            if (messageExist.Text != newText || messageExist.Type != newErrorType)
            {
                // A message whose text and type already match is left alone; otherwise a new one
                // is added through CreateMessage and then the old one is removed.
                CreateMessage(newErrorType, newText, referenceObject);
                CrossSectionComponent.Errors.Remove(messageExist);
            }
            return true;
        }

        /// <summary>
        /// Delete one or all messages related to certain reference object
        /// </summary>
        protected void DeleteMessages(object referenceObject,
            bool deleteMessages, bool deleteWarnings, bool deleteErrors)
        {
            if (CrossSectionComponent == null)
                return;
            if (CrossSectionComponent.Errors == null)
                return;

            // Messages are collected first and removed afterwards, so Errors is not modified while
            // it is being enumerated. Each type is removed only when its own flag is true.
            List<GALDALOR.Common.Message> deleteTheseMessages = new List<GALDALOR.Common.Message>();
            foreach (GALDALOR.Common.Message message in CrossSectionComponent.Errors)
            {
                if (message == null)
                    continue;
                if (message.ReferenceObject != referenceObject)
                    continue;
                if ((message.Type == MessageType.Information) && deleteMessages &&
                    !deleteTheseMessages.Contains(message))
                    deleteTheseMessages.Add(message);
                if ((message.Type == MessageType.Warning) && deleteWarnings &&
                    !deleteTheseMessages.Contains(message))
                    deleteTheseMessages.Add(message);
                if ((message.Type == MessageType.Error) && deleteErrors && 
                    !deleteTheseMessages.Contains(message))
                    deleteTheseMessages.Add(message);
            }
            foreach (GALDALOR.Common.Message deleteThisMessage in deleteTheseMessages)
                CrossSectionComponent.Errors.Remove(deleteThisMessage);
        }

        /// <summary>
        /// Removes the messages of referenceObject whose text contains containsText. A null
        /// reference selects the ship-wide messages.
        /// </summary>
        protected void DeleteMessages(object referenceObject, string containsText)
        {
            if (CrossSectionComponent == null)
                return;
            if (CrossSectionComponent.Errors == null)
                return;

            List<GALDALOR.Common.Message> deleteTheseMessages = new List<GALDALOR.Common.Message>();
            foreach (GALDALOR.Common.Message message in CrossSectionComponent.Errors)
            {
                if (message == null)
                    continue;
                if (message.ReferenceObject != referenceObject)
                    continue;
                if (message.Text.Contains(containsText) && !deleteTheseMessages.Contains(message))
                    deleteTheseMessages.Add(message);
            }
            foreach (GALDALOR.Common.Message deleteThisMessage in deleteTheseMessages)
                CrossSectionComponent.Errors.Remove(deleteThisMessage);
        }

        /// <summary>
        /// Matches the exact text with any reference object.
        /// </summary>
        protected void DeleteMessages(string messageText)
        {
            if (CrossSectionComponent == null)
                return;
            if (CrossSectionComponent.Errors == null)
                return;

            List<GALDALOR.Common.Message> deleteTheseMessages = new List<GALDALOR.Common.Message>();
            foreach (GALDALOR.Common.Message message in CrossSectionComponent.Errors)
            {
                if (message == null)
                    continue;
                if (message.Text == messageText && !deleteTheseMessages.Contains(message))
                    deleteTheseMessages.Add(message);
            }
            foreach (GALDALOR.Common.Message deleteThisMessage in deleteTheseMessages)
                CrossSectionComponent.Errors.Remove(deleteThisMessage);
        }

        /// <summary>
        /// Looks up the attribute row by OID, because compartment-load messages are attached to the
        /// attribute row and not to the load row.
        /// </summary>
        public void DeleteCompartmentLoadMessages(string compLoadAttrID, bool deleteMessages,
            bool deleteWarnings, bool deleteErrors)
        {
            CCompLoadAttr attr = GetCompLoadAttrFromID(compLoadAttrID);
            if (attr == null)
                return;
            DeleteMessages(attr, deleteMessages, deleteWarnings, deleteErrors);
        }

        /// <summary>
        /// Nothing happens when no live condition has that OID.
        /// </summary>
        public void DeleteLoadingConditionMessages(string loadingConditionID, bool deleteMessages,
            bool deleteWarnings, bool deleteErrors)
        {
            CLoadCondition loadCond = GetLoadingConditionFromID(loadingConditionID);
            if (loadCond == null)
                return;
            DeleteMessages(loadCond, deleteMessages, deleteWarnings, deleteErrors);
        }

        /// <summary>
        /// An error is raised only when createMessage is true, a conversion applies, age at
        /// conversion is above 0, and there are conditions of the type but none marked as previous
        /// trade. In every other case the message is cleared.
        /// </summary>
        protected void UpdateFatiguePastOperationLoadingConditionsMessage(bool createMessage, LoadConditionTypeEnum loadingConditionType)
        {
            bool deleteMessage = true;

            // Only applicable for fatigue
            if (createMessage)
            {
                // If age (previous trade) > 0, there must exist loading conditions
                // with "past operation" = true, otherwise we must return error
                double ageAtConversion = 0;
                // Goes through the virtual GetConversion, so without an override the age stays 0
                // and the message is always cleared.
                if (GetConversion(false))
                    ageAtConversion = GetAgeAtConversion();
                if (ageAtConversion > 0)
                {
                    int pastOperationCnt = 0;
                    int allCnt = 0;
                    List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
                    GetLoadingConditions((int)loadingConditionType, loadingConditions);
                    foreach (CLoadCondition loadCondition in loadingConditions)
                    {
                        allCnt++;
                        if (GetCSISLoadConditionPastOperation(loadCondition))
                            pastOperationCnt++;
                    }
                    // With no conditions at all the message is cleared, so it does not show before
                    // any condition has been entered.
                    if (pastOperationCnt > 0 || allCnt == 0)
                        deleteMessage = true;
                    else
                        deleteMessage = false;
                }
            }

            if (deleteMessage)
                DeleteMessages(null, _messageNoPastOperationLoadingConditions);
            else
                CreateError(_messageNoPastOperationLoadingConditions);
        }

        /// <summary>
        /// Sums the lifetime fractions separately for previous and future trade. Each sum is shown
        /// as information, or as an error when it exceeds its limit; a group with no conditions has
        /// its message removed.
        /// </summary>
        protected void UpdateFatigueFractionOfOperationMessages(bool createMessages, LoadConditionTypeEnum loadingConditionType)
        {
            if (createMessages)
            {
                int pastOperationCnt = 0;
                int futureOperationCnt = 0;
                double sumFractionOfOperationPast = 0;
                double sumFractionOfOperationFuture = 0;
                List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
                GetLoadingConditions((int)loadingConditionType, loadingConditions);
                foreach (CLoadCondition loadCondition in loadingConditions)
                {
                    if (GetCSISLoadConditionPastOperation(loadCondition))
                    {
                        pastOperationCnt++;
                        sumFractionOfOperationPast += GetCSISLoadConditionFractionOfOperation(loadCondition);
                    }
                    else
                    {
                        futureOperationCnt++;
                        sumFractionOfOperationFuture += GetCSISLoadConditionFractionOfOperation(loadCondition);
                    }
                }

                if (pastOperationCnt > 0)
                {
                    string text = _messageLifeTimeFractionPrevious + sumFractionOfOperationPast.ToString();
                    // The previous-trade limit is always 1.0; a sum of 1.0 exactly is accepted.
                    if (sumFractionOfOperationPast > 1.0)
                    {
                        if (!UpdateMessage(null, _messageLifeTimeFractionPrevious, text, MessageType.Error))
                            CreateError(text);
                    }
                    else
                    {
                        if (!UpdateMessage(null, _messageLifeTimeFractionPrevious, text, MessageType.Information))
                            CreateMessage(text);
                    }
                }
                else
                    DeleteMessages(null, _messageLifeTimeFractionPrevious);

                // Container rules allow a future-trade sum up to 2.0. For example 0.6 + 0.5 = 1.1
                // is an error for other ships but information for containers.
                double maxExposure = 1.0;
                if (ShipHM.ApplicableRules.IsContainerWithS11A || ShipHM.ApplicableRules.IsContainerWithoutS11A)
                    maxExposure = 2.0;

                if (futureOperationCnt > 0)
                {
                    string text = _messageLifeTimeFractionFuture + sumFractionOfOperationFuture.ToString();
                    if (sumFractionOfOperationFuture > maxExposure)
                    {
                        if (!UpdateMessage(null, _messageLifeTimeFractionFuture, text, MessageType.Error))
                            CreateError(text);
                    }
                    else
                    {
                        if (!UpdateMessage(null, _messageLifeTimeFractionFuture, text, MessageType.Information))
                            CreateMessage(text);
                    }
                }
                else
                    DeleteMessages(null, _messageLifeTimeFractionFuture);
            }
            else
            {
                DeleteMessages(null, _messageLifeTimeFractionPrevious);
                DeleteMessages(null, _messageLifeTimeFractionFuture);
            }
        }

        /// <summary>
        /// Warns once per loading condition that has no compartment loads, tied to that condition,
        /// and clears the warning once loads exist. Fatigue condition types are skipped.
        /// </summary>
        public void UpdateNoCompartmentLoadsMessages(int loadingConditionType, bool createMessages)
        {
            List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
            GetLoadingConditions(loadingConditionType, loadingConditions);
            if (createMessages)
            {
                foreach (CLoadCondition loadCondition in loadingConditions)
                {
                    // Fatigue conditions carry no compartment loads, so they are never warned
                    // about.
                    if (loadCondition.mType == (int)LoadConditionTypeEnum.FATIGUE_STILLWATER ||
                        loadCondition.mType == (int)LoadConditionTypeEnum.FATIGUE_SEA_LOADCASES)
                        continue;   // No compartment loads for fatigue loading conditions.
                    string name = "";
                    if (!loadCondition.IsmNameNull())
                        name = loadCondition.mName;

                    CCompLoad[] compLoads = loadCondition.GetCCompLoadRows();
                    if (compLoads == null || compLoads.Length == 0)
                    {
                        // Matching on the prefix lets the warning follow a renamed condition
                        // instead of being added twice.
                        string text = _messageNoCompartmentLoads + "\"" + name + "\"";
                        if (!UpdateMessage(loadCondition, _messageNoCompartmentLoads, text, MessageType.Warning))
                            CreateWarning(text, loadCondition);
                    }
                    else
                        DeleteMessages(loadCondition, _messageNoCompartmentLoads);
                }
            }
            else
            {
                foreach (CLoadCondition loadCondition in loadingConditions)
                    DeleteMessages(loadCondition, _messageNoCompartmentLoads);
            }
        }

        /// <summary>
        /// For each group of conditions sharing a name, the first in table order carries an error
        /// and the others have theirs cleared. For names A, B, A, A only the first A is flagged.
        /// </summary>
        public void UpdateLoadingConditionsUniqueNameMessages(int loadingConditionType, bool createMessages)
        {
            List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
            GetLoadingConditions(loadingConditionType, loadingConditions);
            if (createMessages)
            {
                // The loop runs to Count - 1 because a duplicate is removed from the local list as
                // soon as it is flagged, so later passes do not report it again. The dataset
                // itself is untouched.
                for (int l = 0; l < loadingConditions.Count - 1; l++)
                {
                    bool deleteMessage = true;
                    for (int i = l + 1; i < loadingConditions.Count; i++)
                    {
                        CLoadCondition loadCondition1 = loadingConditions[l];
                        CLoadCondition loadCondition2 = loadingConditions[i];
                        if (GetCSISLoadConditionName(loadCondition1) ==
                            GetCSISLoadConditionName(loadCondition2))
                        {
                            string text = _messageNotUniqueLoadingConditionName +
                                "\"" + GetCSISLoadConditionName(loadCondition1) + "\". Please enter a unique name";
                            if (!UpdateMessage(loadCondition1,
                                _messageNotUniqueLoadingConditionName, text, MessageType.Error))
                                CreateError(text, loadCondition1);
                            DeleteMessages(loadCondition2, _messageNotUniqueLoadingConditionName);
                            // i is stepped back after RemoveAt so the element that moved into slot
                            // i is still compared.
                            loadingConditions.RemoveAt(i);
                            i--;
                            deleteMessage = false;
                        }
                        else
                            DeleteMessages(loadCondition2, _messageNotUniqueLoadingConditionName);
                    }
                    if (deleteMessage)
                        DeleteMessages(loadingConditions[l], _messageNotUniqueLoadingConditionName);
                }
            }
            else
            {
                foreach (CLoadCondition loadCondition1 in loadingConditions)
                {
                    DeleteMessages(loadCondition1, _messageNotUniqueLoadingConditionName);
                }
            }
        }

        /// <summary>
        /// A steel coil tier is valid when it is not negative and is either 1.5 or a whole number
        /// within MConst.TOLERANCE. So 2 and 1.5 pass, while 2.5 and -1 fail.
        /// </summary>
        public void UpdateSteelCoilTierMessage(LoadConditionTypeEnum loadingConditionType)
        {
            List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
            GetLoadingConditions((int)loadingConditionType, loadingConditions);
            bool anyIllegalCoilTierNo = false;
            foreach (CLoadCondition loadCondition in loadingConditions)
            {
                List<CCompLoad> compLoads = new List<CCompLoad>();
                GetAllCompartmentLoads(loadCondition, compLoads);
                if (compLoads.Count > 0)
                {
                    bool isIllegalCoilTierNo = false;
                    foreach (CCompLoad compLoad in compLoads)
                    {
                        if (GetCSISCompartmentLoadType(compLoad) == CompLoadTypeEnum.SteelCoil)
                        {
                            double coilTierNo = GetCSISCompartmentLoadSteelCoilTierNo(compLoad);
                            // Any negative value fails before the 1.5 and whole-number checks are
                            // reached.
                            if (coilTierNo < 0)
                                isIllegalCoilTierNo = true;
                            else if (Math.Abs(coilTierNo - 1.5) > MConst.TOLERANCE)
                            {
                                double checkCoilTierNo = Math.Floor(coilTierNo);
                                if (Math.Abs(coilTierNo - checkCoilTierNo) > MConst.TOLERANCE)
                                    isIllegalCoilTierNo = true;
                            }
                        }
                    }
                    // The message has no reference object, so it is set if any condition has a
                    // bad tier and cleared only when none has.
                    if (isIllegalCoilTierNo)
                        anyIllegalCoilTierNo = true;
                }
            }
            // A single message, with no reference object, covers every loading condition of the
            // type.
            if (anyIllegalCoilTierNo)
                CreateError(_messageSteelCoilTierNoIllegalValue);
            else
                DeleteMessages(null, _messageSteelCoilTierNoIllegalValue);
        }

        /// <summary>
        /// The fraction is multiplied by age at conversion for previous trade and by the design
        /// life otherwise, then rounded to one decimal. For example 0.25 × 25 = 6.25 gives 6.3.
        /// </summary>
        public double CalculateFatigueYearsAtSea(bool pastOperation, double fraction)
        {
            double yearsAtSea = 0;
            // pastOperation = True means that 
            // the Sum of fractions for all Previous Operation loading conditions
            // must be less than or equal to the ageAtConversion
            if (pastOperation)
                yearsAtSea = fraction * GetAgeAtConversion();
            else
                yearsAtSea = fraction * GetFatigueDesignLife();
            yearsAtSea = Math.Round(yearsAtSea, 1, MidpointRounding.AwayFromZero);
            return yearsAtSea;
        }

        /// <summary>
        /// Stores recalculated years at sea on each condition of the type.
        /// </summary>
        protected void UpdateFatigueYearsAtSea(LoadConditionTypeEnum loadingConditionType)
        {
            List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
            GetLoadingConditions((int)loadingConditionType, loadingConditions);
            foreach (CLoadCondition loadCondition in loadingConditions)
            {
                bool pastOperation = GetCSISLoadConditionPastOperation(loadCondition);
                double fraction = GetCSISLoadConditionFractionOfOperation(loadCondition);
                double yearsAtSea = CalculateFatigueYearsAtSea(pastOperation, fraction);
                double currentYearsAtSea = GetCSISLoadConditionYearsAtSea(loadCondition);
                // A column that is already within 0.01 of the new value is not written again.
                if (Math.Abs(yearsAtSea - currentYearsAtSea) > 0.01)
                    loadCondition.mYearsAtSea = yearsAtSea;
            }
        }

        /// <summary>
        /// The base reports that no compartment loads are affected; overrides decide otherwise.
        /// </summary>
        public virtual bool CompartmentLoadsAffectedByCompAttrChanges(CCompartment compartment, List<string> compAttributesChanged)
        {
            return false;
        }

        /// <summary>
        /// Does nothing in this base.
        /// </summary>
        public virtual void RecalculateCompartmentLoads(CCompartment compartment, List<string> compAttributesChanged)
        {
            
        }
        #endregion

        /// <summary>
        /// Appends the live conditions whose type equals lcType and skips those with no type. The
        /// list is not cleared first.
        /// </summary>
        protected void GetLoadingConditions(int lcType, List<CLoadCondition> loadingConditions) 
        {
            if (loadingConditions == null)
                return;
            if (_csisDSCompAndLoads == null)
                return;

            foreach (CLoadCondition loadingCondition in _csisDSCompAndLoads.CLoadConditionTable)
            {
                // Deleted and detached rows are skipped before their columns are read, because
                // ADO.NET throws when a deleted row's values are accessed.
                if (loadingCondition.RowState != System.Data.DataRowState.Detached &&
                    loadingCondition.RowState != System.Data.DataRowState.Deleted)
                {
                    if (!loadingCondition.IsmTypeNull())
                    {
                        if (loadingCondition.mType == lcType)
                            loadingConditions.Add(loadingCondition);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a MELVENIX type code to a CSR type code through CompartmentsDSF.
        /// </summary>
        public static int GetCSRCompartmentTypeFromMELVENIXType(int melvenixType)
        {
            return CompartmentsDSF.GetCSRCompartmentTypeFromMELVENIXType(melvenixType);
        }

        /// <summary>
        /// The reverse mapping, from CSR to MELVENIX, through CompartmentsDSF.
        /// </summary>
        public static int GetMELVENIXCompartmentTypeFromCSRType(int csrType)
        {
            return CompartmentsDSF.GetMELVENIXCompartmentTypeFromCSRType(csrType);
        }

        /// <summary>
        /// Sets the five cargo flags for a CSR compartment type through FEMCommands_Compartments.
        /// </summary>
        public static void GetRelevantCargoFromCSRType(int csrType, ref bool waterBallast, ref bool oilCargo,
            ref bool liquidCargo, ref bool heavyLiquidCargo, ref bool bulkCargo)
        {
            FEMCommands_Compartments.GetRelevantCargoFromCSRType(csrType, ref waterBallast, ref oilCargo, 
                ref liquidCargo, ref heavyLiquidCargo, ref bulkCargo);
        }

        /// <summary>
        /// Returns a list of all defied material factors for a cross sectional point in a hull structure
        /// </summary>
        /// <param name="xPos">The X-co-ordinate position to check
        /// <param name="structureType">The StructureType enum value
        /// <param name="materialFactors">The material factors defined
        protected void GetCrossSectionPlatesMaterialFactors(double xPos, int structureType, List<double> materialFactors)
        {
            if (materialFactors == null)
                return;

            // xPos is passed to GetCrossSectionAtX unscaled, unlike the x-based helpers above that
            // divide by 1000.
            MCrossSection crossSection = crossSecCmd.GetCrossSectionAtX(xPos, null);
            if (crossSection == null)
                return;

            List<MSegment> segments = new List<MSegment>();
            FEMCommands_CrossSections.GetCrossSectionSegments(crossSection, structureType, segments);
            List<MPlate> plates = new List<MPlate>();
            // The plates of every segment are gathered into one list; the breadth and vector lists
            // are only needed by the call's signature and are then dropped.
            foreach (MSegment segment in segments)
            {
                List<double> breadths = new List<double>();
                List<Vector> in1 = new List<Vector>();
                List<Vector> in2 = new List<Vector>();
                FEMCommands_CrossSections.GetCrossSectionSegmentPlates(segment, plates, breadths, in1, in2);
            }
            // Each distinct factor is added once, compared by exact double equality. Plates
            // without a material are skipped.
            foreach (MPlate plate in plates)
            {
                if (plate != null && plate.Material != null && !materialFactors.Contains(plate.Material.MaterialFactor))
                    materialFactors.Add(plate.Material.MaterialFactor);
            }
        }

        /// <summary>
        /// Returns the last live attribute row whose OID equals id, or null when there is none.
        /// </summary>
        protected CCompLoadAttr GetCompLoadAttrFromID(string id)
        {
            if (_csisDSCompAndLoads == null)
                return null;
            CCompLoadAttr attr = null;
            foreach (CCompLoadAttr attrCand in _csisDSCompAndLoads.CCompLoadAttrTable)
            {
                if (attrCand == null ||
                   attrCand.RowState == System.Data.DataRowState.Deleted ||
                   attrCand.RowState == System.Data.DataRowState.Detached)
                    continue;
                if (attrCand.IsC_OIDNull())
                    continue;
                if (attrCand.C_OID == id)
                    attr = attrCand;
            }
            return attr;
        }

        /// <summary>
        /// Same search as GetCompLoadAttrFromID, over loading conditions.
        /// </summary>
        protected CLoadCondition GetLoadingConditionFromID(string id)
        {
            if (_csisDSCompAndLoads == null)
                return null;
            CLoadCondition cond = null;
            foreach (CLoadCondition condCand in _csisDSCompAndLoads.CLoadConditionTable)
            {
                if (condCand == null ||
                   condCand.RowState == System.Data.DataRowState.Deleted ||
                   condCand.RowState == System.Data.DataRowState.Detached)
                    continue;
                if (condCand.IsC_OIDNull())
                    continue;
                if (condCand.C_OID == id)
                    cond = condCand;
            }
            return cond;
        }

        /// <summary>
        /// The attribute row is removed from its table first, then the load row is deleted. Delete
        /// marks a row Deleted, or removes it outright if it was never committed.
        /// </summary>
        public void DeleteCompartmentLoad(CCompLoad compLoad)
        {
            if (compLoad == null)
                return;
            if (_csisDSCompAndLoads == null)
                return;

            CCompLoadAttr attr = CompartmentLoadsDSF.CCompLoadAttr(compLoad);
            if (attr != null)
                _csisDSCompAndLoads.CCompLoadAttrTable.RemoveCCompLoadAttr(attr);

            compLoad.Delete();
        }

        /// <summary>
        /// Linear interpolation, which also extrapolates outside pos1..pos2. For points (0, 2) and
        /// (10, 4), pos 5 gives 3 and pos 15 gives 5. Equal positions return val1.
        /// </summary>
        public static double InterpolateValue(double pos1, double pos2, double val1, double val2,
            double pos)
        {
            double val = val1;
            if (Math.Abs(pos1 - pos2) > 0)
                val = val1 + ((pos - pos1) / (pos2 - pos1)) * (val2 - val1);
            return val;
        }

        /// <summary>
        /// Creates a deck load on loadingCondition covering the whole deck, at zero intensity, with
        /// default values from ShipHM scaled by 1000. Returns null for a null condition or when the
        /// factory fails.
        /// </summary>
        public CDistributedLoadRow CreateDeckLoad(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
                return null;

            CDistributedLoadRow deckLoad = csisCompAndLoadsDSF.CreateDeckLoad(_csisDSCompAndLoads,
                new Guid(loadingCondition.C_OID));
            if (deckLoad != null)
            {
                // The load sits at depth D.
                deckLoad.mZPos = ShipHM.MainDimensions.D * 1000;
                deckLoad.mLoadIntensity = 0;
                deckLoad.mUserSpecifiedLoadArea = false;
                deckLoad.mXMin = 0;
                // L + (Lbp - L) reduces to Lbp, so the area runs from 0 to Lbp × 1000.
                deckLoad.mXMax = (ShipHM.MainDimensions.L + (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L)) * 1000;
                // The y range spans the full breadth about the centreline; for B 32 it is -16000
                // to 16000.
                deckLoad.mYMin = -ShipHM.MainDimensions.B / 2 * 1000;
                deckLoad.mYMax = ShipHM.MainDimensions.B / 2 * 1000;
                deckLoad.mLoadType = 0;
                deckLoad.mLoadAreaDescription = "<default>";
            }
            return deckLoad;
        }

    }
}
