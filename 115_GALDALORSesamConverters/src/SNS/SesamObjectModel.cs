/*
 * Holds a finite-element model as public lists of typed card records and turns it into fixed-width
 * text, card counts and per-load-case load totals. Cards reach the lists either directly through
 * the public fields or through AddCard, which picks the first list whose element type matches.
 * WriteToFem streams the lists in a fixed order through GetSESAMFormat, which lays out an
 * 8-character name field and 16-character exponent fields per line. It ends the file with an IEND
 * line only when no exception occurred. CreateLoadSummaryReport sums gravity, beam, surface and
 * node loads into one column per TDLOAD card, using the Find helpers to turn element, node,
 * section and material numbers into list positions and the area helpers for element geometry.
 */
using System.Collections;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.SesamModel;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Eccentricity;
using GALDALOR.Sesam.Converters.SNS.SesamModel.ElementType;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Materials;
using GALDALOR.Sesam.Converters.SNS.SesamModel.MasterData;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Transformation;
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;

namespace GALDALOR.Sesam.Converters.SNS
{
    /// <summary>
    /// Every card list is a public field, so code outside the class can fill and read the lists
    /// directly; GetAllLists hands the same list instances to AddCard and to the base class, so a
    /// card added through either route is one the writer and reports will see.
    /// </summary>
    public class SesamObjectModel : CardBasedObjectModel, ICardProvider
    {
        /// <summary>
        /// Flattens the lists of IMaterial cards that the base class's GetListsWithCards returns
        /// and takes the largest Matno over all of them; for example, materials numbered 3 and 7 in
        /// different lists give 7.
        /// </summary>
        public int GetMaxAvailableMaterialId()
        {
            var collectionOfMaterials = GetListsWithCards<IMaterial>();
            var allMaterials = collectionOfMaterials.SelectMany(item => item);
            // Max throws on an empty sequence, so the Any check makes a model with no material
            // cards return 0 instead of failing.
            return allMaterials.Any() ? allMaterials.Max(card => card.Matno) : 0;
        }

