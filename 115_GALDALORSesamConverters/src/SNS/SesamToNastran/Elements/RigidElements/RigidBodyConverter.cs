/*
 * Turns Sesam BLDEP dependency records into Nastran RBE2 rigid elements, changing the rbe2s list
 * in place. For each BLDEP, ConvertRigidBodyElement maps both nodes to target ids and builds a
 * component code from its diagonal dependencies. It then either adds a node to an existing RBE2
 * with the same GN and code, or appends a new RBE2. A new RBE2 gets the next id after the highest
 * element id in the given card lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.RigidElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.RigidElements
{
    public sealed class RigidBodyConverter
    {
        #region Privates

        private readonly SesamNodesNumbering nodesNumbering;

        /// <summary>
        /// The flag is static, so the coupling warning is logged once for all instances in the
        /// process.
        /// </summary>
        private static bool warned;

        #endregion

        #region Constructors and Destructors

        public RigidBodyConverter(SesamNodesNumbering nodesNumbering)
        {
            this.nodesNumbering = nodesNumbering;
        }

        #endregion

        #region Public interface

        public void ConvertRigidBodyElement(List<Bldep> bldeps, List<Rbe2> rbe2s, List<List<IElementCard>> listsWithCards, LoggerBase logger)
        {
            // New ids start one above the highest Eid found. For example, a highest Eid of 500
            // gives 501, 502 and so on, one per new RBE2.
            int maxElementId = GetMaxElementId(listsWithCards) + 1;
            foreach (Bldep bldep in bldeps)
            {
                int depNode = bldep.CNOD;
                int indepNode = bldep.NODENO;
                int extDependNode = nodesNumbering.GetTargetId(depNode);
                int extIndepNode = nodesNumbering.GetTargetId(indepNode);
                int dof = bldep.NDEP;
                string component = GenerateComponentNo(dof, bldep, logger);
                int componentAsInt = Convert.ToInt32(component);

                // Given the argument order, GN ends up as the target id of CNOD and GMi collects
                // target ids of NODENO, both in this lookup and in a new element.
                if (!FindExistingRbe2(rbe2s, componentAsInt, extIndepNode, extDependNode))
                {
                    Rbe2 newRbe2 = InitializeRbe2(extIndepNode, componentAsInt, extDependNode, maxElementId);
                    rbe2s.Add(newRbe2);
                    maxElementId++;
                }
            }
        }

        private static Rbe2 InitializeRbe2(int extDependNode, int componentAsInt, int extIndepNode, int maxElementId)
        {
            var rbeToReturn = new Rbe2
            {
                EID = maxElementId,
                GN = extIndepNode,
                CM = componentAsInt,
                ALPHA = 0.0,
                GMi = new List<int> { extDependNode }
            };
            return rbeToReturn;
        }

        private static bool FindExistingRbe2(IEnumerable<Rbe2> rbe2s, int componentAsInt, int extDependNode, int extIndepNode)
        {
            // Only the first RBE2 with matching GN and CM receives the node, and a node already in
            // GMi is added again.
            var reuslut = from rbe2 in rbe2s where rbe2.GN == extIndepNode && rbe2.CM == componentAsInt select rbe2;
            foreach (var element in reuslut)
            {
                element.GMi.Add(extDependNode);
                return true;
            }

            return false;
        }

        #endregion

        #region Static methods

        private static string GenerateComponentNo(int numOfDof, Bldep bldep, LoggerBase logger)
        {
            string component = "0";
            for (int i = 0; i < numOfDof; i++)
            {
                // Only entries whose dependent and independent DOF match and whose weight exceeds
                // 0.5 contribute, and DEPDOF must hold at least NDEP entries. For example, DOFs 1,
                // 2 and 3 give "0123", which Convert.ToInt32 reads as 123; with no matching
                // entries the code is "0", which reads as 0.
                if (bldep.DEPDOF[i].DEPDOFi == bldep.DEPDOF[i].INDEPDOFi && bldep.DEPDOF[i].Bij > 0.5)
                {
                    component += bldep.DEPDOF[i].DEPDOFi;
                }
            }

            IssueWarningIfCouplingDetected(numOfDof, bldep, logger);
            return component;
        }

        private static void IssueWarningIfCouplingDetected(int dof, Bldep bldep, LoggerBase logger)
        {
            // The warning is issued on the first call whatever the BLDEP contains.
            if (!warned)
            {
                warned = true;
                logger.Warn(null, "Coupling between rotations and translations defined in BLDEP cards can be lost while converting to Nastran RBE2 elements. For more details look into TechnicalSpecification.pdf.");
            }
        }
        private static int GetMaxElementId(List<List<IElementCard>> getListsWithCards)
        {
            // An empty outer list gives 1, and lists holding no cards give 0, so the first new id
            // is 2 or 1 respectively.
            var result = getListsWithCards.Count > 0 ? getListsWithCards.Max(elList => elList.Count > 0 ? elList.Max(el => el.Eid) : 0) : 1;
            return result;
        }
        #endregion
    }
}
