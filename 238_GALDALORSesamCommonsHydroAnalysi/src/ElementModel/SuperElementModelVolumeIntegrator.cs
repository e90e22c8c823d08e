using System.Collections;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using System.Linq;
using GALDALOR.Sesam.Commons.ElementModel;
using OBBEBEX.Commons.Extensions.IEnumerableExtensions;


namespace GALDALOR.Sesam.Commons.Hydro.Analysis.ElementModel
{
    /// <summary>
    /// A VolumeIntegrator implementation for a Sesam analysis model (e.g. .FEM).
    /// The analysis model is expected to be composed by SuperModels that have their
    /// own coordinate system. This class takes this into account, performing the volume integration in the global coordinate system.
    /// The advantage of this method versus flattening the hierarchy is that integrating separately will leverage the ADT already built for each
    /// SuperModel, thus increasing performance.
    /// </summary>
    public abstract partial class SuperElementModelVolumeIntegrator : IVolumeIntegrator
    {
        /// <summary>
        /// Lazily filled cache of one integrator per superelement, shared across calls; every read
        /// or write is made under a lock on this dictionary.
        /// </summary>
        protected readonly Dictionary<SuperElement, IVolumeIntegrator> PartIntegrators;
        private readonly SuperElementModel model;
        /// <summary>
        /// Null until the first GetBounds call, after which the computed box is reused and never
        /// recomputed.
        /// </summary>
        private Rect3D? bounds;

        protected SuperElementModelVolumeIntegrator(SuperElementModel model, bool symmetryYz, bool symmetryXz, Vector3D translation, bool parallelize)
            : base()
        {
            this.Parallelize = parallelize;

            // Matrices for the requested YZ and XZ mirror symmetries, each kept with and without
            // the given translation.
            this.Transforms = Matrix3D3.TwoBooleansWithAndWithoutTranslation(symmetryYz, symmetryXz, translation.X, translation.Y, translation.Z);
            this.Translation = Matrix3D3.Translation(translation.X, translation.Y, translation.Z);

            this.PartIntegrators = new Dictionary<SuperElement, IVolumeIntegrator>();
            this.model = model;
        }


        /// <summary>
        /// The matrices corresponding to the non-translated symmetries that are supported.
        /// </summary>
        public IList<Matrix3D> Transforms { get; private set; }

        public Matrix3D Translation { get; set; }
        public bool Parallelize { get; private set; }


        /// <summary>
        /// Computes the bounds once and caches them, so later changes to the model are not
        /// reflected.
        /// </summary>
        public Rect3D GetBounds()
        {
            if (!bounds.HasValue)
            {
                bounds = ComputeBounds();
            }
            return bounds.Value;
        }

        /// <summary>
        /// Performs the SuperModel volume integration on all the superelements 
        /// referenced in this model hierarchy.
        /// </summary>
        public virtual VolumeIntegrationResult Integrate(OrientedPlane plane, VolumeIntegrationOptions options)
        {
            VolumeIntegrationResult total = null;
            Matrix3D inputToModelTranslation = this.Translation;
            object totalLock = new object();

            // The callback may run concurrently, so the shared dictionary is locked while the
            // running total is updated under its own lock.
            this.model.ForEachSuperElement((shn, s, transform) =>
            {
                // Cloned so that zeroing its translation below leaves the superelement's own
                // matrix unchanged.
                Matrix3D superElementToInputTransform = (Matrix3D)s.Transform?.Transformation?.Clone();
                if (superElementToInputTransform != null)
                {
                    // Only the rotation part of the local matrix is kept; the position comes from
                    // the global transform appended next.
                    superElementToInputTransform.Translation = new V3D(0, 0, 0);
                    superElementToInputTransform.Append(transform); // the SE transform is global with translation -> ignore the translation and apply the global transform instead
                }
                else
                {
                    superElementToInputTransform = transform;
                }

                VolumeIntegrationResult partResult;
                // The root is integrated through the input model integrator and moved by the pure
                // translation, not by a superelement transform.
                if (s == this.model.RootSuperElement)
                {
                    // This is the root superelement (aka Model), shared by all.
                    // Performs volume integration at origin.
                    partResult = this.InputModelIntegrator.Integrate(plane, options);
                    TransformPartResult(options, partResult, inputToModelTranslation);
                }
                else
                {
                    IVolumeIntegrator pi;
                    lock (this.PartIntegrators) // we can't modify the dictionary during IncludeAndFreezePart
                    {
                        // The part is frozen at most once; the lock stops two threads from
                        // building the same part integrator.
                        if (!PartIntegrators.TryGetValue(s, out pi))
                        {
                            pi = this.IncludeAndFreezePart(s);
                            this.PartIntegrators[s] = pi;
                        }
                    }
                        
                    partResult = pi.Integrate(plane, options);
                    TransformPartResult(options, partResult, superElementToInputTransform);
                }
                // The first part seeds the total, so a model with no superelements returns null.
                lock (totalLock)
                {
                    total = total == null ? partResult : total + partResult;
                }
            });

            return total;
        }

