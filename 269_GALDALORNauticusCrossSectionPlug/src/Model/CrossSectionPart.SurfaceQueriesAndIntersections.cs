using GALDALOR.Commons.StructuralModel;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    /// <summary>
    /// Global Cross section
    /// </summary>
    public partial class CrossSectionPart : StructuralPartModel, IParametricWorkspaceItem, ICrossSectionPart
    {
        public override List<ISurfaceConcept> FindAllSurfacesOfType(EnumSurfaceFunctionType type, EnumSurfaceFunctionTypeLevel2 type2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED)
        {
            // The base result is extended only for OuterShellDeck and OuterShell; the secondary
            // type is not applied to the added reference surfaces. These values are added without
            // a null check, and a surface already in the base list can appear twice.
            List<ISurfaceConcept> surfaceConcepts = base.FindAllSurfacesOfType(type, type2);
            if (type == EnumSurfaceFunctionType.OuterShellDeck)
            {
                surfaceConcepts.AddRange(DeckReferences.Select(deck => deck.Value));
            }

            if (type == EnumSurfaceFunctionType.OUTERSHELL)
            {
                // Bottom-side references are added under the general OuterShell type, not under
                // OuterShellBottom or OuterShellSide.
                surfaceConcepts.AddRange(BottomSideReferences.Select(bottSide => bottSide.Value));
            }

            return surfaceConcepts;
        }

        public override ISurfaceConcept FindSurfaceConcept(string scriptableName)
        {
            // Null, empty or whitespace-only names give null without any search.
            if (string.IsNullOrWhiteSpace(scriptableName))
            {
                return default;
            }

            // Owned descendants are searched first, so a descendant wins over a reference surface
            // with the same name. The match is ordinal and case-sensitive, and a null
            // ScriptableName on a descendant would throw here, whereas the reference lists below
            // skip null entries.
            SurfaceConceptBase surfaceConcept = GetDescendantsOfTypeSurface().FirstOrDefault(x => x.ScriptableName.Equals(scriptableName));
            if (surfaceConcept == null)
            {
                // Reference lists are searched in a fixed order: deck, bottom-side, mirrored deck,
                // mirrored bottom-side. The first list with a matching name decides the result.
                surfaceConcept = DeckReferences.Select(sRef => sRef.Value).ToList().FirstOrDefault(s => s != null && s.ScriptableName == scriptableName);
            }

            if (surfaceConcept == null)
            {
                surfaceConcept = BottomSideReferences.Select(sRef => sRef.Value).ToList().FirstOrDefault(s => s != null && s.ScriptableName == scriptableName);
            }

            if (surfaceConcept == null)
            {
                surfaceConcept = DeckReferencesMirrored.Select(sRef => sRef.Value).ToList().FirstOrDefault(s => s != null && s.ScriptableName == scriptableName);
            }

            if (surfaceConcept == null)
            {
                surfaceConcept = BottomSideReferencesMirrored.Select(sRef => sRef.Value).ToList().FirstOrDefault(s => s != null && s.ScriptableName == scriptableName);
            }

            return surfaceConcept;
        }

        public override SurfaceConceptBase FindTransformedSurface(SurfaceConceptBase surface, out TransformationInfo transformation)
        {
            transformation = null;
            // General 3D panels are resolved through their transformed panel; for them the
            // mirrored reference lists are never consulted, even when no transformed panel is
            // found.
            GeneralPanel3DBase oldPanel3D = surface as GeneralPanel3DBase;
            if (oldPanel3D != null)
            {
                IGeneralPanel3DTransformed transformedPanel = FindTransformedPanel(oldPanel3D);
                if (transformedPanel != null)
                {
                    // The transformation is set only when a transformed panel exists; otherwise it
                    // stays null, as set at the top of the method.
                    transformation = transformedPanel.ReferencePanel.BuildTransformationInfo();
                }

                return transformedPanel as SurfaceConceptBase;
            }

            // Non-panel surfaces are looked up among mirrored decks first, then mirrored
            // bottom-sides. The transformation is passed by ref so the list search can fill it.
            SurfaceConceptBase transformedSurface = FindTransformedSurfaceInList(DeckReferencesMirrored.Select(s => s.Value), surface, out transformation);

            if (transformedSurface == null)
            {
                transformedSurface = FindTransformedSurfaceInList(BottomSideReferencesMirrored.Select(s => s.Value), surface, out transformation);
            }

            return transformedSurface;
        }

        /// <summary>
        /// Return true if the outer shell is defined. The outer shell is defined of the bottomSide and deckReference is defined.
        /// </summary>
        /// <returns>True if the outer shell is defined, otherwise false</returns>
        public bool IsOuterShellDefined()
        {
            // Both halves must hold; a section with decks but no bottom/side gives false.
            return IsOuterShellBottomSideDefined() && IsOuterShellDeckDefined();
        }

        /// <summary>
        /// Returns true if the outer shell is side defined, otherwise return false.
        /// </summary>
        /// <returns>True if the outer shell is side defined, otherwise false</returns>
        public bool IsSideDefined()
        {
            return FindSurfaceConcept(EnumSurfaceFunctionType.SIDE) != null;
        }

        /// <summary>
        /// Returns true if inner skin is defined, otherwise false.
        /// </summary>
        /// <returns>True if the inner skin is defined, otherwise false</returns>
        public bool IsInnerSkinDefined()
        {
            // Any one of inner side, inner bottom or hopper is enough to report an inner skin.
            if (IsInnerSideDefined() || IsInnerBottomDefined() || IsInnerHopperDefined())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if the inner bottom is defined, otherwise false.
        /// </summary>
        /// <returns>True if the inner bottom is defined, otherwise false</returns>
        public bool IsInnerBottomDefined()
        {
            return FindSurfaceConcept(EnumSurfaceFunctionType.INNERBOTT) != null;
        }

        /// <summary>
        /// any hopper that is defined.
        /// </summary>
        /// <returns>True if one or more hopper is defined, otherwise false</returns>
        public bool IsInnerHopperDefined()
        {
            return FindSurfaceConcept(EnumSurfaceFunctionType.HOPPERTANKTOP) != null;
        }

        /// <summary>
        /// any inner side that is defined.
        /// </summary>
        /// <returns>True if one or more is defined, otherwise false</returns>
        public bool IsInnerSideDefined()
        {
            return FindSurfaceConcept(EnumSurfaceFunctionType.InnerBottomSide) != null;
        }

        /// <summary>
        /// Returns true if the top wing/side is defined, otherwise false.
        /// </summary>
        /// <returns>True if one or more is defined, otherwise false</returns>
        public bool IsTopWingDefined()
        {
            return FindSurfaceConcept(EnumSurfaceFunctionType.OuterShellTopWing) != null;
        }

        /// <summary>
        /// Returns true if the outer shell is bottomSide defined, otherwise return false.
        /// </summary>
        /// <returns>True if the outer shell is bottomSide defined, otherwise false</returns>
        public bool IsOuterShellBottomSideDefined()
        {
            // Outer shell bottom/side counts as present if any one of four sources holds: explicit
            // bottom-side references, a surface typed OuterShell, a connected general panel
            // flagged as default outer shell, or both an OuterShellBottom and an OuterShellSide
            // surface. A bottom without a side, or a side without a bottom, is not enough.
            if (BottomSideReferences.Count == 0 && FindSurfaceConcept(EnumSurfaceFunctionType.OUTERSHELL) == null)
            {
                if (!GetDescendantsOfTypeGeneralPanelConnectedToSurface().Any(gp => gp.IsOuterShellDefault))
                {
                    if (FindSurfaceConcept(EnumSurfaceFunctionType.GBOTTOM) == null ||
                        FindSurfaceConcept(EnumSurfaceFunctionType.SIDE) == null)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Return true if any surface concept that might be either decks or platform decks or in this cross section.
        /// </summary>
        /// <returns>valid rc model cross section if at least one deck is present</returns>
        public bool IsDeckLikePanelDefined()
        {
            // Returns on the first match; an empty Surfaces collection gives false.
            foreach (SurfaceConceptBase surfaceConceptBase in Surfaces)
            {
                if (surfaceConceptBase.IsSurfacePartlyOfType(EnumSurfaceFunctionType.OuterShellDeck) ||
                    surfaceConceptBase.IsSurfacePartlyOfType(EnumSurfaceFunctionType.INNERDECK) ||
                    surfaceConceptBase.IsSurfacePartlyOfType(EnumSurfaceFunctionType.InnerDeckTransverse) ||
                    surfaceConceptBase.IsSurfacePartlyOfType(EnumSurfaceFunctionType.InnerDeckLongitudinal))
                {
                    return true;
                }

                // Bottom plating is excluded here so its Y extent cannot make it count as a deck.
                if (surfaceConceptBase.IsSurfacePartlyOfType(EnumSurfaceFunctionType.GBOTTOM))
                {
                    continue;
                }

                // attempt to classify it as a deck based on 'slope in Y-direction':
                BoundingBox surfaceBox = surfaceConceptBase.GetBoundingBox();
                // A surface whose bounding box spans more than 0.5 in Y is taken as deck-like; for
                // example a plate running from Y = 2.0 to Y = 2.6 spans 0.6 and returns true.
                // Bottom plating is skipped before this test because it also spans widely in Y.
                if ((surfaceBox.MaxPoint.Y - surfaceBox.MinPoint.Y) > 0.5)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Return true if the outer shell is deck defined, otherwise return false.
        /// </summary>
        /// <returns>True if the outer shell is deck defined, otherwise false</returns>
        public bool IsOuterShellDeckDefined()
        {
            // An explicit deck reference counts even when no surface is typed OuterShellDeck.
            return DeckReferences.Count > 0 || (FindSurfaceConcept(EnumSurfaceFunctionType.OuterShellDeck) != null);
        }

        protected override List<GeometryConceptIntersection2D> Create2DIntersections()
        {
            List<GeometryConceptIntersection2D> intersections = base.Create2DIntersections();
            // Default cuts are made only when the base produced none. One XY cut is placed at
            // XStart and one at XEnd, and then each is given its reference curves.
            if (intersections.Count == 0)
            {
                // Both cuts use the XY projection, so both are built as CrossSectionIntersection2D
                // by Create2DIntersectionMethod.
                Add2DIntersection(intersections, EnumProjection.XY, XStart.ValueInMeter);
                Add2DIntersection(intersections, EnumProjection.XY, XEnd.ValueInMeter);
                foreach (GeometryConceptIntersection2D crossSectionIntersection2D in intersections)
                {
                    UpdateCrossSectionIntersection(crossSectionIntersection2D);
                }
            }

            return intersections;
        }

        protected override GeometryConceptIntersection2D Create2DIntersectionMethod(EnumProjection axis, double value)
        {
            Projection2D projection2D = new Projection2D();
            projection2D.SetProjection(axis, new Point3D(0, 0, 0));
            GeometryConceptIntersection2D is2D;
            // Only XY cuts get the cross-section subtype; UpdateCrossSectionIntersection later
            // adds shell and corrugation curves only for this subtype.
            if (axis == EnumProjection.XY)
            {
                is2D = new CrossSectionIntersection2D();
            }
            else
            {
                is2D = new GeometryConceptIntersection2D();
            }

            is2D.ProjectionValue = value;
            is2D.Projection = projection2D;
            is2D.LocationPlane = axis;
            // Every collection starts empty rather than null, so callers can add to it straight
            // away.
            is2D.GeneralPanelIntersections = new List<GALDALOR.Commons.Plugin.Interfaces.Intersection2D.IGeneralPanelIntersection>();
            is2D.ReferenceCurves = new List<GraphicsTrackableCurve>();
            is2D.Attachments = new List<object>();
            return is2D;
        }

        protected override void UpdateCrossSectionIntersection(GeometryConceptIntersection2D intersection)
        {
            // The base update runs first; the outer shell and corrugated reference curves are then
            // added on top of its result.
            base.UpdateCrossSectionIntersection(intersection);
            CrossSectionIntersection2D intersection2D = intersection as CrossSectionIntersection2D;
            CrossSectionIntersection2D csIntersection = intersection as CrossSectionIntersection2D;
            if (!(intersection is CrossSectionIntersection2D))
            {
            }
            else
            {
                // Outer shell reference curves are created before the vertically corrugated ones.
                csIntersection.CreateOuterShellReferenceCurves(this);
            }

            // Other intersection types get only the base update.
            if (intersection2D == null)
            {
                return;
            }

            intersection2D.CreateVerticallyCorrugatedReferenceCurves(this);
        }

        void IParametricWorkspaceItem.UpdateFromParameters()
        {
            // These explicit interface members forward directly to the base implementation.
            base.UpdateFromParameters();
        }

        void IParametricWorkspaceItem.DeParameterize()
        {
            base.DeParameterize();
        }

        void IParametricWorkspaceItem.ReParameterize()
        {
            base.ReParameterize();
        }

        bool IParametricWorkspaceItem.IsInSyncWithParameterValues()
        {
            return base.IsInSyncWithParameterValues();
        }

        string IWorkspaceItem.ScriptableName
        {
            get => base.ScriptableName;
            set => base.ScriptableName = value;
        }

        bool ICrossSectionPart.AreRoomsUpToDate()
        {
            return base.AreRoomsUpToDate();
        }
    }
}
