/*
 * Builds idealised transverse stiffeners on a cross-section panel from the places where transverse
 * stiffeners of the 3D model cut the section plane. It also carries connection settings and web
 * orientation over from the 3D model. For each transverse intersection, the two cut points are
 * moved from the 2D projection into world coordinates at the panel's start X. Ends that fall on
 * the other side of the centreline from the panel are trimmed, and a copied input stiffener gets
 * its path, side, web orientation and distance reference. The helper then adds that stiffener, and
 * any stiffener it creates is linked back to its 3D source. The remaining helpers decide the panel
 * side, port or starboard placement, and how a 3D web orientation maps onto the section.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.One.Geometry;
using C = GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
		public static partial class CreateCrossSectionFrom3DModelCommand
	{
		
				/// <summary>
				/// Fills the 2D connection from the 3D one. Every 3D user override is appended to
				/// the 2D list, and then each user field that is still unset on the 2D side is
				/// filled. Fields the 2D connection already has are left alone, except the
				/// stiffener attachment below. A null 3D connection leaves the 2D connection
				/// unchanged.
				/// </summary>
				private static void CopyPropertiesFrom3DConnection(StiffenerConnectionConcept conn2D, StiffenerConnectionConcept conn3D)
		{
			if (conn3D == null)
			{
				return;
			}
			foreach (UserValue userValue in conn3D.UserOverrides)
			{
				conn2D.UserOverrides.Add(new UserValue(userValue.Key, userValue.Value));
			}
			// The slot type is taken only when the 3D default is something other than None.
			// Otherwise the field stays unset, so the watertight rule further down can still fill
			// it.
			if (!conn2D.User_SlotType.HasValue)
			{
				PrimarySlotTypes primarySlotTypes = conn3D.DefaultSlotType();
				if (primarySlotTypes != PrimarySlotTypes.None)
				{
					conn2D.User_SlotType = new PrimarySlotTypes?(primarySlotTypes);
				}
			}
			if (conn3D.PenetratedPlate != null)
			{
				if (!conn2D.User_PsmThickness.HasValue)
				{
					conn2D.User_PsmThickness = new double?(conn3D.PenetratedPlate.T.ValueInMillimeter);
				}
				if (!conn2D.User_PsmMaterial.HasValue)
				{
					conn2D.User_PsmMaterial = new int?(conn3D.PenetratedPlate.MaterialId);
				}
				// This is reached only if no default slot type was copied above. A 3D connection
				// whose current slot type is Automatic and whose IsWatertight is true gets WT. A
				// null IsWatertight counts as not watertight.
				if (!conn2D.User_SlotType.HasValue && conn3D.CurrentSlotType() == SlotTypes.Automatic)
				{
					bool? isWatertight = conn3D.IsWatertight;
					if (isWatertight.HasValue && isWatertight.GetValueOrDefault())
					{
						conn2D.User_SlotType = new PrimarySlotTypes?(PrimarySlotTypes.WT);
					}
				}
			}
			// Web-stiffener data is copied only when the 3D connection has a web stiffener and is
			// attached to neither the top nor the bottom part. In that case the attachment is set
			// to WebStiff even if the 2D field already had a value.
			if (conn3D.WebStiffener.HasValue && conn3D.CurrentStiffenerAttachment() != StiffenerAttachmentTypes.TopPart && conn3D.CurrentStiffenerAttachment() != StiffenerAttachmentTypes.BottomPart)
			{
				conn2D.User_StiffenerAttachment = new StiffenerAttachmentTypes?(StiffenerAttachmentTypes.WebStiff);
				if (!conn2D.User_WSTBOrientation.HasValue)
				{
					StiffenerAttachmentOrientatations stiffenerAttachmentOrientatations = conn3D.DefaultStiffenerAttachmentOrientation();
					// Orientation, construction type and brackets are written only when the 3D
					// default differs from the 2D connection's own default. When the defaults
					// match, the user field stays empty and the 2D default applies.
					if (conn2D.DefaultStiffenerAttachmentOrientation() != stiffenerAttachmentOrientatations)
					{
						conn2D.User_WSTBOrientation = new StiffenerAttachmentOrientatations?(conn3D.DefaultStiffenerAttachmentOrientation());
					}
				}
				if (string.IsNullOrEmpty(conn2D.User_WSTBProfile))
				{
					// The profile name comes from the first profile entry of the web stiffener, or
					// is null when there is none.
					ProfilePropertiesEntry profilePropertiesEntry = conn3D.WebStiffener.Value.ProfilePropertyEntries.FirstOrDefault<ProfilePropertiesEntry>();
					conn2D.User_WSTBProfile = ((profilePropertiesEntry != null) ? profilePropertiesEntry.Properties.ProfileName : null);
				}
				if (!conn2D.User_WSTBMaterial.HasValue)
				{
					conn2D.User_WSTBMaterial = new int?(conn3D.WebStiffener.Value.MaterialId);
				}
				if (string.IsNullOrEmpty(conn2D.User_ConstructionType))
				{
					StiffConConstructionTypes stiffConConstructionTypes = conn3D.DefaultConstructionType();
					if (conn2D.DefaultConstructionType() != stiffConConstructionTypes)
					{
						conn2D.User_ConstructionType = conn3D.DefaultConstructionType().ToString();
					}
				}
			}
			if (string.IsNullOrEmpty(conn2D.User_Bracket_Backing))
			{
				BracketTemplate bracketTemplate = conn3D.Default_BackingBracket();
				if (conn2D.Default_BackingBracket() != bracketTemplate)
				{
					// The bracket is stored as its string form.
					conn2D.User_Bracket_Backing = ((bracketTemplate != null) ? bracketTemplate.ToString() : null);
				}
			}
			if (string.IsNullOrEmpty(conn2D.User_Bracket_Toe))
			{
				BracketTemplate bracketTemplate2 = conn3D.Default_ToeBracket();
				if (conn2D.Default_ToeBracket() != bracketTemplate2)
				{
					conn2D.User_Bracket_Toe = ((bracketTemplate2 != null) ? bracketTemplate2.ToString() : null);
				}
			}
		}

				/// <summary>
				/// Maps the 2D intersection position to world coordinates and replaces X with the
				/// panel's start X. The point then snaps to the first or last UV node of the
				/// panel's first general panel when it lies within SnapPlateSeam of that node.
				/// Squared distances are compared, so no square root is needed. The first node is
				/// tested before the last, and snapping needs at least two nodes.
				/// </summary>
				private static Point3D GetStiffenerPointOnCrossSection(Stiffener2DIntersect stiffener2D, Panel crossSectionPanel, Projection2D proj)
		{
			Point3D point3D = proj.LocalToWorld.Transform(new Point3D(stiffener2D.Position.X, stiffener2D.Position.Y, 0.0));
			Point3D point = new Point3D(crossSectionPanel.StartXPosition.ValueInMeter, point3D.Y, point3D.Z);
			GeneralPanel3DBase generalPanel3DBase = crossSectionPanel.GetGeneralPanelConceptsOnPanel().FirstOrDefault<GeneralPanel3DBase>();
			GeneralPanel generalPanel = (generalPanel3DBase != null) ? generalPanel3DBase.GeneralPanels.FirstOrDefault<GeneralPanel>() : null;
			if (generalPanel != null && generalPanel.UVNodes.Count > 1)
			{
				if (Point3DExtensions.DistanceToSquared(point, generalPanel.UVNodes.First<UVNode>().CurvePoint.Point3D) < Tolerance.SnapPlateSeam * Tolerance.SnapPlateSeam)
				{
					point = generalPanel.UVNodes.First<UVNode>().CurvePoint.Point3D;
				}
				else if (Point3DExtensions.DistanceToSquared(point, generalPanel.UVNodes.Last<UVNode>().CurvePoint.Point3D) < Tolerance.SnapPlateSeam * Tolerance.SnapPlateSeam)
				{
					point = generalPanel.UVNodes.Last<UVNode>().CurvePoint.Point3D;
				}
			}
			return point;
		}

				private static void GetPanelSideAndDistRefForCrossSectionStiffener(Stiffener2DIntersect stiffener2D, Panel crossSectionPanel, Point3D pointOnCrossSection, out PanelSides panelSide, out EnumDistRef distRef)
		{
			// Z dominating Y in the normal means the panel is closer to horizontal, so spacing is
			// measured vertically. For example, a normal of (0, 0.2, 0.98) gives VSFromMidPlate. A
			// tie keeps HSFromMidPlate.
			Vector3D panelNormal = crossSectionPanel.GetPanelNormal(pointOnCrossSection);
			distRef = EnumDistRef.HSFromMidPlate;
			if (Math.Abs(panelNormal.Z) > Math.Abs(panelNormal.Y))
			{
				distRef = EnumDistRef.VSFromMidPlate;
			}
			// A stiffener on both sides keeps PortAndStarboard and skips the web-direction test.
			if (stiffener2D.Stiffener.PanelSideValue == PanelSides.PortAndStarboard)
			{
				panelSide = PanelSides.PortAndStarboard;
				return;
			}
			// The web lies on the front side when it makes less than 90 degrees with the normal
			// projected onto the YZ plane. An angle of exactly 90 counts as back side.
			if (Vector2D.AngleBetween(new Vector2D(panelNormal.Y, panelNormal.Z), stiffener2D.WebDirection) < 90.0)
			{
				panelSide = PanelSides.FrontSide;
				return;
			}
			panelSide = PanelSides.BackSide;
		}

				public static PanelSides GetPanelSideForCrossSectionStiffener(Stiffener2DIntersect globalModelStiffenerIntersection, Stiffener crossSectionStiffener)
		{
			// Uses the same side rule as above, taking the normal at the start of the
			// cross-section stiffener's path. This method has no PortAndStarboard case.
			Vector3D panelNormal = crossSectionStiffener.Panel.GetPanelNormal(crossSectionStiffener.Path.StartPoint);
			if (Vector2D.AngleBetween(new Vector2D(panelNormal.Y, panelNormal.Z), globalModelStiffenerIntersection.WebDirection) < 90.0)
			{
				return PanelSides.FrontSide;
			}
			return PanelSides.BackSide;
		}

				public static PanelSides GetPanelSideForCrossSectionStiffener_TrvStiff(TrvStiffener2DIntersect globalModelStiffenerIntersection, Stiffener crossSectionStiffener)
		{
			// Uses the same rule as the method above, applied to a transverse intersection's web
			// direction.
			Vector3D panelNormal = crossSectionStiffener.Panel.GetPanelNormal(crossSectionStiffener.Path.StartPoint);
			if (Vector2D.AngleBetween(new Vector2D(panelNormal.Y, panelNormal.Z), globalModelStiffenerIntersection.WebDirection) < 90.0)
			{
				return PanelSides.FrontSide;
			}
			return PanelSides.BackSide;
		}

				private static void IdealizeLongitudinalStiffenerWebOrientation(Stiffener tempStiffener)
		{
			tempStiffener.WebOrientationValue = CreateCrossSectionFrom3DModelCommand.GetWebOrientationOnCrossSection_LongStiff(tempStiffener);
		}

				/// <summary>
				/// Parallel, PerpAlways and PerpOnStarboard pass through unchanged. PerpOnPort and
				/// Normal become PerpOnStarboard. PortSide and StarboardSide become PerpAlways.
				/// Every other value falls back to Parallel.
				/// </summary>
				private static WebOrientations GetWebOrientationOnCrossSection_LongStiff(Stiffener globalModelStiffener)
		{
			if (globalModelStiffener.WebOrientationValue == WebOrientations.Parallel || globalModelStiffener.WebOrientationValue == WebOrientations.PerpAlways || globalModelStiffener.WebOrientationValue == WebOrientations.PerpOnStarboard)
			{
				return globalModelStiffener.WebOrientationValue;
			}
			if (globalModelStiffener.WebOrientationValue == WebOrientations.PerpOnPort || globalModelStiffener.WebOrientationValue == WebOrientations.Normal)
			{
				return WebOrientations.PerpOnStarboard;
			}
			if (globalModelStiffener.WebOrientationValue == WebOrientations.PortSide || globalModelStiffener.WebOrientationValue == WebOrientations.StarboardSide)
			{
				return WebOrientations.PerpAlways;
			}
			return WebOrientations.Parallel;
		}

				private static void IdealizeTransverseStiffenerWebOrientation(Stiffener tempStiffener)
		{
			tempStiffener.WebOrientationValue = CreateCrossSectionFrom3DModelCommand.GetWebOrientationOnCrossSection_TrvStiff(tempStiffener);
		}

				/// <summary>
				/// Parallel, HalfAlongNormalFullAlongTransverse, PerpOnPort and PortSide pass
				/// through unchanged, StarboardSide becomes HalfAlongNormalFullAlongTransverse, and
				/// any other value becomes Parallel.
				/// </summary>
				private static WebOrientations GetWebOrientationOnCrossSection_TrvStiff(Stiffener globalModelStiffener)
		{
			if (globalModelStiffener.WebOrientationValue == WebOrientations.Parallel || globalModelStiffener.WebOrientationValue == WebOrientations.HalfAlongNormalFullAlongTransverse || globalModelStiffener.WebOrientationValue == WebOrientations.PerpOnPort || globalModelStiffener.WebOrientationValue == WebOrientations.PortSide)
			{
				return globalModelStiffener.WebOrientationValue;
			}
			if (globalModelStiffener.WebOrientationValue == WebOrientations.MinAngleWithTransverseDirection)
			{
				// Reads the path already set on the stiffener, so the caller must set the end
				// points before calling this.
				Point3D startPoint = globalModelStiffener.Path.StartPoint;
				Point3D endPoint = globalModelStiffener.Path.EndPoint;
				double yExtent = Math.Abs(endPoint.Y - startPoint.Y);
				// A path whose Z extent exceeds its Y extent by more than Snap gets PerpOnPort,
				// and any other path gets PortSide. For example, ends at Y,Z of (0,0) and (1,3)
				// give 3 > 1 + Snap, so the result is PerpOnPort.
				if (!(Math.Abs(endPoint.Z - startPoint.Z) > yExtent + Tolerance.Snap))
				{
					return WebOrientations.PortSide;
				}
				return WebOrientations.PerpOnPort;
			}
			if (globalModelStiffener.WebOrientationValue == WebOrientations.StarboardSide)
			{
				return WebOrientations.HalfAlongNormalFullAlongTransverse;
			}
			return WebOrientations.Parallel;
		}

				private static bool IsPort(BoundingBox bb)
		{
			// True for a box lying on the Y ≥ 0 side, within Snap1D, that reaches beyond Snap1D. A
			// box spanning Y -3 to 5 straddles the centreline and is neither port nor starboard,
			// so its stiffener ends are not trimmed.
			return bb.MinPoint.Y > -Tolerance.Snap1D && bb.MaxPoint.Y > Tolerance.Snap1D;
		}

				private static bool IsStarboard(BoundingBox bb)
		{
			// This is the mirror of IsPort for negative Y.
			return bb.MaxPoint.Y < Tolerance.Snap1D && bb.MinPoint.Y < -Tolerance.Snap1D;
		}

				private static void CreateTransverseStiffeners(PanelIntersection panelIntersection, Panel crossSectionPanel, GeneralPanel3DBase surfacePanel2D, Projection2D proj, double xInMeter)
		{
			BoundingBox boundingBox = crossSectionPanel.BoundingBox;
			foreach (TrvStiffener2DIntersect trvStiffener2DIntersect in panelIntersection.TrvStiffeners.OfType<TrvStiffener2DIntersect>())
			{
				Stiffener stiffener;
				List<Point3D> clickPoints;
				// The && means the nearness check only runs once the input data exists and the
				// stiffener is non-null.
				if (CreateCrossSectionFrom3DModelCommand.TryCreateTrvStiffenerInputData(panelIntersection, crossSectionPanel, surfacePanel2D, proj, xInMeter, trvStiffener2DIntersect, boundingBox, out stiffener, out clickPoints) && CreateCrossSectionFrom3DModelCommand.IsTrvStiffNearEnough(stiffener, crossSectionPanel, trvStiffener2DIntersect))
				{
					List<ResultItem> results = CreateStiffenerHelper.AddIdealisedTrvStiffener(crossSectionPanel, stiffener, clickPoints, 0, true, true, true);
					// Results that did not complete are logged as one merged warning. Any
					// stiffeners that were still created are linked below all the same.
					if (results.Any((ResultItem r) => r.Status != ResultStatus.Completed))
					{
						C.LogService.Warning(C.Model.Constants.LogServiceModellingCategory, ResultItem.MergeResults(results).Message, null, false, true, true, null);
					}
					foreach (ResultItem resultItem in results)
					{
						Stiffener createdStiffener;
						// The link to the 3D stiffener and its graphic tags are set only when the
						// surface panel belongs to a cross-section calculation part. The tags are
						// copied into a new list.
						if ((createdStiffener = (resultItem.ObjectCreated as Stiffener)) != null && surfacePanel2D.ParentPart is CrossSectionCalculationPart)
						{
							createdStiffener.GlobalModelReference = (Reference<Stiffener>)trvStiffener2DIntersect.Stiffener;
							Stiffener stiffener3 = createdStiffener;
							IEnumerable<object> tagForGraphicModel = trvStiffener2DIntersect.Stiffener.TagForGraphicModel;
							stiffener3.TagForGraphicModel = ((tagForGraphicModel != null) ? tagForGraphicModel.ToList<object>() : null);
						}
					}
				}
			}
		}

				/// <summary>
				/// Returns false when both cut points lie on the opposite side from the panel, or
				/// when the two points coincide within Snap. In the coincidence case clickPoints
				/// has already been set while tempStiffener is still null.
				/// </summary>
				private static bool TryCreateTrvStiffenerInputData(PanelIntersection panelIntersection, Panel crossSectionPanel, GeneralPanel3DBase surfacePanel2D, Projection2D proj, double xInMeter, TrvStiffener2DIntersect stiffener2D, BoundingBox bbCSPanel, out Stiffener tempStiffener, out List<Point3D> clickPoints)
		{
			tempStiffener = null;
			clickPoints = null;
			Point3D point3D = proj.LocalToWorld.Transform(new Point3D(stiffener2D.Position1.X, stiffener2D.Position1.Y, 0.0));
			Point3D point3D2 = new Point3D(crossSectionPanel.StartXPosition.ValueInMeter, point3D.Y, point3D.Z);
			Point3D point3D3 = proj.LocalToWorld.Transform(new Point3D(stiffener2D.Position2.X, stiffener2D.Position2.Y, 0.0));
			Point3D point3D4 = new Point3D(crossSectionPanel.StartXPosition.ValueInMeter, point3D3.Y, point3D3.Z);
			// On a port panel, an end that lies on starboard is moved to the centreline, Y = 0.
			// For example, ends at Y = -1 and Y = 3 give a stiffener from 0 to 3. The else-if
			// trims only one end, because two starboard ends have already returned false.
			if (CreateCrossSectionFrom3DModelCommand.IsPort(bbCSPanel))
			{
				if (CreateCrossSectionFrom3DModelCommand.ArePointsOnStarboard(point3D2, point3D4))
				{
					return false;
				}
				if (point3D2.Y < -Tolerance.Snap1D)
				{
					point3D2 = new Point3D(point3D2.X, 0.0, point3D2.Z);
				}
				else if (point3D4.Y < -Tolerance.Snap1D)
				{
					point3D4 = new Point3D(point3D4.X, 0.0, point3D4.Z);
				}
			}
			else if (CreateCrossSectionFrom3DModelCommand.IsStarboard(bbCSPanel))
			{
				if (CreateCrossSectionFrom3DModelCommand.ArePointsOnPortSide(point3D2, point3D4))
				{
					return false;
				}
				if (point3D2.Y > Tolerance.Snap1D)
				{
					point3D2 = new Point3D(point3D2.X, 0.0, point3D2.Z);
				}
				else if (point3D4.Y > Tolerance.Snap1D)
				{
					point3D4 = new Point3D(point3D4.X, 0.0, point3D4.Z);
				}
			}
			clickPoints = new List<Point3D> { point3D2, point3D4 };
			if (Point3DExtensions.DistanceToSquared(point3D2, point3D4) < Tolerance.SnapSquared)
			{
				return false;
			}
			// The input stiffener is a copy of the 3D stiffener, so the 3D model is not changed by
			// the edits that follow.
			tempStiffener = CreateCrossSectionFrom3DModelCommand.CreateInputStiffener(stiffener2D.Stiffener);
			tempStiffener.Type = StiffenerType.Transverse;
			PathPositions path = StructuralModelCommands.CreateDefaultPathPositions(tempStiffener);
			path.StartPosition.SetPoint(point3D2);
			path.EndPosition.SetPoint(point3D4);
			// Called before Spacing is read on the next line, so the spacing comes from the 3D
			// model.
			CreateCrossSectionFrom3DModelCommand.SetSpacingFrom3DModel(stiffener2D);
			LengthParameter spacing = new LengthParameter(stiffener2D.Spacing);
			// The normal is evaluated at the first projected point before X was replaced and
			// before any trimming.
			Vector3D panelNormal = crossSectionPanel.GetPanelNormal(point3D);
			EnumDistRef enumDistRef = EnumDistRef.HSFromMidPlate;
			if (Math.Abs(panelNormal.Z) > Math.Abs(panelNormal.Y))
			{
				enumDistRef = EnumDistRef.VSFromMidPlate;
			}
			if (Vector2D.AngleBetween(new Vector2D(panelNormal.Y, panelNormal.Z), stiffener2D.WebDirection) < 90.0)
			{
				tempStiffener.PanelSideValue = PanelSides.FrontSide;
			}
			else
			{
				tempStiffener.PanelSideValue = PanelSides.BackSide;
			}
			// Must run after the path end points are set, because the transverse mapping reads the
			// path extents.
			CreateCrossSectionFrom3DModelCommand.IdealizeTransverseStiffenerWebOrientation(tempStiffener);
			foreach (ProfilePropertiesEntry profilePropertiesEntry in tempStiffener.ProfilePropertyEntries)
			{
				profilePropertiesEntry.Position.DistanceReference.Value = enumDistRef;
			}
			// A stiffener whose 3D start X lies farther than SnapTolerant from the section's X is
			// not in the section plane. On a calculation part it is marked as a tie.
			if (crossSectionPanel.StructuralPart is CrossSectionCalculationPart && Math.Abs(stiffener2D.Stiffener.Path.StartPoint.X - xInMeter) > Tolerance.SnapTolerant)
			{
				tempStiffener.Purpose = StiffenerPurpose.Tie;
			}
			PathPositions pathPositions = tempStiffener.Path as PathPositions;
			// Only the first and last path positions receive the distance reference and
			// idealisation.
			if (pathPositions != null && pathPositions.Positions.Count > 1)
			{
				Position position = pathPositions.Positions[0];
				position.DistanceReference.Value = enumDistRef;
				CreateCrossSectionFrom3DModelCommand.IdealizeTrvStiffPathPosition(panelIntersection, position, surfacePanel2D, proj, spacing);
				position = pathPositions.Positions[pathPositions.Positions.Count - 1];
				position.DistanceReference.Value = enumDistRef;
				CreateCrossSectionFrom3DModelCommand.IdealizeTrvStiffPathPosition(panelIntersection, position, surfacePanel2D, proj, spacing);
			}
			return true;
		}

				private static Stiffener CreateInputStiffener(Stiffener globalModelStiffener)
		{
			Stiffener stiffener = new Stiffener();
			// The copy's path is replaced by default path positions, ready for the end points that
			// the caller sets.
			stiffener.CopyFrom(globalModelStiffener, null, null, true, false);
			StructuralModelCommands.CreateDefaultPathPositions(stiffener);
			return stiffener;
		}

				private static bool ArePointsOnPortSide(Point3D point1, Point3D point2)
		{
			double maxY = Math.Max(point1.Y, point2.Y);
			double minY = Math.Min(point1.Y, point2.Y);
			// True when neither point lies below -Snap1D and at least one lies above Snap1D. Two
			// points on the centreline count as neither port nor starboard.
			return maxY > Tolerance.Snap1D && minY > -Tolerance.Snap1D;
		}

				private static bool ArePointsOnStarboard(Point3D point1, Point3D point2)
		{
			double maxY = Math.Max(point1.Y, point2.Y);
			double minY = Math.Min(point1.Y, point2.Y);
			// This is the mirror of ArePointsOnPortSide for the starboard side.
			return maxY < Tolerance.Snap1D && minY < -Tolerance.Snap1D;
		}
	}
}
