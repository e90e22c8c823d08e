using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using Length = QuantityTypes.Length;
using Mass = QuantityTypes.Mass;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts
{
    public class FemModel
    {
        private SuperElementModel model;
        private string fileName;
        private string source;
        private Length lengthUnit;
        private Mass massUnit;
        private Direction3D? translation;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FemModel()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FemModel(SuperElementModel model)
        {
        }

        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public string Source
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public Length LengthUnit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lengthUnit;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public Mass MassUnit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => massUnit;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public Direction3D? Translation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rectangle3D GetBounds()
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetHierarchy(string prefix, string indent = "")
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Vector3D GetTranslation()
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SuperElementModel GetModel()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNumberOfElements()
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNumberOfNodes()
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNumberOfPlates()
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNumberOfSolids()
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Load(string directory, Dictionary<string, SuperElementModel> models, string description, IResourceLocator resourceLocator = null)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AppendHierarchy(SuperElementHierarchyNode node, StringBuilder b, string prefix, string indent = "")
        {
        }
    }
}
