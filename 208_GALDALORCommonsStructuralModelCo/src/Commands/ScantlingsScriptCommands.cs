/*
 * Exposes structural scantlings operations to scripts: plates, plate seams, stiffeners, openings,
 * single-skin girders, copy and translate, and outer-shell replacement. Most public methods accept
 * loosely typed script arguments as object, turn numbers or expressions into LengthParameter
 * values through CoordinateConverter, and narrow reference arguments with as-casts or type
 * patterns before handing off to StructuralModelCommands or one of the Create*Helper and
 * Edit*Helper classes. Seams and stiffeners defined by (u,v) points are built in two steps: an
 * Initialize call creates the object on the surface's scantlings panel, then repeated AddPoint
 * calls append nodes to its GeneralUVPath. GetDefinitionScript writes a seam back out as that same
 * two-step command text, one AddPointToSeam line per node. Limit, start-reference and property
 * factories produce the objects that the creation methods expect as their end, start and
 * properties arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModelConcept.Commands
{
    /// <summary>
    /// Holds no fields, so each call depends only on its arguments and on workspace-wide state such
    /// as PluginWorkspace.CurrentInstance(); CoordinateConverter and GetListOfType come from
    /// GeometryScriptCommandsBase.
    /// </summary>
    public class ScantlingsScriptCommands : GeometryScriptCommandsBase
    {
        [ScriptingVisible]
        public GeneralPlate AddPlate(SurfaceConceptBase surface,
                                     object seams,
                                     object panelLimits,
                                     object thickness,
                                     EnumMaterialSides materialSide,
                                     int material)
        {
            // The seam and limit arguments are converted with GetListOfType, so a script may pass
            // whatever form that base helper accepts for a list; the panel comes from the surface
            // concept, not from the surface itself.
            var result = StructuralModelCommands.AddGeneralPlate(new GeneralPlateInputData
            {
                Panel = surface.GetScantlingsPanel(),
                Seams = GetListOfType<PlateSeamLimit>(seams),
                Limits = GetListOfType<SurfaceObjectLimitData>(panelLimits),
                Thickness = new LengthParameter(CoordinateConverter(thickness)),
                MaterialSide = materialSide,
                Material = material
            }, out var created);

            // Only an Error status becomes an exception; any other status falls through, and the
            // cast below then yields null if nothing of type GeneralPlate was created.
            if (result.Status == ResultStatus.Error)
            {
                throw new Exception(result.Message);
            }

            return result.ObjectCreated as GeneralPlate;
        }

        /// <summary>
        /// Builds script text that recreates a seam: one assignment line calling
        /// InitializeGeneralSeam with the panel and seam name, followed by one AddPointToSeam line
        /// per node, each carrying the node's U and V expressions and snap objects.
        /// </summary>
        public static string GetDefinitionScript(PlateSeam seam)
        {
            var scriptCommands = "";

            // Returns an empty string when the seam is null, has no panel, or has a path that is
            // not a GeneralUVPath; seams positioned some other way produce no script here.
            if (seam?.Panel != null &&
                seam.Path is GeneralUVPath uvPath)
            {
                // The left-hand side uses ScriptableName, so later AddPointToSeam lines can refer
                // to the seam variable the script just assigned.
                scriptCommands = scriptCommands + seam.ScriptableName + " = " +
                                 GetScriptCommand("InitializeGeneralSeam", null, new object[]
                          {
                                Utilities.GetPanelObjectForScriptCommandInput(seam.Panel),
                                seam.Name,
                          });

                // Nodes are emitted in their stored order, so replaying the script appends them in
                // that same order; for example a path with three nodes yields the initialize line
                // plus three point lines, separated by CRLF.
                foreach (var node in uvPath.GeneralPanel.UVNodes)
                {
                    // The line break comes before each point command, not after, so the returned
                    // text never ends with a trailing newline.
                    scriptCommands += "\r\n";
                    scriptCommands = scriptCommands + GetScriptCommand("AddPointToSeam", null, new object[]
                                    {
                                        seam,
                                        node.UPos.Expression,
                                        node.VPos.Expression,
                                        node.GetSnapObjectU(),
                                        node.GetSnapObjectV()
                                    });
                }
            }


            return scriptCommands;
        }

        /// <summary>
        /// Builds a limit that carries only a seam name and no PlateSeam reference; unlike its
        /// neighbours it has no ScriptingVisible attribute.
        /// </summary>
        public PlateSeamLimit CreatePlateSeamLimit(string seamName)
        {
            return new PlateSeamLimit { Name = seamName };
        }

        [ScriptingVisible]
        public PlateSeamLimit CreatePlateLimit_Seam(PlateSeam plateSeam)
        {
            return new PlateSeamLimit(plateSeam);
        }

        /// <summary>
        /// Same as CreatePlateLimit_Seam, but also records a restriction and the coordinate plane
        /// it applies to, both parsed from strings by base-class converters.
        /// </summary>
        public PlateSeamLimit CreatePlateLimit_SeamWithRestriction(string coordinate, string restriction,
                                                                   PlateSeam seam)
        {
            return new PlateSeamLimit(seam)
            {
                Restriction = StringToEnumRestriction(restriction),
                RestrictionCoordinatePlane = StringToEnumCoordinate(coordinate)
            };
        }

        /// <summary>
        /// Name-only version of the restricted limit: no PlateSeam object is attached, only the
        /// name plus the parsed restriction and plane.
        /// </summary>
        public PlateSeamLimit CreatePlateSeamLimitWithRestriction(string coordinate, string restriction, string seamName)
        {
            return new PlateSeamLimit
            {
                Name = seamName,

                Restriction = StringToEnumRestriction(restriction),
                RestrictionCoordinatePlane = StringToEnumCoordinate(coordinate)
            };
        }


        /// <summary>
        /// Overload that also names the seam; the name is set after the command has created the
        /// seam, so it replaces whatever name the command gave it.
        /// </summary>
        public PlateSeam InitializeGeneralSeam(SurfaceConceptBase surfaceConcept, string name)
        {
            var panel = surfaceConcept?.GetScantlingsPanel();
            // A null surface concept reaches this check through the null-conditional call, so both
            // a missing surface and a surface without a scantlings panel produce the same
            // exception.
            if (panel == null)
            {
                throw new Exception("Cannot add plate seam. Panel is null");
            }

            var createdSeam = StructuralModelCommands.InitializeGeneralPlateSeamCommand(panel);

            createdSeam.Name = name;
            return createdSeam;
        }

        /// <summary>
        /// Unnamed overload: the seam keeps whatever name InitializeGeneralPlateSeamCommand
        /// assigned. Points are added afterwards with AddPointToSeam.
        /// </summary>
        [ScriptingVisible]
        public PlateSeam InitializeGeneralSeam(SurfaceConceptBase surfaceConcept)
        {
            var panel = surfaceConcept?.GetScantlingsPanel();
            if (panel == null)
            {
                throw new Exception("Cannot add plate seam. Panel is null");
            }

            var createdSeam = StructuralModelCommands.InitializeGeneralPlateSeamCommand(panel);
            return createdSeam;
        }

        /// <summary>
        /// Appends one (u,v) node to a seam created by InitializeGeneralSeam; call it once per
        /// node, in path order.
        /// </summary>
        [ScriptingVisible]
        public void AddPointToSeam(PlateSeam seam, object u, object v, object snapU, object snapV)
        {
            if (seam == null)
            {
                throw new Exception("Cannot add point to plate seam. Plate seam is null");
            }

            // Only seams whose path is a GeneralUVPath accept points; seams created by position or
            // offset use other path types and are rejected here.
            if (seam.Path is not GeneralUVPath uvPath)
            {
                throw new Exception("Cannot add (u,v) point to seam not defined by (u,v) points");
            }

            // Snap arguments are narrowed with as, so null or any object that is not
            // IObjectSnappableTo is passed on as null rather than raising an error.
            StructuralModelCommands.AddPointToGeneralUVPath(uvPath, CoordinateConverter(u), CoordinateConverter(v),
                                                            snapU as IObjectSnappableTo, snapV as IObjectSnappableTo);
        }


        /// <summary>
        /// Creates a single seam at a fixed global coordinate, for example axis Z with value 2500
        /// gives a seam in the plane Z = 2500 in whatever units CoordinateConverter yields, bounded
        /// by end1 and end2.
        /// </summary>
        [ScriptingVisible]
        public PlateSeam CreatePlateSeam(SurfaceConceptBase surface,
                                         EnumCoordinate axis,
                                         object value,
                                         object end1,
                                         object end2,
                                         EnumCoordinate sortBy)
        {
            // Asks the helper for exactly one seam (count 1). Ends that are not
            // PlateSeamLimitObject become null. A null surface fails here with a
            // NullReferenceException, before any of the error handling below.
            var result = CreateGeneralPlateSeamHelper.AddPlateSeams(surface.ScantlingsPanel as Panel, 1, null,
                                                                    ToGlobalDistRef(axis),
                                                                    new LengthParameter(CoordinateConverter(value)),
                                                                    end1 as PlateSeamLimitObject,
                                                                    end2 as PlateSeamLimitObject, sortBy,
                                                                    false);
            // Only the first result is inspected, which matches the single seam requested above.
            var createdSeam = result.FirstOrDefault()?.ObjectCreated as PlateSeam;

            if (createdSeam == null)
            {
                // The helper's own message is used when it reported an error; any other failure to
                // obtain a PlateSeam gets the generic message below.
                if (result.FirstOrDefault()?.Status == ResultStatus.Error)
                {
                    throw new Exception(result.FirstOrDefault()?.Message);
                }

                throw new Exception("Could not create plate seam.");
            }

            return createdSeam;
        }

        /// <summary>
        /// Maps a script axis to a global distance reference for seams, for example
        /// EnumCoordinate.Y gives EnumDistRef.GLOBALY; any value outside the four listed cases
        /// throws, unlike ToDistRef, which falls back to UNDEFINED.
        /// </summary>
        static EnumDistRef ToGlobalDistRef(EnumCoordinate coordinate)
        {
            switch(coordinate)
            {
                case EnumCoordinate.X:
                    return EnumDistRef.GLOBALX;
                case EnumCoordinate.Y:
                    return EnumDistRef.GLOBALY;
                case EnumCoordinate.Z:
                    return EnumDistRef.GLOBALZ;
                case EnumCoordinate.Undefined:
                    return EnumDistRef.UNDEFINED;
                default:
                    throw new ArgumentOutOfRangeException(nameof(coordinate), coordinate, null);

            }
        }

        /// <summary>
        /// Creates a series of seams along the panel: numberOfSeams seams spaced
        /// spacingInMillimeter apart starting from startAt. The helper's created list is discarded,
        /// so the script gets nothing back.
        /// </summary>
        [ScriptingVisible]
        public void CreatePlateSeams_AlongPanel(SurfaceConceptBase panel, int numberOfSeams, object startAt,
                                                EnumCoordinate axis, double spacingInMillimeter, object end1,
                                                object end2, int numberOfReferenceCurves)
        {
            // startAt must already be a PlateSeamStartReferenceObject (from a CreateSeamStartRef_*
            // factory); unlike the offset methods below, a bare seam or surface is not wrapped and
            // arrives as null.
            CreateGeneralPlateSeamHelper.AddPlateSeams_AlongCurve(panel.ScantlingsPanel as Panel, numberOfSeams,
                                                                  startAt as PlateSeamStartReferenceObject, axis,
                                                                  spacingInMillimeter,
                                                                  end1 as PlateSeamLimitObject,
                                                                  end2 as PlateSeamLimitObject,
                                                                  out _,
                                                                  numberOfReferenceCurves, false);
        }

        /// <summary>
        /// Creates one seam offset by spacingInMillimeter from a reference, measured along the
        /// panel.
        /// </summary>
        [ScriptingVisible]
        public void CreatePlateSeam_OffsetAlongPanel(SurfaceConceptBase panel, object startAt,
                                                     EnumCoordinate axis, double spacingInMillimeter,
                                                     int numberOfReferenceCurves)
        {
            PlateSeamStartReferenceObject reference;

            // Accepts a seam, a surface concept, or a ready-made start reference; seams and
            // surfaces are wrapped in a new PlateSeamStartReferenceObject. A null startAt matches
            // no type pattern and so also reaches the exception.
            switch(startAt)
            {
                case PlateSeam seam:
                    reference = new PlateSeamStartReferenceObject(seam);
                    break;
                case SurfaceConceptBase surfaceConcept:
                    reference = new PlateSeamStartReferenceObject(surfaceConcept);
                    break;
                case PlateSeamStartReferenceObject referenceObject:
                    reference = referenceObject;
                    break;
                default:
                    throw new Exception(
                        "Could not create plate seam with offset. Invalid reference. Has to be either a seam or panel");
            }

            CreateGeneralPlateSeamHelper.AddPlateSeam_OffsetAlongCurve(panel.ScantlingsPanel as Panel, reference, axis,
                                                                       spacingInMillimeter, out _,
                                                                       numberOfReferenceCurves, false);
        }

        /// <summary>
        /// Same argument handling as CreatePlateSeam_OffsetAlongPanel, but calls
        /// AddPlateSeam_Offset instead of the along-curve variant.
        /// </summary>
        [ScriptingVisible]
        public void CreatePlateSeam_Offset(SurfaceConceptBase panel, object startAt,
                                           EnumCoordinate axis, double spacingInMillimeter,
                                           int numberOfReferenceCurves)
        {
            PlateSeamStartReferenceObject reference;

            switch(startAt)
            {
                case PlateSeam seam:
                    reference = new PlateSeamStartReferenceObject(seam);
                    break;
                case SurfaceConceptBase surfaceConcept:
                    reference = new PlateSeamStartReferenceObject(surfaceConcept);
                    break;
                case PlateSeamStartReferenceObject referenceObject:
                    reference = referenceObject;
                    break;
                default:
                    throw new Exception(
                        "Could not create plate seam with offset. Invalid reference. Has to be either a seam or panel");
            }

            CreateGeneralPlateSeamHelper.AddPlateSeam_Offset(panel.ScantlingsPanel as Panel, reference, axis,
                                                                       spacingInMillimeter, out _,
                                                                       numberOfReferenceCurves, false);
        }

        /// <summary>
        /// Defines a seam by four limit objects, two for each end. Arguments that are not
        /// PlateSeamLimitObject are passed as null, and the result is null if the helper created no
        /// PlateSeam.
        /// </summary>
        [ScriptingVisible]
        public PlateSeam CreatePlateSeam_TwoPoints(SurfaceConceptBase panel,
                                                   object end1_1, object end1_2, object end2_1, object end2_2)
        {
            return CreateGeneralPlateSeamHelper
                   .AddPlateSeam_BetweenTwoPoints(panel.ScantlingsPanel as Panel,
                                                  end1_1 as PlateSeamLimitObject,
                                                  end1_2 as PlateSeamLimitObject,
                                                  end2_1 as PlateSeamLimitObject,
                                                  end2_2 as PlateSeamLimitObject)
                   .ObjectCreated as PlateSeam;
        }

        /// <summary>
        /// First step of building a stiffener from (u,v) points: a default stiffener takes the
        /// given properties, then gets a name, id and UV path on the surface's panel. Follow with
        /// AddPointToStiffenerPath.
        /// </summary>
        [ScriptingVisible]
        public Stiffener InitializeStiffener(SurfaceConceptBase surfaceConcept, int id, Stiffener properties)
        {
            var panel = surfaceConcept?.GetScantlingsPanel();
            if (panel == null)
            {
                throw new Exception("Cannot add stiffener seam. Panel is null");
            }

            var stiffener = StructuralModelCommands.CreateDefaultStiffener();

            // CopyFrom must come first; the assignments below depend on it having already run, so
            // they win over the copied values.
            stiffener.CopyFrom(properties);

            // Since the path, surfaceConceptName, id and name of the stiffener has
            // been pre-defined when creating a new stiffener, we must override these
            // by adding path, surfaceConcept and name after the copyFrom
            stiffener.Name = stiffener.ScriptableName;
            stiffener.IdNo = id;

            // Returns the object produced by the command, not the local stiffener; scripts should
            // use the returned value for later AddPointToStiffenerPath calls.
            var stiffenerUVPath = StructuralModelCommands.InitializeStiffenerConceptWithUVPath(panel, stiffener, out _);
            return stiffenerUVPath;
        }

        /// <summary>
        /// Stiffener counterpart of AddPointToSeam: requires a GeneralUVPath path, and
        /// non-snappable snap arguments become null.
        /// </summary>
        [ScriptingVisible]
        public void AddPointToStiffenerPath(Stiffener stiffener, object u, object v, object snapU, object snapV)
        {
            if (stiffener == null)
            {
                throw new Exception("Cannot add point to stiffener. Stiffener is null");
            }

            if (stiffener.Path is not GeneralUVPath uvPath)
            {
                throw new Exception("Cannot add (u,v) point to stiffener not defined by (u,v) points");
            }

            StructuralModelCommands.AddPointToGeneralUVPath(uvPath, CoordinateConverter(u), CoordinateConverter(v),
                                                            snapU as IObjectSnappableTo, snapV as IObjectSnappableTo);
        }

        /// <summary>
        /// Gives scripts a fresh properties object to fill in and pass as the properties argument
        /// of the stiffener creation methods.
        /// </summary>
        public Stiffener CreateStiffenerProperties()
        {
            var stiffener = Stiffener.CreateStiffenerProperties();

            return stiffener;
        }

        /// <summary>
        /// Creates one stiffener at a fixed global coordinate. Every path position is set to the
        /// same axis, value and sort axis before the stiffener is added.
        /// </summary>
        [ScriptingVisible]
        public Stiffener CreateStiffener(SurfaceConceptBase surface, Stiffener stiffenerProperties,
                                         int id, EnumCoordinate axis,
                                         object value, object end1, object end2, EnumCoordinate sortBy)
        {
            // A null properties argument falls back to a default stiffener, so scripts may omit
            // it.
            if (stiffenerProperties == null)
            {
                stiffenerProperties = StructuralModelCommands.CreateDefaultStiffener();
            }

            // When the properties carry no PathPositions, a default set is created from them and
            // the loop below edits that set instead.
            if (stiffenerProperties.Path is not PathPositions pathPositions)
            {
                pathPositions = StructuralModelCommands.CreateDefaultPathPositions(stiffenerProperties);
            }

            // All position edits happen inside both scopes, and both are disposed before
            // AddStiffeners runs, so creation sees the fully edited positions.
            using(var scope = new SuspendDataFlowServiceScope(true, false))
            {
                using(new InitializationScope(true, false))
                {
                    // Every position gets the same settings, for example axis X and value 12000
                    // make each position a GLOBALX distance with expression 12000, referenced by
                    // Position and sorted along sortBy.
                    foreach(var pos in pathPositions.Positions)
                    {
                        // Uses ToDistRef, so an unknown axis becomes UNDEFINED rather than
                        // throwing.
                        pos.DistanceReference.Value = ToDistRef(axis);
                        pos.DistanceValue.Expression = CoordinateConverter(value);
                        pos.StructureReference.PositionAxis = sortBy;
                        pos.StructureReference.ReferenceType = StructureReferenceType.Position;
                    }

                    // Only StiffenerLimitObject ends are applied; any other value leaves the start
                    // or end position as set by the loop.
                    if (end1 is StiffenerLimitObject a)
                    {
                        SetPositionFromLimit(pathPositions.StartPosition, a);
                    }

                    if (end2 is StiffenerLimitObject b)
                    {
                        SetPositionFromLimit(pathPositions.EndPosition, b);
                    }
                }
            }

            // Adds a single stiffener (count 1) with the given id; only the first result's created
            // object is returned, or null if it is not a Stiffener.
            var result = CreateStiffenerHelper.AddStiffeners(surface.ScantlingsPanel as Panel, stiffenerProperties,
                                                             id, true, true, true, 1, null, null,
                                                             false, false);

            return result.FirstOrDefault()?.ObjectCreated as Stiffener;
        }

        /// <summary>
        /// Creates a series of stiffeners spaced spacingInMillimeter apart, starting from startAt,
        /// and numbers them from firstId, counting up or down per increasingId.
        /// </summary>
        [ScriptingVisible]
        public StiffenerGroup CreateStiffeners_AlongPanel(SurfaceConceptBase panel, Stiffener stiffenerProperties,
                                                          int firstId, bool increasingId,
                                                          bool includeGirdersInNumbering,
                                                          int numberOfStiffeners, object startAt, EnumCoordinate axis,
                                                          double spacingInMillimeter,
                                                          object end1, object end2,
                                                          int numberOfReferenceCurves)
        {
            // A null properties argument falls back to a default stiffener.
            if (stiffenerProperties == null)
            {
                stiffenerProperties = StructuralModelCommands.CreateDefaultStiffener();
            }

            CreateStiffenerHelper.AddStiffeners_AlongCurve(panel.ScantlingsPanel as Panel, stiffenerProperties,
                                                           firstId, increasingId, includeGirdersInNumbering,
                                                           numberOfStiffeners, startAt as StiffenerLimitObject, axis,
                                                           spacingInMillimeter, end1 as StiffenerLimitObject,
                                                           end2 as StiffenerLimitObject,
                                                           out _, numberOfReferenceCurves, false);

            // The group is not taken from the helper's result; it is whatever group is last on the
            // panel after the call, or null when the surface has no Panel or no groups.
            return (panel.ScantlingsPanel as Panel)?.StiffenerGroups.LastOrDefault();
        }

        /// <summary>
        /// Spreads numberOfStiffeners evenly between startAt and endAt, each bounded by end1 and
        /// end2. All four limits must be StiffenerLimitObject, otherwise they are passed as null.
        /// </summary>
        [ScriptingVisible]
        public StiffenerGroup CreateStiffeners_CountBetween(SurfaceConceptBase panel, Stiffener stiffenerProperties,
                                                            int firstId, bool increasingId,
                                                            bool includeGirdersInNumbering,
                                                            int numberOfStiffeners, object startAt, object endAt,
                                                            object end1, object end2,
                                                            int numberOfReferenceCurves)
        {
            if (stiffenerProperties == null)
            {
                stiffenerProperties = StructuralModelCommands.CreateDefaultStiffener();
            }

            CreateStiffenerHelper.AddStiffeners_EvenlyDistributed(panel.ScantlingsPanel as Panel, stiffenerProperties,
                                                                  firstId, increasingId, includeGirdersInNumbering,
                                                                  numberOfStiffeners,
                                                                  startAt as StiffenerLimitObject, 
                                                                  endAt as StiffenerLimitObject, 
                                                                  end1 as StiffenerLimitObject, 
                                                                  end2 as StiffenerLimitObject,
                                                                  out _, out _, out _,
                                                                  numberOfReferenceCurves, false);

            // As with CreateStiffeners_AlongPanel, the returned group is the panel's last one
            // after the call.
            return (panel.ScantlingsPanel as Panel)?.StiffenerGroups.LastOrDefault();
        }

        /// <summary>
        /// Defines one stiffener by four limit objects, two per end, with a default stiffener used
        /// when properties is null.
        /// </summary>
        [ScriptingVisible]
        public Stiffener CreateStiffener_TwoPoints(SurfaceConceptBase panel, Stiffener stiffenerProperties,
                                                   int id,
                                                   object end1_1, object end1_2, object end2_1, object end2_2)
        {
            if (stiffenerProperties == null)
            {
                stiffenerProperties = StructuralModelCommands.CreateDefaultStiffener();
            }

            return CreateStiffenerHelper
                   .AddStiffener_BetweenTwoPoints(panel.ScantlingsPanel as Panel, stiffenerProperties,
                                                  id,
                                                  end1_1 as StiffenerLimitObject, 
                                                  end1_2 as StiffenerLimitObject,
                                                  end2_1 as StiffenerLimitObject,
                                                  end2_2 as StiffenerLimitObject)
                   .ObjectCreated as Stiffener;
        }

        /// <summary>
        /// Maps a script axis to a global distance reference for stiffener positions; Undefined and
        /// any other value both become EnumDistRef.UNDEFINED instead of throwing.
        /// </summary>
        static EnumDistRef ToDistRef(EnumCoordinate coordinate)
        {
            switch(coordinate)
            {
                case EnumCoordinate.X:
                    return EnumDistRef.GLOBALX;
                case EnumCoordinate.Y:
                    return EnumDistRef.GLOBALY;
                case EnumCoordinate.Z:
                    return EnumDistRef.GLOBALZ;

                case EnumCoordinate.Undefined:
                default:
                    return EnumDistRef.UNDEFINED;
            }
        }

        /// <summary>
        /// Limit factories for stiffeners and girders: a limit may be a surface, another stiffener,
        /// a global X, Y or Z plane at a converted coordinate, or a panel boundary.
        /// </summary>
        [ScriptingVisible]
        public StiffenerLimitObject CreateStiffenerLimit_Surface(SurfaceConceptBase surface)
        {
            return new StiffenerLimitObject(surface);
        }

        [ScriptingVisible]
        public StiffenerLimitObject CreateStiffenerLimit_Stiffener(Stiffener stiffener)
        {
            return new StiffenerLimitObject(stiffener);
        }

        [ScriptingVisible]
        public StiffenerLimitObject CreateStiffenerLimit_PlaneX(object value)
        {
            return new StiffenerLimitObject(EnumCoordinate.X, CoordinateConverter(value));
        }

        [ScriptingVisible]
        public StiffenerLimitObject CreateStiffenerLimit_PlaneY(object value)
        {
            return new StiffenerLimitObject(EnumCoordinate.Y, CoordinateConverter(value));
        }

        [ScriptingVisible]
        public StiffenerLimitObject CreateStiffenerLimit_PlaneZ(object value)
        {
            return new StiffenerLimitObject(EnumCoordinate.Z, CoordinateConverter(value));
        }

        [ScriptingVisible]
        public StiffenerLimitObject CreateStiffenerLimit_Boundary(PanelBoundaries boundaryType)
        {
            return new StiffenerLimitObject(boundaryType);
        }

        /// <summary>
        /// Seam-side counterparts: PlateSeamLimitObject bounds a seam's ends,
        /// PlateSeamStartReferenceObject marks where a series or offset is measured from.
        /// </summary>
        [ScriptingVisible]
        public PlateSeamLimitObject CreateSeamLimit_Seam(PlateSeam seam)
        {
            return new PlateSeamLimitObject(seam);
        }

        [ScriptingVisible]
        public PlateSeamStartReferenceObject CreateSeamStartRef_Seam(PlateSeam seam)
        {
            return new PlateSeamStartReferenceObject(seam);
        }

        [ScriptingVisible]
        public PlateSeamStartReferenceObject CreateSeamStartRef_Surface(SurfaceConceptBase surface)
        {
            return new PlateSeamStartReferenceObject(surface);
        }

        [ScriptingVisible]
        public PlateSeamLimitObject CreateSeamLimit_PlaneX(object value)
        {
            return new PlateSeamLimitObject(EnumCoordinate.X, CoordinateConverter(value));
        }

        [ScriptingVisible]
        public PlateSeamLimitObject CreateSeamLimit_PlaneY(object value)
        {
            return new PlateSeamLimitObject(EnumCoordinate.Y, CoordinateConverter(value));
        }

        [ScriptingVisible]
        public PlateSeamLimitObject CreateSeamLimit_PlaneZ(object value)
        {
            return new PlateSeamLimitObject(EnumCoordinate.Z, CoordinateConverter(value));
        }

        /// <summary>
        /// Start reference at a global X plane, used as startAt for seam series and offsets.
        /// </summary>
        [ScriptingVisible]
        public PlateSeamStartReferenceObject CreateSeamStartRef_PlaneX(object value)
        {
            return new PlateSeamStartReferenceObject(EnumCoordinate.X, CoordinateConverter(value));
        }

        [ScriptingVisible]
        public PlateSeamStartReferenceObject CreateSeamStartRef_PlaneY(object value)
        {
            return new PlateSeamStartReferenceObject(EnumCoordinate.Y, CoordinateConverter(value));
        }
        
        [ScriptingVisible]
        public PlateSeamStartReferenceObject CreateSeamStartRef_PlaneZ(object value)
        {
            return new PlateSeamStartReferenceObject(EnumCoordinate.Z, CoordinateConverter(value));
        }
        
        [ScriptingVisible]
        public PlateSeamLimitObject CreateSeamLimit_Boundary(PanelBoundaries boundaryType)
        {
            return new PlateSeamLimitObject(boundaryType);
        }

        /// <summary>
        /// Lets the limit write itself into a path position; used for the start and end positions
        /// in CreateStiffener.
        /// </summary>
        static void SetPositionFromLimit(Position pos, StiffenerLimitObject limit)
        {
            limit.SetStiffenerPosition(pos);
        }

        /// <summary>
        /// Splits a stiffener at a global X coordinate; any argument that is not a Stiffener,
        /// including null, is ignored without error.
        /// </summary>
        [ScriptingVisible]
        public void SplitStiffenerX(object objectToSplit, object xValue)
        {
            if (objectToSplit is not Stiffener stiffener)
            {
                return;
            }

            var lpXValue = new LengthParameter(CoordinateConverter(xValue));
            stiffener.Split(EnumCoordinate.X, lpXValue);
        }

        /// <summary>
        /// Y-plane version of SplitStiffenerX, with the same silent return for non-stiffeners.
        /// </summary>
        [ScriptingVisible]
        public void SplitStiffenerY(object objectToSplit, object yValue)
        {
            if (objectToSplit is not Stiffener stiffener)
            {
                return;
            }

            var lpYValue = new LengthParameter(CoordinateConverter(yValue));
            stiffener.Split(EnumCoordinate.Y, lpYValue);
        }

        /// <summary>
        /// Splits rather than trims, although the parameter is named objectToTrim.
        /// </summary>
        [ScriptingVisible]
        public void SplitStiffenerZ(object objectToTrim, object zValue)
        {
            if (objectToTrim is not Stiffener stiffener)
            {
                return;
            }

            var lpZValue = new LengthParameter(CoordinateConverter(zValue));
            stiffener.Split(EnumCoordinate.Z, lpZValue);
        }

        /// <summary>
        /// Splits at a surface or at another stiffener; any other split object falls through the
        /// switch and nothing happens.
        /// </summary>
        [ScriptingVisible]
        public void SplitStiffener(object objectToSplit, object objectToSplitAt)
        {
            if (objectToSplit is not Stiffener stiffener)
            {
                return;
            }

            switch(objectToSplitAt)
            {
                case SurfaceConceptBase surface:
                    stiffener.Split(surface);
                    break;
                case Stiffener splitAtStiffener:
                    stiffener.Split(splitAtStiffener);
                    break;
            }
        }

        /// <summary>
        /// Trims a stiffener at a global X coordinate; keepEnd is passed through to choose which
        /// side remains. Non-stiffeners are ignored.
        /// </summary>
        [ScriptingVisible]
        public void TrimStiffenerX(object objectToTrim, object xValue, bool keepEnd)
        {
            if (objectToTrim is not Stiffener stiffener)
            {
                return;
            }

            var lpXValue = new LengthParameter(CoordinateConverter(xValue));
            stiffener.Trim(EnumCoordinate.X, lpXValue, keepEnd);
        }

        [ScriptingVisible]
        public void TrimStiffenerY(object objectToTrim, object yValue, bool keepEnd)
        {
            if (objectToTrim is not Stiffener stiffener)
            {
                return;
            }

            var lpYValue = new LengthParameter(CoordinateConverter(yValue));
            stiffener.Trim(EnumCoordinate.Y, lpYValue, keepEnd);
        }

        [ScriptingVisible]
        public void TrimStiffenerZ(object objectToTrim, object zValue, bool keepEnd)
        {
            if (objectToTrim is not Stiffener stiffener)
            {
                return;
            }

            var lpZValue = new LengthParameter(CoordinateConverter(zValue));
            stiffener.Trim(EnumCoordinate.Z, lpZValue, keepEnd);
        }

        /// <summary>
        /// Trims at a surface or another stiffener; other trim objects leave the stiffener
        /// unchanged.
        /// </summary>
        [ScriptingVisible]
        public void TrimStiffener(object objectToTrim, object objectToTrimAt, bool keepEnd)
        {
            if (objectToTrim is not Stiffener stiffener)
            {
                return;
            }

            switch(objectToTrimAt)
            {
                case SurfaceConceptBase surface:
                    stiffener.Trim(surface, keepEnd);
                    break;
                case Stiffener trimAtStiffener:
                    stiffener.Trim(trimAtStiffener, keepEnd);
                    break;
            }
        }

        /// <summary>
        /// Moves a stiffener to a new position measured by positionType, optionally relative to
        /// previousNode.
        /// </summary>
        [ScriptingVisible]
        public void ModifyStiffenerPosition(Stiffener stiffener, object positionValue,
                                             EnumDistRef positionType, UVNode previousNode = null)
        {
            var distToPrevNode = new LengthParameter(CoordinateConverter(positionValue));

            CreateStiffenerHelper.ModifyStiffenerPosition(stiffener, distToPrevNode, positionType, previousNode);
        }
        
        /// <summary>
        /// Re-spaces a set of stiffeners: the first sits distanceToPreviousNodeValue from the
        /// reference and the rest spacingBetweenValue apart, per the direction given.
        /// </summary>
        [ScriptingVisible]
        public void ModifySpacings(object stiffeners, object distanceToPreviousNodeValue, object spacingBetweenValue,
                                    EnumDistRef distRef, EnumDistRefDirection distRefDirection,
                                    UVNode previousNode = null)
        {
            var stiffenerList = GetListOfType<Stiffener>(stiffeners);
            
            // An empty or unconvertible stiffener argument makes this a no-op; values are only
            // converted after this check.
            if(stiffenerList == null || stiffenerList.Count <= 0)
            {
                return;
            }

            var distToPrevNode = new LengthParameter(CoordinateConverter(distanceToPreviousNodeValue));
            var spacingBetween = new LengthParameter(CoordinateConverter(spacingBetweenValue));

            CreateStiffenerHelper.ModifySpacings(stiffenerList, distToPrevNode, spacingBetween, distRef, 
                                                    distRefDirection, previousNode);            
        }

        [ScriptingVisible]
        public void SetPanelSide(object stiffeners, PanelSides panelSide)
        {
            var stiffenerList = GetListOfType<Stiffener>(stiffeners);
            // A null list gives a null comparison, which is false, so null and empty both skip the
            // helper.
            if(stiffenerList?.Count > 0)
            {
                CreateStiffenerHelper.SetPanelSide(stiffenerList, panelSide);
            }
        }

        /// <summary>
        /// Places an opening from a named template on the surface's panel at a reference point plus
        /// offsets, rotated by rotation.
        /// </summary>
        [ScriptingVisible]
        public void CreateOpening(SurfaceConceptBase surface,
                                  string templateName,
                                  OpeningReferencePointTypes referenceType,
                                  object referenceU, object referenceV,
                                  object offsetU, object offsetV, double rotation)
        {
            // All four lengths are converted before the template lookup, so a bad coordinate
            // argument fails before a missing template does.
            var insertPointU = new LengthParameter(CoordinateConverter(referenceU));
            var insertPointV = new LengthParameter(CoordinateConverter(referenceV));
            var offsetULengthParameter = new LengthParameter(CoordinateConverter(offsetU));
            var offsetVLengthParameter = new LengthParameter(CoordinateConverter(offsetV));

            // Throws when no template has exactly this name; see TryFindOpeningTemplate for where
            // templates come from.
            if (!TryFindOpeningTemplate(templateName, out var template))
            {
                throw new Exception("Error creating opening. Could not find template with name " + templateName);
            }
            
            CreateCutOutHelper.CreateGeneralTemplate(surface.ScantlingsPanel as Panel, template, referenceType,
                                                     insertPointU, insertPointV, 
                                                     offsetULengthParameter, offsetVLengthParameter,
                                                     rotation);
        }

        /// <summary>
        /// Swaps the template of an existing opening; same name lookup and error handling as
        /// CreateOpening.
        /// </summary>
        [ScriptingVisible]
        public void SetOpeningTemplate(GeneralCutOut opening, string templateName)
        {
            if (!TryFindOpeningTemplate(templateName, out var template))
            {
                throw new Exception("Error setting opening template. Could not find template with name " + templateName);
            }
            
            EditCutOutHelper.SetTemplate(opening, template);
        }

        /// <summary>
        /// Repositions an existing opening using the same reference-point, offset and rotation
        /// arguments as CreateOpening.
        /// </summary>
        [ScriptingVisible]
        public void SetOpeningPosition(GeneralCutOut opening, OpeningReferencePointTypes referenceType,
                                        object insertPointU, object insertPointV,
                                        object offsetU, object offsetV, double rotation)
        {
            var insertPointULengthParameter = new LengthParameter(CoordinateConverter(insertPointU));
            var insertPointVLengthParameter = new LengthParameter(CoordinateConverter(insertPointV));
            var offsetULengthParameter = new LengthParameter(CoordinateConverter(offsetU));
            var offsetVLengthParameter = new LengthParameter(CoordinateConverter(offsetV));

            EditCutOutHelper.SetPosition(opening, referenceType, insertPointULengthParameter, 
                                         insertPointVLengthParameter,
                                         offsetULengthParameter, offsetVLengthParameter,
                                         rotation);

        }

        /// <summary>
        /// Looks up a template in the first ShipData child of the current workspace, creating the
        /// default opening list first if needed. It returns false when there is no workspace, no
        /// ShipData or no match.
        /// </summary>
        static bool TryFindOpeningTemplate(string name, out OpeningTemplate template)
        {
            var shipData = PluginWorkspace.CurrentInstance()?.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            shipData?.OpeningTemplates.CreateDefaultOpeningListIfNeeded();
            // The match is exact string equality on mName, so it is case-sensitive; with duplicate
            // names the first one in the list wins.
            template = shipData?.OpeningTemplates.OpeningList.FirstOrDefault(t => t.mName == name);
            return template != null;
        }

        /// <summary>
        /// Makes copies of the objects, each shifted by (dU, dV) in the panel's UV plane;
        /// copyGeometry is passed through to the input.
        /// </summary>
        [ScriptingVisible]
        public void CopyAndTranslate(object objects, int copies, object dU, object dV,
                                     bool copyGeometry)
        {
            CopyTranslateInUVPlane(objects, dU, dV, true, copies, copyGeometry);
        }

        /// <summary>
        /// Script-invisible overload without copyGeometry; it always passes false.
        /// </summary>
        public void CopyAndTranslate(object objects, int copies, object dU, object dV)
        {
            CopyTranslateInUVPlane(objects, dU, dV, true, copies, false);
        }

        /// <summary>
        /// Moves objects in place: copy is false and the copy count 0 is passed through.
        /// </summary>
        [ScriptingVisible]
        public void Translate(object objects, object dU, object dV)
        {
            CopyTranslateInUVPlane(objects, dU, dV, false, 0, false);
        }

        /// <summary>
        /// Copies objects to the plane X = newX, shifted by dY and dZ within that plane.
        /// </summary>
        [ScriptingVisible]
        public void CopyAndTranslateToYZPlane(object objects, object newX, object dY, object dZ)
        {
            CopyTranslateOn3DModel(objects, EnumCoordinate.X, newX, dY, dZ);
        }

        [ScriptingVisible]
        public void CopyAndTranslateToXZPlane(object objects, object newY, object dX, object dZ)
        {
            CopyTranslateOn3DModel(objects, EnumCoordinate.Y, newY, dX, dZ);
        }

        /// <summary>
        /// Copies objects along a 3D vector (dX, dY, dZ); an empty or unconvertible object list
        /// does nothing.
        /// </summary>
        [ScriptingVisible]
        public void CopyAndTranslateAlongVector(object objects, object dX, object dY, object dZ)
        {
            var scantlingsObjects = GetListOfType<IScantlingsObjectWithPathDefinition>(objects);

            if(scantlingsObjects == null || scantlingsObjects.Count <= 0)
            {
                return;
            }

            var dxString = CoordinateConverter(dX);
            var dyString = CoordinateConverter(dY);
            var dzString = CoordinateConverter(dZ);

            var input = new CopyTranslateAlongVectorInput(new LengthParameter(dxString),
                new LengthParameter(dyString),
                new LengthParameter(dzString));

            StructuralModelCommands.CopyTranslate(scantlingsObjects, input);
        }

        /// <summary>
        /// Copies objects to the plane Z = newZ, shifted by dX and dY within that plane.
        /// </summary>
        [ScriptingVisible]
        public void CopyAndTranslateToXYPlane(object objects, object newZ, object dX, object dY)
        {
            CopyTranslateOn3DModel(objects, EnumCoordinate.Z, newZ, dX, dY);
        }

        /// <summary>
        /// Copies the scantlings lying on the plane X = fromX to the plane X = toX.
        /// </summary>
        [ScriptingVisible]
        public void CopyScantlingsToYZPlane(object fromX, object toX, bool copyGeometry)
        {
            CopyScantlingsToPlane(EnumCoordinate.X, fromX, toX, copyGeometry);
        }

        [ScriptingVisible]
        public void CopyScantlingsToXZPlane(object fromY, object toY, bool copyGeometry)
        {
            CopyScantlingsToPlane(EnumCoordinate.Y, fromY, toY, copyGeometry);
        }

        [ScriptingVisible]
        public void CopyScantlingsToXYPlane(object fromZ, object toZ, bool copyGeometry)
        {
            CopyScantlingsToPlane(EnumCoordinate.Z, fromZ, toZ, copyGeometry);
        }

        /// <summary>
        /// Script-invisible overloads with no in-plane offsets; they pass 0 for dU and dV.
        /// </summary>
        public void CopyPanelToYZPlane(SurfaceConceptBase panel, object toX, bool copyGeometry)
        {
            CopyPanelToPlane(panel, EnumCoordinate.X, toX, 0, 0, copyGeometry);
        }

        public void CopyPanelToXZPlane(SurfaceConceptBase panel, object toY, bool copyGeometry)
        {
            CopyPanelToPlane(panel, EnumCoordinate.Y, toY, 0, 0, copyGeometry);
        }

        public void CopyPanelToXYPlane(SurfaceConceptBase panel, object toZ, bool copyGeometry)
        {
            CopyPanelToPlane(panel, EnumCoordinate.Z, toZ, 0, 0, copyGeometry);
        }

        /// <summary>
        /// Copies a panel to the plane X = toX, shifted by dY and dZ in that plane.
        /// </summary>
        [ScriptingVisible]
        public void CopyPanelToYZPlane(SurfaceConceptBase panel, object toX, object dY, object dZ,
                                       bool copyGeometry)
        {
            CopyPanelToPlane(panel, EnumCoordinate.X, toX, dY, dZ, copyGeometry);
        }

        [ScriptingVisible]
        public void CopyPanelToXZPlane(SurfaceConceptBase panel, object toY, object dX, object dZ,
                                       bool copyGeometry)
        {
            CopyPanelToPlane(panel, EnumCoordinate.Y, toY, dX, dZ, copyGeometry);
        }

        [ScriptingVisible]
        public void CopyPanelToXYPlane(SurfaceConceptBase panel, object toZ, object dX, object dY,
                                       bool copyGeometry)
        {
            CopyPanelToPlane(panel, EnumCoordinate.Z, toZ, dX, dY, copyGeometry);
        }

        /// <summary>
        /// Shared body of the CopyPanelTo*Plane methods: axis selects the target plane, value its
        /// coordinate, and dU and dV the in-plane shift.
        /// </summary>
        static void CopyPanelToPlane(SurfaceConceptBase panel,
                                     EnumCoordinate axis,
                                     object value, object dU, object dV,
                                     bool copyGeometry)
        {
            var scantlingsPanel = panel.GetScantlingsPanel();
            // A surface without a scantlings panel throws here instead of copying nothing.
            if (scantlingsPanel == null)
            {
                throw new Exception("Panel not found");
            }

            var translateDistance = new LengthParameter(CoordinateConverter(value));
            var translateDistanceU = new LengthParameter(CoordinateConverter(dU));
            var translateDistanceV = new LengthParameter(CoordinateConverter(dV));
            // Passes a single target distance as a one-element array, so exactly one copy is
            // requested.
            StructuralModelCommands.CopyTranslate(new List<Panel> { scantlingsPanel }, axis, new[] { translateDistance },
                                            translateDistanceU, translateDistanceV, copyGeometry);
        }

        /// <summary>
        /// Makes copies panels stepped along one axis by delta; for example delta 3000 and copies 2
        /// asks for two copies along that axis.
        /// </summary>
        [ScriptingVisible]
        public void CopyPanelsAlongAxis(object panels,
                                        EnumCoordinate axis,
                                        object delta,
                                        int copies,
                                        bool copyGeometry)
        {
            var panelList = GetListOfType<SurfaceConceptBase>(panels);
            if (panelList == null || panelList.Count <= 0)
            {
                return;
            }

            // Surfaces without a scantlings panel are dropped; if none remain the method returns
            // without copying.
            var scantlingsPanels = panelList.Select(s=>s.GetScantlingsPanel()).Where(p => p != null).ToList();
            if (scantlingsPanels.Count <= 0)
            {
                return;
            }

            var deltaLengthParameter = new LengthParameter(CoordinateConverter(delta));
            // Unlike the plane copies, the step is passed as a plain value in meters, not as a
            // LengthParameter.
            StructuralModelCommands.CopyTranslate(scantlingsPanels, axis, deltaLengthParameter.ValueInMeter,
                                            copies, copyGeometry);
        }

        /// <summary>
        /// Shared body of the CopyScantlingsTo*Plane methods: the from plane is given as the
        /// source, and the single to value as the only target distance.
        /// </summary>
        static void CopyScantlingsToPlane(EnumCoordinate planeAxis, object fromValue, object toValue, bool copyGeometry)
        {
            var valueFromString = CoordinateConverter(fromValue);
            var valueToString = CoordinateConverter(toValue);

            var fromLengthParameter = new LengthParameter(valueFromString);
            var toLengthParameter = new LengthParameter(valueToString);
            var translateDistances = new List<LengthParameter> {toLengthParameter};
            StructuralModelCommands.CopyTranslate(planeAxis, fromLengthParameter, translateDistances, copyGeometry);
        }

        /// <summary>
        /// Shared body of CopyAndTranslate and Translate; copy selects copy or move, and copies is
        /// the count.
        /// </summary>
        static void CopyTranslateInUVPlane(object objects, object dU, object dV, bool copy, int copies, bool copyGeometry)
        {
            // Conversion happens before the list check, so bad dU or dV arguments fail even when
            // no objects are given.
            var dutLP = new LengthParameter(CoordinateConverter(dU));
            var dvtLP = new LengthParameter(CoordinateConverter(dV));

            var panels = GetListOfType<IScantlingsObjectWithPathDefinition>(objects);

            if(panels == null || panels.Count <= 0)
            {
                return;
            }

            // The UV shift is stored in meters, for example dU 500 mm and dV 0 give a vector (0.5,
            // 0) when CoordinateConverter yields millimetres.
            var input = new CopyTranslateUVInput
            {
                Copy = copy,
                NumberOfCopies = copies,
                CopyGeometry = copyGeometry,
                TranslationVector = new Vector2D(dutLP.ValueInMeter, dvtLP.ValueInMeter)
            };

            StructuralModelCommands.CopyTranslate(panels, input);
        }

        /// <summary>
        /// Shared body of the CopyAndTranslateTo*Plane methods: newLocationAxis and
        /// newLocationValue choose the target plane, and dU and dV shift within it.
        /// </summary>
        static void CopyTranslateOn3DModel(object objects,
                                           EnumCoordinate newLocationAxis,
                                           object newLocationValue, object dU, object dV)
        {
            var dutString = CoordinateConverter(dU);
            var dvtString = CoordinateConverter(dV);
            var newLocationString = CoordinateConverter(newLocationValue);

            var panels = GetListOfType<IScantlingsObjectWithPathDefinition>(objects);

            if(panels == null || panels.Count <= 0)
            {
                return;
            }

            // distance stays null unless the source plane can be found below.
            LengthParameter distance = null;

            // The source plane comes from the first Panel among the objects, if any. It is used
            // only when that panel's default projection is a coordinate plane, whose offset
            // becomes the distance; otherwise null is passed.
            var sourceAndTargetPlanes = GetListOfType<Panel>(objects);
            EnumCoordinate planeCoordinate = default;
            double distanceValue = default;
            if (sourceAndTargetPlanes?.FirstOrDefault()?.TryGetDefaultProjection(out var uvPlane)==true && uvPlane.IsCoordinatePlane(out planeCoordinate, out distanceValue))
            {
                distance = new LengthParameter(distanceValue);
            }

            var input = new CopyTranslate3DInput(newLocationAxis, distance, new LengthParameter(newLocationString),
                new LengthParameter(dutString), new LengthParameter(dvtString));

            StructuralModelCommands.CopyTranslate(panels, input);
        }

        /// <summary>
        /// Gives scripts a fresh girder properties object to fill in and pass to the
        /// AddSingleSkinGirder methods; it has no ScriptingVisible attribute.
        /// </summary>
        public SingleSkinGirderWizardProperties CreateSingleSkinGirderProperties()
        {
            var props = SingleSkinGirderWizardProperties.CreateSingleSkinGirderProperties();

            return props;
        }
        
        /// <summary>
        /// Creates a named single-skin girder on the plane where the given coordinate equals
        /// coordinateValue, bounded by two end limits.
        /// </summary>
        [ScriptingVisible]
        public void AddSingleSkinGirderToPlane(SurfaceConceptBase surface,
                                                SingleSkinGirderWizardProperties singleSkinGirderProperties,
                                                string name, EnumCoordinate coordinate, object coordinateValue,
                                                object end1, object end2)
        {
            var inputData = new SingleSkinGirderInputData(singleSkinGirderProperties)
                            {
                                Panel = surface.ScantlingsPanel as Panel,
                                Name = name,
                            };
            
            // Ends that are not StiffenerLimitObject are passed as null.
            inputData.SetDefinition(coordinate, CoordinateConverter(coordinateValue),end1 as StiffenerLimitObject,
                                    end2 as StiffenerLimitObject);

            CreateSingleSkinGirderHelper.CreateSingleSkinGirder(inputData);
        }
        
        /// <summary>
        /// Creates a named single-skin girder from four limits, two per end, using the four-limit
        /// SetDefinition overload.
        /// </summary>
        [ScriptingVisible]
        public void AddSingleSkinGirderByTwoPoints(SurfaceConceptBase surface,
                                                    SingleSkinGirderWizardProperties singleSkinGirderProperties,
                                                    string name,
                                                    object end1_1, object end1_2,
                                                    object end2_1, object end2_2)
        {

            var inputData = new SingleSkinGirderInputData(singleSkinGirderProperties)
                            {
                                Panel = surface.ScantlingsPanel as Panel,
                                Name = name,
                            };

            inputData.SetDefinition(end1_1 as StiffenerLimitObject,
                                    end1_2 as StiffenerLimitObject,
                                    end2_1 as StiffenerLimitObject,
                                    end2_2 as StiffenerLimitObject);
            
            CreateSingleSkinGirderHelper.CreateSingleSkinGirder(inputData);
        }

        /// <summary>
        /// Rebuilds topology with default options, but only when the workspace's current item is a
        /// StructuralPartModel; otherwise it does nothing.
        /// </summary>
        public void BuildTopology()
        {
            if(PluginWorkspace.CurrentInstance().CurrentItem is StructuralPartModel structuralModel)
            {
                structuralModel.BuildTopology(new BuildTopologyOptions());
            }
        }
        /// <summary>
        /// Replaces the hull's outer shell using the first GeometryPartConcept child of the
        /// workspace as the resource.
        /// </summary>
        [ScriptingVisible]
        public void ReplaceOuterShellUsingResource()
        {
            PluginWorkspace ws = PluginWorkspace.CurrentInstance();
            GeometryPartConcept resource = ws?.Children.OfType<GeometryPartConcept>().FirstOrDefault();
            // Without a workspace or such a resource, or when the current 3D model is not a
            // StructuralPart, the shell is left unchanged.
            if (resource == null)
                return;
            if (ws.Current3DModel is StructuralPart hull)
                hull.ReplaceOuterShellUsingResources(resource);
        }
        /// <summary>
        /// Replaces the outer shell from cross-section curves passed by the script, wrapping them
        /// in a wizard input.
        /// </summary>
        [ScriptingVisible]
        public void ReplaceOuterShellUsingCrossSectionCurves(object xCurves)
        {
            var curves = GetListOfType<Global3DModel_UVCurveInput>(xCurves);
            // An empty or unconvertible curve argument, or a current 3D model that is not a
            // StructuralPart, makes this a no-op.
            if (curves == null || curves.Count <= 0)            
                return;
            if (!(PluginWorkspace.CurrentInstance().Current3DModel is StructuralPart hull))   
                return;
            Global3DModelOuterShellInput wizard = new Global3DModelOuterShellInput();
            wizard.Curves = curves;
            hull.ReplaceOuterShellUsingWizard(wizard);
        }
    }
}
