/*
 * Exposes geometry-building commands to the scripting layer, turning loosely typed script
 * arguments (plain values, surfaces, DynamicArray lists) into points, curves, planes, surfaces and
 * limits. Most creators come in pairs: a full overload that takes a part and a name, and a
 * script-visible overload that fills in GetGlobalGeometryPart and a default name from the static
 * counters. The wizard-style creators build a Global3DModel...WizardInput, attach limits through
 * AddSuggestedLimits, and then pass it to CreateSurfaceObjectsIn3DModelCommand.Create. Selection,
 * printing, deletion, bounding-box reduction and copy helpers work on the current workspace or the
 * global part. Global switches for watertightness and parallel loops are also set here.
 */
#region   Using Directives
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using OBBEBEX.Sigma.ApplicationCore;
using Point3D = OBBEBEX.One.Geometry.Point3D;
#endregion

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
	/// <summary>
	/// Members marked ScriptingVisible are the ones offered to scripts. The remaining public
	/// members are helpers or older overloads that forward to them.
	/// </summary>
	public class GeometryScriptCommands
		: GeometryScriptCommandsBase
	{
		/// <summary>
		/// Counters behind the default names "p1", "s1", "c1" and so on. They are static, so every
		/// instance and every script run shares one sequence, and nothing in this class resets
		/// them.
		/// </summary>
		private static int _pointNo;
		private static int _surfaceNo;
		private static int _curveNo;

		/// <summary>
		/// Creates a part with the given name. The creators below ignore it unless it is passed
		/// explicitly to an overload that takes a part, because the others use
		/// GetGlobalGeometryPart.
		/// </summary>
		[ScriptingVisible]
		public GeometryPartConcept CreateGeometryPart(string name)
		{
			return CreateGeometryPartCommand.Create(name);
		}
		/// <summary>
		/// The counter is incremented before the name is built, so the first call returns "p1" and
		/// the third returns "p3". A number is used up even when the creation that asked for it
		/// later throws.
		/// </summary>
		public static string GetDefaultPointName()
		{
			_pointNo++;
			return "p" + _pointNo;
		}
		/// <summary>
		/// Surface names share one counter across planes, cylinders, faceted, combined and
		/// surface-object creators, so their numbers interleave in call order.
		/// </summary>
		public static string GetDefaultSurfaceName()
		{
			_surfaceNo++;
			return "s" + _surfaceNo;
		}
		public static string GetDefaultCurveName()
		{
			_curveNo++;
			return "c" + _curveNo;
		}

		/// <summary>
		/// Each coordinate may be a surface, which constrains the point to it, or a value that
		/// CoordinateConverter turns into an expression string. The branches cover each mix of the
		/// two. For example, (surfA, 2.0, 3.0) takes the first branch and passes surfA with the
		/// converted strings for Y and Z.
		/// </summary>
		public PointConcept Point(GeometryPartConceptModel part, object coordX, object coordY, object coordZ, string name)
		{
			var cX = coordX as SurfaceConceptBase;
			var cY = coordY as SurfaceConceptBase;
			var cZ = coordZ as SurfaceConceptBase;
			if (cX != null && cY == null && cZ == null)
			{
				return CreatePointCommand.Create(part, name, cX, CoordinateConverter(coordY), CoordinateConverter(coordZ));
			}
			if (cX == null && cY != null && cZ == null)
			{
				return CreatePointCommand.Create(part, name, CoordinateConverter(coordX), cY, CoordinateConverter(coordZ));
			}
			if (cX == null && cY == null && cZ != null)
			{
				return CreatePointCommand.Create(part, name, CoordinateConverter(coordX), CoordinateConverter(coordY), cZ);
			}
			if (cX != null && cY != null && cZ == null)
			{
				return CreatePointCommand.Create(part, name, cX, cY, CoordinateConverter(coordZ));
			}
			if (cX != null && cY == null && cZ != null)
			{
				return CreatePointCommand.Create(part, name, cX, CoordinateConverter(coordY), cZ);
			}
			if (cX == null && cY != null && cZ != null)
			{
				return CreatePointCommand.Create(part, name, CoordinateConverter(coordX), cY, cZ);
			}
			// Every mixed case has returned by here, so cX being null means all three are plain
			// values. Otherwise all three are surfaces and the final call passes them directly.
			if (cX == null)
			{
				return CreatePointCommand.Create(part, name, CoordinateConverter(coordX), CoordinateConverter(coordY), CoordinateConverter(coordZ));
			}
			return CreatePointCommand.Create(part, name, cX, cY, cZ);
		}

		/// <summary>
		/// A default point name is drawn even when the coordinates turn out to be invalid.
		/// </summary>
		[ScriptingVisible]
		public PointConcept Point(object coordX, object coordY, object coordZ)
		{
			return Point(GetGlobalGeometryPart(), coordX, coordY, coordZ, GetDefaultPointName());
		}

		public PointConcept Point(object coordX, object coordY, object coordZ, string name)
		{
			return Point(GetGlobalGeometryPart(), coordX, coordY, coordZ, name);
		}

		/// <summary>
		/// Each coordinate goes through a LengthParameter expression, and its ValueInMeter becomes
		/// the vector component. The vector therefore holds the evaluated meter values, not the
		/// expressions.
		/// </summary>
		[ScriptingVisible]
		public Vector3D Vector3d(object coordX, object coordY, object coordZ)
		{
			var x = new LengthParameter { Expression = CoordinateConverter(coordX) };
			var y = new LengthParameter { Expression = CoordinateConverter(coordY) };
			var z = new LengthParameter { Expression = CoordinateConverter(coordZ) };
			return new Vector3D(x.ValueInMeter, y.ValueInMeter, z.ValueInMeter);
		}

		/// <summary>
		/// Lets scripts build DynamicArray lists, which the other commands accept for points,
		/// limits, curves and surfaces.
		/// </summary>
		[ScriptingVisible]
		public DynamicArray Array()
		{
			return new DynamicArray();
		}
		[ScriptingVisible]
		public DynamicArray Array(int capacity)
		{
			return new DynamicArray(capacity);
		}

		[ScriptingVisible]
		public DynamicArray Array(params object[] objects)
		{
			return new DynamicArray(objects);
		}

		/// <summary>
		/// Any item in points that is not a PointConcept is silently dropped before the cylinder is
		/// built. The plane string is mapped to an axis by StringToEnumCoordinate.
		/// </summary>
		public SurfaceGeometryConcepts.CylinderSurfaceConcept CreatePiecewisePlaneCylinder(GeometryPartConceptModel part, string name, string plane, object coordStart, object coordEnd, object points)
		{
			var pts = DynamicArray.ToObjectArray(points).Where((a) => a is PointConcept).Cast<PointConcept>().ToList();
			return CreateCylinderCommand.CreatePiecewisePlaneCylinder(part, name, 
				StringToEnumCoordinate(plane),
				CoordinateConverter(coordStart), 
				CoordinateConverter(coordEnd),
				pts,
				true);
		}

		[ScriptingVisible]
		public SurfaceGeometryConcepts.CylinderSurfaceConcept CreatePiecewisePlaneCylinder(string axis, object coordStart, object coordEnd, object points)
		{
			return CreatePiecewisePlaneCylinder(GetGlobalGeometryPart(), GetDefaultSurfaceName(), axis, coordStart, coordEnd, points);
		}

		/// <summary>
		/// PointTable returns null for empty, rowless or ragged input, and that null is passed on
		/// to CreateFacetSurfaceCommand. Failures are logged with the surface name and then
		/// rethrown, so the script still sees the exception.
		/// </summary>
		public SurfaceGeometryConcepts.FacetSurfaceConcept CreateFacetedSurface(GeometryPartConceptModel part, string name, object points)
		{
			try
			{
				var pTable = PointTable(DynamicArray.ToObjectArray(points));

				return CreateFacetSurfaceCommand.Create(part, name, pTable, true);
			}
			catch (Exception ex)
			{
				LogService.Error("Unable to create faceted surface " + name, ex, true, false);
				throw;
			}
		}
		[ScriptingVisible]
		public SurfaceGeometryConcepts.FacetSurfaceConcept CreateFacetedSurface(object pointArrays)
		{
			return CreateFacetedSurface(GetGlobalGeometryPart(), GetDefaultSurfaceName(), pointArrays);
		}

		/// <summary>
		/// Only SurfaceObjectLimitData items from limits are kept. Anything else in the list is
		/// ignored without an error.
		/// </summary>
		public SurfaceObjectConcept CreateSurfaceObject(GeometryPartConceptModel part, string name, 
			SurfaceConceptBase owner, object limits)
		{
			var limitList = DynamicArray.ToObjectArray(limits).Where((l) => l is SurfaceObjectLimitData).Cast<SurfaceObjectLimitData>().ToList();
			return CreateSurfaceObjectCommand.Create(part, name, owner, limitList, false);
		}

		[ScriptingVisible]
		public SurfaceObjectConcept CreateSurfaceObject(SurfaceConceptBase owner, object limits)
		{
			return CreateSurfaceObject(GetGlobalGeometryPart(), GetDefaultSurfaceName(), owner, limits);
		}

		/// <summary>
		/// The plane is perpendicular to the X axis at the converted position. YPlane3d and
		/// ZPlane3d differ only in the axis they pass.
		/// </summary>
		public SurfaceGeometryConcepts.PlaneObjectConcept XPlane3d(GeometryPartConceptModel part, string name, object value)
		{
			return CreatePlaneCommand.CreatePlane(part, name, EnumCoordinate.X, CoordinateConverter(value), true);
		}

		[ScriptingVisible]
		public SurfaceGeometryConcepts.PlaneObjectConcept XPlane3d(object value)
		{
			return XPlane3d(GetGlobalGeometryPart(), GetDefaultSurfaceName(), CoordinateConverter(value));
		}

		public SurfaceGeometryConcepts.PlaneObjectConcept YPlane3d(GeometryPartConceptModel part, string name, object value)
		{
			return CreatePlaneCommand.CreatePlane(part, name, EnumCoordinate.Y, CoordinateConverter(value), true);
		}

		[ScriptingVisible]
		public SurfaceGeometryConcepts.PlaneObjectConcept YPlane3d(object value)
		{
			return YPlane3d(GetGlobalGeometryPart(), GetDefaultSurfaceName(), CoordinateConverter(value));
		}

		public SurfaceGeometryConcepts.PlaneObjectConcept ZPlane3d(GeometryPartConceptModel part, string name, object value)
		{
			return CreatePlaneCommand.CreatePlane(part, name, EnumCoordinate.Z, CoordinateConverter(value), true);
		}

		[ScriptingVisible]
		public SurfaceGeometryConcepts.PlaneObjectConcept ZPlane3d(object value)
		{
			return ZPlane3d(GetGlobalGeometryPart(), GetDefaultSurfaceName(), CoordinateConverter(value));
		}

		/// <summary>
		/// All three arguments must be PointConcept instances. If any one is not, an exception
		/// naming the plane is thrown and nothing is created.
		/// </summary>
		public SurfaceGeometryConcepts.PlaneObjectConcept Plane(GeometryPartConceptModel part, string name, object point1, object point2, object point3)
		{
			PointConcept p1 = null;
			PointConcept p2 = null;
			PointConcept p3 = null;

			var pc1 = point1 as PointConcept;
			if (pc1 != null) p1 = pc1;
			var pc2 = point2 as PointConcept;
			if (pc2 != null) p2 = pc2;
			var pc3 = point3 as PointConcept;
			if (pc3 != null) p3 = pc3;
			if (p1 == null || p2 == null || p3 == null)
				throw (new Exception("Unable to create plane " + name));

			return CreatePlaneCommand.CreatePlane(part, name, p1, p2, p3, true);
		}

		[ScriptingVisible]
		public SurfaceGeometryConcepts.PlaneObjectConcept Plane(object point1, object point2, object point3)
		{
			return Plane(GetGlobalGeometryPart(), GetDefaultSurfaceName(), point1, point2, point3);
		}

		/// <summary>
		/// Converts a list of rows, each a DynamicArray or an object[], into a rectangular table
		/// indexed [row, column]. For [[a,b],[c,d],[e,f]] the result is 3x2 and pTable[1,0] is c.
		/// Items that are not rows are skipped.
		/// </summary>
		[ScriptingVisible]
		public PointInput[,] PointTable(object[] points)
		{
			if (points.Length == 0)
				return null;

			var pListList = new List<List<PointInput>>();
			foreach (var o in points)
			{
				var inputRow = o as DynamicArray;
				var row = inputRow != null ? inputRow.ToArray() : o as object[];
				if (row != null)
				{
					var pList = new List<PointInput>();
					foreach (var o1 in row)
					{
						// A non-null element that is not a PointConcept makes this cast throw
						// InvalidCastException.
						pList.Add((PointConcept)o1);
					}
					pListList.Add(pList);
				}
			}

			// Returns null when no usable row was found, or when the rows differ in length, for
			// example [[a,b],[c]]. Callers receive null rather than an exception.
			if (pListList.Count == 0)
				return null;
			if (pListList.Any(pList => pList.Count != pListList[0].Count)) // test all sublists are the same length
				return null;
			var pTable = new PointInput[pListList.Count, pListList[0].Count];
			for (var i = 0; i < pListList.Count; i++)
			{
				for (var j = 0; j < pListList[0].Count; j++)
				{
					pTable[i, j] = pListList[i][j];
				}
			}
			return pTable;
		}

		[ScriptingVisible]
		public SurfaceObjectLimitData CreateSurfaceLimit(CurveConcept curve)
		{
			return new SurfaceObjectLimitData(curve);
		}

		/// <summary>
		/// The coordinate is fixed to Y. inside=true gives a GreaterThan restriction and false
		/// gives LessThan.
		/// </summary>
		[ScriptingVisible]
		public SurfaceObjectLimitData CreateSurfaceLimit(SurfaceConceptBase surf, bool inside)
		{
			return new SurfaceObjectLimitData(surf, inside ? GeometryRestrictions.GreaterThan : GeometryRestrictions.LessThan, EnumCoordinate.Y);
		}

		/// <summary>
		/// A limit from a surface alone, with an Undefined restriction and the enum's default
		/// coordinate.
		/// </summary>
		[ScriptingVisible]
		public SurfaceObjectLimitData CreateSurfaceLimit(SurfaceConceptBase surf)
		{
			return new SurfaceObjectLimitData(surf, GeometryRestrictions.Undefined, default(EnumCoordinate));
		}

		/// <summary>
		/// When value is a surface, the limit is taken from that surface. Otherwise value is
		/// converted into a coordinate expression. Both paths parse the restriction and coordinate
		/// strings in the same way.
		/// </summary>
		[ScriptingVisible]
		public SurfaceObjectLimitData CreateSurfaceLimit(string coordinate, string restriction, object value)
		{
			var surf = value as SurfaceConceptBase;
			if (surf != null)
				return new SurfaceObjectLimitData(surf, StringToEnumRestriction(restriction), StringToEnumCoordinate(coordinate));
			return new SurfaceObjectLimitData(CoordinateConverter(value), StringToEnumRestriction(restriction), StringToEnumCoordinate(coordinate));
		}

		/// <summary>
		/// Non-surface items are dropped. The combined surface always goes into the global part
		/// under a new default surface name.
		/// </summary>
		public SurfaceConcept CreateCombinedSurface(object surfaces)
		{
			var surfsList = DynamicArray.ToObjectArray(surfaces).Where((a) => a is SurfaceConceptBase).Cast<SurfaceConceptBase>().ToList();
			return CreateCombinedSurfaceCommand.Create(GetGlobalGeometryPart(), GetDefaultSurfaceName(), surfsList, true, true);
		}

		/// <summary>
		/// With no points, the curve is created with a null point list and the "ggStraight" type
		/// string. The overload below passes only the PointConcept items.
		/// </summary>
		[ScriptingVisible]
		public CurveConcept PolyCurve()
		{
			return CurveConcept.Create(GetGlobalGeometryPart(), GetDefaultCurveName(), null, "ggStraight");
		}
		[ScriptingVisible]
		public CurveConcept PolyCurve(object points)
		{
			var pts = DynamicArray.ToObjectArray(points).Where((a) => a is PointConcept).Cast<PointConcept>().ToList();
			return CurveConcept.Create(GetGlobalGeometryPart(), GetDefaultCurveName(), pts, "ggStraight");
		}

		/// <summary>
		/// Arguments that are not PointConcept reach CurveConcept.GuideArcElliptic as null, because
		/// they are cast with "as".
		/// </summary>
		[ScriptingVisible]
		public CurveConcept GuideArcElliptic(object center, object start, object end, bool selectShortest)
		{
			return CurveConcept.GuideArcElliptic(GetGlobalGeometryPart(), GetDefaultCurveName(), center as PointConcept, start as PointConcept, end as PointConcept, selectShortest);
		}

		[ScriptingVisible]
		public CurveConcept GuideSpline(object points, int nSpacings)
		{
			var pts = DynamicArray.ToObjectArray(points).Where((a) => a is PointConcept).Cast<PointConcept>().ToList();
			return CurveConcept.GuideSpline(GetGlobalGeometryPart(), GetDefaultCurveName(), pts, nSpacings);
		}

		/// <summary>
		/// The two-list overload keeps u and v curves apart. The single-list overload passes one
		/// list with two true flags to a different CreateSurfaceConcept overload.
		/// </summary>
		[ScriptingVisible]
		public SurfaceConcept InterpolateCurveNet(object uCurves, object vCurves)
		{
			return CreateCurveNetCommand.CreateSurfaceConcept(GetGlobalGeometryPart(), GetDefaultSurfaceName(), DynamicArray.ToObjectArray(uCurves), DynamicArray.ToObjectArray(vCurves));
		}
		[ScriptingVisible]
		public SurfaceConcept InterpolateCurveNet(object curves)
		{
			return CreateCurveNetCommand.CreateSurfaceConcept(GetGlobalGeometryPart(), GetDefaultSurfaceName(), DynamicArray.ToObjectArray(curves), true, true);
		}

		[ScriptingVisible]
		public void print(object obj)
		{
			print(obj, false);
		}

		/// <summary>
		/// When ToObjectArray yields an array, each element is logged on its own line. When it
		/// yields null, obj is printed whole. The scripting service is cast with "as", so a
		/// different implementation makes it null, and printInner then skips the message log.
		/// </summary>
		[ScriptingVisible]
		public void print(object obj, bool writeToOutputWindow)
		{
			var scriptingService = ServiceContainer.Current.Resolve<IScriptingService>() as ScriptingService;
			var objs = DynamicArray.ToObjectArray(obj);
			if (objs != null)
			{
				foreach (var o in objs)
				{
					printInner(scriptingService, o, writeToOutputWindow);
				}
				return;
			}
			printInner(scriptingService, obj, writeToOutputWindow);
		}

		/// <summary>
		/// Returns silently when there is no service container or no journal service. Messages go
		/// to both the message log and the console.
		/// </summary>
		public void printSurfaces()
		{
			if (ServiceContainer.Current?.Resolve<IJournalService>() == null)
				return;

			var model3D = GetGlobalGeometryPart();
			if (model3D == null)
			{
				print("No 3D model defined", true);
				return;
			}
			if (model3D.Surfaces.Count <= 0)
			{
				print("No surfaces in 3D model.", true);
				return;
			}

			var sb = new System.Text.StringBuilder();
			sb.Append("Surfaces in 3D model:");
			// Each surface goes on its own line with a "//" prefix. The combined check runs first,
			// so a combined surface that is also a SurfaceObjectConcept is labelled "(Combined)",
			// not "(SO)".
			foreach (var surf in model3D.Surfaces)
			{
				sb.AppendLine();
				sb.Append("//");
				if (surf.IsCombined())
				{
					sb.Append(surf.ScriptableName + " (Combined)");
				}
				else
				{
					var so = surf as SurfaceObjectConcept;
					if (so != null)
					{
						sb.Append(so.ScriptableName + " (SO)");
					}
					else
					{
						sb.Append(surf.ScriptableName);
					}
				}
			}
			print(sb.ToString(), true);
		}

		/// <summary>
		/// Any exception, including the one ToString throws for a null obj, is written to the
		/// console instead of propagating to the script.
		/// </summary>
		private static void printInner(ScriptingService scriptingService, object obj, bool writeToOutputWindow)
		{
			try
			{
				var strVal = obj.ToString();
				scriptingService?.MessageLog.AddInformation(strVal, "", null);
				if (writeToOutputWindow)
				{
					Console.WriteLine(strVal);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		/// <summary>
		/// Sets a static flag on GeometryPartConceptModel, so it affects every part, not just the
		/// global one.
		/// </summary>
		public void SetIgnoreNonWT(bool val)
		{
			GeometryPartConceptModel.IgnoreNonWatertightPanelsInCompartments = val;
		}
		/// <summary>
		/// Flips the process-wide SurfaceGeometryParallelOptions switch. It stays in effect until
		/// DisableParallel or other code changes it.
		/// </summary>
		public void EnableParallel()
		{
			SurfaceGeometryParallelOptions.EnableParallelLoops = true;
		}

		public void DisableParallel()
		{
			SurfaceGeometryParallelOptions.EnableParallelLoops = false;
		}

		/// <summary>
		/// Selects the first surface with a matching Name and then the first scantlings panel with
		/// that name. The panel selection runs last and replaces any surface selection when a panel
		/// matched.
		/// </summary>
		public void SelectByName(string name)
		{
			var workspace = PluginWorkspace.CurrentInstance();
			// Does nothing when there is no workspace or when its current 3D model is not a
			// geometry part.
			if (!(workspace?.Current3DModel is GeometryPartConceptModel part))
				return;

			//Search in surfaces
			var surf = part.Surfaces.FirstOrDefault(s => s.Name == name);
			// Matching is on Name with exact string equality. Surfaces that have no
			// ScantlingsPanel are filtered out before panel names are compared.
			if (surf != null)
				Select(surf);

			//Search in scantlings panels
			var panel = part.Surfaces.Select(s => s.ScantlingsPanel).Where(p => p != null).FirstOrDefault(p => p.Name == name);
			if (panel != null)
				Select(panel);
		}

		/// <summary>
		/// When no service container or scripting service is available, obj is null and Select only
		/// clears the selection.
		/// </summary>
		public void SelectByScriptableName(string scriptableName)
		{
			var obj = ServiceContainer.Current?.Resolve<IScriptingService>()?.GetValue(scriptableName);
			Select(obj);
		}

		/// <summary>
		/// Publishing null first clears the previous selection, so the new object replaces it
		/// instead of being added. A null obj leaves the selection empty.
		/// </summary>
		public void Select(object obj)
		{
			PluginWorkspace.CurrentInstance()?.PublishSelectionChanged(null, this);
			if (obj != null)
				PluginWorkspace.CurrentInstance()?.PublishSelectionChanged(obj, this);
		}

		/// <param name="touchingBoundingBox">TRUE: Select surfaces overlapping or touching the bounding box. FALSE: Select only surfaces included in the bounding box</param>
		/// <param name="keepSelectedSurfaces">TRUE: Keep surfaces inside/touching box, FALSE: Keep surfaces outside/not touching box</param>
		public bool ReduceSurfacesFromModelByBoundingBox(double xMin, double yMin, double zMin, double xMax, double yMax, double zMax,
			bool touchingBoundingBox, bool keepSelectedSurfaces)
		{
			//Create bounding box
			var p1 = new Point3D(xMin, yMin, zMin);
			// The two corners define the box. BoundingBox is built from both points, so the caller
			// should pass the min values first and the max values second.
			var p2 = new Point3D(xMax, yMax, zMax);
			var boundingBox = new BoundingBox(new List<Point3D> { p1, p2 });

			var pluginWorkspace = PluginWorkspace.CurrentInstance();
			// The current 3D model is used only if it is among the workspace's direct children of
			// type GeometryPartConceptModel. Otherwise the method returns false without changes.
			var part = pluginWorkspace.Children.OfType<GeometryPartConceptModel>().FirstOrDefault(p => p == pluginWorkspace.Current3DModel);
			if (part == null)
				return false;

			//Mark surfaces for removal
			var surfacesToRemove = new List<SurfaceConceptBase>();
			foreach (var surface in part.Surfaces)
			{
				// A surface is "selected" when it overlaps or touches the box
				// (touchingBoundingBox=true) or lies fully inside it (false). With touching=true
				// and keep=true, a surface that crosses the box stays and one far away is removed.
				// With touching=false and keep=false, only surfaces entirely inside are removed.
				if (touchingBoundingBox && boundingBox.IsOverlappingOrTouching(surface.BoundingBox) ||
					!touchingBoundingBox && boundingBox.IncludesGentle(surface.BoundingBox))
				{
					if (!keepSelectedSurfaces) 
						surfacesToRemove.Add(surface); //Keep surfaces outside bounding box
				}
				else
				{
					if (keepSelectedSurfaces)
						surfacesToRemove.Add(surface); //Reduce surfaces outside bounding box
				}
			}

			//Remove marked surfaces
			part.Delete(surfacesToRemove, true, true);

			// Reports whether any surface was marked. It does not report what part.Delete actually
			// removed.
			return surfacesToRemove.Count > 0;
		}
		/// <summary>
		/// Creates a plane perpendicular to X at xValue. Position and girder codes are mapped to
		/// the two function-type levels, and the limits list is unpacked before it is passed on.
		/// </summary>
		[ScriptingVisible]
		public void CreateYZPlane(string name, object xValue, SplitOptions splitOption, bool allowFreeEdges, bool symmetric, object initialLimits, bool isWatertight,
			PositionCodes positionCode, GirderCodes girderCode)
		{
			CreateGlobalModelPlane(name, EnumCoordinate.X, xValue, splitOption, allowFreeEdges, symmetric, DynamicArray.ToObjectArray(initialLimits),
				isWatertight, FunctionTypeConverters.ToEnumSurfaceFunctionType(positionCode), FunctionTypeConverters.ToEnumSurfaceFunctionTypeLevel2(girderCode));
		}

		/// <summary>
		/// This older overload maps the boolean to SplitOptions and relies on
		/// CreateGlobalModelPlane's defaults: watertight true and both function types UNDEFINED.
		/// </summary>
		public void CreateYZPlane(object xValue, string name, bool combineSplitSurfaces, bool allowFreeEdges, bool symmetric, object initialLimits)
		{
			CreateGlobalModelPlane(name, EnumCoordinate.X, xValue, ConvertBooleanToSplitOptions(combineSplitSurfaces), allowFreeEdges, symmetric, initialLimits);
		}

		[ScriptingVisible]
		public void CreateXZPlane(string name, object yValue, SplitOptions splitOption, bool allowFreeEdges, bool symmetric, object initialLimits, bool isWatertight,
			PositionCodes positionCode, GirderCodes girderCode)
		{
			CreateGlobalModelPlane(name, EnumCoordinate.Y, yValue, splitOption, allowFreeEdges, symmetric, DynamicArray.ToObjectArray(initialLimits),
				isWatertight, FunctionTypeConverters.ToEnumSurfaceFunctionType(positionCode), FunctionTypeConverters.ToEnumSurfaceFunctionTypeLevel2(girderCode));
		}

		public void CreateXZPlane(object yValue, string name, bool combineSplitSurfaces, bool allowFreeEdges, bool symmetric, object initialLimits)
		{
			CreateGlobalModelPlane(name, EnumCoordinate.Y, yValue, ConvertBooleanToSplitOptions(combineSplitSurfaces), allowFreeEdges, symmetric, initialLimits);
		}

		[ScriptingVisible]
		public void CreateXYPlane(string name, object zValue, SplitOptions splitOption, bool allowFreeEdges, bool symmetric, object initialLimits, bool isWatertight,
			PositionCodes positionCode, GirderCodes girderCode)
		{
			CreateGlobalModelPlane(name, EnumCoordinate.Z, zValue, splitOption, allowFreeEdges, symmetric, DynamicArray.ToObjectArray(initialLimits),
				isWatertight, FunctionTypeConverters.ToEnumSurfaceFunctionType(positionCode), FunctionTypeConverters.ToEnumSurfaceFunctionTypeLevel2(girderCode));
		}

		public void CreateXYPlane(object zValue, string name, bool combineSplitSurfaces, bool allowFreeEdges, bool symmetric, object initialLimits)
		{
			CreateGlobalModelPlane(name, EnumCoordinate.Z, zValue, ConvertBooleanToSplitOptions(combineSplitSurfaces), allowFreeEdges, symmetric, initialLimits);
		}

		/// <summary>
		/// If the position converts to an empty string, the method returns without creating
		/// anything and without an error.
		/// </summary>
		private static void CreateGlobalModelPlane(string name, EnumCoordinate axis, object value, SplitOptions splitOption, bool allowFreeEdges, bool symmetric,
			object initialLimits, bool waterTight = true, EnumSurfaceFunctionType functionType = EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2 functionType2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED)
		{
			var position = CoordinateConverter(value);
			if (position == string.Empty)
				return;

			var input = new Global3DModelPlanarSurfaceWizardInput
			{
				Position = position,
				Axis = axis,
				AllowFreeEdges = allowFreeEdges,
				Part = GetGlobalGeometryPart(),
				SplitAtIntersectingGeometry = splitOption,
				Name = name,
				Symmetric = symmetric,
				IsWaterTight = waterTight,
				FunctionType = functionType,
				FunctionType2 = functionType2
			};
			// Limits are added after the input is built, because AddSuggestedLimits appends to the
			// input's SuggestedLimits list.
			AddSuggestedLimits(input, initialLimits);

			CreateSurfaceObjectsIn3DModelCommand.Create(input);
		}

		/// <summary>
		/// The older form never extends the base curve, marks the surface watertight, and uses the
		/// default position and girder codes.
		/// </summary>
		public void CreateExtrudedSurface(string locationPlane, object startPosition, object endPosition, object inputPoints, string name, 
			bool combineSplitSurfaces, bool allowFreeEdges, bool symmetric, object initialLimits)
		{
			CreateExtrudedSurface(name, locationPlane, startPosition, endPosition, false, false, inputPoints,
				ConvertBooleanToSplitOptions(combineSplitSurfaces), allowFreeEdges, symmetric, initialLimits, true, default(PositionCodes), default(GirderCodes));
		}

		/// <summary>
		/// Non-point items in inputPoints are dropped. Points are wrapped as PointInput in their
		/// original order, and the base curve lies in the plane named by locationPlane.
		/// </summary>
		[ScriptingVisible]
		public SurfaceConceptBase[] CreateExtrudedSurface(string name, string locationPlane, object startPosition, object endPosition, bool extendAtStart, bool extendAtEnd,
			object inputPoints,
			SplitOptions splitOption, bool allowFreeEdges, bool symmetric, object initialLimits, bool isWatertight, PositionCodes positionCode, GirderCodes girderCode)
		{
			var pts = DynamicArray.ToObjectArray(inputPoints).Where((o) => o is PointConcept).Cast<PointConcept>().ToList();
			var input = new Global3DModelExtrudedSurfaceWizardInput
			{
				BaseCurveLocationPlane = StringToEnumCoordinate(locationPlane),
				StartPosition = CoordinateConverter(startPosition),
				EndPosition = CoordinateConverter(endPosition),
				ExtendBaseCurveAtStart = extendAtStart,
				ExtendBaseCurveAtEnd = extendAtEnd,
				AllowFreeEdges = allowFreeEdges,
				Part = GetGlobalGeometryPart(),
				SplitAtIntersectingGeometry = splitOption,
				Name = name,
				Symmetric = symmetric
			};
			input.InputPoints = pts.Select(p => new PointInput(p)).ToList();
			input.IsWaterTight = isWatertight;
			input.FunctionType = FunctionTypeConverters.ToEnumSurfaceFunctionType(positionCode);
			input.FunctionType2 = FunctionTypeConverters.ToEnumSurfaceFunctionTypeLevel2(girderCode);
			AddSuggestedLimits(input, initialLimits);

			// The result holds the main surface, then the mirror surface, then the individual
			// surfaces, in that order. Null entries are skipped, so the array can be empty.
			CreateSurfaceObjectsIn3DModelCommand.Create(input, out SurfaceConcept mainSurface, out SurfaceConcept mirrorSurface, out var individualSurfaces);
			//Return all surface objects that were created
			var surfaces = new List<SurfaceConceptBase>();
			if (mainSurface != null)
				surfaces.Add(mainSurface);
			if (mirrorSurface != null)
				surfaces.Add(mirrorSurface);
			if (individualSurfaces != null)
				surfaces.AddRange(individualSurfaces);

			return surfaces.ToArray();
		}

		[ScriptingVisible]
		public void CreateFacetedSurface(string name, object pointArrays, SplitOptions splitOption, bool allowFreeEdges, bool symmetric, object initialLimits,
			bool isWatertight, PositionCodes positionCode, GirderCodes girderCode)
		{
			// A ragged or empty point table becomes null here and is handed to the wizard input as
			// it is.
			var pTable = PointTable(DynamicArray.ToObjectArray(pointArrays));
			var input = new Global3DModelFacetedSurfaceWizardInput
			{
				PointTable = pTable,
				AllowFreeEdges = allowFreeEdges,
				Part = GetGlobalGeometryPart(),
				SplitAtIntersectingGeometry = splitOption,
				Name = name,
				Symmetric = symmetric,
				IsWaterTight = isWatertight,
				FunctionType = FunctionTypeConverters.ToEnumSurfaceFunctionType(positionCode),
				FunctionType2 = FunctionTypeConverters.ToEnumSurfaceFunctionTypeLevel2(girderCode)
			};
			AddSuggestedLimits(input, initialLimits);

			CreateSurfaceObjectsIn3DModelCommand.Create(input);
		}

		public void CreateFacetedSurface(object pointArrays, string name, bool combineSplitSurfaces, bool allowFreeEdges, bool symmetric, object initialLimits)
		{
			CreateFacetedSurface(name, pointArrays, ConvertBooleanToSplitOptions(combineSplitSurfaces), allowFreeEdges, symmetric, initialLimits, true, default(PositionCodes), default(GirderCodes));
		}

		/// <summary>
		/// The three arguments are checked in order. The input is created only when all three are
		/// PointConcept instances; otherwise an exception naming the plane is thrown.
		/// </summary>
		[ScriptingVisible]
		public void Create3PointPlane(string name, object point1, object point2, object point3, SplitOptions splitOption, bool allowFreeEdges, bool symmetric,
			object initialLimits, bool isWatertight, PositionCodes positionCode, GirderCodes girderCode)
		{
			var uuid1 = point1 as PointConcept;
			if (uuid1 != null)
			{
				var uuid2 = point2 as PointConcept;
				if (uuid2 != null)
				{
					var uuid3 = point3 as PointConcept;
					if (uuid3 != null)
					{
						Global3DModel3PointPlaneWizardInput input1 = new Global3DModel3PointPlaneWizardInput
						{
							Point1 = new PointInput(uuid1),
							Point2 = new PointInput(uuid2),
							Point3 = new PointInput(uuid3),
							AllowFreeEdges = allowFreeEdges,
							Part = GetGlobalGeometryPart(),
							SplitAtIntersectingGeometry = splitOption,
							Name = name,
							Symmetric = symmetric,
							IsWaterTight = isWatertight,
							FunctionType = FunctionTypeConverters.ToEnumSurfaceFunctionType(positionCode),
							FunctionType2 = FunctionTypeConverters.ToEnumSurfaceFunctionTypeLevel2(girderCode)
						};
						AddSuggestedLimits(input1, initialLimits);

						CreateSurfaceObjectsIn3DModelCommand.Create(input1);
						return;
					}
				}
			}

			throw new Exception("Unable to create 3-point plane " + name + ": 3 valid points not given.");
		}

		public void Create3PointPlane(object point1, object point2, object point3, string name, bool combineSplitSurfaces, bool allowFreeEdges, bool symmetric,
			object initialLimits)
		{
			Create3PointPlane(name, point1, point2, point3, ConvertBooleanToSplitOptions(combineSplitSurfaces), allowFreeEdges, symmetric, initialLimits, true, default(PositionCodes), default(GirderCodes));
		}

		[ScriptingVisible]
		public void CreatePolygonSurface(string name, object boundaryPoints, SplitOptions splitOption, bool allowFreeEdges, bool symmetric,
			object initialLimits, bool isWatertight, PositionCodes positionCode, GirderCodes girderCode)
		{
			// Only PointConcept items count toward the minimum of three. For [p1, 5, p2, p3],
			// three points are accepted and the 5 is ignored.
			var pList = DynamicArray.ToObjectArray(boundaryPoints).OfType<PointConcept>();
			if (pList == null || pList.Count() < 3)
				throw new Exception("Error creating polygon surface: Less than 3 points defined.");

			var inputData = new Global3DModelPolygonWizardInput
			{
				AllowFreeEdges = allowFreeEdges,
				Part = GetGlobalGeometryPart(),
				SplitAtIntersectingGeometry = splitOption,
				Name = name,
				Symmetric = symmetric,
				IsWaterTight = isWatertight,
				FunctionType = FunctionTypeConverters.ToEnumSurfaceFunctionType(positionCode),
				FunctionType2 = FunctionTypeConverters.ToEnumSurfaceFunctionTypeLevel2(girderCode)
			};
			AddSuggestedLimits(inputData, initialLimits);

			// The list is read again here, so the boundary keeps the original order of the point
			// items.
			inputData.Points = new List<PointInput>();
			foreach (var o in DynamicArray.ToObjectArray(boundaryPoints))
			{
				var point = o as PointConcept;
				if (point != null)
				{
					inputData.Points.Add(new PointInput(point));
				}
			}

			CreateSurfaceObjectsIn3DModelCommand.Create(inputData);
		}

		public void CreatePolygonSurface(object boundaryPoints, string name, bool combineSplitSurfaces, bool allowFreeEdges, bool symmetric, object initialLimits)
		{
			CreatePolygonSurface(name, boundaryPoints, ConvertBooleanToSplitOptions(combineSplitSurfaces), allowFreeEdges, symmetric, initialLimits, true, default(PositionCodes), default(GirderCodes));
		}

		/// <summary>
		/// The Try... results are discarded, so a surface that cannot be exploded, dissolved or
		/// split is left unchanged without any report to the script.
		/// </summary>
		[ScriptingVisible]
		public void Explode(SurfaceConceptBase surface)
		{
			CreateSurfaceObjectsIn3DModelCommand.TryExplodeSurface(surface, out _);
		}

		[ScriptingVisible]
		public void DissolvePanel(SurfaceConceptBase surface)
		{
			CreateSurfaceObjectsIn3DModelCommand.TryDissolveCombinedSurface(surface);
		}

		[ScriptingVisible]
		public void Split(SurfaceConceptBase surface)
		{
			CreateSurfaceObjectsIn3DModelCommand.TrySplitSurface(surface, out _, false);
		}

		/// <summary>
		/// Filters to surfaces and combines them in the global part, the same way
		/// CreateCombinedSurface does.
		/// </summary>
		public SurfaceConceptBase Join(string name, object surfaces)
		{
			var surfsList = DynamicArray.ToObjectArray(surfaces).Where((o) => o is SurfaceConceptBase).Cast<SurfaceConceptBase>().ToList();
			return CreateCombinedSurfaceCommand.Create(GetGlobalGeometryPart(), GetDefaultSurfaceName(), surfsList, true, true);
		}

		/// <summary>
		/// Non-surface items are dropped before the panel is created from the remaining surfaces.
		/// </summary>
		[ScriptingVisible]
		public void AssignToNewPanel(object surfaces)
		{
			var surfsList = DynamicArray.ToObjectArray(surfaces).Where((o) => o is SurfaceConceptBase).Cast<SurfaceConceptBase>().ToList();
			CreateScantlingsPanelCommand.CreateScantlingsPanelFromSurfaces(surfsList, true);
		}

		/// <summary>
		/// Deletes from the global part only, and passes through the two flags that control sources
		/// and target shapes. When there is no global part, nothing happens.
		/// </summary>
		public void Delete(object geometryObject, bool deleteSourcesIfPossible, bool keepShapeOnTargets)
		{
			var listOfDeleteableObjects = DynamicArray.ToObjectArray(geometryObject).Where((o) => o is IGeometryConcept).Cast<IGeometryConcept>().ToList();
			var part = GetGlobalGeometryPart();
			part?.Delete(listOfDeleteableObjects, deleteSourcesIfPossible, keepShapeOnTargets);
		}

		/// <summary>
		/// The part is taken from the first concept's GeometryPartConceptModel ancestor. All
		/// concepts are then deleted through that part. An empty list or an unowned first concept
		/// deletes nothing.
		/// </summary>
		[ScriptingVisible]
		public void Delete(object geometryObject)
		{
			var concepts = DynamicArray.ToObjectArray(geometryObject).Where((o) => o is Concept).Cast<Concept>().ToList();
			var part = GetPartFromObjects(concepts);
			part?.Delete(concepts);
		}

		private static GeometryPartConceptModel GetPartFromObjects(IEnumerable<Concept> concepts)
		{
			if (concepts == null)
				return null;
			var concept = concepts.FirstOrDefault();
			if (concept == null)
				return null;
			return concept.GetAncestor<GeometryPartConceptModel>();
		}

		/// <summary>
		/// Moves the copies so that the first surface's minimum Z lands on newZ. For example, a min
		/// Z of 2 m and newZ=5 gives a shift of 3 m, which is applied to every surface along with
		/// deltaX and deltaY.
		/// </summary>
		public void CopyGeometryToXYPlane(object objects, object newZ, object deltaX, object deltaY)
		{
			var surfs = GetListOfType<SurfaceConceptBase>(objects);
			if (surfs == null || surfs.Count <= 0)
				return;
			// Because surfs is a List, this call binds to the private static CopyGeometry
			// overload, not the public one that takes an object.
			var delta = GetDelta(EnumCoordinate.Z, surfs, newZ);
			CopyGeometry(surfs, deltaX, deltaY, delta);
		}

		public void CopyGeometryToXZPlane(object objects, object newY, object deltaX, object deltaZ)
		{
			var surfs = GetListOfType<SurfaceConceptBase>(objects);
			if (surfs == null || surfs.Count <= 0)
				return;
			var delta = GetDelta(EnumCoordinate.Y, surfs, newY);
			CopyGeometry(surfs, deltaX, delta, deltaZ);
		}

		public void CopyGeometryToYZPlane(object objects, object newX, object deltaY, object deltaZ)
		{
			var surfs = GetListOfType<SurfaceConceptBase>(objects);
			if (surfs == null || surfs.Count <= 0)
				return;
			var delta = GetDelta(EnumCoordinate.X, surfs, newX);
			CopyGeometry(surfs, delta, deltaY, deltaZ);
		}

		/// <summary>
		/// Only surfaces[0] is read, so callers must pass a non-empty list. The returned delta is
		/// the target value in meters minus that surface's current minimum coordinate.
		/// </summary>
		private static LengthParameter GetDelta(EnumCoordinate enumCoordinate, List<SurfaceConceptBase> surfaces, object newVal)
		{
			var val = surfaces[0].BoundingBox.MinPoint.GetCoordinate(enumCoordinate);
			var len = new LengthParameter(CoordinateConverter(newVal));
			return new LengthParameter(len.ValueInMeter - val);
		}

		/// <summary>
		/// Each delta becomes a LengthParameter, and its meter value forms the translation vector.
		/// Copy=true is set on the input.
		/// </summary>
		public void CopyGeometry(object surfaces, object deltaX, object deltaY, object deltaZ)
		{
			var surfs = GetListOfType<SurfaceConceptBase>(surfaces);
			if (surfs == null || surfs.Count <= 0)
				return;
			var x = new LengthParameter(CoordinateConverter(deltaX));
			var y = new LengthParameter(CoordinateConverter(deltaY));
			var z = new LengthParameter(CoordinateConverter(deltaZ));
			var input = new CopyTranslateGeometryAlongVectorInput
			{
				Copy = true,
				TranslationVector = new Vector3D(x.ValueInMeter, y.ValueInMeter, z.ValueInMeter)
			};

			CopySurfaceObjectsIn3DModelCommand.CopySurfaces(surfs, input, null, false);
		}

		private static void CopyGeometry(List<SurfaceConceptBase> surfaces, object deltaX, object deltaY, object deltaZ)
		{
			var x = new LengthParameter(CoordinateConverter(deltaX));
			var y = new LengthParameter(CoordinateConverter(deltaY));
			var z = new LengthParameter(CoordinateConverter(deltaZ));
			var input = new CopyTranslateGeometryAlongVectorInput
			{
				Copy = true,
				TranslationVector = new Vector3D(x.ValueInMeter, y.ValueInMeter, z.ValueInMeter)
			};

			CopySurfaceObjectsIn3DModelCommand.CopySurfaces(surfaces, input, null, false);
		}

		/// <summary>
		/// Only Global3DModel_UVCurveInput items are used. Returns null when none are given.
		/// Otherwise it returns the first of the individual surfaces and discards the main and
		/// mirror outputs.
		/// </summary>
		[ScriptingVisible]
		public SurfaceConceptBase CreateOuterShellFromCrossSectionCurves(object xCurves)
		{
			var curveList = GetListOfType<Global3DModel_UVCurveInput>(xCurves);
			if (curveList == null || curveList.Count <= 0)
				return null;
			var input = new Global3DModelOuterShellInput { Curves = curveList };
			CreateSurfaceObjectsIn3DModelCommand.Create(input, out SurfaceConcept _, out SurfaceConcept _, out var surfs);
			return surfs.FirstOrDefault();
		}

		/// <summary>
		/// Builds a cross-section curve that lies in the plane at the given X. The points must be
		/// PointWithSegmentInput values, such as those from CreatePointOnUVCurve. Returns null when
		/// there are none.
		/// </summary>
		[ScriptingVisible]
		public Global3DModel_UVCurveInput CreateXCurve(object xPos, object yzPoints)
		{
			var x = new LengthParameter(CoordinateConverter(xPos));
			var pts = GetListOfType<PointWithSegmentInput>(yzPoints);
			if (pts == null || pts.Count <= 0)
				return null;
			var res = new Global3DModel_UVCurveInput
			{
				Coordinate = EnumCoordinate.X,
				CoordinateValue = x
			};
			foreach (var point in pts)
			{
				res.Points.Add(point);
			}
			return res;
		}

		[ScriptingVisible]
		public Global3DModel_UVCurveInput CreateYCurve(object yPos, object xzPoints)
		{
			var y = new LengthParameter(CoordinateConverter(yPos));
			var pts = GetListOfType<PointWithSegmentInput>(xzPoints);
			if (pts == null || pts.Count <= 0)
				return null;
			var res = new Global3DModel_UVCurveInput
			{
				Coordinate = EnumCoordinate.Y,
				CoordinateValue = y
			};
			foreach (var point in pts)
			{
				res.Points.Add(point);
			}
			return res;
		}

		[ScriptingVisible]
		public Global3DModel_UVCurveInput CreateZCurve(object zPos, object xyPoints)
		{
			var z = new LengthParameter(CoordinateConverter(zPos));
			var pts = GetListOfType<PointWithSegmentInput>(xyPoints);
			if (pts == null || pts.Count <= 0)
				return null;
			var res = new Global3DModel_UVCurveInput
			{
				Coordinate = EnumCoordinate.Z,
				CoordinateValue = z
			};
			foreach (var point in pts)
			{
				res.Points.Add(point);
			}
			return res;
		}

		/// <summary>
		/// The five UV point builders differ only in the trailing arguments: (false,false) here,
		/// (true,false) for _Straight, (false,true) for Knuckle, (true,true) for Knuckle_Straight,
		/// and a radius parameter for _WithRadius.
		/// </summary>
		[ScriptingVisible]
		public PointWithSegmentInput CreatePointOnUVCurve(object u, object v)
		{
			var xU = new LengthParameter(CoordinateConverter(u));
			var xV = new LengthParameter(CoordinateConverter(v));
			// u and v pass through LengthParameter, and only their Expression strings are stored.
			return new PointWithSegmentInput(xU.Expression, xV.Expression, false, false);
		}

		[ScriptingVisible]
		public PointWithSegmentInput CreatePointOnUVCurve_Straight(object u, object v)
		{
			var xU = new LengthParameter(CoordinateConverter(u));
			var xV = new LengthParameter(CoordinateConverter(v));
			return new PointWithSegmentInput(xU.Expression, xV.Expression, true, false);
		}

		[ScriptingVisible]
		public PointWithSegmentInput CreatePointOnUVCurve_WithRadius(object u, object v, object radius)
		{
			var xU = new LengthParameter(CoordinateConverter(u));
			var xV = new LengthParameter(CoordinateConverter(v));
			var xW = new LengthParameter(CoordinateConverter(radius));
			return new PointWithSegmentInput(xU.Expression, xV.Expression, xW);
		}

		[ScriptingVisible]
		public PointWithSegmentInput CreateKnucklePointOnUVCurve(object u, object v)
		{
			var xU = new LengthParameter(CoordinateConverter(u));
			var xV = new LengthParameter(CoordinateConverter(v));
			return new PointWithSegmentInput(xU.Expression, xV.Expression, false, true);
		}

		[ScriptingVisible]
		public PointWithSegmentInput CreateKnucklePointOnUVCurve_Straight(object u, object v)
		{
			var xU = new LengthParameter(CoordinateConverter(u));
			var xV = new LengthParameter(CoordinateConverter(v));
			return new PointWithSegmentInput(xU.Expression, xV.Expression, true, true);
		}

		[ScriptingVisible]
		public bool IsCombined(SurfaceConceptBase surface)
		{
			return surface != null && surface.IsCombined();
		}

		/// <summary>
		/// Returns null, not an empty array, for a null surface or one that is not combined.
		/// </summary>
		[ScriptingVisible]
		public SurfaceConceptBase[] GetSubSurfaces(SurfaceConceptBase surface)
		{
			if (surface != null && surface.IsCombined(out List<SurfaceConceptBase> subsurfaces))
			{
				return subsurfaces.ToArray();
			}
			return null;
		}

		[ScriptingVisible]
		public bool IsPartOfCombined(SurfaceConceptBase surface)
		{
			// True when the surface appears in at least one combined surface. GetCombinedSurface
			// returns the first of those.
			return surface != null && surface.GetCombinedTargets().Any();
		}

		[ScriptingVisible]
		public SurfaceConceptBase GetCombinedSurface(SurfaceConceptBase surface)
		{
			if (surface == null)
				return null;
			var combinedTargets = surface.GetCombinedTargets();
			return combinedTargets?.FirstOrDefault();
		}

		/// <summary>
		/// Appends to any limits the input already holds. Items that are not SurfaceObjectLimitData
		/// are skipped.
		/// </summary>
		private static void AddSuggestedLimits(Global3DModelSurfaceWizardInput input, object initialLimits)
		{
			var limitList = DynamicArray.ToObjectArray(initialLimits).Where((l) => l is SurfaceObjectLimitData).Cast<SurfaceObjectLimitData>();
			input.SuggestedLimits.AddRange(limitList);
		}

		/// <summary>
		/// true maps to SplitToSubSurfaces, and false maps to SplitToIndependentSurfaces.
		/// </summary>
		private static SplitOptions ConvertBooleanToSplitOptions(bool combineSplitSurfaces)
		{
			return combineSplitSurfaces ? SplitOptions.SplitToSubSurfaces : SplitOptions.SplitToIndependentSurfaces;
		}

		/// <summary>
		/// Delegates to CurvePoint.ConsoleWrite in the surface-geometry library.
		/// </summary>
		public void ConsoleWriteMemory()
		{
			GALDALOR.Commons.SurfaceGeometry.CurvePoint.ConsoleWrite();
		}

	}
}
