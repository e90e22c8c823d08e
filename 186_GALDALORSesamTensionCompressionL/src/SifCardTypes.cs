/*
 * Sorts SIF cards into result, load and model kinds by identifier, compared upper-cased so that
 * case in the file does not matter. ReadAndSplitFemFile routes cards with these tests: model cards
 * go to the model output file, load cards to the per-load-case files, and cards matching neither
 * (apart from the header cards) are not written. SifCardModifier uses IsLoadType to decide whether
 * a card carries a load case number at all. No identifier appears in more than one of the three
 * lists.
 */
using System;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.TensionCompression.Library
{
    public static class SifCardTypes
    {

        /// <summary>
        /// Determines whether this instance is result type the specified card.
        /// </summary>
        /// <param name="card">The card.</param>
        /// <returns>
        /// 	<c>true</c> if the specified card is result type; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsResultType(this SifCard card)
        {
            // The split in ReadAndSplitFemFile tests only model and load kinds, so a card listed
            // here that appears in a FEM input is copied to none of its outputs.
            switch (card.Ident.ToUpperInvariant())
            {
                case "RBLODCMB":
                case "RDELNFOR":
                case "RDFORCES":
                case "RDIELCOR":
                case "RDMLFACT":
                case "RDNODBOC":
                case "RDNODREA":
                case "RDNODRES":
                case "RDPOINTS":
                case "RDRESCMB":
                case "RDRESREF":
                case "RDSERIES":
                case "RDSTRAIN":
                case "RDSTRESS":
                case "RDTRANS":
                case "RSUPTRAN":
                case "RVABSCIS":
                case "RVELNFOR":
                case "RVFORCES":
                case "RVNODACC":
                case "RVNODDIS":
                case "RVNODREA":
                case "RVNODVEL":
                case "RVORDINA":
                case "RVSTRAIN":
                case "RVSTRESS":
                case "TDNODE":
                case "TDELEMNT":
                case "TDRESREF":
                case "TDSERIES":
                case "TDSUPNAM":
                case "TDFATDAM":
                case "TSLAYER":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines whether this instance is load type the specified card.
        /// </summary>
        /// <param name="card">The card.</param>
        /// <returns>
        /// 	<c>true</c> if the specified card is load type; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsLoadType(this SifCard card)
        {
            // These identifiers decide which cards carry a load case number. SifCardModifier reads
            // and rewrites the number only for them. ReadAndSplitFemFile sends each one to the
            // file of its load case, or to the extra standard linear load file when that case was
            // not requested.
            switch (card.Ident.ToUpperInvariant())
            {
                case "BEISTE":
                case "BELLAX":
                case "BELLO2":
                case "BELOAD1":
                case "BEUSLO":
                case "BEUVLO":
                case "BEWAKIN":
                case "BEWALO1":
                case "BGRAV":
                case "BNACCLO":
                case "BNDISPL":
                case "BNINCO":
                case "BNLOAD":
                case "BNLOAX":
                case "BNTEMP":
                case "BNWALO":
                // TDLOAD is the only load card whose load case number sits in Data[1] rather than
                // Data[0], as handled in SifCardModifier.
                case "TDLOAD":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines whether the specified card is model type.
        /// </summary>
        /// <param name="card">The card.</param>
        /// <returns>
        ///   <c>true</c> if the specified card is model type; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsModelType(this SifCard card)
        {
            // Model cards are written only to the split's model file, so adding an identifier here
            // moves that card out of the load files; e.g. GNODE goes to the model file, while
            // BNLOAD, listed under IsLoadType, goes to a load file.
            switch (card.Ident.ToUpperInvariant())
            {
                case "ACFD":
                case "ADDATA":
                case "BEDRAG1":
                case "BELFIX":
                case "BLDEP":
                case "BNBCD":
                case "BNDOF":
                case "BNMASS":
                case "BNTRCOS":
                case "BRIGAC":
                case "BRIGDI":
                case "BRIGVE":
                case "BQDP":
                case "GBARM":
                case "GBEAMG":
                case "GBOX":
                case "GCHAN":
                case "GCHANR":
                case "GCOORD":
                case "GCROINT":
                case "GDOBO":
                case "GECC":
                case "GECCEN":
                case "GELINT":
                // ReadAndSplitFemFile also checks GELMNT1 through IsTensionCompression, which
                // flags the analysis when Data[2] is 10 and Data[3] is 2 or 3.
                case "GELMNT1":
                case "GELREF1":
                case "GELSTRP":
                case "GELTH":
                case "GIORH":
                case "GIORHR":
                case "GLMASS":
                case "GLSEC":
                case "GLSECR":
                case "GNODE":
                case "GPIPE":
                case "GSEPSPEC":
                case "GSETMEMB":
                case "GSLAYER":
                case "GSLPLATE":
                case "GSLSTIFF":
                case "GTONP":
                case "GUNIVEC":
                case "GUSYI":
                case "MAXDMP":
                case "MAXSPR":
                case "MCNT":
                case "MGDAMP":
                case "MGLDAMP":
                case "MGLMASS":
                case "MGMASS":
                case "MGSPRNG":
                case "MISOAL":
                case "MISOEML":
                case "MISOHL":
                case "MISOHNL":
                case "MISOPL":
                case "MISOSEL":
                case "MISTEL":
                case "MORSMEL":
                case "MORSSEL":
                case "MORSSOL":
                case "MSHGLSP":
                case "MTEMP":
                case "MTENONL":
                case "MTRMEL":
                case "MTRSEL":
                case "MTRSOL":
                case "SCONCEPT":
                case "SCONMESH":
                case "SCONPLIS":
                case "SPROSELE":
                case "SPROSECT":
                case "SPROMATR":
                case "SPROSEGM":
                case "SPROHYDR":
                case "SPROCODE":
                case "SPROORIE":
                case "SPROECCE":
                case "SPROPILE":
                case "SPROSOIL":
                case "TDMATER":
                case "TDSCONC":
                case "TDSECT":
                case "TDSETNAM":
                    return true;
                // These cases return the same as default. The caller copies DATE, IDENT, IEND and
                // TEXT to every output file before it runs this test. BEMASS1 matches no list, so
                // the split does not write it.
                case "BEMASS1":
                case "DATE":
                case "IDENT":
                case "IEND":
                case "TEXT":
                    return false;
                default:
                    return false;
            }
        }
        
    }
}
