namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// A concept that holds other concepts.
    /// </summary>
    public interface ICompositeConcept : IConcept
    {
        void Add(IConcept concept);

        bool CanAdd(System.Type childType, bool throwException = false);

        string SuggestConceptName(string newName);
    }
}
