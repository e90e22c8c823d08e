/*
 * Shows one mesh as a GeometryModel3D set as the Content of a ModelVisual3D, and that visual is
 * the VisualElement parents attach. The Geometry, Material and BackMaterial setters each resolve
 * the library object's implementor and assign the WPF counterpart inside Invoke, and null clears
 * it. GetVisualModels yields that single GeometryModel3D.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class GeometryModelImplementor : ModelImplementor, IGeometryModelImplementor
    {
        /// <summary>
        /// The one Model3D this implementor exposes; each setter writes one of its properties.
        /// </summary>
        private GeometryModel3D modelElement;

        public GeometryModelImplementor(Dispatcher dispatcher)
            : base(dispatcher)
        {
            // The mesh model and its host visual are created together inside Invoke, and the
            // host's Content links them.
            Invoke(
                () =>
                    {
                        modelElement = new GeometryModel3D();

                        VisualElement = new ModelVisual3D();
                        ((ModelVisual3D)VisualElement).Content = modelElement;
                    });
        }

        #region IGeometryModelImplementor Members

        public Material BackMaterial
        {
            set
            {
                Invoke(
                    () =>
                    {
                        // A material not backed by a MaterialImplementor throws
                        // InvalidCastException inside the call.
                        modelElement.BackMaterial = value != null ? ((MaterialImplementor)value.Implementor).Material : null;
                    });

            }
        }

        public Geometry Geometry
        {
            set
            {
                // The mesh is looked up before Invoke, while the material setters resolve theirs
                // inside the call. A Geometry whose implementor is not a GeometryImplementor
                // throws InvalidCastException here.
                MeshGeometry3D geometry = value != null ? ((GeometryImplementor)value.Implementor).MeshGeometry3D :                                                  null;


                Invoke(
                    () =>
                        {
                            modelElement.Geometry = geometry;
                        });

            }
        }

        public Material Material
        {
            set
            {
                Invoke(
                    () =>
                        {
                            modelElement.Material = value != null ? ((MaterialImplementor)value.Implementor).Material : null;
                        });

            }
        }

        #endregion

        protected override IEnumerable<Model3D> GetVisualModels()
        {
            yield return modelElement;
        }
    }
}
