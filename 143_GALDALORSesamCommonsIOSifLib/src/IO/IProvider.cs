namespace GALDALOR.Sesam.Commons.IO.SifLib.IO
{
    /// <summary>
    /// Untyped marker of a card provider; IProvider of T gives the typed lookups.
    /// </summary>
    public interface IProvider
    {
    }
}
