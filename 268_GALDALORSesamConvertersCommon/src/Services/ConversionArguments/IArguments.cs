/*
 * Holds settable input, output, SesPath and log paths, plus the NastranToSesam flag.
 */
namespace GALDALOR.Sesam.Converters.Common.Services.ConversionArguments;

public interface IArguments
{
    string InputPath { get; set; }

    string OutputPath { get; set; }

    string SesPath { get; set; }

    string LogPath { get; set; }

    bool NastranToSesam { get; set; }

}
