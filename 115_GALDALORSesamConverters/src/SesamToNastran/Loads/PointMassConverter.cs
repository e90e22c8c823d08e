namespace GALDALOR.Sesam.Converters.SesamToNastran.Loads;

using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.MassElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Nodes;
using System;
using System.Collections.Generic;

/// <summary>
/// Converter for the Sesam point mass/inertia element, BNMASS. As Nastran doesn't have
/// a similar point mass/inertia element, this is converted to a scalar/inertia element,
/// CONM1. This is then a grounded point mass element (since the Sesam BNMASS element is
/// a grounded element), and it needs (tbc) a rigid connection to a "real" Nastran grid
/// point. Likewise, the BNMASS must (tbc) be added to a real Nastran grid point mass
/// element (GPMASS), to represent the mass on the Sesam Nodal element, as Nastran grounded
/// elements are often removed in an analysis.
/// </summary>
internal class PointMassConverter
{
    private readonly INumbering elementsNumbering;
    private readonly INumbering nodesNumbering;

    public PointMassConverter(INumbering nodesNumbering, INumbering elementsNumbering)
    {
        this.nodesNumbering = nodesNumbering;
        this.elementsNumbering = elementsNumbering;
    }

    public void ConvertNodalPointMasses(CardContainer<Bnmass> bnmasses, List<Conm1> oBdf_ConM1)
    {
        foreach (Bnmass pointmass in bnmasses)
        {
            try
            {
                // Each point mass takes a fresh element number, so every source card yields its
                // own CONM1.
                int externalId = elementsNumbering.CreateNextId();
                int internalExternaliId = elementsNumbering.GetTargetId(externalId);

                Conm1 nastran = new Conm1();
                nastran.Eid = internalExternaliId;
                nastran.G = nodesNumbering.GetTargetId(pointmass.NODENO);
                nastran.CID = 0;
                // Only the diagonal of Mij is filled, with the six Bnmass values in DOF order and
                // no coupling terms.
                nastran.Mij[0, 0] = pointmass.MASS1;
                nastran.Mij[1, 1] = pointmass.MASS2;
                nastran.Mij[2, 2] = pointmass.MASS3;
                nastran.Mij[3, 3] = pointmass.MASS4;
                nastran.Mij[4, 4] = pointmass.MASS5;
                nastran.Mij[5, 5] = pointmass.MASS6;
                oBdf_ConM1.Add(nastran);
            }
            catch (Exception ex)
            {
                throw new CardConversionException<Bnmass>(pointmass, bnmasses, ex);
            }
        }
    }
}
