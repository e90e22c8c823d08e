namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Interfaces;

    /// <summary>Describes the kind of action done on the graphics object.</summary>
    public class ViewCaseChanged2D
    {
    }

    /// <summary>Describes the kind of action done on the graphics object.</summary>
    public class ViewCaseChanged3D
    {
        /// <summary>
        /// The view case is stored as given; forceUpdate asks receivers to update even if the case
        /// looks the same.
        /// </summary>
        public ViewCaseChanged3D(IViewCase viewCase, bool forceUpdate)
        {
            this.NewViewCase = viewCase;
            this.ForceUpdate = forceUpdate;
        }

        public IViewCase NewViewCase { get; }

        public bool ForceUpdate { get; }
    }
}
