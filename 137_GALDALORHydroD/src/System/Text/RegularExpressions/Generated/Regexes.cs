using System;
using System.Text.RegularExpressions;
namespace System.Text.RegularExpressions.Generated
{
    /// <summary>
    /// Matches any one character that is not allowed in a file name. Each match is exactly one
    /// character long, and there are no groups beyond the whole match.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("System.Text.RegularExpressions.Generator", "10.0.14.37416")]
    internal sealed class InvalidFileNameRegex : Regex
    {
        /// <summary>Cached, thread-safe singleton instance.</summary>
        internal static readonly InvalidFileNameRegex Instance = new InvalidFileNameRegex();

        /// <summary>Initializes the instance.</summary>
        private InvalidFileNameRegex()
        {
            // The characters in this pattern must stay identical to InvalidFileNameChars, because
            // the search runs only over that set.
            pattern = @"[\\/:*?""<>|]";
            roptions = RegexOptions.None;
            // Uses the process-wide default timeout. When no timeout is configured in the
            // AppContext, matching has no time limit.
            ValidateMatchTimeout(RegexDefaults.s_defaultTimeout);
            internalMatchTimeout = RegexDefaults.s_defaultTimeout;
            factory = new RunnerFactory();
            // One capture slot is kept, and it holds the whole match only.
            capsize = 1;
        }

        /// <summary>Provides a factory for creating <see cref="RegexRunner"/> instances to be used by methods on <see cref="Regex"/>.</summary>
        private sealed class RunnerFactory : RegexRunnerFactory
        {
            /// <summary>Creates an instance of a <see cref="RegexRunner"/> used by methods on <see cref="Regex"/>.</summary>
            protected override RegexRunner CreateInstance() => new Runner();

            /// <summary>Provides the runner that contains the custom logic implementing the specified regular expression.</summary>
            private sealed class Runner : RegexRunner
            {
                /// <summary>Scan the <paramref name="inputSpan"/> starting from <c>base.runtextstart</c> for the next match.</summary>
                /// <param name="inputSpan">The text being scanned by the regular expression.</param>
                protected override void Scan(global::System.ReadOnlySpan<char> inputSpan)
                {
                    // A single character of the set is a complete match.
                    if (TryFindNextPossibleStartingPosition(inputSpan))
                    {
                        // The runner is already positioned on a forbidden character, so the match
                        // covers just that one character. For example, with "a:b" the match starts
                        // at 1 and ends at 2.
                        int start = runtextpos;
                        int end = runtextpos = start + 1;
                        Capture(0, start, end);
                    }
                }

                /// <summary>Search <paramref name="inputSpan"/> starting from base.runtextpos for the next location a match could possibly start.</summary>
                /// <param name="inputSpan">The text being scanned by the regular expression.</param>
                /// <returns><see langword="true"/> if the input should be considered for matching; otherwise, <see langword="false"/> if no more matches are possible.</returns>
                private bool TryFindNextPossibleStartingPosition(global::System.ReadOnlySpan<char> inputSpan)
                {
                    // The scan resumes from runtextpos. After each match runtextpos is one
                    // character further on, so matches never overlap.
                    int pos = runtextpos;

                    // Any possible match is at least 1 characters.
                    if ((uint)pos < (uint)inputSpan.Length)
                    {
                        // The pattern begins with a character in '"', '*', '/', ':', '<', '>', '?', '\\', '|'.  Find the next occurrance if there is one.
                        int i = global::System.MemoryExtensions.IndexOfAny(inputSpan.Slice(pos), RegexDefaults.InvalidFileNameChars);
                        if (i >= 0)
                        {
                            // Converts that relative index back to an absolute position. For
                            // example, pos 3 plus i 2 gives 5.
                            runtextpos = pos + i;
                            return true;
                        }
                    }

                    // Moving to the end of the input tells the caller that no further matches
                    // exist. This also covers empty input and a start position past the end.
                    runtextpos = inputSpan.Length;
                    return false;
                }
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("System.Text.RegularExpressions.Generator", "10.0.14.37416")]
    internal static class RegexDefaults
    {
        /// <summary>
        /// Any value of the wrong type, or a missing value, falls back to an infinite timeout.
        /// </summary>
        internal static readonly global::System.TimeSpan s_defaultTimeout = AppContext.GetData("REGEX_DEFAULT_MATCH_TIMEOUT") is TimeSpan timeout ? timeout : Regex.InfiniteMatchTimeout;
        internal static readonly bool s_hasTimeout = s_defaultTimeout != Regex.InfiniteMatchTimeout;
        /// <summary>Supports searching for the characters that are not allowed in file names.</summary>
        internal static readonly global::System.Buffers.SearchValues<char> InvalidFileNameChars = global::System.Buffers.SearchValues.Create("\"*/:<>?\\|");
    }
}
