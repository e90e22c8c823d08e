/*
 * Reads and writes a SCONMESH record laid out as [Nfield, Ircon, Numrep] followed by Numrep
 * groups, each of the form [Typrep, Nferep, then Nferep reference numbers]. Initialize parses
 * those groups into _listOfFeRep, and GetLfData walks the same list to rebuild the array.
 * GetLfData therefore depends on Initialize having run first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// SIF SCONMESH record. Note: not to be used yet.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Ircon = {Ircon}   Numrep = {Numrep}")]
    public class Sconmesh : Card
    {
        /// <inheritdoc />
        public Sconmesh() : base("SCONMESH")
        {
        }

        /// <summary>
        /// SCONMESH sub record number.
        /// </summary>
        public int Ircon { get; protected set; }

        /// <summary>
        /// Number of FE representations
        /// </summary>
        public int Numrep { get; protected set; }

        /// <summary>
        /// Only assigned in Initialize; until then it is null, and GetLfData would throw when it
        /// enumerates it.
        /// </summary>
        private List<FeRep> _listOfFeRep;

        /// <inheritdoc />
        public override double[] GetLfData()
        {
            // Nfield must cover 3 plus, for each group, 2 plus its reference count, or the writes
            // below run past the end of the array.
            double[] dataArray = new double[Nfield];

            dataArray[0] = Nfield;
            dataArray[1] = Ircon;
            dataArray[2] = Numrep;

            // Example: two groups with 1 and 3 references fill slots 3–5 and 6–10, 11 slots in
            // all.
            int i = 3;
            foreach (var feRep in _listOfFeRep)
            {
                // Nferep is written as stored, while the inner loop writes Ferep.Count values; the
                // two agree when the object came from Initialize.
                dataArray[i++] = feRep.Typrep;
                dataArray[i++] = feRep.Nferep;
                foreach (var refNo in feRep.Ferep)
                {
                    dataArray[i++] = refNo;
                }
            }

            return dataArray;
        }

        /// <inheritdoc />
        public override double[] GetSifDataArray()
        {
            return GetLfData();
        }

        /// <inheritdoc />
        public override void Initialize(double[] dataArray)
        {
            Nfield = (int) dataArray[0];
            Ircon = (int) dataArray[1];
            Numrep = (int) dataArray[2];
            // A fresh list on each call, so initializing again replaces the earlier groups rather
            // than appending.
            _listOfFeRep = new List<FeRep>();
            int index = 3;
            for (int i = 0; i < Numrep; i++)
            {
                // Object initializers run in textual order, so Typrep takes the earlier slot and
                // Nferep the next one.
                FeRep feRep = new FeRep { Typrep = (int)dataArray[index++], Nferep = (int)dataArray[index++] };
                for (int j = 0; j < feRep.Nferep; j++)
                {
                    feRep.Ferep.Add((int)dataArray[index++]);
                }

                _listOfFeRep.Add(feRep);
            }
        }

        /// <inheritdoc />
        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }
        
        internal class FeRep
        {
            public int Typrep { get; set; }

            public int Nferep { get; set; }

            public List<int> Ferep = new List<int>();
        }
    } // Sconmesh
}
