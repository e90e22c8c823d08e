/*
 * Defines the workflow exception hierarchy. WorkflowException carries the id of the object the
 * error concerns, Guid.Empty when none is given. It writes that id into serialization data under
 * the "objectId" key and reads it back in the serialization constructor. ExecutionException also
 * carries an execution error type stored under "executionErrorType", while InvalidModelException
 * and ObjectNotFoundException only pass their arguments to the base. Writing and reading must use
 * the same keys, so renaming a key breaks reading data written with the old one.
 */
using System;
using System.Runtime.Serialization;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Base class for workflow module exceptions.
	/// </summary>
	public class WorkflowException : ApplicationException
	{
		/// <summary>
		/// Key shared by GetObjectData and the serialization constructor; both must use it for
		/// ObjectId to survive a round trip.
		/// </summary>
		private const string ObjectIdKey = "objectId";

		private Guid _objectId;

		public WorkflowException() : base()
		{
			_objectId = Guid.Empty;
		}

		public WorkflowException(string message, Guid objectId) : base(message)
		{
			_objectId = objectId;
		}

		public WorkflowException(string message, Guid objectId, Exception innerException) : base(message, innerException)
		{
			_objectId = objectId;
		}

		public WorkflowException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Throws a SerializationException if the data has no objectId entry, as when
			// GetObjectData below did not write it.
			_objectId = (Guid) info.GetValue(ObjectIdKey, typeof(Guid));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data is written first, so the message and inner exception are kept along with
			// the id.
			base.GetObjectData(info, context);

			info.AddValue(ObjectIdKey, _objectId);
		}

		public Guid ObjectId
		{
			get { return _objectId; }
		}
	}

    /// <summary>
    /// A workflow exception indicating that a problem occured while an object model
    /// is being executed.
    /// </summary>
    public class ExecutionException : WorkflowException
    {
        private ExecutionErrorTypeEnum executionErrorType;
        public ExecutionException()
            : base()
        {
            // Exceptions made without arguments report Unspecified as their error type.
            executionErrorType = ExecutionErrorTypeEnum.Unspecified;
        }

        public ExecutionException(string message, ExecutionErrorTypeEnum executionErrorType, Guid objectId)
            : base(message, objectId)
        {
            this.executionErrorType = executionErrorType;
        }

        public ExecutionException(string message, ExecutionErrorTypeEnum executionErrorType, Guid objectId, Exception innerException)
            : base(message, objectId, innerException)
        {
            this.executionErrorType = executionErrorType;
        }

        public ExecutionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key string here must match the one written in GetObjectData.
            executionErrorType = (ExecutionErrorTypeEnum)info.GetValue("executionErrorType", typeof(ExecutionErrorTypeEnum));
        }

        /// <summary>
        /// Callers of GetObjectData must hold the serialization formatter permission that this
        /// attribute demands.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("executionErrorType", executionErrorType);
        }

        public ExecutionErrorTypeEnum ExecutionErrorType
        {
            get
            {
                return executionErrorType;
            }
        }
    }

	/// <summary>
	/// A workflow exception indicating that model is not in a valid state.
	/// </summary>
	public class InvalidModelException : WorkflowException
	{
		public InvalidModelException() : base()
		{
		}

		/// <summary>
		/// Thrown by WFDSFUtility.AssertValidModel with the id of the row that failed validation.
		/// </summary>
		public InvalidModelException(string message, Guid objectId) : base(message, objectId)
		{
		}

		public InvalidModelException(string message, Guid objectId, Exception innerException) : base(message, objectId, innerException)
		{
		}

		public InvalidModelException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// A workflow exception indicating that an object has not been found.
	/// </summary>
	public class ObjectNotFoundException : WorkflowException
	{
		public ObjectNotFoundException() : base()
		{
		}

		public ObjectNotFoundException(string message, Guid objectId) : base(message, objectId)
		{
		}

		public ObjectNotFoundException(string message, Guid objectId, Exception innerException) : base(message, objectId, innerException)
		{
		}

		public ObjectNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
