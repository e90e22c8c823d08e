using System;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Represents a model for calculating thruster forces in a hydrodynamic context.
    /// </summary>
    /// <remarks>
    /// This class provides functionality for defining and utilizing thruster forces
    /// as part of heeling force calculations, inheriting from <see cref="PositionConcept"/>.
    /// </remarks>
    [RequiredParent(typeof(HeelingForceModel)), ConceptMultiplicity(0, 1)]
    public class ThrusterForce : PositionConcept
    {
        private Force maximumForce;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThrusterForce"/> class.
        /// </summary>
        public ThrusterForce()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThrusterForce"/> class with a specified parent and name.
        /// </summary>
        public ThrusterForce(CompositeConcept parent, string name) : base(parent, name)
        {
            // Only this constructor sets the force to zero; the parameterless one leaves the
            // default value of the field.
            maximumForce = 0 * Force.Newton;
        }

        #region Overrides of PositionConcept

        public override void Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            var x = options.Convert(PositionX);
            var y = options.Convert(PositionY);
            var z = options.Convert(PositionZ);
            // Every radius uses the same size, so the thruster is drawn as a sphere at its
            // position; the maximum force does not change its size.
            var size = options.Convert(options.GetHydroViewSetting((HydroViewSetting v)=>v.ThrusterForceRadius, HydroViewSetting.DefaultThrusterForceRadius));

            var ellipsoid = new EllipsoidModel(factory);
            ellipsoid.BeginInit();
            ellipsoid.Material = new ColorMaterial(factory, options.GetHydroViewSetting((HydroViewSetting v)=>v.ThrusterForceColor, HydroViewSetting.DefaultThrusterForceColor));
            ellipsoid.RadiusX = size;
            ellipsoid.RadiusY = size;
            ellipsoid.RadiusZ = size;
            ellipsoid.Center = new Point3D(x, y, z);
            ellipsoid.EndInit();
            context.AddModel(ellipsoid);

        }

        #endregion

        /// <summary>
        /// Converts the current thruster into a context object.
        /// </summary>
        public ThrusterForceContext CreateContext(bool throwExceptions = true)
        {
            // The throwExceptions argument is not used; building the context never checks for
            // errors here.
            return new ThrusterForceContext
            {
                ThrusterModel = new SingleThrusterModel()
                {
                    CenterOfForce = Position.ToPoint3D(Length.Metre),
                    MaximumForce = (double)MaximumForce.ConvertTo(Force.Newton)
                }
            };
        }

        /// <summary>
        /// Executes actions when the object is attached to a parent.
        /// </summary>
        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            // While a workspace is opening, the parent is not validated again for each attached
            // thruster.
            if (!GetWorkspaceService().IsOpeningWorkspace)
            {
                if (GetParent() is HeelingForceModel s)
                {
                    // The parent is validated again because adding a thruster makes its element
                    // model mandatory.
                    s.Validate();
                }
            }
        }

        /// <summary>
        /// Executes actions when the object is detached from its parent.
        /// </summary>
        /// <param name="oldParent">The previous parent object.</param>
        protected override void OnDetachedOverride(IWorkspaceObject oldParent)
        {
            if (oldParent is HeelingForceModel p)
            {
                // The old parent is validated before detaching completes, while this thruster may
                // still count as its child.
                p.Validate();
            }

            base.OnDetachedOverride(oldParent);
        }

        /// <summary>
        /// Gets or sets the maximum thruster force.
        /// </summary>
        [DataMember, Scriptable(true)]
        public Force MaximumForce
        {
            get => maximumForce;
            set => SetValue(ref maximumForce, value, PropertyChangedFlags.AffectsRender, nameof(MaximumForce));
        }
    }
}
