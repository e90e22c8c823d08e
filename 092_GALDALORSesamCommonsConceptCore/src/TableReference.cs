namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.Core;

    /// <summary>
    /// The table reference.
    /// </summary>
    [RequiredParent(typeof(Section))]
    public class TableReference : ReferentialConcept<Table>, IOpenable
    {
        /// <summary>
        /// The localization keys.
        /// </summary>
        private enum LocalizationKeys
        {
            OpenTableView,
        }

        #region Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="TableReference"/> class. 
        /// </summary>
        static TableReference()
        {
            // Registering in the static constructor adds the open action once for the type, before
            // any table reference is used. It is available only when CanOpen is true.
            ConceptAction.Register<TableReference>(
                LocalizationKeys.OpenTableView,
                x => x.Open(),
                x => x.CanOpen());
        }

        /// <summary>
        /// Initializes a new instance of the TableReference class.
        /// </summary>
        public TableReference()
        {
        }

        /// <summary>
        /// Initializes a new instance of the TableReference class.
        /// </summary>
        /// <param name="parent">
        /// The parent.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        public TableReference(CompositeConcept parent, string name)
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
            // Opening is only valid when a table is referenced; Value is read without a check, so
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
            // The action is enabled only while the reference points to a table.
            return this.Reference.HasValue;
        }
        #endregion
    }
}
