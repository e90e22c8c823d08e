/*
 * Reads a SIN or FEM finite-element file into a FemDataSource and turns its plate elements into
 * surface concepts on a StructuralPartModel. Read picks the reader from the file ending, and
 * ReadFEAOrSinElementModel runs the cell generator and then builds, in order, the hull surface,
 * the upper deck, transverse bulkheads, flat decks, longitudinal bulkheads and finally generic
 * planes for what is left. Each step writes its new surface into element.TopFace.SurfaceConcept.
 * The deck, longitudinal and generic-plane steps only take elements that still have no surface, so
 * the order of the steps decides which concept owns an element. The hull and upper deck are
 * required: if either is not found the import stops, and concepts already created stay in the
 * part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.Commons.FEA.Model;
using OBBEBEX.Commons.FEAModels.Helpers;
using OBBEBEX.Commons.FEAModels.Model;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using SurfaceGeometryConcepts;

namespace FEAModelsImport.Model
{
	public class FEAModelsFile
	{
		/// <summary>
		/// Dispatches on the upper-cased file name ending, so "model.sin" and "MODEL.SIN" both take
		/// the SIN branch. A name with any other ending falls through both branches and nothing is
		/// read or created, without an error.
		/// </summary>
		public void Read(string fileName, StructuralPartModel part)
		{
			if (fileName.ToUpper().EndsWith("SIN"))
			{
				var dataSource = new FemDataSource(fileName);
				dataSource.ReadSIN();
				ReadFEAOrSinElementModel(part, dataSource);
			}
			else if (fileName.ToUpper().EndsWith("FEM"))
			{
				var dataSource = new FemDataSource(fileName);
				dataSource.ReadFEM();
				ReadFEAOrSinElementModel(part, dataSource);
			}
		}

		private void ReadFEAOrSinElementModel(StructuralPartModel part, FemDataSource dataSource)
		{
			// The generator runs first because the hull and upper-deck steps below ask it for its
			// biggest cell.
			var generator = new CellGeneratorFEM();
			generator.FemDataSource = dataSource;
			generator.Generate();

			var structuralObjects = part.StructuralObjects;
			// Passed to the hull search as the Z slack when comparing candidate top faces.
			double toleranceCamber = 2.0;

			var concepts = new List<ConceptEntry>();

			var outerShellEntry = CreateOuterShellSurface(part, dataSource, generator, toleranceCamber);
			if (outerShellEntry == null)
			{
				return;
			}
			concepts.Add(outerShellEntry);

			// The later bulkhead and deck steps read the hull surface's bounding box, so the
			// part's geometry is built right after the hull is created.
			part.BuildAllGeometry(GeometryAsyncService.Service);

			var upperDeckEntry = CreateUpperDeck(part, dataSource, generator);
			if (upperDeckEntry == null)
			{
				return;
			}
			concepts.Add(upperDeckEntry);

			// The bulkheads, decks and longitudinal bulkheads need both required entries to size
			// their planes and to exclude hull and deck elements.
			var transverseBulkheads = CreateTransverseBulkheads(part, dataSource, generator, outerShellEntry, upperDeckEntry);
			concepts.AddRange(transverseBulkheads);

			var decks = CreatePlaneDecks(part, dataSource, generator, outerShellEntry, upperDeckEntry);
			concepts.AddRange(decks);

			var longBulkheads = CreateLongBulkheads(part, dataSource, generator, outerShellEntry, upperDeckEntry);
			concepts.AddRange(longBulkheads);

			// Runs after every other step so that it only sees elements no earlier step linked to
			// a surface.
			var pieceWiseFlatElements = CreateOtherPlaneConcepts(part, dataSource, generator);
			concepts.AddRange(pieceWiseFlatElements);

			// The surface objects refer to both finished concepts, so they are made last and the
			// geometry is built once more to include them.
			CreateOuterShellSurfaceObject(part, outerShellEntry, upperDeckEntry);
			CreateUpperDeckSurfaceObject(part, upperDeckEntry, outerShellEntry);
			part.BuildAllGeometry(GeometryAsyncService.Service);
		}

		/// <summary>
		/// Makes a surface object owned by the hull surface and limited by the upper-deck surface
		/// through a Z intersection plane, leaving the direction unchanged (DoNothing).
		/// </summary>
		private void CreateOuterShellSurfaceObject(StructuralPartModel part, ConceptEntry outerShellEntry, ConceptEntry upperDeckEntry)
		{
			var outerShellSurfaceObject = part.CreateSurfaceObjectConcept("OutershellSurfaceObject");
			outerShellSurfaceObject.FunctionType = EnumSurfaceFunctionType.OUTERSHELL;

			var ownerLimitsSurfaceObjectDefinition = new OwnerLimitsSurfaceObjectDefinition();
			ownerLimitsSurfaceObjectDefinition.Owner = outerShellEntry.SurfaceConcept;
			outerShellSurfaceObject.Definition = ownerLimitsSurfaceObjectDefinition;
			ownerLimitsSurfaceObjectDefinition.CreateSurfaceLimit(upperDeckEntry.SurfaceConcept, GeometryRestrictions.DoNothing, EnumIntersectPlane.Z);
		}

		/// <summary>
		/// Finds the hull top face, collects its sheet of elements and traces paths over it: a port
		/// deck path, cross sections at X stations along the centre line and a starboard deck path.
		/// From these it builds a deck corner curve, a centre curve, one curve per section, a
		/// flat-bottom curve and an elevation curve, then lofts the "Hull" surface through them and
		/// links every sheet element to it. Returns null when no candidate face exists.
		/// </summary>
		private ConceptEntry CreateOuterShellSurface(StructuralPartModel part, FemDataSource dataSource, CellGeneratorFEM generator, double toleranceCamber)
		{
			var biggestCell = generator.GetBiggestCell();
			var allPlates = biggestCell?.Faces.ConvertAll(x => x.TopFace.Element) ?? dataSource.Elements;

			// Find top-face on x-z-plane with y max and a normal heading in +y-direction
			var bbOfMax = new BoundingBox();
			// Each element whose normal is mostly along Y (|Y| > 0.8) and whose max Y and max Z
			// lie no more than 0.1 and toleranceCamber below the current best replaces the best.
			// Near-ties therefore go to the later element: with a best max Y of 10.0, a candidate
			// at 9.95 still passes (9.95 >= 9.9) and takes over.
			bbOfMax.Reset();
			TopFace topFace = null;
			foreach (var element in dataSource.Elements)
			{
				var normal = element.TopFace.GetNormal();
				var bb = element.TopFace.GetBoundingBox();
				if (Math.Abs(normal.Y) > 0.8 && bb.MaxPoint.Y >= bbOfMax.MaxPoint.Y - 0.1 && bb.MaxPoint.Z >= bbOfMax.MaxPoint.Z - toleranceCamber)
				{
					bbOfMax = bb;
					topFace = element.TopFace;
				}
			}

			// No element faces Y, so there is no hull; the caller aborts the whole import on null.
			if (topFace == null)
			{
				return null;
			}

			var sheetElements = ElementsHelper.FindSheetElements(topFace.Element, 60.0);
			var box3D = ElementsHelper.GetBoundingBox(sheetElements);
			// The start node is the sheet node nearest the corner with minimum X and maximum Y and
			// Z of the sheet's bounding box.
			var startNode = ElementsHelper.FindNodeClosestTo(sheetElements, new Point3D(box3D.MinPoint.X, box3D.MaxPoint.Y, box3D.MaxPoint.Z)); // Port bow
			// One twentieth of the sheet height. For example, a sheet spanning Z 0 to 20 gives
			// 1.0, which lengthens the end of every path.
			double extendAtZ = (box3D.MaxPoint.Z - box3D.MinPoint.Z) / 20.0;

			// Extract point from x-axis all up to deck. Also extract Center curves
			var pointListOfPaths = new List<List<Point3D>>();
			var curves = new List<CurveConcept>();
			// Start with deckCorner at bow
			var pointListOfDeckPort = ElementsHelper.FindEdge(sheetElements, startNode, EnumSortCriterion.PlaneNormalZ, EnumScantlingsDirection.F, 0.4);
			// Reversed so that ExtendAtEnd and the later last-point pick for the deck corner act
			// on the end this edge started from, not on its far end.
			pointListOfDeckPort.Reverse();
			var deckPortPoints3D = ElementsHelper.ConvertToPoints3D(pointListOfDeckPort);
			ElementsHelper.ExtendAtEnd(deckPortPoints3D, extendAtZ);
			pointListOfPaths.Add(deckPortPoints3D);

			LogService.Error("Finding deckcorner curve");

			// Only the last node of this edge is used: it seeds the starboard deck path further
			// down.
			var pointListOfCenter = ElementsHelper.FindEdge(sheetElements, startNode, EnumSortCriterion.PlaneNormalY, EnumScantlingsDirection.A, 0.4);

			LogService.Error("Finding center curve");

			// Starts from the first entry of the reversed port path, and its nodes give both the
			// centre curve points and the X stations for the cross sections.
			var pointListOfCenterLine = ElementsHelper.FindEdge(sheetElements, pointListOfDeckPort[0], EnumSortCriterion.PositionY, EnumScantlingsDirection.A, 0.4);
			var centerPoints3D = ElementsHelper.ConvertToPoints3D(pointListOfCenterLine);

			// The loop skips xStep nodes at each end. For example, with 50 nodes and a step of 6
			// it visits i = 6, 12, ..., 42 (48 fails i < 44), giving 7 sections.
			int xStep = FindXStep(pointListOfCenterLine);
			for (int i = xStep; i < pointListOfCenterLine.Count - xStep; i += xStep)
			{
				var node = pointListOfCenterLine[i];
				// Cuts the sheet at this node's X; the three tolerances are passed through
				// unchanged.
				var pointListAtXIntersectionByElements = ElementsHelper.FindElementsIntersectionAtX(sheetElements, node.TopNode.Point3D.X, 0.3, 0.3, 0.5);
				ElementsHelper.ExtendAtEnd(pointListAtXIntersectionByElements, extendAtZ);
				pointListOfPaths.Add(pointListAtXIntersectionByElements);
			}

			// Starts at the aft end of the centre edge and is reversed for the same reason as the
			// port path, so its extended end is the one picked for the deck corner.
			var pointListOfPathsDeck = ElementsHelper.FindEdge(sheetElements, pointListOfCenter[pointListOfCenter.Count - 1], EnumSortCriterion.PlaneNormalX, EnumScantlingsDirection.F, 0.4);
			pointListOfPathsDeck.Reverse();
			var deckStbdPoints3D = ElementsHelper.ConvertToPoints3D(pointListOfPathsDeck);
			ElementsHelper.ExtendAtEnd(deckStbdPoints3D, extendAtZ);
			pointListOfPaths.Add(deckStbdPoints3D);

			// Takes the extended last point of every path in path order: port deck, each section,
			// then starboard deck. These points become the deck corner curve.
			var anyPointListAtDeckCorner = new List<Point3D>();
			foreach (var pointList in pointListOfPaths)
			{
				anyPointListAtDeckCorner.Add(pointList[pointList.Count - 1]);
			}

			var deckCornerCurve = CreateCurve(part, "DeckCornerCurve", anyPointListAtDeckCorner);
			curves.Add(deckCornerCurve);

			var centerCurve = CreateCurve(part, "CenterLineCurve", centerPoints3D);
			curves.Add(centerCurve);

			var xCurves = new List<CurveConcept>();
			// Path i becomes curve "XShell" + i, running from its intersection with the centre
			// curve to its intersection with the deck corner curve. A curve that fails the end
			// check comes back null and is dropped, so the names can skip numbers and xCurves
			// holds only the kept curves.
			for (int i = 0; i < pointListOfPaths.Count; i++)
			{
				var pathList = pointListOfPaths[i];
				var curve = CreateCurveFromTo(part, "XShell" + i.ToString(), pathList, centerCurve, deckCornerCurve, EnumProjection.X, EnumProjection.X_To_Normal);
				if (curve != null)
				{
					curves.Add(curve);
					xCurves.Add(curve);
				}
			}

			// Create FlatBottom
			var flatBottom = CreateFlatBottomCurve(part, pointListOfPaths, xCurves);
			if (flatBottom != null)
			{
				curves.Add(flatBottom);
			}

			// Create elevation curves
			var elevations = CreateElevationCurves(part, pointListOfPaths, xCurves);
			foreach (var curve in elevations)
			{
				curves.Add(curve);
			}

			// The loft takes the curves in list order: deck corner, centre, the kept section
			// curves, the flat bottom if present, then the elevation curve.
			var surface = CreateSurfaceThroughCurves(part, "Hull", curves);
			surface.FunctionType = EnumSurfaceFunctionType.OUTERSHELL;

			// update FEM -> Concept-link
			foreach (var element in sheetElements)
			{
				element.TopFace.SurfaceConcept = surface;
			}

			return new ConceptEntry { SurfaceConcept = surface, Elements = sheetElements };
		}

		/// <summary>
		/// Averages the absolute X gap between consecutive centre nodes and turns it into a node
		/// step that spaces sections about 5000 / (avg * 1000) nodes apart. For example, avg 0.8
		/// gives 5000 / 800 = 6.25, rounded to 6; avg 1.25 gives 4; an average over 2.5 (e.g. 3.0,
		/// since 3000 &gt; 2500) gives 1. Fewer than two nodes returns -1.
		/// </summary>
		private int FindXStep(List<Node> nodesCenter)
		{
			if (nodesCenter.Count < 2)
			{
				return -1;
			}

			double prevX = nodesCenter[0].TopNode.Point3D.X;
			double sum = 0;
			for (int i = 1; i < nodesCenter.Count; i++)
			{
				var nextX = nodesCenter[i].TopNode.Point3D.X;
				var diffX = Math.Abs(nextX - prevX);
				sum += diffX;
				prevX = nextX;
			}

			var avg = sum / (nodesCenter.Count - 1);
			if (avg * 1000 > 2500)
			{
				return 1;
			}
			return (int)Math.Round(5000 / (avg * 1000), MidpointRounding.AwayFromZero);
		}


		/// <summary>
		/// Groups every element whose normal lies within Tolerance.Snap of the X axis by the X of
		/// its first node and makes one transverse plane per group. Unlike the deck and
		/// longitudinal steps, it does not skip elements that already have a surface, so an
		/// X-facing element in the hull sheet is relinked to its bulkhead.
		/// </summary>
		private List<ConceptEntry> CreateTransverseBulkheads(StructuralPartModel part, FemDataSource dataSource, CellGeneratorFEM generator, ConceptEntry outerShell, ConceptEntry upperDeck)
		{
			// Find all elements which are "facing" on x-axis
			Dictionary<long, List<Element>> xToElementCollection = new Dictionary<long, List<Element>>();

			foreach (var element in dataSource.Elements)
			{
				if (Math.Abs(element.TopFace.GetNormal().X) > 1.0 - Tolerance.Snap)
				{
					// The key is X times 1000, truncated toward zero. For example, 12.3456 gives
					// 12345, which maps back to x = 12.345, so elements within the same thousandth
					// share one plane.
					long x = (long)(element.Nodes[0].TopNode.Point3D.X * 1000.0);
					List<Element> elementList = null;
					if (xToElementCollection.ContainsKey(x))
					{
						elementList = xToElementCollection[x];
					}
					else
					{
						elementList = new List<Element>();
						xToElementCollection.Add(x, elementList);
					}
					elementList.Add(element);
				}
			}

			var bbOfOuterShell = outerShell.SurfaceConcept.GetBoundingBox();
			double extentY = bbOfOuterShell.MaxPoint.Y * 1.05;
			double extentZ = bbOfOuterShell.MaxPoint.Z * 1.05;	// 1.05 kicks-in when bulkhead surface is being scaled to fit --> 5% longer

			// Apply concept-links
			var bulkheadConceptEntries = new List<ConceptEntry>();
			foreach (var element in xToElementCollection)
			{
				double x = element.Key / 1000.0;
				var bulkheadSurface = CreatePlaneBulkhead(part, x, extentY, extentZ);
				var sheetElements = element.Value;
				foreach (var plate in sheetElements)
				{
					plate.TopFace.SurfaceConcept = bulkheadSurface;
				}

				bulkheadConceptEntries.Add(new ConceptEntry { Elements = sheetElements, SurfaceConcept = bulkheadSurface });
			}

			return bulkheadConceptEntries;
		}

		/// <summary>
		/// Sweeps the line from (x, 0, 0) to (x, extentY, 0) along Z from -1 to extentZ, giving a
		/// plane of constant X. The name reuses the thousandths key: x = 12.345 gives
		/// "TransverseBulkhead12345".
		/// </summary>
		private SurfaceConceptBase CreatePlaneBulkhead(StructuralPartModel part, double xPos, double extentY, double extentZ)
		{
			string surfaceName = "TransverseBulkhead" + ((long)(xPos * 1000.0)).ToString();
			var p1 = new Point3D(xPos, 0.0, 0.0);
			var p2 = new Point3D(xPos, extentY, 0.0);
			return CreateCylinderSurfaceConcept(part, surfaceName, p1, p2, EnumCoordinate.Z, -1.0, extentZ);
		}


		/// <summary>
		/// Keeps elements whose normal lies within Tolerance.Snap of the Z axis and that are not in
		/// the hull or upper-deck sheets. It groups them by Z and makes one horizontal plane per
		/// height, linking each group to its plane.
		/// </summary>
		private List<ConceptEntry> CreatePlaneDecks(StructuralPartModel part, FemDataSource dataSource, CellGeneratorFEM generator, ConceptEntry outerShell, ConceptEntry upperDeckEntry)
		{
			// Find all elements which are "facing" on z-axis
			Dictionary<long, List<Element>> zToElementCollection = new Dictionary<long, List<Element>>();

			foreach (var element in dataSource.Elements)
			{
				if (Math.Abs(element.TopFace.GetNormal().Z) <= 1.0 - Tolerance.Snap)
				{
					continue;
				}

				// Same as outerShell?
				if (outerShell.Elements.Contains(element) || outerShell.Elements.Any(x =>
					{
						double diffX = x.Centre.x - element.Centre.x;
						double diffY = x.Centre.y - element.Centre.y;
						double diffZ = x.Centre.z - element.Centre.z;
						if (diffX * diffX + diffY * diffY + diffZ * diffZ < Tolerance.SnapSquared)
						{
							return true;
						}
						return false;
					}))
				{
					continue;
				}

				// Same as upperDeck?
				if (upperDeckEntry.Elements.Contains(element) || upperDeckEntry.Elements.Any(x =>
					{
						double diffX = x.Centre.x - element.Centre.x;
						double diffY = x.Centre.y - element.Centre.y;
						double diffZ = x.Centre.z - element.Centre.z;
						if (diffX * diffX + diffY * diffY + diffZ * diffZ < Tolerance.SnapSquared)
						{
							return true;
						}
						return false;
					}))
				{
					continue;
				}

				// Only elements still without a surface are grouped; the key is Z times 1000,
				// truncated as for the bulkheads.
				if (Math.Abs(element.TopFace.GetNormal().Z) > 1.0 - Tolerance.Snap && element.TopFace.SurfaceConcept == null)
				{
					long z = (long)(element.Nodes[0].TopNode.Point3D.Z * 1000.0);
					List<Element> elementList = null;
					if (zToElementCollection.ContainsKey(z))
					{
						elementList = zToElementCollection[z];
					}
					else
					{
						elementList = new List<Element>();
						zToElementCollection.Add(z, elementList);
					}
					elementList.Add(element);
				}
			}

			var bbOfOuterShell = outerShell.SurfaceConcept.GetBoundingBox();
			double xMax = bbOfOuterShell.MaxPoint.X * 1.05;  // 1.05 kicks-in when bulkhead surface is being scaled to fit --> 5% longer
			// The X range runs 5% of the hull's max X beyond each end. For example, a hull from X
			// 0 to 100 gives xMin -5 and xMax 105.
			double xMin = bbOfOuterShell.MinPoint.X - bbOfOuterShell.MaxPoint.X * 0.05;
			double extentY = bbOfOuterShell.MaxPoint.Y * 1.05;  // 1.05 kicks-in when bulkhead surface is being scaled to fit --> 5% longer

			// Create for each height a plane and extrude it in the symmetry-plane to form a cylinder
			var deckConceptEntries = new List<ConceptEntry>();
			foreach (var element in zToElementCollection)
			{
				double z = element.Key / 1000.0;
				var deckSurface = CreateDeck(part, z, xMin, xMax, extentY);
				var sheetElements = element.Value;
				foreach (var plate in sheetElements)
				{
					plate.TopFace.SurfaceConcept = deckSurface;
				}
				deckConceptEntries.Add(new ConceptEntry { Elements = sheetElements, SurfaceConcept = deckSurface });
			}

			return deckConceptEntries;
		}

		/// <summary>
		/// Sweeps the line from (0, 0, z) to (0, extentY, z) along X from xPosMin to xPosMax,
		/// giving a horizontal plane at height z.
		/// </summary>
		private SurfaceConceptBase CreateDeck(StructuralPartModel part, double zPos, double xPosMin, double xPosMax, double extentY)
		{
			string surfaceName = "Deck" + ((long)(zPos * 1000.0)).ToString();
			var p1 = new Point3D(0.0, 0.0, zPos);
			var p2 = new Point3D(0.0, extentY, zPos);
			return CreateCylinderSurfaceConcept(part, surfaceName, p1, p2, EnumCoordinate.X, xPosMin, xPosMax);
		}

		/// <summary>
		/// Same filtering as the deck step but on the Y axis, grouping by the Y of the first node
		/// to make one plane of constant Y per group. Here an element with |Y| exactly 1 - Snap is
		/// kept, where the deck step needs a strictly greater value.
		/// </summary>
		private List<ConceptEntry> CreateLongBulkheads(StructuralPartModel part, FemDataSource dataSource, CellGeneratorFEM generator, ConceptEntry outerShell, ConceptEntry upperDeckEntry)
		{
			// Find all elements which are "facing" on y-axis
			Dictionary<long, List<Element>> yToElementCollection = new Dictionary<long, List<Element>>();

			foreach (var element in dataSource.Elements)
			{
				if (Math.Abs(element.TopFace.GetNormal().Y) < 1.0 - Tolerance.Snap)
				{
					continue;
				}

				// Same as outerShell?
				if (outerShell.Elements.Contains(element) || outerShell.Elements.Any(x =>
					{
						double diffX = x.Centre.x - element.Centre.x;
						double diffY = x.Centre.y - element.Centre.y;
						double diffZ = x.Centre.z - element.Centre.z;
						if (diffX * diffX + diffY * diffY + diffZ * diffZ < Tolerance.SnapSquared)
						{
							return true;
						}
						return false;
					}))
				{
					continue;
				}

				// Same as upperDeck?
				if (upperDeckEntry.Elements.Contains(element) || upperDeckEntry.Elements.Any(x =>
					{
						double diffX = x.Centre.x - element.Centre.x;
						double diffY = x.Centre.y - element.Centre.y;
						double diffZ = x.Centre.z - element.Centre.z;
						if (diffX * diffX + diffY * diffY + diffZ * diffZ < Tolerance.SnapSquared)
						{
							return true;
						}
						return false;
					}))
				{
					continue;
				}

				if (Math.Abs(element.TopFace.GetNormal().Y) >= 1.0 - Tolerance.Snap && element.TopFace.SurfaceConcept == null)
				{
					long y = (long)(element.Nodes[0].TopNode.Point3D.Y * 1000.0);
					List<Element> elementList = null;
					if (yToElementCollection.ContainsKey(y))
					{
						elementList = yToElementCollection[y];
					}
					else
					{
						elementList = new List<Element>();
						yToElementCollection.Add(y, elementList);
					}
					elementList.Add(element);
				}
			}

			var bbOfOuterShell = outerShell.SurfaceConcept.GetBoundingBox();
			double xMax = bbOfOuterShell.MaxPoint.X * 1.05;  // 1.05 kicks-in when bulkhead surface is being scaled to fit --> 5% longer
			double xMin = bbOfOuterShell.MinPoint.X - bbOfOuterShell.MaxPoint.X * 0.05;
			// Z range is padded like X. For example, a hull with Z 0 to 20 gives zMin -1 and zMax
			// 21.
			double zMin = bbOfOuterShell.MinPoint.Z - bbOfOuterShell.MaxPoint.Z * 0.05;
			double zMax = bbOfOuterShell.MaxPoint.Z * 1.05;  // 1.05 kicks-in when bulkhead surface is being scaled to fit --> 5% longer

			// Create for each breadth a plane and extrude it along the x-axis to form a cylinder
			var longBulkConceptEntries = new List<ConceptEntry>();
			foreach (var element in yToElementCollection)
			{
				double y = element.Key / 1000.0;
				var longBulkSurface = CreateLongBulk(part, y, xMin, xMax, zMin, zMax);
				var sheetElements = element.Value;
				foreach (var plate in sheetElements)
				{
					plate.TopFace.SurfaceConcept = longBulkSurface;
				}
				longBulkConceptEntries.Add(new ConceptEntry { Elements = sheetElements, SurfaceConcept = longBulkSurface });
			}

			return longBulkConceptEntries;
		}

		/// <summary>
		/// Sweeps the vertical line at y, from extentZMin to extentZMax, along X between xPosMin
		/// and xPosMax. The name is "Deck" followed by the thousandths key of y.
		/// </summary>
		private SurfaceConceptBase CreateLongBulk(StructuralPartModel part, double yPos, double xPosMin, double xPosMax, double extentZMin, double extentZMax)
		{
			string surfaceName = "Deck" + ((long)(yPos * 1000.0)).ToString();
			var p1 = new Point3D(0.0, yPos, extentZMin);
			var p2 = new Point3D(0.0, yPos, extentZMax);
			return CreateCylinderSurfaceConcept(part, surfaceName, p1, p2, EnumCoordinate.X, xPosMin, xPosMax);
		}

		/// <summary>
		/// Create limits for the upperDeck
		/// </summary>
		private void CreateUpperDeckSurfaceObject(StructuralPartModel part, ConceptEntry upperDeckEntry, ConceptEntry outerShellEntry)
		{
			// The X limits come from the deck's own elements, not from the extruded surface, which
			// reaches 10% past them.
			var bb = ElementsHelper.GetBoundingBox(upperDeckEntry.Elements);

			var upperDeckSurfaceObject = part.CreateSurfaceObjectConcept("UpperDeckSurfaceObject");
			upperDeckSurfaceObject.FunctionType = EnumSurfaceFunctionType.LFrame;
			var ownerLimitsSurfaceObjectDefinition = new OwnerLimitsSurfaceObjectDefinition();
			ownerLimitsSurfaceObjectDefinition.Owner = upperDeckEntry.SurfaceConcept;

			// The deck is cut at its minimum X with the surface direction reversed, at its maximum
			// X unchanged, and against the hull surface with the curve direction reversed.
			ownerLimitsSurfaceObjectDefinition.CreateSurfaceLimit(new LengthParameter(bb.MinPoint.X), GeometryRestrictions.ReverseSurfaceDirection, EnumIntersectPlane.Y);
			ownerLimitsSurfaceObjectDefinition.CreateSurfaceLimit(new LengthParameter(bb.MaxPoint.X), GeometryRestrictions.DoNothing, EnumIntersectPlane.Y);
			ownerLimitsSurfaceObjectDefinition.CreateSurfaceLimit(outerShellEntry.SurfaceConcept, GeometryRestrictions.ReverseCurveDirection, EnumIntersectPlane.X);

			upperDeckSurfaceObject.Definition = ownerLimitsSurfaceObjectDefinition;
		}

		/// <summary>
		/// Create upper deck and set reference between element-faces and created surface
		/// </summary>
		/// <param name="part">The structural part</param>
		/// <param name="dataSource">Model read from FEM or SIN-file</param>
		/// <param name="generator">Generator of sheet elements</param>
		private ConceptEntry CreateUpperDeck(StructuralPartModel part, FemDataSource dataSource, CellGeneratorFEM generator)
		{
			// Finds the deck's top face, takes its sheet and traces one edge from the corner with
			// minimum X and Y and maximum Z. It extrudes that edge along X into a piecewise-plane
			// surface and links every sheet element to it. Returns null when no candidate exists,
			// which aborts the import.
			var biggestCell = generator.GetBiggestCell();
			var allPlates = biggestCell?.Faces.ConvertAll(x => x.TopFace.Element) ?? dataSource.Elements;

			// Find top-face on x-y-plane with z max and a normal heading in +z-direction
			var bbOfMax = new BoundingBox();
			bbOfMax.Reset();
			TopFace topFace = null;
			foreach (var element in dataSource.Elements)
			{
				var normal = element.TopFace.GetNormal();
				var bb = element.TopFace.GetBoundingBox();
				// A face wins when its normal is mostly along Z (|Z| > 0.8), its min Y is at most
				// 0.1 above the current best and its max Z at most 0.1 below it. As in the hull
				// search, later elements win near-ties.
				if (Math.Abs(normal.Z) > 0.8 && bb.MinPoint.Y <= bbOfMax.MinPoint.Y + 0.1 && bb.MaxPoint.Z >= bbOfMax.MaxPoint.Z - 0.1)
				{
					bbOfMax = bb;
					topFace = element.TopFace;
				}
			}

			if (topFace == null)
			{
				return null;
			}

			// Find sheet in line of found top-plate
			var sheetElements = ElementsHelper.FindSheetElements(topFace.Element, 45.0);

			// Find for first node along x-axis top-port-np along x-axis for surface upper
			var boundingBox = ElementsHelper.GetBoundingBox(sheetElements);
			// Start node: the sheet node nearest the corner with minimum X and Y and maximum Z of
			// the sheet's bounding box.
			var startNode = ElementsHelper.FindNodeClosestTo(sheetElements, new Point3D(boundingBox.MinPoint.X, boundingBox.MinPoint.Y, boundingBox.MaxPoint.Z));
			// One twentieth of the sheet's max Y. For example, 12 gives 0.6.
			double extendAtZ = boundingBox.MaxPoint.Y / 20.0;

			// Extract point from x-axis all up to deck. Also extract Center curves
			var pointListOfPaths = new List<List<Point3D>>();
			var curves = new List<CurveConcept>();
			// Start with gunwale at starboard
			var pointsGunwaleStbd = ElementsHelper.ConvertToPoints3D(ElementsHelper.FindEdge(sheetElements, startNode, EnumSortCriterion.PlaneNormalZ, EnumScantlingsDirection.F, 0.4));
			ElementsHelper.ExtendAtEnd(pointsGunwaleStbd, extendAtZ);
			pointListOfPaths.Add(pointsGunwaleStbd);

			double lengthExtend = boundingBox.MaxPoint.X - boundingBox.MinPoint.X;
			// The extrusion reaches 10% of the sheet length past each end. For example, X 10 to 90
			// gives length 80 and a range of 2 to 98.
			var surface = ExtrudeUpperDeck(part, pointsGunwaleStbd, boundingBox.MinPoint.X - lengthExtend * 0.1, boundingBox.MaxPoint.X + lengthExtend * 0.1);
			surface.FunctionType = EnumSurfaceFunctionType.LFrame;

			var entry = new ConceptEntry { SurfaceConcept = surface, Elements = sheetElements };
			// update FEM -> Concept-link
			foreach (var element in sheetElements)
			{
				element.TopFace.SurfaceConcept = surface;
			}
			return entry;
		}

		/// <summary>
		/// Each edge point becomes a point concept named "p" plus its index, with coordinates
		/// written as strings with an "m" suffix. The points form the profile of a piecewise-plane
		/// cylinder named "UpperDeckOwner", swept along X between xMin and xMax.
		/// </summary>
		private SurfaceConceptBase ExtrudeUpperDeck(StructuralPartModel part, List<Point3D> points, double xMin, double xMax)
		{
			var ownerName = "UpperDeckOwner";
			var xMinString = xMin.ToString() + "m";
			var xMaxString = xMax.ToString() + "m";

			List<PointConcept> pointConcepts = new List<PointConcept>();
			for (int i = 0; i < points.Count; i++)
			{
				var point = points[i];
				var xString = point.X.ToString() + "m";
				var yString = point.Y.ToString() + "m";
				var zString = point.Z.ToString() + "m";
				var pointConcept = CreatePointCommand.Create(part, "p" + i.ToString(), xString, yString, zString);
				pointConcepts.Add(pointConcept);
			}
			return CreateCylinderCommand.CreatePiecewisePlaneCylinder(part, ownerName, EnumCoordinate.X, xMinString, xMaxString, pointConcepts, true);
		}


		/// <summary>
		/// Groups every element still without a surface by a text key made of its plane's negated
		/// origin distance and its normal, each with three decimals, for example "3.500: 0.000,
		/// 0.707, 0.707". Elements whose keys match exactly share one point-normal plane.
		/// </summary>
		public List<ConceptEntry> CreateOtherPlaneConcepts(StructuralPartModel part, FemDataSource dataSource, CellGeneratorFEM generator)
		{
			// Group all elements without a surface by their plane
			Dictionary<string, List<Element>> planeElements = new Dictionary<string, List<Element>>();

			foreach (var element in dataSource.Elements)
			{
				if (element.TopFace.SurfaceConcept == null)
				{
					var normal = element.TopFace.GetNormal();
					var plane = new Plane(element.Nodes[0].TopNode.Point3D, normal);
					var distanceToOrigo = plane.DistanceTo(new Point3D(0.0, 0.0, 0.0)) * -1;
					var key = Math.Round(distanceToOrigo, 3, MidpointRounding.AwayFromZero).ToString("F3") + ": " + normal.X.ToString("F3") + ", " + normal.Y.ToString("F3") + ", " + normal.Z.ToString("F3");

					List<Element> elementList = null;
					if (planeElements.ContainsKey(key))
					{
						elementList = planeElements[key];
					}
					else
					{
						elementList = new List<Element>();
						planeElements.Add(key, elementList);
					}
					elementList.Add(element);
				}
			}

			var conceptEntries = new List<ConceptEntry>();
			foreach (var planeEntries in planeElements)
			{
				var elementList = planeEntries.Value;
				// A plane with a single element is not created, and that element stays without a
				// surface.
				if (elementList.Count <= 1)
				{
					continue;
				}

				// Unique normals so use first one
				var normal = elementList[0].TopFace.GetNormal();

				// The key string becomes the plane's name, and the first element's first node is
				// its point.
				var planeConcept = CreatePlaneConcept(part, planeEntries.Key, elementList[0].Nodes[0].TopNode.Point3D, normal);
				foreach (var plate in elementList)
				{
					plate.TopFace.SurfaceConcept = planeConcept;
				}
				conceptEntries.Add(new ConceptEntry { Elements = elementList, SurfaceConcept = planeConcept });
			}

			return conceptEntries;
		}


		/// <summary>
		/// Point sorting is off so the curve keeps the list order. Geometry is built at once
		/// because later curves intersect these curves.
		/// </summary>
		private CurveConcept CreateCurve(StructuralPartModel part, string curveName, List<Point3D> nodeList)
		{
			var curve = part.CreateCurveConcept(curveName);
			curve.DoSortCurvePoints.Value = false;

			foreach (var node in nodeList)
			{
				var point = curve.CreateCurvePointConcept();
				point.X = new LengthParameter(node.X);
				point.Y = new LengthParameter(node.Y);
				point.Z = new LengthParameter(node.Z);
			}

			curve.BuildGeometry();

			return curve;
		}

		/// <summary>
		/// Builds a curve whose first point is where fromCurve meets an intersection plane at the
		/// first node's position, and whose last point is where toCurve meets the same plane. The
		/// inner nodes (indices 1 to Count - 2) are copied as they are, so the first and last nodes
		/// are replaced by the projected points. Each call creates its own plane named "iplane".
		/// </summary>
		private CurveConcept CreateCurveFromTo(StructuralPartModel part, string curveName, List<Point3D> nodeList, CurveConcept fromCurve, CurveConcept toCurve, EnumProjection projectionPlane, EnumProjection curvePlane)
		{
			var curve = part.CreateCurveConcept(curveName);
			curve.DoSortCurvePoints.Value = false;
			curve.ProjectionPlane = projectionPlane;
			curve.CurvePlane = curvePlane;

			var point1 = nodeList[0];
			var startPointProj = curve.CreateProjectionPointConcept();
			startPointProj.X = new LengthParameter(point1.X);
			startPointProj.Y = new LengthParameter(point1.Y);
			startPointProj.Z = new LengthParameter(point1.Z);
			var iPlane = GetInterSectionPlane(part, point1, projectionPlane);
			// Project on fromCurve
			var pointFrom = curve.CreateCurvePointConcept();
			var definitionFrom = new CurvePlanePointDefinition();
			definitionFrom.Curve = fromCurve;
			definitionFrom.Plane = iPlane;
			pointFrom.Definition = definitionFrom;

			// Update list
			for (int i = 1; i < nodeList.Count - 1; i++)      // Expecting min 3 points 
			{
				var point = nodeList[i];
				var point2 = curve.CreateCurvePointConcept();
				point2.X = new LengthParameter(point.X);
				point2.Y = new LengthParameter(point.Y);
				point2.Z = new LengthParameter(point.Z);
			}

			var pointTo = curve.CreateCurvePointConcept();
			var definitionTo = new CurvePlanePointDefinition();
			definitionTo.Curve = toCurve;
			definitionTo.Plane = iPlane;
			pointTo.Definition = definitionTo;

			curve.BuildGeometry();

			// Check if error
			var firstPointCurve = curve.Curve.CurvePoints[curve.Curve.CurvePoints.Count - 1].Point3D;
			var firstPointList = nodeList[nodeList.Count - 1];
			var diffDistance = firstPointCurve.DistanceTo(firstPointList);
			if (diffDistance < Tolerance.Snap)
			{
				return curve;
			}

			return null;
		}

		/// <summary>
		/// Intersects each kept section curve with a plane through three fixed points and joins the
		/// hits in section order into the "FlatBottom" curve.
		/// </summary>
		private CurveConcept CreateFlatBottomCurve(StructuralPartModel part, List<List<Point3D>> xPointLists, List<CurveConcept> xCurveList)
		{
			var flatBottom = part.CreateCurveConcept("FlatBottom");
			flatBottom.DoSortCurvePoints.Value = false;

			var activePlane = GetPlaneForFlatBottom(part, xPointLists);

			flatBottom.ProjectionPlane = EnumProjection.Plane;
			flatBottom.GeneralLocationPlane = activePlane;
			flatBottom.CurvePlane = EnumProjection.XY;

			// Update list
			foreach (var xCurve in xCurveList)
			{
				var point = flatBottom.CreateCurvePointConcept();
				var definition = new CurvePlanePointDefinition();
				definition.Curve = xCurve;
				definition.Plane = activePlane;
				point.Definition = definition;
			}

			flatBottom.BuildGeometry();
			return flatBottom;
		}

		/// <summary>
		/// Intersects each kept section curve with the Z intersection plane at 2.0 and joins the
		/// hits into one curve, returned in a list.
		/// </summary>
		private List<CurveConcept> CreateElevationCurves(StructuralPartModel part, List<List<Point3D>> xPointLists, List<CurveConcept> xCurveList)
		{
			List<CurveConcept> curves = new List<CurveConcept>();
			var elevationCurve = part.CreateCurveConcept("Elevation5000");
			elevationCurve.DoSortCurvePoints.Value = false;

			var activePlane = GetInterSectionPlane(part, new Point3D(0, 0, 2.0), EnumProjection.Z);

			elevationCurve.ProjectionPlane = EnumProjection.Plane;     // Project normal against this plane. Keep point   
			elevationCurve.GeneralLocationPlane = activePlane;			// Base for plane
			elevationCurve.CurvePlane = EnumProjection.XY;

			// Update list
			foreach (var xCurve in xCurveList)
			{
				var point = elevationCurve.CreateCurvePointConcept();
				var definition = new CurvePlanePointDefinition();
				definition.Curve = xCurve;
				definition.Plane = activePlane;
				point.Definition = definition;
			}

			elevationCurve.BuildGeometry();
			curves.Add(elevationCurve);

			return curves;
		}

		/// <summary>
		/// For X projections the plane takes the point's X with axis Y; for Y, the point's Y with
		/// axis X; for Z, the point's Z with axis Z. Any other projection value leaves the plane's
		/// value and axis unset.
		/// </summary>
		private PlaneObjectConcept GetInterSectionPlane(StructuralPartModel part, Point3D p3D, EnumProjection projectionPlane)
		{
			var intersectionPlane = part.CreatePlaneObjectConcept("iplane");
			intersectionPlane.PlaneType = EnumPlaneType.IntersectAxis;
			switch (projectionPlane)
			{
				case EnumProjection.X:
				case EnumProjection.X_To_Normal:
					intersectionPlane.PlaneValue = new LengthParameter(p3D.X);
					intersectionPlane.Axis = EnumIntersectPlane.Y;
					break;
				case EnumProjection.Y:
				case EnumProjection.Y_To_Normal:
					intersectionPlane.PlaneValue = new LengthParameter(p3D.Y);
					intersectionPlane.Axis = EnumIntersectPlane.X;
					break;
				case EnumProjection.Z:
				case EnumProjection.Z_To_Normal:
					intersectionPlane.PlaneValue = new LengthParameter(p3D.Z);
					intersectionPlane.Axis = EnumIntersectPlane.Z;
					break;
			}

			intersectionPlane.BuildGeometry();
			return intersectionPlane;
		}

		private PlaneObjectConcept GetPlaneForFlatBottom(StructuralPartModel part, List<List<Point3D>> xPointLists)
		{
			var activePlane = part.CreatePlaneObjectConcept("VerticalPlaneForCreatingFlatBottom");
			activePlane.PlaneType = EnumPlaneType.ThreePoint;

			var p1 = part.CreatePointConcept("FlatBottomP1");
			p1.Definition = new CoordinatePointDefinition();
			p1.X.ValueInMeter = 0;
			p1.Y.ValueInMeter = 8;
			p1.Z.ValueInMeter = 0;
			activePlane.Point1 = p1;
			var p2 = part.CreatePointConcept("FlatBottomP2");
			p2.Definition = new CoordinatePointDefinition();
			p2.X.ValueInMeter = 10;
			p2.Y.ValueInMeter = 8;
			p2.Z.ValueInMeter = 0;
			activePlane.Point2 = p2;
			var p3 = part.CreatePointConcept("FlatBottomP3");
			p3.Definition = new CoordinatePointDefinition();
			p3.X.ValueInMeter = 0;
			p3.Y.ValueInMeter = 5;
			p3.Z.ValueInMeter = 10.0;
			activePlane.Point3 = p3;
			activePlane.BuildGeometry();

			return activePlane;
		}

		/// <summary>
		/// Adds the curves in list order as the sections of a through-curves surface. No geometry
		/// is built here; the caller's BuildAllGeometry does that.
		/// </summary>
		public SurfaceConcept CreateSurfaceThroughCurves(GeometryPartConceptModel part, string surfaceName, List<CurveConcept> curves)
		{
			var concept = part.CreateSurfaceConcept(surfaceName);
			var definition = new ThroughCurvesSurfaceDefinition();
			concept.Definition = definition;
			foreach (var curve in curves)
			{
				definition.Curves.Add(curve);
			}
			return concept;
		}

		/// <summary>
		/// Line between p1 and p2 in coordinate-system and go from-to. e.g. p1=(0,0,0) and p2 (0,2,0) and then from -3 to 15 meters 
		/// </summary>
		public SurfaceConceptBase CreateCylinderSurfaceConcept(GeometryPartConceptModel part, string surfaceName, Point3D p1, Point3D p2, EnumCoordinate direction, double from, double to)
		{
			var fromString = from.ToString() + "m";
			var toString = to.ToString() + "m";
			var xString1 = p1.X.ToString() + "m";
			var yString1 = p1.Y.ToString() + "m";
			var zString1 = p1.Z.ToString() + "m";
			var point1 = CreatePointCommand.Create(part, "p1", xString1, yString1, zString1);
			var xString2 = p2.X.ToString() + "m";
			var yString2 = p2.Y.ToString() + "m";
			var zString2 = p2.Z.ToString() + "m";
			var point2 = CreatePointCommand.Create(part, "p2", xString2, yString2, zString2);
			return CreateCylinderCommand.CreatePiecewisePlaneCylinder(part, surfaceName, direction, fromString, toString, new List<PointConcept>() { point1, point2 }, true);
		}

		/// <summary>
		/// Builds a point-normal plane whose point concept is named after the surface plus "_P1".
		/// No geometry is built here, so it waits for the final BuildAllGeometry.
		/// </summary>
		private SurfaceConceptBase CreatePlaneConcept(StructuralPartModel part, string surfaceName, Point3D p, Vector3D n)
		{
			var surfacePlane = part.CreatePlaneObjectConcept(surfaceName);
			var point = part.CreatePointConcept(surfaceName + "_P1");
			point.X.ValueInMeter = p.X;
			point.Y.ValueInMeter = p.Y;
			point.Z.ValueInMeter = p.Z;
			surfacePlane.Point1 = point;
			surfacePlane.Normal = n;
			surfacePlane.PlaneType = EnumPlaneType.PointNormal;
			return surfacePlane;
		}
	}
}
