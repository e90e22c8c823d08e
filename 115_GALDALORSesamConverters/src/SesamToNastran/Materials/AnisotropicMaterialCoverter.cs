/*
 * Converts SESAM anisotropic materials into Nastran cards: MORSMEL shell materials become MAT2 and
 * MORSSOL solid materials become MAT9. For shells, it also creates one CORD2R per distinct
 * normalized Q1–Q3 direction and sets the MCID of every element whose PSHELL uses that material to
 * it. Elements are grouped by material once, before the loop. New coordinate systems get ids above
 * the current highest CID and are appended only after all materials are converted. Any failure is
 * rethrown wrapped with the offending card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.Isotropic;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Materials;

internal class AnisotropicMaterialCoverter
{
    public static void ConvertAnisotropicShellMaterial(
        CardContainer<Morsmel> morsmelsToConvert,
        CardContainer<Pshell> shellProperties,
        IList<ElementWithProperty> elements,
        List<Mat2> mat2Cards,
        List<Cord2R> cord2rCards,
        LoggerBase logger)
    {
        Dictionary<int, List<ElementWithProperty>> materialCodeToElementCard = CacheElementsByMaterialId(elements, shellProperties, logger);

        // CreateCord2R increments before assigning, so new ids start at the highest existing CID
        // plus one, or at 1 when there are none.
        int currentCordIndex = cord2rCards.Any() ? cord2rCards.Max(cord => cord.CID) : 0;
        // Keyed by the normalized direction, so materials sharing a direction share one coordinate
        // card.
        Dictionary<Vector3D, Cord2R> auxiliaryCoordinateSystemToCoordinateCard = new Dictionary<Vector3D, Cord2R>();

        foreach (Morsmel originalMorsmel in morsmelsToConvert)
        {
            try
            {
                Mat2 morsmelMat2 = MorsmelToMat2(originalMorsmel);
                mat2Cards.Add(morsmelMat2);

                Cord2R cord2R = CreateCord2R(ref currentCordIndex, originalMorsmel, auxiliaryCoordinateSystemToCoordinateCard);

                // Elements are found by MAT2 Mid, which is the MORSMEL Matno; if two MORSMELs
                // share a number, the later one sets the final Mcid.
                if (materialCodeToElementCard.TryGetValue(morsmelMat2.Mid, out List<ElementWithProperty> elementCards))
                {
                    elementCards.ForEach(element => element.Mcid = cord2R.CID);
                }
            }
            catch (Exception e)
            {
                throw new CardConversionException<Morsmel>(originalMorsmel, morsmelsToConvert, e);
            }
        }

        // New systems are appended only after the loop, so cord2rCards does not change while
        // materials are converted.
        foreach (Cord2R cord2R in auxiliaryCoordinateSystemToCoordinateCard.Values)
        {
            cord2rCards.Add(cord2R);
        }
    }

    private static Cord2R CreateCord2R(ref int id, Morsmel morsmel, Dictionary<Vector3D, Cord2R> cord2RCardsToAdd)
    {
        // Normalizing makes parallel directions of different length share a key. Example: (0, 0,
        // 2) and (0, 0, 5) both become (0, 0, 1).
        var auxiliaryCoordinatesSystem = new Vector3D(morsmel.Q1, morsmel.Q2, morsmel.Q3);
        auxiliaryCoordinatesSystem = auxiliaryCoordinatesSystem.Normalized();
        if (!cord2RCardsToAdd.TryGetValue(auxiliaryCoordinatesSystem, out Cord2R cord))
        {
            id++;
            cord = new Cord2R(id, auxiliaryCoordinatesSystem);
            cord2RCardsToAdd.Add(auxiliaryCoordinatesSystem, cord);
        }

        return cord;
    }

    private static Dictionary<int, List<ElementWithProperty>> CacheElementsByMaterialId(IList<ElementWithProperty> elements, CardContainer<Pshell> shellProperties, LoggerBase logger)
    {
        // ToDictionary throws if two PSHELL cards share a Pid.
        Dictionary<int, Pshell> pshellById = shellProperties.ToDictionary(shell => shell.Pid);

        var elementCardsByMatId = new Dictionary<int, List<ElementWithProperty>>();

        foreach (ElementWithProperty element in elements)
        {
            if (pshellById.TryGetValue(element.Pid, out Pshell pshell))
            {
                int matId = pshell.Mid;
                if (!elementCardsByMatId.ContainsKey(matId))
                {
                    elementCardsByMatId[matId] = new List<ElementWithProperty>();
                }

                elementCardsByMatId[matId].Add(element);
            }
            else
            {
                // Elements without a matching PSHELL are left out of the map, so their Mcid is not
                // changed.
                logger += "Failed to find property for an Element when calculating material coordinate system.";
            }
        }

        return elementCardsByMatId;
    }

    private static Mat2 MorsmelToMat2(Morsmel morsmel)
    {
        // Gij takes the six independent terms of the symmetric 3×3 matrix in the order 11, 12, 13,
        // 22, 23, 33, read from the lower triangle. GE is the mean of the two damping values.
        // Example: 0.02 and 0.04 give 0.03.
        Mat2 mat2 = new Mat2
        {
            Mid = morsmel.Matno,
            Gij =
            {
                morsmel.D11,
                morsmel.D21,
                morsmel.D31,
                morsmel.D22,
                morsmel.D32,
                morsmel.D33
            },
            RHO = morsmel.RHO,
            A1 = morsmel.ALPHA1,
            A2 = morsmel.ALPHA2,
            A3 = 0.0,
            TREF = 0.0,
            GE = (morsmel.DAMP1 + morsmel.DAMP2) / 2,
            ST = 0,
            SC = 0,
            SS = 0,
            MCSID = 0
        };
        return mat2;
    }

    public static void ConvertAnisotropicSolidMaterial(CardContainer<Morssol> morssolsToConvert, List<Mat9> mat9Cards, LoggerBase logger)
    {
        // Records whether any material had a TRANSNO, so the general direction warning is written
        // at most once, after the loop.
        var hasTranslationNo = false;
        foreach (Morssol morssol in morssolsToConvert)
        {
            Morssol originalMorssol = morssol;
            try
            {
                Mat9 card = MorssolToMat9(originalMorssol);
                mat9Cards.Add(card);
                if (originalMorssol.TRANSNO > 0)
                {
                    hasTranslationNo = true;
                    logger.Warn(message: "Anisotropy material " + originalMorssol.Matno + " has translation number: " + originalMorssol.TRANSNO);
                }
            }
            catch (Exception e)
            {
                throw new CardConversionException<Morssol>(originalMorssol, morssolsToConvert, e);
            }
        }

        if (hasTranslationNo)
        {
            logger.Warn(message: "Direction of Anisotropy material is assumed to be along Global axes. Other directions are not yet covered by translator.");
        }
    }

    private static Mat9 MorssolToMat9(Morssol morssol)
    {
        // Gij holds the 21 independent terms of the symmetric 6×6 matrix row by row from the upper
        // triangle, read through the lower one. Ai has three expansion coefficients and three
        // zeros, and GE is the mean of the three damping values.
        return new Mat9
        {
            Mid = morssol.Matno,
            Gij =
            {
                morssol.D11,
                morssol.D21,
                morssol.D31,
                morssol.D41,
                morssol.D51,
                morssol.D61,
                morssol.D22,
                morssol.D32,
                morssol.D42,
                morssol.D52,
                morssol.D62,
                morssol.D33,
                morssol.D43,
                morssol.D53,
                morssol.D63,
                morssol.D44,
                morssol.D54,
                morssol.D64,
                morssol.D55,
                morssol.D65,
                morssol.D66
            },
            RHO = morssol.RHO,
            Ai =
            {
                morssol.ALPHA1,
                morssol.ALPHA2,
                morssol.ALPHA3,
                0,
                0,
                0
            },
            TREF = 0,
            GE = (morssol.DAMP1 + morssol.DAMP2 + morssol.DAMP3) / 3
        };
    }
}
