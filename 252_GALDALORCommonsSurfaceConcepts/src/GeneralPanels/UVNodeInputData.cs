/*
 * Base for the ways a UV node can be redefined, both by applying the change directly and by
 * producing the equivalent script text. ApplyToNode runs a fixed sequence: optionally release the
 * master/slave link, convert radius curves on connected segments to splines, let the subclass
 * apply its definition, then set the knuckle flag. GetUpdateCommand builds the matching script
 * lines, writing only the steps that change something, followed by the subclass's command.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    public abstract class UVNodeInputData
    {

        /// <summary>
        /// * Sets Knuckle status
        /// * "Connects" panel normal to another panels normal.
        /// </summary>
        public void ApplyToNode(UVNode node)
        {
            if (ReleaseMasterSlaveConnection)
            {
                ClearMasterSlave(node);
            }
            // convert "Radius" curve to spline curve if set
            node?.ConvertRadiusToSplineOnConnectedSegments();
            ApplyDefinitionToNode(node);

            node?.SetIsKnuckle(IsKnuckle);
        }

        private static void ClearMasterSlave(UVNode node)
        {
            if (node == null)
            {
                return;
            }

            // A node with a master has only that link cleared and returns early; only a node
            // without a master has its slaves cleared.
            if (node.MasterNode.HasValue)
            {
                node.ClearMaster();
                return;
            }

            if (node.GetSlaves().Count > 0)
            {
                node.ClearSlaves();
            }
        }

        public abstract bool IsValid();

        public bool IsKnuckle { get; set; }

        public bool ReleaseMasterSlaveConnection { get; set; }

        protected abstract void ApplyDefinitionToNode(UVNode node);

        protected abstract string GetUpdateCommandTypeSpecific(UVNode node);

        public string GetUpdateCommand(UVNode node)
        {
            var retVal = "";

            if (ReleaseMasterSlaveConnection)
            {
                // Follows the same master-first choice as ClearMasterSlave, so the script and the
                // direct application release the same link.
                if (node.MasterNode.HasValue)
                {
                    retVal += node.ScriptableName + ".ClearMaster();\r\n";
                }else if (node.GetSlaves().Count > 0)
                {
                    retVal += node.ScriptableName + ".ClearSlaves();\r\n";
                }
            }
            // The knuckle line is written only when the wanted value differs from the node's
            // current one.
            if (IsKnuckle != node.IsKnuckle.Value)
            {
                retVal += node.ScriptableName + ".SetIsKnuckle(" + IsKnuckle + ", false);\r\n";
            }

            retVal += GetUpdateCommandTypeSpecific(node);
            return retVal;     
        }

        public abstract string GetScriptParameters();

        public virtual IEnumerable<GeneralPanel3DBase> GetPanelsToExcludeFromUpdate()
        {
            // Null means no panel is excluded from the model update; subclasses can override this.
            return null;
        }
    }
}
