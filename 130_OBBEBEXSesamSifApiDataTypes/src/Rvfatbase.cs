namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary> Rvfatbase. </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Ires = {Ires}   Iielno = {Iielno}   Ieres = {Ieres}   Irno = {Irno}   Ifatyp = {Ifatyp}   Ieltyp = {Ieltyp}   Npos = {Npos}   Nparam = {Nparam}")]
    public class Rvfatbase : RvValuesBase
    {
       /// <summary> The list of params. </summary>
        public List<IParams> ListOfParams;

       /// <summary> The list of positions. </summary>
        public List<IPos> ListOfPositions;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Rvfatbase"/> class.
        /// </summary>
        /// <param name="name"> The name of the card. </param>
        public Rvfatbase(string name)
            : base(name)
        {
        }

        /// <summary> Gets the Iielno. </summary>
        public int Iielno { get; protected set; }

        /// <summary> Gets the Ieres. </summary>
        public int Ieres { get; protected set; }

        /// <summary> Gets the Irno. </summary>
        public int Irno { get; protected set; }

        /// <summary> Gets the Ifatyp. </summary>
        public int Ifatyp { get; protected set; }

        /// <summary> Gets the Ieltyp. </summary>
        public int Ieltyp { get; protected set; }

        /// <returns> Then number of positions. </returns>
        public int Npos { get; protected set; }

        /// <summary> Gets the Nparam. </summary>
        public int Nparam { get; protected set; }

        /// <inheritdoc />
        public override double[] GetLfData()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public override double[] GetSifDataArray()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public override void Initialize(double[] dataArray)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public override void InitializeSif(double[] dataArray)
        {
            throw new NotImplementedException();
        }

        /// <summary> Build list of params. </summary>
        /// <param name="idx">  The index.  </param>
        /// <param name="dataArray">    The data array.    </param>
        protected void BuildListOfParams(ref int idx, double[] dataArray)
        {
            // Each parameter takes 2 slots: an integer id, then its value. idx advances past them
            // for the caller.
            this.ListOfParams = new List<IParams>(this.Nparam);
            for (int i = 0; i < this.Nparam; i++)
            {
                var parm = ParamsFactory.Create();
                parm.Iparam = (int)dataArray[idx++];
                parm.Param = dataArray[idx++];
                this.ListOfParams.Add(parm);
            }
        }

        /// <summary> Build list of positions. </summary>
        /// <param name="idx">  The index.  </param>
        /// <param name="dataArray">    The data array.    </param>
        protected void BuildListOfPositions(ref int idx, double[] dataArray)
        {
            // Each position takes 4 slots (Ipos, Iname, Ijoint, Nhots), then 3 slots for each hot
            // spot. For example, 2 hot spots use 4 + 6 = 10 slots.
            this.ListOfPositions = new List<IPos>(this.Npos);
            for (int i = 0; i < this.Npos; i++)
            {
                var pos = PosFactory.Create((int)dataArray[idx], (int)dataArray[idx + 1], (int)dataArray[idx + 2], (int)dataArray[idx + 3]);
                idx = idx + 4;
                // The hot spot count comes from the fourth position slot, so a wrong count shifts
                // every later read.
                pos.HotSpots = new List<IHotSpot>(pos.Nhots);
                for (int j = 0; j < pos.Nhots; j++)
                {
                    pos.HotSpots.Add(HotSpotFactory.Create((int)dataArray[idx], dataArray[idx + 1], dataArray[idx + 2]));
                    idx = idx + 3;
                }

                this.ListOfPositions.Add(pos);
            }
        }

        /// <summary> Gets the params and positions. </summary>
        /// <param name="idx">  The index.  </param>
        /// <param name="data"> The data array to fill. </param>
        protected void GetParamsAndPositions(int idx, double[] data)
        {
            // Writes parameters, then positions, in the same order and widths that the two Build
            // methods read. The data array must already be sized to hold them.
            foreach (var parm in this.ListOfParams)
            {
                data[idx++] = parm.Iparam;
                data[idx++] = parm.Param;
            }

            foreach (var pos in this.ListOfPositions)
            {
                data[idx++] = pos.Ipos;
                data[idx++] = pos.Iname;
                data[idx++] = pos.Ijoint;
                data[idx++] = pos.Nhots;
                foreach (var hs in pos.HotSpots)
                {
                    data[idx++] = hs.Ihotspot;
                    data[idx++] = hs.Damage;
                    data[idx++] = hs.Cycles;
                }
            }
        }
    }
}
