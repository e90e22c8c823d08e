/*
 * Declares what a collector of superelement model data offers. Add takes one SIF card with its
 * hierarchy reference, map file interpreter and result data adapter. The collected cards are
 * exposed as dictionaries keyed by number, one per card kind, plus a beam count.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultLib;

namespace OBBEBEX.Sesam.SuperElementResultApi
{
    /// <summary>
    /// Model data of the superelement files, collected card by card and keyed by number.
    /// </summary>
    public interface IModelDataAdapter
    {
        bool Add(ISifCard sifCard, int hierarchyRef, IMapFileInterpreter mapFileInterpreter, IResultDataAdapter resultDataAdapter);

        /// <summary>
        /// Lazy creates each dictionary on first access of Value. SortedDictionary enumerates its
        /// cards in ascending key order.
        /// </summary>
        Lazy<SortedDictionary<int, Bnbcd>> Bnbcd { get; }

        Lazy<SortedDictionary<int, Bndof>> Bndof { get; }

        Lazy<SortedDictionary<int, Gelmnt1>> Gelmnt1 { get; }

        /// <summary>
        /// Holds ISifCard values rather than one concrete card class, unlike the other
        /// dictionaries.
        /// </summary>
        Lazy<SortedDictionary<int, ISifCard>> Gelref1 { get; }

        Lazy<SortedDictionary<int, Geccen>> Geccen { get; }

        Lazy<SortedDictionary<int, Gelth>> Gelth { get; }

        Lazy<SortedDictionary<int, Gcoord>> Gcoord { get; }

        Lazy<SortedDictionary<int, Gbeamg>> Gbeamg { get; }

        Lazy<SortedDictionary<int, Gunivec>> Gunivec { get; }

        Lazy<SortedDictionary<int, Misosel>> Material { get; }

        int NumberOfBeams { get; }
    }
}
