/*
 * Parses a card-based, fixed-column FEM text file into a SesamObjectModel. LoadFEMData reads the
 * file line by line and groups each name-carrying line with the blank-prefixed continuation lines
 * after it into one card. It hands each finished card to SetFEMData, which dispatches on the
 * trimmed 8-character card name, reads 16-character numeric fields through GetFEMParameter and
 * appends a typed record to the matching model list. GELREF1 cards are set aside and parsed only
 * after the whole file is read, because each one needs the node count of the GELMNT1 element it
 * names. TEXT cards set section names that later section cards pick up, and loads with a COMPLX
 * flag are dropped with one warning.
 */
using GALDALOR.Sesam.Converters.SNS.SesamModel;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Eccentricity;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Materials;
using GALDALOR.Sesam.Converters.SNS.SesamModel.MasterData;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Transformation;

using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.SesamModel.ElementType;
using System.Globalization;



namespace GALDALOR.Sesam.Converters.SNS
{
    /// <summary>
    /// Keeps state across the cards of one read: the target model, the pending section names taken
    /// from TEXT cards, the one-time warning flag for complex loads and the reporter for
    /// unsupported cards. All of this lives in fields, so a second LoadFEMData call on the same
    /// instance adds to the same model lists. It also starts with the section names left by the
    /// first file and does not repeat the complex-load warning.
    /// </summary>
    public class SesamFemReader
    {
        #region Constructor and fields
        /// <summary>
        /// Every parsed card is appended to a list on this model. Nothing in this class clears
        /// those lists, so the caller decides whether the model starts empty before LoadFEMData
        /// runs.
        /// </summary>
        private SesamObjectModel _sesamObjectModel;
        /// <summary>
        /// AddLoadIfNotComplex sets this the first time it drops a load whose COMPLX is 0.5 or
        /// more. A file with hundreds of such loads therefore produces one warning per reader
        /// instance, not one per card, and later reads on the same instance stay silent.
        /// </summary>
        private bool complexLoadsWarningLogged = false;

        /// <summary>
        /// Only stores the model reference; the file is opened later, in LoadFEMData. A null model
        /// surfaces as a NullReferenceException inside LoadFEMData's try block at the first model
        /// access, such as the GELREF1 pass after the loop, and turns the result into false.
        /// </summary>
        public SesamFemReader(SesamObjectModel sesamObjectModel)
        {
            this._sesamObjectModel = sesamObjectModel;
        }

        /// <summary>
        /// SetFEMData checks these names right after trimming the card token and before reading any
        /// field. Matching cards are logged through notSupportedCards and skipped. List.Contains
        /// compares exactly and case-sensitively, so only tokens equal to these strings after Trim
        /// are caught here.
        /// </summary>
        readonly List<string> ignoredCards = new List<string>(
            new [] { "BRIGAC", "BRIGDI", "BRIGVE" });


        /// <summary>
        /// Linear search over a three-entry list. The token passed in has already lost the blank
        /// padding of the 8-character name column, so "BRIGAC  " in the file matches "BRIGAC".
        /// </summary>
        bool IsIgnored(string cardName)
        {
            return ignoredCards.Contains(cardName);
        }

        /// <summary>
        /// These start empty, so a section card read before any matching TEXT card gets an empty
        /// NAME. After use the value stays in place: every later card of that kind takes the same
        /// name until another TEXT card overwrites it. Cards are handled in file order, so a TEXT
        /// card names only the section cards that come after it.
        /// </summary>
        string NextGiorhName = "";      // Section names are read from TEXT data
        string NextGlsecName = "";      // and stored in these variables for 
        string NextGBarmName = "";      // next use
        string NextGBoxName  = "";
        string NextGChanName = "";
        string NextGPipeName = "";
        string NextGelthName = "";

        /// <summary>
        /// One reporter per reader. SetFEMData logs both the names in ignoredCards and every card
        /// name that matches no branch, including an empty name, so after LoadFEMData the caller
        /// can see here what was skipped.
        /// </summary>
        private NotSupportedCardsReporter notSupportedCards = new NotSupportedCardsReporter();
        /// <summary>
        /// Returns the same reporter instance the reader writes to, so anything logged by a later
        /// LoadFEMData call on this reader also shows up through the value obtained earlier.
        /// </summary>
        public NotSupportedCardsReporter NotSupportedCards { get { return notSupportedCards; } }
        #endregion

        #region Public API
        //Main function to read a Sesam FEM file

        public bool LoadFEMData(string strPath, IProgressListener progressListener, LoggerBase logger)
        {
            //Local declaratoins
            int iRowCounter;
            // Declared outside the loop because a line can be handled in two iterations. When it
            // opens a new card, it first closes the previous card and is then reused, without a
            // new read, as the first line of the new card.
            string strReadLine = string.Empty;
            // True makes the next iteration read a fresh line. False makes it reuse strReadLine
            // once and then flip back to true. It starts true so the first iteration reads the
            // first line of the file.
            bool blReadCardDataState = true;
            // Only the catch block sets this to false. The bool that SetFEMData returns for each
            // card never feeds into it, so unsupported or ignored cards do not change the result.
            bool blStatus = true;

            // Byte size of the file, used as the 100 % mark when computing the progress
            // percentage.
            long fileSize;
            // Running estimate of the characters consumed, built from line lengths plus an assumed
            // line-ending size, not read from the stream position.
            long currentCount;

            // Status messages go through AddToLog, not through logger.Error or logger.Warn. The
            // leading space is part of each message text.
            AddToLog(logger, " Starting");

            // Get the size of the Superelement file
            currentCount = 0;
            // Runs before the try block, so a missing or unreadable path makes FileInfo.Length
            // throw here and the exception reaches the caller instead of producing a false return
            // value.
            fileSize = new FileInfo(strPath).Length;
            AddToLog(logger, " Checking File Length = " + fileSize);



            // Initialize progress bar
            progressListener.StartTask("Reading FEM file.", 100);
            // StartTask was given a range of 100, so the integer percentage computed inside the
            // loop can go straight to UpdateProgress without rescaling.
            AddToLog(logger, " Updating Progress Bar");

            // Open the text file for reading
            var s1 = File.OpenText(strPath);
            // The reader is opened before the try block, so a failure to open propagates to the
            // caller. Once it is open, it is closed after the try/catch on both the success and
            // the failure path, because the catch handles every exception type.
            AddToLog(logger, " Open Text File");

            // Exceptions that land in the catch include OverflowException from Convert.ToInt32 on
            // huge field values, ArgumentOutOfRangeException from indexing a missing second line
            // or from a short Substring, InvalidDataException from the MGSPRNG size check and
            // ArgumentException from duplicate element numbers in the GELREF1 pass.
            try
            {
                // SetFEMData stores GELREF1 cards here as copies of their line lists, because
                // tmpList is cleared after every card. They are parsed after the loop, once every
                // GELMNT1 card is in the model, whatever the order of the two card types in the
                // file.
                var gelRefsToParse = new List<List<string>>();

                //Initialize
                iRowCounter = 0;
                // Lines of the card being assembled. Index 0 is the line with the card name and
                // later indexes are continuation lines. GetFEMParameter's row argument indexes
                // into this list.
                var tmpList = new List<string>();

                // Each iteration handles one line. A line that starts a new card is handled over
                // two iterations: first to close the open card, then to begin the new one.
                while (!s1.EndOfStream)
                {
                    // When this is false, strReadLine still holds the line that closed the
                    // previous card, and that line is examined again without touching the stream.
                    if (blReadCardDataState)
                    {
                        //Read next line in ASCII file
                        strReadLine = s1.ReadLine();
                        // The +2 stands for a two-character line ending that ReadLine strips. A
                        // 72-character line, for example, advances the count by 74. The count is
                        // only an estimate of the bytes read.
                        currentCount += strReadLine.Length + 2; //Add the line length to the current character counter
                    }
                    else
                        blReadCardDataState = true;

                    //Unless the line is empty add line to current Card List
                    if (strReadLine.Length >= 8)
                    {
                        //Check if the data line contains CardName, number or and empty set of 8 blanks for number
                        string strToken = strReadLine.Substring(0, 8);
                        // A line whose first 8 characters are all blanks continues the open card.
                        // Any other line starts a new card once a card is open. When tmpList is
                        // empty, any line is taken as the first line of a card. A blank-prefixed
                        // line in that position gives a card whose trimmed name is empty, and
                        // SetFEMData reports that name as unsupported.
                        if (strToken == "        " || tmpList.Count == 0)
                        {
                            // Lines shorter than 8 characters never reach this point, so every
                            // line in tmpList is long enough for the Substring(0, 8) and Remove(0,
                            // 8) calls that SetFEMData makes.
                            tmpList.Add(strReadLine);
                        }
                        else
                        {
                            //A new card is detected need to process the current card
                            SetFEMData(tmpList, gelRefsToParse, logger);
                            // Clearing here is safe for GELREF1 because SetFEMData kept its own
                            // copy. Every other card type has finished reading its fields before
                            // SetFEMData returns.
                            tmpList.Clear();                      //Clear the Card List for next card
                            // The current line belongs to the next card. Setting this to false
                            // makes the next iteration reuse it instead of reading on, and because
                            // tmpList is now empty, that iteration adds it as the new card's first
                            // line. Without this step the name line of every second card would be
                            // lost.
                            blReadCardDataState = false;
                            //Update reading progress status
                        }

                        // The post-increment makes the check see 0, 10, 20 and so on, so the first
                        // counted line and every tenth after it update progress. Lines under 8
                        // characters are not counted, and a line reused after a card boundary is
                        // counted twice.
                        if (iRowCounter++ % 10 == 0)
                        {
                            // Integer percentage of the estimated characters read: with
                            // currentCount 2,500 and fileSize 10,000 it gives 25. Long arithmetic
                            // keeps 100 * currentCount from overflowing an int once the count
                            // passes about 21 million characters. fileSize is never 0 here,
                            // because an empty file never enters the loop.
                            var progress = (((100 * currentCount) / fileSize));
                            // The cast to int is exact for the percentage computed above.
                            // UpdateProgress receives the value unchanged, with no clamping to the
                            // 0–100 range.
                            progressListener.UpdateProgress((int)progress);
                        }
                    }

                }

                // Runs once, after the read loop, so the GELMNT1 list it receives holds every
                // element the file defines, even those that follow their GELREF1 cards.
                ParseGelref1FromData(_sesamObjectModel._arGELMNT1, gelRefsToParse);

                // Reached only when the loop and the GELREF1 pass both finish without throwing. On
                // failure the catch calls AbortTask instead.
                progressListener.FinishTask();
            }
            catch (System.Exception ex)
            {
                // Only ex.Message is logged. The exception type, stack trace and inner exceptions
                // are dropped, and parsing stops at the card that threw, leaving earlier cards in
                // the model.
                logger.Error(null, "Error appeared when writing file. {0}", ex.Message);
                blStatus = false;
                // Tells the listener the task ended early. Model lists keep whatever records were
                // appended before the exception, because nothing is rolled back.
                progressListener.AbortTask();
            }

            // Reached on both paths, because the catch above handles every exception without
            // rethrowing.
            s1.Close();

            // True unless an exception was caught. Skipped, ignored or complex cards do not affect
            // the value.
            return blStatus;
        }
        #endregion

        #region Private Gelref1/Gelmnt1 calculations
        /// <summary>
        /// Builds a lookup of elements by ELNO over the complete GELMNT1 list and passes each
        /// stored GELREF1 line list to SetGelref1 in file order. Each GELREF1 that SetGelref1
        /// accepts is appended to the model's GELREF1 list.
        /// </summary>
        void ParseGelref1FromData(
            IEnumerable<GELMNT1> gelmnt1Definitions, 
            IEnumerable<List<string>> dataToParseGelref1Cards)
        {
            // ToDictionary throws ArgumentException when two GELMNT1 cards share an ELNO. That
            // exception reaches LoadFEMData's catch, so the load returns false even though every
            // other card has already been added to the model.
            var gelmnt1Dict = gelmnt1Definitions.ToDictionary(item => item.ELNO);

            //Get elements to add
            foreach (var gelrefData in dataToParseGelref1Cards)
            {
                // SetGelref1 silently drops a GELREF1 whose element number has no GELMNT1 entry,
                // so the model's GELREF1 list can hold fewer records than the file has GELREF1
                // cards.
                SetGelref1(gelrefData, gelmnt1Dict);
            }
        }

        #endregion

        #region Private Data for this class
        /// <summary>
        /// Combines the logger and the message through the addition operator that LoggerBase
        /// defines for a string. What that operator records is up to LoggerBase.
        /// </summary>
        private void AddToLog(LoggerBase LogText, string TextToAdd)
        {
            LogText += TextToAdd;
        }

