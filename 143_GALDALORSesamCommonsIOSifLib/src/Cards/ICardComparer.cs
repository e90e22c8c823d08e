using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads;

namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards
{
    /// <summary>
    /// Defines comparison algorithm ICardComparer of two Card.
    /// </summary>
    /// <typeparam name="T">A Card to compare</typeparam>
    public interface ICardComparer<in T> where T : Card, new()
    {
        /// <summary> Compares two Cards. </summary> <param name="toCompare"> The Card to compare. </param> <param name="compareWith"> The Card compare with. </param> <returns> True if there are no differences between two cards. </returns>
        bool Compare(T toCompare, T compareWith);
    }
}
