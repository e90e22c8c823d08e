using System;
using System.Collections.Generic;
using System.Globalization;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// Class to hold Sif Cards from all the .MDL-data files.
    /// </summary>
    public class ModelDataAdapter : IModelDataAdapter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ModelDataAdapter()
        {
            // The beam count only grows, in Add, when a GELMNT1 card is a framework element.
            NumberOfBeams = 0;
        }

        /// <summary>
        /// Add Sif Cards for a .MDL-data file.
        /// </summary>
        /// <param name="sifCard">The Sif Card.</param>
        /// <param name="hierarchyRef">Hierarchy reference for the .MDL-data file.</param>
        /// <param name="mapFileInterpreter">The map file interpreter.</param>
        /// <param name="resultDataAdapter">The result data adapter.</param>
        /// <returns>True if the Sif Card should be saved, otherwise false.</returns>
        /// <exception cref="InvalidProgramException">Internal error, debug</exception>
        public bool Add(ISifCard sifCard, int hierarchyRef, IMapFileInterpreter mapFileInterpreter, IResultDataAdapter resultDataAdapter)
        {
            var includeSifCardInDatabase = true;
            // Idents are compared as eight characters padded with blanks, so "BNDOF   " must keep
            // its trailing spaces. Cards not listed are kept without being stored here.
            switch (sifCard.Ident.ToUpperInvariant())
            {
                case "BNBCD   ":
                {
                    var bnbcd = new Bnbcd();
                    bnbcd.InitializeSif(sifCard.Data);
                    // Keyed by node number. Adding a second card for the same key, even from
                    // another .MDL file, throws from SortedDictionary.Add.
                    Bnbcd.Value.Add(bnbcd.Nodeno, bnbcd);
                    break;
                }
                case "BNDOF   ":
                {
                    var bndof = new Bndof();
                    bndof.InitializeSif(sifCard.Data);
                    // For the top level, local node numbers are converted to global ones through
                    // the map file. The map file must therefore be read before the model data
                    // files.
                    if (hierarchyRef == 1)
                    {
                        if (mapFileInterpreter.TopLevelInverseMap.TryGetValue(bndof.Nodeno, out var key))
                        {
                            resultDataAdapter.BNDOF_TOP.Add(key, bndof);
                        }
                        else
                        {
                            // A top-level BNDOF node missing from TopLevelInverseMap means the map
                            // and model files disagree, so processing stops.
                            throw new InvalidProgramException("ModelDataAdapter.Add -- Cannot find global node number for local node = " +
                                                              bndof.Nodeno.ToString(CultureInfo.InvariantCulture));
                        }

                        // Top-level BNDOF cards go only to the result adapter and are reported as
                        // not to be saved.
                        includeSifCardInDatabase = false;
                    }
                    else
                    {
                        Bndof.Value.Add(bndof.Nodeno, bndof);
                    }
                    break;
                }
                case "BNTRCOS ":
                {
                    // BNTRCOS cards below the top level are neither collected nor excluded, so
                    // they are still saved.
                    if (hierarchyRef != 1)
                    {
                        break;
                    }
                    var bntrcos = new Bntrcos();
                    bntrcos.InitializeSif(sifCard.Data);
                    resultDataAdapter.BNTRCOS_TOP.Add(bntrcos.Transno, bntrcos);
                    includeSifCardInDatabase = false;
                    break;
                }
                case "GBEAMG  ":
                {
                    var gbeamg = new Gbeamg();
                    gbeamg.InitializeSif(sifCard.Data);
                    Gbeamg.Value.Add(gbeamg.Geono, gbeamg);
                    break;
                }
                case "GCOORD  ":
                {
                    var gcoord = new Gcoord();
                    gcoord.InitializeSif(sifCard.Data);
                    Gcoord.Value.Add(gcoord.Nodeno, gcoord);
                    break;
                }
                case "GELMNT1 ":
                {
                    var gelmnt1 = new Gelmnt1();
                    gelmnt1.InitializeSif(sifCard.Data);
                    // Counted before the Add, so a duplicate element number both throws and has
                    // already raised NumberOfBeams.
                    if (gelmnt1.IsFrameworkElement)
                    {
                        NumberOfBeams++;
                    }
                    Gelmnt1.Value.Add(gelmnt1.Elno, gelmnt1);
                    break;
                }
                case "GELREF1 ":
                {
                    // Data[0] holds the element number and is truncated to int for the key.
                    Gelref1.Value.Add((int)sifCard.Data[0], sifCard);  // Did not use the GELREF1 CARD class to avoid an extremely long time when casing the SortedDictionary<int, SifCard> to <int, Gelref1>.
                    break;
                }
                case "GECCEN  ":
                {
                    var geccen = new Geccen();
                    geccen.InitializeSif(sifCard.Data);
                    Geccen.Value.Add(geccen.Eccno, geccen);
                    break;
                }
                case "GELTH   ":
                {
                    var gelth = new Gelth();
                    gelth.InitializeSif(sifCard.Data);
                    Gelth.Value.Add(gelth.Geono, gelth);
                    break;
                }
                case "GUNIVEC ":
                {
                    var gunivec = new Gunivec();
                    gunivec.InitializeSif(sifCard.Data);
                    Gunivec.Value.Add(gunivec.Transno, gunivec);
                    break;
                }
                case "MISOSEL ":
                {
                    var misosel = new Misosel();
                    misosel.InitializeSif(sifCard.Data);
                    // Material cards are keyed by material number, and a repeat across files
                    // throws.
                    Material.Value.Add(misosel.Matno, misosel);
                    break;
                }
            }

            // False only for top-level BNDOF and BNTRCOS cards.
            return includeSifCardInDatabase;
        }

        /// <summary>
        /// Boundary condition Sif cards.
        /// </summary>
        public Lazy<SortedDictionary<int, Bnbcd>> Bnbcd { get; } = new Lazy<SortedDictionary<int, Bnbcd>>();

        /// <summary>
        /// Boundary condition Sif cards.
        /// </summary>
        public Lazy<SortedDictionary<int, Bndof>> Bndof { get; } = new Lazy<SortedDictionary<int, Bndof>>();

        /// <summary>
        /// Some geometry Sif cards.
        /// </summary>
        public Lazy<SortedDictionary<int, Gelmnt1>> Gelmnt1 { get; } = new Lazy<SortedDictionary<int, Gelmnt1>>();

        /// <summary>
        /// Some geometry Sif cards. The values are not <see cref="Gelref1"/> classes to avoid an extremely long time when
        /// casting the SortedDictionary<int, SifCard> to <int, Gelref1>. The first datum of the Sif card is the element number.
        /// To obtain the element and node data, the Data property of the Sif cards must be used directly.
        /// </summary>
        public Lazy<SortedDictionary<int, ISifCard>> Gelref1 { get; } = new Lazy<SortedDictionary<int, ISifCard>>();

        /// <summary>
        /// Some geometry Sif cards.
        /// </summary>
        public Lazy<SortedDictionary<int, Geccen>> Geccen { get; } = new Lazy<SortedDictionary<int, Geccen>>();

        /// <summary>
        /// Some geometry Sif cards.
        /// </summary>
        public Lazy<SortedDictionary<int, Gelth>> Gelth { get; } = new Lazy<SortedDictionary<int, Gelth>>();

        /// <summary>
        /// Some coordinate Sif cards.
        /// </summary>
        public Lazy<SortedDictionary<int, Gcoord>> Gcoord { get; } = new Lazy<SortedDictionary<int, Gcoord>>();

        /// <summary>
        /// Some geometry Sif cards.
        /// </summary>
        public Lazy<SortedDictionary<int, Gbeamg>> Gbeamg { get; } = new Lazy<SortedDictionary<int, Gbeamg>>();

        /// <summary>
        /// Coordinate system Sif cards.
        /// </summary>
        public Lazy<SortedDictionary<int, Gunivec>> Gunivec { get; } = new Lazy<SortedDictionary<int, Gunivec>>();

        /// <summary>
        /// Material data Sif cards.
        /// </summary>
        public Lazy<SortedDictionary<int, Misosel>> Material { get; } = new Lazy<SortedDictionary<int, Misosel>>();

        /// <summary>
        /// The number of beams in the model.
        /// </summary>
        public int NumberOfBeams { get; private set; }
    }
}
