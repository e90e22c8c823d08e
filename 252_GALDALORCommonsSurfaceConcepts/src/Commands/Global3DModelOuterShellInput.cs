using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public class Global3DModelOuterShellInput : Global3DModelSurfaceWizardInput
    {
        public Global3DModelOuterShellInput()
        {
            Name = "HULL";
        }

        /// <summary>
        /// Curves defining the outer shell in U/V space
        /// </summary>
        public List<Global3DModel_UVCurveInput>? Curves { get; set; }

        /// <summary>
        /// Replaces existing panels
        /// </summary>
        public bool ReplaceHullForm { get; set; }

        /// <summary>
        /// The script method depends on ReplaceHullForm, so toggling it switches between replacing
        /// and creating the outer shell.
        /// </summary>
        protected override string ScriptMethodName
        {
            get
            {
                if (ReplaceHullForm)
                {
                    return "ReplaceOuterShellUsingCrossSectionCurves";
                }
                return "CreateOuterShellFromCrossSectionCurves";
            }
        }
        /// <summary>
        /// Geometry parameters are empty on purpose; the curves go through
        /// GetScriptParametersString instead.
        /// </summary>
        protected override List<object> GetGeometryScriptParameters() => new List<object>();

        /// <summary>
        /// The outer shell built from the cross-section curves is the owner.
        /// </summary>
        private protected override Global3DModelOwnerSurface CreateUntrimmedOwnerGeometry()
        {
            return Global3DModelOwnerSurface.CreateIndependentOwner(new Helpers.CreateOuterShellHelper(this).CreateOuterShell());
        }
        protected override List<object> GetScriptParametersString()
        {
            return new List<object> { Curves! };
        }
    }
}
