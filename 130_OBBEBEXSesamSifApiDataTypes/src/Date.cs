/*
 * Builds a text card whose body is a list of fixed-width message lines, plus four numeric header
 * values: type, subtype, record count and byte width. Some constructors wrap text from the caller,
 * splitting a single string on Environment.NewLine. Others compose the lines from the clock and
 * from Environment user and machine data, padding each line to 72 characters. Strings,
 * ListOfStrings and String hold the same lines as an array, a list and one joined string; AddLines
 * keeps all three in step and raises Nrecs. InitializeSif and Initialize fill the header from
 * arrays in SIF or LF order, and GetSifDataArray and GetLfData write it back out in those layouts.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

#endregion

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    public class Date : Card
    {
        #region Private Constants

        /// <summary>
        /// Placeholder written into each descriptive property that a constructor has no value for.
        /// </summary>
        private const string NotApplicable = "Not Applicable";

        #endregion Private Constants

        #region Public Constants

        /// <summary>
        /// Number of lines the message-type constructor always writes; a larger requested count is
        /// made up with blank 72-character lines.
        /// </summary>
        public const int NumberOfDefaultMessageLines = 10;

        #endregion Public Constants

        #region Public Properties

        /// <summary>
        /// Header record count, set from the header array; AddLines adds the count of appended
        /// lines to it.
        /// </summary>
        public int Nrecs { get; protected set; }
        /// <summary>
        /// Header byte width; the generating constructors set it to 72, the width each of their
        /// lines is padded to.
        /// </summary>
        public int Nbyte { get; protected set; }

        /// <summary>
        /// Lines joined with Environment.NewLine; the single-string constructor stores its input
        /// here unchanged.
        /// </summary>
        public string String { get; private set; }

        /// <summary>
        /// The card's own copy of the lines: Initialize(string[]) clones the array, so later
        /// changes to the caller's array do not reach it.
        /// </summary>
        public string[] Strings { get; private set; }

        /// <summary>
        /// List form of the lines; AddLines appends here first and then rebuilds Strings and String
        /// from it.
        /// </summary>
        public List<string> ListOfStrings { get; private set; }

        /// <summary>
        /// Local and UTC creation times as invariant-culture text, taken when the instance is
        /// built.
        /// </summary>
        public string TimeStamp { get; private set; }
        public string TimeStampUtc { get; private set; }

        public string Program { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// These are get-only, so only constructors can set them; the generating constructors fill
        /// them from Environment, and the others leave NotApplicable.
        /// </summary>
        public string Computer { get; }
        public string OperatingSystem { get; }
        public string Installation { get; }
        public string User { get; }
        public string Account { get; }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Header values kept private; they leave the class only through GetSifDataArray and
        /// GetLfData.
        /// </summary>
        private int Subtype { get; set; }
        private int Type { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Empty card: no lines, timestamps from now and every descriptive property NotApplicable;
        /// the header values stay at their defaults. The card name is padded to eight characters,
        /// as in every constructor here.
        /// </summary>
        public Date() : base("DATE    ")
        {
            TimeStamp = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            TimeStampUtc = DateTime.Now.ToUniversalTime().ToString(CultureInfo.InvariantCulture);

            Program = NotApplicable;
            Version = NotApplicable;
            Computer = NotApplicable;
            OperatingSystem = NotApplicable;
            Installation = NotApplicable;
            User = NotApplicable;
            Account = NotApplicable;

            String = string.Empty;
            Strings = new string[0];
            ListOfStrings = Strings.ToList();
        }

        public Date(string s) : base("DATE    ")
        {
            TimeStamp = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            TimeStampUtc = DateTime.Now.ToUniversalTime().ToString(CultureInfo.InvariantCulture);
            Program = NotApplicable;
            Version = NotApplicable;
            Computer = NotApplicable;
            OperatingSystem = NotApplicable;
            Installation = NotApplicable;
            User = NotApplicable;
            Account = NotApplicable;

            String = s;
            // Environment.NewLine has no regex metacharacters, so this splits on the literal
            // newline; a two-line string gives two entries, and a trailing newline adds a final
            // empty entry.
            var strings = Regex.Split(s, Environment.NewLine);
            Initialize(strings);

            ListOfStrings = strings.ToList();
        }

        /// <summary>
        /// Wraps existing lines; String is rebuilt by joining them, and ListOfStrings is a separate
        /// list over the same values.
        /// </summary>
        public Date(string[] strings) : base("DATE    ")
        {
            TimeStamp = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            TimeStampUtc = DateTime.Now.ToUniversalTime().ToString(CultureInfo.InvariantCulture);
            Program = NotApplicable;
            Version = NotApplicable;
            Computer = NotApplicable;
            OperatingSystem = NotApplicable;
            Installation = NotApplicable;
            User = NotApplicable;
            Account = NotApplicable;

            Initialize(strings);
            String = GetDateText();

            ListOfStrings = strings.ToList();
        }

        /// <summary>
        /// Builds a message card of ten KEY=value lines, each padded to 72, followed by blank lines
        /// up to numberOfMessageLines. The header is type 1, subtype 0, Nrecs numberOfMessageLines
        /// and Nbyte 72. For example, 12 yields ten filled lines and two blank ones; 5 still yields
        /// ten lines while Nrecs is 5.
        /// </summary>
        public Date(string messageType, string messageCategory, int numberOfMessageLines) : base("DATE    ")
        {
            double[] dataArray = {1, 0, numberOfMessageLines, 72};
            InitializeSif(dataArray);

            // A single DateTime.Now reading feeds the local and UTC lines and the TimeStamp
            // properties, so they all agree to the second.
            GetUserIdAndSetTimeStamps(out var userId, out var dateTime, out var dateTimeUtc);
            GetDate(dateTime, out var datePart, out var timePart);
            GetDate(dateTimeUtc, out var dateUtcPart, out var timeUtcPart);
            GetUserAndAccount(out var os, out var computer, out var account);


            // COMPUTER carries the OS platform and INSTALLATION the machine name, matching the
            // properties set below. PadRight only widens, so a line longer than 72 characters is
            // kept whole.
            ListOfStrings = new List<string>
            {
                ("DATE=".ToString(CultureInfo.InvariantCulture) + datePart).PadRight(72),
                ("TIME=".ToString(CultureInfo.InvariantCulture) + timePart).PadRight(72),
                ("DATEUTC=".ToString(CultureInfo.InvariantCulture) + dateUtcPart).PadRight(72),
                ("TIMEUTC=".ToString(CultureInfo.InvariantCulture) + timeUtcPart).PadRight(72),
                ("Type=".ToString(CultureInfo.InvariantCulture) + messageType).PadRight(72),
                ("Category=".ToString(CultureInfo.InvariantCulture) + messageCategory).PadRight(72),
                ("COMPUTER=".ToString(CultureInfo.InvariantCulture) + os.Platform).PadRight(72),
                ("INSTALLATION=".ToString(CultureInfo.InvariantCulture) + computer).PadRight(72),
                ("USER=".ToString(CultureInfo.InvariantCulture) + userId).PadRight(72),
                ("ACCOUNT=".ToString(CultureInfo.InvariantCulture) + account).PadRight(72),
            };

            if (numberOfMessageLines > NumberOfDefaultMessageLines)
            {
                var empty = string.Empty.PadRight(72);
                // Appends numberOfMessageLines minus ten references to the same blank string.
                for (int i = 0; i < numberOfMessageLines - NumberOfDefaultMessageLines; i++)
                {
                    ListOfStrings.Add(empty);
                }
            }

            // Copies the finished list into Strings before GetDateText joins it, so String
            // includes every line, the blank ones too.
            Initialize(ListOfStrings.ToArray());
            String = GetDateText();

            Program = NotApplicable;
            Version = NotApplicable;
            Computer = os.Platform.ToString();
            OperatingSystem = os.Platform.ToString();
            Installation = computer.ToString(CultureInfo.InvariantCulture);
            User = userId.ToString(CultureInfo.InvariantCulture);
            Account = account.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds a four-line banner card (type 1, subtype 0, four records of 72 bytes) holding
        /// date and time, program and version, platform and machine name, and user and domain.
        /// </summary>
        public Date(string program, string version) : base("DATE    ")
        {
            double[] dataArray = {1, 0, 4, 72};
            InitializeSif(dataArray);

            GetUserIdAndSetTimeStamps(out var userId, out var dateTime, out var dateTimeUtc);
            GetDate(dateTime, out var datePart, out var timePart);
            GetUserAndAccount(out var os, out var computer, out var account);

            // Each banner line is an 8-space indent followed by two label/value pairs; each value
            // is padded to 20 characters.
            string identifier1 = string.Empty.PadRight(8);
            string identifier2 = "DATE:     ".ToString(CultureInfo.InvariantCulture);
            string identifier3 = "TIME:         ".ToString(CultureInfo.InvariantCulture);
            string identifier4 = "PROGRAM:  ".ToString(CultureInfo.InvariantCulture);
            string identifier5 = "VERSION:      ".ToString(CultureInfo.InvariantCulture);
            string identifier6 = "COMPUTER: ".ToString(CultureInfo.InvariantCulture);
            string identifier7 = "INSTALLATION: ".ToString(CultureInfo.InvariantCulture);
            string identifier8 = "USER:     ".ToString(CultureInfo.InvariantCulture);
            string identifier9 = "ACCOUNT:      ".ToString(CultureInfo.InvariantCulture);

            Program = program;
            Version = version;
            Computer = os.Platform.ToString();
            OperatingSystem = os.Platform.ToString();
            Installation = computer.ToString(CultureInfo.InvariantCulture);
            User = userId.ToString(CultureInfo.InvariantCulture);
            Account = account.ToString(CultureInfo.InvariantCulture);

            // PadRight followed by Substring(0, 72) forces exactly 72 characters. The widths add
            // up as 8 + 10 + 20 + 14 + 20 = 72, so values of up to 20 characters fit whole, and a
            // longer value pushes the end of the line past 72, where it is cut.
            string s1 = (identifier1 + identifier2 + datePart.PadRight(20) + identifier3 + timePart.PadRight(20)).PadRight(72).Substring(0, 72);
            string s2 = (identifier1 + identifier4 + program.PadRight(20) + identifier5 + version.PadRight(20)).PadRight(72).Substring(0, 72);
            string s3 = (identifier1 + identifier6 + os.Platform.ToString().PadRight(20)
                                     + identifier7 + computer.ToString(CultureInfo.InvariantCulture).PadRight(20)).PadRight(72).Substring(0, 72);
            string s4 = (identifier1 + identifier8 + userId.ToString(CultureInfo.InvariantCulture).PadRight(20)
                                     + identifier9 + account.ToString(CultureInfo.InvariantCulture).PadRight(20)).PadRight(72).Substring(0, 72);
            // Initialize and the list receive the same four lines, so String, Strings and
            // ListOfStrings match.
            Initialize(new [] {s1, s2, s3, s4});
            String = GetDateText();

            ListOfStrings = new List<string> {s1, s2, s3, s4};
        }

        #endregion

        #region LF Deck Constructor and Initializers

        /// <summary>
        /// LF layout: the field count first, then type, subtype, Nrecs and Nbyte; the array length
        /// is Nfield, which InitializeSif and both Initialize overloads set to 5.
        /// </summary>
        public override double[] GetLfData()
        {
            double[] dataArray = new double[Nfield];
            dataArray[0] = Nfield;
            dataArray[1] = Type;
            dataArray[2] = Subtype;
            dataArray[3] = Nrecs;
            dataArray[4] = Nbyte;
            return dataArray;
        }

        #endregion LF Deck Constructor and Initializers

        #region SIF Deck Constructor and Initializers

        /// <summary>
        /// SIF layout is the LF array without its leading field count, so it has Nfield minus one
        /// entries.
        /// </summary>
        public override double[] GetSifDataArray()
        {
            double[] dataArray = new double[Nfield-1];
            dataArray[0] = Type;
            dataArray[1] = Subtype;
            dataArray[2] = Nrecs;
            dataArray[3] = Nbyte;
            return dataArray;
        }

        /// <summary>
        /// Clone gives Strings its own array; ListOfStrings and String are left as they are.
        /// </summary>
        public void Initialize(string[] strings)
        {
            Strings = (string[])strings.Clone();
        }

        /// <summary>
        /// Reads SIF order, where index 0 is the type. Because it is sealed, a subclass cannot
        /// replace what the constructors call here.
        /// </summary>
        public sealed override void InitializeSif(double[] dataArray)
        {
            Nfield = 5;

            Type = (int) dataArray[0];
            Subtype = (int) dataArray[1];
            Nrecs = (int) dataArray[2];
            Nbyte = (int) dataArray[3];
        }
        #endregion SIF Deck Constructor and Initializers

        /// <summary>
        /// Reads LF order, one slot later than SIF because index 0 holds the field count; the int
        /// casts truncate fractional values.
        /// </summary>
        public override void Initialize(double[] dataArray)
        {
            Nfield = 5;

            Type = (int) dataArray[1];
            Subtype = (int) dataArray[2];
            Nrecs = (int) dataArray[3];
            Nbyte = (int) dataArray[4];
        }

        /// <summary>
        /// The same LF reading for single-precision input.
        /// </summary>
        public void Initialize(float[] dataArray)
        {
            Nfield = 5;

            Type = (int)dataArray[1];
            Subtype = (int)dataArray[2];
            Nrecs = (int)dataArray[3];
            Nbyte = (int)dataArray[4];
        }

        /// <summary>
        /// Empty input changes nothing. Otherwise, for example, three lines added to a four-line
        /// banner raise Nrecs from 4 to 7, and String is rejoined from all seven lines.
        /// </summary>
        public void AddLines(List<string> listOfLines)
        {
            if (listOfLines.Count > 0)
            {
                Nrecs += listOfLines.Count;
                ListOfStrings.AddRange(listOfLines);
                Strings = ListOfStrings.ToArray();
                String = GetDateText(Strings);
            }
        }

        public string GetDateText()
        {
            return GetDateText(Strings);
        }

        /// <summary>
        /// Puts Environment.NewLine only between entries: an empty array gives an empty string, and
        /// a single entry is returned alone.
        /// </summary>
        private static string GetDateText(string[] strings)
        {
            string s = string.Empty;
            int size = strings.Length;
            for (int i = 0; i < size; i++)
            {
                s += strings[i];
                if (i < size-1)
                {
                    s += Environment.NewLine;
                }
            }

            return s;
        }

        /// <summary>
        /// Besides returning its values, it overwrites TimeStamp and TimeStampUtc with the same
        /// reading.
        /// </summary>
        private void GetUserIdAndSetTimeStamps(out string userId, out DateTime dateTime, out DateTime dateTimeUtc)
        {
            userId = Environment.UserName;
            dateTime = DateTime.Now;
            dateTimeUtc = dateTime.ToUniversalTime();

            TimeStamp = dateTime.ToString(CultureInfo.InvariantCulture);
            TimeStampUtc = dateTimeUtc.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Formats the date as day-month-year, with the day zero-padded to 2 digits, the year to 4
        /// and the month text taken from ToShortMonthName. The time comes out as 24-hour HH:mm:ss,
        /// so 9:05:07 gives 09:05:07.
        /// </summary>
        private void GetDate(DateTime dateTime, out string date, out string time)
        {
            var month = dateTime.ToShortMonthName();
            var day = dateTime.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
            var year = dateTime.Year.ToString(CultureInfo.InvariantCulture).PadLeft(4, '0');

            date = day + "-".ToString(CultureInfo.InvariantCulture) + month + "-".ToString(CultureInfo.InvariantCulture) + year;

            time = dateTime.TimeOfDay.Hours.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0') + ":".ToString(CultureInfo.InvariantCulture);
            time = time + dateTime.TimeOfDay.Minutes.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0') + ":".ToString(CultureInfo.InvariantCulture);
            time = time + dateTime.TimeOfDay.Seconds.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');

        }

        /// <summary>
        /// The platform comes from Environment.OSVersion, the installation from MachineName and the
        /// account from UserDomainName.
        /// </summary>
        private void GetUserAndAccount(out OperatingSystem os, out string computer, out string account)
        {
            os = Environment.OSVersion;
            computer = Environment.MachineName;
            account = Environment.UserDomainName;
        }
    }
}