        /// <summary>
        /// Dispatches one assembled card on its trimmed 8-character name. Each branch reads
        /// fixed-position fields through GetFEMParameter and appends a new record to the matching
        /// model list. Most load cards go through AddLoadIfNotComplex, GELREF1 is set aside in
        /// gelrefsToParse, and TEXT cards update the pending section names. Missing fields read as
        /// 0 without throwing, but integer conversion and direct line indexing can throw, and those
        /// exceptions propagate to LoadFEMData.
        /// </summary>
        private bool SetFEMData(List<string> tmpList, List<List<string>> gelrefsToParse, LoggerBase LogText)
        {
            bool status = true;
            //erst:Damit keine Zeile betrachtet wird, die weniger als 8 Zeichen hat.
            //ich schaue im immer in einem bestimmten Charakter rein. Wenn nix drin, gibt es in der for-schleife Probleme
            //mit Null assignments
            if (tmpList.Count == 0) return false;
            // Both guards protect the Substring(0, 8) below, which would throw on a first line
            // shorter than 8 characters. They are the only paths that return false.
            if (tmpList[0].Length < 8) return false;

            // Columns 0–7 hold the card name and data fields start at column 8, the offset
            // GetFEMParameter uses. Trim removes the padding, so "GNODE   " becomes "GNODE" and
            // compares equal to the branch strings below.
            string strCardToken = tmpList[0].Substring(0, 8);
            strCardToken = strCardToken.Trim();

            // Ignored cards return here, before the dispatch chain, so no field of them is read
            // and no model list receives them.
            if (IsIgnored(strCardToken))
            {
                notSupportedCards.LogUnsupportedCard(strCardToken);
                return true;
            }

            // IDENT writes to a single object on the model instead of appending to a list, so a
            // second IDENT card overwrites the values of the first. All three fields stay doubles.
            if (strCardToken == "IDENT")
            {
                #region Read IDENT card data
                _sesamObjectModel._arIDENT.SLEVEL = GetFEMParameter(tmpList, 0, 1);
                _sesamObjectModel._arIDENT.SELTYP = GetFEMParameter(tmpList, 0, 2);
                _sesamObjectModel._arIDENT.SELMOD = GetFEMParameter(tmpList, 0, 3);
                #endregion
            }
            else
                if (strCardToken == "DATE")
                {
                    #region DATE
                    //not processed;
                    #endregion
                }
                else
                    if (strCardToken == "GELMNT1")
                    {
                        #region Read GELMNT1 card data
                        // The first line carries four header fields. Element node numbers follow
                        // on up to five continuation lines, and only non-zero values up to the
                        // first zero on each line are kept.
                        GELMNT1 theGELMNT1 = new GELMNT1();
                        // Convert.ToInt32 on a double rounds to the nearest integer, with ties to
                        // even, so a field read as 2.5 becomes 2 and 3.7 becomes 4. Values outside
                        // the int range throw OverflowException. This holds for every integer
                        // field read in this method.
                        theGELMNT1.ELNOX = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                        theGELMNT1.ELNO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                        theGELMNT1.ELTYP = Convert.ToInt32(GetFEMParameter(tmpList, 0, 3));
                        // ELTYAD is kept as the raw double from field 4, with no conversion to
                        // int.
                        theGELMNT1.ELTYAD = GetFEMParameter(tmpList, 0, 4);

                        var internalNodes = new List<int>();
                        // Rows 1 to 5 and columns 1 to 4 give room for at most 20 node numbers.
                        // Rows the card does not have read as 0 through GetFEMParameter, so the
                        // inner loop stops at their first column.
                        for (int i = 1; i < 5 + 1; i++)
                        {
                            for (int j = 1; j < 4 + 1; j++)
                            {
                                var value = Convert.ToInt32(GetFEMParameter(tmpList, i, j));
                                // A zero ends only the current line, not the whole list. A line
                                // reading 3, 7, 0, 9 contributes 3 and 7, the 9 is never read, and
                                // reading continues with the next line.
                                if (value == 0)
                                {
                                    break;
                                }

                                internalNodes.Add(value);
                            }
                        }

                        // The length of this array is the node count that SetGelref1 later uses to
                        // size the per-node GEONOS, ECCNOS and TRANSNOS arrays of the GELREF1 card
                        // with the same ELNO.
                        theGELMNT1.InternalNodes = internalNodes.ToArray();


                        // Appended in file order, so the list handed to ParseGelref1FromData keeps
                        // the file's element order.
                        _sesamObjectModel._arGELMNT1.Add(theGELMNT1);
                        #endregion
                    }
                    else
                        if (strCardToken == "GELREF1")
                        {
                            // we will parse gelref1 only after we have sesamdata loaded, put it aside for now
                            gelrefsToParse.Add(tmpList.ToList());
                        }
                        else
                            if (strCardToken == "GNODE")
                            {
                                #region Read GNODE card data
                                // Reads only the first line, converting all four fields to int.
                                // Any continuation lines of a GNODE card are ignored.
                                GNODE theGNODE = new GNODE();
                                theGNODE.NODEX = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                theGNODE.NODENO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                theGNODE.NDOF = Convert.ToInt32(GetFEMParameter(tmpList, 0, 3));
                                theGNODE.ODOF = Convert.ToInt32(GetFEMParameter(tmpList, 0, 4));
                                _sesamObjectModel._arGNODE.Add(theGNODE);

                                #endregion
                            }
                            else
                                if (strCardToken == "GCOORD")
                                {
                                    #region Read GCOORD card data
                                    // The node number is converted to int, while the three
                                    // coordinates keep the double precision parsed from their
                                    // 16-character fields.
                                    GCOORD theGCOORD = new GCOORD();
                                    theGCOORD.NODENO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                    theGCOORD.XCOORD = GetFEMParameter(tmpList, 0, 2);
                                    theGCOORD.YCOORD = GetFEMParameter(tmpList, 0, 3);
                                    theGCOORD.ZCOORD = GetFEMParameter(tmpList, 0, 4);
                                    _sesamObjectModel._arGCOORD.Add(theGCOORD);
                                    #endregion
                                }
                                else
                                    if (strCardToken == "GECCEN")
                                    {
                                        #region Read GECCEN card data
                                        // One integer key and three doubles, all from the first
                                        // line. Continuation lines are ignored.
                                        GECCEN theGECCEN = new GECCEN();
                                        theGECCEN.ECCNO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                        theGECCEN.EX = GetFEMParameter(tmpList, 0, 2);
                                        theGECCEN.EY = GetFEMParameter(tmpList, 0, 3);
                                        theGECCEN.EZ = GetFEMParameter(tmpList, 0, 4);
                                        _sesamObjectModel._arGECCEN.Add(theGECCEN);
                                        #endregion
                                    }
                                    else
                                        if (strCardToken == "GBEAMG")
                                        {
                                            #region Read GBEAMG card data
                                            // Field 2 of the first line is not read, and AREA
                                            // comes from field 3. The remaining twelve values fill
                                            // rows 1 to 3 exactly, four per line.
                                            GBEAMG theGBEAMG = new GBEAMG();
                                            theGBEAMG.GEONO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                            theGBEAMG.AREA = GetFEMParameter(tmpList, 0, 3);
                                            theGBEAMG.IX = GetFEMParameter(tmpList, 0, 4);

                                            // If the card has fewer continuation lines than this
                                            // layout expects, the missing values come back as 0
                                            // from GetFEMParameter instead of throwing.
                                            theGBEAMG.IY = GetFEMParameter(tmpList, 1, 1);
                                            theGBEAMG.IZ = GetFEMParameter(tmpList, 1, 2);
                                            theGBEAMG.IYZ = GetFEMParameter(tmpList, 1, 3);
                                            theGBEAMG.WXMIN = GetFEMParameter(tmpList, 1, 4);

                                            theGBEAMG.WYMIN = GetFEMParameter(tmpList, 2, 1);
                                            theGBEAMG.WZMIN = GetFEMParameter(tmpList, 2, 2);
                                            theGBEAMG.SHARY = GetFEMParameter(tmpList, 2, 3);
                                            theGBEAMG.SHARZ = GetFEMParameter(tmpList, 2, 4);

                                            theGBEAMG.SHCENY = GetFEMParameter(tmpList, 3, 1);
                                            theGBEAMG.SHCENZ = GetFEMParameter(tmpList, 3, 2);
                                            theGBEAMG.SY = GetFEMParameter(tmpList, 3, 3);
                                            theGBEAMG.SZ = GetFEMParameter(tmpList, 3, 4);


                                            _sesamObjectModel._arGBEAMG.Add(theGBEAMG);
                                            #endregion
                                        }
                                        else
                                            if (strCardToken == "GUNIVEC")
                                            {

                                                #region Read GUNIVEC, Unit vector card date (GUNIVEC) from a vector u in the direction of the local x-axis
                                                // The key is converted to int and the three
                                                // components stay doubles. Only the first line is
                                                // read.
                                                GUNIVEC theGUNIVEC = new GUNIVEC();
                                                theGUNIVEC.TRANSNO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                theGUNIVEC.UNIX = GetFEMParameter(tmpList, 0, 2);
                                                theGUNIVEC.UNIY = GetFEMParameter(tmpList, 0, 3);
                                                theGUNIVEC.UNIZ = GetFEMParameter(tmpList, 0, 4);

                                                _sesamObjectModel._arGUNIVEC.Add(theGUNIVEC);
                                                #endregion
                                            }

                                            else
                                                if (strCardToken == "TDSETNAM")
                                                {
                                                    // Read card data from TDSETNAM
                                                    // This defines a set name and what type of set it is for post processing

                                                    TDSETNAM tdSetNam = new TDSETNAM();
                                                    // NFIELD and ISREF are converted to int, while
                                                    // CODNAM and CODTXT stay doubles read from fields 3
                                                    // and 4.
                                                    tdSetNam.NFIELD = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                    tdSetNam.ISREF = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                    tdSetNam.CODNAM = GetFEMParameter(tmpList, 0, 3);
                                                    tdSetNam.CODTXT = GetFEMParameter(tmpList, 0, 4);
                                                    // SETNAME is the whole second line with its blank
                                                    // prefix and padding trimmed, not a 16-character
                                                    // field. A TDSETNAM card without a second line
                                                    // throws ArgumentOutOfRangeException here, which
                                                    // ends the load through LoadFEMData's catch.
                                                    tdSetNam.SETNAME = tmpList[1].Trim();
                                                    _sesamObjectModel._arTDSETNAM.Add(tdSetNam);
                                                }

                                                else
                                                    if (strCardToken == "GSETMEMB")
                                                    {
                                                        // Read card data from GSETMEMB
                                                        // This defines What the set consists of

                                                        GSETMEMB gsetMemb = new GSETMEMB();
                                                        gsetMemb.NFIELD = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                        gsetMemb.ISREF = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                        gsetMemb.INDEX = Convert.ToInt32(GetFEMParameter(tmpList, 0, 3));
                                                        gsetMemb.ISTYPE = Convert.ToInt32(GetFEMParameter(tmpList, 0, 4));
                                                        // ISORIG is the first field of the second line, so
                                                        // member numbers start at its second field.
                                                        gsetMemb.ISORIG = Convert.ToInt32(GetFEMParameter(tmpList, 1, 1));

                                                        // A new list per card, so members of different
                                                        // GSETMEMB cards never mix.
                                                        gsetMemb.IRMEMB = new List<int>();

                                                        // The cursor starts at row 1, column 2, right after
                                                        // ISORIG. The loop reads a field, moves one column,
                                                        // and wraps to column 1 of the next line after
                                                        // column 4.
                                                        var col = 2;
                                                        // The loop has no increment clause: row advances
                                                        // only when the column wraps, so it ends after the
                                                        // last field of the last line has been read.
                                                        for (var row = 1; row < tmpList.Count;)
                                                        {
                                                            // Every field from row 1, column 2 to the end of the
                                                            // card is read, including padding fields on the last
                                                            // line, and those read as 0.
                                                            var iToken = Convert.ToInt32(GetFEMParameter(tmpList, row, col));
                                                            col++;
                                                            if (col > 4) { col = 1; row++; }
                                                            // Only positive values are kept, so blank padding
                                                            // and zeros drop out. A two-line card whose second
                                                            // line holds ISORIG, 11, 12 and blank gives the
                                                            // members 11 and 12.
                                                            if (iToken > 0)
                                                                gsetMemb.IRMEMB.Add(iToken);
                                                        }

                                                        // The record is appended even when no positive
                                                        // member number was found, leaving IRMEMB empty.
                                                        _sesamObjectModel._arGSETMEMB.Add(gsetMemb);

                                                    }
                                                    else
                                                        if (strCardToken == "GBARM")
                                                        {
                                                            #region Read GBARM card data
                                                            // Eight values over two lines. The integer key comes
                                                            // first, and the other seven stay doubles.
                                                            GBARM theGBARM = new GBARM();
                                                            theGBARM.GEONO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                            theGBARM.HZ = GetFEMParameter(tmpList, 0, 2);
                                                            theGBARM.BT = GetFEMParameter(tmpList, 0, 3);
                                                            theGBARM.BB = GetFEMParameter(tmpList, 0, 4);
                                                            theGBARM.SFY = GetFEMParameter(tmpList, 1, 1);
                                                            theGBARM.SFZ = GetFEMParameter(tmpList, 1, 2);
                                                            theGBARM.NLOBY = GetFEMParameter(tmpList, 1, 3);
                                                            theGBARM.NLOBZ = GetFEMParameter(tmpList, 1, 4);

                                                            // Takes the most recent name set by a TEXT line
                                                            // containing "gbarm", or an empty string if none has
                                                            // come before this card.
                                                            theGBARM.NAME = NextGBarmName;

                                                            _sesamObjectModel._arGBARM.Add(theGBARM);
                                                            #endregion
                                                        }
                                                        else
                                                            if (strCardToken == "MISOSEL")
                                                            {
                                                                #region Read MISOSEL card data
                                                                // Matno is converted to int, and the other values
                                                                // stay doubles. The second line supplies DAMP and
                                                                // ALPHA. A TEXT card whose second line contains
                                                                // "misosel" separately adds a yield value to the
                                                                // model's TEXT list.
                                                                Misosel theMISOSEL = new Misosel();
                                                                theMISOSEL.Matno = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                theMISOSEL.YOUNG = GetFEMParameter(tmpList, 0, 2);
                                                                theMISOSEL.POISS = GetFEMParameter(tmpList, 0, 3);
                                                                theMISOSEL.RHO = GetFEMParameter(tmpList, 0, 4);
                                                                theMISOSEL.DAMP = GetFEMParameter(tmpList, 1, 1);
                                                                theMISOSEL.ALPHA = GetFEMParameter(tmpList, 1, 2);
                                                                _sesamObjectModel._arMISOSEL.Add(theMISOSEL);
                                                                #endregion
                                                            }
                                                            else
                                                                if (strCardToken == "MORSMEL")
                                                                {
                                                                    #region Read MORSMEL card data
                                                                    // Seventeen fields over five lines: four on each of
                                                                    // the first four lines and ALPHA2 alone as the first
                                                                    // field of the fifth line.
                                                                    MORSMEL theMORSMEL = new MORSMEL();
                                                                    theMORSMEL.Matno = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                    theMORSMEL.Q1 = GetFEMParameter(tmpList, 0, 2);
                                                                    theMORSMEL.Q2 = GetFEMParameter(tmpList, 0, 3);
                                                                    theMORSMEL.Q3 = GetFEMParameter(tmpList, 0, 4);
                                                                    theMORSMEL.RHO = GetFEMParameter(tmpList, 1, 1);
                                                                    theMORSMEL.D11 = GetFEMParameter(tmpList, 1, 2);
                                                                    theMORSMEL.D21 = GetFEMParameter(tmpList, 1, 3);
                                                                    theMORSMEL.D22 = GetFEMParameter(tmpList, 1, 4);
                                                                    theMORSMEL.D31 = GetFEMParameter(tmpList, 2, 1);
                                                                    theMORSMEL.D32 = GetFEMParameter(tmpList, 2, 2);
                                                                    theMORSMEL.D33 = GetFEMParameter(tmpList, 2, 3);
                                                                    theMORSMEL.PS1 = GetFEMParameter(tmpList, 2, 4);
                                                                    theMORSMEL.PS2 = GetFEMParameter(tmpList, 3, 1);
                                                                    theMORSMEL.DAMP1 = GetFEMParameter(tmpList, 3, 2);
                                                                    theMORSMEL.DAMP2 = GetFEMParameter(tmpList, 3, 3);
                                                                    theMORSMEL.ALPHA1 = GetFEMParameter(tmpList, 3, 4);
                                                                    theMORSMEL.ALPHA2 = GetFEMParameter(tmpList, 4, 1);


                                                                    _sesamObjectModel._arMORSMEL.Add(theMORSMEL);
                                                                    #endregion
                                                                }
                                                                else
                                                                    if (strCardToken == "MORSSOL")
                                                                    {
                                                                        #region Read MORSSOL card data
                                                                        // Thirty fields over eight lines. The D values form
                                                                        // a lower triangle read row by row (D11; D21 D22;
                                                                        // D31 D32 D33; and so on up to D66), 21 values in
                                                                        // all, followed by the damping and alpha values.
                                                                        MORSSOL theMORSSOL = new MORSSOL();
                                                                        theMORSSOL.Matno = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                        theMORSSOL.RHO = GetFEMParameter(tmpList, 0, 2);
                                                                        theMORSSOL.D11 = GetFEMParameter(tmpList, 0, 3);
                                                                        theMORSSOL.D21 = GetFEMParameter(tmpList, 0, 4);
                                                                        theMORSSOL.D22 = GetFEMParameter(tmpList, 1, 1);
                                                                        theMORSSOL.D31 = GetFEMParameter(tmpList, 1, 2);
                                                                        theMORSSOL.D32 = GetFEMParameter(tmpList, 1, 3);
                                                                        theMORSSOL.D33 = GetFEMParameter(tmpList, 1, 4);
                                                                        theMORSSOL.D41 = GetFEMParameter(tmpList, 2, 1);
                                                                        theMORSSOL.D42 = GetFEMParameter(tmpList, 2, 2);
                                                                        theMORSSOL.D43 = GetFEMParameter(tmpList, 2, 3);
                                                                        theMORSSOL.D44 = GetFEMParameter(tmpList, 2, 4);
                                                                        theMORSSOL.D51 = GetFEMParameter(tmpList, 3, 1);
                                                                        theMORSSOL.D52 = GetFEMParameter(tmpList, 3, 2);
                                                                        theMORSSOL.D53 = GetFEMParameter(tmpList, 3, 3);
                                                                        theMORSSOL.D54 = GetFEMParameter(tmpList, 3, 4);
                                                                        theMORSSOL.D55 = GetFEMParameter(tmpList, 4, 1);
                                                                        theMORSSOL.D61 = GetFEMParameter(tmpList, 4, 2);
                                                                        theMORSSOL.D62 = GetFEMParameter(tmpList, 4, 3);
                                                                        theMORSSOL.D63 = GetFEMParameter(tmpList, 4, 4);
                                                                        theMORSSOL.D64 = GetFEMParameter(tmpList, 5, 1);
                                                                        theMORSSOL.D65 = GetFEMParameter(tmpList, 5, 2);
                                                                        theMORSSOL.D66 = GetFEMParameter(tmpList, 5, 3);
                                                                        theMORSSOL.DAMP1 = GetFEMParameter(tmpList, 5, 4);
                                                                        theMORSSOL.DAMP2 = GetFEMParameter(tmpList, 6, 1);
                                                                        theMORSSOL.DAMP3 = GetFEMParameter(tmpList, 6, 2);
                                                                        theMORSSOL.ALPHA1 = GetFEMParameter(tmpList, 6, 3);
                                                                        theMORSSOL.ALPHA2 = GetFEMParameter(tmpList, 6, 4);
                                                                        theMORSSOL.ALPHA3 = GetFEMParameter(tmpList, 7, 1);
                                                                        // TRANSNO is the second field of the eighth line and
                                                                        // the only integer in the card after Matno.
                                                                        theMORSSOL.TRANSNO = Convert.ToInt32(GetFEMParameter(tmpList, 7, 2));

                                                                        _sesamObjectModel._arMORSSOL.Add(theMORSSOL);
                                                                        #endregion
                                                                    }
                                                                    else
                                                                        if (strCardToken == "GBOX")
                                                                        {
                                                                            #region Read GBOX card data
                                                                            // Ten fields over three lines. The integer key comes
                                                                            // first, and the nine dimensional and factor values
                                                                            // stay doubles.
                                                                            GBOX theGBOX = new GBOX();
                                                                            theGBOX.GEONO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                            theGBOX.HZ = GetFEMParameter(tmpList, 0, 2);
                                                                            theGBOX.TY = GetFEMParameter(tmpList, 0, 3);
                                                                            theGBOX.TB = GetFEMParameter(tmpList, 0, 4);
                                                                            theGBOX.TT = GetFEMParameter(tmpList, 1, 1);
                                                                            theGBOX.BY = GetFEMParameter(tmpList, 1, 2);
                                                                            theGBOX.SFY = GetFEMParameter(tmpList, 1, 3);
                                                                            theGBOX.SFZ = GetFEMParameter(tmpList, 1, 4);
                                                                            theGBOX.NLOBY = GetFEMParameter(tmpList, 2, 1);
                                                                            theGBOX.NLOBZ = GetFEMParameter(tmpList, 2, 2);

                                                                            // Takes the name cut from the most recent TEXT line
                                                                            // containing "gbox". That name is trimmed after the
                                                                            // 4-character cut, unlike the other section names.
                                                                            theGBOX.NAME = NextGBoxName;

                                                                            _sesamObjectModel._arGBOX.Add(theGBOX);
                                                                            #endregion
                                                                        }
                                                                        else
                                                                            if (strCardToken == "GIORH")
                                                                            {
                                                                                #region Read GIORH card data
                                                                                // Twelve fields over three lines. The integer key is
                                                                                // followed by eleven doubles.
                                                                                GIORH theGIORH = new GIORH();
                                                                                theGIORH.GEONO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                theGIORH.HZ = GetFEMParameter(tmpList, 0, 2);
                                                                                theGIORH.TY = GetFEMParameter(tmpList, 0, 3);
                                                                                theGIORH.BT = GetFEMParameter(tmpList, 0, 4);
                                                                                theGIORH.TT = GetFEMParameter(tmpList, 1, 1);
                                                                                theGIORH.BB = GetFEMParameter(tmpList, 1, 2);
                                                                                theGIORH.TB = GetFEMParameter(tmpList, 1, 3);
                                                                                theGIORH.SFY = GetFEMParameter(tmpList, 1, 4);
                                                                                theGIORH.SFZ = GetFEMParameter(tmpList, 2, 1);
                                                                                theGIORH.NLOBYT = GetFEMParameter(tmpList, 2, 2);
                                                                                theGIORH.NLOBYB = GetFEMParameter(tmpList, 2, 3);
                                                                                theGIORH.NLOBZ = GetFEMParameter(tmpList, 2, 4);

                                                                                // Takes the most recent name set by a TEXT line
                                                                                // containing "giorh", or an empty string before any
                                                                                // such line.
                                                                                theGIORH.NAME = NextGiorhName;

                                                                                _sesamObjectModel._arGIORH.Add(theGIORH);
                                                                                #endregion
                                                                            }
                                                                            else
                                                                                if (strCardToken == "GUSYI")
                                                                                {
                                                                                    #region Read GUSYI card data
                                                                                    // Fourteen fields over four lines: the integer key
                                                                                    // and thirteen doubles, with fields 3 and 4 of the
                                                                                    // fourth line left unread.
                                                                                    GUSYI theGUSYI = new GUSYI();
                                                                                    theGUSYI.GEONO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                    theGUSYI.HZ = GetFEMParameter(tmpList, 0, 2);
                                                                                    theGUSYI.TY = GetFEMParameter(tmpList, 0, 3);
                                                                                    theGUSYI.BT = GetFEMParameter(tmpList, 0, 4);
                                                                                    theGUSYI.B1 = GetFEMParameter(tmpList, 1, 1);
                                                                                    theGUSYI.TT = GetFEMParameter(tmpList, 1, 2);
                                                                                    theGUSYI.BB = GetFEMParameter(tmpList, 1, 3);
                                                                                    theGUSYI.B2 = GetFEMParameter(tmpList, 1, 4);
                                                                                    theGUSYI.TB = GetFEMParameter(tmpList, 2, 1);
                                                                                    theGUSYI.SFY = GetFEMParameter(tmpList, 2, 2);
                                                                                    theGUSYI.SFZ = GetFEMParameter(tmpList, 2, 3);
                                                                                    theGUSYI.NLOBYT = GetFEMParameter(tmpList, 2, 4);
                                                                                    theGUSYI.NLOBYB = GetFEMParameter(tmpList, 3, 1);
                                                                                    theGUSYI.NLOBZ = GetFEMParameter(tmpList, 3, 2);

                                                                                    theGUSYI.NAME = NextGiorhName;

                                                                                    _sesamObjectModel._arGUSYI.Add(theGUSYI);
                                                                                    #endregion
                                                                                }
                                                                                else
                                                                                    if (strCardToken == "GLSEC")
                                                                                    {
                                                                                        #region Read GLSEC card data
                                                                                        // Ten fields over three lines. The integer key is
                                                                                        // followed by nine doubles.
                                                                                        GLSEC theGLSEC = new GLSEC();
                                                                                        theGLSEC.GEONO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                        theGLSEC.HZ = GetFEMParameter(tmpList, 0, 2);
                                                                                        theGLSEC.TY = GetFEMParameter(tmpList, 0, 3);
                                                                                        theGLSEC.BY = GetFEMParameter(tmpList, 0, 4);
                                                                                        theGLSEC.TZ = GetFEMParameter(tmpList, 1, 1);
                                                                                        theGLSEC.SFY = GetFEMParameter(tmpList, 1, 2);
                                                                                        theGLSEC.SFZ = GetFEMParameter(tmpList, 1, 3);
                                                                                        theGLSEC.K = GetFEMParameter(tmpList, 1, 4);
                                                                                        theGLSEC.NLOBY = GetFEMParameter(tmpList, 2, 1);
                                                                                        theGLSEC.NLOBZ = GetFEMParameter(tmpList, 2, 2);

                                                                                        // Takes the most recent name set by a TEXT line
                                                                                        // containing "glsec".
                                                                                        theGLSEC.NAME = NextGlsecName;

                                                                                        _sesamObjectModel._arGLSEC.Add(theGLSEC);
                                                                                        #endregion
                                                                                    }
                                                                                    else
                                                                                        if (strCardToken == "GCHAN")
                                                                                        {
                                                                                            #region Read GCHAN card data
                                                                                            // The integer key plus nine doubles, read from the
                                                                                            // first three lines.
                                                                                            GCHAN theGCHAN = new GCHAN();
                                                                                            theGCHAN.GEONO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                            theGCHAN.HZ = GetFEMParameter(tmpList, 0, 2);
                                                                                            theGCHAN.TY = GetFEMParameter(tmpList, 0, 3);
                                                                                            theGCHAN.BY = GetFEMParameter(tmpList, 0, 4);
                                                                                            theGCHAN.TZ = GetFEMParameter(tmpList, 1, 1);
                                                                                            theGCHAN.SFY = GetFEMParameter(tmpList, 1, 2);
                                                                                            theGCHAN.SFZ = GetFEMParameter(tmpList, 1, 3);
                                                                                            theGCHAN.K = GetFEMParameter(tmpList, 2, 1);
                                                                                            theGCHAN.NLOBY = GetFEMParameter(tmpList, 2, 2);
                                                                                            theGCHAN.NLOBZ = GetFEMParameter(tmpList, 2, 3);

                                                                                            // Takes the most recent name set by a TEXT line
                                                                                            // containing "gchan".
                                                                                            theGCHAN.NAME = NextGChanName;

                                                                                            _sesamObjectModel._arGCHAN.Add(theGCHAN);
                                                                                            #endregion
                                                                                        }
                                                                                        else
                                                                                            if (strCardToken == "GPIPE")
                                                                                            {
                                                                                                #region Read GPIPE card data
                                                                                                // Eight fields over two lines. NCIR and NRAD stay
                                                                                                // doubles like the dimensions, with no conversion to
                                                                                                // int.
                                                                                                GPIPE theGPIPE = new GPIPE();
                                                                                                theGPIPE.GEONO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                theGPIPE.DI = GetFEMParameter(tmpList, 0, 2);
                                                                                                theGPIPE.DY = GetFEMParameter(tmpList, 0, 3);
                                                                                                theGPIPE.T = GetFEMParameter(tmpList, 0, 4);
                                                                                                theGPIPE.SFY = GetFEMParameter(tmpList, 1, 1);
                                                                                                theGPIPE.SFZ = GetFEMParameter(tmpList, 1, 2);
                                                                                                theGPIPE.NCIR = GetFEMParameter(tmpList, 1, 3);
                                                                                                theGPIPE.NRAD = GetFEMParameter(tmpList, 1, 4);

                                                                                                // Takes the most recent name set by a TEXT line
                                                                                                // containing "gpipe".
                                                                                                theGPIPE.NAME = NextGPipeName;

                                                                                                _sesamObjectModel._arGPIPE.Add(theGPIPE);
                                                                                                #endregion
                                                                                            }
                                                                                            else
                                                                                                if (strCardToken == "GELTH")
                                                                                                {
                                                                                                    #region Read GELTH card data
                                                                                                    // Three fields from the first line. NINT stays a
                                                                                                    // double.
                                                                                                    GELTH theGELTH = new GELTH();
                                                                                                    theGELTH.GEONO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                    theGELTH.TH = GetFEMParameter(tmpList, 0, 2);
                                                                                                    theGELTH.NINT = GetFEMParameter(tmpList, 0, 3);
                                                                                                    // Takes the most recent name set by a TEXT line
                                                                                                    // containing "gelth".
                                                                                                    theGELTH.NAME = NextGelthName;

                                                                                                    _sesamObjectModel._arGELTH.Add(theGELTH);
                                                                                                    #endregion
                                                                                                }
                                                                                                else
                                                                                                    if (strCardToken == "BNTRCOS")
                                                                                                    {
                                                                                                        #region Read BNTRCOS card data
                                                                                                        // Nine values over three lines in the order C11,
                                                                                                        // C21, C31, C12 and so on, so the first index
                                                                                                        // changes fastest in the file. Only TRANSNO is
                                                                                                        // converted to int.
                                                                                                        BNTRCOS theBNTRCOS = new BNTRCOS();
                                                                                                        theBNTRCOS.TRANSNO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                        theBNTRCOS.C11 = GetFEMParameter(tmpList, 0, 2);
                                                                                                        theBNTRCOS.C21 = GetFEMParameter(tmpList, 0, 3);
                                                                                                        theBNTRCOS.C31 = GetFEMParameter(tmpList, 0, 4);
                                                                                                        theBNTRCOS.C12 = GetFEMParameter(tmpList, 1, 1);
                                                                                                        theBNTRCOS.C22 = GetFEMParameter(tmpList, 1, 2);
                                                                                                        theBNTRCOS.C32 = GetFEMParameter(tmpList, 1, 3);
                                                                                                        theBNTRCOS.C13 = GetFEMParameter(tmpList, 1, 4);
                                                                                                        theBNTRCOS.C23 = GetFEMParameter(tmpList, 2, 1);
                                                                                                        theBNTRCOS.C33 = GetFEMParameter(tmpList, 2, 2);
                                                                                                        _sesamObjectModel._arBNTRCOS.Add(theBNTRCOS);
                                                                                                        #endregion
                                                                                                    }
                                                                                                    else
                                                                                                        if (strCardToken == "MTRMEL")
                                                                                                        {
                                                                                                            #region Read MTRMEL card data
                                                                                                            // Two fields from the first line. The element number
                                                                                                            // is converted to int and OANG stays a double.
                                                                                                            MTRMEL theMTRMEL = new MTRMEL();
                                                                                                            theMTRMEL.ELNO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                            theMTRMEL.OANG = GetFEMParameter(tmpList, 0, 2);
                                                                                                            _sesamObjectModel._arMTRMEL.Add(theMTRMEL);
                                                                                                            #endregion
                                                                                                        }
                                                                                                        else
                                                                                                            if (strCardToken == "MTRSOL")
                                                                                                            {
                                                                                                                #region Read MTRSOL card data
                                                                                                                // Both fields are converted to int. Continuation
                                                                                                                // lines are not read.
                                                                                                                MTRSOL theMTRSOL = new MTRSOL();
                                                                                                                theMTRSOL.ELNO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                theMTRSOL.TRANS2 = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                _sesamObjectModel._arMTRSOL.Add(theMTRSOL);
                                                                                                                #endregion
                                                                                                            }
                                                                                                            else
                                                                                                                if (strCardToken == "BNDOF")
                                                                                                                {
                                                                                                                    #region Read BNDOF card data
                                                                                                                    // Three integer fields from the first line.
                                                                                                                    BNDOF theBNDOF = new BNDOF();
                                                                                                                    theBNDOF.NODENO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                    theBNDOF.TRANSD = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                    theBNDOF.TRANSR = Convert.ToInt32(GetFEMParameter(tmpList, 0, 3));
                                                                                                                    _sesamObjectModel._arBNDOF.Add(theBNDOF);
                                                                                                                    #endregion
                                                                                                                }
                                                                                                                else
                                                                                                                    if (strCardToken == "BLDEP")
                                                                                                                    {
                                                                                                                        #region Read BLDEP card data
                                                                                                                        // The Bldep constructor receives the card's second
                                                                                                                        // field first and its first field second, followed
                                                                                                                        // by fields 3 and 4. Which parameter each one fills
                                                                                                                        // is decided by Bldep.
                                                                                                                        Bldep theBLDEP = new Bldep(Convert.ToInt32(GetFEMParameter(tmpList, 0, 2)), Convert.ToInt32(GetFEMParameter(tmpList, 0, 1)), Convert.ToInt32(GetFEMParameter(tmpList, 0, 3)), Convert.ToInt32(GetFEMParameter(tmpList, 0, 4)));

                                                                                                                        // Each continuation line gives one BLDEPDOF from its
                                                                                                                        // first three fields, so a card of n lines yields
                                                                                                                        // n-1 entries whatever the header fields say. Field
                                                                                                                        // 4 of those lines is never read.
                                                                                                                        for (int i = 1; i < tmpList.Count; i++)
                                                                                                                        {
                                                                                                                            BLDEPDOF theBLDEPDOF = new BLDEPDOF();
                                                                                                                            theBLDEPDOF.DEPDOFi = Convert.ToInt32(GetFEMParameter(tmpList, i, 1));
                                                                                                                            theBLDEPDOF.INDEPDOFi = Convert.ToInt32(GetFEMParameter(tmpList, i, 2));
                                                                                                                            theBLDEPDOF.Bij = GetFEMParameter(tmpList, i, 3);
                                                                                                                            theBLDEP.DEPDOF.Add(theBLDEPDOF);
                                                                                                                        }
                                                                                                                        _sesamObjectModel._arBLDEP.Add(theBLDEP);
                                                                                                                        #endregion
                                                                                                                    }
                                                                                                                    else
                                                                                                                        if (strCardToken == "BNBCD")
                                                                                                                        {
                                                                                                                            #region Read BNBCD card data
                                                                                                                            // Eight integers over two lines: the node number,
                                                                                                                            // NDOF and six FIX values.
                                                                                                                            BNBCD theBNBCD = new BNBCD();
                                                                                                                            theBNBCD.NODENO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                            theBNBCD.NDOF = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                            theBNBCD.FIX1 = Convert.ToInt32(GetFEMParameter(tmpList, 0, 3));
                                                                                                                            theBNBCD.FIX2 = Convert.ToInt32(GetFEMParameter(tmpList, 0, 4));
                                                                                                                            theBNBCD.FIX3 = Convert.ToInt32(GetFEMParameter(tmpList, 1, 1));
                                                                                                                            theBNBCD.FIX4 = Convert.ToInt32(GetFEMParameter(tmpList, 1, 2));
                                                                                                                            theBNBCD.FIX5 = Convert.ToInt32(GetFEMParameter(tmpList, 1, 3));
                                                                                                                            theBNBCD.FIX6 = Convert.ToInt32(GetFEMParameter(tmpList, 1, 4));
                                                                                                                            _sesamObjectModel._arBNBCD.Add(theBNBCD);
                                                                                                                            #endregion
                                                                                                                        }
                                                                                                                        else
                                                                                                                            if (strCardToken == "BNDISPL")
                                                                                                                            {
                                                                                                                                #region Read BNDISPL card data
                                                                                                                                // Field 4 of the first line is not read. The record
                                                                                                                                // reaches the model only through
                                                                                                                                // AddLoadIfNotComplex, that is, only when COMPLX is
                                                                                                                                // below 0.5.
                                                                                                                                BNDISPL theBNDISPL = new BNDISPL();
                                                                                                                                theBNDISPL.LLC = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                theBNDISPL.DTYPE = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                                theBNDISPL.COMPLX = Convert.ToInt32(GetFEMParameter(tmpList, 0, 3));
                                                                                                                                theBNDISPL.NODENO = Convert.ToInt32(GetFEMParameter(tmpList, 1, 1));
                                                                                                                                theBNDISPL.NDOF = Convert.ToInt32(GetFEMParameter(tmpList, 1, 2));
                                                                                                                                theBNDISPL.RDISPL1 = GetFEMParameter(tmpList, 1, 3);
                                                                                                                                theBNDISPL.RDISPL2 = GetFEMParameter(tmpList, 1, 4);
                                                                                                                                theBNDISPL.RDISPL3 = GetFEMParameter(tmpList, 2, 1);
                                                                                                                                theBNDISPL.RDISPL4 = GetFEMParameter(tmpList, 2, 2);
                                                                                                                                theBNDISPL.RDISPL5 = GetFEMParameter(tmpList, 2, 3);
                                                                                                                                theBNDISPL.RDISPL6 = GetFEMParameter(tmpList, 2, 4);
                                                                                                                                // A BNDISPL whose COMPLX is 1 or more is parsed in
                                                                                                                                // full but never stored.
                                                                                                                                AddLoadIfNotComplex(_sesamObjectModel, theBNDISPL, LogText);
                                                                                                                                #endregion
                                                                                                                            }
                                                                                                                            else
                                                                                                                                if (strCardToken == "BNTEMP")
                                                                                                                                {
                                                                                                                                    #region Read BNTEMP card data
                                                                                                                                    BNTEMP theBNTEMP = new BNTEMP();
                                                                                                                                    theBNTEMP.LLC = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                    theBNTEMP.DTYPE = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                                    theBNTEMP.COMPLX = Convert.ToInt32(GetFEMParameter(tmpList, 0, 3));
                                                                                                                                    theBNTEMP.NODENO = Convert.ToInt32(GetFEMParameter(tmpList, 1, 1));
                                                                                                                                    theBNTEMP.NDOF = Convert.ToInt32(GetFEMParameter(tmpList, 1, 2));
                                                                                                                                    theBNTEMP.RTEMP1 = GetFEMParameter(tmpList, 1, 3);
                                                                                                                                    theBNTEMP.RTEMP2 = GetFEMParameter(tmpList, 1, 4);
                                                                                                                                    theBNTEMP.RTEMP3 = GetFEMParameter(tmpList, 2, 1);
                                                                                                                                    theBNTEMP.RTEMP4 = GetFEMParameter(tmpList, 2, 2);
                                                                                                                                    theBNTEMP.RTEMP5 = GetFEMParameter(tmpList, 2, 3);
                                                                                                                                    theBNTEMP.RTEMP6 = GetFEMParameter(tmpList, 2, 4);

                                                                                                                                    // Kept only when COMPLX is below 0.5, as with the
                                                                                                                                    // other load cards sent through AddLoadIfNotComplex.
                                                                                                                                    AddLoadIfNotComplex(_sesamObjectModel, theBNTEMP, LogText);
                                                                                                                                    #endregion
                                                                                                                                }
                                                                                                                                else
                                                                                                                                    if (strCardToken == "TDLOAD")
                                                                                                                                    {
                                                                                                                                        #region Read TDLOAD card data
                                                                                                                                        // LID comes from field 2 of the first line. Field 1
                                                                                                                                        // is not read.
                                                                                                                                        TDLOAD theTDLOAD = new TDLOAD();
                                                                                                                                        theTDLOAD.LID = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                                        // Remove(0, 8) drops the blank prefix columns but
                                                                                                                                        // keeps the rest unchanged, trailing spaces
                                                                                                                                        // included. Every stored line has at least 8
                                                                                                                                        // characters, so Remove cannot fail here. A TDLOAD
                                                                                                                                        // without a second line throws
                                                                                                                                        // ArgumentOutOfRangeException at the index instead.
                                                                                                                                        theTDLOAD.NAME = tmpList[1].Remove(0, 8);

                                                                                                                                        _sesamObjectModel._arTDLOAD.Add(theTDLOAD);
                                                                                                                                        #endregion
                                                                                                                                    }
                                                                                                                                    else
                                                                                                                                        if (strCardToken == "BNLOAD")
                                                                                                                                        {
                                                                                                                                            #region Read BNLOAD card data
                                                                                                                                            BNLOAD theBNLOAD = new BNLOAD();
                                                                                                                                            theBNLOAD.LLC = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                            theBNLOAD.LOTYP = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                                            theBNLOAD.COMPLX = Convert.ToInt32(GetFEMParameter(tmpList, 0, 3));

                                                                                                                                            theBNLOAD.NODENO = Convert.ToInt32(GetFEMParameter(tmpList, 1, 1));
                                                                                                                                            theBNLOAD.NDOF = Convert.ToInt32(GetFEMParameter(tmpList, 1, 2));
                                                                                                                                            theBNLOAD.RLOAD1 = GetFEMParameter(tmpList, 1, 3);
                                                                                                                                            theBNLOAD.RLOAD2 = GetFEMParameter(tmpList, 1, 4);

                                                                                                                                            // Without a third line, RLOAD3 to RLOAD6 keep
                                                                                                                                            // whatever value a new BNLOAD gives them. With the
                                                                                                                                            // guards, those properties are left unassigned
                                                                                                                                            // instead of being set to the 0 that GetFEMParameter
                                                                                                                                            // returns for missing rows.
                                                                                                                                            if (tmpList.Count > 2)
                                                                                                                                            {
                                                                                                                                                theBNLOAD.RLOAD3 = GetFEMParameter(tmpList, 2, 1);
                                                                                                                                                theBNLOAD.RLOAD4 = GetFEMParameter(tmpList, 2, 2);
                                                                                                                                                theBNLOAD.RLOAD5 = GetFEMParameter(tmpList, 2, 3);
                                                                                                                                                theBNLOAD.RLOAD6 = GetFEMParameter(tmpList, 2, 4);
                                                                                                                                            }
                                                                                                                                            // ILOAD1 to ILOAD4 are read only when a fourth line
                                                                                                                                            // exists.
                                                                                                                                            if (tmpList.Count > 3)
                                                                                                                                            {
                                                                                                                                                theBNLOAD.ILOAD1 = GetFEMParameter(tmpList, 3, 1);
                                                                                                                                                theBNLOAD.ILOAD2 = GetFEMParameter(tmpList, 3, 2);
                                                                                                                                                theBNLOAD.ILOAD3 = GetFEMParameter(tmpList, 3, 3);
                                                                                                                                                theBNLOAD.ILOAD4 = GetFEMParameter(tmpList, 3, 4);
                                                                                                                                            }
                                                                                                                                            // ILOAD5 and ILOAD6 are the first two fields of a
                                                                                                                                            // fifth line, when there is one.
                                                                                                                                            if (tmpList.Count > 4)
                                                                                                                                            {
                                                                                                                                                theBNLOAD.ILOAD5 = GetFEMParameter(tmpList, 4, 1);
                                                                                                                                                theBNLOAD.ILOAD6 = GetFEMParameter(tmpList, 4, 2);
                                                                                                                                            }

                                                                                                                                            // Kept only when COMPLX is below 0.5. The first
                                                                                                                                            // dropped load triggers the single complex-load
                                                                                                                                            // warning.
                                                                                                                                            AddLoadIfNotComplex(_sesamObjectModel, theBNLOAD, LogText);
                                                                                                                                            #endregion
                                                                                                                                        }
                                                                                                                                        else
                                                                                                                                            if (strCardToken == "BNMASS")
                                                                                                                                            {
                                                                                                                                                #region Read BNMASS card data
                                                                                                                                                // Added to the model directly, with no complex
                                                                                                                                                // check. The first two masses come from the first
                                                                                                                                                // line, the rest depend on NDOF.
                                                                                                                                                BNMASS theBNMASS = new BNMASS();

                                                                                                                                                theBNMASS.NODENO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                                theBNMASS.NDOF = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                                                theBNMASS.MASS1 = GetFEMParameter(tmpList, 0, 3);
                                                                                                                                                theBNMASS.MASS2 = GetFEMParameter(tmpList, 0, 4);
                                                                                                                                                // With NDOF 3 or more, all four fields of the second
                                                                                                                                                // line are read. With NDOF 2, MASS3 to MASS6 are set
                                                                                                                                                // to 0 explicitly, even if a second line exists.
                                                                                                                                                if (theBNMASS.NDOF > 2)
                                                                                                                                                {
                                                                                                                                                    theBNMASS.MASS3 = GetFEMParameter(tmpList, 1, 1);
                                                                                                                                                    theBNMASS.MASS4 = GetFEMParameter(tmpList, 1, 2);
                                                                                                                                                    theBNMASS.MASS5 = GetFEMParameter(tmpList, 1, 3);
                                                                                                                                                    theBNMASS.MASS6 = GetFEMParameter(tmpList, 1, 4);
                                                                                                                                                }
                                                                                                                                                else
                                                                                                                                                {
                                                                                                                                                    theBNMASS.MASS3 = 0.0;
                                                                                                                                                    theBNMASS.MASS4 = 0.0;
                                                                                                                                                    theBNMASS.MASS5 = 0.0;
                                                                                                                                                    theBNMASS.MASS6 = 0.0;
                                                                                                                                                }



                                                                                                                                                _sesamObjectModel._arBNMASS.Add(theBNMASS);
                                                                                                                                                #endregion
                                                                                                                                            }
                                                                                                                                            else
                                                                                                                                                if (strCardToken == "BGRAV")
                                                                                                                                                {
                                                                                                                                                    #region Read BGRAV card data
                                                                                                                                                    // Added to the model directly. LLC is field 1 and
                                                                                                                                                    // OPT field 4, while fields 2 and 3 of the first
                                                                                                                                                    // line are not read.
                                                                                                                                                    BGRAV theBGRAV = new BGRAV();

                                                                                                                                                    theBGRAV.LLC = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                                    theBGRAV.OPT = Convert.ToInt32(GetFEMParameter(tmpList, 0, 4));
                                                                                                                                                    // The three components are the first three fields of
                                                                                                                                                    // the second line. Field 4 of that line is not read.
                                                                                                                                                    theBGRAV.GX = GetFEMParameter(tmpList, 1, 1);
                                                                                                                                                    theBGRAV.GY = GetFEMParameter(tmpList, 1, 2);
                                                                                                                                                    theBGRAV.GZ = GetFEMParameter(tmpList, 1, 3);

                                                                                                                                                    _sesamObjectModel._arBGRAV.Add(theBGRAV);
                                                                                                                                                    #endregion
                                                                                                                                                }
                                                                                                                                                else
                                                                                                                                                    if (strCardToken == "BRIGAC" || strCardToken == "BRIGDI" || strCardToken == "BRIGVE")
                                                                                                                                                    {
                                                                                                                                                        #region Read lines 4-6 card data (BRIGAC/BRIGDI/BRIGVE)
                                                                                                                                                        // Body Loads has 3 lines
                                                                                                                                                        BRIG theload = new BRIG();

                                                                                                                                                        theload.LLC = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                                        theload.COMPLX = Convert.ToInt32(GetFEMParameter(tmpList, 0, 3));
                                                                                                                                                        theload.XCOORD = GetFEMParameter(tmpList, 1, 1);
                                                                                                                                                        theload.YCOORD = GetFEMParameter(tmpList, 1, 2);
                                                                                                                                                        theload.ZCOORD = GetFEMParameter(tmpList, 1, 3);
                                                                                                                                                        theload.R1 = GetFEMParameter(tmpList, 2, 1);
                                                                                                                                                        theload.R2 = GetFEMParameter(tmpList, 2, 2);
                                                                                                                                                        theload.R3 = GetFEMParameter(tmpList, 2, 3);
                                                                                                                                                        theload.R4 = GetFEMParameter(tmpList, 2, 4);
                                                                                                                                                        theload.R5 = GetFEMParameter(tmpList, 3, 1);
                                                                                                                                                        theload.R6 = GetFEMParameter(tmpList, 3, 2);

                                                                                                                                                        if (theload.COMPLX == 1)
                                                                                                                                                        {
                                                                                                                                                            theload.I1 = GetFEMParameter(tmpList, 3, 3);
                                                                                                                                                            theload.I2 = GetFEMParameter(tmpList, 3, 4);
                                                                                                                                                            theload.I3 = GetFEMParameter(tmpList, 4, 1);
                                                                                                                                                            theload.I4 = GetFEMParameter(tmpList, 4, 2);
                                                                                                                                                            theload.I5 = GetFEMParameter(tmpList, 4, 3);
                                                                                                                                                            theload.I6 = GetFEMParameter(tmpList, 4, 4);
                                                                                                                                                        }
                                                                                                                                                        else
                                                                                                                                                        {
                                                                                                                                                            theload.I1 = 0.0;
                                                                                                                                                            theload.I2 = 0.0;
                                                                                                                                                            theload.I3 = 0.0;
                                                                                                                                                            theload.I4 = 0.0;
                                                                                                                                                            theload.I5 = 0.0;
                                                                                                                                                            theload.I6 = 0.0;
                                                                                                                                                        }

                                                                                                                                                        if (strCardToken == "BRIGAC") _sesamObjectModel._arBRIGAC.Add(theload);
                                                                                                                                                        else if (strCardToken == "BRIGDI") _sesamObjectModel._arBRIGDI.Add(theload);
                                                                                                                                                        else if (strCardToken == "BRIGVE") _sesamObjectModel._arBRIGVE.Add(theload);
                                                                                                                                                        #endregion
                                                                                                                                                    }

                                                                                                                                                    else
                                                                                                                                                        if (strCardToken == "MGMASS")
                                                                                                                                                        {
                                                                                                                                                            #region Read MGMASS card data
                                                                                                                                                            // Only the diagonal of the mass matrix is picked out
                                                                                                                                                            // of the packed values. Off-diagonal entries of Mij
                                                                                                                                                            // are never assigned here.
                                                                                                                                                            MGMASS theMGMASS = new MGMASS();

                                                                                                                                                            theMGMASS.Matno = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                                            theMGMASS.NDOF = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));

