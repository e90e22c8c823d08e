/*
 * Loads a super element model from a file named relative to a directory and reports its size,
 * bounds, hierarchy and translation in the chosen length unit. Load resolves the file to a full
 * path and shares models through a caller-supplied dictionary, so each file is read once however
 * many instances name it. The counts and bounds visit every super element by traversing the
 * hierarchy, and they yield zero, empty or default until a model is present. The units reach XML
 * only as invariant-culture text, through LengthUnitX and MassUnitX.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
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
        /// <summary>
        /// Null until set by the constructor or by Load; every query checks it first.
        /// </summary>
        private SuperElementModel model;
        private string fileName;
        private string source;
        private Length lengthUnit;
        private Mass massUnit;
        private Direction3D? translation;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FemModel()
        {
            // Metre and kilogram are the defaults, so XML without unit attributes keeps these
            // units.
            lengthUnit = Length.Metre;
            massUnit = Mass.Kilogram;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FemModel(SuperElementModel model) : this()
        {
            this.model = model;
        }

        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return fileName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                fileName = value;
            }
        }

        public string Source
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return source;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                source = value;
            }
        }

        [XmlIgnore]
        public Length LengthUnit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lengthUnit;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lengthUnit = value;
            }
        }

        [XmlIgnore]
        public Mass MassUnit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => massUnit;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                massUnit = value;
            }
        }

        /// <summary>
        /// The length unit as text, for serialization only.
        /// </summary>
        [XmlAttribute("LengthUnit")]
        public string LengthUnitX
        {
            // Written and parsed with the invariant culture, so the attribute text does not depend
            // on the machine's locale.
            get => lengthUnit.ToString("R", CultureInfo.InvariantCulture);
            set => lengthUnit = Length.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The mass unit as text, for serialization only.
        /// </summary>
        [XmlAttribute("MassUnit")]
        public string MassUnitX
        {
            get => massUnit.ToString("R", CultureInfo.InvariantCulture);
            set => massUnit = Mass.Parse(value, CultureInfo.InvariantCulture);
        }

        public Direction3D? Translation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return translation;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                translation = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rectangle3D GetBounds()
        {
            // Starts empty and grows by the union of each super element's node coordinates after
            // its own transform, so every placement of a shared super element adds to the box.
            var bounds = OBBEBEX.One.Geometry.Rect3D.Empty;
            model?.TraverseSuperElements((node, se, transform) =>
                OBBEBEX.One.Geometry.Rect3D.Union(ref bounds, OBBEBEX.One.Geometry.Rect3D.Union(se.NodeCoordinates.Select(transform.Transform))));
            // A missing model gives the default rectangle, not an empty box tagged with the unit.
            return model == null ? default : new Rectangle3D(bounds, lengthUnit);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetHierarchy(string prefix, string indent = "")
        {
            var b = new StringBuilder();
            if (model != null)
                AppendHierarchy(model.Hierarchy, b, prefix, indent);
            return b.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Vector3D GetTranslation()
        {
            // An absent or undefined translation gives the default vector; otherwise each
            // component is converted to lengthUnit.
            return translation.HasValue && !Direction3D.IsUndefined(translation.Value)
                ? new Vector3D(translation.Value.X.ConvertTo(lengthUnit), translation.Value.Y.ConvertTo(lengthUnit), translation.Value.Z.ConvertTo(lengthUnit))
                : default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SuperElementModel GetModel()
        {
            return model;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNumberOfElements()
        {
            return Count(se => se.Elements.Count);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNumberOfNodes()
        {
            return Count(se => se.Nodes.Count);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNumberOfPlates()
        {
            // An element that is both a Panel and a Solid counts only as a solid, so plates and
            // solids never count the same element twice.
            return Count(se => se.Elements.Count(e => e is Panel && !(e is Solid)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNumberOfSolids()
        {
            return Count(se => se.Elements.Count(e => e is Solid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Load(string directory, Dictionary<string, SuperElementModel> models, string description, IResourceLocator resourceLocator = null)
        {
            // An existing model wins: this returns true without reading the file or setting
            // source. With no file name there is nothing to load, so it returns false.
            if (model != null)
                return true;
            if (string.IsNullOrEmpty(fileName))
                return false;
            // A null directory resolves the name against the current directory. The full path is
            // the dictionary key, so different spellings of one file share a model.
            var path = Path.GetFullPath(Path.Combine(directory ?? string.Empty, fileName));
            // On a hit, TryGetValue assigns the cached model directly. On a miss it leaves model
            // null, and if SuperElementModel.Load then throws, model stays null and nothing is
            // cached.
            if (!models.TryGetValue(path, out model))
            {
                model = SuperElementModel.Load(new FileProvider(path));
                models[path] = model;
            }
            source = path;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return fileName ?? string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AppendHierarchy(SuperElementHierarchyNode node, StringBuilder b, string prefix, string indent = "")
        {
            // Each level adds two spaces: the root gets indent, a child indent plus "  ", and a
            // grandchild indent plus four spaces.
            b.Append(indent).Append(prefix).Append(node.SuperElementType).AppendLine();
            foreach (var child in node.Children)
                AppendHierarchy(child, b, prefix, indent + "  ");
        }

        /// <summary>
        /// The count summed over the super elements as the hierarchy places them.
        /// </summary>
        private int Count(System.Func<SuperElement, int> count)
        {
            // The lambda adds to n once for each super element the traversal visits. A super
            // element with 10 elements placed twice adds 20.
            var n = 0;
            model?.TraverseSuperElements((node, se, transform) => n += count(se));
            return n;
        }

        /// <summary>
        /// Serves the files of a super element model: the top level file named, the others beside it
        /// under the same name with their type number (xxxT1.FEM, xxxT2.FEM, ...).
        /// </summary>
        private class FileProvider : ISuperElementProvider
        {
            private readonly string prefix;
            private readonly string extension;
            private readonly string path;

            public FileProvider(string path)
            {
                this.path = path;
                extension = Path.GetExtension(path);
                var name = Path.Combine(Path.GetDirectoryName(path) ?? string.Empty, Path.GetFileNameWithoutExtension(path));
                // The greedy group ends at the last non-digit, so "dir\abcT12" gives prefix
                // "dir\abcT" and top number 12. A name with no trailing digits gives a null prefix
                // and number 1.
                var match = Regex.Match(name, @"^(.*\D)(\d+)$");
                prefix = match.Success ? match.Groups[1].Value : null;
                TopLevelSuperElementNumber = match.Success ? int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) : 1;
            }

            public int TopLevelSuperElementNumber { get; }

            public Stream OpenElement(int superElementNumber) => File.OpenRead(GetLocation(superElementNumber));

            public string GetLocation(int superElementNumber) =>
                prefix == null || superElementNumber == TopLevelSuperElementNumber ? path : prefix + superElementNumber + extension;
        }
    }
}
