// Stand-in for the Command Line Parser Library 1.9 (namespace CommandLine; NuGet serves only 2.x, which
// dropped these attributes): the option attributes that mark the properties of an options class.
using System;

namespace CommandLine
{
    [AttributeUsage(AttributeTargets.Property)]
    public class OptionAttribute : Attribute
    {
        public OptionAttribute(string longName)
        {
            LongName = longName;
        }

        public OptionAttribute(char shortName, string longName)
        {
            ShortName = shortName;
            LongName = longName;
        }

        public char? ShortName { get; private set; }

        public string LongName { get; private set; }

        public bool Required { get; set; }

        public string HelpText { get; set; }
    }

    /// <summary>
    /// An option whose value is split on Separator into a list of strings.
    /// </summary>
    public class OptionListAttribute : OptionAttribute
    {
        public OptionListAttribute(char shortName, string longName) : base(shortName, longName)
        {
            Separator = ':';
        }

        public char Separator { get; set; }
    }

    /// <summary>
    /// Marks the method that returns the help screen; it answers --help.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class HelpOptionAttribute : Attribute
    {
        public string HelpText { get; set; }
    }
}
