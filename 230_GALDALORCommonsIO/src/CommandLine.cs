namespace GALDALOR.Commons.IO
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Defines the application command line arguments.
    /// </summary>
    public class CommandLine
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandLine"/> class.
        /// </summary>
        /// <param name="arguments">The array with program arguments.</param>
        /// <remarks>
        /// Arguments may start with a single (-) dash or with a double (--) dash. On Windows / is allowed instead of -. Arguments may contain an optional value, separated by = or : from the name.
        /// </remarks>
        public CommandLine(IEnumerable<string> arguments)
        {
            this.Parameters = new Dictionary<string, string>();

            Regex RegexValueExtractor = new Regex(@"^['""]?(.*?)['""]?$", RegexOptions.IgnoreCase);
            // The leading "-", "--" or "/" produces an empty first part, so "--name=value" splits
            // into ["", name, value]. The count of 3 keeps any later '=' or ':' inside the value,
            // as in "-path=C:\x".
            Regex RegexParse = new Regex(@"^-{1,2}|^/|=|:", RegexOptions.IgnoreCase);

            string lastParameter = null;
            foreach (var item in arguments)
            {
                // Parse.
                var parts = item.StartsWith("-") || item.StartsWith("/") ? RegexParse.Split(item, 3) : new[] { item };

                // One part is a bare value. Two parts are a flag with no inline value. Three parts
                // are a name with an inline value.
                switch (parts.Length)
                {
                    case 1:
                        // A bare value belongs to the preceding flag. A bare value with no pending
                        // flag is ignored.
                        if (lastParameter != null)
                        {
                            // The first occurrence of a name wins, and later duplicates are
                            // dropped without notice.
                            if (!this.Parameters.ContainsKey(lastParameter))
                            {
                                // This strips one optional leading and one optional trailing quote
                                // character. They need not match.
                                parts[0] = RegexValueExtractor.Replace(parts[0], "$1");

                                this.Parameters.Add(lastParameter, parts[0]);
                            }

                            lastParameter = null;
                        }
                        break;

                    case 2:
                        // A new flag arriving while another is still pending marks the pending one
                        // as a boolean "true".
                        if (lastParameter != null)
                        {
                            if (!this.Parameters.ContainsKey(lastParameter))
                            {
                                this.Parameters.Add(lastParameter, "true");
                            }
                        }

                        lastParameter = parts[1];
                        break;

                    case 3:
                        if (lastParameter != null)
                        {
                            if (!this.Parameters.ContainsKey(lastParameter))
                            {
                                this.Parameters.Add(lastParameter, "true");
                            }
                        }

                        lastParameter = parts[1];

                        if (!this.Parameters.ContainsKey(lastParameter))
                        {
                            parts[2] = RegexValueExtractor.Replace(parts[2], "$1");
                            this.Parameters.Add(lastParameter, parts[2]);
                        }

                        lastParameter = null;
                        break;
                }
            }

            // End with last parameter
            if (lastParameter != null)
            {
                // A flag at the very end with no value becomes "true".
                if (!this.Parameters.ContainsKey(lastParameter))
                {
                    this.Parameters.Add(lastParameter, "true");
                }
            }
        }

        /// <summary>
        /// Gets the defined parameters. This contains the final parsed arguments line.
        /// </summary>
        /// <value>The parameters.</value>
        public Dictionary<string, string> Parameters { get; private set; }

        /// <summary>
        /// Gets the <see cref="System.String"/> with the specified name.
        /// </summary>
        /// <value>The value of the parameter</value>
        public string this[string name]
        {
            get
            {
                // Throws KeyNotFoundException for a missing name. Names are case-sensitive.
                return this.Parameters[name];
            }
        }

        /// <summary>
        /// Gets the command line argument by name.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="defaultValue">The default value, is used if no value for the parameter is supplied.</param>
        /// <returns>System.String.</returns>
        public string GetValue(string name, string defaultValue)
        {
            if (!this.Parameters.ContainsKey(name))
            {
                return defaultValue;
            }

            return this.Parameters[name];
        }

        /// <summary>
        /// Gets the command line argument by name.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="defaultValue">The default value, is used if no value for the parameter is supplied.</param>
        /// <returns>System.Boolean.</returns>
        public bool GetValue(string name, bool defaultValue)
        {
            if (!this.Parameters.ContainsKey(name))
            {
                return defaultValue;
            }

            // Convert.ToBoolean accepts only "true" or "false", ignoring case. Any other value
            // throws FormatException.
            return Convert.ToBoolean(this[name]);
        }

        /// <summary>
        /// Gets the command line argument by name.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="defaultValue">The default value, is used if no value for the parameter is supplied.</param>
        /// <returns>System.Double.</returns>
        public double GetValue(string name, double defaultValue)
        {
            if (!this.Parameters.ContainsKey(name))
            {
                return defaultValue;
            }

            // Uses the invariant culture, so "1.5" is accepted and "1,5" throws. Unlike the enum
            // overload, a bad value throws instead of returning the default.
            return double.Parse(this[name], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the command line argument by name.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="defaultValue">The default value, is used if no value for the parameter is supplied.</param>
        /// <returns>System.Int32.</returns>
        public int GetValue(string name, int defaultValue)
        {
            if (!this.Parameters.ContainsKey(name))
            {
                return defaultValue;
            }

            // int.Parse uses the current culture, unlike the double overload.
            return int.Parse(this[name]);
        }

        /// <summary>
        /// Gets the command line argument by name as a value of an enumerated type.
        /// </summary>
        /// <typeparam name="T">Type of an enumerated type.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value, is used if the parameter is missing or cannot be parsed.</param>
        /// <returns>The parsed value, or <paramref name="defaultValue"/>.</returns>
        public T GetValue<T>(string name, T defaultValue) where T : struct, IConvertible
        {
            if (!typeof(T).IsEnum)
            { 
                throw new ArgumentException("T must be an enumerated type");
            }

            string tmp;
            T result;
            // Enum names match without regard to case. Enum.TryParse also accepts numeric strings,
            // including values that are not defined in the enum.
            if (this.Parameters.TryGetValue(name, out tmp) && Enum.TryParse(tmp, true, out result))
            {
                return result;
            }

            return defaultValue;
        }
    }
}
