namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// A concept that can be run by the scripting environment's Execute.
    /// </summary>
    public interface IExecutable
    {
    }
}
