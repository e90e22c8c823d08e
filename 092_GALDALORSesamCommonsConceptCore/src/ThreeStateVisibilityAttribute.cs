using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Whether the visibility box of the concept in the tree has a third state (some children shown, some hidden).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ThreeStateVisibilityAttribute : Attribute
    {
        public ThreeStateVisibilityAttribute(bool isThreeState)
        {
            IsThreeState = isThreeState;
        }

        public bool IsThreeState { get; private set; }
    }
}
