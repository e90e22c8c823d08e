namespace GALDALOR.HydroD.HydroModeling
{
    using GALDALOR.Sesam.Commons.ConceptCore;

    /// <summary>
    /// Defines a group of damping sheets.
    /// </summary>
    [RequiredParent(typeof(LoadingCondition), typeof(MultiBodyModel))]
    [ConceptMultiplicity(0, 1)]
    [Feature("Wadam")]
    public class DampingSheets : CompositeConcept
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DampingSheets"/> class.
        /// </summary>
        public DampingSheets()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DampingSheets"/> class.
        /// </summary>
        /// <param name="parent">Parent of this concept.</param>
        /// <param name="name">Its name</param>
        public DampingSheets(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }
    }
}
