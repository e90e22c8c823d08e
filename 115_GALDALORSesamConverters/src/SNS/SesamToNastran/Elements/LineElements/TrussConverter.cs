/*
 * Turns a Sesam truss element into a Nastran CROD plus a PROD. The element's GELREF1 supplies the
 * material and geometry numbers, the GBEAMG for that geometry supplies the area, and both end
 * nodes are renumbered through SesamNodesNumbering. The geometry number also serves as the PROD
 * property id.
 */
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using System;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements
{
    public class TrussConverter
    {
        private readonly SesamNodesNumbering nodesNumbering;

        public TrussConverter(SesamNodesNumbering nodesNumbering)
        {
            this.nodesNumbering = nodesNumbering;
        }


        public void ConvertTrussElement(GELMNT1 gelmnt1, SesamModelWrapper sesam, NastranModelWrapper nastran)
        {
            GELREF1 gelref1 = sesam.GetElementPropertyReference(Convert.ToInt32(gelmnt1.ELNO));

            int materialId = Convert.ToInt32(gelref1.MATNO);
            int profileId = Convert.ToInt32(gelref1.GEONO);

            //Read General Profile
            SesamModel.Sections.GBEAMG profileProperty = sesam.GetProfileProperties(profileId);
            // Both stay 0, so the PROD gets a zero torsion constant and SaveRodProperty does not
            // set C.
            double ix = 0;
            double wx = 0;

            Crod crod = new Crod(gelmnt1.ELNOX, profileId, nodesNumbering.GetTargetId(gelmnt1.InternalNodes[0]), nodesNumbering.GetTargetId(gelmnt1.InternalNodes[1]));
            nastran.AddCard(crod);

            SaveRodProperty(profileId, profileProperty.AREA, materialId, ix, wx, nastran);
        }

        public void SaveRodProperty(int propertyId, double area, int materialId, double ix, double wx, NastranModelWrapper nastran)
        {
            Prod prod = new Prod(propertyId, materialId, area, ix, 0);
            // C is set only when wx exceeds 1e-7, so a zero or tiny wx never divides; for example,
            // ix 2.0 and wx 0.5 give C 4.0.
            if(wx > 1e-7)
                prod.C = ix / wx;
            nastran.AddProdIfNotDefined(prod);
        }
    }
}
