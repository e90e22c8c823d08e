using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    ///     Message sent when a concept has been added.
    /// </summary>
    [Obsolete("Use WorkspaceObjectAttachedMessage")]
    public class ConceptAddedMessage
    {
        #region Public Properties

        /// <summary>
        ///     Gets or sets the <see cref="IConcept"/> that has been added.
        /// </summary>
        public IConcept Concept { get; set; }

        #endregion
    }

    /// <summary>
    ///     Message sent when a concept has been deleted.
    /// </summary>
    [Obsolete("Rather use WorkspaceObjectDetachedMessage")]
    public class ConceptDeletedMessage
    {
        #region Public Properties

        /// <summary>
        ///     Gets or sets the <see cref="IConcept"/> that has been deleted.
        /// </summary>
        public IConcept Concept { get; set; }

        /// <summary>
        /// Gets or sets the concept's parent.
        /// </summary>
        public IConcept Parent { get; set; }

        #endregion
    }

    /// <summary>
    ///     Message sent when a concept is about to be deleted.
    /// </summary>
    [Obsolete("Use WorkspaceObjectDetachedMessage")]
    public class DeletingConceptMessage
    {
        #region Properties

        /// <summary>
        ///     Gets or sets the <see cref="IConcept"/> that is about to be deleted. 
        /// </summary>
        public IConcept Concept { get; set; }
        #endregion Properties
    }

    public class OpenDocumentViewMessage
    {
        /// <summary>
        /// When no concept type is given, the concept's runtime type is used; with a null concept
        /// it stays null.
        /// </summary>
        public OpenDocumentViewMessage(IConcept concept, Type conceptType = null, Type viewModelType = null)
        {
            this.Concept = concept;
            this.ViewModelType = viewModelType;
            this.ConceptType = conceptType ?? concept?.GetType();
        }

        public IConcept Concept { get; }
        public Type ConceptType { get; }
        public Type ViewModelType { get; }

        /// <summary>
        /// No GetHashCode override goes with this, so equal messages can hash differently.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // A direct cast, so comparing with an object of another type throws
            // InvalidCastException.
            OpenDocumentViewMessage other = (OpenDocumentViewMessage)obj;
            return (Concept == other.Concept && ConceptType == other.ConceptType && ViewModelType == other.ViewModelType);
        }
    }

    public class OpenToolViewMessage
    {
        public OpenToolViewMessage(Type conceptType)
        {
            this.ConceptType = conceptType;
        }

        public Type ConceptType { get; private set; }
    }

    public class WorkspaceObjectAttachedMessage : WorkspaceObjectMessage
    {
        public WorkspaceObjectAttachedMessage(IWorkspaceObject source) : base(source)
        {
        }
    }

    public class WorkspaceObjectDetachedMessage : WorkspaceObjectMessage
    {
        public WorkspaceObjectDetachedMessage(IWorkspaceObject source) : base(source)
        {
        }
    }

    [Obsolete("Use WorkspaceObjectDetachedMessage")]
    public class WorkspaceObjectDetachingMessage : WorkspaceObjectMessage
    {
        public WorkspaceObjectDetachingMessage(IWorkspaceObject source) : base(source)
        {
        }
    }

    public abstract class WorkspaceObjectMessage
    {
        protected WorkspaceObjectMessage(IWorkspaceObject source)
        {
            this.WorkspaceObject = source;
        }

        public IWorkspaceObject WorkspaceObject { get; }
    }
}
