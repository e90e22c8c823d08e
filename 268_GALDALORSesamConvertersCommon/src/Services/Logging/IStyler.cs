/*
 * Exposes an adjustable indent level and a setting for the characters that open each line.
 */
namespace GALDALOR.Sesam.Converters.Common.Services.Logging;

public interface IStyler
{
    int Indent { get; set; }

    void DecreaseIndent();

    void IncreaseIndent();

    void SetLineOpeningChars(string openingChars);

}
