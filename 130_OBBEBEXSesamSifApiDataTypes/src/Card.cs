using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Base of every SIF data type. A card is held in two array forms: the load-format (LF) array
    /// starts with NFIELD, the SIF array is the same values without it.
    /// </summary>
    [Serializable]
    public abstract class Card : ISifDataType
    {
        protected Card(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Card name padded to eight characters.
        /// </summary>
        public string Name { get; protected set; }

        public int Nfield { get; protected set; }

        /// <summary>
        /// The LF array as last stored by SetLfData.
        /// </summary>
        public double[] LfData { get; private set; }

        public virtual double[] GetLfData() => LfData;

        public abstract double[] GetSifDataArray();

        public abstract void Initialize(double[] dataArray);

        public abstract void InitializeSif(double[] dataArray);

        public void SetLfData(double[] data) => LfData = data;

        public void SetData(double[] data) => InitializeSif(data);

        public virtual void FinishDataType()
        {
        }

        public virtual void FinishProperties()
        {
        }

        /// <summary>
        /// Same type and same LF array.
        /// </summary>
        public virtual bool Compare(Card card)
        {
            return card != null && card.GetType() == GetType() && card.GetLfData().SequenceEqual(GetLfData());
        }

        /// <summary>
        /// The first field of the SIF array, the usual key of a card.
        /// </summary>
        public virtual int GetTheSingleIntIndex()
        {
            return (int)GetSifDataArray()[0];
        }

        public virtual ComparablePair<int> GetTheDoubleIntIndex()
        {
            var data = GetSifDataArray();
            return new ComparablePair<int>((int)data[0], (int)data[1]);
        }

        public virtual double[] GetSifCheckerData()
        {
            return GetSifDataArray();
        }

        /// <summary>
        /// One line per field of the LF array.
        /// </summary>
        public virtual List<string> GetInterpretation()
        {
            return GetLfData().Select((d, i) => "Field " + (i + 1).ToString(CultureInfo.InvariantCulture) + " = " + d.ToString(CultureInfo.InvariantCulture)).ToList();
        }

        public virtual string GetSifText()
        {
            return string.Join(Environment.NewLine, GetInterpretation()) + Environment.NewLine;
        }

        /// <summary>
        /// Folds each element's hash into res with multiply by 397 and xor; res is updated in
        /// place and also returned.
        /// </summary>
        protected int GetHashCodeForArray<T>(ref int res, T[] array)
        {
            for (var i = 0; i < array.Length; i++)
                res = res * 397 ^ array[i].GetHashCode();
            return res;
        }

        public virtual string ToHeaderString(CultureInfo cultureInfo)
        {
            return Name.Trim() + "\n";
        }

        public virtual string ToDataString(CultureInfo cultureInfo)
        {
            return string.Join(", ", GetLfData().Select(d => d.ToString(cultureInfo))) + "\n";
        }
    }

    public interface IProvider
    {
        Card GetCardBy1Id(int firstId);
        Card GetCardBy2Id(int firstId, int secondId);
        Card GetCardByReference(Func<Card, bool> predicate);
    }
}