        /// <summary>
        /// Writes the cards in a fixed order: IDENT, heading TEXT, DATE, TDLOAD, node pairs,
        /// eccentricities, elements, sections, sets, thicknesses, transformations, boundary cards,
        /// materials, springs and masses, loads, and finally the trailing TEXT cards. Progress runs
        /// on the 0 to 100 scale given to StartTask. It returns false when any exception stops the
        /// write; in that case the partial file stays on disk without an IEND line.
        /// </summary>
        public bool WriteToFem(string femPath, int subcaseIndex, IProgressListener oProgress, LoggerBase logger)
        {
            bool bValid = true;
            // Holds the multi-value block that is being built for the BELOAD1, BEUSLO and BEISTE
            // cards. It is declared outside the try block so the catch can log the last block
            // attempted; it is still empty if the failure happened before the first such card.
            string strDataValue = "";
            // The invariant culture always writes a point as the decimal separator, so 1.5 is
            // written as 1.50000000e+000 on every machine and never with a comma.
            IFormatProvider provider = CultureInfo.InvariantCulture.NumberFormat;

            // The file is opened outside the try block. A bad path or a missing permission
            // therefore throws to the caller instead of returning false. An existing file at
            // femPath is truncated.
            StreamWriter writer = File.CreateText(femPath);
            try
            {
                // The numbers passed to UpdateProgress below are positions on this 100-unit scale,
                // not increments.
                oProgress.StartTask("Saving converted data to a file.", 100);

                // Write IDENT card.
                writer.Write(GetSESAMFormat("IDENT", _arIDENT.SLEVEL, _arIDENT.SELTYP, _arIDENT.SELMOD, 0));

                // Write heading TEXT(DATA) cards.
                foreach (var x in _arHeadingTEXTDATA)
                {
                    // A heading card is a header line carrying the four TEXT fields, followed by
                    // one line per TXTLINE entry, each indented by 8 spaces.
                    writer.Write(GetSESAMFormat("TEXT", x.TYPE, x.SUBTYPE, x.NRECS, x.NBYTE));
                    foreach (var line in x.TXTLINE)
                    {
                        // A line of 73 characters or more is cut to its first 72 characters, so no
                        // written text line is longer than 80 characters. A 90-character heading
                        // line loses its last 18 characters.
                        if (line.Length < 73)
                            writer.WriteLine("        " + line);
                        else
                            writer.WriteLine("        " + line.Substring(0, 72));
                    }
                }

                // Write date TEXT(DATA) cards.
                foreach (var x in _arDateTEXTDATA)
                {
                    // Uses the same layout and the same 72-character cut as the heading cards, but
                    // the card name written is DATE.
                    writer.Write(GetSESAMFormat("DATE", x.TYPE, x.SUBTYPE, x.NRECS, x.NBYTE));
                    foreach (var line in x.TXTLINE)
                    {
                        if (line.Length < 73)
                            writer.WriteLine("        " + line);
                        else
                            writer.WriteLine("        " + line.Substring(0, 72));
                    }
                }

                // Write TDLOAD cards.
                foreach (TDLOAD aTDLoad in _arTDLOAD)
                {
                    // The third field is the name length plus 100, so a TDLOAD named LC1 writes
                    // 103. The name then follows on its own line after 8 spaces and is not
                    // truncated.
                    writer.Write(GetSESAMFormat("TDLOAD", 4, aTDLoad.LID, 100 + aTDLoad.NAME.Length, 0));
                    writer.WriteLine("        " + aTDLoad.NAME);
                }

                // Write GNODE & GCOORD cards.
                for (int i = 0; i < _arGNODE.Count; i++)
                {
                    // GNODE and GCOORD are paired by list position, not by NODENO. _arGCOORD must
                    // therefore hold at least as many entries as _arGNODE, or the index throws and
                    // the whole save fails. Each node writes its GNODE line and then its GCOORD
                    // line.
                    GNODE g1 = _arGNODE[i];
                    writer.Write(GetSESAMFormat("GNODE", g1.NODEX, g1.NODENO, g1.NDOF, g1.ODOF));
                    GCOORD g2 = _arGCOORD[i];
                    writer.Write(GetSESAMFormat("GCOORD", g2.NODENO, g2.XCOORD, g2.YCOORD, g2.ZCOORD));
                }
                oProgress.UpdateProgress(5);

                // Write GECCEN.
                foreach (GECCEN g in _arGECCEN)
                {
                    writer.Write(GetSESAMFormat("GECCEN", g.ECCNO, g.EX, g.EY, g.EZ));
                }

                // Write element cards GELMNT1 and GELREF1.
                foreach (GELMNT1 g1 in _arGELMNT1)
                {
                    // The header line carries the element numbers and type. The node numbers
                    // follow on continuation lines of four, whose 7-space name pads to the same
                    // 8-character field width.
                    writer.Write(GetSESAMFormat("GELMNT1", g1.ELNOX, g1.ELNO, g1.ELTYP, g1.ELTYAD));
                    // The loop runs (Length - 1) / 4 + 1 times, which is the node count divided by
                    // four and rounded up. For 5 nodes it writes 2 lines covering slots 0 to 7,
                    // and GetId fills slots 5 to 7 with 0. For 0 nodes, -1 / 4 truncates to 0, so
                    // one line of four zeros is still written.
                    for (int i = 0; i <= (g1.InternalNodes.Length - 1) / 4; i++)
                        writer.Write(GetSESAMFormat("       ", GetId(i * 4, g1), GetId(1 + i * 4, g1), GetId(2 + i * 4, g1), GetId(3 + i * 4, g1)));
                }

                foreach (GELREF1 g2 in _arGELREF1)
                {
                    // GELREF1 always writes three lines of four reference numbers. A fourth line
                    // is added only in the ECCNO case below.
                    writer.Write(GetSESAMFormat("GELREF1", g2.ELNO, g2.MATNO, g2.ADDNO, g2.INTNO));
                    writer.Write(GetSESAMFormat("       ", g2.MINTNO, g2.STRANO, g2.STRENO, g2.STREPONO));
                    writer.Write(GetSESAMFormat("       ", g2.GEONO, g2.FIXNO, g2.ECCNO, g2.TRANSNO));
                    // An ECCNO of -1 adds a line of up to four ECCNOS entries and writes 0 for
                    // missing ones; entries after the fourth are not written. For example, ECCNOS
                    // {5, 6} gives 5, 6, 0, 0.
                    if (g2.ECCNO == -1)
                    {
                        writer.Write(
                            GetSESAMFormat("       ",
                            g2.ECCNOS.Length > 0 ? g2.ECCNOS[0] : 0d,
                            g2.ECCNOS.Length > 1 ? g2.ECCNOS[1] : 0d,
                            g2.ECCNOS.Length > 2 ? g2.ECCNOS[2] : 0d,
                            g2.ECCNOS.Length > 3 ? g2.ECCNOS[3] : 0d));
                    }
                }
                oProgress.UpdateProgress(15);

                // Write section cards.
                foreach (GBARM g in _arGBARM)
                {
                    // Each section type below writes a fixed number of lines per card, and unused
                    // trailing slots are written as 0 so that every line keeps four value fields.
                    writer.Write(GetSESAMFormat("GBARM", g.GEONO, g.HZ, g.BT, g.BB));
                    writer.Write(GetSESAMFormat("     ", g.SFY, g.SFZ, g.NLOBY, g.NLOBZ));
                }

                foreach (GBOX g in _arGBOX)
                {
                    writer.Write(GetSESAMFormat("GBOX", g.GEONO, g.HZ, g.TY, g.TB));
                    writer.Write(GetSESAMFormat("    ", g.TT, g.BY, g.SFY, g.SFZ));
                    // This line uses the two-value overload, so it holds only NLOBY and NLOBZ and
                    // is 40 characters wide instead of 72.
                    writer.Write(GetSESAMFormat("    ", g.NLOBY, g.NLOBZ));
                }

                foreach (GIORH g in _arGIORH)
                {
                    writer.Write(GetSESAMFormat("GIORH", g.GEONO, g.HZ, g.TY, g.BT));
                    writer.Write(GetSESAMFormat("     ", g.TT, g.BB, g.TB, g.SFY));
                    writer.Write(GetSESAMFormat("     ", g.SFZ, g.NLOBYT, g.NLOBYB, g.NLOBZ));
                }

                foreach (GUSYI g in _arGUSYI)
                {
                    writer.Write(GetSESAMFormat("GUSYI", g.GEONO, g.HZ, g.TY, g.BT));
                    writer.Write(GetSESAMFormat("     ", g.B1, g.TT, g.BB, g.B2));
                    writer.Write(GetSESAMFormat("     ", g.TB, g.SFY, g.SFZ, g.NLOBYT));
                    // The last GUSYI line carries two real values and two zero pads.
                    writer.Write(GetSESAMFormat("     ", g.NLOBYB, g.NLOBZ, 0, 0));
                }

                foreach (GLSEC g in _arGLSEC)
                {
                    writer.Write(GetSESAMFormat("GLSEC", g.GEONO, g.HZ, g.TY, g.BY));
                    writer.Write(GetSESAMFormat("     ", g.TZ, g.SFY, g.SFZ, g.K));
                    writer.Write(GetSESAMFormat("     ", g.NLOBY, g.NLOBZ, 0, 0));
                }

                foreach (GCHAN g in _arGCHAN)
                {
                    writer.Write(GetSESAMFormat("GCHAN", g.GEONO, g.HZ, g.TY, g.BY));
                    writer.Write(GetSESAMFormat("     ", g.TZ, g.SFY, g.SFZ, 0));
                    writer.Write(GetSESAMFormat("     ", g.K, g.NLOBY, g.NLOBZ, 0));
                }
                oProgress.UpdateProgress(30);

                foreach (GPIPE g in _arGPIPE)
                {
                    writer.Write(GetSESAMFormat("GPIPE", g.GEONO, g.DI, g.DY, g.T));
                    writer.Write(GetSESAMFormat("     ", g.SFY, g.SFZ, g.NCIR, g.NRAD));
                }

                // Write GBEAM* cards.
                foreach (GBEAMG g in _arGBEAMG)
                {
                    // The second field of GBEAMG is written as a constant 0; the section data
                    // starts in the third field.
                    writer.Write(GetSESAMFormat("GBEAMG", g.GEONO, 0, g.AREA, g.IX));
                    writer.Write(GetSESAMFormat("      ", g.IY, g.IZ, g.IYZ, g.WXMIN));
                    writer.Write(GetSESAMFormat("      ", g.WYMIN, g.WZMIN, g.SHARY, g.SHARZ));
                    writer.Write(GetSESAMFormat("      ", g.SHCENY, g.SHCENZ, g.SY, g.SZ));
                }

                // Write unit vector cards.
                foreach (GUNIVEC g in _arGUNIVEC)
                {
                    writer.Write(GetSESAMFormat("GUNIVEC", g.TRANSNO, g.UNIX, g.UNIY, g.UNIZ));
                }

                // Write element group defining cards.
                foreach (TDSETNAM s in _arTDSETNAM)
                {
                    // Set name cards carry four numeric header fields, followed by the set name on
                    // its own line after 8 spaces.
                    writer.Write(GetSESAMFormat("TDSETNAM", s.NFIELD, s.ISREF, s.CODNAM, s.CODTXT));
                    writer.WriteLine("        " + s.SETNAME);
                }

                foreach (GSETMEMB s in _arGSETMEMB)
                {
                    writer.Write(GetSESAMFormat("GSETMEMB", s.NFIELD, s.ISREF, s.INDEX, s.ISTYPE));
                    // ISORIG takes the first slot of the first data line, which is why the
                    // per-line counter below starts at 1 instead of 0.
                    String strLines = string.Format(provider, "        {0,16:e8}", s.ISORIG);

                    // The counter wraps after the fourth value on a line. With 5 members, ISORIG
                    // and the first three fill line one, and members four and five start line two.
                    // The counter is then 2, so the padding adds zeros for slots 2 and 3 and line
                    // two also holds four fields.
                    int NEntriesPerLine = 1;
                    foreach (int x in s.IRMEMB)
                    {
                        double val = x;

                        NEntriesPerLine += 1;
                        if (NEntriesPerLine > 4)
                        {
                            NEntriesPerLine = 1;
                            strLines += "\r\n        ";
                        }

                        strLines += string.Format(provider, "{0,16:e8}", val);
                    }

                    // Fill up lines if needed
                    if (NEntriesPerLine < 4)
                        for (int j = NEntriesPerLine; j < 4; j++)
                            strLines += string.Format(provider, "{0,16:e8}", 0d);

                    // Ends the last data line; the wrap step only inserts line breaks between
                    // lines.
                    strLines += "\r\n";
                    writer.Write(strLines);
                }
                oProgress.UpdateProgress(50);

                // Write GELTH cards.
                foreach (var geom in _arGELTH)
                {
                    // A named thickness card is preceded by a TEXT card with fields 6, GEONO, 1
                    // and 72 and a text line of 6 spaces, GELTH and the name. An empty name writes
                    // only the GELTH line.
                    if (geom.NAME != "")
                    {
                        writer.Write(GetSESAMFormat("TEXT", 6, geom.GEONO, 1, 72));
                        writer.WriteLine("      GELTH" + geom.NAME);
                    }
                    writer.Write(GetSESAMFormat("GELTH", geom.GEONO, geom.TH, geom.NINT, 0));
                }

                // Write BNTRCOS cards.
                foreach (BNTRCOS t in _arBNTRCOS)
                {
                    // The nine direction cosines are written column by column, C11, C21, C31, then
                    // C12 and so on. The last line is padded with two zeros.
                    writer.Write(GetSESAMFormat("BNTRCOS", t.TRANSNO, t.C11, t.C21, t.C31));
                    writer.Write(GetSESAMFormat("       ", t.C12, t.C22, t.C32, t.C13));
                    writer.Write(GetSESAMFormat("       ", t.C23, t.C33, 0, 0));
                }

                // Write MTRMEL cards.
                foreach (MTRMEL t in _arMTRMEL)
                    writer.Write(GetSESAMFormat("MTRMEL", t.ELNO, t.OANG, 0, 0));

                foreach (MTRSOL t in _arMTRSOL)
                    writer.Write(GetSESAMFormat("MTRSOL", t.ELNO, t.TRANS2, 0, 0));

                // Write Node cards.
                foreach (BNDOF b in _arBNDOF)
                    writer.Write(GetSESAMFormat("BNDOF", b.NODENO, b.TRANSD, b.TRANSR, 0));

                // BLDEP
                foreach (Bldep b in _arBLDEP)
                {
                    // The header gives the node, the number of dependent degrees of freedom and
                    // the dependency count. Each DEPDOF entry then writes a line of three values
                    // and a zero. The two-space name is widened to 8 characters by the format.
                    writer.Write(GetSESAMFormat("BLDEP", b.NODENO, b.CNOD, b.NDDOF, b.NDEP));

                    foreach (var bdepDOF in b.DEPDOF)
                    {
                        writer.Write(GetSESAMFormat("  ",
                            bdepDOF.DEPDOFi, bdepDOF.INDEPDOFi, bdepDOF.Bij, 0));
                    }
                }

                foreach (BNBCD b in _arBNBCD)
                {
                    // BNBCD always writes two lines: the node, the DOF count and six fix codes.
                    writer.Write(GetSESAMFormat("BNBCD", b.NODENO, b.NDOF, b.FIX1, b.FIX2));
                    writer.Write(GetSESAMFormat("     ", b.FIX3, b.FIX4, b.FIX5, b.FIX6));
                }
                oProgress.UpdateProgress(70);

                // Write BNDISPL cards.
                foreach (BNDISPL b in _arBNDISPL)
                {
                    // The third line, with displacements 3 to 6, is written only when NDOF > 2. A
                    // card with NDOF 2 therefore has a header and one data line that holds RDISPL1
                    // and RDISPL2.
                    writer.Write(GetSESAMFormat("BNDISPL", b.LLC, b.DTYPE, b.COMPLX, 0));
                    writer.Write(GetSESAMFormat("       ", b.NODENO, b.NDOF, b.RDISPL1, b.RDISPL2));

                    if (b.NDOF > 2)
                        writer.Write(GetSESAMFormat("       ", b.RDISPL3, b.RDISPL4, b.RDISPL5, b.RDISPL6));
                }

                // Write BNTEMP cards.
                foreach (BNTEMP b in _arBNTEMP)
                {
                    // The continuation names here have different numbers of spaces, but the
                    // left-aligned 8-character field pads each of them to the same width, so the
                    // output layout is identical.
                    writer.Write(GetSESAMFormat("BNTEMP", b.LLC, b.DTYPE, b.COMPLX, 0));
                    writer.Write(GetSESAMFormat("      ", b.NODENO, b.NDOF, b.RTEMP1, b.RTEMP2));

                    if (b.NDOF > 2)
                        writer.Write(GetSESAMFormat("       ", b.RTEMP3, b.RTEMP4, b.RTEMP5, b.RTEMP6));
                }

                // Write Material cards
                foreach (Misosel m in _arMISOSEL)
                {
                    // Isotropic material cards write six properties over two lines, padded with
                    // two zeros.
                    writer.Write(GetSESAMFormat("MISOSEL", m.Matno, m.YOUNG, m.POISS, m.RHO));
                    writer.Write(GetSESAMFormat("       ", m.DAMP, m.ALPHA, 0, 0));
                }

                foreach (MORSMEL m in _arMORSMEL)
                {
                    // MORSMEL writes 17 values over five lines, with the last line padded by three
                    // zeros.
                    writer.Write(GetSESAMFormat("MORSMEL", m.Matno, m.Q1, m.Q2, m.Q3));
                    writer.Write(GetSESAMFormat("       ", m.RHO, m.D11, m.D21, m.D22));
                    writer.Write(GetSESAMFormat("       ", m.D31, m.D32, m.D33, m.PS1));
                    writer.Write(GetSESAMFormat("       ", m.PS2, m.DAMP1, m.DAMP2, m.ALPHA1));
                    writer.Write(GetSESAMFormat("       ", m.ALPHA2, 0, 0, 0));
                }

                foreach (MORSSOL m in _arMORSSOL)
                {
                    // MORSSOL writes the lower triangle of the 6 by 6 D matrix row by row,
                    // followed by damping, expansion and TRANSNO, over eight lines.
                    writer.Write(GetSESAMFormat("MORSSOL", m.Matno, m.RHO, m.D11, m.D21));
                    writer.Write(GetSESAMFormat("       ", m.D22, m.D31, m.D32, m.D33));
                    writer.Write(GetSESAMFormat("       ", m.D41, m.D42, m.D43, m.D44));
                    writer.Write(GetSESAMFormat("       ", m.D51, m.D52, m.D53, m.D54));
                    writer.Write(GetSESAMFormat("       ", m.D55, m.D61, m.D62, m.D63));
                    writer.Write(GetSESAMFormat("       ", m.D64, m.D65, m.D66, m.DAMP1));
                    writer.Write(GetSESAMFormat("       ", m.DAMP2, m.DAMP3, m.ALPHA1, m.ALPHA2));
                    writer.Write(GetSESAMFormat("       ", m.ALPHA3, m.TRANSNO, 0, 0));
                }
                oProgress.UpdateProgress(90);

                // Write MAXSPR cards.
                foreach (MAXSPR m in _arMAXSPR)
                {
                    // Each axial spring writes one line with its number and SCON, padded by two
                    // zeros.
                    writer.Write(GetSESAMFormat("MAXSPR", m.Matno, m.SCON, 0, 0));
                }

                foreach (MGSPRNG c in _arMGSPRNG)
                {
                    // Kij is indexed from 1, and the lower triangle is written column by column.
                    // NDOF 3 writes 6 stiffness values and NDOF 6 writes 21, so Kij must be at
                    // least 7 by 7 for NDOF 6. Any other NDOF is logged and that card is skipped,
                    // but the save goes on.
                    if (c.NDOF == 1)
                        writer.Write(GetSESAMFormat("MGSPRNG", c.Matno, c.NDOF, c.Kij[1, 1], 0));
                    else if (c.NDOF == 3)
                    {
                        writer.Write(GetSESAMFormat("MGSPRNG", c.Matno, c.NDOF, c.Kij[1, 1], c.Kij[2, 1]));
                        writer.Write(GetSESAMFormat("       ", c.Kij[3, 1], c.Kij[2, 2], c.Kij[3, 2], c.Kij[3, 3]));
                    }
                    else if (c.NDOF == 6)
                    {
                        writer.Write(GetSESAMFormat("MGSPRNG", c.Matno, c.NDOF, c.Kij[1, 1], c.Kij[2, 1]));
                        writer.Write(GetSESAMFormat("       ", c.Kij[3, 1], c.Kij[4, 1], c.Kij[5, 1], c.Kij[6, 1]));
                        writer.Write(GetSESAMFormat("       ", c.Kij[2, 2], c.Kij[3, 2], c.Kij[4, 2], c.Kij[5, 2]));
                        writer.Write(GetSESAMFormat("       ", c.Kij[6, 2], c.Kij[3, 3], c.Kij[4, 3], c.Kij[5, 3]));
                        writer.Write(GetSESAMFormat("       ", c.Kij[6, 3], c.Kij[4, 4], c.Kij[5, 4], c.Kij[6, 4]));
                        writer.Write(GetSESAMFormat("       ", c.Kij[5, 5], c.Kij[6, 5], c.Kij[6, 6], 0));
                    }
                    else
                        logger.Error(this, "Failed to save MGSPRNG with NDOF equal to :{0}", c.NDOF);
                }

                foreach (Mshglsp msh in _arMSHGLSP)
                {
                    // The value list is written four values per line. Only the first line carries
                    // the card's Name; later lines get an empty name that pads to 8 spaces. Six
                    // values give two lines, the second being v5, v6, 0, 0. An empty list writes
                    // nothing for that card.
                    List<double> values = msh.GetValues();
                    for (int row = 0; row < values.Count; row += 4)
                    {
                        var prefix = row == 0 ? msh.Name : string.Empty;
                        if (values.Count > row)
                            writer.Write(
                                GetSESAMFormat(prefix,
                                               values[row],
                                               values.Count > row + 1 ? values[row + 1] : 0d,
                                               values.Count > row + 2 ? values[row + 2] : 0d,
                                               values.Count > row + 3 ? values[row + 3] : 0d));
                    }
                }

                foreach (MGMASS c in _arMGMASS)
                {
                    // Unlike MGSPRNG, Mij is indexed from 0, and only its diagonal is used. The
                    // lower triangle is written column by column with zeros in the off-diagonal
                    // slots: for NDOF 3 that is M11, 0, 0, M22, 0, M33. Any other NDOF writes
                    // nothing and logs nothing.
                    if (c.NDOF == 3)
                    {
                        writer.Write(GetSESAMFormat("MGMASS ", c.Matno, c.NDOF, c.Mij[0, 0], 0));
                        writer.Write(GetSESAMFormat("       ", 0, c.Mij[1, 1], 0, c.Mij[2, 2]));
                    }
                    if (c.NDOF == 6)
                    {
                        // These locals keep the value 0 and fill the 15 off-diagonal positions of
                        // the 21-value lower triangle for NDOF 6.
                        double m21 = 0; double m31 = 0; double m41 = 0; double m51 = 0; double m61 = 0;
                        double m32 = 0; double m42 = 0; double m52 = 0;
                        double m62 = 0;
                        double m43 = 0; double m53 = 0; double m63 = 0;
                        double m54 = 0; double m64 = 0; double m65 = 0;

                        writer.Write(GetSESAMFormat("MGMASS ", c.Matno, c.NDOF, c.Mij[0, 0], m21));
                        writer.Write(GetSESAMFormat("       ", m31, m41, m51, m61));
                        writer.Write(GetSESAMFormat("       ", c.Mij[1, 1], m32, m42, m52));
                        writer.Write(GetSESAMFormat("       ", m62, c.Mij[2, 2], m43, m53));
                        writer.Write(GetSESAMFormat("       ", m63, c.Mij[3, 3], m54, m64));
                        writer.Write(GetSESAMFormat("       ", c.Mij[4, 4], m65, c.Mij[5, 5], 0));

                    }
                }
                oProgress.UpdateProgress(90);

                // Write BNLOAD cards.
                foreach (BNLOAD b in _arBNLOAD)
                {
                    // BNLOAD writes a header line, then the node, the DOF count and the first two
                    // real load components.
                    writer.Write(GetSESAMFormat("BNLOAD", b.LLC, b.LOTYP, b.COMPLX, 0));
                    writer.Write(GetSESAMFormat("      ", b.NODENO, b.NDOF, b.RLOAD1, b.RLOAD2));

                    // Real components 3 to 6 follow only when NDOF > 2, in the same way as for
                    // BNDISPL.
                    if (b.NDOF > 2)
                        writer.Write(GetSESAMFormat("      ", b.RLOAD3, b.RLOAD4, b.RLOAD5, b.RLOAD6));

                    // COMPLX is compared against 0.5, so a stored flag of 1 counts as complex. The
                    // imaginary parts then add two lines, the last one padded with two zeros.
                    if (b.COMPLX > 0.5)
                    {
                        writer.Write(GetSESAMFormat("      ", b.ILOAD1, b.ILOAD2, b.ILOAD3, b.ILOAD4));
                        writer.Write(GetSESAMFormat("      ", b.ILOAD5, b.ILOAD6, 0.0, 0.0));
                    }
                }

                foreach (BNMASS b in _arBNMASS)
                {
                    // The third mass line is written only when NDOF > 2. The three-space name
                    // still pads to the 8-character field.
                    writer.Write(GetSESAMFormat("BNMASS", b.NODENO, b.NDOF, b.MASS1, b.MASS2));
                    if (b.NDOF > 2)
                        writer.Write(GetSESAMFormat("   ", b.MASS3, b.MASS4, b.MASS5, b.MASS6));
                }

                foreach (BGRAV b in _arBGRAV)
                {
                    // The gravity card puts LLC and OPT in the header and the acceleration vector
                    // GX, GY, GZ on the second line.
                    writer.Write(GetSESAMFormat("BGRAV", b.LLC, 0, 0, b.OPT));
                    writer.Write(GetSESAMFormat("     ", b.GX, b.GY, b.GZ, 0.0));
                }

                // A rigid-body card has the header, the reference point and R1 to R4 on three
                // lines. COMPLX equal to exactly 1 adds two lines with R5, R6 and the six
                // imaginary parts, giving 5 lines. Any other value writes R5 and R6 with two
                // zeros, giving 4 lines.
                foreach (BRIG b in _arBRIGAC)
                {
                    writer.Write(GetSESAMFormat("BRIGAC", b.LLC, 0, b.COMPLX, 0));
                    writer.Write(GetSESAMFormat("      ", b.XCOORD, b.YCOORD, b.ZCOORD, 0.0));
                    writer.Write(GetSESAMFormat("      ", b.R1, b.R2, b.R3, b.R4));

                    if (b.COMPLX == 1)
                    {
                        writer.Write(GetSESAMFormat("      ", b.R5, b.R6, b.I1, b.I2));
                        writer.Write(GetSESAMFormat("      ", b.I3, b.I4, b.I5, b.I6));
                    }
                    else
                        writer.Write(GetSESAMFormat("      ", b.R5, b.R6, 0.0, 0.0));
                }

                // Uses the same layout and the same test on COMPLX as BRIGAC, under the card name
                // BRIGDI.
                foreach (BRIG b in _arBRIGDI)
                {
                    writer.Write(GetSESAMFormat("BRIGDI", b.LLC, 0, b.COMPLX, 0));
                    writer.Write(GetSESAMFormat("      ", b.XCOORD, b.YCOORD, b.ZCOORD, 0.0));
                    writer.Write(GetSESAMFormat("      ", b.R1, b.R2, b.R3, b.R4));
                    if (b.COMPLX == 1)
                    {
                        writer.Write(GetSESAMFormat("      ", b.R5, b.R6, b.I1, b.I2));
                        writer.Write(GetSESAMFormat("      ", b.I3, b.I4, b.I5, b.I6));
                    }
                    else
                        writer.Write(GetSESAMFormat("      ", b.R5, b.R6, 0.0, 0.0));
                }

                // Uses the same layout and the same test on COMPLX as BRIGAC, under the card name
                // BRIGVE.
                foreach (BRIG b in _arBRIGVE)
                {
                    writer.Write(GetSESAMFormat("BRIGVE", b.LLC, 0, b.COMPLX, 0));
                    writer.Write(GetSESAMFormat("      ", b.XCOORD, b.YCOORD, b.ZCOORD, 0.0));
                    writer.Write(GetSESAMFormat("      ", b.R1, b.R2, b.R3, b.R4));

                    if (b.COMPLX == 1)
                    {
                        writer.Write(GetSESAMFormat("      ", b.R5, b.R6, b.I1, b.I2));
                        writer.Write(GetSESAMFormat("      ", b.I3, b.I4, b.I5, b.I6));
                    }
                    else
                        writer.Write(GetSESAMFormat("      ", b.R5, b.R6, 0.0, 0.0));
                }

                // Write Element Cards
                foreach (BELOAD1 be in _arBELOAD1)
                {
                    // Two header lines are followed by a free-length data block that is built in
                    // strDataValue.
                    writer.Write(GetSESAMFormat("BELOAD1", be.LLC, be.LOTYP, be.COMPLX, be.OPT));
                    writer.Write(GetSESAMFormat("       ", be.ELNO, be.L1, be.L2, be.EDOF));

                    strDataValue = "        ";
                    // INTNO occupies the first slot of the data block, so the counter starts at 1,
                    // as in GSETMEMB.
                    var NEntriesPerLine = 1;
                    strDataValue += string.Format(provider, "{0,16:e8}", be.INTNO);

                    int i;
                    // EDOF real values come first, then EDOF imaginary values if the card is
                    // complex. With EDOF 3 and a real load, INTNO plus 3 values fill one line with
                    // no padding. With EDOF 6 and a complex load there are 13 entries: three full
                    // lines, then one value and three zeros. RINT and IINT must hold at least EDOF
                    // entries.
                    for (i = 0; i < be.EDOF; i++)
                    {
                        NEntriesPerLine += 1;
                        if (NEntriesPerLine > 4)
                        {
                            NEntriesPerLine = 1;
                            strDataValue += "\r\n        ";
                        }

                        strDataValue += string.Format(provider, "{0,16:e8}", be.RINT[i]);
                    }

                    // Uses the same 0.5 threshold as BNLOAD to decide whether the imaginary values
                    // are present.
                    if (be.COMPLX > 0.5)
                    {
                        for (i = 0; i < be.EDOF; i++)
                        {
                            NEntriesPerLine += 1;
                            if (NEntriesPerLine > 4)
                            {
                                NEntriesPerLine = 1;
                                strDataValue += "\r\n        ";
                            }

                            strDataValue += string.Format(provider, "{0,16:e8}", be.IINT[i]);
                        }
                    }

                    // Fill up lines if needed
                    if (NEntriesPerLine < 4)
                        for (i = NEntriesPerLine; i < 4; i++)
                            strDataValue += string.Format(provider, "{0,16:e8}", 0.0);

                    // Ends the last data line before the whole block goes to the writer in one
                    // call.
                    strDataValue += "\r\n";
                    writer.Write(strDataValue);
                }
                // Reaching this position means every card except the element-level loads and the
                // trailing text has been written.
                oProgress.UpdateProgress(95);

                foreach (BEUSLO b in _arBEUSLO)
                {
                    // BEUSLO has two header lines, with the element, NDOF, INTNO and SIDE on the
                    // second.
                    writer.Write(GetSESAMFormat("BEUSLO", b.LLC, b.LOTYP, b.COMPLX, b.LAYER));
                    writer.Write(GetSESAMFormat("      ", b.ELNO, b.NDOF, b.INTNO, b.SIDE));

                    strDataValue = "        ";
                    // There is no leading value here, so the counter starts at 0. NDOF 3 with a
                    // real load gives three values and one zero pad. NDOF 0 gives a line of four
                    // zeros.
                    int NEntriesPerLine = 0;
                    for (int i = 0; i < b.NDOF; i++)
                    {
                        NEntriesPerLine += 1;
                        if (NEntriesPerLine > 4)
                        {
                            NEntriesPerLine = 1;
                            strDataValue += "\r\n        ";
                        }

                        strDataValue += string.Format(provider, "{0,16:e8}", b.RLOAD[i]);
                    }

                    if (b.COMPLX > 0.5)
                    {
                        for (int i = 0; i < b.NDOF; i++)
                        {
                            NEntriesPerLine += 1;
                            if (NEntriesPerLine > 4)
                            {
                                NEntriesPerLine = 1;
                                strDataValue += "\r\n        ";
                            }

                            strDataValue += string.Format(provider, "{0,16:e8}", b.ILOAD[i]);
                        }
                    }

                    // Fill up lines if needed.
                    if (NEntriesPerLine < 4)
                        for (int i = NEntriesPerLine; i < 4; i++)
                            strDataValue += string.Format(provider, "{0,16:e8}", 0.0);

                    strDataValue += "\r\n";
                    writer.Write(strDataValue);
                }

                foreach (BEISTE b in _arBEISTE)
                {
                    // The first value of TiNegZ rides as the fourth field of the second line, so
                    // TiNegZ must hold at least one entry even when TOP is neither 1 nor 2.
                    writer.Write(GetSESAMFormat("BEISTE", b.LLC, b.LOTYP, 0.0, b.TOP));
                    var val = b.TiNegZ[0];
                    writer.Write(GetSESAMFormat("      ", b.ELNO, b.NNOD, b.INTNO, val));

                    // With TOP 1 and LOTYP 2, one more line carries TiPosZ[0] and three zeros. TOP
                    // 1 with any other LOTYP ends the card after two lines.
                    if ((b.TOP == 1) && (b.LOTYP == 2))
                        writer.Write(GetSESAMFormat("      ", b.TiPosZ[0], 0.0, 0.0, 0.0));

                    // With TOP 2, the remaining TiNegZ values from index 1 are written, then all
                    // NNOD TiPosZ values when LOTYP is 2. For NNOD 4 and LOTYP 2 that is 3 + 4 = 7
                    // values: one full line, then three values and one zero. Any other TOP writes
                    // only the two header lines.
                    if (b.TOP == 2)
                    {
                        strDataValue = "        ";
                        int NEntriesPerLine = 0;

                        for (int i = 1; i < b.NNOD; i++)
                        {
                            NEntriesPerLine++;
                            if (NEntriesPerLine > 4)
                            {
                                NEntriesPerLine = 1;
                                strDataValue += "\r\n        ";
                            }

                            strDataValue += string.Format(provider, "{0,16:e8}", b.TiNegZ[i]);
                        }

                        if (b.LOTYP == 2)
                        {
                            for (int i = 0; i < b.NNOD; i++)
                            {
                                NEntriesPerLine++;
                                if (NEntriesPerLine > 4)
                                {
                                    NEntriesPerLine = 1;
                                    strDataValue += "\r\n        ";
                                }

                                strDataValue += string.Format(provider, "{0,16:e8}", b.TiPosZ[i]);
                            }
                        }

                        // Fill up last line with zeros
                        if (NEntriesPerLine < 4)
                        {
                            for (int i = NEntriesPerLine; i < 4; i++)
                            {
                                strDataValue += string.Format(provider, "{0,16:e8}", 0.0);
                            }
                        }

                        strDataValue += "\r\n";
                        writer.Write(strDataValue);
                    }
                }

                // Write TEXT(DATA) cards.
                foreach (var x in _arTEXTDATA)
                {
                    // Trailing text lines are written in full, without the 72-character cut used
                    // for the heading and date cards.
                    writer.Write(GetSESAMFormat("TEXT", x.TYPE, x.SUBTYPE, x.NRECS, x.NBYTE));
                    foreach (var line in x.TXTLINE)
                    {
                        writer.WriteLine("        " + line);
                    }
                }

                // FinishTask is reached only when every card was written; the catch calls
                // AbortTask instead.
                oProgress.FinishTask();
            }
            catch (Exception e)
            {
                // Any exception from a card, such as a short array or a mismatched list, ends the
                // write at that card. The log gets the exception message and the last block held
                // in strDataValue.
                logger.Error(this, "Error appeared when reading bdf file. {0} line: {1}", e.Message, strDataValue);
                bValid = false;
                oProgress.AbortTask();
            }

            // The end card is written only after a complete pass, so a file from a failed save can
            // be told apart by its missing IEND line.
            if (bValid)
            {
                // This literal is the same text GetSESAMFormat would give for IEND with four
                // zeros, but it has no trailing line break, so IEND is the last line of the file.
                writer.Write("IEND     0.00000000e+000 0.00000000e+000 0.00000000e+000 0.00000000e+000");
            }

            // The writer is closed on both the success path and the failure path, which flushes
            // the buffered text and releases the file.
            writer.Close();

            return bValid;
        }


