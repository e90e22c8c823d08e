using System;

namespace GALDALOR.BRIX.BRUM
{
    /**************************************

      AbandonedTask is a state of the Task, denoting a non tenent change

     **************************************/

    public class AbandonedTask : TaskRole, IAbandonedTask
    {
        #region Private data member declarations
        /// <summary>
        /// Defaults to the date the object was created; a loaded role gets its stored value through
        /// Load.
        /// </summary>
        private DateTime abandonedOn = DateTime.Today;
        #endregion

        /// <summary>
        /// Construct a AbandonedTask with a given ObjectId and CORE
        /// </summary>
        /// <param name="oid">The ObjectID the role are to be given and shared with Core</param>
        /// <param name="aCore">the creating TaskCore</param>
        /// <param name="unitOfWork"></param>
        /// <remarks>
        /// <para>No task should be constructed with out notice from
        /// TaskCore *</para>
        /// <para> When TaskCore is to attain a role is
        /// therefore is to create a ProposedTask, a ImplementedTask and 
        /// a Conluded ProposedTask this will be done by supplying Core with the oid.</para>
        /// <para>This is to be done in any case when TaskCore is constructed so that TaskCore will supply
        /// a Oid and the ProposedTask will be constructed. </para>
        /// </remarks>
        public AbandonedTask(Guid oid, TaskCore aCore, IUnitOfWork unitOfWork) : base(oid, aCore, unitOfWork)
        {
        }

        /// <summary>
        /// Used when the role is loaded by oid, before its core is known.
        /// </summary>
        public AbandonedTask(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork)
        {
        }

        public AbandonedTask(TaskCore aCore, IUnitOfWork unitOfWork) : base(aCore, unitOfWork)
        {
        }

        #region Properties

        public DateTime AbandonedOn
        {
            get
            {
                Load();
                return this.abandonedOn;
            }
            set
            {
                Load();
                this.abandonedOn = value;
                // markDirty on a role passes the change to the core, so an abandoned date change
                // dirties the shared task.
                markDirty();
            }
        }
        #endregion
    }
}
