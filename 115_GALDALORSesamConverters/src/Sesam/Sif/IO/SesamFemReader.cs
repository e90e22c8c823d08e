/*
 * Turns a Sesam interface (FEM) file into objects in a shared SesamObjectModel, one card at a
 * time. LoadFemData opens the file and drives ParseCards, which reads each card with
 * SifReaderWithLineCounting and hands it to ParseCard. ParseCard picks a branch by card
 * identifier, fills an object from the card's numbers through GetFEMParameter, and adds it to the
 * model container for that type together with the card's starting line. GELREF1 cards are held
 * back and parsed only after the whole file is read, because each needs the node count of the
 * GELMNT1 element it refers to. TEXT cards set pending names that later section cards pick up;
 * loads flagged as complex are dropped with a single warning; ignored or unknown identifiers go to
 * the not-supported reporter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.ProgressReporting;
using GALDALOR.Sesam.Converters.Sesam.Sif.Constraints;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Eccentricity;
using GALDALOR.Sesam.Converters.Sesam.Sif.IdentificationData;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Nodes;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sets;
using GALDALOR.Sesam.Converters.Sesam.Sif.Transformation;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.IO
{
    /// <summary>
    /// Holds per-read state: the target model, the ignore list, the reporter, the one-time warning
    /// flag and the pending section names. LoadFemData resets none of it, so a second call on the
    /// same instance keeps the earlier names and the warning flag.
    /// </summary>
    public class SesamFemReader 
    {
        /// <summary>
        /// Target of every parsed card. Each branch adds to GetContainer&lt;T&gt;() for its own
        /// type, and the GELMNT1 container is read back after the first pass to size the GELREF1
        /// node lists.
        /// </summary>
        private readonly SesamObjectModel sesamObjectModel;
        /// <summary>
        /// Identifiers listed here are reported as unsupported and skipped before ParseCard reaches
        /// its branch chain. The check is an exact, case-sensitive string match.
        /// </summary>
        private readonly List<string> ignoredCards = new List<string> { "BRIGAC", "BRIGDI", "BRIGVE" };
        /// <summary>
        /// Collects the identifiers of ignored cards and of cards that no branch handles. It is
        /// exposed through NotSupportedCards so the caller can read it after LoadFemData returns.
        /// </summary>
        private readonly NotSupportedCardsReporter notSupportedCards = new NotSupportedCardsReporter();
        /// <summary>
        /// Set after the first complex load is dropped, so the warning is logged at most once per
        /// reader instance, however many complex loads follow.
        /// </summary>
        private bool complexLoadsWarningLogged = false;
        /// <summary>
        /// Pending names taken from TEXT cards. Each is set by a TEXT card whose text contains the
        /// matching keyword. It is then copied into the NAME of every later card of that section
        /// type until another TEXT card replaces it. A section card with no earlier TEXT card gets
        /// the empty string.
        /// </summary>
        string NextGBarmName = "";
        string NextGBoxName = "";
        string NextGChanName = "";
        string NextGelthName = "";
        string NextGiorhName = "";
        string NextGlsecName = "";
        string NextGPipeName = "";

        /// <summary>
        /// The model is shared, not copied: cards parsed by this reader are added to containers the
        /// caller already holds.
        /// </summary>
        public SesamFemReader(SesamObjectModel sesamObjectModel)
        {
            this.sesamObjectModel = sesamObjectModel;
        }
        /// <summary>
        /// Read after LoadFemData to report which card identifiers were skipped.
        /// </summary>
        public NotSupportedCardsReporter NotSupportedCards
        {
            get { return notSupportedCards; }
        }


        /// <summary>
        /// Used as the first check in ParseCard, so an ignored card produces no model object, only
        /// a reporter entry.
        /// </summary>
        private bool IsIgnored(string cardName)
        {
            return this.ignoredCards.Contains(cardName);
        }

        /// <summary>
        /// Entry point. Returns true when reading finished, even when single cards failed and
        /// ParseCards only logged them. Returns false when an exception escapes card reading or the
        /// deferred GELREF1 pass, for example when a duplicate GELMNT1 internal id makes
        /// ToDictionary throw. File.Open sits outside the try, so a missing or locked file throws
        /// to the caller instead of returning false.
        /// </summary>
        public bool LoadFemData(string femFilePath, IProgressListener progressListener, LoggerBase logger)
        {
            // The task is given 100 units, which the progress handler below fills by scaling the
            // reader's progress value by 100.
            progressListener.StartTask("Reading Sesam Interface File format (*.FEM) file.", 100);

            // The using disposes the reader on every path, including the early return of false
            // from the catch.
            using (var reader = new SifReaderWithLineCounting(File.Open(femFilePath, FileMode.Open, FileAccess.Read)))
            {
                // Scales by 100 and truncates with the int cast; for example, a progress value of
                // 0.426 is reported as 42.
                reader.ProgressChanged += (sender, args) => progressListener.UpdateProgress((int)(args.Progress * 100));
                try
                {
                    // Order matters: all GELMNT1 cards must be in the model before
                    // ParseGelref1Cards builds its lookup, so GELREF1 parsing waits until the
                    // whole file has been read.
                    ParseCards(reader, logger, out var dataToParseGelref1Cards);
                    ParseGelref1Cards(dataToParseGelref1Cards, this.sesamObjectModel.GetContainer<Gelmnt1>());
                }
                catch (Exception e)
                {
                    // Only the message is logged, not the stack trace. Objects already added to
                    // the model before the failure stay there.
                    logger.Error(null, $"Error appeared when reading from the fem file: {e.Message}");
                    progressListener.AbortTask();
                    return false;
                }
                finally
                {
                    // Runs after AbortTask as well, so a failed read both aborts and finishes the
                    // task.
                    progressListener.FinishTask();
                }
            }
            return true;
        }

        /// <summary>
        /// Reads cards until the reader returns null or throws. A read failure ends the loop and
        /// the method returns normally, so LoadFemData still runs the GELREF1 pass on what was
        /// collected and reports success. A failure while converting one card is only logged, and
        /// reading goes on with the next card.
        /// </summary>
        private void ParseCards(SifReaderWithLineCounting readerWithLineCounting, LoggerBase logger, out List<SifCard> dataToParseGelref1Cards)
        {
            // Normal cards can be parsed on the fly, but GELREF1 requires mappings between supercells and their
            // position on other supercell types.
            // Therefore GELREF1 cards are written in this meanwhile and only parsed at the end
            dataToParseGelref1Cards = new List<SifCard>();

            while (true)
            {
                // Captured before ReadCard advances, so messages and model entries carry the line
                // where the card starts.
                var lineNumber = readerWithLineCounting.CurrentLineNumber;
                SifCard card;
                try
                {
                    //supercell supports complex input that is not listed in card format specifications
                    card = readerWithLineCounting.ReadCard();
                    if (card == null) //end card
                        break;
                }
                catch (Exception e)
                {
                    logger.Error(this, $"Failed to read a card on line {lineNumber} - " + e.Message);
                    break; // When reading a card failed, we really can't continue
                }
                try
                {
                    // GELREF1 cards are not parsed here; ParseCard appends them to
                    // dataToParseGelref1Cards for the second pass.
                    ParseCard(card, dataToParseGelref1Cards, lineNumber, logger);
                }
                catch (Exception e)
                {
                    // Errors during conversion end up here, such as OverflowException from
                    // Convert.ToInt32 or InvalidCastException from a text-card cast. The object
                    // for that card is never added, and cards stored earlier stay in the model.
                    logger.Error(this, $"Parsing card {card.Ident} on line {lineNumber} failed - " + e.Message);
                }
            }
        }

        /// <summary>
        /// Second pass. Builds a lookup from GELMNT1 internal id to element, so each GELREF1 can
        /// find its element's node count. GELREF1 cards whose element number is not a key are
        /// skipped inside ParseGelref1.
        /// </summary>
        private void ParseGelref1Cards(IEnumerable<SifCard> dataToParseGelref1Cards,
            IEnumerable<Gelmnt1> gelmnt1Definitions)
        {
            // ToDictionary throws ArgumentException on a repeated IdInternal. That exception
            // escapes to LoadFemData, which then returns false.
            Dictionary<int, Gelmnt1> gelmnt1Dict = gelmnt1Definitions.ToDictionary(item => item.IdInternal);
            foreach (var r in dataToParseGelref1Cards)
            {
                // Unlike ParseCards, there is no per-card catch here. One failing GELREF1 stops
                // the remaining ones, and LoadFemData returns false.
                ParseGelref1(r, gelmnt1Dict);
            }
        }

        /// <summary>
        /// Dispatches on the card identifier. Fields are addressed as (row, column), with rows
        /// counted from 0 and columns 1 to 4, four values per row. GetFEMParameter turns a missing
        /// value into 0, so short cards fill trailing fields with zeros instead of throwing.
        /// Integer fields go through Convert.ToInt32, which rounds half to even and throws on
        /// values outside the int range; ParseCards catches those exceptions.
        /// </summary>
        private void ParseCard(SifCard card, ICollection<SifCard> gelrefsToParse, int lineNumber, LoggerBase logger)
        {
            string key = card.Ident;
            double[] data = card.Data;

            if (IsIgnored(key))
            {
                notSupportedCards.LogUnsupportedCard(key);
                return;
            }

            if (key == "IDENT")
            {
                // The IDENT values are stored as doubles; no integer conversion is applied to
                // them.
                sesamObjectModel._arIDENT.Slevel = GetFEMParameter(data, 0, 1);
                sesamObjectModel._arIDENT.Seltyp = GetFEMParameter(data, 0, 2);
                sesamObjectModel._arIDENT.Selmod = GetFEMParameter(data, 0, 3);
            }
            else
            if (key == "DATE")
            {
            }
            //END_OF_DATA_SECTION
            else if (key == "GELMNT1")
            {
                // Element definition: the external id, internal id and type come from row 0, and
                // the node list starts at row 1.
                Gelmnt1 elem = new Gelmnt1();
                elem.IdExternal = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                elem.IdInternal = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                elem.ELTYP = Convert.ToInt32(GetFEMParameter(data, 0, 3));
                elem.ELTYAD = GetFEMParameter(data, 0, 4);
                List<int> nodes = new List<int>();

                // Reads up to 20 node numbers, rows 1 to 5 with four columns each. A zero ends
                // only the current row; the next row is still read. Past the end of the data every
                // value is 0, so trailing rows add nothing. Example: four header values followed
                // by nodes 11, 12 and 13 make row 1 read 11, 12, 13, 0, giving InternalNodes [11,
                // 12, 13].
                for (int line = 1; line < 6; line++)
                {
                    for (int col = 1; col < 5; col++)
                    {
                        int nextNode = Convert.ToInt32(GetFEMParameter(data, line, col));
                        if (nextNode == 0)
                            break;
                        else
                            nodes.Add(nextNode);
                    }
                }
                // The length of this array is the node count that ParseGelref1 later uses to size
                // the per-node GELREF1 lists.
                elem.InternalNodes = nodes.ToArray();
                sesamObjectModel.GetContainer<Gelmnt1>().Add(elem, lineNumber);
            }
            else if (key == "GELREF1")
            {
                // Deferred: the card is kept whole and parsed in ParseGelref1Cards once every
                // GELMNT1 is known.
                gelrefsToParse.Add(card);
            }
            else if (key == "GNODE")
            {
                // All four fields of row 0 are converted to int, so fractional values are rounded
                // by Convert.ToInt32.
                Gnode node = new Gnode();
                node.IdExternal = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                node.IdInternal = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                node.NDOF = Convert.ToInt32(GetFEMParameter(data, 0, 3));
                node.ODOF = Convert.ToInt32(GetFEMParameter(data, 0, 4));
                sesamObjectModel.GetContainer<Gnode>().Add(node, lineNumber);
            }
            else if (key == "GCOORD")
            {
                // The coordinates keep full double precision; only the node number is converted to
                // int.
                Gcoord coord = new Gcoord();
                coord.NODENO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                coord.XCOORD = GetFEMParameter(data, 0, 2);
                coord.YCOORD = GetFEMParameter(data, 0, 3);
                coord.ZCOORD = GetFEMParameter(data, 0, 4);
                sesamObjectModel.GetContainer<Gcoord>().Add(coord, lineNumber);
            }
            else if (key == "GECCEN" )
            {
                Geccen ge = new Geccen();
                ge.ECCNO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                ge.EX = GetFEMParameter(data, 0, 2);
                ge.EY = GetFEMParameter(data, 0, 3);
                ge.EZ = GetFEMParameter(data, 0, 4);
                sesamObjectModel.GetContainer<Geccen>().Add(ge, lineNumber);
            }
            else if (key == "GBEAMG" )
            {
                // Field (0,2) is not read. AREA starts at (0,3), and the remaining properties run
                // through row 3, so missing trailing values become 0.
                Gbeamg gb = new Gbeamg();
                gb.GEONO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                gb.AREA = GetFEMParameter(data, 0, 3);
                gb.IX = GetFEMParameter(data, 0, 4);
                gb.IY = GetFEMParameter(data, 1, 1);
                gb.IZ = GetFEMParameter(data, 1, 2);
                gb.IYZ = GetFEMParameter(data, 1, 3);
                gb.WXMIN = GetFEMParameter(data, 1, 4);
                gb.WYMIN = GetFEMParameter(data, 2, 1);
                gb.WZMIN = GetFEMParameter(data, 2, 2);
                gb.SHARY = GetFEMParameter(data, 2, 3);
                gb.SHARZ = GetFEMParameter(data, 2, 4);
                gb.SHCENY = GetFEMParameter(data, 3, 1);
                gb.SHCENZ = GetFEMParameter(data, 3, 2);
                gb.SY = GetFEMParameter(data, 3, 3);
                gb.SZ = GetFEMParameter(data, 3, 4);
                sesamObjectModel.GetContainer<Gbeamg>().Add(gb, lineNumber);
            }
            else if (key == "GUNIVEC" )
            {
                Gunivec gu = new Gunivec();
                gu.TRANSNO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                gu.UNIX = GetFEMParameter(data, 0, 2);
                gu.UNIY = GetFEMParameter(data, 0, 3);
                gu.UNIZ = GetFEMParameter(data, 0, 4);
                sesamObjectModel.GetContainer<Gunivec>().Add(gu, lineNumber);
            }
            else if (key == "TDSETNAM")
            {
                Tdsetnam tds = new Tdsetnam();
                // The cast throws InvalidCastException if the reader produced a plain SifCard for
                // this identifier; ParseCards then logs the error and no set name is added.
                var tdSetName = ((SifTextCard)(object)card).Text;
                tds.Nfield = Convert.ToInt32(GetFEMParameter(card.Data, 0, 1));
                tds.Isref = Convert.ToInt32(GetFEMParameter(card.Data, 0, 2));
                tds.Codnam = GetFEMParameter(data, 0, 3);
                tds.Codtxt = GetFEMParameter(data, 0, 4);
                tds.Setname = tdSetName;
                
                sesamObjectModel.GetContainer<Tdsetnam>().Add(tds, lineNumber);
            }
            else if (key == "GSETMEMB")
            {
                Gsetmemb gs = new Gsetmemb();
                gs.NFIELD = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                gs.ISREF = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                gs.INDEX = Convert.ToInt32(GetFEMParameter(data, 0, 3));
                gs.ISTYPE = Convert.ToInt32(GetFEMParameter(data, 0, 4));
                gs.ISORIG = Convert.ToInt32(GetFEMParameter(data, 1, 1));
                // Member numbers start at (1,2), right after ISORIG, and are walked four per row
                // by the column and row stepping below.
                gs.IRMEMB = new List<int>();
                int iCol = 2;
                int iRow = 1;
                while (iRow < data.Count())
                {
                    int value = Convert.ToInt32(GetFEMParameter(data, iRow, iCol));
                    iCol = iCol + 1;
                    if (iCol > 4)
                    {
                        iCol = 1;
                        iRow = iRow + 1;
                    }

                    // Only positive values are kept. The zeros that GetFEMParameter returns past
                    // the end of the data, and any zero padding on the card, never become members.
                    if (value > 0)
                    {
                        gs.IRMEMB.Add(value);
                    }
                    
                }
                sesamObjectModel.GetContainer<Gsetmemb>().Add(gs, lineNumber);
            }
            else if (key == "GBARM" )
            {
                // The constructor receives field (0,4) before field (0,3). The argument order
                // follows the Gbarm constructor, not the card order, so check the constructor
                // before reordering.
                Gbarm bar = new Gbarm(Convert.ToInt32(GetFEMParameter(data, 0, 1)), GetFEMParameter(data, 0, 2), GetFEMParameter(data, 0, 4), GetFEMParameter(data, 0, 3));                
                bar.SFY = GetFEMParameter(data, 1, 1);
                bar.SFZ = GetFEMParameter(data, 1, 2);
                bar.NLOBY = GetFEMParameter(data, 1, 3);
                bar.NLOBZ = GetFEMParameter(data, 1, 4);
                // Name from the most recent TEXT card containing "gbarm", or empty if none has
                // been read yet.
                bar.NAME = NextGBarmName;
                sesamObjectModel.GetContainer<Gbarm>().Add(bar, lineNumber);
            }
            //MATERIAL_SECTION
            else if (key == "MISOSEL" )
            {
                // Reads six values in card order, from (0,1) to (1,2); only Matno is converted to
                // int.
                Misosel mi = new Misosel();
                mi.Matno = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                mi.YOUNG = GetFEMParameter(data, 0, 2);
                mi.POISS = GetFEMParameter(data, 0, 3);
                mi.RHO = GetFEMParameter(data, 0, 4);
                mi.DAMP = GetFEMParameter(data, 1, 1);
                mi.ALPHA = GetFEMParameter(data, 1, 2);
                sesamObjectModel.GetContainer<Misosel>().Add(mi, lineNumber);
            }
            else if (key == "MORSMEL" )
            {
                // Fields are read strictly in card order across rows 0 to 4; ALPHA2 at (4,1) is
                // the 17th value on the card.
                Morsmel mu = new Morsmel();
                mu.Matno = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                mu.Q1 = GetFEMParameter(data, 0, 2);
                mu.Q2 = GetFEMParameter(data, 0, 3);
                mu.Q3 = GetFEMParameter(data, 0, 4);
                mu.RHO = GetFEMParameter(data, 1, 1);
                mu.D11 = GetFEMParameter(data, 1, 2);
                mu.D21 = GetFEMParameter(data, 1, 3);
                mu.D22 = GetFEMParameter(data, 1, 4);
                mu.D31 = GetFEMParameter(data, 2, 1);
                mu.D32 = GetFEMParameter(data, 2, 2);
                mu.D33 = GetFEMParameter(data, 2, 3);
                mu.PS1 = GetFEMParameter(data, 2, 4);
                mu.PS2 = GetFEMParameter(data, 3, 1);
                mu.DAMP1 = GetFEMParameter(data, 3, 2);
                mu.DAMP2 = GetFEMParameter(data, 3, 3);
                mu.ALPHA1 = GetFEMParameter(data, 3, 4);
                mu.ALPHA2 = GetFEMParameter(data, 4, 1);
                sesamObjectModel.GetContainer<Morsmel>().Add(mu, lineNumber);
            }
            else if (key == "MORSSOL" )
            {
                // The D values are read in the order D11, D21, D22, D31 and on to D66: 21 values
                // from (0,3) to (5,3). They are followed by DAMP1 to DAMP3 and ALPHA1 to ALPHA3,
                // with TRANSNO at (7,2), the 30th value.
                Morssol mo = new Morssol();
                mo.Matno = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                mo.RHO = GetFEMParameter(data, 0, 2);
                mo.D11 = GetFEMParameter(data, 0, 3);
                mo.D21 = GetFEMParameter(data, 0, 4);
                mo.D22 = GetFEMParameter(data, 1, 1);
                mo.D31 = GetFEMParameter(data, 1, 2);
                mo.D32 = GetFEMParameter(data, 1, 3);
                mo.D33 = GetFEMParameter(data, 1, 4);
                mo.D41 = GetFEMParameter(data, 2, 1);
                mo.D42 = GetFEMParameter(data, 2, 2);
                mo.D43 = GetFEMParameter(data, 2, 3);
                mo.D44 = GetFEMParameter(data, 2, 4);
                mo.D51 = GetFEMParameter(data, 3, 1);
                mo.D52 = GetFEMParameter(data, 3, 2);
                mo.D53 = GetFEMParameter(data, 3, 3);
                mo.D54 = GetFEMParameter(data, 3, 4);
                mo.D55 = GetFEMParameter(data, 4, 1);
                mo.D61 = GetFEMParameter(data, 4, 2);
                mo.D62 = GetFEMParameter(data, 4, 3);
                mo.D63 = GetFEMParameter(data, 4, 4);
                mo.D64 = GetFEMParameter(data, 5, 1);
                mo.D65 = GetFEMParameter(data, 5, 2);
                mo.D66 = GetFEMParameter(data, 5, 3);
                mo.DAMP1 = GetFEMParameter(data, 5, 4);
                mo.DAMP2 = GetFEMParameter(data, 6, 1);
                mo.DAMP3 = GetFEMParameter(data, 6, 2);
                mo.ALPHA1 = GetFEMParameter(data, 6, 3);
                mo.ALPHA2 = GetFEMParameter(data, 6, 4);
                mo.ALPHA3 = GetFEMParameter(data, 7, 1);
                mo.TRANSNO = Convert.ToInt32(GetFEMParameter(data, 7, 2));
                sesamObjectModel.GetContainer<Morssol>().Add(mo, lineNumber);
            }
            //GSECT_SECTION
            else if (key == "GBOX" )
            {
                // The constructor arguments are taken out of card order: (0,2), (1,2), (0,3),
                // (1,1), (0,4) after the id. The name comes from NextGBoxName, which a TEXT card
                // sets with its own rule.
                Gbox box = new Gbox(Convert.ToInt32(GetFEMParameter(data, 0, 1)), GetFEMParameter(data, 0, 2), GetFEMParameter(data, 1, 2), GetFEMParameter(data, 0, 3), GetFEMParameter(data, 1, 1), GetFEMParameter(data,0,4));
                box.SFY = GetFEMParameter(data, 1, 3);
                box.SFZ = GetFEMParameter(data, 1, 4);
                box.NLOBY = GetFEMParameter(data, 2, 1);
                box.NLOBZ = GetFEMParameter(data, 2, 2);
                box.NAME = NextGBoxName;
                sesamObjectModel.GetContainer<Gbox>().Add(box, lineNumber);
            }
            else if (key == "GIORH" )
            {
                // The constructor takes the seven values from (0,1) to (1,3) in card order. The
                // remaining factors follow from (1,4) on.
                Giorh giorh = new Giorh(Convert.ToInt32(GetFEMParameter(data, 0, 1)), GetFEMParameter(data, 0, 2), GetFEMParameter(data, 0, 3), GetFEMParameter(data, 0, 4), GetFEMParameter(data, 1, 1), GetFEMParameter(data, 1, 2), GetFEMParameter(data, 1, 3));
                giorh.SFY = GetFEMParameter(data, 1, 4);
                giorh.SFZ = GetFEMParameter(data, 2, 1);
                giorh.NLOBYT = GetFEMParameter(data, 2, 2);
                giorh.NLOBYB = GetFEMParameter(data, 2, 3);
                giorh.NLOBZ = GetFEMParameter(data, 2, 4);
                giorh.NAME = NextGiorhName;
                sesamObjectModel.GetContainer<Giorh>().Add(giorh, lineNumber);
            }
            else if (key == "GUSYI" )
            {
                // Fourteen fields are read in card order, from (0,1) to (3,2).
                Gusyi gu = new Gusyi();
                gu.GEONO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                gu.HZ = GetFEMParameter(data, 0, 2);
                gu.TY = GetFEMParameter(data, 0, 3);
                gu.BT = GetFEMParameter(data, 0, 4);
                gu.B1 = GetFEMParameter(data, 1, 1);
                gu.TT = GetFEMParameter(data, 1, 2);
                gu.BB = GetFEMParameter(data, 1, 3);
                gu.B2 = GetFEMParameter(data, 1, 4);
                gu.TB = GetFEMParameter(data, 2, 1);
                gu.SFY = GetFEMParameter(data, 2, 2);
                gu.SFZ = GetFEMParameter(data, 2, 3);
                gu.NLOBYT = GetFEMParameter(data, 2, 4);
                gu.NLOBYB = GetFEMParameter(data, 3, 1);
                gu.NLOBZ = GetFEMParameter(data, 3, 2);
                gu.NAME = NextGiorhName;
                sesamObjectModel.GetContainer<Gusyi>().Add(gu, lineNumber);
            }
            else if (key == "GLSEC" )
            {
                // The constructor's last argument is (1,4), while (1,2) and (1,3) go to SFY and
                // SFZ. Values (2,1) and (2,2) then fill NLOBY and NLOBZ.
                GLSEC gl = new GLSEC(Convert.ToInt32(GetFEMParameter(data, 0, 1)), GetFEMParameter(data, 0, 2), GetFEMParameter(data, 0, 3), GetFEMParameter(data, 0, 4), GetFEMParameter(data, 1, 1), GetFEMParameter(data, 1, 4));
                gl.SFY = GetFEMParameter(data, 1, 2);
                gl.SFZ = GetFEMParameter(data, 1, 3);
                gl.NLOBY = GetFEMParameter(data, 2, 1);
                gl.NLOBZ = GetFEMParameter(data, 2, 2);
                gl.NAME = NextGlsecName;
                sesamObjectModel.GetContainer<GLSEC>().Add(gl, lineNumber);
            }
            else if (key == "GCHAN" )
            {
                // The sixth constructor argument is (2,1), read ahead of SFY at (1,2). Field (1,4)
                // is not read.
                GCHAN gc = new GCHAN(Convert.ToInt32(GetFEMParameter(data, 0, 1)), GetFEMParameter(data, 0, 2), GetFEMParameter(data, 0, 3), GetFEMParameter(data, 0, 4), GetFEMParameter(data, 1, 1), GetFEMParameter(data, 2, 1));
                gc.SFY = GetFEMParameter(data, 1, 2);
                gc.SFZ = GetFEMParameter(data, 1, 3);
                gc.NLOBY = GetFEMParameter(data, 2, 2);
                gc.NLOBZ = GetFEMParameter(data, 2, 3);
                gc.NAME = NextGChanName;
                sesamObjectModel.GetContainer<GCHAN>().Add(gc, lineNumber);
            }
            else if (key == "GPIPE" )
            {
                // Only the id and the next two values go through the constructor; T is set
                // afterwards from (0,4).
                Gpipe gp = new Gpipe(Convert.ToInt32(GetFEMParameter(data, 0, 1)), GetFEMParameter(data, 0, 2), GetFEMParameter(data, 0, 3));
                gp.T = GetFEMParameter(data, 0, 4);
                gp.SFY = GetFEMParameter(data, 1, 1);
                gp.SFZ = GetFEMParameter(data, 1, 2);
                gp.NCIR = GetFEMParameter(data, 1, 3);
                gp.NRAD = GetFEMParameter(data, 1, 4);
                gp.NAME = NextGPipeName;
                sesamObjectModel.GetContainer<Gpipe>().Add(gp, lineNumber);
            }
            else if (key == "GELTH" )
            {
                // TH and NINT stay doubles. NAME comes from the last TEXT card containing "gelth".
                GELTH gth = new GELTH();
                gth.GEONO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                gth.TH = GetFEMParameter(data, 0, 2);
                gth.NINT = GetFEMParameter(data, 0, 3);
                gth.NAME = NextGelthName;
                sesamObjectModel.GetContainer<GELTH>().Add(gth, lineNumber);
            }
            //TRANSDUCER_SECTION
            else if (key == "BNTRCOS" )
            {
                // Nine values are read in card order: C11, C21, C31, C12, C22, C32, C13, C23, C33.
                // Each consecutive group of three shares its second digit.
                Bntrcos bnt = new Bntrcos();
                bnt.TRANSNO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                bnt.C11 = GetFEMParameter(data, 0, 2);
                bnt.C21 = GetFEMParameter(data, 0, 3);
                bnt.C31 = GetFEMParameter(data, 0, 4);
                bnt.C12 = GetFEMParameter(data, 1, 1);
                bnt.C22 = GetFEMParameter(data, 1, 2);
                bnt.C32 = GetFEMParameter(data, 1, 3);
                bnt.C13 = GetFEMParameter(data, 1, 4);
                bnt.C23 = GetFEMParameter(data, 2, 1);
                bnt.C33 = GetFEMParameter(data, 2, 2);
                sesamObjectModel.GetContainer<Bntrcos>().Add(bnt, lineNumber);
            }
            else if (key == "MTRMEL" )
            {
                // Only the first two fields are read; OANG stays a double.
                Mtrmel mt = new Mtrmel();
                mt.ELNO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                mt.OANG = GetFEMParameter(data, 0, 2);
                sesamObjectModel.GetContainer<Mtrmel>().Add(mt, lineNumber);
            }
            else if (key == "MTRSOL" )
            {
                // Both fields are converted to int; the rest of the card is not read.
                Mtrsol mts = new Mtrsol();
                mts.ELNO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                mts.TRANS2 = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                sesamObjectModel.GetContainer<Mtrsol>().Add(mts, lineNumber);
            }
            else if (key == "BNDOF" )
            {
                // Reads three integer fields from row 0; column 4 is not read.
                Bndof bn = new Bndof();
                bn.NODENO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                bn.TRANSD = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                bn.TRANSR = Convert.ToInt32(GetFEMParameter(data, 0, 3));
                sesamObjectModel.GetContainer<Bndof>().Add(bn, lineNumber);
            }
            else if (key == "BLDEP" )
            {
                // The constructor receives field (0,2) before (0,1), then (0,3) and (0,4).
                Bldep bld = new Bldep(Convert.ToInt32(GetFEMParameter(data, 0, 2)), Convert.ToInt32(GetFEMParameter(data, 0, 1)), Convert.ToInt32(GetFEMParameter(data, 0, 3)), Convert.ToInt32(GetFEMParameter(data,0,4)));
                // Loops over the number of four-value rows, rounded up, skipping row 0. Example:
                // 10 values give (10 + 3) / 4 = 3 rows, so i takes 1 and 2. An exact 12 values
                // also give 3 rows.
                for (int i = 1; i < (data.Length + 3) / 4; i++) {
                    Bldepdof bldDepdof = new Bldepdof();
                    // Each row holds one dependency: columns 1 to 3 are read, and column 4 is
                    // ignored.
                    bldDepdof.DEPDOFi = Convert.ToInt32(GetFEMParameter(data, i, 1));
                    bldDepdof.INDEPDOFi = Convert.ToInt32(GetFEMParameter(data, i, 2));
                    bldDepdof.Bij = GetFEMParameter(data, i, 3);
                    bld.DEPDOF.Add(bldDepdof);
                }
                sesamObjectModel.GetContainer<Bldep>().Add(bld, lineNumber);
            }
            //Constraint_Section
            else if (key == "BNBCD" )
            {
                // Six fix codes are always read from rows 0 and 1, whatever NDOF says. Each double
                // is cast to DegreeOfFreedomFixType, so 1.0 becomes enum value 1 and a missing
                // value becomes 0.
                Bnbcd bnbcd = new Bnbcd();
                bnbcd.NODENO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                bnbcd.NDOF = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                bnbcd.Fix[0] = (DegreeOfFreedomFixType)GetFEMParameter(data, 0, 3);
                bnbcd.Fix[1] = (DegreeOfFreedomFixType)GetFEMParameter(data, 0, 4);
                bnbcd.Fix[2] = (DegreeOfFreedomFixType)GetFEMParameter(data, 1, 1);
                bnbcd.Fix[3] = (DegreeOfFreedomFixType)GetFEMParameter(data, 1, 2);
                bnbcd.Fix[4] = (DegreeOfFreedomFixType)GetFEMParameter(data, 1, 3);
                bnbcd.Fix[5] = (DegreeOfFreedomFixType)GetFEMParameter(data, 1, 4);
                sesamObjectModel.GetContainer<Bnbcd>().Add(bnbcd, lineNumber);
            }
            //LOAD_SECTION
            else if (key == "BNDISPL" )
            {
                // The six displacements sit at (1,3) to (2,4). The record is only stored when
                // COMPLX is 0, through AddLoadIfNotComplex.
                Bndispl bd = new Bndispl();
                bd.LLC = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                bd.DTYPE = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                bd.COMPLX = Convert.ToInt32(GetFEMParameter(data, 0, 3));
                bd.NODENO = Convert.ToInt32(GetFEMParameter(data, 1, 1));
                bd.NDOF = Convert.ToInt32(GetFEMParameter(data, 1, 2));
                bd.Rdispl[0] = GetFEMParameter(data, 1, 3);
                bd.Rdispl[1] = GetFEMParameter(data, 1, 4);
                bd.Rdispl[2] = GetFEMParameter(data, 2, 1);
                bd.Rdispl[3] = GetFEMParameter(data, 2, 2);
                bd.Rdispl[4] = GetFEMParameter(data, 2, 3);
                bd.Rdispl[5] = GetFEMParameter(data, 2, 4);
                this.AddLoadIfNotComplex(bd, lineNumber, logger);
            }
            else if (key == "BNTEMP" )
            {
                // Same layout as BNDISPL: six values from (1,3) to (2,4), with the complex check
                // applied on storing.
                Bntemp bte = new Bntemp();
                bte.LLC = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                bte.DTYPE = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                bte.COMPLX = Convert.ToInt32(GetFEMParameter(data, 0, 3));
                bte.NODENO = Convert.ToInt32(GetFEMParameter(data, 1, 1));
                bte.NDOF = Convert.ToInt32(GetFEMParameter(data, 1, 2));
                bte.RTEMP1 = GetFEMParameter(data, 1, 3);
                bte.RTEMP2 = GetFEMParameter(data, 1, 4);
                bte.RTEMP3 = GetFEMParameter(data, 2, 1);
                bte.RTEMP4 = GetFEMParameter(data, 2, 2);
                bte.RTEMP5 = GetFEMParameter(data, 2, 3);
                bte.RTEMP6 = GetFEMParameter(data, 2, 4);
                this.AddLoadIfNotComplex(bte, lineNumber, logger);
            }
            else if (key == "TDLOAD" )
            {
                // Field (0,1) is not read. LID is (0,2), and the name is the card's text part,
                // which again requires a SifTextCard.
                Tdload tdl = new Tdload();
                var name = ((SifTextCard)(object)card).Text;
                tdl.LID = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                tdl.NAME = name;
                sesamObjectModel.GetContainer<Tdload>().Add(tdl, lineNumber);
            }
            else if (key == "BNLOAD" )
            {
                // The real loads RLOAD1 to RLOAD6 run from (1,3) to (2,4), and the imaginary ones
                // from (3,1) to (4,2). The record is kept only when COMPLX is below 0.5.
                Bnload bnl = new Bnload();
                bnl.LLC = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                bnl.LOTYP = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                bnl.COMPLX = Convert.ToInt32(GetFEMParameter(data, 0, 3));
                bnl.NODENO = Convert.ToInt32(GetFEMParameter(data, 1, 1));
                bnl.NDOF = Convert.ToInt32(GetFEMParameter(data, 1, 2));
                bnl.RLOAD1 = GetFEMParameter(data, 1, 3);
                bnl.RLOAD2 = GetFEMParameter(data, 1, 4);
                if (data.Length > 2)
                {
                    bnl.RLOAD3 = GetFEMParameter(data, 2, 1);
                    bnl.RLOAD4 = GetFEMParameter(data, 2, 2);
                    bnl.RLOAD5 = GetFEMParameter(data, 2, 3);
                    bnl.RLOAD6 = GetFEMParameter(data, 2, 4);
                }
                if (data.Length > 3)
                {
                    bnl.ILOAD1 = GetFEMParameter(data, 3, 1);
                    bnl.ILOAD2 = GetFEMParameter(data, 3, 2);
                    bnl.ILOAD3 = GetFEMParameter(data, 3, 3);
                    bnl.ILOAD4 = GetFEMParameter(data, 3, 4);
                }
                if (data.Length > 4)
                {
                    bnl.ILOAD5 = GetFEMParameter(data, 4, 1);
                    bnl.ILOAD6 = GetFEMParameter(data, 4, 2);
                }
                this.AddLoadIfNotComplex(bnl, lineNumber, logger);
            }
            else if (key == "BNMASS" )
            {
                // NDOF decides whether the second row is read. With NDOF 2, only MASS1 and MASS2
                // come from the card, and MASS3 to MASS6 are set to 0. With NDOF 3 or more, all
                // six are read, from (0,3) to (1,4).
                Bnmass bnm = new Bnmass();
                bnm.NODENO = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                bnm.NDOF = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                bnm.MASS1 = GetFEMParameter(data, 0, 3);
                bnm.MASS2 = GetFEMParameter(data, 0, 4);
                if (bnm.NDOF > 2)
                {
                    bnm.MASS3 = GetFEMParameter(data, 1, 1);
                    bnm.MASS4 = GetFEMParameter(data, 1, 2);
                    bnm.MASS5 = GetFEMParameter(data, 1, 3);
                    bnm.MASS6 = GetFEMParameter(data, 1, 4);
                }
                else
                {
                    bnm.MASS3 = 0;
                    bnm.MASS4 = 0;
                    bnm.MASS5 = 0;
                    bnm.MASS6 = 0;
                }

                sesamObjectModel.GetContainer<Bnmass>().Add(bnm, lineNumber);
            }
            else if (key == "BGRAV" )
            {
                // Fields (0,2) and (0,3) are not read. OPT is (0,4), and GX, GY and GZ are (1,1)
                // to (1,3).
                Bgrav bgr = new Bgrav();
                bgr.LLC = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                bgr.OPT = Convert.ToInt32(GetFEMParameter(data, 0, 4));
                bgr.GX = GetFEMParameter(data, 1, 1);
                bgr.GY = GetFEMParameter(data, 1, 2);
                bgr.GZ = GetFEMParameter(data, 1, 3);
                sesamObjectModel.GetContainer<Bgrav>().Add(bgr, lineNumber);
            }
            else if (key == "BRIGAC" || key == "BRIGDI" || key == "BRIGVE" )
            {
                Brig br = new Brig();
                // BRIGAC LLC  Phase  COMPLX none
                //        XG   YG   ZG     1 JType
                //         a   m   r1   r4   r5
                //        a1  a4  a5  a6  m1  m2
                br.LLC = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                // Phase = 0 ignored
                br.COMPLX = Convert.ToInt32(GetFEMParameter(data, 0, 3));
                br.XCOORD = GetFEMParameter(data, 1, 1);
                br.YCOORD = GetFEMParameter(data, 1, 2);
                br.ZCOORD = GetFEMParameter(data, 1, 3);
                // JTYPE = 0 ignored
                br.R1 = GetFEMParameter(data, 2, 1);
                br.R2 = GetFEMParameter(data, 2, 2);
                br.R3 = GetFEMParameter(data, 2, 3);
                br.R4 = GetFEMParameter(data, 2, 4);
                br.R5 = GetFEMParameter(data, 3, 1);
                br.R6 = GetFEMParameter(data, 3, 2);
                if (br.COMPLX == 1)
                {
                    br.I1 = GetFEMParameter(data, 3, 3);
                    br.I2 = GetFEMParameter(data, 3, 4);
                    br.I3 = GetFEMParameter(data, 4, 1);
                    br.I4 = GetFEMParameter(data, 4, 2);
                    br.I5 = GetFEMParameter(data, 4, 3);
                    br.I6 = GetFEMParameter(data, 4, 4);
                }
                else
                {
                    br.I1 = 0;
                    br.I2 = 0;
                    br.I3 = 0;
                    br.I4 = 0;
                    br.I5 = 0;
                    br.I6 = 0;
                }

                if (key == "BRIGAC" )
                {
                    Brigac brac = new Brigac(br);
                    sesamObjectModel.GetContainer<Brigac>().Add(brac, lineNumber);
                }
                else if (key == "BRIGDI" )
                {
                    Brigdi brdi = new Brigdi(br);
                    sesamObjectModel.GetContainer<Brigdi>().Add(brdi, lineNumber);
                }
                else if (key == "BRIGVE" )
                {
                    Brigve brve = new Brigve(br);
                    sesamObjectModel.GetContainer<Brigve>().Add(brve, lineNumber);
                }
            }
            else if (key == "MGMASS" )
            {
                // Fills the lower triangle column by column as Mij[j, i]. With NDOF 3: (0,0) takes
                // data[2], (1,0) data[3], (2,0) data[4], (1,1) data[5], (2,1) data[6] and (2,2)
                // data[7].
                Mgmass mg = new Mgmass();
                mg.Matno = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                mg.NDOF = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                int count = 2;    // [0,2], the first to array element of the two dimensional matrix
                for (int i = 0; i < mg.NDOF; i++) {
                    for (int j = i; j < mg.NDOF; j++) {
                        // Indexes data directly instead of through GetFEMParameter, so count is a
                        // zero-based position: 2 is the third value, the same slot as (0,3).
                        // ElementAtOrDefault still yields 0 past the end.
                        mg.Mij[j, i] = data.ElementAtOrDefault(count);
                        count += 1;
                    }
                }
                sesamObjectModel.GetContainer<Mgmass>().Add(mg, lineNumber);
            }
            else if (key == "MAXSPR" )
            {
                // Only the material number and SCON are read, both as integers.
                Maxspr mx = new Maxspr();
                mx.Matno = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                mx.SCON = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                sesamObjectModel.GetContainer<Maxspr>().Add(mx, lineNumber);
            }
            else if (key == "MGSPRNG")
            {
                Mgsprng ms = new Mgsprng();
                ms.Matno = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                ms.NDOF = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                // Kij gets NDOF+1 rows and columns, so the loops can use indexes 1 to NDOF; row 0
                // and column 0 stay 0.
                ms.Kij = new double[ms.NDOF + 1, ms.NDOF + 1];
                int iRow = 0;
                int iCol = 3;
                // Walks the lower triangle column by column from (0,3). With NDOF 2: Kij[1,1] is
                // (0,3), Kij[2,1] is (0,4), and Kij[2,2] wraps to (1,1).
                for (int i = 1; i < ms.NDOF + 1; i++) {
                    for (int j = i; j < ms.NDOF + 1; j++) {
                        ms.Kij[j, i] = GetFEMParameter(data, iRow, iCol);
                        iCol = iCol + 1;
                        if (iCol > 4)
                        {
                            iCol = 1;
                            iRow = iRow + 1;
                        }
                    }
                }
                sesamObjectModel.GetContainer<Mgsprng>().Add(ms, lineNumber);
            }
            else if (key == "MSHGLSP")
            {
                // The four header fields go to the constructor. Kij is filled below with the same
                // row and column stepping as MGSPRNG, for i from 1 to Ndof1 and j from i to Ndof2,
                // starting at (0,3).
                Mshglsp msh = new Mshglsp(
                    Convert.ToInt32(GetFEMParameter(data, 0, 1)),
                    Convert.ToInt32(GetFEMParameter(data, 0, 2)),
                    Convert.ToInt32(GetFEMParameter(data, 0, 3)),
                    Convert.ToInt32(GetFEMParameter(data, 0, 4)));
                int row = 0;
                int col = 3;
                for (int i = 1; i < msh.Ndof1 + 1; i++) {
                    for (int j = i; j < msh.Ndof2 + 1; j++) {
                        msh.Kij[j, i] = GetFEMParameter(data, row, col);
                        col = col + 1;
                        if (col > 4)
                        {
                            col = 1;
                            row = row + 1;
                        }
                    }
                }
                sesamObjectModel.GetContainer<Mshglsp>().Add(msh, lineNumber);
            }
            else if (key == "BELOAD1" )
            {
                Beload1 be = new Beload1();
                be.LLC = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                be.LOTYP = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                be.COMPLX = Convert.ToInt32(GetFEMParameter(data, 0, 3));
                be.OPT = Convert.ToInt32(GetFEMParameter(data, 0, 4));
                be.ELNO = Convert.ToInt32(GetFEMParameter(data, 1, 1));
                be.L1 = GetFEMParameter(data, 1, 2);
                be.L2 = GetFEMParameter(data, 1, 3);
                be.EDOF = Convert.ToInt32(GetFEMParameter(data, 1, 4));
                be.INTNO = GetFEMParameter(data, 2, 1);
                be.RINT = new List<double>();
                be.IINT = new List<double>();
                // RINT starts at (2,2), just after INTNO. With EDOF 3, it takes (2,2), (2,3) and
                // (2,4) and leaves the cursor at (3,1).
                int iCol = 2;
                int iRow = 2;

                for (int i = 0; i < be.EDOF; i++)
                {
                    be.RINT.Add(GetFEMParameter(data, iRow, iCol));
                    iCol = iCol + 1;
                    if (iCol > 4)
                    {
                        iCol = 1;
                        iRow = iRow + 1;
                    }
                }
                // Imaginary values are read only when COMPLX is at least 1. They continue from
                // wherever the real values stopped.
                if (be.COMPLX > 0.5)
                {
                    for (int i = 0; i < be.EDOF; i++)
                    {
                        be.IINT.Add(GetFEMParameter(data, iRow, iCol));
                        iCol = iCol + 1;
                        if (iCol > 4)
                        {
                            iCol = 1;
                            iRow = iRow + 1;
                        }
                    }
                }

                this.AddLoadIfNotComplex(be, lineNumber, logger);
            }
            else if (key == "BEUSLO" )
            {
                Beuslo beu = new Beuslo();
                // BEUSLO LLC LOTYP  COMPLX LAYER
                //       elno ndof  intno bside
                //       rload1    ...rload4     (ndof)
                //       iload1    ...iload4        (ndof) optional

                beu.LLC = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                beu.LOTYP = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                beu.COMPLX = Convert.ToInt32(GetFEMParameter(data, 0, 3));
                beu.LAYER = Convert.ToInt32(GetFEMParameter(data, 0, 4)); 
                beu.ELNO = Convert.ToInt32(GetFEMParameter(data, 1, 1));
                beu.NDOF = Convert.ToInt32(GetFEMParameter(data, 1, 2));
                beu.INTNO = GetFEMParameter(data, 1, 3);
                beu.SIDE = Convert.ToInt32(GetFEMParameter(data, 1, 4));                
                beu.RLOAD = new List<double>();
                beu.ILOAD = new List<double>();
                // Real loads start at (2,1). With NDOF 5, they take (2,1) to (2,4) and then (3,1),
                // and imaginary loads would continue at (3,2).
                int iCol = 1;
                int iRow = 2;

                for (int i = 0; i < beu.NDOF; i++)
                {
                    double load = GetFEMParameter(data, iRow, iCol);
                    beu.RLOAD.Add(load);
                    iCol = iCol + 1;
                    if (iCol > 4)
                    {
                        iCol = 1;
                        iRow = iRow + 1;
                    }
                }
                if (beu.COMPLX > 0.5)
                {
                    for (int i = 0; i < beu.NDOF; i++)
                    {
                        double load = GetFEMParameter(data, iRow, iCol);
                        beu.ILOAD.Add(load);
                        iCol = iCol + 1;
                        if (iCol > 4)
                        {
                            iCol = 1;
                            iRow = iRow + 1;
                        }
                    }
                }

                this.AddLoadIfNotComplex(beu, lineNumber, logger);
            }
            else if (key == "BEISTE" )
            {
                // Field (0,3) is not read. The record is added directly, not through
                // AddLoadIfNotComplex, so no complex check applies.
                Beiste beis = new Beiste();
                beis.LLC = Convert.ToInt32(GetFEMParameter(data, 0, 1));
                beis.LOTYP = Convert.ToInt32(GetFEMParameter(data, 0, 2));
                beis.TOP = Convert.ToInt32(GetFEMParameter(data, 0, 4));
                beis.ELNO = Convert.ToInt32(GetFEMParameter(data, 1, 1));
                beis.NNOD = Convert.ToInt32(GetFEMParameter(data, 1, 2));
                beis.INTNO = Convert.ToInt32(GetFEMParameter(data, 1, 3));
                // The first temperature, at (1,4), always goes to TiNegZ, whatever TOP is.
                double tin = GetFEMParameter(data, 1, 4);
                beis.TiNegZ = new List<double>();
                beis.TiPosZ = new List<double>();
                beis.TiNegZ.Add(tin);
                // With TOP 1 there is one value per side: TiNegZ keeps just (1,4), and for LOTYP
                // 2, TiPosZ gets (2,1).
                if (beis.TOP == 1)
                {
                    if (beis.LOTYP == 2)
                    {
                        double tip = GetFEMParameter(data, 2, 1);
                        beis.TiPosZ.Add(tip);
                    }
                }
                else
                {
                    // Otherwise TiNegZ gets NNOD values in total: (1,4) plus NNOD-1 more from
                    // (2,1) on, which is why this loop starts at 1. For NNOD 4, that is (1,4),
                    // (2,1), (2,2) and (2,3). For LOTYP 2, TiPosZ then continues at (2,4) with
                    // NNOD more values.
                    int iCol = 1;
                    int iRow = 2;
                    for (int i = 1; i < beis.NNOD; i++)
                    {
                        double temp = GetFEMParameter(data, iRow, iCol);
                        beis.TiNegZ.Add(temp);
                        iCol = iCol + 1;
                        if (iCol > 4)
                        {
                            iCol = 1;
                            iRow = iRow + 1;
                        }
                    }
                    if (beis.LOTYP == 2)
                    {
                        for (int i = 0; i < beis.NNOD; i++)
                        {
                            double temp = GetFEMParameter(data, iRow, iCol);
                            beis.TiPosZ.Add(temp); 
                            iCol = iCol + 1;
                            if (iCol > 4)
                            {
                                iCol = 1;
                                iRow = iRow + 1;
                            }
                        }
                    }
                }
                sesamObjectModel.GetContainer<Beiste>().Add(beis, lineNumber);
            }
            else if (key == "TEXT" )
            {
                Textdata td = new Textdata();
                var text = ((SifTextCard)(object)card).Text;
                // The header fields stay doubles; the text itself comes from the SifTextCard cast
                // above.
                td.TYPE = GetFEMParameter(data, 0, 1);
                td.SUBTYPE = GetFEMParameter(data, 0, 2);
                td.NRECS = GetFEMParameter(data, 0, 3);
                td.NBYTE = GetFEMParameter(data, 0, 4);
                td.TXTLINE = new List<string>();
                for (int i = 1; i < data.Length; i++)
                    td.TXTLINE.Add(text);

                sesamObjectModel.GetContainer<Textdata>().Add(td, lineNumber);

                // The keyword checks run only when the card has more than one value. The first
                // keyword found in the lowercased text wins, in the order misosel, giorh, glsec,
                // gbarm, gbox, gchan, gpipe, gelth. Matching is a substring test anywhere in the
                // text.
                if (data.Length > 1)
                {
                    var lowercasetext = text.ToLower();
                    // The name is everything after the first six characters of the text (after the
                    // four-letter keyword for gbox). Text of six characters or fewer gives an empty
                    // name.
                    var nameSection = text.Length > 6 ? text.Substring(6) : string.Empty;
                    if (lowercasetext.IndexOf("misosel") > -1)
                    {
                        // For text that mentions misosel, a Text record is stored with the second
                        // header field as Elno, instead of setting a pending name.
                        Text t = new Text();
                        t.Elno = GetFEMParameter(data, 0, 2);
                        t.Texts = text;
                        sesamObjectModel.GetContainer<Text>().Add(t, lineNumber);
                    }
                    else if (lowercasetext.IndexOf("giorh") > -1)
                    {
                        NextGiorhName = nameSection;
                    }
                    else if (lowercasetext.IndexOf("glsec") > -1)
                    {
                        NextGlsecName = nameSection;
                    }
                    else if (lowercasetext.IndexOf("gbarm") > -1)
                    {
                        NextGBarmName = nameSection;
                    }
                    else if (lowercasetext.IndexOf("gbox") > -1)
                    {
                        // The gbox name is taken from the fifth character on and trimmed, while
                        // the other keywords use nameSection untrimmed. Because the text contains
                        // "gbox", it has at least four characters, and Substring(4) returns at
                        // least an empty string.
                        NextGBoxName = text.Substring(4).Trim();
                    }
                    else if (lowercasetext.IndexOf("gchan") > -1)
                    {
                        NextGChanName = nameSection;
                    }
                    else if (lowercasetext.IndexOf("gpipe") > -1)
                    {
                        NextGPipeName = nameSection;
                    }
                    else if (lowercasetext.IndexOf("gelth") > -1)
                    {
                        NextGelthName = nameSection;
                    }
                }
            }
            else if (key == "IEND" )
            {
                // end of file
            }
            else
            {
                // Identifier matching is exact and case-sensitive, so any other spelling also ends
                // here, and the card's data is dropped.
                notSupportedCards.LogUnsupportedCard(key);
            }
        }

        /// <summary>
        /// Stores a load only when COMPLX is below 0.5, which for the integer values parsed above
        /// means 0; COMPLX 1 drops the load. The generic T sends the load to the container of its
        /// own concrete type.
        /// </summary>
        private void AddLoadIfNotComplex<T>(T load, int lineNumber, LoggerBase logger) where T : ILoadWithComplexNumbers
        {
            if (load.COMPLX < 0.5f)
                sesamObjectModel.GetContainer<T>().Add(load, lineNumber);
            else if (!this.complexLoadsWarningLogged)
            {
                // Only the first dropped load's line is reported; later complex loads are dropped
                // without a message.
                logger.Warn(this,$"Loads with complex numebrs (phase shift) are not supported. Found on line = {lineNumber}.");
                this.complexLoadsWarningLogged = true;
            }
        }

        /// <summary>
        /// Called only from ParseGelref1Cards, with the cards collected in ParseCards. It turns one
        /// GELREF1 card into a Gelref1, using the node count of the matching GELMNT1.
        /// </summary>
        private void ParseGelref1(SifCard card, IReadOnlyDictionary<int, Gelmnt1> gelmnt1Dict)
        {
            if (card.Ident != "GELREF1"
            ) throw new ArgumentException("Only GELREF1 cards are supported by this method.");
            double[] data = card.Data;
            // This is a truncating cast, unlike Convert.ToInt32 elsewhere: 12.7 gives 12 here but
            // would round to 13 there. The number is matched against GELMNT1 internal ids.
            var elno = (int)GetFEMParameter(data, 0, 1);
            // A GELREF1 for an element with no GELMNT1 is dropped without a log entry.
            if (!gelmnt1Dict.ContainsKey(elno))
                return;
            Gelref1 gm = new Gelref1();
            gm.ELNO = elno;
            gm.MATNO = Convert.ToInt32(GetFEMParameter(data, 0, 2));
            gm.ADDNO = GetFEMParameter(data, 0, 3);
            gm.INTNO = GetFEMParameter(data, 0, 4);
            gm.MINTNO = GetFEMParameter(data, 1, 1);
            gm.STRANO = GetFEMParameter(data, 1, 2);
            gm.STRENO = GetFEMParameter(data, 1, 3);
            gm.STREPONO = GetFEMParameter(data, 1, 4);
            gm.GEONO = GetFEMParameter(data, 2, 1);
            gm.FIXNO = GetFEMParameter(data, 2, 2);
            gm.ECCNO = Convert.ToInt32(GetFEMParameter(data, 2, 3));
            gm.TRANSNO = Convert.ToInt32(GetFEMParameter(data, 2, 4));

            // Cursor for the per-node lists. TakeNext is called before each read, so starting at
            // column 0 of row 3 makes the first value (3,1), the 13th value on the card.
            int iCol = 0;
            int iRow = 3;
            // The element is present because of the check above; its node count sets how many
            // values each per-node list takes.
            int nodeCount = gelmnt1Dict[gm.ELNO].InternalNodes.Count();

            // The lists are read in a fixed order and share one cursor. Each is read only if its
            // option value is negative; otherwise it is null and takes no space. Example with 4
            // nodes, GEONO -1, FIXNO 0 and ECCNO -1: GEONOS is (3,1) to (3,4), nothing is read for
            // FIXNO, and ECCNOS is (4,1) to (4,4).
            gm.GEONOS = ReadGelRefValuesForNodes(gm.GEONO, nodeCount, data, ref iCol, ref iRow);
            // The FIXNO values are not kept, but reading them still moves the cursor past them
            // before the ECCNO and TRANSNO lists are read.
            ReadGelRefValuesForNodes(gm.FIXNO, nodeCount, data, ref iCol, ref iRow);
            gm.ECCNOS = ReadGelRefValuesForNodes(gm.ECCNO, nodeCount, data, ref iCol, ref iRow);
            gm.TRANSNOS = ReadGelRefValuesForNodes(gm.TRANSNO, nodeCount, data, ref iCol, ref iRow);

            //Note: Each supercell does not appear more than once (therefore no checks for existing gelrefs)
            sesamObjectModel.GetContainer<Gelref1>().Add(gm);
        }

        /// <summary>
        /// Returns null when opt is zero or positive, leaving col and row unchanged. For a negative
        /// opt, it returns nodeCount integers and leaves the cursor on the last value read.
        /// </summary>
        private int[] ReadGelRefValuesForNodes(double opt, int nodeCount, double[] tmpList, ref int col, ref int row)
        {
            int[] nodalNumberList = null;
            if (opt < 0)
            {
                nodalNumberList = new int[nodeCount];
                for (int n = 0; n < nodeCount; n++)
                {
                    col = TakeNext(col, ref row);
                    nodalNumberList[n] = Convert.ToInt32(GetFEMParameter(tmpList, row, col));
                }
            }

            return nodalNumberList;
        }

        /// <summary>
        /// Moves to the next of four columns, wrapping to column 1 of the next row: column 2 of row
        /// 3 gives column 3 of row 3, and column 4 of row 3 gives column 1 of row 4.
        /// </summary>
        private static int TakeNext(int iCol, ref int iRow)
        {
            iCol++;
            if (iCol > 4)
            {
                iCol = 1;
                iRow = iRow + 1;
            }

            return iCol;
        }

        /// <summary>
        /// Maps a zero-based row and a one-based column onto the flat value array, four values per
        /// row: (0,1) is index 0, (1,2) is index 5 and (3,4) is index 15. ElementAtOrDefault
        /// returns 0 for an index past the end or below zero, so absent trailing fields read as
        /// 0.0.
        /// </summary>
        private double GetFEMParameter(double[] data, int row, int col)
        {
            int element = row * 4 + col;
            return data.ElementAtOrDefault(element - 1);
        }

        private int ConvertToInt32(string str)
        {
            int value = 0;
            try
            {
                value = Convert.ToInt32(str);
            }
            catch
            {
                value = 0;
            }
            return value;
        }        
    }
}
