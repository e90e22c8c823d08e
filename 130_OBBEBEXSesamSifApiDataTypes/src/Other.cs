using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    #region Hot spot api

    public interface IHotSpot
    {
        int Ihotspot { get; }
        double Damage { get; }
        double Cycles { get; }

        /// <summary>
        /// widthPerItem is the column width given to each value, so the output lines up in columns.
        /// </summary>
        string ToString(int widthPerItem);
    }

    public interface IPos
    {
        int Ipos { get; set; }
        int Iname { get; set; }
        int Ijoint { get; set; }
        /// <summary>
        /// Nhots is a count kept next to HotSpots. They are separate settable members, so nothing
        /// here keeps them equal.
        /// </summary>
        int Nhots { get; set; }
        List<IHotSpot> HotSpots { get; set; }
    }

    #endregion

    #region Post part one object

    public interface IHotSpotEntry
    {
        int Ihotspot { get; set; }
        int Nproperties { get; set; }

        List<IParams> Properties { get; }
    }

    public interface IParams
    {
        int Iparam { get; set; }
        double Param { get; set; }
    }

    public interface IPositionEntry
    {
        int Ipos { get; set; }
        int Iname { get; set; }
        int Ijoint { get; set; }
        int Irsncurv { get; set; } // I.E. which rsncurve to lookup tied to the position
        /// <summary>
        /// Nposprop is the count of PositionProperties. Both are settable, so a caller has to keep
        /// them consistent.
        /// </summary>
        int Nposprop { get; set; }
        // list of length Nposprop where the idexes are 1-based 
        List<IParams> PositionProperties { get; set; }
        /// <summary>
        /// Nhots counts the HotSpots entries. Like Nposprop, it is set on its own and is not
        /// derived from the list.
        /// </summary>
        int Nhots { get; set; }
        // pairs of real parameters (damage, and fatigue life) (Num == 2 * Nhot)
        List<IHotSpotEntry> HotSpots { get; set; }
    }

    #endregion
}
