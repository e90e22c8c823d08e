#region Using Directives

using System;

#endregion

namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards
{
    /// <summary>
    /// Defines the context layer to use. The contents of this
    /// card (records of 80 characters) is entirely user-defined.
    /// </summary>
    public class Date : Card
    {
        public Date()
        {
        }

        public Date(string[] strings)
        {
            Initialize(strings);
        }

        public override string Name
        {
            get { return "DATE"; }
        }

        public override int RefNum
        {
            get { return 0; }
        }

        public string[] Strings { get; private set; }

        private int Subtype { get; set; }

        private int Type { get; set; }

        public void Initialize(string[] strings)
        {
            // Clones the array so later changes by the caller do not change Strings.
            Strings = (string[]) strings.Clone();
        }

        /// <summary>
        /// To avoid reading in enitre file as doubles.
        /// </summary>
        /// <param name="dataArray"></param>
        public override void Initialize(double[] dataArray)
        {
            // Always throws; the card must be set from strings.
            throw new NotSupportedException();
        }
    }
}
