using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.MassElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements;

public sealed class MassConverter
{
    private readonly INumbering nodesNumbering;

    public MassConverter(INumbering nodesNumbering)
    {
        this.nodesNumbering = nodesNumbering;
    }

    /// <summary>
    ///     Converts the sesam ELMNT1  CEHTYP=MASS to Nastran CONM1 or CONM2.
    /// </summary>
    /// <param name="elementId">The element identifier</param>
    /// <param name="gelmnt1">The Sesam ELMNT1 Element</param>
    /// <param name="sesamWrapper">The sesam model wrapper, used to fetch MGMASS</param>
    /// <param name="nastran">The Nastran model</param>
    /// <param name="masses">The MGMASS object for the element</param>
    public void ConvertMassElement(int elementId, Gelmnt1 gelmnt1, SesamModelWrapper sesamWrapper,
        NastranObjectModel nastran, List<Mgmass> masses)
    {
        var conm1 = nastran.GetContainer<Conm1>();
        var conm2 = nastran.GetContainer<Conm2>();
        // Needs a GELREF1 for the element, because MATNO selects the MGMASS record and TRANSNO
        // becomes the coordinate system.
        Gelref1 elementPropertyReference = sesamWrapper.GetElementPropertyReference(Convert.ToInt32(gelmnt1
            .IdInternal));
        var currMatno = Convert.ToInt32(elementPropertyReference.MATNO);

        // When no MGMASS matches the material, a new Mgmass is used in its place. Its diagonal
        // entries are then equal, so the element becomes a CONM2.
        Mgmass mgmass = GetMassPropertiesOrNew(currMatno, masses);

        var massOnX = mgmass.Mij[0, 0];
        var massOnY = mgmass.Mij[1, 1];
        var massOnZ = mgmass.Mij[2, 2];

        // Equal translational mass in X, Y and Z is written as a lumped CONM2. Any difference
        // needs the full 6x6 matrix in a CONM1. The comparison is exact floating-point equality.
        if (massOnX == massOnY && massOnY == massOnZ)
        {
            Conm2 conm2Element = ConvertToLumpedMassElement(elementId, gelmnt1, elementPropertyReference, massOnX,
                mgmass);
            conm2.Add(conm2Element);
        }
        else
        {
            Conm1 conm1Element = ConvertToCoupledMassElement(elementId, gelmnt1, elementPropertyReference, mgmass);

            conm1.Add(conm1Element);
        }
    }

    private Conm1 ConvertToCoupledMassElement(int elementId, Gelmnt1 gelmnt1,
        Gelref1 elementPropertyReference,
        Mgmass oMassProp)
    {
        Conm1 conm1 = new()
        {
            Eid = elementId,
            G = nodesNumbering.GetTargetId(gelmnt1.InternalNodes[0]),
            CID = elementPropertyReference.TRANSNO,
            Mij = (double[,])oMassProp.Mij.Clone()
        };

        return conm1;
    }

    private Conm2 ConvertToLumpedMassElement(int elementId, Gelmnt1 gelmnt1,
        Gelref1 elementPropertyReference, double massOnX, Mgmass mgmass)
    {
        // The offsets and the off-diagonal inertia are set to zero, so only the diagonal
        // rotational terms Mij[3,3], Mij[4,4] and Mij[5,5] carry over. Any coupling terms in
        // MGMASS are dropped here.
        Conm2 conm2 = new()
        {
            Eid = elementId,
            G = nodesNumbering.GetTargetId(gelmnt1.InternalNodes[0]),
            CID = elementPropertyReference.TRANSNO,
            M = massOnX,
            X1 = 0d,
            X2 = 0d,
            X3 = 0d,
            I11 = mgmass.Mij[3, 3],
            I21 = 0d,
            I22 = mgmass.Mij[4, 4],
            I31 = 0d,
            I32 = 0d,
            I33 = mgmass.Mij[5, 5]
        };

        return conm2;
    }

    /// <summary>
    ///     Fetches the mass for a element based on material. If mass cannot be found, return zero object.
    /// </summary>
    /// <param name="materialNo">The materialNo to fetch by</param>
    /// <param name="mgmasses">The collection of  to search in.</param>
    private Mgmass GetMassPropertiesOrNew(int materialNo, IEnumerable<Mgmass> mgmasses)
    {
        foreach (Mgmass mass in from mass in mgmasses
                 where mass.Matno == materialNo
                 select mass) return mass;

        return new Mgmass();
    }
}
