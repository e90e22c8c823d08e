using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow {
    ///<summary>
    ///BehaviourServerDSF is a singleton class containing methods that operate on typed instances of <see cref="DSWorkflow.CBehaviourServer"/>.
    ///This DSF class uses the <see cref="WFDSFUtility"/> class.
    ///</summary>
    public static class BehaviourServerDSF {
        public static IBehaviourServer GetApplicationServerBehaviour(DSWorkflow.CActivity activity) {
            if (activity == null)
                return null;
            // Returns null for a null activity, an empty behaviour type, or an object that does
            // not implement IBehaviourServer.
            string behaviourType = activity.rCProjectInfo.mBehaviourCLRType;
            if (behaviourType.Length == 0) {
                return null;
            }
            object cb = BasisCommon.CreateObjectFromType(behaviourType, true);
            IBehaviourServer bs = cb as IBehaviourServer;
            return bs;
        }
    }
}
