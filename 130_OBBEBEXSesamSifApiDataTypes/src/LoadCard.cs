/*
 * Serves as a base for load cards. It passes the card name to Card and adds a virtual Llc
 * property, while all four of its data conversion overrides throw NotImplementedException, so a
 * subclass must override any of them that gets called.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;

    [Serializable]
    public class LoadCard : Card
    {
        public LoadCard(string name) : base(name)
        {

        }

        public virtual int Llc { get; set; }

        public override double[] GetLfData()
        {
            throw new NotImplementedException("LoadCard.GetLfData");
        }

        public override double[] GetSifDataArray()
        {
            throw new NotImplementedException("LoadCard.GetSifDataArray()");
        }

        public override void Initialize(double[] dataArray)
        {
            throw new NotImplementedException("LoadCard.Initialize");
        }

        public override void InitializeSif(double[] dataArray)
        {
            throw new NotImplementedException("LoadCard.InitializeSif");
        }
    }
}
