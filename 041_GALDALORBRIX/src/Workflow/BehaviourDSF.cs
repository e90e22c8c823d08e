using System;
using GALDALOR.BRIX.Basis;
using System.Collections;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Provides instances of application specific behaviours for a DSWorkflow activity struct.
	/// </summary>
	public static class BehaviourDSF
	{
        /// <summary>
        /// Creates an instance of the application specific client side behaviour.
        /// </summary>
        /// <param name="projectInfo">The project info that the behaviour will be taken from.</param>
        /// <returns>The behaviour instance.</returns>
        public static IBehaviourClient GetApplicationClientBehaviour(DSWorkflow.CProjectInfo projectInfo)
		{
            // A null project info or an empty type name means no application behaviour is
            // configured, and null is returned.
            if (projectInfo == null)
				return null;

            string clrType = projectInfo.mClientBehaviourCLRType;
			if (clrType.Length == 0)
				return null;

            // If the created object does not implement IBehaviourClient, the "as" cast yields null
            // rather than throwing.
            object o = BasisCommon.CreateObjectFromType(clrType, true);
            IBehaviourClient applicationBehaviour = o as IBehaviourClient;

			return applicationBehaviour;
		}

        /// <summary>
        /// Creates an instance of the application specific client side behaviour.
        /// </summary>
        /// <param name="activity">The activity that the behaviour will be taken from.</param>
        /// <returns>The behaviour instance.</returns>
        public static IBehaviourClient GetApplicationClientBehaviour(DSWorkflow.CActivity activity)
		{
            if (activity == null)
				return null;

            return BehaviourDSF.GetApplicationClientBehaviour(activity.rCProjectInfo);         
		}

        /// <summary>
        /// Creates an instance of the application specific client side behaviour.
        /// </summary>
        /// <param name="activity">The activity that the behaviour will be taken from.</param>
        /// <param name="behaviourCache">Cache with behaviours already created (for fast access)</param>
        /// <returns>The behaviour instance.</returns>
        public static IBehaviourClient GetApplicationClientBehaviour(DSWorkflow.CActivity activity, Hashtable behaviourCache)
        {
            // Like the single-argument overload, this one returns null when rCProjectInfo is null,
            // and behaviourCache must not be null.
            if (activity == null || activity.rCProjectInfo == null)
                return null;

            string clrType = activity.rCProjectInfo.mClientBehaviourCLRType;
            if (clrType.Length == 0)
                return null;

            // Instances are shared per CLR type name, so every activity of the same project type
            // gets the same behaviour object.
            if (behaviourCache.Contains(clrType))
                return (IBehaviourClient)(behaviourCache[clrType]);
            else
            {
                object o = BasisCommon.CreateObjectFromType(clrType, true);
                IBehaviourClient applicationBehaviour = o as IBehaviourClient;

                // A null result from a failed cast is cached too, so that type is never created
                // again through this cache.
                behaviourCache[clrType] = applicationBehaviour;

                return applicationBehaviour;
            }
        }

        /// <summary>
		/// Creates an instance of the application specific server side behaviour.
		/// </summary>
        /// <param name="activity">The activity that the behaviour will be taken from.</param>
        /// <returns>The behaviour instance.</returns>
        public static IBehaviourServer GetApplicationServerBehaviour(DSWorkflow.CActivity activity)
		{
            if (activity == null)
				return null;

            if (activity.rCProjectInfo == null)
                return null;

            // This reads the server-side type field, not mClientBehaviourCLRType, and returns null
            // when it is empty.
            string clrType = activity.rCProjectInfo.mBehaviourCLRType;
			if (clrType.Length == 0)
				return null;

            object o = BasisCommon.CreateObjectFromType(clrType, true);
            IBehaviourServer applicationBehaviour = o as IBehaviourServer;

			return applicationBehaviour;
		}
	}
}
