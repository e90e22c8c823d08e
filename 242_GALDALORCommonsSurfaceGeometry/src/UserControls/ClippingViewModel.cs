using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// The clipping dialog: a box given by an X, a Y and a Z range, whose six faces are the cutting planes of the 3D
    /// view (each plane keeps the side its normal points to), and nine memory positions for boxes.
    /// </summary>
    public class ClippingViewModel : Observable
    {
        /// <summary>
        /// The stored boxes (lower and upper X, Y, Z), kept for the session.
        /// </summary>
        private static readonly double[][] memory = new double[9][];

        private readonly double[] extents = { 0, 100, 0, 100, 0, 100 };
        private readonly double[] box = { 0, 100, 0, 100, 0, 100 };

        public ICuttingPlanesService cuttingPlanesService;

        public ClippingViewModel()
        {
            var part = PluginWorkspace.CurrentInstance()?.Current3DModel as GeometryPartConceptModel;
            var bounds = part?.Surfaces.GetBoundingBox();
            if (bounds != null && bounds.MaxPoint.X >= bounds.MinPoint.X)
            {
                var values = new[] { bounds.MinPoint.X, bounds.MaxPoint.X, bounds.MinPoint.Y, bounds.MaxPoint.Y, bounds.MinPoint.Z, bounds.MaxPoint.Z };
                values.CopyTo(extents, 0);
                values.CopyTo(box, 0);
            }
        }

        public double XMinimum => extents[0];
        public double XMaximum => extents[1];
        public double YMinimum => extents[2];
        public double YMaximum => extents[3];
        public double ZMinimum => extents[4];
        public double ZMaximum => extents[5];

        public double XLower { get => box[0]; set => SetBox(0, value); }
        public double XUpper { get => box[1]; set => SetBox(1, value); }
        public double YLower { get => box[2]; set => SetBox(2, value); }
        public double YUpper { get => box[3]; set => SetBox(3, value); }
        public double ZLower { get => box[4]; set => SetBox(4, value); }
        public double ZUpper { get => box[5]; set => SetBox(5, value); }

        /// <summary>
        /// Takes the box of the current cutting planes: each plane normal to an axis gives the lower (normal along the
        /// axis) or upper (normal against it) side of the box.
        /// </summary>
        public void SetCuttingPlanes(IEnumerable<Plane> planes)
        {
            foreach (var plane in planes ?? Enumerable.Empty<Plane>())
            {
                for (int axis = 0; axis < 3; axis++)
                {
                    double n = axis == 0 ? plane.Normal.X : axis == 1 ? plane.Normal.Y : plane.Normal.Z;
                    double p = axis == 0 ? plane.Position.X : axis == 1 ? plane.Position.Y : plane.Position.Z;
                    if (Math.Abs(Math.Abs(n) - plane.Normal.Length) < 1e-9 && plane.Normal.Length > 0)
                        box[2 * axis + (n > 0 ? 0 : 1)] = p;
                }
            }

            RaiseBoxChanged();
        }

        /// <summary>
        /// Removes the cutting planes and sets the box to the whole model.
        /// </summary>
        public void DoReset()
        {
            extents.CopyTo(box, 0);
            cuttingPlanesService.Reset();
            cuttingPlanesService.SetCuttingPlanes(Enumerable.Empty<Plane>());
            RaiseBoxChanged();
        }

        /// <summary>
        /// Stores the box in a memory position (1 to 9), or in the first free one for -1.
        /// </summary>
        public void MemSet(int position)
        {
            int index = position == -1 ? Array.FindIndex(memory, m => m == null) : position - 1;
            if (index >= 0 && index < memory.Length)
                memory[index] = (double[])box.Clone();
        }

        /// <summary>
        /// Clears a memory position (1 to 9), or all for -1.
        /// </summary>
        public void MemClear(int position)
        {
            for (int i = 0; i < memory.Length; i++)
            {
                if (position == -1 || i == position - 1)
                    memory[i] = null;
            }
        }

        /// <summary>
        /// Clips the view to the box stored in a memory position (1 to 9); an empty position changes nothing.
        /// </summary>
        public void MemRecall(int position)
        {
            if (position < 1 || position > memory.Length || memory[position - 1] == null)
                return;
            memory[position - 1].CopyTo(box, 0);
            ApplyPlanes();
            RaiseBoxChanged();
        }

        private void SetBox(int index, double value)
        {
            box[index] = value;
            ApplyPlanes();
            RaisePropertyChanged(nameof(XLower));
        }

        private void ApplyPlanes()
        {
            cuttingPlanesService.SetCuttingPlanes(new[]
            {
                new Plane(new Point3D(box[0], 0, 0), new Vector3D(1, 0, 0)), new Plane(new Point3D(box[1], 0, 0), new Vector3D(-1, 0, 0)),
                new Plane(new Point3D(0, box[2], 0), new Vector3D(0, 1, 0)), new Plane(new Point3D(0, box[3], 0), new Vector3D(0, -1, 0)),
                new Plane(new Point3D(0, 0, box[4]), new Vector3D(0, 0, 1)), new Plane(new Point3D(0, 0, box[5]), new Vector3D(0, 0, -1))
            });
            cuttingPlanesService.IsEnabled = true;
        }

        private void RaiseBoxChanged()
        {
            foreach (var name in new[] { nameof(XLower), nameof(XUpper), nameof(YLower), nameof(YUpper), nameof(ZLower), nameof(ZUpper) })
                RaisePropertyChanged(name);
        }
    }
}
