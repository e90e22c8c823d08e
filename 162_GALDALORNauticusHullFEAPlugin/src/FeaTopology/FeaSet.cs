/*
 * Collects faces and plates under one script variable name and emits the script fragments that
 * create that set, add its members and turn on inclusion of copies. The fragments are returned as
 * separate strings, so the caller must emit GetJsCode_CreateSet before the add methods for the
 * variable to exist. Each statement is wrapped between the try/catch snippets from
 * FeaGeoModelConstants.
 */
using System.Collections.Generic;
using System.Text;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    public class FeaSet
    {
        public FeaSet(string jsName, EnumFeaSetGroupBy type = EnumFeaSetGroupBy.None)
        {
            FeaSetGroupBy = type;
            JsName = jsName;
        }

        public List<FeaFace> FeaFaces { get; set; } = new List<FeaFace>();
        public List<FeaPlate> FeaPlates { get; set; } = new List<FeaPlate>();

        public List<EnumSurfaceFunctionType> FunctionTypes { get; set; } =
            new List<EnumSurfaceFunctionType>();

        public List<EnumSurfaceFunctionTypeLevel2> FunctionTypesLevel2 { get; set; } =
            new List<EnumSurfaceFunctionTypeLevel2>();

        public BoundingBox Boundary { get; set; }

        public string JsName { get; private set; }

        public EnumFeaSetGroupBy FeaSetGroupBy { get; set; }

        private string GetJs_AddEntry(string entryName)
        {
            return JsName + ".add(" + entryName + ");";
        }

        /// <summary>
        /// The set is only created when it has faces or when createSetEvenEmpty is true. Plates
        /// alone do not count, so a set holding only FeaPlates needs the flag to be declared.
        /// </summary>
        public string GetJsCode_CreateSet(bool createSetEvenEmpty = false)
        {
            if (FeaFaces.Count == 0 && !createSetEvenEmpty)
            {
                return string.Empty;
            }
            var sb = new StringBuilder();
            sb.AppendLine("//Create set: " + JsName);
            sb.Append(FeaGeoModelConstants.GenieTryCatchStart);
            sb.AppendLine(JsName + " = new Set();");
            sb.Append(FeaGeoModelConstants.GenieTryCatchEnd);
            return sb.ToString();
        }

        public string GetJsCode_AddFeaFaces()
        {
            if (FeaFaces.Count == 0)
            {
                return string.Empty;
            }
            // A list holding only null entries returns an empty string, so the header comment is
            // never written without at least one add line after it.
            if (FeaFaces.TrueForAll(f => f == null))
            {
                return string.Empty;
            }
            var sb = new StringBuilder();
            sb.AppendLine("//Add feaface into set: " + JsName);
            foreach (var face in FeaFaces)
            {
                if (face == null)
                {
                    continue;
                }
                // Every add statement gets its own try/catch wrapper, so a failure in one entry
                // stays confined to that statement.
                sb.Append(FeaGeoModelConstants.GenieTryCatchStart);
                sb.AppendLine(this.GetJs_AddEntry(face.JsName));
                sb.Append(FeaGeoModelConstants.GenieTryCatchEnd);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Emits one add line per plate in list order, and an empty list gives an empty string.
        /// </summary>
        public string GetJsCode_AddFeaPlates()
        {
            if (FeaPlates.Count == 0)
            {
                return string.Empty;
            }
            var sb = new StringBuilder();
            sb.AppendLine("//Add feaPlates into set: " + JsName);
            foreach (var feaPlate in FeaPlates)
            {
                sb.Append(FeaGeoModelConstants.GenieTryCatchStart);
                sb.AppendLine(this.GetJs_AddEntry(feaPlate.JsName));
                sb.Append(FeaGeoModelConstants.GenieTryCatchEnd);
            }
            return sb.ToString();
        }

        public string GetJsCode_IncludeCopiesInSet()
        {
            return JsName + ".IncludeCopiesInSet = true;";
        }
    }
}
