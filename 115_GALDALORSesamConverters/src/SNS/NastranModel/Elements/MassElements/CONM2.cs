using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.MassElements
{
    /// <summary>
    /// Rigid-body concentrated mass at one grid, with a centre-of-gravity offset and an inertia
    /// matrix stored as its six lower-triangle terms.
    /// </summary>
    public class Conm2 : Element, INastranCard
    {
        /// <summary>
        /// Grid point identification of connected grid point.
        /// (Integer > 0; Default = 0 for CID)
        /// </summary>
        public int G
        {
            get { return Nodes[0]; }
            set { Nodes[0] = value; }
        }

        /// <summary>
        /// Coordinate system defining the orientation of the X1, X2, and X3 offset lengths.
        /// (Integer >= 0, Default = 0=the basic system)
        /// </summary>
        public int CID;

        /// <summary>
        /// Mass value. (Real)
        /// </summary>
        public double M;

        /// <summary>
        /// Offset distances from the grid point to the center of gravity of the mass in the
        /// coordinate system CID. X1 is in the direction from the mass to the grid point.
        /// (Real)
        /// </summary>
        public double X1, X2, X3;

        /// <summary>
        /// Mass moments of inertia m coordinate system CID relative to the mass center of gravity
        /// I(1,1), I(2,1), etc. (Real; Default values are 0.0)
        /// </summary>
        public double I11, I21, I22, I31, I32, I33;

        public Conm2()
            : base(new int[1])
        { }

        public string Name
        {
            get { return "CONM2"; }
        }

        public string Description
        {
            get { return "Concentrated Mass Element Connection, Rigid Body Form"; }
        }

        public void Initialize(object[] data)
        {
            nodes = new int[1];
            Eid = (int)data[0];
            G = (int)data[1];
            // Every field after G falls back to a default when blank or not convertible: 0 for CID
            // and 0.0 for the reals.
            CID = Caster.CastValue(data[2], 0);
            M = Caster.CastValue(data[3], 0.0);
            X1 = Caster.CastValue(data[4], 0.0);
            X2 = Caster.CastValue(data[5], 0.0);
            X3 = Caster.CastValue(data[6], 0.0);
            I11 = Caster.CastValue(data[7], 0.0);
            I21 = Caster.CastValue(data[8], 0.0);
            I22 = Caster.CastValue(data[9], 0.0);
            I31 = Caster.CastValue(data[10], 0.0);
            I32 = Caster.CastValue(data[11], 0.0);
            I33 = Caster.CastValue(data[12], 0.0);
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>()
                {
                    new IntField(this.Eid),
                    new IntField(this.G),
                    new IntField(this.CID),
                    new DoubleField(this.M),
                    new DoubleField(this.X1), 
                    new DoubleField(this.X2), 
                    new DoubleField(this.X3),
                    new EmptyField(), 
                    new DoubleField(this.I11), 
                    new DoubleField(this.I21), 
                    new DoubleField(this.I22), 
                    new DoubleField(this.I31),
                    new DoubleField(this.I32), 
                    new DoubleField(this.I33)
                };
        }
    }
}
