/*
 * Tests text against a pattern, either as a plain yes/no check or as a result carrying a matched
 * flag and string results.
 */
namespace GALDALOR.Sesam.Converters.Common.Services.TextParsers;

public interface IPattern
{
    bool IsMatch(string text);

    IMatchResult Match(string text);
}

public interface IMatchResult
{
    bool IsMatched { get; }

    string[] Results { get; }
}
