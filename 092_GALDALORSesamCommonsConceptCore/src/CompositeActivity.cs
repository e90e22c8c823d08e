namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// An activity that groups analyses (and other activities) under an activity container; its
    /// kind tells whether its children run one after another or side by side.
    /// </summary>
    public abstract class CompositeActivity : CompositeConcept
    {
        protected CompositeActivity()
        {
        }

        protected CompositeActivity(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        protected abstract bool IsParallel();
    }
}
