/*
 * Keeps the body motion points of a HydroModel, with at most one such concept per model, and draws
 * each point as a sphere. The list is created on first access and wired to a handler that requests
 * an update and a redraw, so adding or removing points refreshes both results and graphics.
 * Validation caps the list at 100 points. Render draws ordinary points in the concept's colour and
 * highlighted points in yellow. GetDependencies exposes the same points to the base dependency
 * tracking.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using PropertyTools.DataAnnotations;
using QuantityTypes;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Commons.Graphics;
using Colors = GALDALOR.Commons.Graphics.Colors;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;

namespace GALDALOR.HydroD.HydroModeling
{
    [ConceptMultiplicity(0, 1)]
    [RequiredParent(typeof(HydroModel))]
    [ConceptIndex(3)]
    public class BodyMotionPoints : Concept, IRenderable, IConcept, IWorkspaceObject, IRelationalObject
    {
        private enum LocalizationKeys
        {
            MaximumHundredPoints
        }

        private RelationalList<BodyMotionPoint> bodyMotionPointsList;

        private Color color;

        private Length bodyMotionPointDiameter;

        public BodyMotionPoints()
        {
        }

        /// <summary>
        /// Only this constructor sets the purple colour and the 1 m diameter; the parameterless one
        /// leaves both at their type defaults.
        /// </summary>
        public BodyMotionPoints(CompositeConcept parent, string name)
            : base(parent, name)
        {
            this.color = Colors.Purple;
            this.bodyMotionPointDiameter = 1.0 * Length.Metre;
        }

        [Scriptable(true)]
        [ValidationMethod("ValidateBodyMotionPointList")]
        public RelationalList<BodyMotionPoint> BodyMotionPointsList
        {
            get
            {
                // Creates the list lazily and attaches it to this object under its property name
                // with the change handler. Code in this class reads the list only through this
                // getter, so the list is always initialised first.
                RelationalListHelper.InitializeRelationalList(ref this.bodyMotionPointsList, this, "BodyMotionPointsList", OnBodyMotionPointsCollectionChanged);
                return this.bodyMotionPointsList;
            }
        }

        /// <summary>
        /// Any change to the list's contents requests a base update and raises a render request, so
        /// results and graphics follow the list.
        /// </summary>
        private void OnBodyMotionPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.RequestUpdate();
            this.RaiseRenderRequest();
        }

        [Scriptable(false)]
        [Browsable(false)]
        [XmlIgnore]
        public string HiddenProperty { get; set; }

        public void Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            // The diameter and every coordinate are converted with options.Convert into the
            // render's numeric units before any geometry is built.
            double diameter = options.Convert(this.BodyMotionPointDiameter);
            int sphereDivisions = options.GetSphereDivisions();
            // The highlight context identifies each point by its converted (x, y, z) tuple, which
            // ShouldSkip uses below to decide whether an ordinary point is left out.
            var pointHighlightContext = new RenderHelper.HighlightContext<BodyMotionPoint, (double, double, double)>(options, p => (options.Convert(p.X), options.Convert(p.Y), options.Convert(p.Z)));
            var meshGeometryBuilder = new MeshGeometryBuilder();
            var meshGeometryBuilder2 = new MeshGeometryBuilder();
            // Iterates over a ToList copy, so the loop works on a fixed snapshot of the points.
            foreach (BodyMotionPoint item in this.BodyMotionPointsList.ToList())
            {
                var elem = new Point3D(options.Convert(item.X), options.Convert(item.Y), options.Convert(item.Z));
                // Highlighted points go to the second builder and bypass the skip test, so a
                // highlighted point is drawn even when ShouldSkip would reject it.
                if (pointHighlightContext.IsHighlighted(item))
                {
                    meshGeometryBuilder2.AddSphere(elem, diameter, sphereDivisions);
                    continue;
                }
                if (pointHighlightContext.ShouldSkip(item, (elem.X, elem.Y, elem.Z)))
                {
                    continue;
                }

                meshGeometryBuilder.AddSphere(elem, diameter, sphereDivisions);
            }
            // The ordinary mesh uses index 1 and is added even when it contains no spheres. The
            // yellow highlight mesh uses index 2 and is added only when highlights exist.
            MeshGeometryModel meshGeometryModel = context.Create<MeshGeometryModel>(factory, 1);
            meshGeometryModel.Material = meshGeometryModel.BackMaterial = new ColorMaterial(factory, this.Color);
            meshGeometryModel.Geometry = meshGeometryBuilder.ToMeshGeometry(factory);
            context.AddModel(meshGeometryModel, false);
            if (pointHighlightContext.HasHighlights)
            {
                MeshGeometryModel meshGeometryModel2 = context.Create<MeshGeometryModel>(factory, 2);
                meshGeometryModel2.Material = meshGeometryModel2.BackMaterial = new ColorMaterial(factory, Colors.Yellow);
                meshGeometryModel2.Geometry = meshGeometryBuilder2.ToMeshGeometry(factory);
                context.AddModel(meshGeometryModel2, false);
            }
        }

        protected override IEnumerable<object> GetDependencies()
        {
            foreach (BodyMotionPoint item in (Collection<BodyMotionPoint>)this.BodyMotionPointsList)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Reads the count from the list property. The check fails with the MaximumHundredPoints
        /// message above 100 points; exactly 100 passes, and 101 fails.
        /// </summary>
        private ValidationResult ValidateBodyMotionPointList(string propertyName, object value)
        {
            if (this.BodyMotionPointsList.Count > 100)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.MaximumHundredPoints);
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Colour and diameter changes are flagged as affecting rendering only, not results.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                base.SetValue<Color>(ref this.color, value, PropertyChangedFlags.AffectsRender, "Color");
            }
        }

        /// <summary>
        /// The diameter must be greater than zero; Render uses it as the size of every sphere.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [GreaterThanZero]
        public Length BodyMotionPointDiameter
        {
            get
            {
                return this.bodyMotionPointDiameter;
            }
            set
            {
                base.SetValue<Length>(ref this.bodyMotionPointDiameter, value, PropertyChangedFlags.AffectsRender, "BodyMotionPointDiameter");
            }
        }
    }
}
