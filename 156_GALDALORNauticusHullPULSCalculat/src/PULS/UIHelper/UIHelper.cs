/*
 * Builds the parameter-entry lists for two panel kinds: one for an unstiffened plate panel and one
 * for a stiffened panel. Each entry pairs a fixed key string with a kind tag, four boolean flags
 * and three more strings. The tags include "title", "image-right", "preview-right", "string",
 * "notice", "double", "int", "bool" and "comment". The three strings (name, unit and item source)
 * come from DataStructures.Helper, using the same key and the caller's iMode. Both methods are
 * static, keep no state between calls and create a new ParameterInfoList on every call. In the
 * unstiffened builder, the optional PULSData argument sets the second flag of the four
 * rotational-stiffness rows; every other flag in the file is a literal.
 */
using System;
using PULS.DataStructures;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using System.ComponentModel;
using System.Windows;
using System.Linq;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using System.Xml.Serialization;

namespace PULS.UIHelper
{
    /// <summary>
    /// Holds only static builders, so callers use it without creating an instance and no field or
    /// state is shared between the two methods.
    /// </summary>
    public class UIHelper
    {
        /// <summary>
        /// Returns the entries for an unstiffened panel, grouped by title rows into identification,
        /// usage factors, geometry and material, loads, boundary conditions, imperfections and
        /// results. iMode is not read here; it is passed unchanged to every DataStructures.Helper
        /// lookup. iPULSData may be omitted or null, and then every rotational-stiffness row gets
        /// true as its second flag. When it is given, its four rotational-support strings must be
        /// non-null, because Contains is called on each one directly.
        /// </summary>
        public static ParameterInfoList PULSGetUnstiffenedPanelParameterInfo(int iMode, PULSData iPULSData=null)
        {
            // Holds the key of the entry being added. It is reassigned inside each AddParameter
            // call so that one literal supplies the entry key and the three lookup keys.
            string param;
            // A new list is built on every call, so a caller that edits the returned entries does
            // not affect the lists that later calls return.
            ParameterInfoList pars = new ParameterInfoList();

            // Each of these four flags is true only when a data object is present and its support
            // string contains "User". The test is an ordinal, case-sensitive substring match, so a
            // value such as "User defined" yields true and "user" yields false. With iPULSData
            // null, the && short-circuits before the field is read and the flag is false. The
            // flags are computed here, before any entry is added, so the order of these four lines
            // does not need to match the left, right, upper, lower order of the rows that use
            // them.
            bool rotSuppLower = ( iPULSData != null && iPULSData.mPULSRotationalSupportLower.Contains("User") );
            bool rotSuppRight = ( iPULSData != null && iPULSData.mPULSRotationalSupportRight.Contains("User") );
            bool rotSuppLeft = ( iPULSData != null && iPULSData.mPULSRotationalSupportLeft.Contains("User") );
            bool rotSuppUpper = ( iPULSData != null && iPULSData.mPULSRotationalSupportUpper.Contains("User") );

            // C# evaluates arguments left to right, so the assignment param =
            // "TitleUnstiffenedPanel" runs before GetParamName and GetParamUnit read param, and
            // both lookups get this entry's own key. If the assignment moved after those
            // arguments, each lookup would use the previous entry's key, and on this first call
            // the variable would not be definitely assigned. Title rows pass false as the third
            // flag and an empty item source.
            pars.AddParameter(param = "TitleUnstiffenedPanel",           "title",      false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // Unlike the title row above it, this "image-right" row and the "notice" row two lines
            // down pass true as the third flag.
            pars.AddParameter(param = "UnstiffenedPanelPicture",         "image-right",true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // "Identification" and "Description" appear under the same keys in the stiffened
            // builder, so both builders ask DataStructures.Helper for the same name and unit keys.
            pars.AddParameter(param = "Identification",                  "string",     true, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "Description",                     "notice",     true, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // Opens the usage-factor group. The two "double" rows that follow, EtaAllUC and
            // EtaAllBS, use the same flag pattern (true, false, false, false) as most input rows
            // in this method.
            pars.AddParameter(param = "TitleAllowableUsageFactors",      "title",      false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "EtaAllUC",                        "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
	        pars.AddParameter(param = "EtaAllBS",                        "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // Opens the geometry and material group. The "preview-right" row that follows has the
            // same flags as the picture rows, and the plain dimension rows L1, L2 and tp are all
            // "double".
            pars.AddParameter(param = "TitleGeometryMaterial",           "title",         false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "UnstiffenedPanelPreview",         "preview-right",true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "L1",                              "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "L2",                              "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "tp",                              "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // The two material-classification rows and PlateMat pass GetItemSource's result as the
            // last argument, while plain numeric rows pass an empty string. The item source is
            // therefore looked up by key only for rows built this way.
            pars.AddParameter(param = "MaterialClassificationSteel",     "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            pars.AddParameter(param = "MaterialClassificationAluminium", "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            pars.AddParameter(param = "PlateMat",                        "string",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            // PlateMatE, PlateMatNue and PlateMatReH take true as the third flag. PlateMatG,
            // between them, is the one material row here that takes false.
            pars.AddParameter(param = "PlateMatE",                       "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "PlateMatNue",                     "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "PlateMatG",                       "double",     false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "PlateMatReH",                     "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // These three "bool" rows and the "double" HAZReductionFactor row take no item source.
            pars.AddParameter(param = "HeatAfttectedZonesDefault",       "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "WeldingMethodMIG",                "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "WeldingMethodTIG",                "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "HAZReductionFactor",              "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // Opens the load group: four normal-stress rows Sig11 to Sig22, one shear row Tau12
            // and one Pressure row, all "double" with the usual input flags.
            pars.AddParameter(param = "TitleLoads",                      "title",      false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "Sig11",                           "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "Sig12",                           "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "Sig21",                           "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "Sig22",                           "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "Tau12",                           "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "Pressure",                        "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // A "comment" row passes false for all four flags and an empty item source, the same
            // as a title row, and differs only in its kind tag.
            pars.AddParameter(param = "AppliedStressComment",            "comment",    false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // OnlyMembranePressure and OnlyBendingPressure are separate "bool" entries. Nothing
            // here links them, so any rule between the two values is left to the code that
            // consumes the list.
            pars.AddParameter(param = "OnlyMembranePressure",            "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "OnlyBendingPressure",             "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // Opens the boundary-condition group. Two "comment" rows split it into the
            // panel-location part (four "bool" rows) and the rotational-support part (four support
            // and stiffness pairs plus two "bool" rows).
            pars.AddParameter(param = "TitleBoundaryConditions",                     "title",   false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "TitleBoundaryConditionsLocationOfPanel",      "comment", false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "IntegratedPanel",                             "bool",    true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "GirderPanel",                                 "bool",    true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "FreeUpperLowerEdges",                         "bool",    true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "FreeLeftRight",                               "bool",    true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "TitleBoundaryConditionsRotationalSupport",    "comment", false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // Each support row is a "string" with an item source. The stiffness row after it takes
            // the inverse of the matching flag computed above as its second boolean. For example,
            // with iPULSData null, rotSuppLeft is false and RotationalStiffnessLeft gets true.
            // With mPULSRotationalSupportLeft set to "User defined", it gets false.
            pars.AddParameter(param = "RotationalSupportLeft",                       "string",  true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            // This second boolean is the only one in either builder that is not a literal, so it
            // is the one place where the returned list depends on iPULSData.
            pars.AddParameter(param = "RotationalStiffnessLeft",                     "double",  true,  !rotSuppLeft, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            // Same pairing for the right edge, driven by rotSuppRight from
            // mPULSRotationalSupportRight.
            pars.AddParameter(param = "RotationalSupportRight",                      "string",  true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            pars.AddParameter(param = "RotationalStiffnessRight",                    "double",  true,  !rotSuppRight, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            // Same pairing for the upper edge, driven by rotSuppUpper from
            // mPULSRotationalSupportUpper.
            pars.AddParameter(param = "RotationalSupportUpper",                      "string",  true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            pars.AddParameter(param = "RotationalStiffnessUpper",                    "double",  true,  !rotSuppUpper, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            // Same pairing for the lower edge, driven by rotSuppLower from
            // mPULSRotationalSupportLower. The stiffness rows also ask GetItemSource for an item
            // source, unlike the other "double" rows in this method.
            pars.AddParameter(param = "RotationalSupportLower",                      "string",  true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            pars.AddParameter(param = "RotationalStiffnessLower",                    "double",  true,  !rotSuppLower, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            // VertCorrPanel and HorCorrPanel close the boundary group as two "bool" inputs without
            // item sources.
            pars.AddParameter(param = "VertCorrPanel",                               "bool",    true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "HorCorrPanel",                                "bool",    true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // Opens the imperfection group: a picture row, two "bool" rows (ImperfectionsDefault
            // and ImperfectionsUser), one plate imperfection value and a closing comment row. The
            // stiffened builder repeats this group and adds two stiffener rows.
            pars.AddParameter(param = "TitleImperfections",              "title",      false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "ModelImperfectionsPicture",       "image-right",true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "ImperfectionsDefault",            "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "ImperfectionsUser",               "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "ImperfectionsPlate",              "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "ModelImperfectionsComment",             "comment",     false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // Results
            pars.AddParameter(param = "TitleResults",                    "title",   false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // Result rows take false for all four flags and an empty item source. The OK rows are
            // "string" and the capacity and strength rows are "double", so each result appears as
            // a numeric value followed by its status row.
            pars.AddParameter(param = "PlateAspectRatioOK",              "string",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "PlateSlendernessOK",              "string",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "UltimateCapacity",                "double",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "UltimateCapacityOK",              "string",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "BucklingStrength",                "double",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param = "BucklingStrengthOK",              "string",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // The list is returned with its entries in the order the calls above were made, so
            // moving a call moves its entry within the list.
            return pars;
        }

        /// <summary>
        /// Returns the entries for a stiffened panel, using the same AddParameter pattern and the
        /// same lookups by key and iMode as the unstiffened builder. It adds rows for stiffener
        /// count, spacing, profile dimensions, stiffener material, fabrication method, secondary
        /// stiffeners, extra imperfections and extra slenderness results. It has no
        /// rotational-support rows. Every flag in this method is a literal, so a call with the same
        /// iMode always adds the same sequence of keys, kinds and flags.
        /// </summary>
        public static ParameterInfoList PULSGetStiffenedPanelParameterInfo(int iMode, PULSData iPULSData=null)
        {
            ParameterInfoList pars = new ParameterInfoList();

            string param;
            // As in the other builder, the param = assignment runs before GetParamName and
            // GetParamUnit read param. The key string is the only link between an entry and its
            // looked-up name, unit and item source, so renaming a key here changes what is looked
            // up.
            pars.AddParameter(param="TitleStiffenedPanel",                        "title",                false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="StiffenedPanelPicture",                      "image-right",true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="Identification",                             "string",     true, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="Description",                                "notice",     true, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            pars.AddParameter(param="TitleAllowableUsageFactors",                 "title",      false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="EtaAllUC",                                   "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="EtaAllBS",                                   "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            pars.AddParameter(param="TitleGeometryMaterial",                      "title",         false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // The preview row uses the stiffened-panel key, while the geometry rows that follow
            // reuse keys shared with the unstiffened builder, such as L1 and tp.
            pars.AddParameter(param="StiffenedPanelPreview",                      "preview-right",true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="L1",                                         "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="tp",                                         "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // NumberOfStiffeners is one of only two "int" entries in the file. The other is
            // NumberOfSecStiffeners further down.
            pars.AddParameter(param="NumberOfStiffeners",                         "int",        true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="StiffenerSpacing",                           "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // L2 takes false as its third flag here, while the unstiffened builder gives the same
            // key true. It is also placed after the stiffener count and spacing rather than beside
            // L1.
            pars.AddParameter(param="L2",                                         "double",     false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // StiffenerType draws an item source by key. The six profile-dimension rows below it
            // (height, web and flange sizes, eccentricity and tilt angle) are plain "double"
            // inputs without one.
            pars.AddParameter(param="StiffenerType",                              "string",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            // ContinuousStiffeners and SnipedStiffeners are two separate "bool" entries. Nothing
            // here keeps them exclusive, so that is left to the consumer of the list.
            pars.AddParameter(param="ContinuousStiffeners",                       "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="SnipedStiffeners",                           "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="StiffenerHeight",                            "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="WebThickness",                               "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="FlangeWidth",                                "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="FlangeThickness",                            "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="FlangeEccentricity",                         "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="StiffenerTiltAngle",                         "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // In this material block, four rows take an item source: the two classification rows,
            // PlateMat and StiffenerMaterial.
            pars.AddParameter(param="MaterialClassificationSteel",                "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            pars.AddParameter(param="MaterialClassificationAluminium",            "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            pars.AddParameter(param="PlateMat",                                   "string",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            // StiffenerMaterial has no counterpart in the unstiffened list.
            pars.AddParameter(param="StiffenerMaterial",                          "string",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            pars.AddParameter(param="PlateMatE",                                  "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="PlateMatNue",                                "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // As in the unstiffened list, PlateMatG is the one material row with false as its
            // third flag.
            pars.AddParameter(param="PlateMatG",                                  "double",     false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="PlateMatReH",                                "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
	        // StiffenerMatReH sits next to PlateMatReH with the same flags, so the plate and
	        // stiffener each get their own "double" row under this key scheme.
	        pars.AddParameter(param="StiffenerMatReH",                            "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // CrossSectionFabricationWelded and CrossSectionFabricationExtruded appear only in
            // this builder. The heat-affected-zone and welding rows after them repeat the
            // unstiffened block unchanged.
            pars.AddParameter(param="CrossSectionFabricationWelded",              "bool",       true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="CrossSectionFabricationExtruded",            "bool",       true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="HeatAfttectedZonesDefault",                  "bool",       true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="WeldingMethodMIG",                           "bool",       true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="WeldingMethodTIG",                           "bool",       true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="HAZReductionFactor",                         "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // Opens the secondary-stiffener group: an "int" count, three "bool" options, a type
            // with an item source, and four "double" dimensions.
            pars.AddParameter(param="TitleSecondaryStiffeners",                   "title",      false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="NumberOfSecStiffeners",                      "int",        true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="SecStiffSniped",                             "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="SecStiffContinuous",                         "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="SecStiffTrippingBracket",                    "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // SecStiffenerType is the only row in this group that asks GetItemSource for an item
            // source.
            pars.AddParameter(param="SecStiffenerType",                           "string",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), DataStructures.Helper.GetItemSource(iMode, param));
            pars.AddParameter(param="SecStiffHeight",                             "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="SecStiffWebThickness",                       "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="SecStiffFlangeWidth",                        "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="SecStiffFlangeThickness",                    "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            pars.AddParameter(param="TitleLoads",                                 "title",      false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // The load group uses a single Sig1_S3 row where the unstiffened list has Sig11 and
            // Sig12. Sig21, Sig22, Tau12 and Pressure keep the same keys as in the unstiffened
            // list.
            pars.AddParameter(param="Sig1_S3",                                    "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="Sig21",                                      "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="Sig22",                                      "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="Tau12",                                      "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="Pressure",                                   "double",     true , false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // PressureComment and OnlyPressureCalcS3 replace the unstiffened list's applied-stress
            // comment and its two pressure-only options.
            pars.AddParameter(param="PressureComment",                            "comment",    false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="OnlyPressureCalcS3",                         "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // This boundary group keeps the four panel-location "bool" rows but ends with the
            // BoundaryConditionCommentS3 "comment" row instead of rotational-support rows. As a
            // result, no entry in this list depends on support strings.
            pars.AddParameter(param="TitleBoundaryConditions",                    "title",   false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="TitleBoundaryConditionsLocationOfPanel",     "comment", false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="IntegratedPanel",                            "bool",    true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="GirderPanel",                                "bool",    true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="FreeUpperLowerEdges",                        "bool",    true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="FreeLeftRight",                              "bool",    true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="BoundaryConditionCommentS3",                 "comment", false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // Opens the imperfection group, which matches the unstiffened one up to
            // ImperfectionsPlate.
            pars.AddParameter(param="TitleImperfections",                         "title",      false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="ModelImperfectionsPicture",                  "image-right",true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="ImperfectionsDefault",                       "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="ImperfectionsUser",                          "bool",       true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="ImperfectionsPlate",                         "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // ImperfectionsStiffener and ImperfectionsStiffenerTilt are the two extra "double"
            // imperfection inputs for this panel kind. Like ImperfectionsPlate, they take no item
            // source.
            pars.AddParameter(param="ImperfectionsStiffener",                     "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="ImperfectionsStiffenerTilt",                 "double",     true,  false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="ModelImperfectionsComment",                  "comment",    false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // Opens the results group. As in the unstiffened list, every result row takes false
            // for all four flags and an empty item source.
            pars.AddParameter(param="TitleResults",                               "title",   false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="PlateAspectRatioOK",                         "string",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="PlateSlendernessOK",                         "string",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // The three slenderness-requirement rows for web, flange and web-to-flange appear only
            // here and sit between the plate checks and the capacity rows.
            pars.AddParameter(param="WebSlendernessReqOK",                        "string",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="FlangeSlendernessReqOK",                     "string",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="WebFlangeSlendernessReqOK",                  "string",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            // The capacity and strength rows follow the same value-then-status pairing as in the
            // unstiffened list.
            pars.AddParameter(param="UltimateCapacity",                           "double",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="UltimateCapacityOK",                         "string",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="BucklingStrength",                           "double",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");
            pars.AddParameter(param="BucklingStrengthOK",                         "string",  false, false, false, false, DataStructures.Helper.GetParamName(iMode, param), DataStructures.Helper.GetParamUnit(iMode, param), "");

            // Returns a new list whose entry order follows the calls above.
            return pars;
        }
    }
}
