/*
 * Supplies fixed enum-to-label lists for choosers, plus static helpers that name, find, group and
 * check the scantlings objects (strakes, plates, stiffeners, seams, cutouts) on panels. Grouping
 * starts at GroupScantlingsObjects, which sorts objects by path kind and passes each bucket to a
 * kind-specific grouper; those groupers decide pairs with CanScantlingsObjectsBeGrouped,
 * IsReferenceEqual and bounding-box tests. Limit lookups rest on GetPanelLimits and the
 * GetLimitNames overloads. GetSubSurfaceConcept combines these with topology face groups to pick
 * one sub-surface of a combined panel, and the position-code, watertight and machinery-casing
 * queries use that pick when sub-surfaces disagree. The only shared state is the readonly lists
 * and label pairs built when the type initializes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using static GALDALOR.Commons.StructuralModel.Model.IScantlingsObjectWithPathDefinitionExtensions;
using System.Collections;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceGeometry.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using OBBEBEX.Sigma.ApplicationCore;
using System.Text.RegularExpressions;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class Utilities
    {
        #region Lists
        /// <summary>
        /// Full choice list of the seven distance references as enum key and display label; the key
        /// is what a selection stores and the label is only text, so reordering changes the display
        /// order without changing stored values.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefList = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALX, "Along X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALY, "Along Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALZ, "Along Z"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.DISTCURVE, "Curve"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALX, "Global X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALY, "Global Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALZ, "Global Z")
        };

        /// <summary>
        /// Same as EnumDistRefList but without the two X entries (LOCALX and GLOBALX), leaving
        /// local and global Y/Z plus the curve option.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefListLong = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALY, "Along Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALZ, "Along Z"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.DISTCURVE, "Curve"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALY, "Global Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALZ, "Global Z")
        };

        /// <summary>
        /// Keys are the Y/Z references while labels read X/Y, so a general cross section shows its
        /// in-plane axes as X and Y but still stores LOCALY/LOCALZ/GLOBALY/GLOBALZ; code reading
        /// the selection must use the Y/Z keys.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefList_GeneralCrossSection = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALY, "Along X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALZ, "Along Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.DISTCURVE, "Curve"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALY, "Global X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALZ, "Global Y"),
        };

        /// <summary>
        /// Only the two global in-plane axes of a YZ grid; no local or curve references are
        /// offered.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefListLongYZGrid = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALY, "Global Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALZ, "Global Z")
        };

        /// <summary>
        /// Local and global references on all three axes with the curve option left out.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefList3D_XYZ = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALX, "Along X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALY, "Along Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALZ, "Along Z"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALX, "Global X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALY, "Global Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALZ, "Global Z")
        };

        /// <summary>
        /// The four lists that follow label global axes with bare letters; XY, XZ, YZ and XYZ give
        /// the allowed global axis subsets.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefList3D_GlobalXY = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALX, "X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALY, "Y")
        };

        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefList3D_GlobalXZ = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALX, "X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALZ, "Z")
        };

        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefList3D_GlobalYZ = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALY, "Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALZ, "Z")
        };

        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefList3D_GlobalXYZ = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALX, "X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALY, "Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALZ, "Z")
        };

        /// <summary>
        /// Local and global references restricted to the X and Y axes, without the curve option.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefList3D_XY = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALX, "Along X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALY, "Along Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALX, "Global X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALY, "Global Y")
        };

        /// <summary>
        /// Local and global references restricted to the X and Z axes, without the curve option.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefList3D_XZ = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALX, "Along X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALZ, "Along Z"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALX, "Global X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALZ, "Global Z")
        };

        /// <summary>
        /// Local and global references restricted to the Y and Z axes, without the curve option.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefList3D_YZ = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALY, "Along Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALZ, "Along Z"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALY, "Global Y"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALZ, "Global Z")
        };
         
        /// <summary>
        /// Web orientation choices without Normal; the three in-plane keys carry the labels
        /// Transverse, Vertical and Horizontal.
        /// </summary>
        public static readonly List<KeyValuePair<WebOrientations, string>> EnumWebOrientationsList3DNoNormal = new List<KeyValuePair<WebOrientations, string>>
        {
            new KeyValuePair<WebOrientations, string>(WebOrientations.InPlaneX, "Transverse"),
            new KeyValuePair<WebOrientations, string>(WebOrientations.InPlaneY, "Vertical"),
            new KeyValuePair<WebOrientations, string>(WebOrientations.InPlaneZ, "Horizontal")
        };

        /// <summary>
        /// Same as EnumWebOrientationsList3DNoNormal with Normal added as the first entry.
        /// </summary>
        public static readonly List<KeyValuePair<WebOrientations, string>> EnumWebOrientationsList3D = new List<KeyValuePair<WebOrientations, string>>
        {
            new KeyValuePair<WebOrientations, string>(WebOrientations.Normal, "Normal"),
            new KeyValuePair<WebOrientations, string>(WebOrientations.InPlaneX, "Transverse"),
            new KeyValuePair<WebOrientations, string>(WebOrientations.InPlaneY, "Vertical"),
            new KeyValuePair<WebOrientations, string>(WebOrientations.InPlaneZ, "Horizontal")
        };

        /// <summary>
        /// Shared label pairs reused by the lists below and by the GetEndReferences builders.
        /// Static field initializers run in textual order, so these must stay above the lists that
        /// read them; moved below, those lists would capture default pairs with a null label.
        /// </summary>
        static readonly KeyValuePair<EndReference, String> _endReferencePanelBoundary = new KeyValuePair<EndReference, string>(EndReference.PanelBoundary, "Panel boundary");
        static readonly KeyValuePair<EndReference, String> _endReferencePanelBoundaryX = new KeyValuePair<EndReference, string>(EndReference.PanelBoundaryX, "Panel boundary X");
        static readonly KeyValuePair<EndReference, String> _endReferencePanelBoundaryY = new KeyValuePair<EndReference, string>(EndReference.PanelBoundaryY, "Panel boundary Y");
        static readonly KeyValuePair<EndReference, String> _endReferencePanelBoundaryZ = new KeyValuePair<EndReference, string>(EndReference.PanelBoundaryZ, "Panel boundary Z");
        static readonly KeyValuePair<EndReference, String> _endReferenceObjectX = new KeyValuePair<EndReference, string>(EndReference.ObjectX, "Object X");
        static readonly KeyValuePair<EndReference, String> _endReferenceObjectY = new KeyValuePair<EndReference, string>(EndReference.ObjectY, "Object Y");
        static readonly KeyValuePair<EndReference, String> _endReferenceObjectZ = new KeyValuePair<EndReference, string>(EndReference.ObjectZ, "Object Z");
        /// <summary>
        /// The three Seam pairs reuse the ObjectX/ObjectY/ObjectZ enum values and differ only in
        /// their label, so choosing "Seam X" stores the same EndReference as "Object X".
        /// </summary>
        static readonly KeyValuePair<EndReference, String> _endReferenceSeamX = new KeyValuePair<EndReference, string>(EndReference.ObjectX, "Seam X");
        static readonly KeyValuePair<EndReference, String> _endReferenceSeamY = new KeyValuePair<EndReference, string>(EndReference.ObjectY, "Seam Y");
        static readonly KeyValuePair<EndReference, String> _endReferenceSeamZ = new KeyValuePair<EndReference, string>(EndReference.ObjectZ, "Seam Z");
        static readonly KeyValuePair<EndReference, String> _endReferenceObject = new KeyValuePair<EndReference, string>(EndReference.Object, "Object");
        /// <summary>
        /// Like the axis seam pairs, the plain "Seam" label maps to EndReference.Object.
        /// </summary>
        static readonly KeyValuePair<EndReference, String> _endReferenceSeam = new KeyValuePair<EndReference, string>(EndReference.Object, "Seam");
        static readonly KeyValuePair<EndReference, String> _endReferenceX = new KeyValuePair<EndReference, string>(EndReference.X, "X Coord.");
        static readonly KeyValuePair<EndReference, String> _endReferenceY = new KeyValuePair<EndReference, string>(EndReference.Y, "Y Coord.");
        static readonly KeyValuePair<EndReference, String> _endReferenceZ = new KeyValuePair<EndReference, string>(EndReference.Z, "Z Coord.");

        /// <summary>
        /// Object and coordinate choices on all three axes, with no panel-boundary entry.
        /// </summary>
        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReference_XYZ_NoUndefined = new List<KeyValuePair<EndReference, String>>
        {
            _endReferenceObjectX,
            _endReferenceObjectY,
            _endReferenceObjectZ,
            _endReferenceX,
            _endReferenceY,
            _endReferenceZ
        };

        /// <summary>
        /// Returns the standard list for EndReferences for combining with objects at the end of other surfaces (any coordinate)
        /// </summary>
        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReference_XYZ_ObjectAnyCoordinate = new List<KeyValuePair<EndReference, String>>
        {
            _endReferenceX,
            _endReferenceY,
            _endReferenceZ,
            _endReferenceObject
        };

        /// <summary>
        /// Y/Z coordinate choices plus the axis-free Object reference; the X coordinate is left
        /// out.
        /// </summary>
        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReference_YZ_ObjectAnyCoordinate = new List<KeyValuePair<EndReference, String>>
        {
            _endReferenceY,
            _endReferenceZ,
            _endReferenceObject
        };

        /// <summary>
        /// Seam counterpart of EnumEndReference_YZ_ObjectAnyCoordinate; its last entry still stores
        /// EndReference.Object.
        /// </summary>
        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReferenceSeam_YZ_ObjectAnyCoordinate = new List<KeyValuePair<EndReference, String>>
        {
            _endReferenceY,
            _endReferenceZ,
            _endReferenceSeam
        };

        /// <summary>
        /// Per-axis pairs of object and coordinate references without a panel-boundary choice; the
        /// Seam lists below store the same keys with a different object label.
        /// </summary>
        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReference_X_WithoutBoundary = new List<KeyValuePair<EndReference, String>>
        {
            _endReferenceObjectX,
            _endReferenceX
        };

        /// <summary>
        /// Seam-labelled variant for the X axis; the stored keys match
        /// EnumEndReference_X_WithoutBoundary.
        /// </summary>
        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReferenceSeam_X_WithoutBoundary = new List<KeyValuePair<EndReference, String>>
        {
            _endReferenceSeamX,
            _endReferenceX
        };

        /// <summary>
        /// Object and coordinate references for the Y axis only.
        /// </summary>
        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReference_Y_WithoutBoundary = new List<KeyValuePair<EndReference, String>>
        {
            _endReferenceObjectY,
            _endReferenceY
        };

        /// <summary>
        /// Seam-labelled variant for the Y axis.
        /// </summary>
        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReferenceSeam_Y_WithoutBoundary = new List<KeyValuePair<EndReference, String>>
        {
            _endReferenceSeamY,
            _endReferenceY
        };

        /// <summary>
        /// Object and coordinate references for the Z axis only.
        /// </summary>
        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReference_Z_WithoutBoundary = new List<KeyValuePair<EndReference, String>>
        {
            _endReferenceObjectZ,
            _endReferenceZ
        };

        /// <summary>
        /// Seam-labelled variant for the Z axis.
        /// </summary>
        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReferenceSeam_Z_WithoutBoundary = new List<KeyValuePair<EndReference, String>>
        {
            _endReferenceSeamZ,
            _endReferenceZ
        };

        /// <summary>
        /// Single-entry lists used where only a fixed coordinate on one axis is allowed.
        /// </summary>
        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReference_X_Coordinate = new List<KeyValuePair<EndReference, string>>
        {
            _endReferenceX
        };

        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReference_Y_Coordinate = new List<KeyValuePair<EndReference, string>>
        {
            _endReferenceY
        };

        public static readonly List<KeyValuePair<EndReference, String>> EnumEndReference_Z_Coordinate = new List<KeyValuePair<EndReference, string>>
        {
            _endReferenceZ
        };

        /// <summary>
        /// Transverse distance choices along X: local, along the curve, or global.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefListTrv = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALX, "Along X"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.DISTCURVE, "Curve"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALX, "Global X"),
        };

        /// <summary>
        /// Same three kinds of choice as EnumDistRefListTrv but along Z.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRef, string>> EnumDistRefListTrvBhdStrake = new List<KeyValuePair<EnumDistRef, string>>
        {
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.LOCALZ, "Along Z"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.DISTCURVE, "Curve"),
            new KeyValuePair<EnumDistRef, string>(EnumDistRef.GLOBALZ, "Global Z"),
        };

        public static readonly List<KeyValuePair<FlangeOrientations, string>> FlangeOrientationsList = new List<KeyValuePair<FlangeOrientations, string>>
        {
            new KeyValuePair<FlangeOrientations, string>(FlangeOrientations.Left, "Left"),
            new KeyValuePair<FlangeOrientations, string>(FlangeOrientations.Right, "Right")
        };

        /// <summary>
        /// Display labels for the three double bottom stress categories.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDoubleBottomStressesCategory, string>> DoubleBottomStressesCategoriesList = new List<KeyValuePair<EnumDoubleBottomStressesCategory, string>>
        {
            new KeyValuePair<EnumDoubleBottomStressesCategory, string>(EnumDoubleBottomStressesCategory.General , "General"),
            new KeyValuePair<EnumDoubleBottomStressesCategory, string>(EnumDoubleBottomStressesCategory.InnerBottom, "Inner bottom"),
            new KeyValuePair<EnumDoubleBottomStressesCategory, string>(EnumDoubleBottomStressesCategory.OuterBottom, "Outer bottom")
        };

        /// <summary>
        /// Labels pair each panel side with both a front/back and an outside/inside wording.
        /// </summary>
        public static readonly List<KeyValuePair<PanelSides, string>> PanelSidesList = new List<KeyValuePair<PanelSides, string>>
        {
            new KeyValuePair<PanelSides, string>(PanelSides.FrontSide, "Front/outside"),
            new KeyValuePair<PanelSides, string>(PanelSides.BackSide, "Back/inside")
            
        };

        /// <summary>
        /// The int key is a selection index (0 to 2) and the factor appears only as the label
        /// string; code that needs the number must map the index or parse the label.
        /// </summary>
        public static readonly List<KeyValuePair<int, string>> CorrectionFactorWarpingEffectList = new List<KeyValuePair<int, string>>()
        {
            new KeyValuePair<int, string>(0, "1.0"),
            new KeyValuePair<int, string>(1, "1.04"),
            new KeyValuePair<int, string>(2, "1.07"),
        };

        /// <summary>
        /// StartAt choices including "N/A" for the not-applicable case; StartAtListSimplified below
        /// drops that entry.
        /// </summary>
        public static readonly List<KeyValuePair<StartAt, string>> StartAtList = new List<KeyValuePair<StartAt, string>>
        {
            new KeyValuePair<StartAt, string>(StartAt.Stiffener, "Stiffener"),
            new KeyValuePair<StartAt, string>(StartAt.Node, "Node"),
            new KeyValuePair<StartAt, string>(StartAt.NotApplicable, "N/A")
        };

        public static readonly List<KeyValuePair<StartAt, string>> StartAtListSimplified = new List<KeyValuePair<StartAt, string>>
        {
            new KeyValuePair<StartAt, string>(StartAt.Stiffener, "Stiffener"),
            new KeyValuePair<StartAt, string>(StartAt.Node, "Node")
        };

        /// <summary>
        /// Name is the shown text, Value the number used in calculation and ToolTip the framing
        /// case the value applies to.
        /// </summary>
        public static readonly List<ItemWithToolTip> IceBoundaryConditions = new List<ItemWithToolTip>
        {
            new ItemWithToolTip
            {
                Name = "5",
                Value = 5,
                ToolTip = "Frames extending between two decks only"
            },
            new ItemWithToolTip
            {
                Name = "5.7",
                Value = 5.7,
                ToolTip = "Continuous frames between several decks or stringers"
            },
            new ItemWithToolTip
            {
                Name = "6",
                Value = 6,
                ToolTip = "Frames extending from the tank top to a single deck"
            }
        };

        public static readonly List<ItemWithToolTip> IceBoundaryConditionsForM1 = new List<ItemWithToolTip>
        {
            new ItemWithToolTip
            {
                // Value 0 marks the automatic choice, per its tooltip, rather than a coefficient.
                Name = "Auto",
                Value = 0,
                ToolTip = "Let program select"
            },
            new ItemWithToolTip
            {
                Name = "11",
                Value = 11,
                ToolTip = "Frames without brackets"
            },
            new ItemWithToolTip
            {
                Name = "13.3",
                Value = 13.3,
                ToolTip = "Continuous beams"
            }
        };

        /// <summary>
        /// Int keys 0 and 1 select whether a load distributing stringer is present; the matching
        /// tooltip text is PolarLoadDistribStringerToolTip.
        /// </summary>
        public static readonly List<KeyValuePair<int, string>> PolarLoadDistribStringer = new List<KeyValuePair<int, string>>
        {
            new KeyValuePair<int, string>(0, "Load distributing stringer"),
            new KeyValuePair<int, string>(1, "No load distributing stringer"),
        };

        /// <summary>
        /// Verbatim multi-line literal, so its line breaks and leading spaces are part of the text
        /// shown.
        /// </summary>
        public static readonly string PolarLoadDistribStringerToolTip = @"For calculation of Peak Pressure Factor, see rules Ship-Pt6 Ch.6 Sec.5 [4.7] Table 5. 
In order that the reduced PPFt value may be used, the load distributing stringer shall be located at or close to 
the middle of span of the transverse frames, to have web height not less than the 80% of the transverse frames, 
and to have net web thickness not less than the net web thickness of the transverse frames.";

        /// <summary>
        /// Fixity choice; Name and Value carry the same number and the tooltip gives the support
        /// case.
        /// </summary>
        public static readonly List<ItemWithToolTip> PolarSupportFixity = new List<ItemWithToolTip>
        {
            new ItemWithToolTip
            {
                Name = "1",
                Value = 1,
                ToolTip = "Frame with one simple support outside the ice-strengthened areas"
            },
            new ItemWithToolTip
            {
                Name = "2",
                Value = 2,
                ToolTip = "Frame without any simple supports"
            }
        };

        /// <summary>
        /// Keys equal labels, so the selected string is stored as-is; "No calc" and "FAT(X)" sit
        /// beside the class letters as extra choices.
        /// </summary>
        public static readonly List<KeyValuePair<string, string>> FatigueClassList = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("No calc", "No calc"),
            new KeyValuePair<string, string>("B1", "B1"),
            new KeyValuePair<string, string>("B", "B"),
            new KeyValuePair<string, string>("B2", "B2"),
            new KeyValuePair<string, string>("C", "C"),
            new KeyValuePair<string, string>("C1", "C1"),
            new KeyValuePair<string, string>("C2", "C2"),
            new KeyValuePair<string, string>("D", "D"),
            new KeyValuePair<string, string>("E", "E"),
            new KeyValuePair<string, string>("F", "F"),
            new KeyValuePair<string, string>("FAT(X)", "FAT(X)")
        };

        /// <summary>
        /// Direction in which stiffeners are counted from the reference, forward or backward.
        /// </summary>
        public static readonly List<KeyValuePair<EnumDistRefDirection, string>> StiffenerDirectionList = new List<KeyValuePair<EnumDistRefDirection, string>>
        {
            new KeyValuePair<EnumDistRefDirection, string>(EnumDistRefDirection.Forward, "Forward"),
            new KeyValuePair<EnumDistRefDirection, string>(EnumDistRefDirection.Backward, "Backward")
        };

        /// <summary>
        /// Int key equals its label for each of the three choices.
        /// </summary>
        public static readonly List<KeyValuePair<int, string>> CollisionBulkheadsList = new List<KeyValuePair<int, string>>
        {
            new KeyValuePair<int, string>(1, "1"),
            new KeyValuePair<int, string>(2, "2"),
            new KeyValuePair<int, string>(3, "3"),
        };
        #endregion

        #region String

        /// <summary>
        /// Used when building frame tables in a spreadsheet
        /// </summary>
        public static string GetColumnNameFromIndex(int column)
        {
            // Turns a zero-based column index into a spreadsheet letter name using base 26 with no
            // zero digit. Traces: 0 gives "A", 25 gives "Z", 27 gives "B" then column becomes 0
            // and the result is "AB"; 701 gives "Z", then column 25 adds "Z" for "ZZ".
            string columnString = Convert.ToString((char)('A' + (column % 26)));

            while (column >= 26)
            {
                // The minus one is what makes the numbering bijective: after "Z" the next index,
                // 26, becomes column 0 and so "A" is prefixed, giving "AA" rather than "BA".
                column = (column / 26) - 1;
                columnString = Convert.ToString((char)('A' + (column % 26))) + columnString;
            }
            return columnString;
        }


        /// <summary>
        /// Names are numbered against the panel's valid stiffeners only, so entries
        /// GetAllValidStiffeners leaves out do not affect the numbering.
        /// </summary>
        public static string GetUniqueName(Stiffener stiffener, Panel panel)
        {
            return GetUniqueName(stiffener, panel.GetAllValidStiffeners());
        }

        /// <summary>
        /// Same numbering for plates, counted among the panel's valid plates.
        /// </summary>
        public static string GetUniqueName(Plate plate, Panel panel)
        {
            return GetUniqueName(plate, panel.GetAllValidPlates());
        }

        /// <summary>
        /// Builds a name from the type name plus a 1-based number: the object's own position if it
        /// is in the list, otherwise one past the list count. Example: a new Plate with three
        /// plates present starts at "Plate4"; if "Plate4" is taken it tries "Plate5" and so on.
        /// </summary>
        private static string GetUniqueName<T>(T obj, List<T> allObjects) where T : ScantlingsObjectBase
        {
            int index = allObjects.IndexOf(obj);
            int iId;

            if (index < 0)
                iId = allObjects.Count + 1;
            else // index >= 0
                iId = index + 1;

            // Names are collected once into a set so each candidate check is a set lookup;
            // duplicates in the list collapse harmlessly.
            var names = new HashSet<string>(allObjects.Select(o => o.Name));

            string args = typeof(T).Name;
            string name = args + iId;

            // Pre-increment moves to the next number before building the candidate, so the loop
            // stops at the first free name at or above the starting number.
            while (names.Contains(name)) // don't assign doubles
                name = args + ++iId;

            return name;
        }

        #endregion String

        #region AppModel

        /// <summary>
        /// A panel is added once for every reference whose SurfaceName matches no surface, so a
        /// panel with two dangling references appears twice in the result.
        /// </summary>
        public static List<Panel> FindPanelsWithoutSurfaceReference(List<Panel> panels, List<Surface> surfaces)
        {
            List<Panel> returnlist = new List<Panel>();
            foreach (var pan in panels)
            {
                foreach (var refs in pan.RefSurfaces)
                {
                    var result = surfaces.FirstOrDefault(s => s.Name == refs.SurfaceName);
                    if (result == null)
                        returnlist.Add(pan);
                }
            }
            return returnlist;
        }

        /// <summary>
        /// Walks structural objects and their panels in order and returns the first panel whose
        /// Name or whose first reference surface's DisplayName equals panelName; null when none
        /// matches.
        /// </summary>
        public static Panel FindPanelWithName(StructuralPartModel structuralPart, string panelName)
        {
            Panel foundPanel = null;
            bool found = false;
            foreach (StructuralObject structobj in structuralPart.StructuralObjects)
            {
                foreach (Panel panel in structobj.Panels)
                {
                    if (panel.Name == panelName || panel.RefSurfaces[0].Surface.DisplayName == panelName)
                    {
                        foundPanel = panel;
                        found = true;
                        // The inner break only leaves the panel loop; the found flag below also
                        // stops the outer loop so the first match is kept.
                        break;
                    }
                }
                if (found)
                    break;
            }
            return foundPanel;
        }

        /// <summary>
        /// Copies each point's X, Y and Z into a new Point3DS, keeping the input order.
        /// </summary>
        public static List<Point3DS> ToListPoint3DS(List<Point3D> pList)
        {
            List<Point3DS> returnList = new List<Point3DS>();
            foreach (var point in pList)
            {
                returnList.Add(new Point3DS(point.X, point.Y, point.Z));
            }
            return returnList;
        }

        /// <summary>
        /// Gets previous strake unless the specified strake is the first strake in the collection, then the last is returned.
        /// If the specified strake is null, the most recently created on is returned.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="strake"></param>
        /// <returns></returns>
        public static PlateStrake GetPreviousStrake(Panel panel, PlateStrake strake)
        {
            // Order is whatever GetAllPlateStrakes returns. A strake found at index i greater than
            // 0 returns the strake at i - 1; a strake not in the list, null included, falls
            // through to GetNewestStrake.
            var strakes = panel.GetAllPlateStrakes();
            if (strakes.Contains(strake))
            {
                for (int i = 0; i < strakes.Count; i++)
                {
                    if (strakes[i] == strake && i > 0)
                    {
                        return strakes[i - 1];
                    }
                }
                return null;
            }
            else
            {
                return GetNewestStrake(panel);
            }
        }

        /// <summary>
        /// "Newest" means the last entry of GetAllPlateStrakes, so it depends on that list keeping
        /// creation order; null when the panel has no strakes.
        /// </summary>
        private static PlateStrake GetNewestStrake(Panel panel)
        {
            var strakes = panel.GetAllPlateStrakes();
            if (strakes.Count > 0)
            {
                return strakes[strakes.Count - 1];
            }
            else
                return null;
        }

        /// <summary>
        /// Gets previous plate unless the specified plate is the first plate in the collection, then the last is returned.
        /// If the specified plate is null, the most recently created on is returned.
        /// </summary>
        /// <param name="strake"></param>
        /// <param name="plate"></param>
        /// <returns></returns>
        public static PlateStrakePlate GetPreviousPlateOnStrake(PlateStrake strake, PlateStrakePlate plate)
        {
            // Only plates of type PlateStrakePlate are considered; other plate kinds on the strake
            // are filtered out before the position lookup.
            List<PlateStrakePlate> plates = strake.Plates.OfType<PlateStrakePlate>().ToList();
            if (plates.Contains(plate))
            {
                for (int i = 0; i < plates.Count; i++)
                {
                    if (plates[i] == plate && i > 0)
                    {
                        return plates[i - 1];
                    }
                }
                return null;
            }
            else
            {
                return GetNewestPlateOnStrake(strake);
            }
        }

        /// <summary>
        /// Returns the last PlateStrakePlate. With no such plates, it returns null.
        /// </summary>
        private static PlateStrakePlate GetNewestPlateOnStrake(PlateStrake strake)
        {
            List<PlateStrakePlate> plates = strake.Plates.OfType<PlateStrakePlate>().ToList();
            if (plates.Count > 0)
            {
                return plates[plates.Count - 1];
            }
            else
                return null;
        }

        /// <summary>
        /// Gathers stiffeners of one type from the chosen groups, keeping only
        /// PathPositions-defined ones with a start distance above -1. Returns null for a null
        /// panel, a panel with no groups, or a type outside the three cases below.
        /// </summary>
        public static List<Stiffener> GetStiffenerCollectionOfInterest(Panel panel, StiffenerType type, List<StiffenerGroup> feasibleGroups = null)
        {
            if (panel == null)
                return null;

            if (panel.StiffenerGroups.Count == 0)
                return null;

            // Only a null argument widens the search to every group; an empty list is kept and
            // yields an empty collection.
            if (feasibleGroups == null)
            {
                feasibleGroups = panel.StiffenerGroups.ToList();
            }

            List<Stiffener> collection = null;

            switch (type)
            {
                case StiffenerType.Longitudinal:
                    // Filtering on PathPositions here lets GetNewestStiffener cast every Path to
                    // PathPositions without a check.
                    collection = feasibleGroups
                        .SelectMany(s => s.LongitudinalStiffeners)
                        .Where(s => s.Path is PathPositions)
                        .Where(s => ((PathPositions)s.Path).StartPosition.DistanceFromPanelStartInMillimeter > -1) //stiffeners defined by click points will have distance -1
                        .ToList();
                    break;
                case StiffenerType.Transverse:
                    collection = feasibleGroups
                        .SelectMany(s => s.TransverseStiffeners)
                        .Where(s => s.Path is PathPositions)
                        .Where(s => ((PathPositions)s.Path).StartPosition.DistanceFromPanelStartInMillimeter > -1)
                        .ToList();
                    break;
                case StiffenerType.Vertical:
                    collection = feasibleGroups
                        .SelectMany(s => s.VerticalStiffeners)
                        .Where(s => s.Path is PathPositions)
                        .Where(s => ((PathPositions)s.Path).StartPosition.DistanceFromPanelStartInMillimeter > -1)
                        .ToList();
                    break;
            }
            return collection;
        }

        /// <summary>
        /// Gets the stiffener on the panel having the highest distance from panel start.
        /// Only stiffeners of the given StiffenerType param will be considered.
        /// Only stiffeners in the specified feasible StiffenerGroups will be considered. 
        /// If feasible groups is null or empty then all will be considered.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="type"></param>
        /// <param name="backwards"></param>
        /// <param name="feasibleGroups"></param>
        /// <returns></returns>
        public static Stiffener GetNewestStiffener(Panel panel, StiffenerType type, bool backwards = false, List<StiffenerGroup> feasibleGroups = null)
        {
            // Picks the stiffener with the largest start distance, or the smallest when backwards
            // is set. Example: distances 100, 800, 800 give the second 800-mm stiffener, because
            // on a tie the comparison fails and Aggregate keeps the later item.
            List<Stiffener> collection = GetStiffenerCollectionOfInterest(panel, type, feasibleGroups);

            if (collection == null)
                return null;
            
            if (!collection.Any())
                return null;
            
            // Minimum by start distance; ties again resolve to the later stiffener in the
            // collection.
            if (backwards)
                return collection.Aggregate((i1, i2) => ((PathPositions)i1.Path).StartPosition.DistanceFromPanelStartInMillimeter < ((PathPositions)i2.Path).StartPosition.DistanceFromPanelStartInMillimeter ? i1 : i2);

            return collection.Aggregate((i1, i2) => ((PathPositions)i1.Path).StartPosition.DistanceFromPanelStartInMillimeter > ((PathPositions)i2.Path).StartPosition.DistanceFromPanelStartInMillimeter ? i1 : i2);
        }

        /// <summary>
        /// Unlike GetNewestStiffener this picks by collection order, not by distance: first when
        /// backwards, otherwise last.
        /// </summary>
        public static Stiffener GetLastStiffener(Panel panel, StiffenerType type, bool backwards = false, List<StiffenerGroup> feasibleGroups = null)
        {
            List<Stiffener> collection = GetStiffenerCollectionOfInterest(panel, type, feasibleGroups);

            if (collection == null)
                return null;

            if (!collection.Any())
                return null;

            if (backwards)
                return collection.First();

            return collection.Last();
        }

        /// <summary>
        /// Counts the same filtered set, so click-point stiffeners and other path kinds are not
        /// counted; 0 replaces a null collection.
        /// </summary>
        public static int GetNumberOfStiffeners(Panel panel, StiffenerType type)
        {
            List<Stiffener> collection = GetStiffenerCollectionOfInterest(panel, type);

            if (collection == null)
                return 0;

            if (!collection.Any())
                return 0;

            return collection.Count;
        }
        #endregion AppModel

        #region Geometry
        #region Grouping
        /// <summary>
        /// Grouping scantlings objects in a list into groups, based on grouping option.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="scantlingsObjects"></param>
        /// <param name="groupingOptions"></param>
        /// <returns></returns>
        public static List<List<T>> GroupScantlingsObjects<T>(this List<T> scantlingsObjects, StiffenerGroupingOptions groupingOptions) where T : class, IScantlingsObjectWithPathDefinition
        {
            // Empty input gives no groups, and a single object gives one group without looking at
            // its path kind.
            if (scantlingsObjects.Count <= 0)
                return new List<List<T>>();

            if (scantlingsObjects.Count == 1)
                return new List<List<T>> { new List<T>{scantlingsObjects[0]}};

            // OneGroup puts every object, of every path kind, in a single group. The kind-based
            // split below is only used for the category option.
            if (groupingOptions == StiffenerGroupingOptions.OneGroup)
                return new List<List<T>> { scantlingsObjects.ToList() };

            // Each object becomes its own one-element group, in input order.
            if (groupingOptions == StiffenerGroupingOptions.OneGroupPerStiffener)
                return scantlingsObjects.Select(stiffener => new List<T> { stiffener }).ToList();
 
            // Grouping options
            // 1 - Stiffeners defined by clickpoint should be handled like before, since it doesn't support groups
            // 2 - Curves should be kept by itself, since it doesn't support groups
            // 3 - 3D coordinate defined stiffeners - can be grouped if they are not overlapping or in the same plane
            // 4 - Positions defined stiffeners - can be grouped if the the definition is equal but with consideration of actual seams and panel limits (e.g. two references to the same limit is equal.
            //             .e.g Define by X coordinates, start at 4000 And end at 11000 and panel object is BHD)
            List<T> clickPointStiffeners = new List<T>();
            // Bucket roles: GeneralUVPath objects go to both bhdStiffenerForRawdata and
            // generalUVObjects, PathPositions objects to both bhdStiffenerForRawdata and
            // dbStiffenerForRawdata. An object whose path is none of the four kinds lands in no
            // bucket and is left out of the result.
            List<T> bhdStiffenerForRawdata = new List<T>();
            List<T> dbStiffenerForRawdata = new List<T>();
            List<T> curveStiffeners = new List<T>();
            List<T> generalUVObjects = new List<T>();
            
            foreach (T scantlingsObject in scantlingsObjects)
            {
                if (scantlingsObject.Path is CurvePath)
                    curveStiffeners.Add(scantlingsObject);
                else if (scantlingsObject.Path is GeneralUVPath)
                {
                    bhdStiffenerForRawdata.Add(scantlingsObject);
                    generalUVObjects.Add(scantlingsObject);
                }
                else if (scantlingsObject.Path is PathClickData)
                    clickPointStiffeners.Add(scantlingsObject);
                else if (scantlingsObject.Path is PathPositions)
                {
                    dbStiffenerForRawdata.Add(scantlingsObject);
                    bhdStiffenerForRawdata.Add(scantlingsObject);
                }
            }
            // Each grouping part comes out as a new list and are added to the final list at the end
            List<List<T>> groups = new List<List<T>>();
            // Add grouped click points
            groups.AddRange(GroupClickPointScantlingsObjects(clickPointStiffeners, groupingOptions));
            // Add grouped curve objects
            groups.AddRange(GroupCurveScantlingsObjects(curveStiffeners, groupingOptions));
            // Add grouped Positions objects
            if (generalUVObjects.Count <= 0)
            {
                // With no GeneralUV objects, bhdStiffenerForRawdata holds only PathPositions
                // objects, so the positions grouper sees the full set.
                groups.AddRange(GroupPathPositionsScantlingsObjects(bhdStiffenerForRawdata, groupingOptions));
            }
            else if (dbStiffenerForRawdata.Count <= 0)
            {
                // With GeneralUV objects but no PathPositions ones, the GeneralUV grouper receives
                // them all in one call.
                groups.AddRange(GroupGeneralUVScantlingsObjects(generalUVObjects, groupingOptions));
            }
            else
            {
                // When both kinds are present, the mixed list is split into dependency levels and
                // each level is handled on its own, so positions objects and GeneralUV objects
                // from different levels never share a group.
                foreach (var objByPanel in bhdStiffenerForRawdata.ToLeveledListSortedByDependency())
                {
                    groups.AddRange(GroupPathPositionsScantlingsObjects(objByPanel.Where(l => l.Path is PathPositions).ToList(), groupingOptions));
                    // All GeneralUV objects of a level form one group next to that level's
                    // positions groups; a level with none adds an empty list.
                    groups.Add(objByPanel.Where(l => l.Path is GeneralUVPath).ToList());
                }
            }

            return groups;
        }

        /// <summary>
        /// Treats click points as longitudinal when their spread along the panel's sort axis is
        /// under Tolerance.SnapClickPoint. Example: sort criterion IncreasingY and point Y values
        /// 2000.0 and 2000.1 give a spread of 0.1, which passes when under that tolerance.
        /// </summary>
        private static bool AreClickPointsLongitudinal(Panel panel, List<Point3D> points)
        {
            AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, out EnumIntersectPlane _, out EnumSortCriterion sortCriterion);
            switch (sortCriterion)
            {
                case EnumSortCriterion.IncreasingX:
                case EnumSortCriterion.DecreasingX:
                    double xVal = points.Max(p => p.X);
                    double xMin = points.Min(p => p.X);
                    return Math.Abs(xVal - xMin) < Tolerance.SnapClickPoint;
                case EnumSortCriterion.IncreasingY:
                case EnumSortCriterion.DecreasingY:
                    double yVal = points.Max(p => p.Y);
                    double yMin = points.Min(p => p.Y);
                    return Math.Abs(yVal - yMin) < Tolerance.SnapClickPoint;
                case EnumSortCriterion.IncreasingZ:
                case EnumSortCriterion.DecreasingZ:
                    double zVal = points.Max(p => p.Z);
                    double zMin = points.Min(p => p.Z);
                    return Math.Abs(zVal - zMin) < Tolerance.SnapClickPoint;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Uses the panel's intersection plane instead of the sort criterion: the points count as
        /// transverse when they share that plane's coordinate within Tolerance.SnapClickPoint.
        /// </summary>
        private static bool AreClickPointsTransverse(Panel panel, List<Point3D> points)
        {
            AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, out EnumIntersectPlane intersectPlane, out EnumSortCriterion _);
            switch (intersectPlane)
            {
                case EnumIntersectPlane.X:
                    double xMax = points.Max(p => p.X);
                    double xMin = points.Min(p => p.X);
                    return Math.Abs(xMax - xMin) < Tolerance.SnapClickPoint;
                case EnumIntersectPlane.Y:
                    double yMax = points.Max(p => p.Y);
                    double yMin = points.Min(p => p.Y);
                    return Math.Abs(yMax - yMin) < Tolerance.SnapClickPoint;
                case EnumIntersectPlane.Z:
                    double zMax = points.Max(p => p.Z);
                    double zMin = points.Min(p => p.Z);
                    return Math.Abs(zMax - zMin) < Tolerance.SnapClickPoint;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Groups PathPositions objects; non-positions objects in the input are ignored by every
        /// branch.
        /// </summary>
        private static List<List<T>> GroupPathPositionsScantlingsObjects<T>(List<T> stiffeners, StiffenerGroupingOptions groupingOptions) where T : class, IScantlingsObjectWithPathDefinition
        {
            List<List<T>> groups = new List<List<T>>();

            if (!stiffeners.Any(s => s.Path is PathPositions))
                return groups;

            if (groupingOptions == StiffenerGroupingOptions.OneGroup)
            {
                groups.Add(stiffeners.Where(s => s.Path is PathPositions).ToList());
            }
            else if (groupingOptions == StiffenerGroupingOptions.OneGroupPerStiffener)
            {
                groups.AddRange(stiffeners.Where(s => s.Path is PathPositions).Select(stiffener => new List<T> { stiffener }));
            }
            else
            {
                // Getting list of stiffeners referenced by clicking (right-click)
                List<T> result = stiffeners.Where(s => s.Path is PathPositions).ToList();
                // Loop through all objects and group, removing from list when grouped.
                while (result.Count > 0)
                {
                    // Each pass takes the first remaining object as the group seed. Objects are
                    // grouped with themselves (the first check in CanScantlingsObjectsBeGrouped),
                    // so the seed always joins its own group and the list shrinks every pass,
                    // which ends the loop.
                    T first = result[0];
                    // Objects added by clicking on a panel-panel intersection are never merged
                    // with others and form a one-element group.
                    if (IsAddedByReferenceClick(first.Path as PathPositions))
                    {
                        groups.Add(new List<T>{first});
                        result.Remove(first);
                        continue;
                    }

                    // Grouping stiffeners with same group options.
                    var groupedList = result.GroupBy(s => CanScantlingsObjectsBeGrouped(s, first)).ToList();
                    // Adding grouped list
                    groups.Add(groupedList.Where(l => l.Key).SelectMany(l => l).ToList());
                    // Continue with next ungrouped list
                    result = groupedList.Where(l => !l.Key).SelectMany(l => l).ToList();
                }
            }
            return groups;
        }

        /// <summary>
        /// Curves are not grouped by geometry: either one group per curve or all curves together in
        /// the given order.
        /// </summary>
        private static List<List<T>> GroupCurveScantlingsObjects<T>(List<T> curveStiffeners, StiffenerGroupingOptions groupingOptions) where T : class, IScantlingsObjectWithPathDefinition
        {
            List<List<T>> groups = new List<List<T>>();
            if (curveStiffeners.Count <= 0)
                return groups;

            if (groupingOptions == StiffenerGroupingOptions.OneGroupPerStiffener)
            {
                groups.AddRange(curveStiffeners.Select(stiffener => new List<T> { stiffener }));
            }
            else
            {
                // Grouping option is "No Grouping" or "One Group Per Category", return object as one single group
                groups.Add(curveStiffeners);

            }
            return groups;
        }
        /// <summary>
        /// The dependency sort happens before grouping, so both the per-object groups and the
        /// single group follow dependency order.
        /// </summary>
        private static IEnumerable<List<T>> GroupGeneralUVScantlingsObjects<T>(List<T> generalUvObjects, StiffenerGroupingOptions groupingOptions) where T : class, IScantlingsObjectWithPathDefinition
        {
            List<List<T>> groups = new List<List<T>>();
            if (generalUvObjects.Count <= 0)
                return groups;

            var orderedList = generalUvObjects.ToListSortedByDependency();
            if (groupingOptions == StiffenerGroupingOptions.OneGroupPerStiffener)
            {
                groups.AddRange(orderedList.Select(obj => new List<T> { obj }));
            }
            else
            {
                // Grouping option is "No Grouping" or "One Group Per Category", return object as one single group
                groups.Add(orderedList);

            }
            return groups;
        }

        /// <summary>
        /// Removes the transverse and longitudinal objects from the passed list, so the caller's
        /// list is changed and ends up holding the third set grouped last.
        /// </summary>
        private static List<List<T>> GroupClickPointScantlingsObjects<T>(List<T> stiffeners, StiffenerGroupingOptions groupingOptions) where T : class, IScantlingsObjectWithPathDefinition
        {
            List<List<T>> groups = new List<List<T>>();
            if (stiffeners.Count == 0)
                return groups;

            if (groupingOptions == StiffenerGroupingOptions.OneGroup)
            {
                groups.Add(stiffeners.Where(s => s.Path is PathClickData).ToList());
            }
            else if (groupingOptions == StiffenerGroupingOptions.OneGroupPerStiffener)
            {
                groups.AddRange(stiffeners.Where(s => s.Path is PathClickData).Select(stiffener => new List<T> { stiffener }));
            }
            else
            {
                // The panel is taken from the first object and used to classify all of them, so
                // the input is expected to come from one panel.
                Panel panel = stiffeners[0].Panel;
                // Transverse stiffeners above longitudinal
                List<T> transverseList = stiffeners.Where(s => AreClickPointsTransverse(panel, ((PathClickData) s.Path).ClickPoints)).ToList();
                // Removing the transverse set before testing for longitudinal means an object
                // matching both tests counts as transverse only.
                foreach (T stiffener in transverseList)
                {
                    stiffeners.Remove(stiffener);
                }
                List<T> longitudinalList =
                    stiffeners.Where(s => AreClickPointsLongitudinal(panel, ((PathClickData) s.Path).ClickPoints))
                        .ToList();
                foreach (T stiffener in longitudinalList)
                {
                    stiffeners.Remove(stiffener);
                }
                // Output order is longitudinal groups, then transverse groups, then those matching
                // neither.
                GroupClickPointsStiffeners(groups, longitudinalList);
                GroupClickPointsStiffeners(groups, transverseList);
                GroupClickPointsStiffeners(groups, stiffeners);
            }

            return groups;
        }

        /// <summary>
        /// Greedy grouping: seed a group with the first remaining object, add every later one that
        /// passes the bounding-box test against all members so far, remove the group from the list
        /// and repeat. result is the same list as stiffeners, so the caller's list is emptied.
        /// </summary>
        private static void GroupClickPointsStiffeners<T>(ICollection<List<T>> groupedList, List<T> stiffeners) where T : class, IScantlingsObjectWithPathDefinition
        {
            List<T> result = stiffeners;
            while (result.Any())
            {
                List<T> groupedStiffeners = new List<T> {result.First()};
                foreach (T stiffener in result)
                {
                    if (Are3DClickPointsNotOverlappingOrInSamePlaneAsExisting(stiffener.Path as PathClickData, groupedStiffeners))
                    {
                        groupedStiffeners.Add(stiffener);
                    }
                }
                foreach (T groupedStiffener in groupedStiffeners)
                {
                    result.Remove(groupedStiffener);
                }
                groupedList.Add(groupedStiffeners);
            }
        }

        /// <summary>
        /// A candidate joins only if it is compatible with every member already in the group, not
        /// just with the seed.
        /// </summary>
        private static bool Are3DClickPointsNotOverlappingOrInSamePlaneAsExisting<T>(PathClickData toAdd, List<T> toCompare) where T : class, IScantlingsObjectWithPathDefinition
        {
            return toCompare.All(item => CanGroupStiffenersDefinedBy3DClickPoints(toAdd, item.Path as PathClickData));
        }
        /// <summary>
        /// Both paths must exist and be defined by 3D points; anything else returns false and so
        /// keeps the candidate out of the group.
        /// </summary>
        private static bool CanGroupStiffenersDefinedBy3DClickPoints(PathClickData toAdd, PathClickData toCompare)
        {
            if (toAdd == null || toCompare == null)
                return false;

            if (!toAdd.IsDefinedBy3DPoints(out List<Point3D> toAddPoints) || !toCompare.IsDefinedBy3DPoints(out List<Point3D> toCompPoints))
                return false;

            // Create bounding boxes and check if they are overlapping or in same plane -> return so we create separate stiffeners of them
            return AreBoundingBoxesNonOverlappingAndNotInSamePlane(new BoundingBox(toAddPoints), new BoundingBox(toCompPoints));
        }

        /// <summary>
        /// Boxes in the same plane (tolerance 0.01) or overlapping or touching (tolerance 0.1)
        /// cannot share a group; only separated boxes in different planes can.
        /// </summary>
        private static bool AreBoundingBoxesNonOverlappingAndNotInSamePlane(BoundingBox bb1, BoundingBox bb2)
        {
            // Check if bounding boxes are equal in one direction 
            if (bb1.IsInSamePlane(bb2, 0.01))
                return false;

            return !bb1.IsOverlappingOrTouching(bb2, 0.1);
        }

        /// <summary>
        /// Compares one end's structure references. Panel, panel-object and structure names must
        /// match when either side sets them, Surface and node references must point at the same
        /// target, stiffeners with such references must share a parent group, and the reference
        /// types must finally be equal.
        /// </summary>
        private static bool IsReferenceEqual<T>(StructureReference toCompare, StructureReference compareTo, T stiff1, T stiff2) where T : class, IScantlingsObjectWithPathDefinition
        {
            // Compare structure references
            if (!string.IsNullOrWhiteSpace(toCompare.PanelName) || !string.IsNullOrWhiteSpace(compareTo.PanelName))
            {
                // Blank and null names count as the same here because the block is only entered
                // when at least one side is non-blank.
                if (toCompare.PanelName != compareTo.PanelName)
                    return false;

                // If panel name is not empty for either, we have to check if stiffeners parents in case its other stiffener refernce to same panel.
                if (stiff1 is Stiffener s1 && stiff2 is Stiffener s2 && !string.IsNullOrWhiteSpace(toCompare.PanelName))
                {
                    // The parent-group test runs only when toCompare names a panel; a name only on
                    // compareTo has already failed the equality check above.
                    if (s1.ParentGroup != s2.ParentGroup)
                        return false;
                }
            }

            // Skipped only when both panel-object names are blank; a name on one side and a blank
            // on the other fails.
            if (!(string.IsNullOrWhiteSpace(toCompare.PanelObjectName) && string.IsNullOrWhiteSpace(compareTo.PanelObjectName)))
            {
                if (toCompare.PanelObjectName != compareTo.PanelObjectName)
                    return false;
            }

            // Same blank-on-both-sides rule applied to the structure name.
            if (!(string.IsNullOrWhiteSpace(toCompare.StructureName) && string.IsNullOrWhiteSpace(compareTo.StructureName)))
            {
                if (toCompare.StructureName != compareTo.StructureName)
                    return false;
            }

            // Some of refence types that must be compared are specific to stiffeners. same refence on different stiffener group parent do not mach (not added to same group, but panel will still match).
            if (toCompare.ReferenceType == StructureReferenceType.Surface && compareTo.ReferenceType == StructureReferenceType.Surface)
            {
                if (stiff1 is Stiffener s1 && stiff2 is Stiffener s2)
                {
                    if (s1.ParentGroup != s2.ParentGroup)
                        return false;
                }

                // Surface references compare the referenced surface values; the parent-group test
                // above runs first for stiffeners.
                if (toCompare.ReferenceSurface.Value != compareTo.ReferenceSurface.Value)
                    return false;
            }
            // Start, end and plain node references are compared only against the same reference
            // type; a start node never matches an end node here and fails the final type test.
            if (toCompare.ReferenceType == StructureReferenceType.StartPanelNode && compareTo.ReferenceType == StructureReferenceType.StartPanelNode
                || toCompare.ReferenceType == StructureReferenceType.EndPanelNode && compareTo.ReferenceType == StructureReferenceType.EndPanelNode
                || toCompare.ReferenceType == StructureReferenceType.Node && compareTo.ReferenceType == StructureReferenceType.Node)
            {
                if (stiff1 is Stiffener s1 && stiff2 is Stiffener s2)
                {
                    if (s1.ParentGroup != s2.ParentGroup)
                        return false;
                }

                if (toCompare.ReferenceNode.Value != compareTo.ReferenceNode.Value)
                    return false;
            }

            // Reached only when no earlier check failed; differing reference types still block
            // grouping.
            return toCompare.ReferenceType == compareTo.ReferenceType;
        }

        /// <summary>
        /// Compares the Position.
        /// Only Reference type (start at and distance reference) is compared.
        /// </summary>
        /// <param name="toCompare"></param>
        /// <param name="compareTo"></param>
        /// <returns></returns>
        private static bool IsDirectionEqual(Position toCompare, Position compareTo)
        {
            // Only the distance reference direction values are compared; other Position data is
            // not.
            return toCompare.DistanceReferenceDirection.Value == compareTo.DistanceReferenceDirection.Value;
        }

        /// <summary>
        /// Determines whether two Stiffeners can be grouped into the same StiffenerGroup.
        /// They can be grouped if:
        ///  If one of stiffeners are defined by click points: Stiffener bounding boxes cant overlap, if this condition meets, AreClickPointsTransverse and AreClickPointsLongitudinal dont check, 
        ///      They will be added to separate groups otherwise.    
        ///  otherwise:
        ///  TransverseStiffeners, check all above.
        ///  They are not transverse stiffeners.
        ///  The StartAtEnds are the same (computed as Start Reference At Type, and End Reference At Type.)
        ///  The DistanceReferenceDirections are the same.  (Start and End.)
        ///  The StructureReferences are the same (Structure name, stiffener name, surface, name and node end reference type)
        /// Parent panel is not only one designed to decide whether they can be grouped together or not. 
        /// Even if parent panel will get grouped, also other stiffeners can be grouped inside it as well (defined from a seam or BHD).       
        /// </summary>
        private static bool CanScantlingsObjectsBeGrouped<T>(T obj1, T obj2) where T : class, IScantlingsObjectWithPathDefinition
        {
            // Same object
            if (obj1 == obj2)
                return true;

            // Two stiffeners get the stiffener-specific rules, which add type and parent-group
            // checks.
            if (obj1 is Stiffener stiff1 && obj2 is Stiffener stiff2)
                return CanStiffenersBeGrouped(stiff1, stiff2);

            // Check if objects are defined by geometry
            if (obj1.Path.IsDefinedByGeometryObject(out BoundingBox bb1) &&
                obj2.Path.IsDefinedByGeometryObject(out BoundingBox bb2))
                return AreBoundingBoxesNonOverlappingAndNotInSamePlane(bb1, bb2);

            // The rest are defined by positions
            PathPositions path1 = obj1.Path as PathPositions;
            PathPositions path2 = obj2.Path as PathPositions;
            
            // A pair that is neither both geometry-defined nor both positions-defined cannot be
            // grouped.
            if (path1 == null || path2 == null)
                return false;

            // Compare Start Path data 
            if (!IsDirectionEqual(path1.StartPosition, path2.StartPosition))
                return false;

            // Compare End Path data
            if (!IsDirectionEqual(path1.EndPosition, path2.EndPosition))
                return false;

            // Compare Start references
            if (!IsReferenceEqual(path1.StartPosition.StructureReference, path2.StartPosition.StructureReference, obj1, obj2))
                return false;

            // Compare End references
            if (!IsReferenceEqual(path1.EndPosition.StructureReference, path2.EndPosition.StructureReference, obj1, obj2))
                return false;

            return true;
        }

        /// <summary>
        /// Stiffener rules: same type, then bounding boxes for geometry-defined pairs, then
        /// parent-group rules for transverse pairs, then the same direction and reference
        /// comparisons used for other objects.
        /// </summary>
        private static bool CanStiffenersBeGrouped(Stiffener stiff1, Stiffener stiff2)
        {
            // Same stiffener
            if (stiff1 == stiff2)
                return true;

            // Longitudinal, transverse and vertical stiffeners never share a group.
            if (stiff1.Type != stiff2.Type)
                return false;

            // Check if stiffeners are defined by geometry
            if (stiff1.Path.IsDefinedByGeometryObject(out BoundingBox bb1) &&
                stiff2.Path.IsDefinedByGeometryObject(out BoundingBox bb2))
                return AreBoundingBoxesNonOverlappingAndNotInSamePlane(bb1, bb2);

            // Rest is defined by positions
            PathPositions path1 = stiff1.Path as PathPositions;
            PathPositions path2 = stiff2.Path as PathPositions;

            if (path1 == null ||path2 == null)
                return false;
            
            // Transverse stiffeners
            if (stiff1.Type == StiffenerType.Transverse && stiff2.Type == StiffenerType.Transverse && stiff1.ParentGroup == null && stiff2.ParentGroup != null)
                return false;
            // Transverse pair where only one has a parent group: not groupable. Both with parent
            // groups: the answer is parent equality alone, and the direction and reference checks
            // below are skipped. Neither with a parent group: continue below.
            if (stiff1.Type == StiffenerType.Transverse && stiff2.Type == StiffenerType.Transverse && stiff1.ParentGroup != null && stiff2.ParentGroup == null)
                return false;
            if (stiff1.Type == StiffenerType.Transverse && stiff2.Type == StiffenerType.Transverse && stiff1.ParentGroup != null && stiff2.ParentGroup != null)
                return stiff1.ParentGroup == stiff2.ParentGroup;

            // Compare Start Path data and End Path data
            if (!IsDirectionEqual(path1.StartPosition, path2.StartPosition))
                return false;
            if (!IsDirectionEqual(path1.EndPosition, path2.EndPosition))
                return false;

            // Compare Start references
            if (!IsReferenceEqual(path1.StartPosition.StructureReference, path2.StartPosition.StructureReference, stiff1, stiff2))
                return false;

            // Compare End references
            if (!IsReferenceEqual(path1.EndPosition.StructureReference, path2.EndPosition.StructureReference, stiff1, stiff2))
                return false;
            return true;
        }

        /// <summary>
        /// A reference click is recognised by a stored click point together with start and end
        /// references of the panel-panel intersection types.
        /// </summary>
        private static bool IsAddedByReferenceClick(PathPositions toCompare)
        {
            return toCompare.ClickPoint != null
                && toCompare.StartPosition.StructureReference.ReferenceType == StructureReferenceType.StartPanelPanelIntersection
                && toCompare.EndPosition.StructureReference.ReferenceType == StructureReferenceType.EndPanelPanelIntersection;
        }

        #endregion Grouping

        #region Checks
        /// <summary>
        /// Extension form; DISTCURVE is neither global nor local, so both checks return false for
        /// it.
        /// </summary>
        public static bool IsGlobalDistRef(this EnumDistRef distRef)
        {
            return distRef == EnumDistRef.GLOBALX || distRef == EnumDistRef.GLOBALY || distRef == EnumDistRef.GLOBALZ;
        }

        /// <summary>
        /// Plain static counterpart of IsGlobalDistRef, true for the three local axes.
        /// </summary>
        public static bool IsLocalDistRef(EnumDistRef distRef)
        {
            return distRef == EnumDistRef.LOCALX || distRef == EnumDistRef.LOCALY || distRef == EnumDistRef.LOCALZ;
        }
        #endregion Checks
        #endregion Geometry

        #region Convert
        /// <summary>
        /// Types not listed below keep EnumProjection.Undefined.
        /// </summary>
        public static EnumProjection ConvertStructuralTypeToEnumProjection(StructuralType type)
        {
            EnumProjection projection = EnumProjection.Undefined;
            switch (type)
            {
                case StructuralType.CrossSection:
                case StructuralType.OuterShell:
                    projection = EnumProjection.YZ;
                    break;
                case StructuralType.Deck:
                    projection = EnumProjection.XY;
                    break;
                case StructuralType.Girder:
                    projection = EnumProjection.XZ;
                    break;
                case StructuralType.LongitudinalBulkhead:
                    projection = EnumProjection.XZ;
                    break;
                case StructuralType.StringerDeck:
                    projection = EnumProjection.XY;
                    break;
                case StructuralType.TransverseBulkhead:
                    projection = EnumProjection.YZ;
                    break;
                case StructuralType.WebFrame:
                    projection = EnumProjection.YZ;
                    break;
            }

            return projection;
        }
        #endregion Convert

        #region UIHelpers

        /// <summary>
        /// Builds the list from the shared pairs: panel boundary first, then object references for
        /// each allowed axis, then coordinate references for each allowed axis. Example:
        /// invalidCoordinates {X} gives Panel boundary, Object Y, Object Z, Y Coord., Z Coord.
        /// </summary>
        public static List<KeyValuePair<EndReference, string>> GetEndReferences(
            ICollection<EnumCoordinate> invalidCoordinates)
        {
            List<KeyValuePair<EndReference, String>> endRefs = new List<KeyValuePair<EndReference, String>>();
            endRefs.Add(_endReferencePanelBoundary);
            if (!invalidCoordinates.Contains(EnumCoordinate.X))
            {
                endRefs.Add(_endReferenceObjectX);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Y))
            {
                endRefs.Add(_endReferenceObjectY);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Z))
            {
                endRefs.Add(_endReferenceObjectZ);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.X))
            {
                endRefs.Add(_endReferenceX);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Y))
            {
                endRefs.Add(_endReferenceY);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Z))
            {
                endRefs.Add(_endReferenceZ);
            }
            return endRefs;
        }

        /// <summary>
        /// Same order as GetEndReferences with the seam-labelled pairs in place of the object ones;
        /// stored keys are still the Object axis values.
        /// </summary>
        public static List<KeyValuePair<EndReference, string>> GetEndReferences_Seam(
           ICollection<EnumCoordinate> invalidCoordinates)
        {
            List<KeyValuePair<EndReference, String>> endRefs = new List<KeyValuePair<EndReference, String>>();
            endRefs.Add(_endReferencePanelBoundary);
            if (!invalidCoordinates.Contains(EnumCoordinate.X))
            {
                endRefs.Add(_endReferenceSeamX);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Y))
            {
                endRefs.Add(_endReferenceSeamY);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Z))
            {
                endRefs.Add(_endReferenceSeamZ);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.X))
            {
                endRefs.Add(_endReferenceX);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Y))
            {
                endRefs.Add(_endReferenceY);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Z))
            {
                endRefs.Add(_endReferenceZ);
            }
            return endRefs;
        }

        /// <summary>
        /// Along a curve there is no single panel boundary entry; each allowed axis gets its own
        /// boundary, object and coordinate pair. Example: invalidCoordinates {Z} gives boundary X
        /// and Y, object X and Y, then X and Y coordinates.
        /// </summary>
        public static List<KeyValuePair<EndReference, string>> GetEndReferences_AlongCurve(
            ICollection<EnumCoordinate> invalidCoordinates)
        {
            List<KeyValuePair<EndReference, String>> endRefs = new List<KeyValuePair<EndReference, String>>();
            if (!invalidCoordinates.Contains(EnumCoordinate.X))
            {
                endRefs.Add(_endReferencePanelBoundaryX);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Y))
            {
                endRefs.Add(_endReferencePanelBoundaryY);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Z))
            {
                endRefs.Add(_endReferencePanelBoundaryZ);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.X))
            {
                endRefs.Add(_endReferenceObjectX);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Y))
            {
                endRefs.Add(_endReferenceObjectY);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Z))
            {
                endRefs.Add(_endReferenceObjectZ);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.X))
            {
                endRefs.Add(_endReferenceX);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Y))
            {
                endRefs.Add(_endReferenceY);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Z))
            {
                endRefs.Add(_endReferenceZ);
            }
            return endRefs;
        }


        /// <summary>
        /// Curve variant with seam labels, same ordering rule as GetEndReferences_AlongCurve.
        /// </summary>
        public static List<KeyValuePair<EndReference, string>> GetEndReferences_Seam_AlongCurve(
            ICollection<EnumCoordinate> invalidCoordinates)
        {
            List<KeyValuePair<EndReference, String>> endRefs = new List<KeyValuePair<EndReference, String>>();
            if (!invalidCoordinates.Contains(EnumCoordinate.X))
            {
                endRefs.Add(_endReferencePanelBoundaryX);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Y))
            {
                endRefs.Add(_endReferencePanelBoundaryY);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Z))
            {
                endRefs.Add(_endReferencePanelBoundaryZ);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.X))
            {
                endRefs.Add(_endReferenceSeamX);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Y))
            {
                endRefs.Add(_endReferenceSeamY);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Z))
            {
                endRefs.Add(_endReferenceSeamZ);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.X))
            {
                endRefs.Add(_endReferenceX);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Y))
            {
                endRefs.Add(_endReferenceY);
            }

            if (!invalidCoordinates.Contains(EnumCoordinate.Z))
            {
                endRefs.Add(_endReferenceZ);
            }
            return endRefs;
        }

        /// <summary>
        /// Create and Update mesh for RefTopology.
        /// </summary>
        public static async void GeneratePatchMesh(Panel panel, RefTopology topology)
        {
            // async void, so callers cannot await it: control returns to them at the first await
            // and mesh creation finishes later.
            if (!topology.DoCreatePlanePatchMesh)
                return;

            // No mesh service available means nothing is meshed and nothing is queued for update.
            var meshGenerator = GeometryAsyncService.Service;
            if (meshGenerator == null)
                return;

            List<SurfacePatch> surfaces = new List<SurfacePatch>();
            foreach (RefFace refFace in topology.Faces)
            {
                // Only plane and trimmed patches are collected, and only those whose mesh is
                // simple or missing, so patches with a full mesh are left alone.
                if (refFace.Geometry is SurfacePlanePatch || refFace.Geometry is SurfaceTrimmedPatch)
                {
                    if (refFace.Geometry.HasSimpleOrNoMesh())
                        surfaces.Add(refFace.Geometry);
                }
            }

            // With a null panel the collected surfaces are not meshed, as there would be no
            // graphics container to update.
            if (panel != null)
            {
                // AddUpdate runs after the awaited mesh creation, so the container is refreshed
                // with the new meshes.
                await meshGenerator.CreateGraphicsMeshAsync(surfaces);
                meshGenerator.AddUpdate(panel.GraphicsContainer);
            }
        }

        #region Get Limits

        /// <summary>
        /// StringerDeck and Girder both map to Girder; the level-2 mapping below is what tells them
        /// apart. Types without a case give UNDEFINED.
        /// </summary>
        public static EnumSurfaceFunctionType StructuralTypeToEnumSurfaceFunctionType(StructuralType type)
        {
            switch (type)
            {
                case StructuralType.Deck:
                    return EnumSurfaceFunctionType.DeckGeneral;
                case StructuralType.Girder:
                    return EnumSurfaceFunctionType.Girder;
                case StructuralType.LongitudinalBulkhead:
                    return EnumSurfaceFunctionType.LONGBHD;
                case StructuralType.StringerDeck:
                    return EnumSurfaceFunctionType.Girder;
                case StructuralType.TransverseBulkhead:
                    return EnumSurfaceFunctionType.TRANSVBHD;
                default:
                    return EnumSurfaceFunctionType.UNDEFINED;
            }
        }

        /// <summary>
        /// Second-level code distinguishing stringer decks from longitudinal girders; all other
        /// types give UNDEFINED.
        /// </summary>
        public static EnumSurfaceFunctionTypeLevel2 StructuralTypeToEnumSurfaceFunctionTypeLevel2(StructuralType type)
        {
            switch (type)
            {
                case StructuralType.StringerDeck:
                    return EnumSurfaceFunctionTypeLevel2.STRINGER;
                case StructuralType.Girder:
                    return EnumSurfaceFunctionTypeLevel2.LGIRDER;
                default:
                    return EnumSurfaceFunctionTypeLevel2.UNDEFINED;
            }
        }
        

        /// <summary>
        /// Generates a name used in all error messages regarding a parent panel.
        /// </summary>
        public static string GeneratePanelNameForErrorMessages(Panel panel)
        {
            // Example: a panel with an external reference gives "Parent panel: Id=…, GuidRef=…,
            // Name=P1"; without one, "Parent panel: P1"; a null panel leaves just "Parent panel:
            // ".
            string name = $"Parent panel: ";
            if (panel?.ExternalReference != null)
            {
                name += $"Id={panel.ExternalReference.ID}, GuidRef={panel.ExternalReference.GuidID}, Name={panel.Name}";
            }

            if (panel != null && (panel.ExternalReference == null))
            {
                name += panel.Name;
            }

            return name;
        }

        /// <summary>
        /// Generates a external reference string for error messages
        /// </summary>
        public static string GenerateExternalReferenceStringForErrorMessages(Panel panel)
        {
            // Empty string when there is no panel or no external reference.
            if (panel?.ExternalReference == null)
                return "";
            
            string name = "External reference: ";
            if (panel.ExternalReference != null)
            {
                name += $"Id={panel.ExternalReference.ID}, GuidRef={panel.ExternalReference.GuidID}";
            }

            return name;
        }

        /// <summary>
        /// Generates a name used in error messages regarding an other then panel scantlings object.
        /// </summary>
        public static string GenerateScantlingsObjectNameForErrorMessages(ScantlingsObjectBase scantlingsObject)
        {
            // With an external reference both the external name and the local name are listed;
            // without one only "Name=…"; a null object gives an empty string.
            string name = "";
            if (scantlingsObject?.ExternalReference != null)
            {
                name = $"Id={scantlingsObject.ExternalReference.ID}, GuidRef={scantlingsObject.ExternalReference.GuidID}, External name={scantlingsObject.ExternalReference.Name}, NH name={scantlingsObject.Name}";
            }

            if ((scantlingsObject != null && scantlingsObject.ExternalReference == null))
            {
                name = $"Name=" + scantlingsObject.Name;
            }

            return name;
        }

        /// <summary>
        /// Only Name and Curve are filled; plane, sort, click point and UV data stay null or
        /// Undefined. Returns null unless the path is a valid curve path or a GeneralUV path with a
        /// valid concept model.
        /// </summary>
        public static MultiSplitData GetSplitDataFromPathDefinedByGeometryObject(string name, PathDefinition path)
        {
            if (path is CurvePath cPath && cPath.Curve.Curve.IsValid())
            {
                return new MultiSplitData
                {
                    Name = name,
                    StartPlane = null,
                    EndPlane = null,
                    SortCurvePointsBy = EnumSortCriterion.Undefined,
                    SplitPlane = null,
                    ClickPoints = null,
                    PathPointsUV = null,
                    CurvePoints = null,
                    Curve = cPath.Curve.Curve
                };
            }

            if (path is GeneralUVPath genPath && genPath.IsConceptModelValid())
            {
                return new MultiSplitData
                {
                    Name = name,
                    StartPlane = null,
                    EndPlane = null,
                    SortCurvePointsBy = EnumSortCriterion.Undefined,
                    SplitPlane = null,
                    ClickPoints = null,
                    PathPointsUV = null,
                    CurvePoints = null,
                    Curve = genPath.GeneralPanel.Curve
                };
            }

            return null;
        }

        /// <summary>
        /// Sets each co-edge's Reverse property based on the next and previous co-edges in the sorted list.
        /// </summary>
        /// <param name="edges">The sorted list of co-edges.</param>
        internal static void SetCoEdgeDirectionOnSortedCoEdges(List<RefCoEdge> edges)
        {
            // Fewer than two co-edges give no neighbour to compare with, so nothing is changed.
            if (edges == null || edges.Count <= 1)
                return;

            // The first co-edge has no predecessor, so its direction is judged by whether its
            // Start touches the second co-edge; touching means it runs backwards.
            RefCoEdge refEdge = edges[0];
            // Check if coedge is connected AND not pointing at itself
            if (IsCoEdgeConnected(refEdge.Start, edges[1]))
                refEdge.Reverse = true;
        
            // Each later co-edge is reversed when its End touches the previous one. Example: A (v1
            // to v2) then B (v3 to v2): B's End v2 touches A, so B is marked reversed. Reverse is
            // only ever set to true here, so a co-edge already marked stays marked.
            for (int i = 1; i < edges.Count; i++)
            {
                RefCoEdge prevEdge = edges[i - 1];
                RefCoEdge currEdge = edges[i];
            
                // Check if coedge is connected AND not pointing at itself
                if (IsCoEdgeConnected(currEdge.End, prevEdge))
                    currEdge.Reverse = true;
            }
        }

        /// <summary>
        /// Creates a dummy RefEdge for an edge to be used in RefEdgeComparer.
        /// </summary>
        internal static RefEdge CreateDummyRefEdge(Edge edge, Dictionary<Vertex, RefVertex> vertexToRefVertexMap)
        {
            // Reuses an existing RefVertex from the map when one is present, so a comparer can
            // match vertices by the same RefVertex objects; otherwise a new RefVertex wraps the
            // raw vertex.
            RefEdge dummyRefEdge = new RefEdge();
            dummyRefEdge.Edges.Add(edge);
            if (vertexToRefVertexMap != null && vertexToRefVertexMap.TryGetValue(edge.Start, out var refVertex1))
            {
                dummyRefEdge.Vertex1 = refVertex1;
            }
            else
            {
                dummyRefEdge.Vertex1 = new RefVertex { Vertex = edge.Start };
            }
            if (vertexToRefVertexMap != null && vertexToRefVertexMap.TryGetValue(edge.End, out var refVertex2))
            {
                dummyRefEdge.Vertex2 = refVertex2;
            }
            else
            {
                dummyRefEdge.Vertex2 = new RefVertex { Vertex = edge.End };
            }
            return dummyRefEdge;

        }

        /// <summary>
        /// Determines whether the provided `coEdge` is connected to and of the provided `vertex`
        /// </summary>
        private static bool IsCoEdgeConnected(RefVertex vertex, RefCoEdge coEdge)
        {
            // Connected means the vertex is the co-edge's start or end; a null vertex or co-edge
            // counts as not connected.
            return vertex != null &&
                coEdge != null &&
                (coEdge.Start == vertex || coEdge.End == vertex);
        }

        /// <summary>
        /// Returns the name of the seam.
        /// </summary>
        /// <param name="seam"></param>
        /// <returns></returns>
        public static string GetSeamName(PathDefinition seam)
        {
            return seam.Name;
        }

        /// <summary>
        /// Returns the seam on the panel with the matching name. Or null if not found.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="seamName"></param>
        /// <returns></returns>
        public static PlateSeam GetSeam(Panel panel, string seamName)
        {
            // Searches seams of every general plate group on the panel and returns the first with
            // an exactly equal name, or null.
            return panel.GetAllGeneralPlateGroups().SelectMany(g => g.Seams).FirstOrDefault(s => seamName == s.Name);
        }

        /// <summary>
        /// Adapts the out-parameter HasSurface to a nullable result for use in LINQ.
        /// </summary>
        private static Surface GetSurface(ISurfaceLimitBase limit)
        {
            if (limit.HasSurface(out Surface surface))
            {
                return surface;
            }
            return null;
        }

        /// <summary>
        /// Same adaptation for curve limits.
        /// </summary>
        private static Curve GetCurve(ISurfaceLimitBase limit)
        {
            if (limit.HasCurve(out Curve curve))
            {
                return curve;
            }
            return null;
        }

        /// <summary>
        /// Returns the names of all limits that matches one the given limit objects.
        /// </summary>
        public static IEnumerable<string> GetLimitNames(IEnumerable<ISurfaceLimitBase> limitObjects, Panel panel, out Dictionary<string, object> combinedSurfaceLimitsMap, bool acceptExisting = true)
        {
            // Without any surface object on the panel there are no panel limits to match, so names
            // come straight from the limit objects' surfaces and the combined map stays null.
            if (!PanelContainsSurfaceObject(panel))
            {
                combinedSurfaceLimitsMap = null;
                return limitObjects.Select(GetSurface).Where(s => s != null).Select(s => s.Name);
            }

            // Determine what surfaces are combined into which limit for later isCombined lookup.
            List<SurfaceLimitConcept> possibleLimits = GetPanelLimits(panel);
            List<string> limitNames = new List<string>();
            // The map ties each name of a combined limit to a shared marker object; names of plain
            // limits are not added.
            combinedSurfaceLimitsMap = new Dictionary<string, object>();

            // Loop through the limit objects and find all corresponding limit names.
            foreach (var limitObject in limitObjects)
            {
                // Get the limits for this object.
                List<string> names = GetLimitNames(limitObject, possibleLimits);
                // More than one matching name means the limit is combined. Example: an object
                // matching "L1" and "L2" maps both to one new object, while an object matching
                // only "L3" adds nothing to the map.
                if (names.Count > 1)
                {
                    // If more than one name is found, it means that the corresponding limit is combined. So that identification
                    // can be done in the caller (IsCombined) the names are mapped to a new, unique object.
                    var person = new object();
                    foreach (var n in names)
                    {
                        // With acceptExisting a name already mapped keeps its first marker;
                        // otherwise Dictionary.Add throws on a name met twice.
                        if (acceptExisting)
                        {
                            // Accept if missing.
                            if (!combinedSurfaceLimitsMap.ContainsKey(n))
                                combinedSurfaceLimitsMap.Add(n, person);
                        }
                        else
                        {
                            // Expect not existing. Fail otherwise.
                            combinedSurfaceLimitsMap.Add(n, person);
                        }
                    }
                }
                // All matched names are returned, including those of combined limits, in
                // limit-object order.
                limitNames.AddRange(names);
            }

            return limitNames;
        }

        /// <summary>
        /// True when the limit points at this surface directly or at one of its members when the
        /// surface is combined.
        /// </summary>
        private static bool IsLimitObjectReferencingSurface(SurfaceLimitConcept limit, SurfaceConceptBase surface)
        {
            if (!limit.Surface.HasValue || surface == null)
                return false;

            if (limit.Surface.Value == surface)
                return true;

            List<SurfaceConceptBase> select;
            if (surface.IsCombined(out select))
            {
                foreach (var temp in select)
                {
                    if (limit.Surface.Value == temp)
                        return true;
                }
            }

            return false;
        }

        #region Find Names
        /// <summary>
        /// Lists names of panel limits that reference the surface or any member of it.
        /// </summary>
        public static IEnumerable<string> GetLimitNames(Panel panel, SurfaceConceptBase surface)
        {
            return GetPanelLimits(panel).Where(l => IsLimitObjectReferencingSurface(l, surface)).Select(l => l.GetLimitName());
        }

        /// <summary>
        /// Returns the names of all limits that matches limitObject. If limitObject is a surface, the limit is taken from the combined surface list using identity instead of equals.
        /// </summary>
        /// <returns>Returns the name list. Or an empty list if count of possibleLimits is zero.</returns>
        private static List<string> GetLimitNames<T1>(T1 limitObject, IReadOnlyCollection<SurfaceLimitConcept> possibleLimits) where T1 : ISurfaceLimitBase
        {
            // An empty limit list short-circuits to an empty result.
            if (possibleLimits.Count <= 0)
            {
                return new List<string>(0);
            }

            // Surface limits need both the same surface and equal bounding boxes, so two limits on
            // one surface but over different regions are told apart.
            if (limitObject.HasSurface(out Surface surf))
                return possibleLimits.Where(l => GetSurface(l) == surf && AreLimitBoundingBoxesEqual(l, limitObject)).Select(ll => ll.GetLimitName()).ToList();

            // Curve limits match on the curve alone.
            if (limitObject.HasCurve(out Curve cur))
                return possibleLimits.Where(l => GetCurve(l) == cur).Select(ll => ll.GetLimitName()).ToList();

            // Plane limits match on the same axis with values within Tolerance.Snap1D.
            if (limitObject.HasPlane(out EnumCoordinate axis, out double val))
                return possibleLimits.Where(l => l.HasPlane(out EnumCoordinate axis2, out double val2) && axis2 == axis && Math.Abs(val2 - val) < Tolerance.Snap1D).Select(ll => ll.GetLimitName()).ToList();

            return new List<string>(0);
        }
        /// <summary>
        /// Returns true is the bounding boxes of the two surface limits are equal. Otherwise false. Null is treated as simple surface => bounding box is null.
        /// </summary>
        private static bool AreLimitBoundingBoxesEqual(ISurfaceLimitBase limit1, ISurfaceLimitBase limit2)
        {
            // Two null boxes are equal, treating both as simple surfaces; one null box against a
            // real one is unequal.
            if (limit1 == null || limit2 == null)
                return false;
            var bb1 = limit1.BoundingBox;
            var bb2 = limit2.BoundingBox;
            if (bb1 == null && bb2 == null)
                return true;
            if (bb1 == null)
                return false;
            if (bb2 == null)
                return false;
            return bb1.IsEqualTo(bb2);
        }

        /// <summary>
        /// Retrieves the corresponding SurfaceLimit based on a name and panel.
        /// </summary>
        /// <param name="limitName">Name of limit</param>
        /// <param name="panel">Panel containing limits</param>
        /// <returns></returns>
        public static SurfaceLimitConcept GetLimit(string limitName, Panel panel)
        {
            //If appmodel -> look for a SurfaceObjectConcept with the matching name
            if (!PanelContainsSurfaceObject(panel))
            {
                // Without surface objects on the panel, the name is first resolved through the
                // scripting service and, when found, wrapped in a new limit concept; otherwise the
                // panel limit search below runs.
                var so = ServiceContainer.Current.Resolve<IScriptingService>()?.GetValue<SurfaceConceptBase>(limitName);

                if (so != null)
                    return new SurfaceLimitConcept { Surface = so };
            }

            var limits = GetPanelLimits(panel);

            if (limits.Count <= 0)
            {
                return null;
            }

            // Returns the first limit with this name; null when no limit matches.
            return limits.FirstOrDefault(l => l.GetLimitName() == limitName);
        }
        #endregion Find Names
        #endregion Get Limits
        #region Get Panel Limits / Limits Names / Sub Surfaces

        /// <summary>
        /// Returns all SurfaceLimits on a panel.
        /// </summary>
        public static List<SurfaceLimitConcept> GetPanelLimits(Panel panel)
        {
            // A null panel gives an empty list rather than null.
            List<SurfaceLimitConcept> limits = new List<SurfaceLimitConcept>();

            if (panel == null)
                return limits;

            foreach (var surfaceConcept in panel.GetSurfaceConceptsOnPanel())
            {
                List<SurfaceConceptBase> comb;
                // Combined concepts are expanded to their surface-object members; a plain concept
                // counts only if it is a surface object. Both routes go through GetLimits, so only
                // limits with intersection curves are returned.
                if (surfaceConcept.IsCombined(out comb))
                    limits.AddRange(comb.OfType<SurfaceObjectConcept>().SelectMany(GetLimits));
                else
                {
                    if (surfaceConcept is SurfaceObjectConcept surf)
                        limits.AddRange(GetLimits(surf));
                }
            }
            return limits;
        }

        public static List<string> GetPanelLimitNames(Panel panel)
        {
            List<string> allLimitNames = new List<string>();
            if (panel == null)
                return allLimitNames;

            // Uses the flattened sub-surfaces, so members of a combined concept contribute their
            // limit names.
            List<SurfaceConceptBase> surfaceConcepts = GetAllSubSurfaces(panel);

            if (surfaceConcepts.OfType<SurfaceObjectConcept>().Any())
            {
                return surfaceConcepts.OfType<SurfaceObjectConcept>().SelectMany(GetLimits)
                    .Select(l => l.GetLimitName()).ToList();
            }

            return allLimitNames;
        }

        /// <summary>
        /// Reads limit names stored on plate topology curves. A curve takes part only when its
        /// first name is "contour_limit"; its later names are either plain names collected in order
        /// or entries starting with "old_contour_limit", which produce a map entry.
        /// </summary>
        public static Dictionary<string, List<string>> GetPlateTopologyContourLimitNamesMapping(Panel panel)
        {
            Dictionary<string, List<string>> limitDictionary = new Dictionary<string, List<string>>();
            // Getting Dwg limits defining boundaries, which user most likely added from nauticus or rhino import. 
            if (panel == null)
                return limitDictionary;

            foreach (var curveReference in panel.PlateTopology.CurveReferences)
            {
                if (curveReference.Curve.LimitNames.Count > 0 && curveReference.Curve.LimitNames[0] == "contour_limit")
                {
                    List<string> limitNames = new List<string>();

                    for(int i = 1; i < curveReference.Curve.LimitNames.Count; i++)
                    {
                        // The limits defining the panel boundary.
                        if (curveReference.Curve.LimitNames[i].StartsWith("old_contour_limit"))
                        {
                            // Both markers are 17 characters long, so the search starts right
                            // after the old marker and a found index is at least 17.
                            int splitterIndex = curveReference.Curve.LimitNames[i].IndexOf("new_contour_limit", 17, StringComparison.Ordinal);
                            // Limit has been replaced.
                            if (splitterIndex > 16)
                            {
                                // Example: "old_contour_limitL5new_contour_limitW7" gives plate
                                // limit "L5" mapped to ["W7"].
                                string plateLimitName = curveReference.Curve.LimitNames[i].Substring(17, splitterIndex - 17);
                                string webLimitName = curveReference.Curve.LimitNames[i].Substring(splitterIndex + 17);
                                if (!limitDictionary.ContainsKey(plateLimitName))
                                    limitDictionary.Add(plateLimitName, new List<string> { webLimitName });
                            }
                            else
                            {
                                // Limit has not been replaced, but still exists in topology in rhino.
                                string plateLimitName = curveReference.Curve.LimitNames[i].Substring(17);
                                // Without a new marker the rest of the entry is the plate limit,
                                // mapped to a copy of the plain names seen before it on this
                                // curve. The first entry for a plate limit wins on duplicates.
                                if (!limitDictionary.ContainsKey(plateLimitName))
                                    limitDictionary.Add(plateLimitName, new List<string>(limitNames));
                            }
                        }
                        else
                        {
                            limitNames.Add(curveReference.Curve.LimitNames[i]);
                        }
                    }
                }
            }
            return limitDictionary;
        }

        /// <summary>
        /// Flattens one level: a combined concept is replaced by its members, any other concept is
        /// kept.
        /// </summary>
        private static List<SurfaceConceptBase> GetAllSubSurfaces(Panel panel)
        {
            List<SurfaceConceptBase> surfaceConcepts = new List<SurfaceConceptBase>();
            foreach (var surfaceConcept in panel.GetSurfaceConceptsOnPanel())
            {
                List<SurfaceConceptBase> comb;
                if (surfaceConcept.IsCombined(out comb))
                {
                    surfaceConcepts.AddRange(comb);
                }
                else
                {
                    surfaceConcepts.Add(surfaceConcept);
                }
            }
            return surfaceConcepts;
        }

        /// <summary>
        /// True when any flattened sub-surface is a surface-object concept.
        /// </summary>
        public static bool PanelContainsSurfaceObject(Panel panel)
        {
            return GetAllSubSurfaces(panel).OfType<SurfaceObjectConcept>().Any();
        }

        /// <summary>
        /// Like GetPanelLimits but also keeps limits without any geometric limit, appended after
        /// the geometric ones.
        /// </summary>
        public static List<SurfaceLimitConcept> GetPanelLimitsIncludeNonGeometryLimits(Panel panel)
        {
            List<SurfaceLimitConcept> limits = new List<SurfaceLimitConcept>();

            if (panel == null)
                return limits;

            foreach (var surfaceConcept in panel.GetSurfaceConceptsOnPanel())
            {
                List<SurfaceConceptBase> comb;
                if (surfaceConcept.IsCombined(out comb))
                    limits.AddRange(comb.OfType<SurfaceObjectConcept>().SelectMany(GetLimitsIncludeNonGeometryLimits));
                else
                {
                    if (surfaceConcept is SurfaceObjectConcept surf)
                        limits.AddRange(GetLimitsIncludeNonGeometryLimits(surf));
                }
            }
            return limits;
        }

        private static List<SurfaceLimitConcept> GetLimits(SurfaceObjectConcept so)
        {
            // A limit is kept only when its SurfaceLimit exists and has intersection curves; a
            // null SurfaceLimit makes the comparison false and drops it.
            var caller = so?.Definition as OwnerLimitsSurfaceObjectDefinition;
            if (caller != null)
                return caller.SurfaceLimits.Where(sl => sl.SurfaceLimit?.IntersectionCurves.Count > 0).ToList();
            return new List<SurfaceLimitConcept>();
        }
        private static List<SurfaceLimitConcept> GetLimitsIncludeNonGeometryLimits(SurfaceObjectConcept so)
        {
            if (so != null)
            {
                // Limits with intersection curves come first, then those with a null SurfaceLimit;
                // limits with a SurfaceLimit but no curves are left out.
                var caller = so.Definition as OwnerLimitsSurfaceObjectDefinition;
                if (caller != null)
                    return caller.SurfaceLimits.Where(sl => sl.SurfaceLimit?.IntersectionCurves.Count > 0)
                        .Concat(caller.SurfaceLimits.Where(sl => sl.SurfaceLimit == null)).ToList();
            }
            return new List<SurfaceLimitConcept>();
        }
       
        /// <summary>
        /// In the global model the name is "SE" plus a running number plus the panel name.
        /// Otherwise it joins the seam name to the sole surface concept's scriptable name, or to
        /// the panel's, and returns null for a null panel.
        /// </summary>
        public static string GetSuggestedPlateSeamScriptName(Panel panel, string seamName)
        {
            // Only define a scriptable name if panel is part of global model
            if (IsPanelOfGlobalModel(panel))
            {
                var existingSeams = panel.GetAllPlateSeams();
                // Example: existing seams "SE3_Deck" and "SE10_Deck" give numbers 3 and 10, so id
                // is 11 and the name is "SE11_Deck". With no seams id is 0; names without digits
                // count as 0.
                int id = existingSeams.Any() ? existingSeams.Max(s => GetIdNo(s.ScriptableName)) + 1 : 0;

                string seamScriptableName;
                if (GetSuggestedScantlingsConceptScriptableNameFromGlobalModel("SE", id, panel, out seamScriptableName))
                    return seamScriptableName;
            }

            if (panel == null)
                return null;

            if (panel.GetSurfaceConceptsOnPanel().Count == 1)
            {
                return GetCombinedName(panel.GetSurfaceConceptsOnPanel()[0].ScriptableName, seamName);
            }
            return GetCombinedName(panel.ScriptableName, seamName);
        }

        /// <summary>
        /// Global-model panels get "PL" plus the next number and the panel name; other panels keep
        /// the given plate name.
        /// </summary>
        public static string GetSuggestedPlateScriptableName(Panel panel, string plateName)
        {
            // Only define a scriptable name if panel is part of global model
            if (IsPanelOfGlobalModel(panel))
            {
                var existingPlates = panel.GetAllPlateGroups().SelectMany(pg => pg.Plates).ToList();
                int id = existingPlates.Any() ? existingPlates.Max(p => GetIdNo(p.ScriptableName)) + 1 : 0;

                string plateScriptableName;
                if (GetSuggestedScantlingsConceptScriptableNameFromGlobalModel("PL", id, panel, out plateScriptableName))
                    return plateScriptableName;
            }
            return plateName;
        }

        /// <summary>
        /// Same scheme for cutouts with prefix "OP", numbered from the panel's cutouts.
        /// </summary>
        public static string GetSuggestedCutoutScriptableName(Panel panel, string cutoutName)
        {
            // Only define a scriptable name if panel is part of global model
            if (IsPanelOfGlobalModel(panel))
            {
                int id = panel.CutOuts.Any() ? panel.CutOuts.Max(c => GetIdNo(c.ScriptableName)) + 1 : 0;

                string cutoutScriptableName;
                if (GetSuggestedScantlingsConceptScriptableNameFromGlobalModel("OP", id, panel, out cutoutScriptableName))
                    return cutoutScriptableName;
            }
            return cutoutName;
        }

        /// <summary>
        /// Takes the first run of digits in the name. Example: "PL12_Deck3" gives 12; "Deck" gives
        /// 0.
        /// </summary>
        private static int GetIdNo(string name)
        {
            var match = Regex.Match(name, @"\d+").Value;
            if (!String.IsNullOrWhiteSpace(match))
            {
                return int.Parse(match);
            }
            return 0;
        }

        /// <summary>
        /// Same scheme for stiffeners with prefix "ST", numbered from all stiffeners on the panel.
        /// </summary>
        public static string GetSuggestedStiffenerScriptableName(Panel panel, string stiffenerName)
        {
            // Only define a scriptable name if panel is part of global model
            if (IsPanelOfGlobalModel(panel))
            {
                var existingStiffeners = panel.GetAllStiffeners();
                int id = existingStiffeners.Any() ? existingStiffeners.Max(s => GetIdNo(s.ScriptableName)) + 1 : 0;

                string stiffenerScriptableName;
                if (GetSuggestedScantlingsConceptScriptableNameFromGlobalModel("ST", id, panel, out stiffenerScriptableName))
                    return stiffenerScriptableName;
            }
            return stiffenerName;
        }

        /// <summary>
        /// Global-model panels get "STGr" plus the next number, without the panel name. Other
        /// panels get "Gr" plus one more than the highest number found in the group names.
        /// </summary>
        public static string GetSuggestedStiffenerGroupName(Panel panel)
        {
            // Only define the name if panel is part of global model
            if (IsPanelOfGlobalModel(panel))
            {
                var existingGroups = panel.StiffenerGroups;
                int id = existingGroups.Any() ? existingGroups.Max(g => GetIdNo(g.ScriptableName)) + 1 : 0;

                return "STGr" + id.ToString();
            }

            string newName = string.Empty;
            var existingGroupNames = panel.StiffenerGroups.Select(g => g.Name).ToList();

            int oldHighestItemNumber;

            // Example: groups "Gr1" and "Gr4" give 4, so "Gr5". When no name holds a digit the
            // group count is used instead: one group "Main" gives "Gr1", no groups give "Gr0".
            if (existingGroupNames.Any() && GetHighestItemNumber(existingGroupNames, out oldHighestItemNumber))
            {
                newName = "Gr" + (oldHighestItemNumber + 1).ToString();
            }

            if (string.IsNullOrEmpty(newName))
            {
                newName = "Gr" + panel.StiffenerGroups.Count;
            }

            return newName;
        }

        public static bool GetHighestItemNumber(this IEnumerable<string> items, out int number)
        {
            // Uses the first digit run of each string and skips strings without digits; returns
            // false with number 0 when none has a digit.
            var numbers = items.Select(item => Regex.Match(item, @"(\d+)")).Where(match => match.Success).Select(match => int.Parse(match.Groups[1].Value)).ToList();
            number = 0;
            if (numbers.Any())
            {
                number = numbers.Max();
                return true;
            }
            return false;
        }

        private static bool GetSuggestedScantlingsConceptScriptableNameFromGlobalModel(string prefix, int id, Panel panel, out string scriptableName)
        {
            // If panel is part of global model define scriptable name, otherwise set name to empty string
            scriptableName = string.Empty;
            // Callers have already checked the global model, so this branch is taken for them and
            // the out name is prefix plus id joined to the panel name.
            if (IsPanelOfGlobalModel(panel))
            {
                scriptableName = GetCombinedName(prefix + id, panel.Name);
                return true;
            }
            return false;
        }

        private static bool IsPanelOfGlobalModel(Panel panel)
        {
            return panel?.StructuralPart != null && panel.StructuralPart.IsGlobalModel;
        }

        /// <summary>
        /// A blank part is dropped along with the underscore. Example: ("SE4", "Deck") gives
        /// "SE4_Deck"; ("", "Deck") gives "Deck".
        /// </summary>
        private static string GetCombinedName(string name1, string name2)
        {
            if (string.IsNullOrWhiteSpace(name1))
            {
                return name2;
            }
            if (string.IsNullOrWhiteSpace(name2))
            {
                return name1;
            }
            return name1 + "_" + name2;
        }

        /// <summary>
        /// A panel built on exactly one surface concept is passed to scripts as that concept;
        /// otherwise the panel itself is used.
        /// </summary>
        public static object GetPanelObjectForScriptCommandInput(Panel panel)
        {
            if (panel == null)
                return null;

            if (panel.GetSurfaceConceptsOnPanel().Count == 1)
            {
                return panel.GetSurfaceConceptsOnPanel()[0];
            }
            return panel;
        }

        /// <summary>
        /// Both codes come from one surface found through the EPP's faces; a null EPP or panel, or
        /// an unresolved surface, gives UNDEFINED for both.
        /// </summary>
        public static void GetPositionCode(Epp epp, Panel panel, out EnumSurfaceFunctionType posCode, out EnumSurfaceFunctionTypeLevel2 girderCode)
        {
            if (epp == null || panel == null)
            {
                posCode = EnumSurfaceFunctionType.UNDEFINED;
                girderCode = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
                return;
            }
            // ArePositionCodesEqual decides whether the sub-surfaces need telling apart; see
            // GetSurface below.
            var s = GetSurface(panel, panel.EppTopology, epp.Faces, ArePositionCodesEqual);

            posCode = s?.FunctionType ?? EnumSurfaceFunctionType.UNDEFINED;
            girderCode = s?.FunctionTypeLevel2 ?? EnumSurfaceFunctionTypeLevel2.UNDEFINED;
        }

        /// <summary>
        /// Span version: the panel comes from the span's stiffener and the surface is found at the
        /// span's midpoint.
        /// </summary>
        public static void GetPositionCode(StiffenerSpan span, out EnumSurfaceFunctionType posCode, out EnumSurfaceFunctionTypeLevel2 girderCode)
        {
            Panel panel = span?.ParentStiffener?.Panel;
            if (panel == null)
            {
                posCode = EnumSurfaceFunctionType.UNDEFINED;
                girderCode = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
                return;
            }

            var s = GetSurface(panel, panel.EppTopology, span, ArePositionCodesEqual);
            posCode = s?.FunctionType ?? EnumSurfaceFunctionType.UNDEFINED;
            girderCode = s?.FunctionTypeLevel2 ?? EnumSurfaceFunctionTypeLevel2.UNDEFINED;
        }

        /// <summary>
        /// False when the EPP or panel is missing or no surface resolves.
        /// </summary>
        public static bool GetWatertight(Epp epp, Panel panel)
        {
            if (epp == null || panel == null)
                return false;

            return GetSurface(panel, panel.EppTopology, epp.Faces, IsWatertightEqual)?.IsWaterTight ?? false;
        }

        /// <summary>
        /// A plate is watertight only when every face resolves to a watertight surface; a plate
        /// with no faces passes the loop and returns true.
        /// </summary>
        public static bool GetWatertight(Plate plate)
        {
            Panel panel = plate?.ParentGroup?.ParentPanel;
            if (panel == null)
                return false;

            // Plates can contain supersequent subsurfaces, which contruct the same plate when combined, so the separate subsurfaces should not interact with eachother,
            // eg. plate on top of girder.
            // We therefore determine watertightness is individual for each plate face
            foreach (var face in plate.Faces)
            {
                // Each face is looked up alone so a plate spanning several sub-surfaces is judged
                // per face.
                if (!(GetSurface(panel, panel.PlateTopology, new List<RefFace>{face}, IsWatertightEqual)?.IsWaterTight ?? false))
                    return false;
            }

            return true;
        }
        
        /// <summary>
        /// A span without a stiffener or panel resolves no surface and returns false.
        /// </summary>
        public static bool GetWatertight(StiffenerSpan span)
        {
            Panel panel = span?.ParentStiffener?.Panel;
            return GetSurface(panel, panel?.EppTopology, span, IsWatertightEqual)?.IsWaterTight ?? false;
        }

        /// <summary>
        /// Reads the machinery-casing flag from the resolved surface's rule parameters; missing
        /// surface or parameters give false.
        /// </summary>
        public static bool GetMachineryCasing(Epp epp, Panel panel)
        {
            if (epp == null || panel == null)
                return false;

            return GetSurface(panel, panel.EppTopology, epp.Faces, IsMachineryCasingEqual)?.RuleParameters?.IsExposedPartOfMachineryCasing ?? false;
        }

        public static bool GetMachineryCasing(StiffenerSpan span)
        {
            Panel panel = span?.ParentStiffener?.Panel;
            return GetSurface(panel, panel?.EppTopology, span, IsMachineryCasingEqual)?.RuleParameters?.IsExposedPartOfMachineryCasing ?? false;
        }

        /// <summary>
        /// For a combined panel whose sub-surfaces disagree on the tested property, the sub-surface
        /// is resolved from the faces. When they all agree, or the panel is not combined, the first
        /// reference surface answers the same and is used directly.
        /// </summary>
        private static Surface GetSurface(Panel panel, RefTopology topology, IReadOnlyCollection<RefFace> refFaces, Func<List<SurfaceConceptBase>, bool> equalityFunction)
        {
            if (panel == null || refFaces == null || topology == null || topology.Faces.Count <= 0)
                return null;

            List<SurfaceConceptBase> surfaceConcepts;
            if (IsPanelCombined(panel, out surfaceConcepts) && !equalityFunction(surfaceConcepts))
                return GetSubSurface(panel, topology, refFaces);
            
            return panel.RefSurfaces.FirstOrDefault()?.Surface;
        }
        /// <summary>
        /// Span variant: when sub-surfaces disagree, the first one containing the span's midpoint
        /// is used, so a span crossing sub-surfaces takes the value where its middle lies.
        /// </summary>
        private static Surface GetSurface(Panel panel, RefTopology topology, StiffenerSpan span, Func<List<SurfaceConceptBase>, bool> equalityFunction)
        {
            if (panel == null || span == null || topology == null || topology.Faces.Count <= 0)
                return null;

            List<SurfaceConceptBase> surfaceConcepts;
            if (IsPanelCombined(panel, out surfaceConcepts) && !equalityFunction(surfaceConcepts))
            {
                // Interpolation factor 0.5 gives the midpoint between the span's start and end
                // points on the stiffener.
                Point3D spanMidPoint = Point3D.Interpolate(span.GetStartPointOnStiffener(), span.GetEndPointOnStiffener(), 0.5);
                return surfaceConcepts.FirstOrDefault(s => s.Surface.IsPointOnSurface(spanMidPoint, true))?.Surface;
            }

            return panel.RefSurfaces.FirstOrDefault()?.Surface;
        }
        
        private static Surface GetSubSurface(Panel panel, RefTopology topology, IReadOnlyCollection<RefFace> refFaces)
        {
            return GetSubSurfaceConcept(panel, topology, refFaces)?.Surface;
        }

        /// <summary>
        /// Returns the SurfaceConcept within the Panel belonging to the provided RefFaces (if owner, it returns the SurfaceConcept with the best BB fit.). (null if could not resolve)
        /// </summary>
        /// <param name="panel">Parent panel</param>
        /// <param name="topology">Referenced panel topology</param>
        /// <param name="refFaces">Referenced faces</param>
        /// <returns>SurfaceConcept with best fit. Or null if unable to determine.</returns>
        public static SurfaceConceptBase GetSubSurfaceConcept(Panel panel, RefTopology topology, IReadOnlyCollection<RefFace> refFaces)
        {
            // Not combined means there is no sub-surface to choose, so the answer is null.
            List<SurfaceConceptBase> surfaceConcepts;
            if (!IsPanelCombined(panel, out surfaceConcepts))
            {
                return null;
            }
            // All limit names of the panel are gathered first and used both to split faces and to
            // look up combined limits.
            List<SurfaceLimitConcept> limits = GetPanelLimits(panel);
            string[] possibleLimitNames = limits.Select(l => l.GetLimitName()).ToArray();

            // Exactly one non-empty face group is needed to pick a sub-surface; none or several
            // make the answer ambiguous, so null is returned.
            List<List<RefFace>> refFaceGroups = topology.Faces.GetFaceGroups(new HashSet<string>(possibleLimitNames)).Where(rf => rf.Count > 0).ToList();

            if (refFaceGroups.Count != 1)
                return null;


            IEnumerable<string> seams;
            IEnumerable<string> limitsInGroup;
            // Collects the limit names bounding the single face group; the seams output is not
            // used afterwards.
            refFaceGroups[0].GetSeamAndLimitsInFaceGroup(new HashSet<string>(possibleLimitNames), out seams, out limitsInGroup, true, false);

            Dictionary<string, object> combinedSurfaceLimitsMap;
            // Called only for its combined map; the returned names are discarded.
            GetLimitNames(limits, panel, out combinedSurfaceLimitsMap);
            HashSet<string> limitsInGroupSet = new HashSet<string>();
            foreach (var limitName in limitsInGroup)
            {
                limitsInGroupSet.Add(limitName);
                object combinedGroup;
                if (combinedSurfaceLimitsMap.TryGetValue(limitName, out combinedGroup))
                {
                    // A limit in the group that is part of a combined limit pulls in its partners.
                    // Example: group limit "L1" mapped with "L2" to the same marker adds "L2" to
                    // the set.
                    limitsInGroupSet.UnionWith(possibleLimitNames.Where(l => !limitsInGroupSet.Contains(l) && combinedSurfaceLimitsMap.TryGetValue(l, out object o) && o == combinedGroup));
                }
            }

            // Picks the first sub-surface whose every limit name lies in the set, so its whole
            // boundary is among the group's limits.
            return surfaceConcepts.FirstOrDefault(s => GetLimits(s as SurfaceObjectConcept).All(sl => limitsInGroupSet.Contains(sl.GetLimitName())));
        }

        /// <summary>
        /// Returns true if the provided panel is combined. Otherwise false. The subsurfaces are returned in the out parameter.
        /// </summary>
        /// <param name="panel">Contains surfaces</param>
        /// <param name="subSurfaces">The subsurfaces of the panel</param>
        /// <returns></returns>
        private static bool IsPanelCombined(ISurfaceConceptProvider panel, out List<SurfaceConceptBase> subSurfaces)
        {
            // Combined either as one concept made of members or as several concepts on the panel;
            // subSurfaces gets the members in the first case and the concepts themselves in the
            // second.
            List<SurfaceConceptBase> surfaces = panel?.GetSurfaceConceptsOnPanel();
            subSurfaces = null;

            if (panel == null)
                return false;
           
            if (surfaces.Count == 1 && surfaces[0].IsCombined(out subSurfaces))
                return true;

            if (surfaces.Count > 1)
            {
                subSurfaces = surfaces;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Empty or null input counts as equal, which keeps the caller on the panel's first
        /// surface.
        /// </summary>
        private static bool ArePositionCodesEqual(List<SurfaceConceptBase> surfaceConcepts)
        {
            if (surfaceConcepts == null || surfaceConcepts.Count <= 0)
                return true;

            var surfaces = GetSurfaces(surfaceConcepts);

            if (surfaces.Count <= 0)
                return true;

            // Every surface must match the first one in both FunctionType and FunctionTypeLevel2.
            return surfaces.All(s => s.FunctionType == surfaces[0].FunctionType
                                    && s.FunctionTypeLevel2 == surfaces[0].FunctionTypeLevel2);
        }

        /// <summary>
        /// Same rule for the watertight flag.
        /// </summary>
        private static bool IsWatertightEqual(List<SurfaceConceptBase> surfaceConcepts)
        {
            if (surfaceConcepts == null || surfaceConcepts.Count <= 0)
                return true;

            var surfaces = GetSurfaces(surfaceConcepts);

            if (surfaces.Count <= 0)
                return true;
            
            return surfaces.All(s=> s.IsWaterTight == surfaces[0].IsWaterTight);
        }

        /// <summary>
        /// Same rule for the machinery-casing flag; null rule parameters compare as null, so they
        /// match only other null ones.
        /// </summary>
        private static bool IsMachineryCasingEqual(List<SurfaceConceptBase> surfaceConcepts)
        {
            if (surfaceConcepts == null || surfaceConcepts.Count <= 0)
                return true;

            var surfaces = GetSurfaces(surfaceConcepts);

            if (surfaces.Count <= 0)
                return true;

            return surfaces.All(s => s.RuleParameters?.IsExposedPartOfMachineryCasing == surfaces[0].RuleParameters?.IsExposedPartOfMachineryCasing);
        }

        /// <summary>
        /// A concept's split surfaces replace its main surface, so each piece of a split surface is
        /// compared on its own.
        /// </summary>
        private static List<Surface> GetSurfaces(IEnumerable<SurfaceConceptBase> surfaceConcepts)
        {
            List<Surface> surfaces = new List<Surface>();

            if (surfaceConcepts == null)
                return surfaces;

            foreach (SurfaceConceptBase so in surfaceConcepts)
            {
                if (so.SplitSurfaces.Count > 0)
                {
                    surfaces.AddRange(so.SplitSurfaces);
                }
                else
                {
                    surfaces.Add(so.Surface);
                }
            }
            return surfaces;
        }

        /// <summary>
        /// Empty string for a null panel; a panel with no surface concepts gives null.
        /// </summary>
        public static string GetSurfaceScriptableNameFromPanel(Panel panel)
        {
            if (panel != null)
            {
                return panel.GetSurfaceConceptsOnPanel().FirstOrDefault()?.ScriptableName;
            }
            return "";
        }

        /// <summary>
        /// Keeps panels lying in the plane at planeValue on the given axis; a null part gives an
        /// empty list.
        /// </summary>
        public static List<Panel> GetPanelsInPlane(this StructuralPartModel part, EnumCoordinate planeAxis,
            double planeValue)
        {
            if (part == null)
                return new List<Panel>();

            var projection = new Projection2D();
            projection.SetProjection(planeAxis, planeValue);
            return part.GetPanels().Where(p => p.IsInProjection(projection)).ToList();
        }

        #region General & Girders
        /// <summary>
        /// Only planar surfaces in the given plane count; owner and reference surfaces are
        /// excluded.
        /// </summary>
        public static List<SurfaceConceptBase> GetSurfacesInPlane(GeometryPartConceptModel part, EnumCoordinate planeAxis,
            double planeValue)
        {
            if (part == null)
                return new List<SurfaceConceptBase>();

            var projection = new Projection2D();
            projection.SetProjection(planeAxis, planeValue);
            return part.Surfaces.Where(s => !s.IsOwner && !s.IsReferenceSurface && IsInProjection(s, projection)).ToList();
        }

        /// <summary>
        /// A missing or non-planar surface is never in the projection.
        /// </summary>
        private static bool IsInProjection(SurfaceConceptBase surfaceConcept, Projection2D projection)
        {
            Surface surface = surfaceConcept?.Surface;
            return surface != null && surface.IsPlane(out PlaneObject tempPlane)
                                   && projection.GetPlaneObject().IsSamePlaneAs(tempPlane);
        }

        /// <summary>
        /// Uses the first surface of the plate topology's geometry part. A cutout counts as outside
        /// when its boundary crosses the surface boundary curves or, for trimmed panels, its edges.
        /// </summary>
        public static bool IsCutoutOutsidePanel(CutOut cutout)
        {
            if (cutout?.InternalBoundary == null)
                return false;

            Surface surface = cutout.Panel.PlateTopology.GeometryPart.Surfaces.FirstOrDefault();
            if (surface == null)
                return false;

            surface.GetBoundary(out List<Curve> boundaryCurves, out List<Edge> boundaryEdges);

            // Cutout outside a surface will intersect a boundary curve.
            if (boundaryCurves.Any(c => c.IntersectCurveCurve(cutout.InternalBoundary, int.MaxValue, 2, Tolerance.Intersect, true).Any()))
                return true;

            // Cutout outside a surface will intersect a boundary edge if panel is trimmed.
            if (boundaryEdges.Any(e => e.Intersect(cutout.InternalBoundary, false, 1).Any()))
                return true;

            return false;
        }
        #endregion General & Girders

        #region Create Rawdata APIs
        /// <summary>
        /// True when the path's parent is a stiffener, which is returned through the out parameter;
        /// a null path gives false.
        /// </summary>
        public static bool PathIsStiffener(GeneralUVPath path, out Stiffener stiffener)
        {
            stiffener = path?.GetParent() as Stiffener;
            return stiffener != null;
        }
        /// <summary>
        /// Seam counterpart of PathIsStiffener.
        /// </summary>
        public static bool PathIsSeam(GeneralUVPath path, out PlateSeam seam)
        {
            seam = path?.GetParent() as PlateSeam;
            return seam != null;
        }

        #region New extensions
        public static bool IsPathOverlappingWithExisting<T>(T newObject, GeneralUVPath path, double firstPointUinMeter,
            double firstPointVinMeter, double secondPointUinMeter, double secondPointVinMeter, List<object> feasiblePanels) where T : IScantlingsObjectWithPathDefinition
        {
            // The UV inputs are in metres and are mapped to 3D points on the path's general panel
            // to form a temporary two-point curve.
            List<CurvePoint> pathPoints = new List<CurvePoint>
            {
                path.GeneralPanel.Get3DPointFromUV(firstPointUinMeter, firstPointVinMeter),
                path.GeneralPanel.Get3DPointFromUV(secondPointUinMeter, secondPointVinMeter)
            };

            var curve = path.GeneralPanel.CreateTempCurveFromCurvePoints(pathPoints);
            if (IsOverlappingExisting(newObject, curve, null, feasiblePanels))
                return true;
            return false;
        }

        /// <summary>
        /// Compares the curve with objects of the same type already on the panel or panels, leaving
        /// out the new objects themselves. For stiffeners only those on the same panel side count.
        /// </summary>
        public static bool IsOverlappingExisting<T>(T newObject, Curve curve, List<T> allnewObjects = null, List<object> feasiblePanels = null) where T : IScantlingsObjectWithPathDefinition
        {
            if (newObject == null)
                return false;
            List<T> existingOnSidesFromCurrentPoly = new List<T>(); 
            // Without Panel entries in feasiblePanels the new object's own panel is searched;
            // otherwise every Panel entry in the list is searched and other entries are ignored.
            if (feasiblePanels == null || !feasiblePanels.OfType<Panel>().Any())
            {
                // When allnewObjects is null only the new object is excluded, so an object already
                // on the panel is not compared with itself.
                existingOnSidesFromCurrentPoly = GetExistingObjectsOnPanel(newObject.Panel, allnewObjects ?? new List<T>{newObject})
                    .Where(s => IsSamePanelSide(s, newObject)).ToList();
            }
            else
            {
                foreach (Panel panel in feasiblePanels.OfType<Panel>())
                {
                    existingOnSidesFromCurrentPoly.AddRange(GetExistingObjectsOnPanel(panel, allnewObjects ?? new List<T> { newObject })
                        .Where(s => IsSamePanelSide(s, newObject)).ToList());
                }
            }
            return IsCurveOverlappingObjects(curve, existingOnSidesFromCurrentPoly);
        }

        /// <summary>
        /// Only stiffener pairs compare panel side; any other pairing counts as same side.
        /// </summary>
        private static bool IsSamePanelSide<T>(T object1, T object2) where T : IScantlingsObjectWithPathDefinition
        {
            Stiffener stiff1 = object1 as Stiffener;
            if (stiff1 != null)
            {
                Stiffener stiff2 = object2 as Stiffener;
                if (stiff2 != null)
                    return stiff1.PanelSide.Value == stiff2.PanelSide.Value;
            }
        
            return true; // Not supported for rest.
        }

        /// <summary>
        /// Returns valid objects of type T on the panel minus the new ones.
        /// </summary>
        private static List<T> GetExistingObjectsOnPanel<T>(Panel panel, List<T> newObjectsOnPanel) where T : IScantlingsObjectWithPathDefinition
        {
            return panel.GetAllValidScantlingsObjectsOfType<T>().Where(s => !newObjectsOnPanel.Contains(s)).ToList();
        }

        /// <summary>
        /// Stops at the first existing object whose path curve overlaps the candidate within the
        /// fixed overlap tolerance and Tolerance.Snap.
        /// </summary>
        private static bool IsCurveOverlappingObjects<T>(Curve curve, List<T> existing) where T : IScantlingsObjectWithPathDefinition
        {
            bool isOverlapping = false;
            double overlapTolerance = 0.002;
            
            foreach (T obj in existing)
            {
                if (obj.Path.GetCurve().IsOverlapping(curve, overlapTolerance, Tolerance.Snap, out Point3D existingFirstPoint, out Point3D existingLastPoint, out bool overlapOverlap, out double overlap))
                {
                    isOverlapping = true;
                    break;
                }
            }
            return isOverlapping;
        }

        /// <summary>
        /// Checks stiffeners, plate seams and general cutouts in that order and returns the new
        /// objects that overlap existing ones; null or empty input gives an empty list.
        /// </summary>
        public static List<IScantlingsObjectWithPathDefinition> GetObjectsOverlappingExisting(List<IScantlingsObjectWithPathDefinition> newObjects,
             Dictionary<IScantlingsObjectWithPathDefinition, Panel> objectsWithNewPanels)
        {
            if (newObjects == null || newObjects.Count <= 0)
                return new List<IScantlingsObjectWithPathDefinition>();

            List<IScantlingsObjectWithPathDefinition> ignored = new List<IScantlingsObjectWithPathDefinition>();

            // objectsWithNewPanels must hold an entry for every new object of these three types,
            // or the dictionary lookup throws.
            AddOverlappingObjectsToIgnoreList<Stiffener>(newObjects, objectsWithNewPanels, ignored);
            AddOverlappingObjectsToIgnoreList<PlateSeam>(newObjects, objectsWithNewPanels, ignored);
            AddOverlappingObjectsToIgnoreList<GeneralCutOut>(newObjects, objectsWithNewPanels, ignored);
            return ignored;
        }

        /// <summary>
        /// Apply included generic UVPath as well.
        /// </summary>
        /// <param name="newObjects"></param>
        /// <param name="objectsWithNewPanels"></param>
        /// <param name="ignored"></param>
        private static void AddOverlappingObjectsToIgnoreList<T>(IEnumerable<IScantlingsObjectWithPathDefinition> newObjects, Dictionary<IScantlingsObjectWithPathDefinition, Panel> objectsWithNewPanels, ICollection<IScantlingsObjectWithPathDefinition> ignored) where T : IScantlingsObjectWithPathDefinition
        {
            // New objects of type T are grouped by their target panel so each panel's existing
            // objects are fetched once.
            Dictionary<Panel, List<T>> pathDefinitionsByPanel = new Dictionary<Panel, List<T>>();

            // Inner loop optimization, group path definition by panel
            foreach (IScantlingsObjectWithPathDefinition pd in newObjects)
            {
                if (pd is T)
                {
                    T generalUvObject = (T)pd;
                    Panel panel = objectsWithNewPanels[pd];
                    List<T> existingList;
                    if (pathDefinitionsByPanel.TryGetValue(panel, out existingList))
                    {
                        existingList.Add(generalUvObject);
                    }
                    else
                    {
                        pathDefinitionsByPanel.Add(panel, new List<T>{generalUvObject});
                    }
                }
            }

            foreach(KeyValuePair<Panel, List<T>> kvp in pathDefinitionsByPanel)
            {
                Panel parent = kvp.Key;
                List<T> newPaths = kvp.Value;
                // Get existing stiffeners and add all from new.
                List<T> existing = GetExistingObjectsOnPanel(parent, newPaths);
                // The new objects are excluded from the existing list, so new objects are compared
                // only with earlier ones, never with each other.
                if (existing.Count <= 0 || newPaths.Count <= 0)
                    continue;
                AddOverlappingObjectsToIgnoredList(newPaths, existing, ignored);
            }
        }

        /// <summary>
        /// Cutouts are checked only for intersections with existing cutouts, as the existing
        /// comment explains; other types use curve overlap.
        /// </summary>
        private static void AddOverlappingObjectsToIgnoredList<T>(List<T> newObjects, List<T> existing, ICollection<IScantlingsObjectWithPathDefinition> ignored) where T : IScantlingsObjectWithPathDefinition
        {
            foreach (T newObject in newObjects)
            {
                GeneralCutOut cutOut = newObject as GeneralCutOut;
                if (cutOut != null)
                {
                    // Do check for intersections only. Overlapping doesnt work for cutouts,
                    // Will always be overlapping with itself. 
                    if (CreateCutOutHelper.IsOverlappingExisting(cutOut, existing.OfType<CutOut>().ToList()))
                    {
                        ignored.Add(newObject);
                    }
                }
                else if (IsCurveOverlappingObjects(newObject.Path.GetCurve(), existing))
                {
                    ignored.Add(newObject);
                }
            }
        }
        #endregion New extensions end.
        #endregion Create Rawdata APIs
        #endregion Get Panel Limits / Limits Names / Sub Surfaces

        /// <summary>
        /// Only an "x" coordinate, in any case, outside a general cross section and with a frame
        /// table in the workspace yields frame text; every other case returns an empty string.
        /// </summary>
        public static string GetCoordinateValueFrameText(double uValueInMeter, string uName)
        {
            if (string.Equals(uName, "x", StringComparison.OrdinalIgnoreCase))
            {
                PluginWorkspace pluginWorkspace = PluginWorkspace.CurrentInstance();
                ICrossSectionPart crossSectionPart = pluginWorkspace.CurrentItem as ICrossSectionPart;
                if (crossSectionPart == null || crossSectionPart.IsGeneralCrossSection == false)
                {
                    // The first frame table among the workspace children is used.
                    Nauticus.FrameTable.Plugin.Model.FrameTable frameTable = pluginWorkspace.Children.OfType<Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                    // The value is scaled by 1000 before the frame lookup, so 12.5 m is passed as
                    // 12500.
                    if (frameTable != null)
                        return FrameUtils.FrameToFrameExpression(
                            frameTable.GetFrameNoAtPos(uValueInMeter * 1000)
                        );
                }
            }
            return "";
        }
        #endregion UIHelpers
    }
}
