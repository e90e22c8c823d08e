using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Generic TEXT record, for text string data
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Type = {Type}   Subtype = {Subtype}   Nrecs = {Nrecs}   Nbyte = {Nbyte}")]
    public class Text : Card
    {
        /// <inheritdoc />
        public Text(IReadOnlyCollection<string> textData, bool isSifFormattedData = true)
            : base("TEXT    ")
        {
            // The SIF form omits the field count; the LF form below prepends 5, giving the same
            // values one slot further on.
            double[] initializeArray = { 2, 0, textData.Count, 72 };

            if (isSifFormattedData)
            {
                InitializeSif(initializeArray);
            }
            else
            {
                Initialize(new double[] { 5, 2, 0, textData.Count, 72 });
            }

            foreach (var s in textData)
            {
                // Each string is cut or blank padded to exactly 64 characters, so "ABC" becomes
                // "ABC" plus 61 blanks.
                ListOfStrings.Add(s.PadRight(64).Substring(0, 64));
            }
        }

        /// <summary>
        /// List of strings
        /// </summary>
        public List<string> ListOfStrings { get; } = new List<string>();

        /// <summary>
        /// Number of string records
        /// </summary>
        public int Nrecs { get; protected set; }

        /// <summary>
        /// Number of characters in a record string
        /// </summary>
        public int Nbyte { get; protected set; }

        /// <summary>
        /// Special subtype in attribute records.
        /// If primary type=3: constraint type
        /// </summary>
        private int Subtype { get; set; }

        /// <summary>
        /// Primary type
        /// </summary>
        private int Type { get; set; }

        /// <inheritdoc />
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
        
        /// <inheritdoc />
        public override double[] GetSifDataArray()
        {
            // SIF output drops the leading field count, so it is one shorter than the LF array.
            double[] dataArray = new double[Nfield - 1];

            dataArray[0] = Type;
            dataArray[1] = Subtype;
            dataArray[2] = Nrecs;
            dataArray[3] = Nbyte;

            return dataArray;
        }

        /// <inheritdoc />
        public sealed override void InitializeSif(double[] dataArray)
        {
            // The field count is fixed at 5 regardless of input, so a passed count is never
            // trusted.
            Nfield = 5;    //1   <- Index into dataArray
            Type = (int) dataArray[0];    //2
            Subtype = (int)dataArray[1];       //3
            Nrecs = (int) dataArray[2];      //4
            Nbyte = (int) dataArray[3];      //5
        }

        /// <inheritdoc />
        public sealed override void Initialize(double[] dataArray)
        {
            Nfield = 5;    //1   <- Index into dataArray
            // LF input carries the count in slot 0, so every value sits one index later than in
            // InitializeSif.
            Type = (int) dataArray[1];    //2
            Subtype = (int) dataArray[2];       //3
            Nrecs = (int) dataArray[3];      //4
            Nbyte = (int) dataArray[4];      //5
        }
    } // Text
}
