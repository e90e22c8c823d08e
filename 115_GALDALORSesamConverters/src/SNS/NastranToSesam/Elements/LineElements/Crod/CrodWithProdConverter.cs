using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Materials;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using System;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Crod
{
    public class CrodWithProdConverter : IElementWithPropertiesConverter<NastranModel.Elements.LineElements.Crod, NastranModel.Elements.LineElements.Prod>
    {
        private readonly CbeamWithPbeamlConverter converter;
        private readonly NastranNodes nodesNumbering;

        public CrodWithProdConverter(CbeamWithPbeamlConverter converter, NastranNodes nodesNumbering)
        {
            this.converter = converter;
            this.nodesNumbering = nodesNumbering;
        }

        /// <summary>
        /// Converts an instance of Crod to an instance of CBEAM and passes it to CbeamWithPbeamlConverter
        /// </summary>
        /// <param name="element">An instance of Crod to convert</param>
        /// <param name="property">An instance of Prod to convert</param>
        /// <param name="logger">An instance of LoggerBase to use for conversion warnings and errors logging</param>
        /// <param name="nastran">Nastran object model</param>
        /// <param name="sesam">SESAM object model</param>
        public void ConvertAndAddElement(NastranModel.Elements.LineElements.Crod element, Prod property, NastranObjectModel nastran, SesamObjectModel sesam, LoggerBase logger)
        {
            // A rod is reshaped into a beam so the beam converter can be reused for it.
            NastranModel.Elements.LineElements.Cbeam cbeam = ConvertElementToBeam(element, nastran._arGRID);
            var pbeaml = ConvertPropertyToPbeaml(property);

            // BeamType.Rod lets the shared beam converter treat the result as a rod.
            converter.ConvertBarOrBeamElement(cbeam, pbeaml, logger, nastran._arGRID, sesam, BeamType.Rod);
        }

        /// <summary>
        /// Converts a CROD element to a CBEAM element.
        /// </summary>
        /// <param name="element">A CROD element to convert</param>
        /// <remarks>
        /// SESAM FORMAT:
        /// 11  IBEAM  IMAT  IG1  IG2  (X,Y,Z)  IOFFAP  IOFFA(X,Y,Z)  IOFFBP  IOFFB(X,Y,Z)  IOPT
        /// </remarks>
        private NastranModel.Elements.LineElements.Cbeam ConvertElementToBeam(NastranModel.Elements.LineElements.Crod element, System.Collections.Generic.List<GRID> grids)
        {
            var beamOrientation = ConvertBeamOrientation(element, grids);
            var cbeam = new NastranModel.Elements.LineElements.Cbeam(element.Eid, element.Pid, element.G1, element.G2, beamOrientation);
            return cbeam;
        }

        /// <summary>
        /// Converts the orientation of a CROD element to a vector describing orientation using
        /// two distinct coordinates.
        /// </summary>
        /// <param name="element">A CROD element to get the orientation from</param>
        /// <returns>A vector describing the orientation of the given CROD element</returns>
        protected Vector3D ConvertBeamOrientation(NastranModel.Elements.LineElements.Crod element, System.Collections.Generic.List<GRID> grids)
        {
            // Only the Z component of the rod axis is used to choose the orientation vector below.
            var elementOrientation = nodesNumbering.GetVectorBetweenPoints(element.G1, element.G2);
            
            // An axis with no Z part lies in a horizontal plane, so global Z is perpendicular to
            // it and works as the orientation vector.
            if (elementOrientation.Z == 0d)
            {
                return Vector3D.UnitZ;
            }

            // Any axis with a Z part falls back to global X; an axis exactly along X with a Z part
            // can not occur, since that needs Z to be zero.
            Vector3D result = new Vector3D(1,0,0);
            result.Normalize();

            return result;
        }

        /// <summary>
        /// Converts an instance of Prod to an instance of PBEAML
        /// </summary>
        /// <param name="property">An instance of Prod to convert</param>
        /// <returns>An instance of Pbeaml corresponding to the given instance of Prod</returns>
        private Pbeaml ConvertPropertyToPbeaml(Prod property)
        {
            // Solid circle of equal area: r = sqrt(A/π), so AREA 3.1416 gives radius 1.0; a
            // negative AREA gives NaN.
            var radius = Math.Sqrt(property.AREA / Math.PI);
            var pbeaml = new Pbeaml(property.Pid, property.Mid, "ROD", new[] { radius });
            return pbeaml;
        }
    }
}
