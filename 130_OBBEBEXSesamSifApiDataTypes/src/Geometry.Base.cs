using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Base of the geometry records, all keyed by their geometry number.
    /// </summary>
    [Serializable]
    public abstract class Geometry : Card
    {
        protected Geometry(string name) : base(name)
        {
        }

        public int Geono { get; protected set; }
    }

    /// <summary>
    /// Base of the beam section records; each can give its general beam properties.
    /// </summary>
    [Serializable]
    public abstract class SectionGeometry : Geometry
    {
        protected SectionGeometry(string name) : base(name)
        {
        }

        public abstract Gbeamg SectionParameters { get; }
    }
}
