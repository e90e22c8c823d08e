using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// One fatigue parameter of a RVFATDAM/RVFATDMG record: an id and its value.
    /// </summary>
    [Serializable]
    public class Params : IParams
    {
        public int Iparam { get; set; }

        public double Param { get; set; }

        /// <summary>
        /// One line per parameter.
        /// </summary>
        public static List<string> GetPropertyData(List<IParams> parameters)
        {
            return parameters.Select(p => "Iparam = " + p.Iparam.ToString(CultureInfo.InvariantCulture) +
                                          "   Param = " + p.Param.ToString(CultureInfo.InvariantCulture)).ToList();
        }
    }

    public static class ParamsFactory
    {
        public static IParams Create() => new Params();
    }

    /// <summary>
    /// One position of a fatigue record with its hot spots.
    /// </summary>
    [Serializable]
    public class Pos : IPos
    {
        public int Ipos { get; set; }
        public int Iname { get; set; }
        public int Ijoint { get; set; }
        public int Nhots { get; set; }
        public List<IHotSpot> HotSpots { get; set; }

        /// <summary>
        /// A line per position followed by a line per hot spot.
        /// </summary>
        public static List<string> GetPositionData(List<IPos> positions)
        {
            var lines = new List<string>();
            foreach (var pos in positions)
            {
                lines.Add("Ipos = " + pos.Ipos.ToString(CultureInfo.InvariantCulture) +
                          "   Iname = " + pos.Iname.ToString(CultureInfo.InvariantCulture) +
                          "   Ijoint = " + pos.Ijoint.ToString(CultureInfo.InvariantCulture) +
                          "   Nhots = " + pos.Nhots.ToString(CultureInfo.InvariantCulture));
                lines.AddRange(pos.HotSpots.Select(h => h.ToString(16)));
            }
            return lines;
        }
    }

    public static class PosFactory
    {
        public static IPos Create(int ipos, int iname, int ijoint, int nhots)
        {
            return new Pos { Ipos = ipos, Iname = iname, Ijoint = ijoint, Nhots = nhots, HotSpots = new List<IHotSpot>() };
        }
    }

    /// <summary>
    /// Damage and number of cycles at one hot spot.
    /// </summary>
    [Serializable]
    public class HotSpot : IHotSpot
    {
        public HotSpot(int ihotspot, double damage, double cycles)
        {
            Ihotspot = ihotspot;
            Damage = damage;
            Cycles = cycles;
        }

        public int Ihotspot { get; }
        public double Damage { get; }
        public double Cycles { get; }

        /// <summary>
        /// The three values, each right-aligned in widthPerItem characters.
        /// </summary>
        public string ToString(int widthPerItem)
        {
            return Ihotspot.ToString(CultureInfo.InvariantCulture).PadLeft(widthPerItem) +
                   Damage.ToString("E6", CultureInfo.InvariantCulture).PadLeft(widthPerItem) +
                   Cycles.ToString("E6", CultureInfo.InvariantCulture).PadLeft(widthPerItem);
        }
    }

    public static class HotSpotFactory
    {
        public static IHotSpot Create(int ihotspot, double damage, double cycles) => new HotSpot(ihotspot, damage, cycles);
    }
}
