/*
 * Describes how to place a UV node by snapping it to a master node, and optionally snapping a
 * slave node onto the result. Validity, the generated script line and the panels excluded from
 * update all depend on the master alone. The slave adds a second snap after the first, and it
 * becomes the script parameter only when no master is given.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    public class UVNodeMasterNodeData : UVNodeInputData
    {
        private readonly UVNode _master;
        private readonly UVNode _slave;

        public UVNodeMasterNodeData(UVNode master, UVNode slave = null)
        {
            _master = master;
            _slave = slave;
        }

        public override bool IsValid()
        {
            return _master != null;
        }

        protected override void ApplyDefinitionToNode(UVNode node)
        {
            if (_master != null)
            {
                // The node snaps to the master first, so the slave then snaps onto the node's new
                // position. Only the second flag differs between the two calls: it is true for the
                // slave.
                node?.SnapToNode(_master, false, false, false);
            }

            if (_slave != null && node != null)
            {
                _slave.SnapToNode(node, false, true, false);
            }
        }

        protected override string GetUpdateCommandTypeSpecific(UVNode node)
        {
            if (node == null)
            {
                return string.Empty;
            }

            if (_master != null)
            {
                // Only the master snap appears in the script; for example, node N and master M
                // yield N.SnapToNode(M);
                return $"{node.ScriptableName}.SnapToNode({_master.ScriptableName});";
            }

            return string.Empty;
        }

        public override string GetScriptParameters()
        {
            if (_master == null)
            {
                if (_slave == null)
                {
                    return string.Empty;
                }
                return $"{_slave.ScriptableName}";
            }

            return $"{_master.ScriptableName}";
        }

        public override IEnumerable<GeneralPanel3DBase> GetPanelsToExcludeFromUpdate()
        {
            if (_master == null)
            {
                return null;
            }

            // The master's panel is handed back so the updater can pass it on when completing the
            // transaction.
            return new List<GeneralPanel3DBase> { _master.ParentPanel3D };

        }
    }
}
