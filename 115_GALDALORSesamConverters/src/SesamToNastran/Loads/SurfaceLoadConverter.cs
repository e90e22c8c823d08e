/*
 * Turns SESAM BEUSLO surface loads into Nastran PLOAD4 cards. ConvertElementLoad walks the BEUSLO
 * container, reports progress and honours cancellation. It logs a warning and skips any load whose
 * element is unknown to the element numbering or is listed as not converted. Every other load goes
 * to the shell path, which takes the node count from NDOF and builds either one normal-pressure
 * PLOAD4 or one PLOAD4 per common direction through SurfaceLoadCalculator. The protected helpers
 * look up solid elements by id and set the PLOAD4 corner nodes G1 and G34 from a BEUSLO side code
 * for tetra, penta and hexa elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;
using GALDALOR.Sesam.Converters.ProgressReporting;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;
using GALDALOR.Sesam.Converters.SesamToNastran.Elements;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Loads;

/// <summary>
///     Converts one or more surface related SESAM loads
/// </summary>
public class SurfaceLoadConverter
{
    /// <summary>
    /// Created once in the constructor and shared by every load this converter handles.
    /// </summary>
    private readonly SurfaceLoadCalculator surfaceLoadCalculator;
    /// <summary>
    /// ElementsNumbering decides whether a BEUSLO element exists, and it maps the element's
    /// internal id to the Nastran element id.
    /// </summary>
    protected SesamElementsNumbering ElementsNumbering;
    protected SesamNodesNumbering NodesNumbering;

    public SurfaceLoadConverter(SesamNodesNumbering nodesNumbering, SesamElementsNumbering elementsNumbering)
    {
        NodesNumbering = nodesNumbering;
        ElementsNumbering = elementsNumbering;
        surfaceLoadCalculator = new SurfaceLoadCalculator();
    }

    /// <summary>
    /// A true result means the element is handled as 8-noded. This holds when the node array has at
    /// most 8 entries, or when every entry from index 8 to 19 is zero, so a 20-slot array filled
    /// only in its first eight slots also counts as 8-noded.
    /// </summary>
    protected bool CheckIf8Or20NodedChexa(Chexa chexa)
    {
        if (chexa.Nodes.Length <= 8)
            return true;
        for (var i = 8; i < 20; i++)
            if (chexa.Nodes[i] != 0)
                return false;

        return true;
    }

    /// <summary>
    /// Applies the same test to tetras: at most 4 entries, or zeros in slots 4 to 9, counts as
    /// 4-noded.
    /// </summary>
    protected bool CheckIf4Or10NodedCtetra(Ctetra ctetra)
    {
        if (ctetra.Nodes.Length <= 4)
            return true;
        for (var i = 4; i < 10; i++)
            if (ctetra.Nodes[i] != 0)
                return false;

        return true;
    }

    /// <summary>
    ///     Setting corner nodes for surface pressure on four noded ctetra element
    /// </summary>
    protected static void SetPload4ForCtetra4Noded(Ctetra ctetra, Pload4 pload4, Beuslo beuslo)
    {
        // SIDE is matched against the codes 1, 10, 100 and 1000, and any other value leaves pload4
        // untouched. Compared with the 10-noded variant, the node pairs for codes 1 and 10 are
        // swapped, while codes 100 and 1000 give the same pairs.
        switch (beuslo.SIDE)
        {
            case 10:
                pload4.G1 = ctetra.Nodes[0];
                pload4.G34 = ctetra.Nodes[3];
                break;
            case 1:
                pload4.G1 = ctetra.Nodes[0];
                pload4.G34 = ctetra.Nodes[2];
                break;
            case 1000:
                pload4.G1 = ctetra.Nodes[1];
                pload4.G34 = ctetra.Nodes[0];
                break;
            case 100:
                pload4.G1 = ctetra.Nodes[2];
                pload4.G34 = ctetra.Nodes[1];
                break;
        }
    }

    /// <summary>
    ///     Setting corner nodes for surface pressure on ten noded ctetra element
    /// </summary>
    protected static void SetPload4ForCtetra10Noded(Ctetra ctetra, Pload4 pload4, Beuslo beuslo)
    {
        switch (beuslo.SIDE)
        {
            case 1:
                pload4.G1 = ctetra.Nodes[0];
                pload4.G34 = ctetra.Nodes[3];
                break;
            case 10:
                pload4.G1 = ctetra.Nodes[0];
                pload4.G34 = ctetra.Nodes[2];
                break;
            case 1000:
                pload4.G1 = ctetra.Nodes[1];
                pload4.G34 = ctetra.Nodes[0];
                break;
            case 100:
                pload4.G1 = ctetra.Nodes[2];
                pload4.G34 = ctetra.Nodes[1];
                break;
        }
    }

    /// <summary>
    ///     Setting corner nodes for surface pressure on twenty noded chexa element
    /// </summary>
    protected static void SetPload4ForChexa20Noded(Chexa chexa, Pload4 pload4, Beuslo beuslo)
    {
        // Each of the six side codes picks a pair of corner nodes for G1 and G34, and an unmatched
        // SIDE leaves pload4 unchanged. The 8-noded variant uses the same six node pairs but
        // assigns them to different codes; for example, the pair (0, 5) is code 1000 here and
        // 10000 there.
        switch (beuslo.SIDE)
        {
            case 1000:
                pload4.G1 = chexa.Nodes[0];
                pload4.G34 = chexa.Nodes[5];
                break;
            case 100:
                pload4.G1 = chexa.Nodes[3];
                pload4.G34 = chexa.Nodes[6];
                break;
            case 10:
                pload4.G1 = chexa.Nodes[0];
                pload4.G34 = chexa.Nodes[2];
                break;
            case 10000:
                pload4.G1 = chexa.Nodes[1];
                pload4.G34 = chexa.Nodes[6];
                break;
            case 1:
                pload4.G1 = chexa.Nodes[5];
                pload4.G34 = chexa.Nodes[7];
                break;
            case 100000:
                pload4.G1 = chexa.Nodes[4];
                pload4.G34 = chexa.Nodes[3];
                break;
        }
    }

    /// <summary>
    ///     Setting corner nodes for surface pressure on eight noded chexa element
    /// </summary>
    protected static void SetPload4ForChexa8Noded(Chexa chexa, Pload4 pload4, Beuslo beuslo)
    {
        // Here code 1 gives nodes 0 and 2, which code 10 gives for the 20-noded element.
        switch (beuslo.SIDE)
        {
            case 10000:
                pload4.G1 = chexa.Nodes[0];
                pload4.G34 = chexa.Nodes[5];
                break;
            case 100:
                pload4.G1 = chexa.Nodes[3];
                pload4.G34 = chexa.Nodes[6];
                break;
            case 1:
                pload4.G1 = chexa.Nodes[0];
                pload4.G34 = chexa.Nodes[2];
                break;
            case 1000:
                pload4.G1 = chexa.Nodes[1];
                pload4.G34 = chexa.Nodes[6];
                break;
            case 100000:
                pload4.G1 = chexa.Nodes[5];
                pload4.G34 = chexa.Nodes[7];
                break;
            case 10:
                pload4.G1 = chexa.Nodes[4];
                pload4.G34 = chexa.Nodes[3];
                break;
        }
    }

    /// <summary>
    /// The face is chosen by SIDE together with NDOF. Codes 1 and 10 with NDOF 3 or 6 set only G1,
    /// while codes 100, 1000 and 10000 with NDOF 4 or 8 set both G1 and G34. Any other combination
    /// leaves pload4 unchanged.
    /// </summary>
    protected static void SetPload4ForCpenta(Cpenta cpenta, Pload4 pload4, Beuslo beuslo)
    {
        if (beuslo.SIDE == 10 && beuslo.NDOF == 3 || beuslo.SIDE == 10 && beuslo.NDOF == 6)
        {
            pload4.G1 = cpenta.Nodes[1];
            return;
        }

        if (beuslo.SIDE == 1 && beuslo.NDOF == 3 || beuslo.SIDE == 1 && beuslo.NDOF == 6)
        {
            pload4.G1 = cpenta.Nodes[4];
            return;
        }

        if (beuslo.SIDE == 100 && beuslo.NDOF == 4 || beuslo.SIDE == 100 && beuslo.NDOF == 8)
        {
            pload4.G1 = cpenta.Nodes[1];
            pload4.G34 = cpenta.Nodes[3];
            return;
        }

        if (beuslo.SIDE == 1000 && beuslo.NDOF == 4 || beuslo.SIDE == 1000 && beuslo.NDOF == 8)
        {
            pload4.G1 = cpenta.Nodes[0];
            pload4.G34 = cpenta.Nodes[5];
            return;
        }

        if (beuslo.SIDE == 10000 && beuslo.NDOF == 4 || beuslo.SIDE == 10000 && beuslo.NDOF == 8)
            //Note: ctetra also reverser the nodes for beuslo on solid pressure.
            //This is not currently addressed in this converter. Therefore, the top layer pressure might have the wrong sign.
        {
            pload4.G1 = cpenta.Nodes[2];
            pload4.G34 = cpenta.Nodes[4];
        }
    }

    /// <summary>
    /// Each of these lookups returns the first element whose Eid equals the BEUSLO's ELNO as given,
    /// or null when none matches.
    /// </summary>
    protected Ctetra GetCtetraElement(List<Ctetra> ctetraList, Beuslo beuslo)
    {
        return ctetraList.FirstOrDefault(ctetra => ctetra.Eid == beuslo.ELNO);
    }

    protected Cpenta GetCpentaElement(List<Cpenta> cpentaList, Beuslo beuslo)
    {
        return cpentaList.FirstOrDefault(cpenta => cpenta.Eid == beuslo.ELNO);
    }

    protected Chexa GetChexaElement(List<Chexa> chexaList, Beuslo beuslo)
    {
        return chexaList.FirstOrDefault(chexa => chexa.Eid == beuslo.ELNO);
    }

    /// <summary>
    ///     Converts element distributed pressure loads on BEUSLO form.
    ///     Nastran has distributed pressure loads in two different forms: PLOAD4 form and PLOADX form. PLOAD4 form defines pressure
    ///     magnitudes on the element nodes. PLOADX form like in BEUSLO defines pressures by its component values as defined by the
    ///     element's directory flag.
    /// </summary>
    /// <param name="beusloList">the beuslo list that should be converted.</param>
    /// <param name="pload4List">the output container of converted loads in the nastran data object model</param>
    public void ConvertElementLoad(CardContainer<Beuslo> beusloList, List<Pload4> pload4List,
        List<Cpenta> cpentaList,
        List<Chexa> chexaList, List<Ctetra> ctetraList, List<Gelmnt1> notConvertedElements, IProgressListener progress,
        LoggerBase logger)
    {
        int total = beusloList.Count;
        // Check the progress after processing the total/150th number of loads
        int steps = total / 150;
        // With 300 loads, steps is 2, so progress is reported at every second load. Fewer than 150
        // loads gives 0, which is raised to 1 so that the modulo below never divides by zero.
        if (steps < 1) steps = 1;

        var convertedCount = 0;
        foreach (var beuslo in beusloList)
        {
            convertedCount++;
            if (convertedCount % steps == 0)
            {
                progress.UpdateProgress("Converting Pressure Load no " + convertedCount + " of " + total, 55);
                // Returning here leaves in pload4List the PLOAD4 cards that were already added.
                if (progress.CancelRequested)
                    return;
            }

            try
            {
                var elemId = beuslo.ELNO;
                // An id unknown to the numbering is reported before the not-converted list is
                // searched. In both cases the load is only logged and the loop moves on to the
                // next card.
                if (!ElementsNumbering.Exists(elemId))
                {
                    var lineNumber = beusloList.GetLineNumber(beuslo);
                    logger.Warn(this,
                        "BEUSLO for element id {0} at line {1} cannot be converted. Reason: Element does not exist.",
                        elemId, lineNumber);
                }
                else if (notConvertedElements.Exists(item => item.IdInternal == elemId))
                {
                    var lineNumber = beusloList.GetLineNumber(beuslo);
                    logger.Warn(this,
                        "BEUSLO for element id {0} at line {1} cannot be converted. Reason: Element has not been converted.",
                        elemId, lineNumber);
                }
                else
                {
                    IEnumerable<Pload4> beusloCompForm = ConvertBeusloForShellElements(logger, beuslo, elemId);
                    pload4List.AddRange(beusloCompForm);
                }
            }
            catch (Exception e)
            {
                // Any failure stops the whole loop and is rethrown, wrapped together with the card
                // and its container. This includes the NotSupportedException raised for an
                // unsupported node count.
                throw new CardConversionException<Beuslo>(beuslo, beusloList, e);
            }
        }
    }

    private IEnumerable<Pload4> ConvertBeusloForShellElements(LoggerBase logger, Beuslo beuslo, int elementIdInternal)
    {
        var rloads = beuslo.RLOAD;
        var loadCase = beuslo.LLC;
        var loadType = beuslo.LOTYP;
        // PLOAD4 cards carry this Nastran target id rather than the internal ELNO.
        var elementId = ElementsNumbering.GetTargetId(elementIdInternal);

        // LOTYP 2 or -2 marks the component form, in which NDOF holds three values per node; for
        // example, NDOF 12 gives 4 nodes.
        var isComponent = Math.Abs(loadType) == 2;
        var numNodes = GetNumberOfNodes(beuslo, isComponent);
        // The node count is computed first, but a LOTYP of 3 returns an empty result with a
        // warning before any node map is built.
        if (loadType == 3)
        {
            logger.Warn(this,
                "Conversion of hydropressure dummy loads is not supported. Found on load case id = " + beuslo.LLC + ".");
            return Array.Empty<Pload4>();
        }

        // Node counts other than 3, 4, 6 or 8 throw here.
        List<NodeMapElement> nodeMap = Elements.ElementsMap.CreateNodeMapForElementType(numNodes);
        if (!isComponent)
            return BeusloToPload4ForShellElements(numNodes, rloads, nodeMap, elementId, loadCase);

        return BeusloCompFormToPload4ForShellElements(rloads, nodeMap, elementId, loadCase);
    }

    private IEnumerable<Pload4> BeusloCompFormToPload4ForShellElements(List<double> rloads, List<NodeMapElement> nodeMap,
        int elementId, int loadCase)
    {
        // The calculator groups the per-node components by direction. Each group becomes one
        // PLOAD4 that carries its corner pressures in the group's order along with the direction
        // vector.
        IEnumerable<KeyValuePair<Vector3D, PressureInNode[]>> directionPInPairs =
            surfaceLoadCalculator.GetPInCornersInCommonDirection(rloads, nodeMap);

        return directionPInPairs.Select(pressInDir =>
            new Pload4(elementId, loadCase, ConvertToPressureInCorners(pressInDir.Value), pressInDir.Key));
    }

    private IEnumerable<Pload4> BeusloToPload4ForShellElements(int numNodes, List<double> rloads,
        List<NodeMapElement> nodeMap, int elementId, int loadCase)
    {
        double[] pressureInNodesOrderedForNastran;
        // 6- and 8-noded shells get their pressures from the calculator. 3- and 4-noded ones copy
        // the first numNodes values of RLOAD in order, so RLOAD must hold at least that many
        // values.
        if (Is2NdDegree(numNodes))
            pressureInNodesOrderedForNastran =
                surfaceLoadCalculator.GetArrayPInNormalFormFor2NdDegreeShellElements(rloads, nodeMap);
        else
        {
            //Used for tria and quad
            pressureInNodesOrderedForNastran = new double[numNodes];

            for (var i = 0; i < numNodes; i++)
                pressureInNodesOrderedForNastran[i] = rloads[i];
        }

        return new[]
            { new Pload4(elementId, loadCase, pressureInNodesOrderedForNastran) };
    }

    private static int GetNumberOfNodes(Beuslo beuslo, bool isComponent)
    {
        if (!isComponent)
            return beuslo.NDOF;

        // Integer division, so the component form assumes NDOF is a multiple of three.
        return beuslo.NDOF / 3;
    }

    private static bool Is2NdDegree(int numNodes)
    {
        // Counts of 6 and 8 are treated as second degree, and counts of 3 and 4 as first degree.
        return numNodes >= 6;
    }

    private static double[] ConvertToPressureInCorners(IEnumerable<PressureInNode> pressureInNodes)
    {
        // Keeps only the pressure of each node, in input order.
        return pressureInNodes.Select((node, i) => node.Pressure).ToArray();
    }

    /// <summary>
    /// Each non-null element sets G1 and G34 in turn, first the penta, then the hexa, then the
    /// tetra. When more than one is passed, a later call overwrites the fields an earlier one set.
    /// </summary>
    private void SetFaceForSolid(Ctetra ctetra, Chexa chexa, Cpenta cpenta, Pload4 pload4, Beuslo beuslo)
    {
        //Note: Ctetra returns reverse sign also for beuslo on solid pressures.
        //This is not currently addressed in this converter. Therefore, the top layer pressure might have the wrong sign.
        if (cpenta != null) SetPload4ForCpenta(cpenta, pload4, beuslo);

        // The 8-noded table is used whenever the slots beyond the eighth node are empty.
        if (chexa != null)
            if (CheckIf8Or20NodedChexa(chexa))
                SetPload4ForChexa8Noded(chexa, pload4, beuslo);
            else
                SetPload4ForChexa20Noded(chexa, pload4, beuslo);

        if (ctetra != null)
        {
            if (CheckIf4Or10NodedCtetra(ctetra))
                SetPload4ForCtetra4Noded(ctetra, pload4, beuslo);
            else
                SetPload4ForCtetra10Noded(ctetra, pload4, beuslo);
        }
    }
}
