/*
 * Combines diffuse, specular and emissive parts into one frozen material group, rebuilt on the
 * dispatcher thread after each Diffuse, Specular or Shininess change. Specular color and shininess
 * are remembered so that either setter can rebuild the specular part with the other's latest
 * value.
 */
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class PhongMaterialImplementor : MaterialImplementor, IPhongMaterialImplementor
    {
        private double shininess;
        private Color specular;

        public PhongMaterialImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        /// <summary>
        /// The ambient color is ignored.
        /// </summary>
        public Color Ambient
        {
            set { }
        }

        public Color Diffuse
        {
            set
            {
                // A black ambient color means ambient lights add nothing to this material.
                this.DiffuseMaterial = new DiffuseMaterial(new SolidColorBrush(value.ToMediaColor()))
                {
                    AmbientColor = System.Windows.Media.Colors.Black
                };
                this.DiffuseMaterial.Freeze();
                this.UpdateMaterial();
            }
        }

        /// <summary>
        /// Setting DiffuseMaterial or EmissiveMaterial directly does not rebuild the group. The
        /// change shows only after the next Diffuse, Specular or Shininess set.
        /// </summary>
        public DiffuseMaterial DiffuseMaterial { get; set; }

        public EmissiveMaterial EmissiveMaterial { get; set; }

        /// <summary>
        /// If Specular is set before Shininess, the first specular part is built with shininess 0.
        /// For Specular gray then Shininess 40, the second rebuild uses gray and 40.
        /// </summary>
        public double Shininess
        {
            set
            {
                this.shininess = value;
                this.SpecularMaterial = new SpecularMaterial(new SolidColorBrush(this.specular.ToMediaColor()),
                    value);
                this.SpecularMaterial.Freeze();
                this.UpdateMaterial();
            }
        }

        public Color Specular
        {
            set
            {
                specular = value;
                this.SpecularMaterial = new SpecularMaterial(new SolidColorBrush(value.ToMediaColor()),
                    this.shininess);
                this.SpecularMaterial.Freeze();
                this.UpdateMaterial();
            }
        }

        public SpecularMaterial SpecularMaterial { get; set; }

        private void UpdateMaterial()
        {
            Invoke(() =>
            {
                // Parts are added in diffuse, specular, emissive order, and null parts are
                // skipped, so with none set the group is empty.
                var materialGroup = new MaterialGroup();

                if (this.DiffuseMaterial != null)
                    materialGroup.Children.Add(this.DiffuseMaterial);

                if (this.SpecularMaterial != null)
                    materialGroup.Children.Add(this.SpecularMaterial);

                if (this.EmissiveMaterial != null)
                    materialGroup.Children.Add(this.EmissiveMaterial);

                // The diffuse and specular parts are frozen on the thread that builds them;
                // freezing the group freezes any other part too.
                materialGroup.Freeze();

                this.Material = materialGroup;
            });
        }
    }
}
