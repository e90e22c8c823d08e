using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// How the visualization view treats what a rendered concept draws.
    /// </summary>
    public enum RenderableImplementationKind
    {
        /// <summary>The concept draws nothing itself.</summary>
        None,

        /// <summary>Drawn through the older render path, redrawn whole on every change.</summary>
        Legacy,

        /// <summary>Drawn in the global frame, independent of the view's input frame.</summary>
        Fixed,

        /// <summary>Drawn relative to the direction of the model it belongs to.</summary>
        Directed,

        /// <summary>Drawn by its parent, as part of what the parent draws.</summary>
        Internal,

        /// <summary>Drawn by a control of its own in the view.</summary>
        InControl
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RenderableImplementationAttribute : Attribute
    {
        public RenderableImplementationAttribute(RenderableImplementationKind kind)
        {
            Kind = kind;
        }

        public RenderableImplementationKind Kind { get; private set; }
    }
}
