/*
 * Contract for a line-by-line text source that also reports how many lines it has read.
 */
namespace GALDALOR.Sesam.Converters.SNS
{
    public interface ILineReader
    {
        int LinesRead { get; }
        string ReadLine();
    }
}