        /// <summary>
        /// Holds the single IDENT card; its SLEVEL, SELTYP and SELMOD values form the first line of
        /// the output.
        /// </summary>
        public GALDALOR.Sesam.Converters.SNS.SesamModel.MasterData.IDENT _arIDENT = new IDENT();

        /// <summary>
        /// Heading text cards. Because this is the first TEXTDATA list in GetAllLists,
        /// AddCard&lt;TEXTDATA&gt; always adds to this list.
        /// </summary>
        public List<TEXTDATA> _arHeadingTEXTDATA = new List<TEXTDATA>();

        /// <summary>
        /// Cards written with the DATE card name. AddCard&lt;TEXTDATA&gt; never reaches this list,
        /// so it is filled only through the field itself.
        /// </summary>
        public List<TEXTDATA> _arDateTEXTDATA = new List<TEXTDATA>();

        /// <summary>
        /// Node cards, paired by position with _arGCOORD when the file is written.
        /// </summary>
        public List<GNODE> _arGNODE = new List<GNODE>();

        /// <summary>
        /// Coordinate cards, paired by position with _arGNODE when written. The load summary finds
        /// them by NODENO through FindGCOORD.
        /// </summary>
        public List<GCOORD> _arGCOORD = new List<GCOORD>();

        public List<GECCEN> _arGECCEN = new List<GECCEN>();

