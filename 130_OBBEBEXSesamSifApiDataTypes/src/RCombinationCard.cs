/*
 * Abstract base for result combination cards: a result reference, a complex flag and a list of
 * entries, each an id, a factor and a phase. Initialize reads the LF layout (four header values,
 * then three per entry) into parallel arrays, and GetLfData writes them back in the same layout.
 * Both SIF methods throw NotImplementedException.
 */
using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    public abstract class RCombinationCard : Card
    {
        protected RCombinationCard(string name)
            : base(name)
        {
        }

        public double[] Fact { get; protected set; }

        public int Icompl { get; protected set; }

        public int[] Id { get; protected set; }

        [InputRef(typeof(Rdresref))]
        public int Ires { get; set; }

        public int Num { get; protected set; }

        public double[] Phase { get; protected set; }

        /// <summary>
        ///     Get an array with data that can be used when writing the loads to the FEM file.
        /// </summary>
        public override double[] GetLfData()
        {
            // Sized from Nfield, so Nfield must equal 4 + 3*Num for every entry to fit.
            var dataArray = new double[Nfield];
            dataArray[0] = Nfield;
            dataArray[1] = Ires;
            dataArray[2] = Icompl;
            dataArray[3] = Num;

            for (var i = 0; i < Num; i++)
            {
                // Entry i starts at 4 + 3i; entry 1 fills slots 7, 8 and 9.
                var j = 4 + i * 3;
                dataArray[j] = Id[i];
                dataArray[j + 1] = Fact[i];
                dataArray[j + 2] = Phase[i];
            }

            return dataArray;
        }

        /// <summary>
        ///     Get an array with data to write to an SIF file.
        /// </summary>
        public override double[] GetSifDataArray()
        {
            throw new NotImplementedException("RCombinationCard.GetSifDataArray()");
        }

        /// <summary>
        ///     Sets the properties based on an array::
        /// </summary>
        public override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            Ires = (int)dataArray[1];
            Icompl = (int)dataArray[2];
            Num = (int)dataArray[3];

            // The three arrays are replaced together and share one index per entry.
            Id = new int[Num];
            Fact = new double[Num];
            Phase = new double[Num];

            for (var i = 0; i < Num; i++)
            {
                var j = 4 + i * 3;
                Id[i] = (int)dataArray[j];
                Fact[i] = dataArray[j + 1];
                Phase[i] = dataArray[j + 2];
            }
        }

        public override void InitializeSif(double[] dataArray)
        {
            throw new NotImplementedException("RCombinationCard.InitializeSif()");
        }
    }
}
