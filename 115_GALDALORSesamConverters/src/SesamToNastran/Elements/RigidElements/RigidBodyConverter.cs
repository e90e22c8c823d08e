/*
 * Turns Sesam BLDEP dependency records into Nastran RBE2 rigid elements. For each BLDEP the
 * independent node CNOD and the dependent node NODENO are mapped to target ids, and a component
 * number is built from its DOF pairs. An RBE2 that already has the same independent grid and
 * component number gets the dependent node appended to its GMi. Otherwise a new RBE2 is created
 * with a fresh external element id. A static flag limits the coupling warning to one message per
 * process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.RigidElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Constraints;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.RigidElements
{
    public sealed class RigidBodyConverter
    {
        /// <summary>
        /// Static, so it is shared by every instance; once it is set, the warning is not logged
        /// again for the rest of the process.
        /// </summary>
        private static bool warned;
        private readonly INumbering nodesNumbering;
        private readonly SesamElementsNumbering elementsNumbering;


        public RigidBodyConverter(INumbering nodesNumbering, SesamElementsNumbering elementsNumbering)
        {
            this.nodesNumbering = nodesNumbering;
            this.elementsNumbering = elementsNumbering;
        }

        public void ConvertRigidBodyElement(List<Bldep> bldeps, List<Rbe2> rbe2s, LoggerBase logger)
        {
            foreach (var bldep in bldeps)
            {
                var cnod = bldep.CNOD;
                var nodeno = bldep.NODENO;

                var extIndepNode = nodesNumbering.GetTargetId(cnod);

                //node number from BLDEP
                var extDependNode = nodesNumbering.GetTargetId(nodeno);
                // The string starts with "0" followed by the kept DOF digits; for example DOFs 1,
                // 2 and 3 give "0123", which becomes 123, and when no DOF qualifies "0" becomes 0.
                var componentAsInt = Convert.ToInt32(GenerateComponentNo(bldep.NDEP, bldep, logger));
                
                // RBE2s are grouped by independent grid and component number, so dependent nodes
                // sharing both end up on one card.
                if (!FindExistingRbe2(rbe2s, componentAsInt, extDependNode, extIndepNode))
                {
                    // The external id from the out parameter becomes the EID; the returned source
                    // id is not used.
                    elementsNumbering.CreateNextId(out int maxElementId);
                    var rbe2 = InitializeRbe2(extDependNode, componentAsInt, extIndepNode, maxElementId);
                    rbe2s.Add(rbe2);
                }
            }
        }

        private static Rbe2 InitializeRbe2(int extDependNode, int componentAsInt, int extIndepNode,
            int maxElementId)
        {
            var rbe2 = new Rbe2
            {
                EID = maxElementId,
                GN = extIndepNode,
                CM = componentAsInt,
                ALPHA = 0,
                GMi = new List<int>(new[] { extDependNode })
            };
            return rbe2;
        }

        private static bool FindExistingRbe2(List<Rbe2> rbe2s, int componentAsInt, int extDependNode, int extIndepNode)
        {
            // Only the first matching RBE2 receives the node, and the method returns right away.
            foreach (var rbe2 in rbe2s.Where(rbe2 => rbe2.GN == extIndepNode && rbe2.CM == componentAsInt))
            {
                rbe2.GMi.Add(extDependNode);
                return true;
            }

            return false;
        }

        private static string GenerateComponentNo(int numOfDof, Bldep bldep, LoggerBase logger)
        {
            var componentNoBuilder = new System.Text.StringBuilder("0");
            for (var i = 0; i < numOfDof; i++)
            {
                // Reads DEPDOF entries 0 through numOfDof-1 and keeps only same-DOF pairs with
                // factor above 0.5; for example DEPDOFi 2 from INDEPDOFi 2 with Bij 1.0 appends
                // "2", while DEPDOFi 4 from INDEPDOFi 2 is dropped.
                if (bldep.DEPDOF[i].DEPDOFi == bldep.DEPDOF[i].INDEPDOFi && bldep.DEPDOF[i].Bij > 0.5)
                {
                    componentNoBuilder.Append(bldep.DEPDOF[i].DEPDOFi);
                }
            }

            IssueWarningIfCouplingDetected(numOfDof, bldep, logger);

            return componentNoBuilder.ToString();
        }

        /// <summary>
        /// Whether the warning is logged depends only on the static flag; dof and bldep are not
        /// read.
        /// </summary>
        private static void IssueWarningIfCouplingDetected(int dof, Bldep bldep, LoggerBase logger)
        {
            if (!warned)
            {
                warned = true;
                logger.Warn(null,
                    "Coupling between rotations and translations defined in BLDEP cards can be lost while converting to Nastran RBE2 elements. For more details look into TechnicalSpecification.pdf." +
                    "");
            }
        }
    }
}
