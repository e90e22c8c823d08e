/*
 * Describes a plate limit formed by a seam, with an optional restriction on a coordinate plane.
 * The limit holds the seam by name and may also resolve it to the seam object. A resolved seam
 * changes the script command from a quoted name to the seam's scriptable name. Copies either
 * follow the copy mapping or re-resolve the seam by name.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class PlateSeamLimit : ILimit, IScriptableLimit
    {
        public GeometryRestrictions Restriction { get; set; }

        public EnumCoordinate RestrictionCoordinatePlane { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Null when no seam with the name was found or none has been resolved yet.
        /// </summary>
        private PlateSeam _seam = null;

        public PlateSeamLimit()
        {
        }
        public PlateSeamLimit(PlateSeam seam)
        {
            Name = seam.Name;
            _seam = seam;
        }
        public PlateSeamLimit(string seamName, Panel parentPanel)
        {
            Name = seamName;
            // Only the panel's valid seams are searched, taking the first match by name; a null
            // panel leaves the seam unresolved.
            _seam = parentPanel?.GetAllValidPlateSeams().FirstOrDefault(s => s.Name == seamName);
        }
        public void SetRestriction(GeometryRestrictions restriction, EnumCoordinate plane)
        {
            Restriction = restriction;
            RestrictionCoordinatePlane = plane;
        }

        public void AddAdditionalRestriction(GeometryRestrictions restriction, EnumCoordinate plane)
        {

        }

        /// <summary>
        /// True when either part is Undefined, for example a defined restriction on an Undefined
        /// plane.
        /// </summary>
        public bool HasUndefinedRestriction()
        {
            return (Restriction == GeometryRestrictions.Undefined) ||
                    (RestrictionCoordinatePlane == EnumCoordinate.Undefined);
        }

        /// <summary>
        /// There are four forms: with a resolved seam its ScriptableName appears unquoted,
        /// otherwise Name appears in quotes, and the WithRestriction forms are used whenever
        /// Restriction is defined. Example: seam scriptable name S2 with no restriction gives
        /// CreatePlateLimit_Seam(S2).
        /// </summary>
        public string GetScriptCommand()
        {
            if (_seam != null)
            {
                if(Restriction == GeometryRestrictions.Undefined)
                {
                    return $"CreatePlateLimit_Seam({_seam.ScriptableName})";
                }
                else
                {
                    return $"CreatePlateLimit_SeamWithRestriction({RestrictionCoordinatePlane.GetScriptCommand()}, {Restriction.GetScriptCommand()}, {_seam.ScriptableName})";
                }
            }

            if (Restriction == GeometryRestrictions.Undefined)
            {
                return $"CreatePlateSeamLimit(\"{Name}\")";
            }
            else
            {
                return $"CreatePlateSeamLimitWithRestriction({RestrictionCoordinatePlane.GetScriptCommand()}, {Restriction.GetScriptCommand()}, \"{Name}\")";
            }
        }

        internal void SetSeamRelation(Panel panel)
        {
            // Searches all of the panel's seams, not only valid ones, and sets the seam to null
            // when none matches.
            _seam = panel.GetAllPlateSeams().FirstOrDefault(s => s.Name == Name);
        }

        internal PlateSeamLimit CreateCopy(TransformationInfo transInfo, ICopyMappings mapping)
        {
            PlateSeamLimit copy;

            // The mapped copy of the seam wins; otherwise the copy re-resolves by name in the
            // source seam's panel, which leaves it unresolved when the source seam was null.
            if (mapping != null && mapping.TryGetCopy(_seam, out PlateSeam plateSeam))
            {
                copy = new PlateSeamLimit(plateSeam);
            }
            else
            {
                copy = new PlateSeamLimit(Name, _seam?.Panel);
            }

            copy.RestrictionCoordinatePlane = RestrictionCoordinatePlane;
            // The restriction is transformed only for X-plane limits under a reflection about the
            // centre line; in every other case it is copied unchanged.
            if (RestrictionCoordinatePlane == EnumCoordinate.X && transInfo != null && transInfo.IsReflectionAboutCentreLine())
            {
                copy.Restriction = transInfo.TransformRelativeLimitRestriction(Restriction, transInfo.Axis);

            }
            else
            {
                copy.Restriction = Restriction;
            }

            return copy;
        }

        public override string ToString()
        {
            if(Restriction != GeometryRestrictions.Undefined)
            {
                return "PlateSeamLimit - " + Name + ", " + RestrictionCoordinatePlane.ToString() + " " + Restriction.ToString();
            }
            else
            {
                return "PlateSeamLimit - " + Name;
            }
        }
    }
}