        /// <summary>
        /// Element cards. The load summary reads the element's first two, three or four
        /// InternalNodes entries, depending on ELTYP.
        /// </summary>
        public List<GELMNT1> _arGELMNT1 = new List<GELMNT1>();

        /// <summary>
        /// Element reference cards, matched to elements by ELNO. Their GEONO and MATNO lead to the
        /// section, thickness, material and mass cards used in the gravity totals.
        /// </summary>
        public List<GELREF1> _arGELREF1 = new List<GELREF1>();

        public List<GBARM> _arGBARM = new List<GBARM>();

        public List<GBOX> _arGBOX = new List<GBOX>();

        public List<GIORH> _arGIORH = new List<GIORH>();

        public List<GUSYI> _arGUSYI = new List<GUSYI>();

        public List<GLSEC> _arGLSEC = new List<GLSEC>();

        public List<GCHAN> _arGCHAN = new List<GCHAN>();

        public List<GPIPE> _arGPIPE = new List<GPIPE>();

        /// <summary>
        /// Thickness cards; TH multiplies the element area to give the volume for the shell and
        /// solid gravity terms.
        /// </summary>
        public List<GELTH> _arGELTH = new List<GELTH>();

        /// <summary>
        /// General beam cards; only AREA is used by the load summary, for the truss volume.
        /// </summary>
        public List<GBEAMG> _arGBEAMG = new List<GBEAMG>();

        public List<Misosel> _arMISOSEL = new List<Misosel>();

        public List<MORSMEL> _arMORSMEL = new List<MORSMEL>();

        public List<MORSSOL> _arMORSSOL = new List<MORSSOL>();

        public List<GUNIVEC> _arGUNIVEC = new List<GUNIVEC>();

        public List<TDSETNAM> _arTDSETNAM = new List<TDSETNAM>();

        public List<GSETMEMB> _arGSETMEMB = new List<GSETMEMB>();

        public List<TEXT> _arTEXT = new List<TEXT>();

        /// <summary>
        /// Text cards written after all other cards, with their lines in full.
        /// </summary>
        public List<TEXTDATA> _arTEXTDATA = new List<TEXTDATA>();

        public List<BNTRCOS> _arBNTRCOS = new List<BNTRCOS>();

        public List<MTRMEL> _arMTRMEL = new List<MTRMEL>();

        public List<MTRSOL> _arMTRSOL = new List<MTRSOL>();

        public List<BNDOF> _arBNDOF = new List<BNDOF>();

        public List<Bldep> _arBLDEP = new List<Bldep>();

        public List<BNBCD> _arBNBCD = new List<BNBCD>();

        public List<BNDISPL> _arBNDISPL = new List<BNDISPL>();

        public List<BNTEMP> _arBNTEMP = new List<BNTEMP>();

        /// <summary>
        /// The number of TDLOAD cards sets how many load-case columns the load summary allocates.
        /// </summary>
        public List<TDLOAD> _arTDLOAD = new List<TDLOAD>();

        public List<BNLOAD> _arBNLOAD = new List<BNLOAD>();

        public List<BNMASS> _arBNMASS = new List<BNMASS>();

        public List<BGRAV> _arBGRAV = new List<BGRAV>();

        /// <summary>
        /// AddCard&lt;BRIG&gt; always adds here, because this is the first BRIG list in
        /// GetAllLists. The two BRIG lists below are filled only through their fields.
        /// </summary>
        public List<BRIG> _arBRIGAC = new List<BRIG>();

        public List<BRIG> _arBRIGDI = new List<BRIG>();

        public List<BRIG> _arBRIGVE = new List<BRIG>();

        public List<BELOAD1> _arBELOAD1 = new List<BELOAD1>();

        public List<BEUSLO> _arBEUSLO = new List<BEUSLO>();

        public List<BEISTE> _arBEISTE = new List<BEISTE>();

        public List<MAXSPR> _arMAXSPR = new List<MAXSPR>();

        public List<MGSPRNG> _arMGSPRNG = new List<MGSPRNG>();

        /// <summary>
        /// Mass cards, matched by MATNO. Their diagonal terms are added straight into the gravity
        /// totals.
        /// </summary>
        public List<MGMASS> _arMGMASS = new List<MGMASS>();

        public List<int> _idxGroupGNODE = new List<int>();

        public List<int> _idxGroupGELMNT1 = new List<int>();

        public List<int> _idxGroupBEAM = new List<int>();

        public List<Mshglsp> _arMSHGLSP = new List<Mshglsp>();

        /// <summary>
        /// Returns 0 for a slot past the end of InternalNodes, which pads the last node line of a
        /// GELMNT1 card; for example, slot 6 of a 5-node element gives 0.
        /// </summary>
        private static int GetId(int id, GELMNT1 oElem)
        {
            return oElem.InternalNodes.Length <= id ? 0 : oElem.InternalNodes[id];
        }

        /// <summary>
        /// Builds one card line: the name left-aligned and padded to 8 characters, then four values
        /// right-aligned in 16-character exponent fields with 8 decimals, ending in CRLF. For
        /// example, the value 1.5 becomes " 1.50000000e+000". A negative value such as -1.5 fills
        /// all 16 characters, with no space before it. A name longer than 8 characters is not cut,
        /// and it would shift the fields after it.
        /// </summary>
        private string GetSESAMFormat(string strValue, double dwValue1, double dwValue2, double dwValue3, double dwValue4)
        {
            IFormatProvider provider = CultureInfo.InvariantCulture.NumberFormat;

            return string.Format(provider, "{0,-8:G}{1,16:e8}{2,16:e8}{3,16:e8}{4,16:e8}\r\n",
                new object[] { strValue, dwValue1, dwValue2, dwValue3, dwValue4 });
        }

        /// <summary>
        /// Uses the same field layout with only two values, giving a 40-character line; it is used
        /// for the last GBOX line.
        /// </summary>
        private string GetSESAMFormat(string strValue, double dwValue1, double dwValue2)
        {
            IFormatProvider provider = CultureInfo.InvariantCulture.NumberFormat;

            return string.Format(provider, "{0,-8:G}{1,16:e8}{2,16:e8}\r\n", new object[] { strValue, dwValue1, dwValue2 });
        }

