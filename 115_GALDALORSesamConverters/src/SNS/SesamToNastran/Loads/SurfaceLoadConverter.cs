/*
 * Converts Sesam BEUSLO surface pressure records into Nastran PLOAD4 cards for shell elements.
 * ConvertElementLoad walks the records, reports progress and skips records whose element is
 * unknown or was not converted. It hands each remaining record to ConvertBeusloForShellElements,
 * which separates normal-form loads from component-form loads and gets per-node pressures from
 * SurfaceLoadCalculator and ElementsMap. The protected helpers find a CTETRA, CPENTA or CHEXA by
 * element id and set the PLOAD4 face grids G1 and G34 from the BEUSLO side number, choosing the
 * table by the element's node count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SolidElements;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Loads;

using GALDALOR.Sesam.Converters.SNS.SesamModel;



namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Loads
{
    public class SurfaceLoadConverter
    {
    	/// <summary>
    	/// Both numberings map Sesam ids to Nastran ids; each BEUSLO's element is checked for
    	/// existence against ElementsNumbering.
    	/// </summary>
    	protected SesamNodesNumbering NodesNumbering;
        protected SesamElementsNumbering ElementsNumbering;
	    private readonly SurfaceLoadCalculator surfaceLoadCalculator;

		public SurfaceLoadConverter(SesamNodesNumbering nodesNumbering, SesamElementsNumbering elementsNumbering)
        {
            NodesNumbering = nodesNumbering;
            ElementsNumbering = elementsNumbering;

			surfaceLoadCalculator = new SurfaceLoadCalculator();
        }

	    /// <summary>
	    /// Returns true for an 8-noded CHEXA: either the node array has at most 8 entries, or
	    /// positions 8 through 19 are all 0. Any nonzero mid-side node marks it as 20-noded.
	    /// </summary>
	    protected bool CheckIf8Or20NodedChexa(Chexa chexa)
        {
            if (chexa.Nodes.Length > 8)
                for (int i = 8; i < 20; i++)
                {
                    if (chexa.Nodes[i] != 0)
                        return false;
                }
            return true;
        }
		
		/// <summary>
		/// Returns true for a 4-noded CTETRA: either only the first 4 nodes are present, or
		/// positions 4 through 9 are all 0.
		/// </summary>
		protected bool CheckIf4Or10NodedCtetra(Ctetra ctetra)
		{
			if (ctetra.Nodes.Length > 4)
				for (int i = 4; i < 10; i++)
				{
					if (ctetra.Nodes[i] != 0)
						return false;
				}
			return true;
		}

		/// <summary>
		/// Each side number picks a face through two grid ids taken from the element's own node
		/// array, which already holds Nastran ids after renumbering. A SIDE that matches no case
		/// leaves G1 and G34 untouched.
		/// </summary>
		protected static void SetPload4ForCtetra4Noded(Ctetra ctetra, Pload4 pload4, BEUSLO beuslo)
		{
			switch (beuslo.SIDE)
			{
			    case (int)Ctetra.FaceId.FrontTriangleABDLoop:
					pload4.G1 = ctetra.Nodes[0];
					pload4.G34 = ctetra.Nodes[3];
					break;

			    case (int)Ctetra.FaceId.TopTriangleADCLoop:
					pload4.G1 = ctetra.Nodes[0];
					pload4.G34 = ctetra.Nodes[2];
					break;

			    case (int)Ctetra.FaceId.RightTriangleBDCLoop:
					pload4.G1 = ctetra.Nodes[1];
					pload4.G34 = ctetra.Nodes[0];
					break;

			    case (int)Ctetra.FaceId.BottomTriangleABCLoop:
					pload4.G1 = ctetra.Nodes[2];
					pload4.G34 = ctetra.Nodes[1];
					break;
			}
		}

		/// <summary>
		/// Uses the same node positions per face as the 4-noded table, because the corner nodes
		/// hold positions 0 to 3 in both element sizes; only the face enumeration values differ.
		/// </summary>
		protected static void SetPload4ForCtetra10Noded(Ctetra ctetra, Pload4 pload4, BEUSLO beuslo)
		{
			switch (beuslo.SIDE)
			{
				case (int)Ctetra.FaceId.FrontTriangle1256Loop:
					pload4.G1 = ctetra.Nodes[0];
					pload4.G34 = ctetra.Nodes[3];
					break;
				case (int)Ctetra.FaceId.TopTriangle1459Loop:
					pload4.G1 = ctetra.Nodes[0];
					pload4.G34 = ctetra.Nodes[2];
					break;
				case (int)Ctetra.FaceId.RightTriangle2475Loop:
					pload4.G1 = ctetra.Nodes[1];
					pload4.G34 = ctetra.Nodes[0];
					break;
				case (int)Ctetra.FaceId.BottomTriangle3687Loop:
					pload4.G1 = ctetra.Nodes[2];
					pload4.G34 = ctetra.Nodes[1];
					break;
			}
		}

		/// <summary>
		/// Face grids come from corner positions 0 to 7 only, the same positions as in the 8-noded
		/// table below; the two switches differ only in the enumeration values they match.
		/// </summary>
		protected static void SetPload4ForChexa20Noded(Chexa chexa, Pload4 pload4, BEUSLO beuslo)
		{
		    switch (beuslo.SIDE)
		    {
		        case (int)Chexa.FaceId.RightIs4568:
		            pload4.G1 = chexa.Nodes[0];
		            pload4.G34 = chexa.Nodes[5];
		            break;
		        case (int)Chexa.FaceId.FrontIs3678:
		            pload4.G1 = chexa.Nodes[3];
		            pload4.G34 = chexa.Nodes[6];
		            break;
		        case (int)Chexa.FaceId.TopIs1584:
		            pload4.G1 = chexa.Nodes[0];
		            pload4.G34 = chexa.Nodes[2];
		            break;
		        case (int)Chexa.FaceId.LeftIs2367:
		            pload4.G1 = chexa.Nodes[1];
		            pload4.G34 = chexa.Nodes[6];
		            break;
		        case (int)Chexa.FaceId.BottomIs1265:
		            pload4.G1 = chexa.Nodes[5];
		            pload4.G34 = chexa.Nodes[7];
		            break;
		        case (int)Chexa.FaceId.BackIs1234:
		            pload4.G1 = chexa.Nodes[4];
		            pload4.G34 = chexa.Nodes[3];
		            break;
		    }
		}

		protected static void SetPload4ForChexa8Noded(Chexa chexa, Pload4 pload4, BEUSLO beuslo)
		{
		    switch (beuslo.SIDE)
		    {
		        case (int)Chexa.FaceId.Right8NodedLoop:
		            pload4.G1 = chexa.Nodes[0];
		            pload4.G34 = chexa.Nodes[5];
		            break;
		        case (int)Chexa.FaceId.Front8NodedLoop:
		            pload4.G1 = chexa.Nodes[3];
		            pload4.G34 = chexa.Nodes[6];
		            break;
		        case (int)Chexa.FaceId.Top8NodedLoop:
		            pload4.G1 = chexa.Nodes[0];
		            pload4.G34 = chexa.Nodes[2];
		            break;
		        case (int)Chexa.FaceId.Left8NodedLoop:
		            pload4.G1 = chexa.Nodes[1];
		            pload4.G34 = chexa.Nodes[6];
		            break;
		        case (int)Chexa.FaceId.Bottom8NodedLoop:
		            pload4.G1 = chexa.Nodes[5];
		            pload4.G34 = chexa.Nodes[7];
		            break;
		        case (int)Chexa.FaceId.Back8NodedLoop:
		            pload4.G1 = chexa.Nodes[4];
		            pload4.G34 = chexa.Nodes[3];
		            break;
		    }
		}
		
		/// <summary>
		/// SIDE 10 and 1 are triangular faces with 3 or 6 nodes (NDOF 3 or 6) and set only G1. SIDE
		/// 100, 1000 and 10000 are quadrilateral faces with 4 or 8 nodes and set both G1 and G34.
		/// Any other SIDE and NDOF pair leaves the card as it was.
		/// </summary>
		protected static void SetPload4ForCpenta(Cpenta cpenta, Pload4 pload4, BEUSLO beuslo)
		{
			//CPENTA
			if ((beuslo.SIDE == 10 && beuslo.NDOF == 3) || (beuslo.SIDE == 10 && beuslo.NDOF == 6)) //Triangle5t 
			{
				pload4.G1 = cpenta.Nodes[1];
			}
			else if ((beuslo.SIDE == 1 && beuslo.NDOF == 3) || (beuslo.SIDE == 1 && beuslo.NDOF == 6)) //Triangle3t
			{
				pload4.G1 = cpenta.Nodes[4];
			}
			else if ((beuslo.SIDE == 100 && beuslo.NDOF == 4) || (beuslo.SIDE == 100 && beuslo.NDOF == 8)) //Quad1t
			{
				pload4.G1 = cpenta.Nodes[1];
				pload4.G34 = cpenta.Nodes[3];
			}
			else if ((beuslo.SIDE == 1000 && beuslo.NDOF == 4) || (beuslo.SIDE == 1000 && beuslo.NDOF == 8)) //Quad2t
			{
				pload4.G1 = cpenta.Nodes[0];
				pload4.G34 = cpenta.Nodes[5];
			}
			else if ((beuslo.SIDE == 10000 && beuslo.NDOF == 4) || (beuslo.SIDE == 10000 && beuslo.NDOF == 8)) //Quad3t
			{
				pload4.G1 = cpenta.Nodes[2];
				pload4.G34 = cpenta.Nodes[4];
			}
		}

		/// <summary>
		/// Returns the first CTETRA whose Eid equals the BEUSLO's ELNO, or null; the CPENTA and
		/// CHEXA lookups below do the same linear search.
		/// </summary>
		protected Ctetra GetCtetraElement(List<Ctetra> ctetraList, BEUSLO beuslo)
		{
			foreach (var ctetra in ctetraList)
			{
				if (ctetra.Eid == beuslo.ELNO)
				{
					return ctetra;
				}
			}
			return null;
		}
        protected Cpenta GetCpentaElement(List<Cpenta> cpentaList, BEUSLO beuslo)
        {
            foreach (var cpenta in cpentaList)
            {
                if (cpenta.Eid == beuslo.ELNO)
                {
                    return cpenta;
                }
            }
            return null;
        }
        protected Chexa GetChexaElement(List<Chexa> chexaList, BEUSLO beuslo)
        {
            foreach (var chexa in chexaList)
            {
                if (chexa.Eid == beuslo.ELNO)
                {
                    return chexa;
                }
            }
            return null;
        }

		
        /// <summary>
        /// Appends cards to pload4List in the order of beusloList; a cancel request ends the loop
        /// early and keeps the cards already added.
        /// </summary>
        public void ConvertElementLoad(ICollection<BEUSLO> beusloList, List<Pload4> pload4List, List<Cpenta> cpentaList, List<Chexa> chexaList,
			List<Ctetra> ctetraList, List<GELMNT1> notConvertedElements, IProgressListener progress, LoggerBase logger)
        {
			int numberOfBeusloRecords = beusloList.Count;
			// Progress is reported about 150 times. For example, 3000 records give a batch of 20,
			// so every 20th record reports; below 150 records the batch is raised to 1 and every
			// record reports.
			int notifyProgressBatchSize = numberOfBeusloRecords/150;
			if (notifyProgressBatchSize < 1)
			{
				notifyProgressBatchSize = 1;
			}
			int recordsCounter = 0;

            foreach (var beuslo in beusloList)
            {
				++recordsCounter;
				if (recordsCounter % notifyProgressBatchSize == 0)
				{
					progress.UpdateProgress("Converting Pressure Load no " + recordsCounter + " of " + numberOfBeusloRecords, 55);
					// Cancellation is checked only at these progress points, so a request is seen
					// at most one batch later.
					if(progress.CancelRequested) return;
				}

                int shellElementId = beuslo.ELNO;
                if (!ElementsNumbering.Exists(shellElementId))
                {
                    logger.Warn(this, "BEUSLO for element id {0} cannot be converted. Reason: Element does not exist.", shellElementId);
		            continue;
                }
                // Each record triggers a linear search of notConvertedElements by Sesam element
                // number.
                if (notConvertedElements.Exists(item => item.ELNO == shellElementId))
                {
                    logger.Warn(this, "BEUSLO for element id {0} cannot be converted. Reason: Element has not been converted.", shellElementId);
                    continue;
                }

                // A null result, as for load type 3, adds nothing.
                var tempPload4List = ConvertBeusloForShellElements(logger, beuslo, shellElementId);
                if (tempPload4List != null)
                    pload4List.AddRange(tempPload4List);
            }
        }

        private IEnumerable<Pload4> ConvertBeusloForShellElements(LoggerBase logger, BEUSLO beuslo, int elementIdInternal)
		{
		    List<double> rloads = beuslo.RLOAD;
		    int loadCase = beuslo.LLC;
		    int loadType = beuslo.LOTYP;

		    // The PLOAD4 carries the Nastran element id, while elementIdInternal stays the Sesam
		    // one.
		    int elementId = ElementsNumbering.GetTargetId(elementIdInternal);
		    // LOTYP 2 or -2 means RLOAD holds three components per node, so NDOF is divided by 3
		    // (NDOF 12 gives 4 nodes); otherwise NDOF is the node count itself.
		    bool isComponentForm = Math.Abs(loadType) == 2;
		    int numNodes = GetNumberOfNodes(beuslo, isComponentForm);

            if (loadType == 3)
            {
                logger.Warn(this, "Dummy load for hydropressure is not supported by converter.");
                return null;
            }

		    // The node map is chosen from the node count alone.
		    var nodeMap = ElementsMap.CreateNodeMapForElementType(numNodes);

		    if (!isComponentForm)
		    {
                return BeusloToPload4ForShellElements(numNodes, rloads, nodeMap, elementId, loadCase);
		    }

		    return BeusloCompFormToPload4ForShellElements(rloads, nodeMap, elementId, loadCase);
		}

	    private IEnumerable<Pload4> BeusloCompFormToPload4ForShellElements(List<double> rloads, List<NodeMapElement> nodeMap, int elementId, int loadCase)
	    {
            // Pressures come back grouped by direction. Each group becomes its own PLOAD4 with
            // that direction as the last constructor argument, so one record can yield several
            // cards.
            var pressuresInDirections = surfaceLoadCalculator.GetPInCornersInCommonDirection(rloads, nodeMap);

	        return pressuresInDirections.Select(pressInDir => 
                    new Pload4(elementId, loadCase, ConvertToPressureInCorners(pressInDir.Value), pressInDir.Key))
                .ToArray();
	    }

		private IEnumerable<Pload4> BeusloToPload4ForShellElements(int numNodes, List<double> rloads, List<NodeMapElement> nodeMap, int elementId, int loadCase)
		{

		    // Six or more nodes count as second order, so 6- and 8-noded shells go through the
		    // calculator while 3- and 4-noded shells use their RLOAD values as they stand.
		    bool is2NdDegree = Is2NdDegree(numNodes);

            double[] pressuresPerNode;
            if (is2NdDegree)
            {
                pressuresPerNode = surfaceLoadCalculator.GetArrayPInNormalFormFor2NdDegreeShellElements(rloads, nodeMap);
            }
            else
            {
                pressuresPerNode = new double[numNodes];
                for (int node = 0; node < numNodes; ++node)
                {
                    // Copies one pressure per node in RLOAD order, so RLOAD must hold at least
                    // numNodes values.
                    pressuresPerNode[node] = rloads[node];
                }
            }
            return new[] {new Pload4(elementId, loadCase, pressuresPerNode)};
        }

	    private static int GetNumberOfNodes(BEUSLO beuslo, bool isComponent)
        {
            return isComponent ? beuslo.NDOF / 3 : beuslo.NDOF;
        }

        private static bool Is2NdDegree(int numNodes)
        {
            return numNodes >= 6;
        }

	    private static double[] ConvertToPressureInCorners(IEnumerable<PressureInNode> pressureInNodes)
        {
            // Keeps only the pressure of each node, in the order the calculator produced them.
            return pressureInNodes.Select((node, i) => node.Pressure).ToArray();
        }

        /// <summary>
        /// Applies every element that is not null, in the order CPENTA, CHEXA, CTETRA. CHEXA and
        /// CTETRA choose their face table through the node-count checks above.
        /// </summary>
        private void SetFaceForSolid(Ctetra ctetra, Chexa chexa, Cpenta cpenta, Pload4 pload4, BEUSLO beuslo)
		{
            if (cpenta != null)
            {
                SetPload4ForCpenta(cpenta, pload4, beuslo);
            }

            if (chexa != null)
			{
				bool noded8Chexa = CheckIf8Or20NodedChexa(chexa);
				if (noded8Chexa)
				{
					SetPload4ForChexa8Noded(chexa, pload4, beuslo);
				}
				else
				{
					SetPload4ForChexa20Noded(chexa, pload4, beuslo);
				}
			}

			if (ctetra != null)
			{
				bool noded4Ctetra = CheckIf4Or10NodedCtetra(ctetra);
				if (noded4Ctetra)
				{
					SetPload4ForCtetra4Noded(ctetra, pload4,beuslo);
				}
				else
				{
					SetPload4ForCtetra10Noded(ctetra, pload4, beuslo);
				}
			}
		}
    }
}
