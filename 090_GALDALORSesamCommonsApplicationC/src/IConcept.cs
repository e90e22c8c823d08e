namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using GALDALOR.Commons.ModelCore;

    /// <summary>
    /// A concept of the workspace model.
    /// </summary>
    public interface IConcept : IRelationalObject
    {
        System.Guid Id { get; }

        string Name { get; set; }
    }
}