        /// <summary>
        /// Builds a text listing of the card count for every non-empty list, followed by a count
        /// per element type under the GELMNT1 line. An empty model gives only the title line.
        /// </summary>
        public string CreateSummaryReport()
        {
            string strStatMsg = " Summary of Sesam object model: \r\n";

            if (_arGNODE.Count > 0)
                strStatMsg += "\r\n Number of GNODE, Nodes:                       " + _arGNODE.Count;
            if (_arGCOORD.Count > 0)
                strStatMsg += "\r\n Number of GCOORD, Coordinates:                " + _arGCOORD.Count;
            if (_arGECCEN.Count > 0)
                strStatMsg += "\r\n Number of GECCEN, Eccentricities:             " + _arGECCEN.Count;
            if (_arGELREF1.Count > 0)
                strStatMsg += "\r\n Number of GELREF1, ElemRef1:                  " + _arGELREF1.Count;
            if (_arGELMNT1.Count > 0)
                strStatMsg += "\r\n Number of GELMNT1, Element1:                  " + _arGELMNT1.Count;

            // The histogram counts only rounded ELTYP values from 1 to 163. Elements of other
            // types still count in the GELMNT1 total but get no breakdown line.
            int[] nElemType = new int[165];
            foreach (var g1 in _arGELMNT1)
            {
                int id = Convert.ToInt32(g1.ELTYP);
                if (id > 0 && id < 164)
                    nElemType[id] += 1;
            }

            // Types are listed in ascending order, and only types that occur at least once are
            // listed.
            for (int i = 1; i < 164; i++)
            {
                if (nElemType[i] > 0)
                    strStatMsg += "\r\n   This includes: " + nElemType[i] + "  for element type: " + i;
            }

            if (_arGBARM.Count > 0)
                strStatMsg += "\r\n Number of GBARM, Bar sections:                " + _arGBARM.Count;

            if (_arGBOX.Count > 0)
                strStatMsg += "\r\n Number of GBOX,  Box section properties:      " + _arGBOX.Count;

            if (_arGIORH.Count > 0)
                strStatMsg += "\r\n Number of GIORH, I or H section properties:   " + _arGIORH.Count;

            if (_arGUSYI.Count > 0)
                strStatMsg += "\r\n Number of GUSYI, Unsymmetrical I sect. prop.: " + _arGUSYI.Count;

            if (_arGLSEC.Count > 0)
                strStatMsg += "\r\n Number of GLSEC, L Section properties:        " + _arGLSEC.Count;

            if (_arGCHAN.Count > 0)
                strStatMsg += "\r\n Number of GCHAN, Channel Section properties:  " + _arGCHAN.Count;

            if (_arGPIPE.Count > 0)
                strStatMsg += "\r\n Number of GPIPE, Pipe section properties:     " + _arGPIPE.Count;

            if (_arGELTH.Count > 0)
                strStatMsg += "\r\n Number of GELTH, Plate thickness properties:  " + _arGELTH.Count;

            if (_arMISOSEL.Count > 0)
                strStatMsg += "\r\n Number of MISOSEL, Material properties:       " + _arMISOSEL.Count;

            if (_arMORSMEL.Count > 0)
                strStatMsg += "\r\n Number of MORSMEL, Anisotropy Material prop.: " + _arMORSMEL.Count;

            if (_arMORSSOL.Count > 0)
                strStatMsg += "\r\n Number of MORSSOL, Anisotropy Material prop.: " + _arMORSSOL.Count;

            if (_arMGMASS.Count > 0)
                strStatMsg += "\r\n Number of MGMASS, Concentrated point Mass:    " + _arMGMASS.Count;

            if (_arMGSPRNG.Count > 0)
                strStatMsg += "\r\n Number of MGSPRNG, Spring to ground Material: " + _arMGSPRNG.Count;

            if (_arMSHGLSP.Count > 0)
                strStatMsg += "\r\n Number of MSHGLSP, 2-noded spring Material:   " + _arMSHGLSP.Count;

            if (_arMAXSPR.Count > 0)
                strStatMsg += "\r\n Number of MAXSPR, Axial Spring Materials:     " + _arMAXSPR.Count;

            if (_arGBEAMG.Count > 0)
                strStatMsg += "\r\n Number of GBEAMG, general Beam element data:  " + _arGBEAMG.Count;

            if (_arGUNIVEC.Count > 0)
                strStatMsg += "\r\n Number of GUNIVEC, Unit vectors:              " + _arGUNIVEC.Count;

            if (_arTDSETNAM.Count > 0)
                strStatMsg += "\r\n Number of TDSETNAM, Set names:                " + _arTDSETNAM.Count;

            if (_arGSETMEMB.Count > 0)
                strStatMsg += "\r\n Number of GSETMEMB, set members:              " + _arGSETMEMB.Count;

            if (_arBNTRCOS.Count > 0)
                strStatMsg += "\r\n Number of BNTRCOS, NtrCos:                    " + _arBNTRCOS.Count;

            if (_arBNDOF.Count > 0)
                strStatMsg += "\r\n Number of BNDOF, BnDof:                       " + _arBNDOF.Count;

            if (_arBLDEP.Count > 0)
                strStatMsg += "\r\n Number of BLDEP, Dependent nodes:             " + _arBLDEP.Count;

            if (_arBNBCD.Count > 0)
                strStatMsg += "\r\n Number of BNBCD, Boundary conditions:         " + _arBNBCD.Count;

            if (_arBNDISPL.Count > 0)
                strStatMsg += "\r\n Number of BNDISPL, Enforced Displacem.:       " + _arBNDISPL.Count;

            if (_arBNTEMP.Count > 0)
                strStatMsg += "\r\n Number of BNTEMP, Nodes with temperature:     " + _arBNTEMP.Count;

            if (_arTDLOAD.Count > 0)
                strStatMsg += "\r\n Number of TDLOAD, loads:                      " + _arTDLOAD.Count;

            if (_arBNLOAD.Count > 0)
                strStatMsg += "\r\n Number of BNLOAD, loads:                      " + _arBNLOAD.Count;

            if (_arBNMASS.Count > 0)
                strStatMsg += "\r\n Number of BNMASS, Nodes with point masses:    " + _arBNMASS.Count;

            if (_arBGRAV.Count > 0)
                strStatMsg += "\r\n Number of BGRAV, Gravity Loads:               " + _arBGRAV.Count;

            if (_arBRIGAC.Count > 0)
                strStatMsg += "\r\n Number of BRIGAC, Rigid Body Accelerations:   " + _arBRIGAC.Count;

            if (_arBRIGDI.Count > 0)
                strStatMsg += "\r\n Number of BRIGDI, Rigid Body Displacements:   " + _arBRIGDI.Count;

            if (_arBRIGVE.Count > 0)
                strStatMsg += "\r\n Number of BRIGVE, Rigid Body Velocity:        " + _arBRIGVE.Count;

            if (_arBELOAD1.Count > 0)
                strStatMsg += "\r\n Number of BELOAD1, Beam Loads:                " + _arBELOAD1.Count;

            if (_arBEUSLO.Count > 0)
                strStatMsg += "\r\n Number of BEUSLO, Element loads:              " + _arBEUSLO.Count;

            if (_arBEISTE.Count > 0)
                strStatMsg += "\r\n Number of BEISTE, Element temperature loads:  " + _arBEISTE.Count;

            if (_arTEXTDATA.Count > 0)
                strStatMsg += "\r\n Number of Text data:     " + _arTEXTDATA.Count;

            return strStatMsg;
        }

        /// <summary>
        /// Allocates one column per TDLOAD card and rows 0, 1 and 2 for X, Y and Z, then fills the
        /// tables in turn. Each step is skipped if cancellation was requested, leaving its table at
        /// zero, but the report is still built. LLC values in BELOAD1, BEUSLO and BNLOAD must lie
        /// between 1 and the TDLOAD count, because those steps index the tables without a range
        /// check.
        /// </summary>
        public string CreateLoadSummaryReport(IProgressListener oProgress)
        {
            string strStatMsg = "";

            int nLC_BGRAV = _arBGRAV.Count;
            int nLC_TDLOAD = _arTDLOAD.Count;

            // With no TDLOAD cards the tables have zero columns. The report then holds only the
            // section headers, provided no load card needs a column.
            double[,] GravP = new double[3, nLC_TDLOAD];
            double[,] LC_BELOAD1 = new double[3, nLC_TDLOAD];
            double[,] LC_BEUSLO_Normal = new double[3, nLC_TDLOAD];
            double[,] LC_BEUSLO_Component = new double[3, nLC_TDLOAD];
            double[,] LC_BNLOAD = new double[3, nLC_TDLOAD];
            double[,] LC_TOTAL = new double[3, nLC_TDLOAD];

            oProgress.StartTask("Creating load summary report.", 100);

            oProgress.UpdateProgress("Gravity loads.", 10);
            if (!oProgress.CancelRequested)
                GetLog_Pressure_BGRAV(ref GravP, oProgress);

            oProgress.UpdateProgress("Beam loads.", 20);
            if (!oProgress.CancelRequested)
                GetLog_Pressure_BELOAD1(ref LC_BELOAD1, oProgress);

            oProgress.UpdateProgress("Element Normal pressure loads.", 40);
            if (!oProgress.CancelRequested)
                GetLog_Pressure_BEUSLO_Normal(ref LC_BEUSLO_Normal, oProgress);

            oProgress.UpdateProgress("Element Component pressure loads.", 60);
            if (!oProgress.CancelRequested)
                GetLog_Pressure_BEUSLO_Component(ref LC_BEUSLO_Component, oProgress);

            oProgress.UpdateProgress("Node loads.", 80);
            if (!oProgress.CancelRequested)
                GetLog_Pressure_BNLOAD(ref LC_BNLOAD, oProgress);

            // Adds up the five tables per axis, so the total is only as complete as the steps that
            // ran before a cancellation.
            for (int kk = 0; kk < nLC_TDLOAD; kk++)
            {
                // Each load case gets the gravity total of the BGRAV records with its load case
                // number.
                LC_TOTAL[0, kk] = GravP[0, kk] + LC_BELOAD1[0, kk] + LC_BEUSLO_Normal[0, kk] + LC_BEUSLO_Component[0, kk] + LC_BNLOAD[0, kk];
                LC_TOTAL[1, kk] = GravP[1, kk] + LC_BELOAD1[1, kk] + LC_BEUSLO_Normal[1, kk] + LC_BEUSLO_Component[1, kk] + LC_BNLOAD[1, kk];
                LC_TOTAL[2, kk] = GravP[2, kk] + LC_BELOAD1[2, kk] + LC_BEUSLO_Normal[2, kk] + LC_BEUSLO_Component[2, kk] + LC_BNLOAD[2, kk];
            }

            oProgress.UpdateProgress("Writing Load summary to file ... ", 99);

            strStatMsg += "* Pressure : BGRAV\r\n";
            strStatMsg += " Gravity Load      X:          Y:         Z:\r\n";
            // Gravity rows are written per BGRAV record and use the load case column of its LLC.
            // Records whose LLC has no TDLOAD column are left out.
            for (int kk = 0; kk < nLC_BGRAV; kk++)
            {
                int gc = GetLoadCaseIndex(Convert.ToInt32(_arBGRAV[kk].LLC));
                if (gc < 0 || gc >= nLC_TDLOAD)
                    continue;
                // Two BGRAV records with the same LLC print the same column twice, and each row
                // shows their combined total.
                strStatMsg += string.Format("{0,6:G} :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n", _arBGRAV[kk].LLC, GravP[0, gc], GravP[1, gc], GravP[2, gc]);
            }

            strStatMsg += "*\r\n\r\n Pressure : BELOAD1\r\n";
            strStatMsg += " Load case      X:          Y:         Z:\r\n";
            for (int kk = 0; kk < nLC_TDLOAD; kk++)
            {
                // The row label is the column position plus one, not the LID of the TDLOAD card at
                // that position.
                strStatMsg += string.Format("{0,6:G} :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n", GetLoadCaseId(kk), LC_BELOAD1[0, kk], LC_BELOAD1[1, kk], LC_BELOAD1[2, kk]);
            }

            strStatMsg += "* Pressure : BEUSLO (Normal)\r\n";
            strStatMsg += " Load case      X:          Y:         Z:\r\n";
            for (int kk = 0; kk < nLC_TDLOAD; kk++)
            {
                strStatMsg += string.Format("{0,6:G} :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n", GetLoadCaseId(kk), LC_BEUSLO_Normal[0, kk], LC_BEUSLO_Normal[1, kk], LC_BEUSLO_Normal[2, kk]);
            }

            strStatMsg += "* Pressure : BEUSLO (Component)\r\n";
            strStatMsg += " Load case      X:          Y:         Z:\r\n";
            for (int kk = 0; kk < nLC_TDLOAD; kk++)
            {
                strStatMsg += string.Format("{0,6:G} :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n", GetLoadCaseId(kk), LC_BEUSLO_Component[0, kk], LC_BEUSLO_Component[1, kk], LC_BEUSLO_Component[2, kk]);
            }

            strStatMsg += "* Pressure : BNLOAD\r\n";
            strStatMsg += " Load case      X:          Y:         Z:\r\n";
            for (int kk = 0; kk < nLC_TDLOAD; kk++)
            {
                strStatMsg += string.Format("{0,6:G} :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n", GetLoadCaseId(kk), LC_BNLOAD[0, kk], LC_BNLOAD[1, kk], LC_BNLOAD[2, kk]);
            }

            strStatMsg += "## Total Pressure \r\n";
            strStatMsg += " Load case      X:          Y:         Z:\r\n";
            for (int kk = 0; kk < nLC_TDLOAD; kk++)
            {
                // The E4 format gives 4 decimals, so -3850.425 is printed as -3.8504E+003. That is
                // wider than 8 characters, so the alignment adds no padding.
                strStatMsg += string.Format("{0,6:G} :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n", GetLoadCaseId(kk), LC_TOTAL[0, kk], LC_TOTAL[1, kk], LC_TOTAL[2, kk]);
            }

            // The task is finished here even when the steps stopped early on cancellation.
            oProgress.FinishTask();

            return strStatMsg;
        }

