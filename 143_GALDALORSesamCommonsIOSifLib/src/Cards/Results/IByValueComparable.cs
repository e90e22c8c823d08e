namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results
{
    /// <summary>
    /// Defines comparison of two objects by their values.
    /// </summary>
    /// <typeparam name="T">A type to compare with</typeparam>
    public interface IByValueComparable<in T>
    {
        /// <summary> Compares the current object with another one by value. </summary> <param name="compareTo"> The object to compare with. </param> <returns> True if the values are equal. </returns>
        bool CompareToByValue(T compareTo);
    }
}