                                                                                                                                                            // The values after Matno and NDOF form a triangle
                                                                                                                                                            // packed column by column, the same order MGSPRNG
                                                                                                                                                            // reads, so the diagonal sits at different field
                                                                                                                                                            // positions for different sizes.
                                                                                                                                                            switch (theMGMASS.NDOF)
                                                                                                                                                            {
                                                                                                                                                                // For 3 DOF the six packed values M11, M21, M31,
                                                                                                                                                                // M22, M32, M33 start at row 0, field 3. The
                                                                                                                                                                // diagonal is at packed positions 0, 3 and 5, which
                                                                                                                                                                // are fields (0,3), (1,2) and (1,4).
                                                                                                                                                                case 3:
                                                                                                                                                                    //If we have 3 Dof we wont have below angular elements
                                                                                                                                                                    theMGMASS.Mij[0, 0] = GetFEMParameter(tmpList, 0, 3);
                                                                                                                                                                    theMGMASS.Mij[1, 1] = GetFEMParameter(tmpList, 1, 2);
                                                                                                                                                                    theMGMASS.Mij[2, 2] = GetFEMParameter(tmpList, 1, 4);
                                                                                                                                                                    theMGMASS.Mij[3, 3] = 0.0;
                                                                                                                                                                    theMGMASS.Mij[4, 4] = 0.0;
                                                                                                                                                                    theMGMASS.Mij[5, 5] = 0.0;
                                                                                                                                                                    break;
                                                                                                                                                                // These positions fit a 6-DOF triangle of 21 packed
                                                                                                                                                                // values. The diagonal is at positions 0, 6, 11, 15,
                                                                                                                                                                // 18 and 20, which map to fields (0,3), (2,1),
                                                                                                                                                                // (3,2), (4,2), (5,1) and (5,3).
                                                                                                                                                                default:
                                                                                                                                                                    //If not we must go in stride of 3
                                                                                                                                                                    theMGMASS.Mij[0, 0] = GetFEMParameter(tmpList, 0, 3);
                                                                                                                                                                    theMGMASS.Mij[1, 1] = GetFEMParameter(tmpList, 2, 1);
                                                                                                                                                                    theMGMASS.Mij[2, 2] = GetFEMParameter(tmpList, 3, 2);
                                                                                                                                                                    theMGMASS.Mij[3, 3] = GetFEMParameter(tmpList, 4, 2);
                                                                                                                                                                    theMGMASS.Mij[4, 4] = GetFEMParameter(tmpList, 5, 1);
                                                                                                                                                                    theMGMASS.Mij[5, 5] = GetFEMParameter(tmpList, 5, 3);
                                                                                                                                                                    break;
                                                                                                                                                            }
                                                                                                                                                            _sesamObjectModel._arMGMASS.Add(theMGMASS);
                                                                                                                                                            #endregion
                                                                                                                                                        }
                                                                                                                                                        else
                                                                                                                                                            if (strCardToken == "MAXSPR")
                                                                                                                                                            {
                                                                                                                                                                #region Read MAXSPR card data
                                                                                                                                                                // Two integer fields from the first line.
                                                                                                                                                                // Continuation lines are not read.
                                                                                                                                                                MAXSPR theMAXSPR = new MAXSPR();

                                                                                                                                                                theMAXSPR.Matno = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                                                theMAXSPR.SCON = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));

                                                                                                                                                                _sesamObjectModel._arMAXSPR.Add(theMAXSPR);
                                                                                                                                                                #endregion
                                                                                                                                                            }
                                                                                                                                                            else
                                                                                                                                                                if (strCardToken == "MGSPRNG")
                                                                                                                                                                {
                                                                                                                                                                    #region Read MGSPRNG card data
                                                                                                                                                                    MGSPRNG theMGSPRNG = new MGSPRNG();

                                                                                                                                                                    theMGSPRNG.Matno = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                                                    theMGSPRNG.NDOF = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                                                                    // Number of values in a triangle including the
                                                                                                                                                                    // diagonal: NDOF 6 gives 6 * 7 / 2 = 21. The long
                                                                                                                                                                    // cast keeps the product from overflowing when NDOF
                                                                                                                                                                    // is near the int limit.
                                                                                                                                                                    long kijCount = theMGSPRNG.NDOF * ((long)theMGSPRNG.NDOF + 1) / 2;
                                                                                                                                                                    // The card offers tmpList.Count * 4 fields minus the
                                                                                                                                                                    // two used by Matno and NDOF. NDOF 6 needs 21
                                                                                                                                                                    // values, so 6 lines (22 fields) pass and 5 lines
                                                                                                                                                                    // (18 fields) throw. The check also rejects a
                                                                                                                                                                    // negative NDOF before it reaches the array size.
                                                                                                                                                                    if (theMGSPRNG.NDOF < 0 || kijCount > (long)tmpList.Count * 4 - 2)
                                                                                                                                                                    {
                                                                                                                                                                        throw new InvalidDataException("MGSPRNG card holds fewer stiffness values than its NDOF of " + theMGSPRNG.NDOF + " requires.");
                                                                                                                                                                    }
                                                                                                                                                                    // Sized NDOF + 1 so indexes 1 to NDOF can be used
                                                                                                                                                                    // directly. Row 0 and column 0 stay 0.
                                                                                                                                                                    theMGSPRNG.Kij = new double[theMGSPRNG.NDOF + 1, theMGSPRNG.NDOF + 1];
                                                                                                                                                                    int iRow = 0;
                                                                                                                                                                    // The first stiffness value is field 3 of the first
                                                                                                                                                                    // line, right after Matno and NDOF.
                                                                                                                                                                    int iCol = 3;
                                                                                                                                                                    // Fills the lower triangle column by column. For
                                                                                                                                                                    // NDOF 2, field (0,3) goes to Kij[1,1], (0,4) to
                                                                                                                                                                    // Kij[2,1] and (1,1) to Kij[2,2].
                                                                                                                                                                    for (int i = 1; i < theMGSPRNG.NDOF + 1; i++)
                                                                                                                                                                    {
                                                                                                                                                                        for (int j = i; j < theMGSPRNG.NDOF + 1; j++)
                                                                                                                                                                        {
                                                                                                                                                                            // Only entries with j >= i are written, so the upper
                                                                                                                                                                            // triangle of Kij keeps its default 0.
                                                                                                                                                                            theMGSPRNG.Kij[j, i] = GetFEMParameter(tmpList, iRow, iCol);
                                                                                                                                                                            iCol++;
                                                                                                                                                                            // Wraps the cursor from field 4 to field 1 of the
                                                                                                                                                                            // next line, the same step TakeNext performs.
                                                                                                                                                                            if (iCol > 4)
                                                                                                                                                                            {
                                                                                                                                                                                iCol = 1;
                                                                                                                                                                                iRow++;
                                                                                                                                                                            }
                                                                                                                                                                        }
                                                                                                                                                                    }
                                                                                                                                                                    _sesamObjectModel._arMGSPRNG.Add(theMGSPRNG);
                                                                                                                                                                    #endregion
                                                                                                                                                                }
                                                                                                                                                                else
                                                                                                                                                                    if (strCardToken == "MSHGLSP")
                                                                                                                                                                    {
                                                                                                                                                                        #region Read MSHGLSP card data
                                                                                                                                                                        // The Mshglsp constructor receives the four header
                                                                                                                                                                        // fields in file order. Ndof1 and Ndof2 used below
                                                                                                                                                                        // are read back from the constructed object.
                                                                                                                                                                        Mshglsp theMSHGLSP = new Mshglsp(Convert.ToInt32(GetFEMParameter(tmpList, 0, 1)), Convert.ToInt32(GetFEMParameter(tmpList, 0, 2)), Convert.ToInt32(GetFEMParameter(tmpList, 0, 3)), Convert.ToInt32(GetFEMParameter(tmpList, 0, 4)));

                                                                                                                                                                        // Stiffness values start at field 3 of the first
                                                                                                                                                                        // line, as in MGSPRNG.
                                                                                                                                                                        int iRow = 0;
                                                                                                                                                                        int iCol = 3;
                                                                                                                                                                        // Same column-by-column lower-triangle order as
                                                                                                                                                                        // MGSPRNG, with Ndof1 bounding the columns and Ndof2
                                                                                                                                                                        // the rows. When both are n, n(n+1)/2 values are
                                                                                                                                                                        // read.
                                                                                                                                                                        for (int i = 1; i < theMSHGLSP.Ndof1 + 1; i++)
                                                                                                                                                                        {
                                                                                                                                                                            for (int j = i; j < theMSHGLSP.Ndof2 + 1; j++)
                                                                                                                                                                            {
                                                                                                                                                                                // Writes Kij[j, i] with j >= i, so entries above the
                                                                                                                                                                                // diagonal are left as the constructor set them.
                                                                                                                                                                                theMSHGLSP.Kij[j, i] = GetFEMParameter(tmpList, iRow, iCol);
                                                                                                                                                                                iCol++;
                                                                                                                                                                                if (iCol > 4)
                                                                                                                                                                                {
                                                                                                                                                                                    iCol = 1;
                                                                                                                                                                                    iRow++;
                                                                                                                                                                                }
                                                                                                                                                                            }
                                                                                                                                                                        }
                                                                                                                                                                        _sesamObjectModel._arMSHGLSP.Add(theMSHGLSP);
                                                                                                                                                                        #endregion
                                                                                                                                                                    }
                                                                                                                                                                    else
                                                                                                                                                                        if (strCardToken == "BELOAD1")
                                                                                                                                                                        {
                                                                                                                                                                            #region Read BELOAD1 card data
                                                                                                                                                                            BELOAD1 theBELOAD1 = new BELOAD1();

                                                                                                                                                                            theBELOAD1.LLC = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                                                            theBELOAD1.LOTYP = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                                                                            theBELOAD1.COMPLX = Convert.ToInt32(GetFEMParameter(tmpList, 0, 3));
                                                                                                                                                                            theBELOAD1.OPT = Convert.ToInt32(GetFEMParameter(tmpList, 0, 4));

                                                                                                                                                                            theBELOAD1.ELNO = Convert.ToInt32(GetFEMParameter(tmpList, 1, 1));
                                                                                                                                                                            theBELOAD1.L1 = GetFEMParameter(tmpList, 1, 2);
                                                                                                                                                                            theBELOAD1.L2 = GetFEMParameter(tmpList, 1, 3);
                                                                                                                                                                            theBELOAD1.EDOF = Convert.ToInt32(GetFEMParameter(tmpList, 1, 4));
                                                                                                                                                                            // INTNO stays a double, read from the first field of
                                                                                                                                                                            // the third line.
                                                                                                                                                                            theBELOAD1.INTNO = GetFEMParameter(tmpList, 2, 1);
                                                                                                                                                                            theBELOAD1.RINT = new List<double>();
                                                                                                                                                                            theBELOAD1.IINT = new List<double>();
                                                                                                                                                                            //Integrated Forces of the loads in Z Axis
                                                                                                                                                                            int iCol = 2;
                                                                                                                                                                            // Together with iCol 2, the cursor starts at the
                                                                                                                                                                            // second field of the third line. Twelve EDOF values
                                                                                                                                                                            // then fill (2,2)–(2,4), rows 3 and 4 and (5,1),
                                                                                                                                                                            // leaving the cursor at (5,2).
                                                                                                                                                                            int iRow = 2;
                                                                                                                                                                            for (int inode = 0; inode < theBELOAD1.EDOF; inode++)
                                                                                                                                                                            {
                                                                                                                                                                                theBELOAD1.RINT.Add(GetFEMParameter(tmpList, iRow, iCol));
                                                                                                                                                                                iCol++;
                                                                                                                                                                                if (iCol > 4) { iCol = 1; iRow++; }
                                                                                                                                                                            }
                                                                                                                                                                            // COMPLX is an integer, so this means 1 or more. The
                                                                                                                                                                            // imaginary values continue from where the real ones
                                                                                                                                                                            // stopped, for example at (5,2) after twelve real
                                                                                                                                                                            // values.
                                                                                                                                                                            if (theBELOAD1.COMPLX > 0.5)
                                                                                                                                                                            {
                                                                                                                                                                                for (int inode = 0; inode < theBELOAD1.EDOF; inode++)
                                                                                                                                                                                {
                                                                                                                                                                                    theBELOAD1.IINT.Add(GetFEMParameter(tmpList, iRow, iCol));
                                                                                                                                                                                    iCol++;
                                                                                                                                                                                    if (iCol > 4) { iCol = 1; iRow++; }
                                                                                                                                                                                }
                                                                                                                                                                            }

                                                                                                                                                                            // A BELOAD1 with COMPLX 1 or more is parsed with its
                                                                                                                                                                            // IINT values but never stored.
                                                                                                                                                                            AddLoadIfNotComplex(_sesamObjectModel, theBELOAD1, LogText);
                                                                                                                                                                            #endregion
                                                                                                                                                                        }
                                                                                                                                                                        else
                                                                                                                                                                            if (strCardToken == "BEUSLO")
                                                                                                                                                                            {
                                                                                                                                                                                #region Read BEUSLO card data
                                                                                                                                                                                BEUSLO theBEUSLO = new BEUSLO();

                                                                                                                                                                                theBEUSLO.LLC = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                                                                theBEUSLO.LOTYP = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                                                                                theBEUSLO.COMPLX = Convert.ToInt32(GetFEMParameter(tmpList, 0, 3));
                                                                                                                                                                                theBEUSLO.LAYER = Convert.ToInt32(GetFEMParameter(tmpList, 0, 4));

                                                                                                                                                                                theBEUSLO.ELNO = Convert.ToInt32(GetFEMParameter(tmpList, 1, 1));
                                                                                                                                                                                theBEUSLO.NDOF = Convert.ToInt32(GetFEMParameter(tmpList, 1, 2));
                                                                                                                                                                                theBEUSLO.INTNO = GetFEMParameter(tmpList, 1, 3);
                                                                                                                                                                                theBEUSLO.SIDE = Convert.ToInt32(GetFEMParameter(tmpList, 1, 4));

                                                                                                                                                                                theBEUSLO.RLOAD = new List<double>();
                                                                                                                                                                                theBEUSLO.ILOAD = new List<double>();

                                                                                                                                                                                int iCol = 1;
                                                                                                                                                                                int iRow = 2;
                                                                                                                                                                                for (int inode = 0; inode < theBEUSLO.NDOF; inode++)
                                                                                                                                                                                {
                                                                                                                                                                                    double rload = GetFEMParameter(tmpList, iRow, iCol);
                                                                                                                                                                                    theBEUSLO.RLOAD.Add(rload);
                                                                                                                                                                                    iCol++;
                                                                                                                                                                                    if (iCol > 4) { iCol = 1; iRow++; }
                                                                                                                                                                                }

                                                                                                                                                                                // The imaginary values continue from where the real
                                                                                                                                                                                // ones ended, so their position depends on NDOF.
                                                                                                                                                                                if (theBEUSLO.COMPLX > 0.5)
                                                                                                                                                                                {
                                                                                                                                                                                    //Make shure that the complex load will lso add a complex element
                                                                                                                                                                                    for (int inode = 0; inode < theBEUSLO.NDOF; inode++)
                                                                                                                                                                                    {
                                                                                                                                                                                        double iload = GetFEMParameter(tmpList, iRow, iCol);
                                                                                                                                                                                        theBEUSLO.ILOAD.Add(iload);
                                                                                                                                                                                        iCol++;
                                                                                                                                                                                        if (iCol > 4) { iCol = 1; iRow++; }
                                                                                                                                                                                    }
                                                                                                                                                                                }

                                                                                                                                                                                // Kept only when COMPLX is below 0.5, as with
                                                                                                                                                                                // BELOAD1.
                                                                                                                                                                                AddLoadIfNotComplex(_sesamObjectModel, theBEUSLO, LogText);
                                                                                                                                                                                #endregion
                                                                                                                                                                            }
                                                                                                                                                                            else
                                                                                                                                                                                if (strCardToken == "BEISTE")
                                                                                                                                                                                {
                                                                                                                                                                                    #region Read BEISTE card data
                                                                                                                                                                                    // Added to the model directly, with no complex
                                                                                                                                                                                    // check. Field 3 of the first line is not read.
                                                                                                                                                                                    BEISTE theBEISTE = new BEISTE();
                                                                                                                                                                                    //Type load
                                                                                                                                                                                    theBEISTE.LLC = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));
                                                                                                                                                                                    theBEISTE.LOTYP = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
                                                                                                                                                                                    //Is the temperature given on top or neutral axis
                                                                                                                                                                                    theBEISTE.TOP = Convert.ToInt32(GetFEMParameter(tmpList, 0, 4));
                                                                                                                                                                                    //Data of the element ad depth of the internal node
                                                                                                                                                                                    theBEISTE.ELNO = Convert.ToInt32(GetFEMParameter(tmpList, 1, 1));
                                                                                                                                                                                    // NNOD sets how many temperature values are read on
                                                                                                                                                                                    // each side in the TOP other than 1 path below.
                                                                                                                                                                                    theBEISTE.NNOD = Convert.ToInt32(GetFEMParameter(tmpList, 1, 2));
                                                                                                                                                                                    theBEISTE.INTNO = Convert.ToInt32(GetFEMParameter(tmpList, 1, 3));
                                                                                                                                                                                    //Depth of the load in local Z axis
                                                                                                                                                                                    double iTo = GetFEMParameter(tmpList, 1, 4);
                                                                                                                                                                                    theBEISTE.TiNegZ = new List<double>();
                                                                                                                                                                                    theBEISTE.TiPosZ = new List<double>();
                                                                                                                                                                                    theBEISTE.TiNegZ.Add(iTo);

                                                                                                                                                                                    // With TOP 1, TiNegZ keeps just that one value, and
                                                                                                                                                                                    // at most one TiPosZ value follows.
                                                                                                                                                                                    if (theBEISTE.TOP == 1) //Top values considered
                                                                                                                                                                                    {
                                                                                                                                                                                        //If the load is on both sides of local Z
                                                                                                                                                                                        if (theBEISTE.LOTYP == 2)
                                                                                                                                                                                        {
                                                                                                                                                                                            // Only for LOTYP 2: the single TiPosZ value is the
                                                                                                                                                                                            // first field of the third line.
                                                                                                                                                                                            double rload = GetFEMParameter(tmpList, 2, 1);
                                                                                                                                                                                            theBEISTE.TiPosZ.Add(rload);
                                                                                                                                                                                        }//End if beiste loaded on both sides
                                                                                                                                                                                    }//if the load values are on top of the section
                                                                                                                                                                                    else
                                                                                                                                                                                    {
                                                                                                                                                                                        // The cursor starts at the first field of the third
                                                                                                                                                                                        // line, right after the value already taken from
                                                                                                                                                                                        // (1,4).
                                                                                                                                                                                        int iCol = 1;
                                                                                                                                                                                        int iRow = 2;  //Variable layers
                                                                                                                                                                                        // Starts at 1 because the first value is already in
                                                                                                                                                                                        // TiNegZ, so TiNegZ ends with NNOD entries. NNOD 3
                                                                                                                                                                                        // reads (2,1) and (2,2).
                                                                                                                                                                                        for (int inode = 1; inode < theBEISTE.NNOD; inode++)
                                                                                                                                                                                        {
                                                                                                                                                                                            double iload = GetFEMParameter(tmpList, iRow, iCol);
                                                                                                                                                                                            theBEISTE.TiNegZ.Add(iload);
                                                                                                                                                                                            iCol++;
                                                                                                                                                                                            if (iCol > 4) { iCol = 1; iRow++; }
                                                                                                                                                                                        }
                                                                                                                                                                                        if (theBEISTE.LOTYP == 2) // Heat load type will be applied on both sides of the section
                                                                                                                                                                                        {
                                                                                                                                                                                            // TiPosZ gets NNOD values continuing from the shared
                                                                                                                                                                                            // cursor. With NNOD 3 they are (2,3), (2,4) and
                                                                                                                                                                                            // (3,1).
                                                                                                                                                                                            for (int inode = 0; inode < theBEISTE.NNOD; inode++)
                                                                                                                                                                                            {
                                                                                                                                                                                                double iloadPos = GetFEMParameter(tmpList, iRow, iCol);
                                                                                                                                                                                                theBEISTE.TiPosZ.Add(iloadPos);

                                                                                                                                                                                                iCol++;
                                                                                                                                                                                                if (iCol > 4) { iCol = 1; iRow++; }
                                                                                                                                                                                            }
                                                                                                                                                                                        }
                                                                                                                                                                                    }//NNOD
                                                                                                                                                                                    // Appended whatever TOP and LOTYP are. For LOTYP
                                                                                                                                                                                    // other than 2, TiPosZ stays empty.
                                                                                                                                                                                    _sesamObjectModel._arBEISTE.Add(theBEISTE);
                                                                                                                                                                                    #endregion
                                                                                                                                                                                }
                                                                                                                                                                                else
                                                                                                                                                                                    if (strCardToken == "TEXT")
                                                                                                                                                                                    {
                                                                                                                                                                                        #region Read TEXT card data
                                                                                                                                                                                        TEXTDATA theTEXTDATA = new TEXTDATA();
                                                                                                                                                                                        // The four header fields stay doubles, with no
                                                                                                                                                                                        // integer conversion.
                                                                                                                                                                                        theTEXTDATA.TYPE = GetFEMParameter(tmpList, 0, 1);
                                                                                                                                                                                        theTEXTDATA.SUBTYPE = GetFEMParameter(tmpList, 0, 2);
                                                                                                                                                                                        theTEXTDATA.NRECS = GetFEMParameter(tmpList, 0, 3);
                                                                                                                                                                                        theTEXTDATA.NBYTE = GetFEMParameter(tmpList, 0, 4);
                                                                                                                                                                                        theTEXTDATA.TXTLINE = new List<string>();
                                                                                                                                                                                        for (int i = 1; i < tmpList.Count; i++)
                                                                                                                                                                                        {
                                                                                                                                                                                            // Each continuation line is stored whole, trimmed of
                                                                                                                                                                                            // its blank prefix and padding, not split into
                                                                                                                                                                                            // 16-character fields.
                                                                                                                                                                                            theTEXTDATA.TXTLINE.Add(tmpList[i].Trim());
                                                                                                                                                                                        }
                                                                                                                                                                                        // Every TEXT card is stored, whether or not one of
                                                                                                                                                                                        // the special keywords below also matches.
                                                                                                                                                                                        _sesamObjectModel._arTEXTDATA.Add(theTEXTDATA);

                                                                                                                                                                                        //Special Text data
                                                                                                                                                                                        if (tmpList.Count > 1)
                                                                                                                                                                                        {
                                                                                                                                                                                            //Especial MISOSEL data check, poissons relationship
                                                                                                                                                                                            string celda1 = tmpList[1].Trim().ToLower();
                                                                                                                                                                                            // Keywords are searched anywhere in the lower-cased
                                                                                                                                                                                            // second line, in the order misosel, giorh, glsec,
                                                                                                                                                                                            // gbarm, gbox, gchan, gpipe, gelth, and the first
                                                                                                                                                                                            // match wins. Names are cut at a fixed offset from
                                                                                                                                                                                            // the trimmed original-case line: "GIORH I300X10"
                                                                                                                                                                                            // gives "I300X10" and "GBOX B1" gives "B1". A
                                                                                                                                                                                            // trimmed line shorter than 6 characters, such as
                                                                                                                                                                                            // "GIORH" alone, throws ArgumentOutOfRangeException.
                                                                                                                                                                                            if (celda1.IndexOf("misosel") > -1)
                                                                                                                                                                                            {
                                                                                                                                                                                                TEXT theTEXT = new TEXT();
                                                                                                                                                                                                // ELNO takes the second header field, the same value
                                                                                                                                                                                                // stored as SUBTYPE above.
                                                                                                                                                                                                theTEXT.ELNO = GetFEMParameter(tmpList, 0, 2);
                                                                                                                                                                                                theTEXT.TEXTS = celda1;
                                                                                                                                                                                                // 235 is the fallback when the line does not end in
                                                                                                                                                                                                // a positive integer.
                                                                                                                                                                                                int yield = 235;
                                                                                                                                                                                                // TEXTS ends up holding the original-case trimmed
                                                                                                                                                                                                // line, replacing the lower-cased text assigned just
                                                                                                                                                                                                // above.
                                                                                                                                                                                                theTEXT.TEXTS = tmpList[1].Trim();
                                                                                                                                                                                                if (celda1.Length > 3)
                                                                                                                                                                                                {
                                                                                                                                                                                                    // Takes the last three characters of the line:
                                                                                                                                                                                                    // "MISOSEL S355" gives "355" and a yield of 355.
                                                                                                                                                                                                    // ConvertToInt32 returns 0 for tails such as "sel"
                                                                                                                                                                                                    // or "1.0".
                                                                                                                                                                                                    yield = ConvertToInt32(celda1.Substring(theTEXT.TEXTS.Length - 3, 3));
                                                                                                                                                                                                    // A tail that parses to 0 or a negative number, such
                                                                                                                                                                                                    // as "-12", falls back to 235.
                                                                                                                                                                                                    if (yield < 1) yield = 235;
                                                                                                                                                                                                }
                                                                                                                                                                                                theTEXT.YiedlStress = yield;
                                                                                                                                                                                                _sesamObjectModel._arTEXT.Add(theTEXT);
                                                                                                                                                                                            }
                                                                                                                                                                                            // Sections
                                                                                                                                                                                            else if (celda1.IndexOf("giorh") > -1) NextGiorhName = tmpList[1].Trim().Substring(6);
                                                                                                                                                                                            else if (celda1.IndexOf("glsec") > -1) NextGlsecName = tmpList[1].Trim().Substring(6);
                                                                                                                                                                                            else if (celda1.IndexOf("gbarm") > -1) NextGBarmName = tmpList[1].Trim().Substring(6);
                                                                                                                                                                                            else if (celda1.IndexOf("gbox") > -1) NextGBoxName = tmpList[1].Trim().Substring(4).Trim();
                                                                                                                                                                                            else if (celda1.IndexOf("gchan") > -1) NextGChanName = tmpList[1].Trim().Substring(6);
                                                                                                                                                                                            else if (celda1.IndexOf("gpipe") > -1) NextGPipeName = tmpList[1].Trim().Substring(6);
                                                                                                                                                                                            else if (celda1.IndexOf("gelth") > -1) NextGelthName = tmpList[1].Trim().Substring(6);

                                                                                                                                                                                        }
                                                                                                                                                                                        #endregion
                                                                                                                                                                                    }

                                                                                                                                                                                    else
                                                                                                                                                                                        if (strCardToken == "IEND")
                                                                                                                                                                                        {
                                                                                                                                                                                            #region Read IEND card data
                                                                                                                                                                                            #endregion
                                                                                                                                                                                        }

                                                                                                                                                                                        else notSupportedCards.LogUnsupportedCard(strCardToken);

            // At this point status is still the initial true, so every dispatched card, including
            // unsupported or ignored ones, returns true.
            return status;
        }

        /// <summary>
        /// COMPLX comes from ILoadWithComplexNumbers, which lets one method handle BNDISPL, BNTEMP,
        /// BNLOAD, BELOAD1 and BEUSLO. Kept loads go through sesamObjectModel.AddCard, which
        /// decides which list receives them.
        /// </summary>
        void AddLoadIfNotComplex<T>(SesamObjectModel sesamObjectModel, T load, LoggerBase logger ) where T:ILoadWithComplexNumbers
        {
            // Treats COMPLX as a flag: 0 or a negative value keeps the load, 1 or more drops it.
            // The 0.5 threshold splits the two cases for integer values.
            if (load.COMPLX < 0.5)
            {
                sesamObjectModel.AddCard(load);
            }
            else
            {
                // The flag is an instance field, so the warning appears at most once for the
                // lifetime of this reader, across all files it loads.
                if (!complexLoadsWarningLogged)
                {
                    logger.Warn(this, "Loads with complex numebrs (phase shift) are not supported.");
                    complexLoadsWarningLogged = true;
                }
            }
        }

        /// <summary>
        /// Parses one stored GELREF1 card after all GELMNT1 cards are known. The three header lines
        /// are followed by per-node lists whose length is the element's internal node count. An
        /// element number with no GELMNT1 entry produces no record.
        /// </summary>
        void SetGelref1(List<string> tmpList, Dictionary<int, GELMNT1> gelmnt1Dict)
        {
            // The element number is field 1 of the first line and is the key into the GELMNT1
            // lookup.
            int iElementNumber = Convert.ToInt32(GetFEMParameter(tmpList, 0, 1));


            var containsKey = gelmnt1Dict.ContainsKey(iElementNumber);

            if (!containsKey)
            {
                // Unknown elements are dropped with no log entry and no unsupported-card report.
                return;
            }

            #region Read GELREF1 card data
            GELREF1 theGELREF1 = new GELREF1();
            theGELREF1.ELNO = iElementNumber;
            theGELREF1.MATNO = Convert.ToInt32(GetFEMParameter(tmpList, 0, 2));
            // ADDNO, INTNO and the second-line values stay doubles. Only ELNO, MATNO, ECCNO and
            // TRANSNO are converted to int.
            theGELREF1.ADDNO = GetFEMParameter(tmpList, 0, 3);
            theGELREF1.INTNO = GetFEMParameter(tmpList, 0, 4);

            theGELREF1.MINTNO = GetFEMParameter(tmpList, 1, 1);
            theGELREF1.STRANO = GetFEMParameter(tmpList, 1, 2);
            theGELREF1.STRENO = GetFEMParameter(tmpList, 1, 3);
            theGELREF1.STREPONO = GetFEMParameter(tmpList, 1, 4);

            // GEONO and FIXNO stay doubles because they serve only as the option values that
            // ReadGelRefValuesForNodes compares with 0.
            theGELREF1.GEONO = GetFEMParameter(tmpList, 2, 1);
            theGELREF1.FIXNO = GetFEMParameter(tmpList, 2, 2);
            theGELREF1.ECCNO = Convert.ToInt32(GetFEMParameter(tmpList, 2, 3));
            theGELREF1.TRANSNO = Convert.ToInt32(GetFEMParameter(tmpList, 2, 4));

            // Column 0 at row 3 places the cursor just before the first field of the fourth line.
            // The first TakeNext call moves it to (3,1).
            int iCol = 0;
            int iRow = 3;

            // Looked up again by ELNO, which the ContainsKey check above has already confirmed is
            // present.
            var internalNodeCount = gelmnt1Dict[theGELREF1.ELNO].InternalNodes.Count();
            // The four per-node lists follow one another in the file in this order, and each
            // negative option consumes nodeCount fields from the shared cursor. With 3 nodes,
            // GEONO -1, FIXNO 0 and ECCNO -1, GEONOS is (3,1)–(3,3) and ECCNOS is (3,4), (4,1) and
            // (4,2).
            theGELREF1.GEONOS = ReadGelRefValuesForNodes(theGELREF1.GEONO, internalNodeCount, tmpList, ref iCol, ref iRow);
            // The return value is discarded, but the call still advances the cursor past any
            // per-node FIXNO values, so the ECCNO and TRANSNO lists that follow start at the right
            // field.
            ReadGelRefValuesForNodes(theGELREF1.FIXNO, internalNodeCount, tmpList, ref iCol, ref iRow);
            theGELREF1.ECCNOS = ReadGelRefValuesForNodes(theGELREF1.ECCNO, internalNodeCount, tmpList, ref iCol, ref iRow);
            // A non-negative TRANSNO leaves TRANSNOS null, so readers of the record have to check
            // for null, not just for an empty array.
            theGELREF1.TRANSNOS = ReadGelRefValuesForNodes(theGELREF1.TRANSNO, internalNodeCount, tmpList, ref iCol, ref iRow);

            _sesamObjectModel._arGELREF1.Add(theGELREF1);
            #endregion
        }

        /// <summary>
        /// Reads one per-node list from the shared cursor when the option value is negative. col
        /// and row are passed by reference so consecutive calls continue where the previous one
        /// stopped.
        /// </summary>
        private int[] ReadGelRefValuesForNodes(
            double opt, 
            int nodeCount,
            List<string> tmpList, 
            ref int col, ref int row)
        {
            // Stays null when the option is 0 or positive, meaning no per-node values follow for
            // this option and no field is consumed.
            int[] value = null;
            if (opt < 0)
            {
                value = new int[nodeCount];
                for (var index = 0; index < nodeCount; index++)
                {
                    // The cursor is advanced before each read, so on return col and row point at
                    // the last field consumed, ready for the next call's first TakeNext.
                    col = TakeNext(col, ref row);
                    // Missing or blank fields read as 0, so a card with fewer lines than the node
                    // count needs still yields an array of the full length.
                    value[index] = Convert.ToInt32(GetFEMParameter(tmpList, row, col));
                }
            }
            return value;
        }

        /// <summary>
        /// Advances a row/column field cursor by one field, wrapping after the fourth field of a
        /// line. The new column is returned and the row is updated through ref.
        /// </summary>
        private static int TakeNext(int iCol, ref int iRow)
        {
            iCol = iCol + 1;
            // Four fields per line: column 4 of row 3 moves to column 1 of row 4, while column 2
            // of row 3 simply moves to column 3.
            if (iCol > 4)
            {
                iCol = 1;
                iRow = iRow + 1;
            }
            return iCol;
        }

        /// <summary>
        /// Reads the numeric field at the given line and column of the card
        /// </summary>
        double GetFEMParameter(List<string> tmpList, int row, int col)
        {
            // Missing, blank and unparsable fields all return this 0, and callers cannot tell them
            // apart from a literal zero in the file.
            double dblValue = 0;
            // Number of field slots in the card, four per line: a two-line card has 8.
            int maxChars = tmpList.Count * 4;
            // 1-based position of the field across the whole card: row 0, column 1 is 1 and row 2,
            // column 3 is 11.
            int absoluteChar = row * 4 + col;
            int currentStart;

            // A field past the last line returns 0 without touching the list. For a two-line card,
            // (1,4) gives 8 and is read, while (2,1) gives 9 and returns 0. For columns 1 to 4
            // this also keeps row below tmpList.Count.
            if (absoluteChar <= maxChars)
            {
                // Fields start at character 8, 24, 40 and 56 for columns 1 to 4, each 16
                // characters wide after the 8-character name column, so a full line is 72
                // characters.
                currentStart = (col - 1) * 16 + 8; // datastart                       
                string strLine = tmpList[row];

                // A line that ends before the field starts, such as a short last line, returns 0
                // without attempting the parse.
                if (strLine.Length > currentStart)
                {
                    try
                    {
                        // The invariant culture makes "." the decimal separator whatever the
                        // machine locale, so values such as 1.00000000E+02 parse as 100.
                        NumberFormatInfo nfi = CultureInfo.InvariantCulture.NumberFormat;
                        // Substring needs all 16 characters. If a line stops inside the field, for
                        // example at 60 characters for column 4 (start 56), it throws and the
                        // catch returns 0.
                        dblValue = Convert.ToDouble(strLine.Substring(currentStart, 16), nfi);
                    }
                    catch
                    {
                        // Catches FormatException from an all-blank or non-numeric field as well
                        // as ArgumentOutOfRangeException from a short line, so this method never
                        // throws for the values of row and col used in this class.
                        dblValue = 0;
                    }
                }
            } //else return 0
            return dblValue;
        }

        /// <summary>
        /// Parses a string to int, returning 0 for anything that does not parse. SetFEMData uses it
        /// on the last three characters of a TEXT line to get a yield value.
        /// </summary>
        int ConvertToInt32(string str)
        {
            int i = 0;
            try
            {
                // Parses with the current culture and accepts only integer text, so "355" gives
                // 355 while "sel" or "1.0" throw and end up as 0.
                i = Convert.ToInt32(str);
            }
            catch
            {
                // A failed parse gives 0, which the caller treats as "no value" and replaces with
                // its default of 235.
                i = 0;
            }
            return i;
        }
        #endregion

    }
}