        /// <summary>
        /// Sums one mass figure per axis over all truss, shell and solid elements; that figure is
        /// the same for every load case. Each BGRAV record then scales it by its GX, GY and GZ and
        /// adds the result to its own load-case column. Other element types add nothing.
        /// </summary>
        private void GetLog_Pressure_BGRAV(ref double[,] GravP, IProgressListener oProgress)
        {
            int nLC_BGRAV = _arBGRAV.Count;

            if (nLC_BGRAV == 0)
                return;

            // There is a single accumulator for the whole model; the load case only enters when
            // the BGRAV records are applied at the end.
            double[] Gravacc = new double[3] { 0.0, 0.0, 0.0 };

            int nElements = _arGELMNT1.Count;
            // Progress and cancellation are checked about 150 times per pass. With 3000 elements
            // the stride is 20, so checks happen at elements 0, 20, and so on up to 2980. Fewer
            // than 150 elements give a stride of 1.
            int nIntElements = nElements / 150;
            if (nIntElements < 1)
                nIntElements = 1;

            for (int ee = 0; ee < nElements; ee++)
            {
                if (ee % nIntElements == 0)
                {
                    oProgress.UpdateProgress("Calculating gravity load for element: " + ee + " of " + nElements + " ", 10);

                    // Returning here skips the BGRAV scaling at the end, so GravP stays at zero
                    // for every load case.
                    if (oProgress.CancelRequested)
                        return;
                }

                //if truss
                if (_arGELMNT1[ee].ELTYP == 15)
                {
                    double[] N1N2 = new double[3];
                    double[] N2N1 = new double[3];
                    double A = 0.0, Rho = 0.0, Mx = 0.0, My = 0.0, Mz = 0.0;
                    double V = 0.0;

                    // Each lookup returns -1 when no match exists. The quantity it would supply
                    // then stays 0, so an element with no section, material or mass card adds
                    // nothing from that source.
                    int iELREF1 = Convert.ToInt32(FindGELREF1(_arGELMNT1[ee].ELNO));
                    // A truss needs at least two InternalNodes entries, or the index throws.
                    int igCoord1 = Convert.ToInt32(FindGCOORD(_arGELMNT1[ee].InternalNodes[0]));
                    int igCoord2 = Convert.ToInt32(FindGCOORD(_arGELMNT1[ee].InternalNodes[1]));

                    int igBeamG = -1, iMisoSel = -1, igMassG = -1;

                    if (iELREF1 > -1)
                    {
                        igBeamG = Convert.ToInt32(FindGBEAMG(_arGELREF1[iELREF1].GEONO));
                        iMisoSel = Convert.ToInt32(FindMISOSEL(_arGELREF1[iELREF1].MATNO));
                        igMassG = Convert.ToInt32(FindMGMASS(_arGELREF1[iELREF1].MATNO));
                    }
                    if (igCoord1 > -1)
                    {
                        N1N2[0] = _arGCOORD[igCoord1].XCOORD;
                        N1N2[1] = _arGCOORD[igCoord1].YCOORD;
                        N1N2[2] = _arGCOORD[igCoord1].ZCOORD;
                    }
                    if (igCoord2 > -1)
                    {
                        N2N1[0] = _arGCOORD[igCoord2].XCOORD;
                        N2N1[1] = _arGCOORD[igCoord2].YCOORD;
                        N2N1[2] = _arGCOORD[igCoord2].ZCOORD;
                    }
                    if (igBeamG > -1)
                    {
                        A = _arGBEAMG[igBeamG].AREA;
                    }
                    if (iMisoSel > -1)
                    {
                        Rho = _arMISOSEL[iMisoSel].RHO;
                    }
                    if (igMassG > -1)
                    {
                        Mx = _arMGMASS[igMassG].Mij[0, 0];
                        My = _arMGMASS[igMassG].Mij[1, 1];
                        Mz = _arMGMASS[igMassG].Mij[2, 2];
                    }
                    // The volume is the area times the distance between the first two nodes. With
                    // area 0.01 and nodes at (0,0,0) and (3,4,0), the length is 5 and the volume
                    // is 0.05.
                    V = A * Math.Sqrt(Math.Pow(N2N1[0] - N1N2[0], 2) + Math.Pow(N2N1[1] - N1N2[1], 2) + Math.Pow(N2N1[2] - N1N2[2], 2));

                    // The same amount goes to all three axes; direction enters only through GX, GY
                    // and GZ. With a density of 7850 and no mass card, 7850 * 0.05 = 392.5 is
                    // added to each axis.
                    Gravacc[0] += (Mx + (Rho * V));
                    Gravacc[1] += (My + (Rho * V));
                    Gravacc[2] += (Mz + (Rho * V));
                }

                //if shell
                if (_arGELMNT1[ee].ELTYP == 25 || _arGELMNT1[ee].ELTYP == 26)
                {
                    double[] N1 = new double[3];
                    double[] N2 = new double[3];
                    double[] N3 = new double[3];
                    double A = 0.0, Rho = 0.0, Mx = 0.0, My = 0.0, Mz = 0.0;
                    double V = 0.0, Th = 0.0;

                    int iELREF1 = Convert.ToInt32(FindGELREF1(_arGELMNT1[ee].ELNO));
                    int igCoord1 = Convert.ToInt32(FindGCOORD(_arGELMNT1[ee].InternalNodes[0]));
                    int igCoord2 = Convert.ToInt32(FindGCOORD(_arGELMNT1[ee].InternalNodes[1]));
                    int igCoord3 = Convert.ToInt32(FindGCOORD(_arGELMNT1[ee].InternalNodes[2]));

                    int igELTH = -1, iMisoSel = -1, igMassG = -1;

                    if (iELREF1 > -1)
                    {
                        igELTH = Convert.ToInt32(FindGELTH(_arGELREF1[iELREF1].GEONO));
                        iMisoSel = Convert.ToInt32(FindMISOSEL(_arGELREF1[iELREF1].MATNO));
                        igMassG = Convert.ToInt32(FindMGMASS(_arGELREF1[iELREF1].MATNO));
                    }
                    if (igCoord1 > -1)
                    {
                        N1[0] = _arGCOORD[igCoord1].XCOORD;
                        N1[1] = _arGCOORD[igCoord1].YCOORD;
                        N1[2] = _arGCOORD[igCoord1].ZCOORD;
                    }
                    if (igCoord2 > -1)
                    {
                        N2[0] = _arGCOORD[igCoord2].XCOORD;
                        N2[1] = _arGCOORD[igCoord2].YCOORD;
                        N2[2] = _arGCOORD[igCoord2].ZCOORD;
                    }
                    if (igCoord3 > -1)
                    {
                        N3[0] = _arGCOORD[igCoord3].XCOORD;
                        N3[1] = _arGCOORD[igCoord3].YCOORD;
                        N3[2] = _arGCOORD[igCoord3].ZCOORD;
                    }

                    // The shell area comes from the triangle of the first three node entries, so
                    // the element needs at least three nodes.
                    A = GetTriangularArea(N1, N2, N3);
                    if (igELTH > -1)
                    {
                        Th = _arGELTH[igELTH].TH;
                    }

                    if (iMisoSel > -1)
                    {
                        Rho = _arMISOSEL[iMisoSel].RHO;
                    }
                    if (igMassG > -1)
                    {
                        Mx = _arMGMASS[igMassG].Mij[0, 0];
                        My = _arMGMASS[igMassG].Mij[1, 1];
                        Mz = _arMGMASS[igMassG].Mij[2, 2];
                    }
                    // Volume is area times GELTH thickness. A shell without a thickness card gets
                    // a volume of 0 and adds only its mass-card terms.
                    V = A * Th;

                    Gravacc[0] += (Mx + (Rho * V));
                    Gravacc[1] += (My + (Rho * V));
                    Gravacc[2] += (Mz + (Rho * V));
                }

                //if solid
                if (_arGELMNT1[ee].ELTYP == 24 || _arGELMNT1[ee].ELTYP == 28)
                {
                    double[] N1 = new double[3];
                    double[] N2 = new double[3];
                    double[] N3 = new double[3];
                    double[] N4 = new double[3];
                    double A = 0.0, Rho = 0.0, Mx = 0.0, My = 0.0, Mz = 0.0;
                    double V = 0.0, Th = 0.0;

                    int iELREF1 = Convert.ToInt32(FindGELREF1(_arGELMNT1[ee].ELNO));
                    int igCoord1 = Convert.ToInt32(FindGCOORD(_arGELMNT1[ee].InternalNodes[0]));
                    int igCoord2 = Convert.ToInt32(FindGCOORD(_arGELMNT1[ee].InternalNodes[1]));
                    int igderscoord3 = Convert.ToInt32(FindGCOORD(_arGELMNT1[ee].InternalNodes[2]));
                    int igCoord4 = Convert.ToInt32(FindGCOORD(_arGELMNT1[ee].InternalNodes[3]));

                    int igELTH = -1, iMisoSel = -1, iMorsMel = -1, iMorsSol = -1, igMassG = -1;

                    if (iELREF1 > -1)
                    {
                        igELTH = Convert.ToInt32(FindGELTH(_arGELREF1[iELREF1].GEONO));
                        iMisoSel = Convert.ToInt32(FindMISOSEL(_arGELREF1[iELREF1].MATNO));
                        igMassG = Convert.ToInt32(FindMGMASS(_arGELREF1[iELREF1].MATNO));
                        // A solid takes its density from MISOSEL first, then MORSMEL, then
                        // MORSSOL, using the first kind that has a card for the MATNO. Trusses and
                        // shells look only at MISOSEL.
                        if (iMisoSel < 0)
                        {
                            iMorsMel = Convert.ToInt32(FindMORSMEL(_arGELREF1[iELREF1].MATNO));
                            if (iMorsMel < 0)
                            {
                                iMorsSol = Convert.ToInt32(FindMORSSOL(_arGELREF1[iELREF1].MATNO));
                            }
                        }
                    }
                    if (igCoord1 > -1)
                    {
                        N1[0] = _arGCOORD[igCoord1].XCOORD;
                        N1[1] = _arGCOORD[igCoord1].YCOORD;
                        N1[2] = _arGCOORD[igCoord1].ZCOORD;
                    }
                    if (igCoord2 > -1)
                    {
                        N2[0] = _arGCOORD[igCoord2].XCOORD;
                        N2[1] = _arGCOORD[igCoord2].YCOORD;
                        N2[2] = _arGCOORD[igCoord2].ZCOORD;
                    }
                    if (igderscoord3 > -1)
                    {
                        N3[0] = _arGCOORD[igderscoord3].XCOORD;
                        N3[1] = _arGCOORD[igderscoord3].YCOORD;
                        N3[2] = _arGCOORD[igderscoord3].ZCOORD;
                    }
                    if (igCoord4 > -1)
                    {
                        N4[0] = _arGCOORD[igCoord4].XCOORD;
                        N4[1] = _arGCOORD[igCoord4].YCOORD;
                        N4[2] = _arGCOORD[igCoord4].ZCOORD;
                    }

                    // The solid area comes from the quadrilateral of the first four node entries,
                    // so the element needs at least four nodes. It is multiplied by the GELTH
                    // thickness in the same way as for shells.
                    A = GetQuadrilateralArea(N1, N2, N3, N4);
                    if (igELTH > -1)
                    {
                        Th = _arGELTH[igELTH].TH;
                    }

                    if (iMisoSel > -1)
                    {
                        Rho = _arMISOSEL[iMisoSel].RHO;
                    }
                    else if (iMorsMel > -1)
                    {
                        Rho = _arMORSMEL[iMorsMel].RHO;
                    }
                    else if (iMorsSol > -1)
                    {
                        Rho = _arMORSSOL[iMorsSol].RHO;
                    }

                    if (igMassG > -1)
                    {
                        Mx = _arMGMASS[igMassG].Mij[0, 0];
                        My = _arMGMASS[igMassG].Mij[1, 1];
                        Mz = _arMGMASS[igMassG].Mij[2, 2];
                    }
                    V = A * Th;

                    Gravacc[0] += (Mx + (Rho * V));
                    Gravacc[1] += (My + (Rho * V));
                    Gravacc[2] += (Mz + (Rho * V));
                }
            }

            // Continuing the truss example, a BGRAV record with GZ -9.81 adds 392.5 * -9.81 =
            // -3850.425 to the Z row of its column. Records whose column is out of range are
            // skipped.
            for (int kk = 0; kk < _arBGRAV.Count; kk++)
            {
                int LC = GetLoadCaseIndex(Convert.ToInt32(_arBGRAV[kk].LLC));
                if (LC < 0 || LC >= GravP.GetLength(1))
                    continue;
                GravP[0, LC] += Gravacc[0] * _arBGRAV[kk].GX;
                GravP[1, LC] += Gravacc[1] * _arBGRAV[kk].GY;
                GravP[2, LC] += Gravacc[2] * _arBGRAV[kk].GZ;
            }
        }

