/*
 * Holds one structure type and the faces and stiffeners assigned to it, and emits script text for
 * it. The creation statement assigns a script variable named by JsName, and the face-assignment
 * statements refer to that variable, so the creation code has to be placed earlier in the
 * generated script. Each emitted statement is wrapped in the shared try/catch start and end
 * snippets.
 */
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    /// <summary>
    /// Geometry model describing the different types of Structures types that may exist in the FeaModel object.
    /// </summary>
    public class FeaStructureType : IFeaItem
    {
        #region Properties
        public string JsName { get; private set; }
        public string JsCode { get; private set; }

        public FeaStructureTypeEnum FeaStructureTypeEnum { get; set; }
        public List<FeaFace> FeaFaces { get; set; } = new List<FeaFace>();
        public List<FeaStiffener> FeaStiffeners { get; set; } = new List<FeaStiffener>();
        #endregion Properties

        #region Constructor
        public FeaStructureType(FeaStructureTypeEnum feaStrTypeEnum)
        {
            // The name drops the enum name's first two characters, so stVerticalGirder gives
            // ST_VerticalGirder.
            this.JsName = "ST_" + feaStrTypeEnum.ToString().Remove(0,2); //Remove prefix
            this.FeaStructureTypeEnum = feaStrTypeEnum;
        }
        #endregion Constructor

        public string GetJsCode_CreateStructureType()
        {
            var sb = new StringBuilder();

            //Convert So-called "y-girders" to Genie notation
            var strTypeString = (this.FeaStructureTypeEnum == FeaStructureTypeEnum.stVerticalGirder) ?
                FeaStructureTypeEnum.stTransverseGirder.ToString() : FeaStructureTypeEnum.ToString();

            sb.AppendLine("//Create strType: " + this.JsName);
            sb.Append(FeaGeoModelConstants.GenieTryCatchStart);

            sb.AppendLine(this.JsName + " = StructureType(" + strTypeString + ");");

            sb.Append(FeaGeoModelConstants.GenieTryCatchEnd);

            return sb.ToString();
        }

        internal string GetJsCode_AddFeaFaces()
        {
            var sb = new StringBuilder();
            sb.AppendLine("//Add faces to structureType " + JsName);

            // Each face assignment gets its own try/catch wrapper; an empty FeaFaces list yields
            // only the header comment line.
            foreach (var item in FeaFaces)
            {
                sb.Append(FeaGeoModelConstants.GenieTryCatchStart);

                sb.AppendLine(item.JsName + ".StructureType = " + this.JsName + ";");

                sb.Append(FeaGeoModelConstants.GenieTryCatchEnd);
            }
            return sb.ToString();
        }
    }
}