        /// <summary>
        /// Normals are transformed as vectors, so they ignore translation, while vertices are
        /// transformed as points. The area is copied unchanged, which holds only for transforms
        /// that keep lengths.
        /// </summary>
        private static VolumeIntegrationResult.TriangleResult Transform(VolumeIntegrationResult.TriangleResult r, Matrix3D transform)
        {
            V3D normal = (V3D)transform.TransformVector(r.Normal);
            Point3D[] vertices = r.GetVertices().Collect(p => transform.TransformPoint(p)).ToArray();
            V3D v0 = vertices[1] - vertices[0];
            V3D v1 = vertices[2] - vertices[0];
            Point3D.Arctangent2 aT = new Point3D.Arctangent2(vertices[0], vertices[1], vertices[2], normal);

            return new VolumeIntegrationResult.TriangleResult(r.Area, vertices[0], normal, aT, v0, v1);
        }

        private Rect3D ComputeBounds()
        {
            // Union of the root bounds with every part box; each box's corners are mapped to
            // global space, so a rotated part adds a larger axis-aligned box.
            return this.InputModelIntegrator.GetBounds() // bounds of the SuperElement's containing this model
                    .Union(this.model.SuperElements.Aggregate(Rect3D.Empty, (rect, se) =>
                        {
                            // A superelement without a transform is treated as already in global
                            // coordinates.
                            Matrix3D transform = se.Transform != null ? se.Transform.Transformation : Matrix3D.Identity;
                            IVolumeIntegrator partIntegrator;
                            lock (this.PartIntegrators)
                            {
                                if (!this.PartIntegrators.TryGetValue(se, out partIntegrator))
                                {
                                    partIntegrator = this.IncludeAndFreezePart(se);
                                    this.PartIntegrators[se] = partIntegrator;
                                }
                            }
                            Rect3D partBounds = partIntegrator.GetBounds();
                            return rect.Union(partBounds.GetCorners().Select(point3D => transform.TransformPoint(point3D))); // return the convex hull between the rect and the transformed corners
                        }));
        }
        
        /// <summary>
        /// Converts only the measures that the options requested, since any others were never
        /// computed. A null result is ignored.
        /// </summary>
        private static void TransformPartResult(VolumeIntegrationOptions options, VolumeIntegrationResult partResult, Matrix3D superElementToInputTransform)
        {
            if (partResult != null)
            {
                partResult.Centroid = superElementToInputTransform.TransformPoint(partResult.Centroid);

                if (options.MeasurePanelCoG)
                {
                    partResult.PanelCoG = superElementToInputTransform.TransformPoint(partResult.PanelCoG);
                }

                if (options.MeasureCenterOfBuoyancy)
                {
                    partResult.CenterOfBuoyancy = superElementToInputTransform.TransformPoint(partResult.CenterOfBuoyancy);
                }

                if (options.MeasureMeanWetteSurfaceVelocity)
                {
                    // Velocity is a direction, so it is rotated but not shifted by the
                    // translation.
                    partResult.MeanWetSurfaceVelocity = superElementToInputTransform.TransformVector(partResult.MeanWetSurfaceVelocity).ToVector3D();
                }

                if (partResult.TriangleResults != null)
                {
                    partResult.TriangleResults = partResult.TriangleResults
                        .Collect(tr => Transform(tr, superElementToInputTransform));
                }
            }
        }
    }
}