        /// <summary>
        /// No range check is done here. LLC 0 maps to -1, and only the BGRAV paths reject
        /// out-of-range results.
        /// </summary>
        private int GetLoadCaseIndex(int LoadCaseId)
        {
            //Load case IDs are 1-based and array indexes are 0-based. This method converts from one base to another.
            return LoadCaseId - 1;
        }

        private int GetLoadCaseId(int LoadCaseIndex)
        {
            //Load case IDs are 1-based and array indexes are 0-based. This method converts from one base to another.
            return LoadCaseIndex + 1;
        }

        /// <summary>
        /// Adds RINT[0] + RINT[3] to X, RINT[1] + RINT[4] to Y and RINT[2] + RINT[5] to Z in the
        /// card's column, so every BELOAD1 card needs at least six RINT entries. For example, RINT
        /// {1, 2, 3, 4, 5, 6} adds 5, 7 and 9. Each card is added before the cancellation check, so
        /// the card at a check point is still counted.
        /// </summary>
        private void GetLog_Pressure_BELOAD1(ref double[,] LoadP, IProgressListener oProgress)
        {
            int nBELOAD1 = _arBELOAD1.Count;

            int nIntElements = nBELOAD1 / 150;
            if (nIntElements < 1)
                nIntElements = 1;

            for (int ee = 0; ee < nBELOAD1; ee++)
            {
                int LC = GetLoadCaseIndex(Convert.ToInt32(_arBELOAD1[ee].LLC));
                LoadP[0, LC] += (_arBELOAD1[ee].RINT[0] + _arBELOAD1[ee].RINT[3]);
                LoadP[1, LC] += (_arBELOAD1[ee].RINT[1] + _arBELOAD1[ee].RINT[4]);
                LoadP[2, LC] += (_arBELOAD1[ee].RINT[2] + _arBELOAD1[ee].RINT[5]);

                if (ee % nIntElements == 0)
                {
                    oProgress.UpdateProgress("Calculating beam Load " + ee + " of " + nBELOAD1 + " ", 30);

                    if (oProgress.CancelRequested)
                        return;
                }
            }
        }

        /// <summary>
        /// For LOTYP 1 cards, each axis gets the pressure component times the element area times
        /// the matching component of the unit normal. Cards on unknown elements, and cards of any
        /// other LOTYP, are skipped.
        /// </summary>
        private void GetLog_Pressure_BEUSLO_Normal(ref double[,] LoadP, IProgressListener oProgress)
        {
            int nBEUSLO = _arBEUSLO.Count;

            int nIntElements = nBEUSLO / 150;
            if (nIntElements < 1)
                nIntElements = 1;

            for (int ee = 0; ee < nBEUSLO; ee++)
            {
                if (ee % nIntElements == 0)
                {
                    oProgress.UpdateProgress("Calculating normal pressure " + ee + " of " + nBEUSLO + " ", 50);

                    if (oProgress.CancelRequested)
                        return;
                }

                // LOTYP 1 cards are handled here, and LOTYP 2 cards by the component pass; the two
                // passes never count the same card.
                if (_arBEUSLO[ee].LOTYP == 1)
                {
                    double A = 0.0;
                    double[] N1N2 = new double[3];
                    double[] N2N3 = new double[3];
                    double[] N1N2xN2N3 = new double[3];
                    double[] N1 = new double[3];
                    double[] N2 = new double[3];
                    double[] N3 = new double[3];
                    double[] N4 = new double[3];

                    // If no GELMNT1 card has this element number, the card adds nothing. If the
                    // element is of another type, the area and normal stay 0 and the card also
                    // adds nothing.
                    int igELMNT1 = Convert.ToInt32(FindGELMNT1(_arBEUSLO[ee].ELNO));

                    if (igELMNT1 > -1)
                    {
                        if (_arGELMNT1[igELMNT1].ELTYP == 25 || _arGELMNT1[igELMNT1].ELTYP == 26)
                        {
                            int igCoord1 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[0]));
                            int igCoord2 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[1]));
                            int igderscoord3 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[2]));

                            if (igCoord1 > -1)
                            {
                                N1[0] = _arGCOORD[igCoord1].XCOORD;
                                N1[1] = _arGCOORD[igCoord1].YCOORD;
                                N1[2] = _arGCOORD[igCoord1].ZCOORD;
                            }
                            if (igCoord2 > -1)
                            {
                                N2[0] = _arGCOORD[igCoord2].XCOORD;
                                N2[1] = _arGCOORD[igCoord2].YCOORD;
                                N2[2] = _arGCOORD[igCoord2].ZCOORD;
                            }
                            if (igderscoord3 > -1)
                            {
                                N3[0] = _arGCOORD[igderscoord3].XCOORD;
                                N3[1] = _arGCOORD[igderscoord3].YCOORD;
                                N3[2] = _arGCOORD[igderscoord3].ZCOORD;
                            }

                            // For shells, N1N2 gets N2 - N1 and N2N3 gets N3 - N1; both are edges
                            // that start at the first node.
                            for (int kk = 0; kk < 3; kk++)
                            {
                                N1N2[kk] = N2[kk] - N1[kk];
                                N2N3[kk] = N3[kk] - N1[kk];
                            }

                            // The triangle (0,0,0), (1,0,0), (0,1,0) gives the edges (1,0,0) and
                            // (0,1,0). Crossing (0,1,0) with (1,0,0), in that order, gives the
                            // normal (0,0,-1).
                            N1N2xN2N3 = GetCrossProduct(N2N3, N1N2);
                            double MagN1N2xN2N3 = Math.Sqrt(Math.Pow(N1N2xN2N3[0], 2) + Math.Pow(N1N2xN2N3[1], 2) + Math.Pow(N1N2xN2N3[2], 2));

                            // If the nodes coincide or are collinear, the magnitude is 0, the
                            // division gives NaN, and that NaN is carried into the load-case
                            // total.
                            N1N2xN2N3[0] /= MagN1N2xN2N3;
                            N1N2xN2N3[1] /= MagN1N2xN2N3;
                            N1N2xN2N3[2] /= MagN1N2xN2N3;

