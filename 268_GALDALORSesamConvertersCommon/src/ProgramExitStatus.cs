namespace GALDALOR.Sesam.Converters.Common;

/// <summary>
/// The numeric values are the process exit codes returned to the caller.
/// </summary>
public enum ProgramExitStatus
{
    Ok = 0,  // complete conversion success without any warnings
    Warnings = 1,  // complete conversion success with warnings
    Error = 2,   // no conversion with errors
    OkError = 3 // some conversion success with warnings, some cards are not converted because of error
}
