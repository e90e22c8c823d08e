/*
 * Converts a Sesam truss element into a Nastran CROD between its two mapped end grids, plus a PROD
 * with the section area and material. The material and property ids come from the element's
 * Gelref1, and the area comes from the Gbeamg with the same GEONO.
 */
using System;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements
{
    public class TrussConverter
    {
        private readonly SesamNodesNumbering nodesNumbering;

        public TrussConverter(SesamNodesNumbering nodesNumbering)
        {
            this.nodesNumbering = nodesNumbering;
        }

        public void ConvertTrussElement(Gelmnt1 gelmnt1, SesamModelWrapper sesam, NastranModelWrapper nastran)
        {
            Gelref1 gelref1 = sesam.GetElementPropertyReference(Convert.ToInt32(gelmnt1.IdInternal));

            int matno = Convert.ToInt32(gelref1.MATNO);
            int propertyId = Convert.ToInt32(gelref1.GEONO);
            Gbeamg profileProperties = sesam.GetProfileProperties(propertyId);

            // Both values are fixed at zero here, so the PROD gets ix = 0 and SaveRodProperty
            // never sets C.
            double Ix = 0;
            double wx = 0;
            var crod = new Crod(gelmnt1.IdExternal, propertyId, nodesNumbering.GetTargetId(gelmnt1.InternalNodes[0]),
                nodesNumbering.GetTargetId(gelmnt1.InternalNodes[1]));
            nastran.AddCard(crod);

            SaveRodProperty(propertyId, profileProperties.AREA, matno, Ix, wx, nastran);
        }

        public void SaveRodProperty(int propertyId, double area, int materialId, double ix, double wx,
            NastranModelWrapper nastran)
        {
            var prod = new Prod(propertyId, materialId, area, ix, 0);
            // C is set to ix / wx only when wx is above 1e-7, which avoids dividing by zero.
            // Example: ix = 2 and wx = 0.5 give C = 4.
            if (wx > 1e-07)
            {
                prod.C = ix / wx;
            }

            nastran.AddProdIfNotDefined(prod);
        }
    }
}
