using CommandLine;

namespace HGLA.Base.CommandLine
{
    /// <summary>
    /// The first pass over the command line: only the file holding the real options is read here.
    /// </summary>
    public sealed class ConfigOptions
    {
        [Option('c', "config_file", Required = true, HelpText = "File with the input options, one a line; // starts a comment.")]
        public string ConfigFilePath { get; set; }
    }
}
