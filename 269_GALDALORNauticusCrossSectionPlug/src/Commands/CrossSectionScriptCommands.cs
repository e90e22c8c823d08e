/*
 * Exposes cross-section modelling to scripts: each method turns loosely typed script arguments
 * into parameter objects and hands them to a command class that builds the geometry on a
 * CrossSectionPart. Length-like arguments all go through CoordinateConverter first. Most create
 * methods then read the new element back from the part's matching collection or property, so the
 * command must have added or set it before the read. A few methods set static settings on command
 * classes, which then hold for later calls. The rest write a general panel back out as script
 * text, or export every cross section in the workspace to glTF.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    /// <summary>
    /// Members called here without qualification, such as CoordinateConverter,
    /// GetCurrentGeometryPart, GetScriptCommand and LogService, are not declared in this class, so
    /// they come from GeometryScriptCommandsBase.
    /// </summary>
    public class CrossSectionScriptCommands : GeometryScriptCommandsBase
    {
        /// <summary>
        /// Casts the current geometry part with 'as', so a current part of another type is treated
        /// the same as no current part and also throws.
        /// </summary>
        private static CrossSectionPart GetCurrentCrossSectionPart()
        {
            CrossSectionPart currentPart = GetCurrentGeometryPart() as CrossSectionPart;

            if (currentPart == null)
            {
                throw new Exception("Unable to create geometry. No current geometry part found.");
            }

            return currentPart;
        }

        /// <summary>
        /// Takes the same arguments as the scripting-visible overload below except the last two
        /// flags, which it always passes as false. Unlike that overload, it does not call
        /// ScriptingService.ChangeIncidentRegenTree first.
        /// </summary>
        public CrossSectionPart CreateCrossSectionPart(
            string name,
            object pos,
            object xStart,
            object xEnd,
            object secondXStart,
            object secondXEnd,
            bool intersect3D,
            bool isStdSpan,
            object stdSpan,
            object stdSpacing
        )
        {
            return CrossSectionCommands.NewCrossSection(name,
                CoordinateConverter(pos),
                CoordinateConverter(xStart),
                CoordinateConverter(xEnd),
                CoordinateConverter(secondXStart),
                CoordinateConverter(secondXEnd),
                intersect3D,
                isStdSpan,
                CoordinateConverter(stdSpan),
                CoordinateConverter(stdSpacing),
                false,
                false);
        }

        /// <summary>
        /// The only overload here marked ScriptingVisible. Every position and span argument goes
        /// through CoordinateConverter before reaching CrossSectionCommands.NewCrossSection, and
        /// the new part is returned as built.
        /// </summary>
        [ScriptingVisible]
        public CrossSectionPart CreateCrossSectionPart(
            string name,
            object pos,
            object xStart,
            object xEnd,
            object secondXStart,
            object secondXEnd,
            bool intersect3D,
            bool isStdSpan,
            object stdSpan,
            object stdSpacing,
            bool isWithinCylindricalExtentOfShip,
            bool increasedPermHGStressOutsideMidshipRegionParameter)
        {
            // Called before NewCrossSection. No other method in this class makes this call.
            ScriptingService.ChangeIncidentRegenTree();
            return CrossSectionCommands.NewCrossSection(name,
                CoordinateConverter(pos),
                CoordinateConverter(xStart),
                CoordinateConverter(xEnd),
                CoordinateConverter(secondXStart),
                CoordinateConverter(secondXEnd),
                intersect3D,
                isStdSpan,
                CoordinateConverter(stdSpan),
                CoordinateConverter(stdSpacing),
                isWithinCylindricalExtentOfShip,
                increasedPermHGStressOutsideMidshipRegionParameter);
        }

        /// <summary>
        /// The parameter order here (pos, secondXStart, xStart, xEnd, ...) differs from
        /// CreateCrossSectionPart, and each value is forwarded in that same order. Callers must
        /// follow this signature, not the create one.
        /// </summary>
        public void EditCrossSectionPart(
            CrossSectionPart part,
            string name,
            object pos,
            object secondXStart,
            object xStart,
            object xEnd,
            object secondXEnd,
            object stdSpan,
            object stdSpacing,
            bool isWithinCylindricalExtentOfShip,
            bool increasedPermHGStressOutsideMidshipRegionParameter)
        {
            CrossSectionCommands.EditCrossSection(
                part,
                name,
                CoordinateConverter(pos),
                CoordinateConverter(secondXStart),
                CoordinateConverter(xStart),
                CoordinateConverter(xEnd),
                CoordinateConverter(secondXEnd),
                CoordinateConverter(stdSpan),
                CoordinateConverter(stdSpacing),
                isWithinCylindricalExtentOfShip,
                increasedPermHGStressOutsideMidshipRegionParameter);
        }

        /// <summary>
        /// Same edit as above, but the two ship-region flags are read back from the part itself, so
        /// they keep their current values. Note that the property name is spelled
        /// IcreasedPermHGStressOutsideMidshipRegion.
        /// </summary>
        public void EditCrossSectionPart(
           CrossSectionPart part,
           string name,
           object pos,
           object secondXStart,
           object xStart,
           object xEnd,
           object secondXEnd,
           object stdSpan,
           object stdSpacing)
        {
            CrossSectionCommands.EditCrossSection(
                part,
                name,
                CoordinateConverter(pos),
                CoordinateConverter(secondXStart),
                CoordinateConverter(xStart),
                CoordinateConverter(xEnd),
                CoordinateConverter(secondXEnd),
                CoordinateConverter(stdSpan),
                CoordinateConverter(stdSpacing),
                part.IsWithinCylindricalExtentOfShip,
                part.IcreasedPermHGStressOutsideMidshipRegion);
        }

        /// <summary>
        /// Moves the part to the converted x position and then cuts panels from the global 3D part
        /// at that x. Afterwards the part selects itself.
        /// </summary>
        public void CreateCrossSectionFromGlobalModel(CrossSectionPart part, GeometryPartConceptModel globalPart, object xPos)
        {
            var xPosParameter = new LengthParameter(CoordinateConverter(xPos));
            // Only the expression is copied onto the existing Position parameter, so the part
            // keeps its own parameter object. It has to be set before the panels are created, so
            // that the part already stands at the cut position.
            part.Position.Expression = xPosParameter.Expression;
            CreateCrossSectionFrom3DModelCommand.CreateIntersectingPanels(part, globalPart, xPosParameter);

            // The part is passed as both the owner and the object to select.
            part.SetObjectAsSelected(part);
        }

        /// <summary>
        /// The overload that takes no part resolves it with GetCurrentCrossSectionPart and throws
        /// when there is none.
        /// </summary>
        public GeneralPanel3D CreateGeneralPanel(CrossSectionPart part, string panelName, bool isCurved, bool isOuterShell)
        {
            return Nauticus.CrossSection.Plugin.Commands.CreateGeneralPanel.InitializeCustomGeneralPanel(part, panelName, isCurved, isOuterShell);
        }

        /// <summary>
        /// Unlike the overload above, this one needs a current cross-section part to be set. It
        /// throws otherwise.
        /// </summary>
        public GeneralPanel3D CreateGeneralPanel(string panelName, bool isCurved, bool isOuterShell)
        {
            return Nauticus.CrossSection.Plugin.Commands.CreateGeneralPanel.InitializeCustomGeneralPanel(GetCurrentCrossSectionPart(),
                panelName,
                isCurved,
                isOuterShell);
        }

        /// <summary>
        /// Builds only the outer shell. The two LengthParameters created without a value take the
        /// camber slots, and the final true is the same flag that CreateOuterShellAndStrengthDeck
        /// passes as false.
        /// </summary>
        public OuterShell3D CreateOuterShell(
            CrossSectionPart part,
            string panelName,
            object bilgeRadius,
            object deckCornerRadius,
            object riseOfFloor,
            object riseOfFloorKnuckle,
            object deckOverStand)
        {
            // Argument order counts: bilge radius, camber, camber knuckle, deck corner radius,
            // rise of floor, its knuckle, then deck overstand. It must match the parameter order
            // of CreateOuterShell.
            CreateOuterShellCommand.CreateOuterShell(
                part,
                panelName,
                new LengthParameter(CoordinateConverter(bilgeRadius)),
                new LengthParameter(),
                new LengthParameter(),
                new LengthParameter(CoordinateConverter(deckCornerRadius)),
                new LengthParameter(CoordinateConverter(riseOfFloor)),
                new LengthParameter(CoordinateConverter(riseOfFloorKnuckle)),
                new LengthParameter(CoordinateConverter(deckOverStand)),
                true);
            // The command returns nothing, so the result is read from part.OuterShell after it
            // runs.
            return part.OuterShell;
        }

        /// <summary>
        /// Calls a different CreateOuterShell overload that takes an extra string argument after
        /// the panel name. It passes real camber values, leaves deck overstand empty and ends with
        /// false rather than true.
        /// </summary>
        public OuterShell3D CreateOuterShellAndStrengthDeck(
            CrossSectionPart part,
            string panelName,
            object bilgeRadius,
            object deckCamber,
            object deckCamberKnuckle,
            object deckCornerRadius,
            object riseOfFloor,
            object riseOfFloorKnuckle)
        {
            CreateOuterShellCommand.CreateOuterShell(
                part,
                panelName,
                "",
                new LengthParameter(CoordinateConverter(bilgeRadius)),
                new LengthParameter(CoordinateConverter(deckCamber)),
                new LengthParameter(CoordinateConverter(deckCamberKnuckle)),
                new LengthParameter(CoordinateConverter(deckCornerRadius)),
                new LengthParameter(CoordinateConverter(riseOfFloor)),
                new LengthParameter(CoordinateConverter(riseOfFloorKnuckle)),
                new LengthParameter(),
                false);
            // Only the outer shell is returned. The strength deck this overload also covers is
            // reached through part.TopDeck.
            return part.OuterShell;
        }

        /// <summary>
        /// Creates the strength deck on its own and returns it by reading part.TopDeck once the
        /// command has run.
        /// </summary>
        public TopDeck3D CreateStrengthDeck(CrossSectionPart part, string panelName, object deckCamber, object deckCamberKnuckle, bool splitAtInnerStructure)
        {
            CreateOuterShellCommand.CreateStrengthDeck(
                part,
                panelName,
                new LengthParameter(CoordinateConverter(deckCamber)),
                new LengthParameter(CoordinateConverter(deckCamberKnuckle)),
                splitAtInnerStructure);
            return part.TopDeck;
        }

        /// <summary>
        /// Short form of the method above that always splits at inner structure: the final argument
        /// is true.
        /// </summary>
        public TopDeck3D CreateStrengthDeck(CrossSectionPart part, string panelName, object deckCamber, object deckCamberKnuckle)
        {
            CreateOuterShellCommand.CreateStrengthDeck(
                part,
                panelName,
                new LengthParameter(CoordinateConverter(deckCamber)),
                new LengthParameter(CoordinateConverter(deckCamberKnuckle)),
                true);            
            return part.TopDeck;
        }

        /// <summary>
        /// isSquare is wrapped in a BoolParameter, and the four lengths are forwarded in the order
        /// of this signature. The trailing true is a constant the caller cannot change.
        /// </summary>
        public TopWingTank3D CreateTopWingTank(CrossSectionPart part, string panelName,  bool isSquare, object distToCentreline, object heightVerticalPart, object heightAboveBaseline, object breadthTankBottom)
        {
            // The four lengths must stay in this order: distance to centreline, height of the
            // vertical part, height above baseline, then breadth of the tank bottom.
            CreateTopWingTankCommand.CreateTopWingTank(
                part,
                panelName,
                new BoolParameter(isSquare),
                new LengthParameter(CoordinateConverter(distToCentreline)),
                new LengthParameter(CoordinateConverter(heightVerticalPart)),
                new LengthParameter(CoordinateConverter(heightAboveBaseline)),
                new LengthParameter(CoordinateConverter(breadthTankBottom)),
                true);
            return part.TopWingTank;
        }

        /// <summary>
        /// Short form that calls the full overload with split set to true.
        /// </summary>
        public InnerBottomSide3D CreateInnerBottomSide(CrossSectionPart part, string panelName, object heightAtCentreline, object yKnuckle1, object zKnuckle1, object yKnuckle2, object zKnuckle2)
        {
            return CreateInnerBottomSide(part, panelName, heightAtCentreline, yKnuckle1, zKnuckle1, yKnuckle2, zKnuckle2, true);
        }

        /// <summary>
        /// The two knuckles are given as (y, z) pairs after the centreline height. The created
        /// panel is read back from part.InnerBottomSide.
        /// </summary>
        public InnerBottomSide3D CreateInnerBottomSide(CrossSectionPart part, string panelName, object heightAtCentreline, object yKnuckle1, object zKnuckle1, object yKnuckle2, object zKnuckle2, bool split)
        {
            CreateInnerBottomSideCommand.CreateInnerBottomSide(
                part,
                panelName,
                new LengthParameter(CoordinateConverter(heightAtCentreline)),
                new LengthParameter(CoordinateConverter(yKnuckle1)),
                new LengthParameter(CoordinateConverter(zKnuckle1)),
                new LengthParameter(CoordinateConverter(yKnuckle2)),
                new LengthParameter(CoordinateConverter(zKnuckle2)),
                split);
            return part.InnerBottomSide;
        }

        /// <summary>
        /// Short form that calls the full overload with split set to true.
        /// </summary>
        public InnerBottomHopper3D CreateInnerBottomHopper(CrossSectionPart part, string panelName, object heightAtCentreline, object yKnuckle1, object zKnuckle1, object zKnuckle2)
        {
            return CreateInnerBottomHopper(part, panelName, heightAtCentreline, yKnuckle1, zKnuckle1, zKnuckle2, true);
        }

        /// <summary>
        /// Shares CreateInnerBottomSideCommand with the inner bottom side, but takes only one y
        /// knuckle and two z knuckles. The result is read from part.InnerBottomHopper.
        /// </summary>
        public InnerBottomHopper3D CreateInnerBottomHopper(CrossSectionPart part, string panelName, object heightAtCentreline, object yKnuckle1, object zKnuckle1, object zKnuckle2, bool split)
        {
            CreateInnerBottomSideCommand.CreateInnerBottomHopper(
                part,
                panelName,
                new LengthParameter(CoordinateConverter(heightAtCentreline)),
                new LengthParameter(CoordinateConverter(yKnuckle1)),
                new LengthParameter(CoordinateConverter(zKnuckle1)),
                new LengthParameter(CoordinateConverter(zKnuckle2)),
                split);
            return part.InnerBottomHopper;

        }

        /// <summary>
        /// Creates one deck by giving a one-entry list to the batch deck command. functionType is
        /// upper-cased and then parsed by Enum.Parse. An unknown name throws ArgumentException, and
        /// a null string throws before parsing.
        /// </summary>
        public Deck3D CreateDeck(CrossSectionPart part, object zPos, bool split, string functionType)
        {
            // Start and end get the same z value. Each is its own DatagridLengthParameter built
            // from the same converted value, so the entry describes a single level rather than a
            // range.
            var deckEntry = new DeckEntry
            {
                Axis = EnumIntersectPlane.Z,
                PositionStartParameter = new DatagridLengthParameter(CoordinateConverter(zPos)),
                PositionEndParameter = new DatagridLengthParameter(CoordinateConverter(zPos)),
                SplitAtInnerStructure = new BoolParameter(split),
                FunctionType = (EnumSurfaceFunctionType)Enum.Parse(typeof(EnumSurfaceFunctionType), functionType.ToUpper())
            };

            // The command takes a list, and it gets exactly one entry here.
            CreateDecksCommand.Create(part, new List<DeckEntry>() { deckEntry });
            // Assumes the command appends the new deck at the end of part.Decks. LastOrDefault
            // returns null if the collection is still empty.
            return part.Decks.LastOrDefault();
        }


        /// <summary>
        /// Same pattern as CreateDeck, on the Y axis: one entry with equal start and end y, an
        /// upper-cased function type, and the last bulkhead in the collection as the result.
        /// </summary>
        public PlaneLongitudinalBulkhead3D CreatePlaneLongitudinalBulkhead(CrossSectionPart part, object yPos, bool split, string functionType)
        {
            var longitudinalPlaneBulkheadEntry = new LongitudinalPlaneBulkheadEntry
            {
                Axis = EnumIntersectPlane.Y,
                SplitAtInnerStructure = new BoolParameter(split),
                PositionStartParameter = new DatagridLengthParameter(CoordinateConverter(yPos)),
                PositionEndParameter = new DatagridLengthParameter(CoordinateConverter(yPos)),
                FunctionType = (EnumSurfaceFunctionType)Enum.Parse(typeof(EnumSurfaceFunctionType), functionType.ToUpper())
            };

            // The one-entry list keeps the batch command's result down to the single bulkhead just
            // described.
            CreatePlaneLongBulkheads.Create(part, new List<LongitudinalPlaneBulkheadEntry>() { longitudinalPlaneBulkheadEntry });

            // Returns null instead of throwing when no bulkhead exists after the call.
            return part.PlaneLongitudinalBulkheads.LastOrDefault();
        }

        /// <summary>
        /// Both function-type strings are upper-cased and parsed into their own enums. Either one
        /// failing to parse throws before anything is created.
        /// </summary>
        public LongGirder3D CreateGirder(CrossSectionPart part, object yPos, bool split, string functionType, string functionType2, bool waterTight)
        {
            var girderEntry = new GirderEntry
            {
                Axis = EnumIntersectPlane.Y,
                PositionStartParameter = new DatagridLengthParameter(CoordinateConverter(yPos)),
                PositionEndParameter = new DatagridLengthParameter(CoordinateConverter(yPos)),
                WaterTight = new BoolParameter(waterTight),
                FunctionType = (EnumSurfaceFunctionType)Enum.Parse(typeof(EnumSurfaceFunctionType), functionType.ToUpper()),
                FunctionType2 = (EnumSurfaceFunctionTypeLevel2)Enum.Parse(typeof(EnumSurfaceFunctionTypeLevel2), functionType2.ToUpper())
            };

            // Goes through the batch double-bottom girder command with a single entry.
            CreateDoubleBottomGirdersCommand.Create(part, new List<GirderEntry>() { girderEntry });

            // The new girder is taken as the last entry in part.DoubleBottomGirders, or null if
            // that is empty.
            return part.DoubleBottomGirders.LastOrDefault();
        }

        /// <summary>
        /// Mirrors CreateGirder for side stringers, with the position given as z.
        /// </summary>
        public Stringer3D CreateStringer(CrossSectionPart part, object zPos, bool split, string functionType, string functionType2, bool waterTight)
        {
            // Axis is Z here, matching the position given as a z value.
            var stringerEntry = new StringerEntry
            {
                Axis = EnumIntersectPlane.Z,
                PositionStartParameter = new DatagridLengthParameter(CoordinateConverter(zPos)),
                PositionEndParameter = new DatagridLengthParameter(CoordinateConverter(zPos)),
                WaterTight = new BoolParameter(waterTight),
                FunctionType = (EnumSurfaceFunctionType)Enum.Parse(typeof(EnumSurfaceFunctionType), functionType.ToUpper()),
                FunctionType2 = (EnumSurfaceFunctionTypeLevel2)Enum.Parse(typeof(EnumSurfaceFunctionTypeLevel2), functionType2.ToUpper())
            };

            // Uses the side stringer batch command with a single entry.
            CreateSideStringersCommand.Create(part, new List<StringerEntry>() { stringerEntry });

            // Returns the last side stringer, or null if there is none.
            return part.SideStringers.LastOrDefault();
        }

        /// <summary>
        /// Builds one TransversePlane entry with the split flag and converted x position, then
        /// returns the last plane transverse bulkhead.
        /// </summary>
        public PlaneTransverseBulkhead3D CreatePlaneTransverseBulkhead(CrossSectionPart part, string panelName, bool split, object xPos)
        {
            CreatePlaneTransversalBulkheads.Create(
                part,
                new List<TransversePlane>
                {
                    new TransversePlane
                    {
                        // Each TransversePlane in the list becomes one bulkhead. Only one is given
                        // here.
                        SplitAtInnerStructure = new BoolParameter(split),
                        XPositionParameter = new DatagridLengthParameter(CoordinateConverter(xPos))
                    }
                });

            // An explicit count check does the same job as LastOrDefault in the methods above: it
            // returns null when nothing was created.
            if (part.PlaneTransverseBulkheads.Count > 0)
            {
                return part.PlaneTransverseBulkheads[part.PlaneTransverseBulkheads.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// corrugationString is a flat array read in groups of four: width, height, projected
        /// height, flange width percent. Each complete group becomes one
        /// HorizontalCorrugationParameters, in array order.
        /// </summary>
        public HorizontallyCorrugatedLongitudinalBulkhead3D CreateHorizontallyCorrugatedLongitudinalBulkhead(CrossSectionPart part, string name, object yPos, object span, object firstHeight, object firstProjectedHeight, bool firstInclinedPartGoesLeft, object[] corrugationString)
        {
            List<HorizontalCorrugationParameters> corrugationLines = new List<HorizontalCorrugationParameters>();

            // Steps four at a time. With a length of 10, full groups start at 0 and 4, and the
            // group at 8 is skipped by the check below because 12 > 10.
            for (int i = 0; i < corrugationString.Length; i = i + 4)
            {
                // Only complete groups are used. Trailing items that do not fill a group of four
                // are dropped without an error.
                if (corrugationString.Length >= i + 4)
                {
                    LengthParameter width = new LengthParameter(CoordinateConverter(corrugationString[i]));
                    LengthParameter height = new LengthParameter(CoordinateConverter(corrugationString[i + 1]));
                    LengthParameter projectedHeight = new LengthParameter(CoordinateConverter(corrugationString[i + 2]));
                    // This is an unboxing cast, so the fourth item of each group must be a boxed
                    // int. A boxed double or a string here throws InvalidCastException.
                    int flangeWidthPercent = (int)corrugationString[i + 3];
                    corrugationLines.Add(new HorizontalCorrugationParameters(width, height, projectedHeight, flangeWidthPercent));
                }
            }

            // Besides the list of corrugation lines, the command gets the first corrugation's
            // height, projected height and direction as separate arguments. The two trailing
            // arguments are passed as null.
            CreateHorizontallyCorrugatedLongitudinalBulkheadCommand.Create(part, name,
                                                                           new LengthParameter(CoordinateConverter(yPos)),
                                                                           new LengthParameter(CoordinateConverter(span)),
                                                                           new LengthParameter(CoordinateConverter(firstHeight)),
                                                                           new LengthParameter(CoordinateConverter(firstProjectedHeight)),
                                                                           firstInclinedPartGoesLeft,
                                                                           corrugationLines, null, null);

            // The result is the last horizontally corrugated longitudinal bulkhead, or null when
            // the collection is empty.
            return part.HorizontallyCorrugatedLongitudinalBulkheads.LastOrDefault();
        }

        /// <summary>
        /// Three of the inputs arrive as strings and are parsed to doubles. Everything else is
        /// converted to LengthParameters, and the top and inner-bottom stools are built as two
        /// BulkheadStoolParameters.
        /// </summary>
        public VerticallyCorrugatedLongitudinalBulkhead3D CreateVerticallyCorrugatedLongitudinalBulkhead(CrossSectionPart part, object yPos, string name, object corrugationHeight, object corrugationFlangeWidth, object corrugationProjWidth, object stoolTopHeight, object stoolTopWidthLeft, object stoolTopWidthMid, object stoolTopWidthRight, object stoolInnBottHeightLeft, object stoolInnBottHeightRight, object stoolInnBottWidthLeft, object stoolInnBottWidthMid, object stoolInnBottWidthRight, string fbdg1_string, string fbdg2_string, string fbdg3_string, bool corrugationInCompression, string loadModel)
        {
            var yPosParameter = new LengthParameter(CoordinateConverter(yPos));

            // TryParse's result is ignored, so a null or unparsable string silently gives 0. The
            // same holds for fbdg2 and fbdg3 below.
            double fbdg1;
            double.TryParse(fbdg1_string, out fbdg1);

            double fbdg2;
            double.TryParse(fbdg2_string, out fbdg2);

            double fbdg3;
            double.TryParse(fbdg3_string, out fbdg3);

            // The top stool receives stoolTopHeight for both of its first two values, while the
            // inner-bottom stool gets separate left and right heights. The two null arguments and
            // the fixed -1000 and 1000 are constants the caller cannot change.
            CreateVerticallyCorrugatedLongitudinalBulkheadCommand.CreateVerticallyCorrugatedLongitudinalBulkhead(
                part,
                name,
                yPosParameter,
                new VerticalCorrugationParameters(new LengthParameter(CoordinateConverter(corrugationHeight)), new LengthParameter(CoordinateConverter(corrugationFlangeWidth)), new LengthParameter(CoordinateConverter(corrugationProjWidth))),
                new Nauticus.CrossSection.Plugin.UserControls.BulkheadStoolParameters(new LengthParameter(CoordinateConverter(stoolTopHeight)), new LengthParameter(CoordinateConverter(stoolTopHeight)), new LengthParameter(CoordinateConverter(stoolTopWidthLeft)), new LengthParameter(CoordinateConverter(stoolTopWidthMid)), new LengthParameter(CoordinateConverter(stoolTopWidthRight))),
                new Nauticus.CrossSection.Plugin.UserControls.BulkheadStoolParameters(new LengthParameter(CoordinateConverter(stoolInnBottHeightLeft)), new LengthParameter(CoordinateConverter(stoolInnBottHeightRight)), new LengthParameter(CoordinateConverter(stoolInnBottWidthLeft)), new LengthParameter(CoordinateConverter(stoolInnBottWidthMid)), new LengthParameter(CoordinateConverter(stoolInnBottWidthRight))),
                fbdg1,
                fbdg2,
                fbdg3,
                corrugationInCompression,
                loadModel,
                null,
                null,
                -1000,
                1000);

            // Returns the last vertically corrugated longitudinal bulkhead, or null when none
            // exist.
            if (part.VerticallyCorrugatedLongitudinalBulkheads.Count > 0)
            {
                return part.VerticallyCorrugatedLongitudinalBulkheads[part.VerticallyCorrugatedLongitudinalBulkheads.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Transverse counterpart of the method above. It has no name, parsed values or load model.
        /// As there, the top stool uses one height, stoolTopHeightLeft, for both of its first two
        /// values.
        /// </summary>
        public VerticallyCorrugatedTransverseBulkhead3D CreateVerticallyCorrugatedTransverseBulkhead(CrossSectionPart part, object xPos, object corrugationHeight, object corrugationFlangeWidth, object corrugationProjWidth, object stoolTopHeightLeft, object stoolTopWidthLeft, object stoolTopWidthMid, object stoolTopWidthRight, object stoolInnBottHeightLeft, object stoolInnBottHeightRight, object stoolInnBottWidthLeft, object stoolInnBottWidthMid, object stoolInnBottWidthRight)
        {
            var xPosParameter = new LengthParameter(CoordinateConverter(xPos));

            // The order of arguments within each BulkheadStoolParameters is height, height, width
            // left, width mid, width right. The inner-bottom stool follows the same order.
            CreateVerticallyCorrugatedTransverseBulkheadCommand.CreateVerticallyCorrugatedTransverseBulkhead(
                part,
                xPosParameter,
                        new VerticalCorrugationParameters(
                            new LengthParameter(CoordinateConverter(corrugationHeight)),
                            new LengthParameter(CoordinateConverter(corrugationFlangeWidth)),
                            new LengthParameter(CoordinateConverter(corrugationProjWidth))
                        ),
                        new Nauticus.CrossSection.Plugin.UserControls.BulkheadStoolParameters(
                            new LengthParameter(CoordinateConverter(stoolTopHeightLeft)),
                            new LengthParameter(CoordinateConverter(stoolTopHeightLeft)),
                            new LengthParameter(CoordinateConverter(stoolTopWidthLeft)),
                            new LengthParameter(CoordinateConverter(stoolTopWidthMid)),
                            new LengthParameter(CoordinateConverter(stoolTopWidthRight))
                        ),
                        new Nauticus.CrossSection.Plugin.UserControls.BulkheadStoolParameters(
                            new LengthParameter(CoordinateConverter(stoolInnBottHeightLeft)),
                            new LengthParameter(CoordinateConverter(stoolInnBottHeightRight)),
                            new LengthParameter(CoordinateConverter(stoolInnBottWidthLeft)),
                            new LengthParameter(CoordinateConverter(stoolInnBottWidthMid)),
                            new LengthParameter(CoordinateConverter(stoolInnBottWidthRight))
                        )
            );

            if (part.VerticallyCorrugatedTransverseBulkheads.Count > 0)
            {
                return part.VerticallyCorrugatedTransverseBulkheads[part.VerticallyCorrugatedTransverseBulkheads.Count - 1];
            }
            return null;
        }
        /// <summary>
        /// Places a girder on the segment's parent panel at a given y. The position goes in the V
        /// slot, with "0 m" in the other position slot and EnumCoordinate.V. A null snapSegment
        /// throws at snapSegment.ParentPanel3D.
        /// </summary>
        public GirderStringer3D CreateSingleSkinGirderAtY(CrossSectionPart part, string name, UVSegment snapSegment, object yPosition, object webHeight, object flangeBreadth, object webThickness, object flangeThickness, bool isTBar, WebOrientations webOrientation, FlangeOrientations flangeOrientation, PanelSides panelSide, int materialID)
        {

            // The two position arguments come after EnumCoordinate and are always paired: the
            // converted y comes first and "0 m" second. The Z variants swap them.
            CreateGirderStringerCommand.CreateGirderStringer(
                        part,
                        name,
                        snapSegment.ParentPanel3D,
                        snapSegment,
                        EnumCoordinate.V,
                        CoordinateConverter(yPosition),
                        "0 m",
                        CoordinateConverter(webHeight),
                        CoordinateConverter(flangeBreadth),
                        CoordinateConverter(webThickness),
                        CoordinateConverter(flangeThickness),
                        isTBar,
                        webOrientation,
                        flangeOrientation,
                        panelSide,
                        materialID);

            // Last() throws InvalidOperationException if part.GirderStringers is still empty,
            // unlike the LastOrDefault used for decks and bulkheads.
            return part.GirderStringers.Last();
        }

        /// <summary>
        /// Same as the segment overload, but the panel is given directly and null is passed for the
        /// segment.
        /// </summary>
        public GirderStringer3D CreateSingleSkinGirderAtY(CrossSectionPart part, string name, SurfaceConceptBase snapPanel, object yPosition, object webHeight, object flangeBreadth, object webThickness, object flangeThickness, bool isTBar, WebOrientations webOrientation, FlangeOrientations flangeOrientation, PanelSides panelSide, int materialID)
        {
            CreateGirderStringerCommand.CreateGirderStringer(
                        part,
                        name,
                        snapPanel,
                        null,
                        EnumCoordinate.V,
                        CoordinateConverter(yPosition),
                        "0 m",
                        CoordinateConverter(webHeight),
                        CoordinateConverter(flangeBreadth),
                        CoordinateConverter(webThickness),
                        CoordinateConverter(flangeThickness),
                        isTBar,
                        webOrientation,
                        flangeOrientation,
                        panelSide,
                        materialID);

            return part.GirderStringers.Last();
        }

        /// <summary>
        /// Z counterpart of CreateSingleSkinGirderAtY. It passes EnumCoordinate.U, puts "0 m" in
        /// the first position slot and the converted z in the second.
        /// </summary>
        public GirderStringer3D CreateSingleSkinGirderAtZ(CrossSectionPart part, string name, UVSegment snapSegment, object zPosition, object webHeight, object flangeBreadth, object webThickness, object flangeThickness, bool isTBar, WebOrientations webOrientation, FlangeOrientations flangeOrientation, PanelSides panelSide, int materialID)
        {

            // The panel again comes from snapSegment.ParentPanel3D, so a null segment throws
            // before the command runs.
            CreateGirderStringerCommand.CreateGirderStringer(
                        part,
                        name,
                        snapSegment.ParentPanel3D,
                        snapSegment,
                        EnumCoordinate.U,
                        "0 m",
                        CoordinateConverter(zPosition),
                        CoordinateConverter(webHeight),
                        CoordinateConverter(flangeBreadth),
                        CoordinateConverter(webThickness),
                        CoordinateConverter(flangeThickness),
                        isTBar,
                        webOrientation,
                        flangeOrientation,
                        panelSide,
                        materialID);

            // As with the Y variants, Last() throws if no girder-stringer exists afterwards.
            return part.GirderStringers.Last();
        }

        /// <summary>
        /// Panel-based Z overload. It passes a null segment and otherwise matches the segment
        /// overload above.
        /// </summary>
        public GirderStringer3D CreateSingleSkinGirderAtZ(CrossSectionPart part, string name, SurfaceConceptBase snapPanel, object zPosition, object webHeight, object flangeBreadth, object webThickness, object flangeThickness, bool isTBar, WebOrientations webOrientation, FlangeOrientations flangeOrientation, PanelSides panelSide, int materialID)
        {
            CreateGirderStringerCommand.CreateGirderStringer(
                        part,
                        name,
                        snapPanel,
                        null,
                        EnumCoordinate.U,
                        "0 m",
                        CoordinateConverter(zPosition),
                        CoordinateConverter(webHeight),
                        CoordinateConverter(flangeBreadth),
                        CoordinateConverter(webThickness),
                        CoordinateConverter(flangeThickness),
                        isTBar,
                        webOrientation,
                        flangeOrientation,
                        panelSide,
                        materialID);

            return part.GirderStringers.Last();
        }

        /// <summary>
        /// This switch and the tolerance below are static properties on
        /// CreateCrossSectionFrom3DModelCommand. They stay set for all later uses of that command
        /// in the process until changed again, including CreateCrossSectionFromGlobalModel.
        /// </summary>
        public void PointReductionWhenCreatingCrossSectionFromImportedGeometryOn()
        {
            CreateCrossSectionFrom3DModelCommand.ApplyAutomaticPointReduction = true;
        }
        public void PointReductionWhenCreatingCrossSectionFromImportedGeometryOff()
        {
            CreateCrossSectionFrom3DModelCommand.ApplyAutomaticPointReduction = false;
        }
        /// <summary>
        /// The tolerance is stored unchanged: there is no range check here.
        /// </summary>
        public void SetPointReductionTolerance(double tolerance)
        {
            CreateCrossSectionFrom3DModelCommand.PointReductionTolerance = tolerance;
        }


        /// <summary>
        /// Sets a static property on the CreateGeneralPanel class, so the value holds for every
        /// later general panel creation until reset.
        /// </summary>
        [ScriptingVisible]
        public void SetBottomMaxAngle(double angleInDegrees)
        {
            Nauticus.CrossSection.Plugin.Commands.CreateGeneralPanel.BottomMaxAngle = angleInDegrees;
        }
        /// <summary>
        /// Also static on CreateGeneralPanel. The value is stored exactly as given, with no unit
        /// conversion here.
        /// </summary>
        [ScriptingVisible]
        public void SetBottomMaxStartHeight(double heightInMeter)
        {
            Nauticus.CrossSection.Plugin.Commands.CreateGeneralPanel.BottomMaxStartHeight = heightInMeter;
        }

        /// <summary>
        /// Rebuilds script text that recreates a general panel. It starts with an assignment to
        /// panel.ScriptableName, followed by one CreateNode call per UV node, separated by "\r\n".
        /// Returns an empty string for a null panel or one with no general panels.
        /// </summary>
        public static string GetDefinitionScript(GeneralPanel3DBase panel)
        {
            string script = "";

            // Only GeneralPanels[0] is written out. Its curved and outer-shell defaults feed the
            // creation call, and its nodes feed the node calls.
            if (panel != null && panel.GeneralPanels.Count > 0)
            {
                // Produces text like "<ScriptableName> = <CreateGeneralPanel call>". The node
                // calls below use that same name as their receiver.
                script += $"{panel.ScriptableName} = {GetScriptCommand(
                    "CreateGeneralPanel", null,
                    panel.ParentPart,
                    panel.Name,
                    panel.GeneralPanels[0].IsCurvedDefault,
                    panel.GeneralPanels[0].IsOuterShellDefault)}";

                // True when the parent part does not implement ITransverseBulkheadPart. This value
                // is passed unchanged as the last argument of every CreateNode call.
                bool transverseBulkhead = panel.ParentPart is ITransverseBulkheadPart == false;

                // Node order is kept, so the script recreates the nodes in the same sequence.
                foreach (UVNode node in panel.GeneralPanels[0].UVNodes)
                {
                    script += "\r\n";
                    // Each node is written in one of three forms, checked in order: by its master
                    // node value, then by U/V expressions with both snap objects if a snap panel
                    // is defined, and otherwise by plain U/V expressions.
                    if (node.MasterNode.HasValue)
                    {
                        script += GetScriptCommand(panel.ScriptableName + ".CreateNode", null,
                                node.MasterNode.Value,
                                transverseBulkhead);
                    }
                    else if (node.SnapPanelDefined())
                    {
                        script += GetScriptCommand(panel.ScriptableName + ".CreateNode", null,
                            node.UPos.Expression,
                            node.VPos.Expression,
                            node.GetSnapObjectU(),
                            node.GetSnapObjectV(),
                            transverseBulkhead);
                    }
                    else
                    {
                        // Plain form: only the U and V position expressions, with no snap
                        // references.
                        script += GetScriptCommand(panel.ScriptableName + ".CreateNode", null,
                        node.UPos.Expression,
                        node.VPos.Expression,
                        transverseBulkhead);
                    }
                }
            }
            return script;
        }

        /// <summary>
        /// Finds every workspace child whose category is "CrossSections" and writes each one to a
        /// glTF stream from the workspace. Pending or model-loaded entries are first read back from
        /// their file. A failure on one child is logged and the loop moves on to the next.
        /// </summary>
        public void ExportAllCrossectionsToGltf()
        {
            // Resolves the workspace service and narrows it to PluginWorkspace. A service of
            // another type, or a missing current workspace, yields null.
            PluginWorkspace workspace = (ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService)?.CurrentWorkspace as PluginWorkspace;
            if (workspace is null)
            {
                LogService.Error("Error when saving cross section to .gltf - No workspace found", true);
                return;
            }

            // The category is compared with an exact, case-sensitive string match.
            foreach (var child in workspace.Children.OfType<IConceptCategory>())
            {
                if (child.Category != "CrossSections")
                {
                    continue;
                }

                try
                {
                    // Children that do not implement ISupportLocalCache are skipped without a log
                    // entry.
                    if (child is ISupportLocalCache supportLocalCache)
                    {
                        CrossSectionPart? part = null;

                        // In these two cache states the part is built by deserializing the child's
                        // file. In any other state the child object itself is used as the part.
                        if (supportLocalCache.EnumCacheState == EnumCacheState.Pending ||
                            supportLocalCache.EnumCacheState == EnumCacheState.ModelLoaded)
                        {
                            // Deserialize the CrossSectionPart from the workspace
                            Stream? inputStream = workspace.GetInputStream(child.FileName);
                            if (inputStream is not null)
                            {
                                CrossSectionPartSerializer serializer = new CrossSectionPartSerializer();
                                // Deserialization and the OnDeserialized call run inside the
                                // scope, and the scope is disposed once FileName has been set.
                                using (var initializationScope = new InitializationScope(false, false))
                                {
                                    part = serializer.Deserialize(inputStream) as CrossSectionPart;
                                    // This return leaves the whole method, so the cross sections
                                    // after this one are not exported.
                                    if (part is null)
                                    {
                                        LogService.Error("Error when saving cross section to .gltf - Deserialization from file failed.", true);
                                        return;
                                    }

                                    ((GALDALOR.Commons.ModelCore.IRelationalObject)part).OnDeserialized();
                                    // Copies the child's file name onto the freshly deserialized
                                    // part.
                                    part.FileName = child.FileName;
                                }
                            }
                        }
                        else
                        {
                            // An 'as' cast, so a child that is not a CrossSectionPart gives null
                            // here.
                            part = child as CrossSectionPart;
                        }

                        // The using declaration disposes the output stream at the end of this
                        // block, once Export has returned.
                        using var outputStream = workspace.GetOutputStream(part, "gltf");
                        ExportCrossectionToGltf.Export(part, outputStream);
                    }
                }
                catch (Exception e)
                {
                    // Logs the child together with the exception. The loop then continues with the
                    // remaining categories.
                    LogService.Error("Error when saving cross section to .gltf " + child, e, true);
                }
            }
        }
    }

}
