namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    /// <summary>
    /// Pairs a revision number and description with the root view of that revision.
    /// </summary>
    public class RevisionModelView
    {
        /// <summary>
        /// The id of this revision
        /// </summary>
        public int RevisionId { get; set; }

        /// <summary>
        /// The revision description
        /// </summary>
        public string RevisionDescription { get; set; }

        /// <summary>
        /// The root model view
        /// </summary>
        public ModelView RevisionRootModelView { get; set; }
    }
}
