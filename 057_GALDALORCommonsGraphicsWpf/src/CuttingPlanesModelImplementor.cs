/*
 * Wraps a HelixToolkit CuttingPlaneGroup so that child models added here are clipped by a set of
 * planes. The write-only CuttingPlanes, IsEnabled and CuttingMode properties convert the library's
 * Plane and CuttingMode values to Helix types and apply them inside Invoke. Children are handled
 * as in the plain composite: Add, Remove and Clear change the group's visual children through
 * Invoke and then the model list that GetChild and enumeration read. The group adds no Model3D of
 * its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

using HelixToolkit.Wpf;

using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

using Point3D = OBBEBEX.One.Geometry.Point3D;
using Vector = OBBEBEX.One.Geometry.Vector;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class CuttingPlanesModelImplementor : ModelImplementor, ICuttingPlanesModelImplementor
    {
        /// <summary>
        /// Models in insertion order, kept parallel to the CuttingPlaneGroup's visual children.
        /// </summary>
        private readonly List<Model> children = new List<Model>();

        public CuttingPlanesModelImplementor(Dispatcher dispatcher)
            : base(dispatcher)
        {
            VisualElement = new CuttingPlaneGroup();
        }

        public ModelVisual3D ModelElement
        {
            get
            {
                // The CuttingPlaneGroup seen as a ModelVisual3D, so children can be managed the
                // same way as in the plain composite.
                return (ModelVisual3D)VisualElement;
            }
        }

        #region ICuttingPlanesModelImplementor Members

        public IList<Plane> CuttingPlanes
        {
            set
            {
                Invoke(() =>
                {
                    // Each Plane becomes a Plane3D, and a null list is passed on as null, not as
                    // an empty list. The projection runs inside the Invoke call, so value is
                    // enumerated there.
                    CuttingPlaneGroup.CuttingPlanes = value != null ? value.Select(ConvertFromPlanToPlane3D).ToList() : null;
                });
            }
        }

        public bool IsEnabled
        {
            set
            {
                Invoke(() =>
                {
                    CuttingPlaneGroup.IsEnabled = value;
                });
            }
        }

        public CuttingMode CuttingMode
        {
            set
            {
                Invoke(() =>
                {
                    // The conversion runs inside Invoke, so an unsupported mode throws within that
                    // call and not at the assignment itself.
                    CuttingPlaneGroup.Operation = ConvertFromCuttingModeToCuttingOperation(value);
                });
            }
        }

        /// <summary>
        /// VisualElement as the CuttingPlaneGroup created in the constructor; it is the same object
        /// that ModelElement returns.
        /// </summary>
        protected CuttingPlaneGroup CuttingPlaneGroup
        {
            get
            {
                return (CuttingPlaneGroup)VisualElement;
            }
        }

        #endregion

        #region ICompositeModelImplementor Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<Model> GetEnumerator()
        {
            return children.GetEnumerator();
        }

        public void Add(Model model)
        {
            // The child's visual goes under the cutting group so the planes apply to it. A child
            // not backed by a ModelImplementor throws InvalidCastException here.
            Visual3D visual = ((ModelImplementor)model.Implementor).VisualElement;

            Invoke(() =>
            {
                ModelElement.Children.Add(visual);
            });

            children.Add(model);
        }

        public void Clear()
        {
            Invoke(() =>
            {
                ModelElement.Children.Clear();
            });

            children.Clear();
        }

        public Model GetChild(int index)
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
            return children[index];
        }

        public void Initialize(bool supportTransparency)
        {
        }

        public void Remove(Model model)
        {
            Visual3D visual = ((ModelImplementor)model.Implementor).VisualElement;

            Invoke(() =>
            {
                ModelElement.Children.Remove(visual);
            });

            // Removes only the first matching model; an absent model leaves the list unchanged.
            children.Remove(model);
        }

        #endregion

        protected override IEnumerable<Model3D> GetVisualModels()
        {
            yield break;
        }

        /// <summary>
        /// Maps the two supported modes one to one; any other value throws NotSupportedException.
        /// </summary>
        private static CuttingOperation ConvertFromCuttingModeToCuttingOperation(CuttingMode cuttingMode)
        {
            switch (cuttingMode)
            {
                case CuttingMode.Intersect:
                    return CuttingOperation.Intersect;
                case CuttingMode.Subtract:
                    return CuttingOperation.Subtract;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Copies the position and normal component by component into WPF's Point3D and Vector3D.
        /// The normal is passed on as given, without normalising.
        /// </summary>
        private static Plane3D ConvertFromPlanToPlane3D(Plane plane)
        {
            Point3D p = plane.Position;
            Plane3D result = new Plane3D(
                new System.Windows.Media.Media3D.Point3D(p.X, plane.Position.Y, plane.Position.Z),
                new System.Windows.Media.Media3D.Vector3D(plane.Normal.X, plane.Normal.Y, plane.Normal.Z));
            return result;
        }
    }
}
