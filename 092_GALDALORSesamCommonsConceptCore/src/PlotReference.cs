namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.Core;

    /// <summary>
    /// The plot reference.
    /// </summary>
    [RequiredParent(typeof(Section))]
    public class PlotReference : ReferentialConcept<Plot>, IOpenable
    {
        /// <summary>
        /// The localization keys.
        /// </summary>
        private enum LocalizationKeys
        {
            /// <summary>
            /// Graph View
            /// </summary>
            OpenPlotView,
        }
        #region Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="PlotReference"/> class. 
        /// </summary>
        static PlotReference()
        {
            // Registering in the static constructor adds the open action once for the type, before
            // any plot reference is used. It is available only when CanOpen is true.
            ConceptAction.Register<PlotReference>(
                LocalizationKeys.OpenPlotView,
                x => x.Open(),
                x => x.CanOpen());
        }

        /// <summary>
        /// Initializes a new instance of the PlotReference class.
        /// </summary>
        public PlotReference()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PlotReference class.
        /// </summary>
        /// <param name="parent">
        /// The parent.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        public PlotReference(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }
        #endregion

        #region IOpenable Implementation

        /// <summary>
        /// The open.
        /// </summary>
        public void Open()
        {
            // Opening is only valid when a plot is referenced; Value is read without a check, so
            // callers must test CanOpen first.
            EventAggregator.Publish(new OpenDocumentViewMessage(this.Reference.Value, null));
        }

        /// <summary>
        /// The can open.
        /// </summary>
        /// <returns>
        /// The can open.
        /// </returns>
        public bool CanOpen()
        {
            // The action is enabled only while the reference points to a plot.
            return this.Reference.HasValue;
        }
        #endregion
    }
}