                            A = GetTriangularArea(N1, N2, N3);
                        }
                        else if (_arGELMNT1[igELMNT1].ELTYP == 24 || _arGELMNT1[igELMNT1].ELTYP == 28)
                        {
                            int igCoord1 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[0]));
                            int igCoord2 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[1]));
                            int igderscoord3 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[2]));
                            int igCoord4 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[3]));

                            if (igCoord1 > -1)
                            {
                                N1[0] = _arGCOORD[igCoord1].XCOORD;
                                N1[1] = _arGCOORD[igCoord1].YCOORD;
                                N1[2] = _arGCOORD[igCoord1].ZCOORD;
                            }
                            if (igCoord2 > -1)
                            {
                                N2[0] = _arGCOORD[igCoord2].XCOORD;
                                N2[1] = _arGCOORD[igCoord2].YCOORD;
                                N2[2] = _arGCOORD[igCoord2].ZCOORD;
                            }
                            if (igderscoord3 > -1)
                            {
                                N3[0] = _arGCOORD[igderscoord3].XCOORD;
                                N3[1] = _arGCOORD[igderscoord3].YCOORD;
                                N3[2] = _arGCOORD[igderscoord3].ZCOORD;
                            }
                            if (igCoord4 > -1)
                            {
                                N4[0] = _arGCOORD[igCoord4].XCOORD;
                                N4[1] = _arGCOORD[igCoord4].YCOORD;
                                N4[2] = _arGCOORD[igCoord4].ZCOORD;
                            }

                            // For solids the two vectors are the diagonals N1 to N3 and N2 to N4.
                            // Their cross product is normal to the face when the four nodes lie in
                            // one plane.
                            for (int kk = 0; kk < 3; kk++)
                            {
                                N1N2[kk] = N3[kk] - N1[kk];
                                N2N3[kk] = N4[kk] - N2[kk];
                            }

                            N1N2xN2N3 = GetCrossProduct(N2N3, N1N2);
                            double MagN1N2xN2N3 = Math.Sqrt(Math.Pow(N1N2xN2N3[0], 2) + Math.Pow(N1N2xN2N3[1], 2) + Math.Pow(N1N2xN2N3[2], 2));

                            N1N2xN2N3[0] /= MagN1N2xN2N3;
                            N1N2xN2N3[1] /= MagN1N2xN2N3;
                            N1N2xN2N3[2] /= MagN1N2xN2N3;

                            A = GetQuadrilateralArea(N1, N2, N3, N4);
                        }

                        // LLC is not range-checked here, so it must lie between 1 and the TDLOAD
                        // count.
                        int LC = GetLoadCaseIndex(Convert.ToInt32(_arBEUSLO[ee].LLC));

                        // Continuing the triangle example, with area 0.5, normal (0,0,-1) and
                        // RLOAD[2] = 10, Z gets 10 * 0.5 * -1 = -5. RLOAD must hold at least three
                        // entries.
                        LoadP[0, LC] += (_arBEUSLO[ee].RLOAD[0] * A * N1N2xN2N3[0]);
                        LoadP[1, LC] += (_arBEUSLO[ee].RLOAD[1] * A * N1N2xN2N3[1]);
                        LoadP[2, LC] += (_arBEUSLO[ee].RLOAD[2] * A * N1N2xN2N3[2]);
                    }
                }
            }
        }

        /// <summary>
        /// For LOTYP 2 cards, each axis gets the load component times the element area, without a
        /// normal. A unit square with RLOAD (0, 0, -2) adds -2 to Z. Elements are found and
        /// measured in the same way as in the normal pass.
        /// </summary>
        private void GetLog_Pressure_BEUSLO_Component(ref double[,] LoadP, IProgressListener oProgress)
        {
            int nBEUSLO = _arBEUSLO.Count;
            int nIntElements = nBEUSLO / 150;

            if (nIntElements < 1)
                nIntElements = 1;

            for (int ee = 0; ee < nBEUSLO; ee++)
            {
                if (ee % nIntElements == 0)
                {
                    oProgress.UpdateProgress("Calculating surface element component pressure " + ee + " of " + nBEUSLO + " ", 70);

                    if (oProgress.CancelRequested)
                        return;
                }

                if (_arBEUSLO[ee].LOTYP == 2)
                {
                    double A = 0.0;
                    double[] N1 = new double[3];
                    double[] N2 = new double[3];
                    double[] N3 = new double[3];
                    double[] N4 = new double[3];

                    int igELMNT1 = Convert.ToInt32(FindGELMNT1(_arBEUSLO[ee].ELNO));

                    if (igELMNT1 > -1)
                    {
                        if (_arGELMNT1[igELMNT1].ELTYP == 25 || _arGELMNT1[igELMNT1].ELTYP == 26)
                        {
                            int igCoord1 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[0]));
                            int igCoord2 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[1]));
                            int igderscoord3 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[2]));

                            if (igCoord1 > -1)
                            {
                                N1[0] = _arGCOORD[igCoord1].XCOORD;
                                N1[1] = _arGCOORD[igCoord1].YCOORD;
                                N1[2] = _arGCOORD[igCoord1].ZCOORD;
                            }
                            if (igCoord2 > -1)
                            {
                                N2[0] = _arGCOORD[igCoord2].XCOORD;
                                N2[1] = _arGCOORD[igCoord2].YCOORD;
                                N2[2] = _arGCOORD[igCoord2].ZCOORD;
                            }
                            if (igderscoord3 > -1)
                            {
                                N3[0] = _arGCOORD[igderscoord3].XCOORD;
                                N3[1] = _arGCOORD[igderscoord3].YCOORD;
                                N3[2] = _arGCOORD[igderscoord3].ZCOORD;
                            }

                            A = GetTriangularArea(N1, N2, N3);
                        }
                        else if (_arGELMNT1[igELMNT1].ELTYP == 24 || _arGELMNT1[igELMNT1].ELTYP == 28)
                        {
                            int igCoord1 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[0]));
                            int igCoord2 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[1]));
                            int igderscoord3 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[2]));
                            int igCoord4 = Convert.ToInt32(FindGCOORD(_arGELMNT1[igELMNT1].InternalNodes[3]));

                            if (igCoord1 > -1)
                            {
                                N1[0] = _arGCOORD[igCoord1].XCOORD;
                                N1[1] = _arGCOORD[igCoord1].YCOORD;
                                N1[2] = _arGCOORD[igCoord1].ZCOORD;
                            }
                            if (igCoord2 > -1)
                            {
                                N2[0] = _arGCOORD[igCoord2].XCOORD;
                                N2[1] = _arGCOORD[igCoord2].YCOORD;
                                N2[2] = _arGCOORD[igCoord2].ZCOORD;
                            }
                            if (igderscoord3 > -1)
                            {
                                N3[0] = _arGCOORD[igderscoord3].XCOORD;
                                N3[1] = _arGCOORD[igderscoord3].YCOORD;
                                N3[2] = _arGCOORD[igderscoord3].ZCOORD;
                            }
                            if (igCoord4 > -1)
                            {
                                N4[0] = _arGCOORD[igCoord4].XCOORD;
                                N4[1] = _arGCOORD[igCoord4].YCOORD;
                                N4[2] = _arGCOORD[igCoord4].ZCOORD;
                            }

                            A = GetQuadrilateralArea(N1, N2, N3, N4);
                        }

                        // This index is not range-checked either, so LLC must lie between 1 and
                        // the TDLOAD count.
                        int LC = GetLoadCaseIndex(Convert.ToInt32(_arBEUSLO[ee].LLC));

                        LoadP[0, LC] += (_arBEUSLO[ee].RLOAD[0] * A);
                        LoadP[1, LC] += (_arBEUSLO[ee].RLOAD[1] * A);
                        LoadP[2, LC] += (_arBEUSLO[ee].RLOAD[2] * A);
                    }
                }
            }
        }

        /// <summary>
        /// Adds only RLOAD1, RLOAD2 and RLOAD3 of each node load to X, Y and Z; RLOAD4 to RLOAD6
        /// are not summed. Each card is added before the cancellation check.
        /// </summary>
        private void GetLog_Pressure_BNLOAD(ref double[,] LoadP, IProgressListener oProgress)
        {
            int nBNLOAD = _arBNLOAD.Count;
            int nIntElements = nBNLOAD / 150;

            if (nIntElements < 1)
                nIntElements = 1;

            for (int ee = 0; ee < nBNLOAD; ee++)
            {
                int LC = GetLoadCaseIndex(Convert.ToInt32(_arBNLOAD[ee].LLC));
                LoadP[0, LC] += _arBNLOAD[ee].RLOAD1;
                LoadP[1, LC] += _arBNLOAD[ee].RLOAD2;
                LoadP[2, LC] += _arBNLOAD[ee].RLOAD3;

                if (ee % nIntElements == 0)
                {
                    oProgress.UpdateProgress("Calculating node loads " + ee + " of " + nBNLOAD + " ", 90);

                    if (oProgress.CancelRequested)
                        return;
                }
            }
        }

        /// <summary>
        /// Linear search that returns the position of the first element with an exactly equal ELNO,
        /// or -1. The result is a double, and callers turn it into an index with Convert.ToInt32.
        /// Each call scans the list, so the load passes take time in proportion to the card count
        /// times the list length.
        /// </summary>
        private double FindGELMNT1(double ELNO)
        {
            double idx = -1;
            for (int i = 0; i < _arGELMNT1.Count; i++)
            {
                if (_arGELMNT1[i].ELNO == ELNO)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// Returns the position of the first GELREF1 with an equal ELNO, or -1; any later duplicate
        /// is never found.
        /// </summary>
        private double FindGELREF1(double ELNO)
        {
            double idx = -1;
            for (int i = 0; i < _arGELREF1.Count; i++)
            {
                if (_arGELREF1[i].ELNO == ELNO)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// Returns the position of the first coordinate card with an equal NODENO, or -1. The load
        /// passes then use zero coordinates for that node.
        /// </summary>
        private double FindGCOORD(double NODENO)
        {
            double idx = -1;
            for (int i = 0; i < _arGCOORD.Count; i++)
            {
                if (_arGCOORD[i].NODENO == NODENO)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// Returns the position of the first GBEAMG with an equal GEONO, or -1.
        /// </summary>
        private double FindGBEAMG(double GEONO)
        {
            double idx = -1;
            for (int i = 0; i < _arGBEAMG.Count; i++)
            {
                if (_arGBEAMG[i].GEONO == GEONO)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// Returns the position of the first MISOSEL with an equal Matno, or -1; it is the first
        /// material source for every element type.
        /// </summary>
        private double FindMISOSEL(double MATNO)
        {
            double idx = -1;
            for (int i = 0; i < _arMISOSEL.Count; i++)
            {
                if (_arMISOSEL[i].Matno == MATNO)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// Returns the position of the first MORSMEL with an equal Matno, or -1. It is consulted
        /// only for solids without a MISOSEL match.
        /// </summary>
        private double FindMORSMEL(double MATNO)
        {
            double idx = -1;
            for (int i = 0; i < _arMORSMEL.Count; i++)
            {
                if (_arMORSMEL[i].Matno == MATNO)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// Returns the position of the first MORSSOL with an equal Matno, or -1. It is consulted
        /// only for solids with neither a MISOSEL nor a MORSMEL match.
        /// </summary>
        private double FindMORSSOL(double MATNO)
        {
            double idx = -1;
            for (int i = 0; i < _arMORSSOL.Count; i++)
            {
                if (_arMORSSOL[i].Matno == MATNO)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// Returns the position of the first MGMASS with an equal Matno, or -1. Mass cards are
        /// keyed by the element's material number.
        /// </summary>
        private double FindMGMASS(double MATNO)
        {
            double idx = -1;
            for (int i = 0; i < _arMGMASS.Count; i++)
            {
                if (_arMGMASS[i].Matno == MATNO)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// Returns the position of the first GELTH with an equal GEONO, or -1.
        /// </summary>
        private double FindGELTH(double GEONO)
        {
            double idx = -1;
            for (int i = 0; i < _arGELTH.Count; i++)
            {
                if (_arGELTH[i].GEONO == GEONO)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// Returns the cross product A × B. For example, (1,0,0) × (0,1,0) gives (0,0,1); swapping
        /// the arguments flips the sign.
        /// </summary>
        private double[] GetCrossProduct(double[] A, double[] B)
        {
            double[] C = new double[3];

            C[0] = (A[1] * B[2]) - (A[2] * B[1]);
            C[1] = (A[2] * B[0]) - (A[0] * B[2]);
            C[2] = (A[0] * B[1]) - (A[1] * B[0]);

            return C;
        }

        /// <summary>
        /// Computes the three side lengths and the half perimeter. Nodes at (0,0,0), (3,0,0) and
        /// (3,4,0) give sides 3, 4 and 5, a half perimeter of 6, and an area of sqrt(6·3·2·1) = 6.
        /// Collinear nodes give 0, but rounding can make the product slightly negative, which gives
        /// NaN.
        /// </summary>
        private double GetTriangularArea(double[] N1, double[] N2, double[] N3)
        {
            double area = 0.0;

            //Heron's formula
            double[] side = new double[3];

            side[0] = Math.Sqrt(Math.Pow(N2[0] - N1[0], 2) + Math.Pow(N2[1] - N1[1], 2) + Math.Pow(N2[2] - N1[2], 2));
            side[1] = Math.Sqrt(Math.Pow(N3[0] - N2[0], 2) + Math.Pow(N3[1] - N2[1], 2) + Math.Pow(N3[2] - N2[2], 2));
            side[2] = Math.Sqrt(Math.Pow(N3[0] - N1[0], 2) + Math.Pow(N3[1] - N1[1], 2) + Math.Pow(N3[2] - N1[2], 2));
            double p = (side[0] + side[1] + side[2]) / 2;

            area = Math.Sqrt(p * (p - side[0]) * (p - side[1]) * (p - side[2]));

            return area;
        }

        /// <summary>
        /// Splits the quadrilateral along the diagonal N1 to N3 into the triangles (N1, N2, N3) and
        /// (N1, N3, N4). A unit square gives 0.5 + 0.5 = 1. The result is exact only when the nodes
        /// run around the edge in order and the face is planar and convex.
        /// </summary>
        private double GetQuadrilateralArea(double[] N1, double[] N2, double[] N3, double[] N4)
        {
            double area = 0.0;

            //Apply Heron's formula twice
            area = GetTriangularArea(N1, N2, N3) + GetTriangularArea(N1, N3, N4);

            return area;
        }

        /// <summary>
        /// Returns the card lists themselves, not copies, in a fixed order that differs from the
        /// write order. This order decides which list AddCard picks when several lists share an
        /// element type.
        /// </summary>
        public override List<IList> GetAllLists()
        {
            var lists = new List<IList>();

            lists.Add(_arHeadingTEXTDATA);
            lists.Add(_arDateTEXTDATA);
            lists.Add(_arGNODE); lists.Add(_arGCOORD); lists.Add(_arGECCEN);
            lists.Add(_arGELMNT1); lists.Add(_arGELREF1);
            lists.Add(_arGBARM); lists.Add(_arGBOX); lists.Add(_arGIORH);
            lists.Add(_arGUSYI); lists.Add(_arGLSEC);
            lists.Add(_arGCHAN); lists.Add(_arGPIPE); lists.Add(_arGELTH); lists.Add(_arGBEAMG);
            lists.Add(_arMISOSEL); lists.Add(_arMORSMEL); lists.Add(_arMORSSOL);
            lists.Add(_arGUNIVEC);
            lists.Add(_arTDSETNAM); lists.Add(_arGSETMEMB);
            lists.Add(_arTEXT); lists.Add(_arTEXTDATA);
            lists.Add(_arBNTRCOS); lists.Add(_arMTRMEL); lists.Add(_arMTRSOL);
            lists.Add(_arBNDOF);
            lists.Add(_arBLDEP); lists.Add(_arBNBCD); lists.Add(_arBNDISPL);
            lists.Add(_arBNTEMP);
            lists.Add(_arTDLOAD);
            lists.Add(_arBNLOAD);
            lists.Add(_arBNMASS);
            lists.Add(_arBGRAV);
            lists.Add(_arBRIGAC); lists.Add(_arBRIGDI); lists.Add(_arBRIGVE);
            lists.Add(_arBELOAD1); lists.Add(_arBEUSLO); lists.Add(_arBEISTE);
            lists.Add(_arMAXSPR); lists.Add(_arMGSPRNG);
            lists.Add(_arMSHGLSP);
            lists.Add(_arMGMASS);

            return lists;
        }

        /// <summary>
        /// Scans the lists in GetAllLists order and adds the card to the first one whose element
        /// type is exactly T. Every call rebuilds the list of lists. If no list matches, it throws
        /// KeyNotFoundException naming T.
        /// </summary>
        public void AddCard<T>(T card)
        {
            var lists = GetAllLists();
            foreach (System.Collections.IList list in lists)
            {
                // IList<T> is not covariant, so a card passed as an interface or base type matches
                // no list and throws, even when a list of its concrete type exists.
                IList<T> cardlist = list as IList<T>;
                if (cardlist != null)
                {
                    cardlist.Add(card);
                    return;
                }
            }

            throw new KeyNotFoundException("No such card type in object model: " + typeof(T));
        }
    }
}
