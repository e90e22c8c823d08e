using System;
using System.Security;
using System.Runtime.Remoting.Lifetime;

namespace GALDALOR.BRIX.TaskExecution.Services
{
    /// <summary>
    /// Used by the config file based service host to 
    /// push the TaskExecution service decision logic 
    /// into the App Domain in which the service's configuration resides 
    /// </summary>
    public class TaskProcessingHost : MarshalByRefObject
    {
        public TaskProcessingHost()
        {
        }

        //When creating a remote object, the .NET Architecture initializes its lifetime service
        // Lifetime service controls the lifetime settings which determine how long your remote object stays alive before
        // it gets reclaimed by the surrogate process
        // 
        // In order to guarantee the remote object from being timed out, we override the InitializeLifetimeService function 
        // of the MarshalByRefObject class. The function should return value LoaderLease. We also set InitialLeaseTime property 
        // to Maximum time span, which guarantees that the lease time for this object never expires.
        public override Object InitializeLifetimeService()
        {
            ILease objectLease;
            //Get the lifetime lease of the current service

            objectLease = (ILease)base.InitializeLifetimeService();

            // Lease times can be set only while the lease is in its Initial state; changing them
            // later throws.
            if (objectLease.CurrentState == LeaseState.Initial)
            {
                //Set the lease time of the current object to infinte, 
                //so that the object will be alive for the entire duation of the service
                objectLease.InitialLeaseTime = TimeSpan.MaxValue;
            }

            return objectLease;

        }
    }
}
