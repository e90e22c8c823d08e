/*
 * Converts a CROD element with its PROD property by rewriting both as beam cards and handing them
 * to the CBEAM/PBEAML converter with BeamType.Rod. The rod becomes a CBEAM on the same two grids.
 * The PROD area becomes a solid round ROD section of equal area, so the area is the only section
 * value carried over from the property.
 */
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements.Base;
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements.Cbeam;
using OBBEBEX.One.Geometry;
using System;
using GALDALOR.Sesam.Converters.NastranToSesam.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements.Crod
{
    public class CrodWithProdConverter : IElementWithPropertiesConverter<Nastran.Bdf.Elements.LineElements.Crod, Nastran.Bdf.Elements.LineElements.Prod>
    {
        /// <summary>
        /// Beam converter that receives the rewritten cards together with the Sesam model; this
        /// class itself writes nothing to the model.
        /// </summary>
        private readonly CbeamWithPbeamlConverter converter;
        private readonly NastranNodes nodesNumbering;

        public CrodWithProdConverter(CbeamWithPbeamlConverter converter, NastranNodes nodesNumbering)
        {
            this.converter = converter;
            this.nodesNumbering = nodesNumbering;
        }

        public void ConvertAndAddElement(Nastran.Bdf.Elements.LineElements.Crod element, Nastran.Bdf.Elements.LineElements.Prod property, NastranObjectModel nastran, SesamObjectModel sesam, IVectorFromPoints vectorFromPoints, LoggerBase logger)
        {
            var cbeam = ConvertElementToBeam(element);

            var pbeaml = ConvertPropertyToPbeaml(property);

            converter.ConvertBarOrBeamElement(cbeam, pbeaml, logger, nastran.GetContainer<Grid>(), sesam, BeamType.Rod);
        }

        private Nastran.Bdf.Elements.LineElements.Cbeam ConvertElementToBeam(Nastran.Bdf.Elements.LineElements.Crod element)
        {
            // A CROD supplies only ids and two grids, so the orientation argument is a
            // default-constructed Vector3D.
            return new Nastran.Bdf.Elements.LineElements.Cbeam(element.Eid, element.Pid, element.G1, element.G2, new Vector3D());
        }

        private Pbeaml ConvertPropertyToPbeaml(Nastran.Bdf.Elements.LineElements.Prod property)
        {
            var materialIdOrName = property.Mid;
            var crossSectionArea = property.AREA;
            // PBEAML does not suport area, so we need to It must convert the area to a circle with equivalent area
            var radius = Math.Sqrt(crossSectionArea / Math.PI);
            return new Pbeaml(property.Pid, materialIdOrName, "ROD", property.AdditionalName,
                new double[] { radius });
        }
    }
}
