/*
 * Splits each Sesam nodal load into at most one Nastran FORCE card and at most one MOMENT card,
 * using components 1–3 for force and 4–6 for moment. Node numbers are mapped to target IDs through
 * the injected numbering. Each card stores the vector's magnitude as its intensity and its unit
 * direction as N1..N3.
 */
namespace GALDALOR.Sesam.Converters.SesamToNastran.Loads;

using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;
using System;

public class NodalLoadConverter
{
    /// <summary>
    /// Maps Sesam node numbers to the grid IDs written on the Nastran cards.
    /// </summary>
    private readonly INumbering nodesNumbering;

    public NodalLoadConverter(INumbering nodesNumbering)
    {
        this.nodesNumbering = nodesNumbering;
    }

    public void ConvertNodalLoad(CardContainer<Bnload> bnloadCards, CardContainer<Force> forceCards, CardContainer<Moment> momentCards)
    {
        // <Bnload>: NLOAD Cards to Convert
        foreach (Bnload oBnLoad in bnloadCards)
        {
            try
            {
                int externalNodeId = oBnLoad.NODENO;
                int internalNodeId = nodesNumbering.GetTargetId(externalNodeId);

                double f1 = oBnLoad.RLOAD1;
                double f2 = oBnLoad.RLOAD2;
                double f3 = oBnLoad.RLOAD3;
                double m1 = oBnLoad.RLOAD4;
                double m2 = oBnLoad.RLOAD5;
                double m3 = oBnLoad.RLOAD6;

                // Force and moment are checked separately, so a node with only moment components
                // yields only a MOMENT card.
                if (f1 != 0 || f2 != 0 || f3 != 0)
                {
                    Force force = ConvertComponentLoad<Force>(f1, f2, f3, oBnLoad, internalNodeId);
                    if (force != null)
                    {
                        forceCards.Add(force);
                    }
                }

                if (m1 != 0 || m2 != 0 || m3 != 0)
                {
                    Moment moment = ConvertComponentLoad<Moment>(m1, m2, m3, oBnLoad, internalNodeId);
                    if (moment != null)
                    {
                        momentCards.Add(moment);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a failed node lookup, is rethrown wrapped with the
                // failing card.
                throw new CardConversionException<Bnload>(oBnLoad, bnloadCards, ex);
            }
        }
    }

    /// <summary>
    /// Sid is the Sesam load case and G is the ID passed in. For components (3, 0, 4) the length is
    /// 5, so Intensity is 5 and N1..N3 are (0.6, 0, 0.8).
    /// </summary>
    private static T? ConvertComponentLoad<T>(double comp1, double comp2, double comp3, Sesam.Sif.Loads.ILoad load, int externalId) where T : Nastran.Bdf.Loads.ILoadComponent, Nastran.Bdf.Loads.IReferencingLoad, new()
    {
        Vector3D vector = new(comp1, comp2, comp3);
        double len = vector.Length;

        T? oLoad = new T()
        {
            Sid = load.LLC, // LoadCaseID
            Cid = 0, // Global coord-sys
            Intensity = len, // number to be multiplied by N1,N2,N3D
            G = externalId /* Node */
        };

        // A zero-length vector has no direction, so null is returned and the caller adds nothing.
        if (len > 0)
        {
            vector = vector.Normalized();

            oLoad!.N1 = vector.X;
            oLoad.N2 = vector.Y;
            oLoad.N3 = vector.Z;
            return oLoad;
        }

        return default;
    }
}
