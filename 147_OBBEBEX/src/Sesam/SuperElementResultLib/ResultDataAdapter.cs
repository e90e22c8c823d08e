/*
 * Indexes the cards of a SIF result file, given as lists of ISifCard, into sorted collections that
 * callers read through public properties. The constructor only records two flags, so every
 * collection stays null until Create runs. Create rebuilds all collections, rejects unknown idents
 * and counts each R- or W-prefixed ident. It then sends each card to a helper that keys it by
 * values from its numeric data. Model cards (BNBCD, DATE, GCOORD, GELMNT1) are parsed into typed
 * objects whose input first passes through GetSifCardData, which strips the leading value for some
 * card types when the file has a .SIN extension.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib {
    /// <summary>
    /// The properties are null until Create is called, and each later call to Create swaps in new
    /// collections, so references a caller kept from an earlier call no longer change.
    /// </summary>
    public class ResultDataAdapter : IResultDataAdapter {
        /// <summary>
        /// Only the extension of the path matters, compared after upper-casing, so "run.sin" and
        /// "RUN.SIN" both count as SIN data; FileInfo throws on a null or empty path.
        /// </summary>
        public ResultDataAdapter(string resultFileName) {
            FileInfo fileInfo            = new FileInfo(resultFileName);
            this.IsSinResultData         = fileInfo.Extension.ToUpperInvariant() == ".SIN";
            // Set to true for every instance, so Create always builds BNBCD and reads BNBCD cards
            // when readModelData is true.
            this.IsTestingData           = true;
        }

        /// <summary>
        /// Every collection is replaced on entry, so cards from an earlier call are dropped; with
        /// readModelData false the model collections are still created but stay empty. BNDOF_TOP
        /// and BNTRCOS_TOP are created here, and no case in the switch adds to them.
        /// </summary>
        public void Create(List<List<ISifCard>> resultData, bool readModelData = true) {
            // If this flag were false, BNBCD would keep its previous value, which is null before
            // the first call.
            if (this.IsTestingData) {
                this.BNBCD               = new SortedDictionary<int, Bnbcd>();
            }
            this.BNDOF_TOP               = new SortedDictionary<int, Bndof>();
            this.BNTRCOS_TOP             = new SortedDictionary<int, Bntrcos>();
            this.DATE                    = new List<Date>();
            this.GCOORD                  = new SortedDictionary<int, Gcoord>();
            this.GELMNT1                 = new SortedDictionary<int, Gelmnt1>();
            this.RBLODCMB                = new SortedDictionary<int, ISifCard>();
            this.RDELNFOR                = new SortedDictionary<int, ISifCard>();
            this.RDFORCES                = new SortedDictionary<int, ISifCard>();
            this.RDIELCOR                = new SortedDictionary<int, ISifCard>();
            this.RDMLFACT                = new SortedDictionary<int, ISifCard>();
            this.RDNODRES                = new SortedDictionary<int, ISifCard>();
            this.RDNODBOC                = new SortedDictionary<int, ISifCard>();
            this.RDNODREA                = new SortedDictionary<int, ISifCard>();
            this.RDRESCMB                = new SortedDictionary<int, ISifCard>();
            this.RDRESREF                = new SortedDictionary<int, Rdresref>();
            this.RDSERIES                = new SortedDictionary<int, ISifCard>();
            this.RDSTRAIN                = new SortedDictionary<int, ISifCard>();
            this.RDSTRESS                = new SortedDictionary<int, ISifCard>();
            this.RDTRANS                 = new SortedDictionary<int, ISifCard>();
            this.RSUMLOAD                = new SortedDictionary<int, ISifCard>();
            this.RSUMMASS                = new List<ISifCard>();
            this.RSUMREAC                = new SortedDictionary<int, ISifCard>();
            this.RSUPTRAN                = new SortedDictionary<int, ISifCard>();
            this.RDPOINTS                = new SortedDictionary<ComparablePair<int>, ISifCard>();
            this.RVABSCIS                = new SortedDictionary<ComparablePair<int>, ISifCard>();
            this.RVELNFOR                = new SortedDictionary<ComparablePair<int>, ISifCard>();
            this.RVFORCES                = new SortedDictionary<ComparablePair<int>, ISifCard>();
            this.RVNODACC                = new SortedDictionary<ComparablePair<int>, ISifCard>();
            this.RVNODDIS                = new SortedDictionary<ComparablePair<int>, ISifCard>();
            this.RVNODVEL                = new SortedDictionary<ComparablePair<int>, ISifCard>();
            this.RVNODREA                = new SortedDictionary<ComparablePair<int>, ISifCard>();
            this.RVORDINA                = new SortedDictionary<ComparablePair<int>, ISifCard>();
            this.RVSTRAIN                = new SortedDictionary<ComparablePair<int>, ISifCard>();
            this.RVSTRESS                = new SortedDictionary<ComparablePair<int>, ISifCard>();
            this.TDRESREF                = new List<ISifCard>();
            // Each value is a one-element array, so reads[0]++ below updates the stored count in
            // place without writing the entry back.
            this.DataTypesReadAndHandled = new SortedDictionary<string, int[]>();

            foreach (List<ISifCard> cards in resultData) {
                foreach (ISifCard sifCard in cards) {
                    // Upper-casing and padding to eight characters make "gcoord" and "GCOORD" both
                    // become "GCOORD  ", which matches the padded case labels; an ident longer
                    // than eight characters is left as it is.
                    string ident = sifCard.Ident.ToUpperInvariant().PadRight(8);
                    // An unknown ident aborts the whole call, leaving the collections partly
                    // filled with the cards handled before it.
                    if (!CoreDefinitions.IsSifDataType(ident)) {
                        throw new NotImplementedException("NotImplementedException -- ResultDataAdapter.Create -- Unknown SIF data type -- Ident = "+ ident);
                    } else {
                        int[] reads;
                        // Only idents starting with R or W get an entry, so this lookup can
                        // succeed only for them; for example three RDNODRES cards give
                        // {"RDNODRES", [3]}. Cards are counted even if their first data value
                        // later makes the helper skip them.
                        if (this.DataTypesReadAndHandled.TryGetValue(ident, out reads)) {
                            reads[0]++;
                        } else if (ident.StartsWith("R") || ident.StartsWith("W")) {
                            this.DataTypesReadAndHandled.Add(ident, new int[1] { 1 });
                        }
                    }
                    // Idents that pass the check above but have no case here are ignored after
                    // being counted.
                    switch (ident) {
                        // Both flags must hold; Create's readModelData argument alone does not
                        // bring in BNBCD cards.
                        case "BNBCD   ":
                            if (this.IsTestingData && readModelData) {
                                this.AddModelData(sifCard);
                            }
                            break;
                        case "DATE    ":
                        case "GCOORD  ":
                        case "GELMNT1 ":
                            if (readModelData) {
                                this.AddModelData(sifCard);
                            }
                            break;
                        case "RBLODCMB": this.AddRdnod(sifCard, this.RBLODCMB); break;
                        case "RDELNFOR": this.AddRdnod(sifCard, this.RDELNFOR); break;
                        case "RDFORCES": this.AddRdnod(sifCard, this.RDFORCES); break;
                        case "RDIELCOR": this.AddRdnod(sifCard, this.RDIELCOR); break;
                        case "RDMLFACT": this.AddRdmlfact(sifCard); break;
                        case "RDNODRES": this.AddRdnod(sifCard, this.RDNODRES); break;
                        case "RDNODBOC": this.AddRdnod(sifCard, this.RDNODBOC); break;
                        case "RDNODREA": this.AddRdnod(sifCard, this.RDNODREA); break;
                        case "RDPOINTS": this.AddRvnod(sifCard, this.RDPOINTS); break;
                        case "RDRESCMB": this.AddRdnod(sifCard, this.RDRESCMB); break;
                        case "RDRESREF": this.AddRdresref(sifCard); break;
                        case "RDSERIES": this.AddRdnod(sifCard, this.RDSERIES); break;
                        case "RDSTRAIN": this.AddRdnod(sifCard, this.RDSTRAIN); break;
                        case "RDSTRESS": this.AddRdnod(sifCard, this.RDSTRESS); break;
                        case "RDTRANS ": this.AddRdnod(sifCard, this.RDTRANS); break;
                        case "RSUMLOAD": this.AddRdnod(sifCard, this.RSUMLOAD); break;
                        // RSUMMASS and TDRESREF are plain lists in card order, so repeated cards
                        // are all kept and no data value is read.
                        case "RSUMMASS": this.RSUMMASS.Add(sifCard); break;
                        case "RSUMREAC": this.AddRdnod(sifCard, this.RSUMREAC); break;
                        case "RSUPTRAN": this.AddRdnod(sifCard, this.RSUPTRAN); break;
                        case "RVABSCIS": this.AddRvnod(sifCard, this.RVABSCIS); break;
                        case "RVELNFOR": this.AddRvnod(sifCard, this.RVELNFOR); break;
                        case "RVFORCES": this.AddRvnod(sifCard, this.RVFORCES); break;
                        case "RVNODACC": this.AddRvnod(sifCard, this.RVNODACC); break;
                        case "RVNODDIS": this.AddRvnod(sifCard, this.RVNODDIS); break;
                        case "RVNODVEL": this.AddRvnod(sifCard, this.RVNODVEL); break;
                        case "RVNODREA": this.AddRvnod(sifCard, this.RVNODREA); break;
                        case "RVORDINA": this.AddRvnod(sifCard, this.RVORDINA); break;
                        case "RVSTRAIN": this.AddRvnod(sifCard, this.RVSTRAIN); break;
                        case "RVSTRESS": this.AddRvnod(sifCard, this.RVSTRESS); break;
                        case "TDRESREF": this.TDRESREF.Add(sifCard); break;
                    }
                }
            }
        }
        public SortedDictionary<int, Bndof> BNDOF_TOP {
            get;
            private set;
        }
        public SortedDictionary<int, Bntrcos> BNTRCOS_TOP {
            get;
            private set;
        }
        public List<Date> DATE {
            get;
            private set;
        }
        public SortedDictionary<int, Bnbcd> BNBCD {
            get;
            private set;
        }
        public SortedDictionary<int, Gcoord> GCOORD {
            get;
            private set;
        }
        public SortedDictionary<int, Gelmnt1> GELMNT1 {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RBLODCMB {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDELNFOR {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDFORCES {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDIELCOR {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDMLFACT {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDNODRES {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDNODREA {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDNODBOC {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDRESCMB {
            get;
            private set;
        }
        public SortedDictionary<int, Rdresref> RDRESREF {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDSERIES {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDSTRAIN {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDSTRESS {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RDTRANS {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RSUMLOAD {
            get;
            private set;
        }
        public List<ISifCard> RSUMMASS {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RSUMREAC {
            get;
            private set;
        }
        public SortedDictionary<int, ISifCard> RSUPTRAN {
            get;
            private set;
        }
        public SortedDictionary<ComparablePair<int>, ISifCard> RDPOINTS {
            get;
            private set;
        }
        public SortedDictionary<ComparablePair<int>, ISifCard> RVABSCIS {
            get;
            private set;
        }
        public SortedDictionary<ComparablePair<int>, ISifCard> RVELNFOR {
            get;
            private set;
        }
        public SortedDictionary<ComparablePair<int>, ISifCard> RVFORCES {
            get;
            private set;
        }
        public SortedDictionary<ComparablePair<int>, ISifCard> RVNODACC {
            get;
            private set;
        }
        public SortedDictionary<ComparablePair<int>, ISifCard> RVNODDIS {
            get;
            private set;
        }
        public SortedDictionary<ComparablePair<int>, ISifCard> RVNODVEL {
            get;
            private set;
        }
        public SortedDictionary<ComparablePair<int>, ISifCard> RVNODREA {
            get;
            private set;
        }
        public SortedDictionary<ComparablePair<int>, ISifCard> RVORDINA {
            get;
            private set;
        }
        public SortedDictionary<ComparablePair<int>, ISifCard> RVSTRESS {
            get;
            private set;
        }
        public SortedDictionary<ComparablePair<int>, ISifCard> RVSTRAIN {
            get;
            private set;
        }
        public List<ISifCard> TDRESREF {
            get;
            private set;
        }
        /// <summary>
        /// Keys are the padded idents used in Create, so a lookup must use the eight-character
        /// form, such as "RDTRANS ".
        /// </summary>
        public SortedDictionary<string, int[]> DataTypesReadAndHandled {
            get;
            private set;
        }
        /// <summary>
        /// A card is stored only when its first data value is positive, and its second value
        /// becomes the key. Convert.ToInt32 rounds a double to the nearest integer, with halves
        /// going to the even one, so 2.5 gives key 2. A second card with the same key makes
        /// SortedDictionary.Add throw, and a card with fewer than two values throws on indexing.
        /// </summary>
        private void AddRdnod(ISifCard sifCard, SortedDictionary<int, ISifCard> data) {
            if (Convert.ToInt32(sifCard.Data[0]) > 0) {
                int iml = Convert.ToInt32(sifCard.Data[1]);
                data.Add(iml, sifCard); 
            }
        }
        /// <summary>
        /// Follows the same rule as AddRdnod, keyed by the second data value, but always writes to
        /// RDMLFACT.
        /// </summary>
        private void AddRdmlfact(ISifCard sifCard) {
            if (Convert.ToInt32(sifCard.Data[0]) > 0) {
                int iml = Convert.ToInt32(sifCard.Data[1]);
                this.RDMLFACT.Add(iml, sifCard);
            }
        }
        /// <summary>
        /// Unlike the other helpers, it stores a typed Rdresref built from the full data array, not
        /// the card itself.
        /// </summary>
        private void AddRdresref(ISifCard sifCard) {
            if (Convert.ToInt32(sifCard.Data[0]) > 0) {
                int iml = Convert.ToInt32(sifCard.Data[1]);
                this.RDRESREF.Add(iml, new Rdresref(sifCard.Data));
            }
        }
        /// <summary>
        /// The key pairs the second and third data values; for example Data = [1, 3, 7, ...] is
        /// stored under (3, 7). Cards whose first value is not positive are skipped, and a repeated
        /// pair makes Add throw.
        /// </summary>
        private void AddRvnod(ISifCard sifCard, SortedDictionary<ComparablePair<int>, ISifCard> data) {
            if (Convert.ToInt32(sifCard.Data[0]) > 0) {
                int isubstr = Convert.ToInt32(sifCard.Data[1]);
                int iml     = Convert.ToInt32(sifCard.Data[2]);
                data.Add(new ComparablePair<int>(isubstr, iml ), sifCard);
            }
        }
        /// <summary>
        /// Parses model cards into typed objects from the array returned by GetSifCardData. Node
        /// and element numbers must be unique per type, while DATE cards may repeat.
        /// </summary>
        private void AddModelData(ISifCard sifCard) {
            // Idents are upper-cased and padded to eight characters here, as in Create, so they
            // match the padded case labels.
            switch (sifCard.Ident.ToUpperInvariant().PadRight(8)) {
                case "BNBCD   ":
                    Bnbcd       bnbcd       = new Bnbcd();
                    bnbcd.InitializeSif(this.GetSifCardData(sifCard));
                    // The duplicate check comes before Add so the error names the node number;
                    // without it SortedDictionary.Add would throw its own ArgumentException.
                    if (this.BNBCD.ContainsKey(bnbcd.Nodeno)) {
                        throw new IndexOutOfRangeException("ResultDataAdapter.Create: Duplicate BNBCD indices found : ID = " + bnbcd.Nodeno.ToString(CultureInfo.InvariantCulture));
                    } else {
                        this.BNBCD.Add(bnbcd.Nodeno, bnbcd);
                    }
                    break;
                case "DATE    ":
                    Date        date     = new Date();
                    // A DATE object takes both the card's text lines and its numeric data, so it
                    // needs the two initialisation calls below.
                    string[]    rawdate  = sifCard.TextList.ToArray();
                    date.InitializeSif(this.GetSifCardData(sifCard));
                    date.Initialize(rawdate);
                    this.DATE.Add(date);
                    break;
                case "GCOORD  ":
                    Gcoord      gcoord      = new Gcoord();
                    gcoord.InitializeSif(this.GetSifCardData(sifCard));
                    if (this.GCOORD.ContainsKey(gcoord.Nodeno)) {
                        throw new IndexOutOfRangeException("ResultDataAdapter.Create: Duplicate GCOORD indices found : ID = " + gcoord.Nodeno.ToString(CultureInfo.InvariantCulture));
                    } else {
                        this.GCOORD.Add(gcoord.Nodeno, gcoord);
                    }
                    break;
                case "GELMNT1 ":
                    Gelmnt1     gelmnt1     = new Gelmnt1();
                    gelmnt1.InitializeSif(this.GetSifCardData(sifCard));
                    if (this.GELMNT1.ContainsKey(gelmnt1.Elno)) {
                        throw new IndexOutOfRangeException("ResultDataAdapter.Create: Duplicate GELMNT1 indices found : ID = " + gelmnt1.Elno.ToString(CultureInfo.InvariantCulture));
                    } else {
                        this.GELMNT1.Add(gelmnt1.Elno, gelmnt1);
                    }
                    break;
            }
        }
        /// <summary>
        /// For .SIN files, card types for which IsLengthFirstDataType returns true keep their data
        /// as it is, and all other types lose their first value; for other files the data is never
        /// changed. The ident is passed here without the upper-casing and padding used in Create.
        /// </summary>
        private double[] GetSifCardData(ISifCard sifCard) {
            if (this.IsSinResultData) {
                if (CoreDefinitions.IsLengthFirstDataType(sifCard.Ident)) {
                    return sifCard.Data;
                } else {
                    return this.DataNotHeadedByItsLength(sifCard.Data);
                }
            } else {
                return sifCard.Data;
            }
        }
        /// <summary>
        /// Copies every value after the first, so [4, 10, 20, 30] becomes [10, 20, 30]. An empty
        /// input gives a length of -1, and the array allocation throws OverflowException.
        /// </summary>
        private double[] DataNotHeadedByItsLength(double[] inData) {
            double[] retData = new double[inData.Length - 1];
            for (int i = 0; i < retData.Length; i++) {
                retData[i] = inData[i + 1];
            }
            return retData;
        }
        /// <summary>
        /// Get-only, so it is fixed by the constructor for the life of the instance.
        /// </summary>
        private bool IsSinResultData {
            get;
        }
        private bool IsTestingData {
            get;
        }
    }
}
