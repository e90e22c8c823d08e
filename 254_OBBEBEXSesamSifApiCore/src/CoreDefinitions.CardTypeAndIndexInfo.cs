/*
 * Classifies SIF data-type names: it picks a card kind for a name, reports how many index fields a
 * data type carries and at which zero-based offsets, reads index values out of card data, builds
 * fixed definition arrays for some result types, and lists the result type names. Every name
 * lookup upper-cases the name with the invariant culture and right-pads it with spaces to width 8
 * before switching on the NAME constants, so a null name throws NullReferenceException.
 * GetInfoAboutIndexInfo gives the count of index fields for a name, and GetIndexToIndexInfo gives
 * their positions. The static methods share no mutable state, only the constants, so they can be
 * called in any order.
 */
using System;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    public partial class CoreDefinitions
    {
        /// <summary>
        /// The basic-text test runs before the TD-text test, so a name that passes both becomes
        /// BASICTEXTCARD; a name that passes neither falls through to the plain CARD kind.
        /// </summary>
        public static CardType GetCardType(string name)
        {
            if (IsSifBasicTextDataType(name))
                return CardType.BASICTEXTCARD;
            if (IsSifTdTextDataType(name))
                return CardType.TDTEXTCARD;
            return CardType.CARD;
        }

        /// <summary>
        /// Returns -1 with a (-1, -1, -1) triplet when the card's first value is negative;
        /// otherwise returns how many of the three index slots were found (0 to 3) and hands back
        /// those slots as a triplet. data must hold at least one element, because data[0] is read
        /// before anything else.
        /// </summary>
        public static int GetSifDataPairsIndexInfo(bool isSifDataType, string name, double[] data, out ComparableTriplet<int> indexInfo, bool pushIndices = false, bool switchIndices = false)
        {
            var res = 0;
            // The sign test comes first. Arrays built by MinusDataTypeDefinition begin with -4.0,
            // so they always take this branch.
            if (data[0] < 0d)
            {
                indexInfo = new ComparableTriplet<int>(-1, -1, -1);
                return -1;
            }
            else
            {
                // Each slot starts at -1, so a non-SIF type or a failed GetIndexInfo lookup still
                // yields a full triplet of -1 with res left at 0.
                var iOut1 = -1;
                var iOut2 = -1;
                var iOut3 = -1;
                if (isSifDataType)
                {
                    int[] iIoInfo;
                    // Each entry that is not -1 is counted and copied, and -1 marks an absent
                    // slot. Example: iIoInfo {12, -1, 3} gives res 2 and the triplet (12, -1, 3).
                    if (GetIndexInfo(name, data, out iIoInfo))
                    {
                        if (iIoInfo[0] != -1)
                        {
                            res++;
                            iOut1 = iIoInfo[0];
                        }
                        if (iIoInfo[1] != -1)
                        {
                            res++;
                            iOut2 = iIoInfo[1];
                        }
                        if (iIoInfo[2] != -1)
                        {
                            res++;
                            iOut3 = iIoInfo[2];
                        }
                    }
                }
                // The swap happens after counting, so it never changes the return value, and it
                // exchanges only the first two slots. Example: (12, -1, 3) becomes (-1, 12, 3),
                // while the third slot stays where it is.
                indexInfo = switchIndices 
                                ? new ComparableTriplet<int>(iOut2, iOut1, iOut3) 
                                : new ComparableTriplet<int>(iOut1, iOut2, iOut3);

                return res;
            }
        }

        /// <summary>
        /// True only for the listed names. Names that are longer than 8 characters after
        /// upper-casing are not truncated, so they can only match a constant of the same length.
        /// </summary>
        public static bool IsTableDataIndexPair(string name)
        {
            var res = false;
            // PadRight(8) adds trailing spaces to shorter names. A 5-letter name is compared with
            // 3 spaces appended, and an 8-letter name is compared unchanged.
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMERDFORCES:
                case NAMERDIELCOR:
                case NAMERDMLFACT:
                case NAMERDNODRES:
                case NAMERDPOINTS:
                case NAMERDSTRAIN:
                case NAMERDSTRESS:
                case NAMERVFORCES:
                case NAMERVNODACC:
                case NAMERVNODDIS:
                case NAMERVNODVEL:
                case NAMERVSTRAIN:
                case NAMERVSTRESS:
                case NAMERVNODREA:
                case NAMERDNODREA:
                case NAMERDNODBOC:
                case NAMERSUMMASS:
                case NAMERSUMLOAD:
                case NAMERSUMREAC:
                    res = true;
                    break;
            }
            return res;
        }

        /// <summary>
        /// For five result names, reads data[1], truncated toward zero, as the single index: 17.0f
        /// gives 17 and 2.9f gives 2. Element 0 is never read. Any other name yields 0 and false,
        /// including names such as RDMLFACT that IsTableDataIndexPair accepts.
        /// </summary>
        public static bool GetSingleIndexInfo(string name, List<float> data, out int indexInfo)
        {
            var res = false;
            int indexOut = 0;
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMERDFORCES:
                case NAMERDIELCOR:
                case NAMERDNODRES:
                case NAMERDSTRAIN:
                case NAMERDSTRESS:
                    // The List indexer throws ArgumentOutOfRangeException when a matched name
                    // comes with fewer than two elements.
                    indexOut = (int)data[1];
                    res = true;
                    break;
            }
            indexInfo = indexOut;
            return res;
        }

        /// <summary>
        /// For seven names, reads data[1] and data[2] as an index pair; matched names therefore
        /// need at least three elements. Any other name yields (0, 0) and false.
        /// </summary>
        public static bool GetPairsIndexInfo(string name, List<float> data, out ComparablePair<int> indexInfo, bool switchIndices = false)
        {
            var res = false;
            int iOut1 = 0, iOut2 = 0;
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMERDPOINTS:
                case NAMERVFORCES:
                case NAMERVNODACC:
                case NAMERVNODDIS:
                case NAMERVNODVEL:
                case NAMERVSTRAIN:
                case NAMERVSTRESS:
                    // Both casts truncate toward zero. Example: data {x, 4.0f, 9.0f} gives the
                    // pair (4, 9).
                    iOut1 = (int)data[1];
                    iOut2 = (int)data[2];
                    res = true;
                    break;
            }

            // The swap applies even when no name matched, but (0, 0) is unchanged by it. Example:
            // (4, 9) with switchIndices set becomes (9, 4).
            indexInfo = switchIndices ? new ComparablePair<int>(iOut2, iOut1) : new ComparablePair<int>(iOut1, iOut2);
            return res;
        }

        /// <summary>
        /// True only for the four listed names; every other name gives false.
        /// </summary>
        public static bool IsModelDataTypesToReadFromResultFile(string name)
        {
            var res = false;
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMEDATE:
                case NAMEGCOORD:
                case NAMEGELMNT1:
                case NAMEIDENT:
                    res = true;
                    break;
            }
            return res;
        }

        /// <summary>
        /// The result does not depend on the name, so any non-null name gives true. A null name
        /// still throws, because ToUpperInvariant runs before the switch.
        /// </summary>
        public static bool IsResultDataTypesToReadFromResultFile(string name)
        {
            var res = false;
            var sifName = name.ToUpperInvariant().PadRight(8);
            switch (sifName)
            {
                default: // yes, always
                    res = true;
                    break;
            }
            return res;
        }

        /// <summary>
        /// Truncates sifRef[0] and sifRef[1] toward zero and delegates to
        /// MinusDataTypeDefinitionTwo, so sifRef needs at least two elements. Example: {3.0, 7.8}
        /// for a listed name gives {-4.0, 2.0, 3.0, 7.0}.
        /// </summary>
        public static bool MinusDataTypeDefinition(string name, double[] sifRef, out double[] sifCardData)
        {
            // The result of MinusDataTypeDefinitionTwo is passed through unchanged, and
            // sifCardData is filled by that call on both paths.
            if (MinusDataTypeDefinitionTwo(name, (int)sifRef[0], (int)sifRef[1], out sifCardData))
                return true;
            return false;
        }

        /// <summary>
        /// For the nine listed names, returns a new four-value array that begins with the fixed
        /// values -4.0 and 2.0, followed by the two arguments converted to double. Any other name
        /// gets an empty array and false.
        /// </summary>
        public static bool MinusDataTypeDefinitionTwo(string name, int first, int secnd, out double[] sifCardData)
        {
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMERDPOINTS:
                case NAMERVELNFOR:
                case NAMERVFORCES:
                case NAMERVNODACC:
                case NAMERVNODDIS:
                case NAMERVNODREA:
                case NAMERVNODVEL:
                case NAMERVSTRAIN:
                case NAMERVSTRESS:
                    // The negative first value means GetSifDataPairsIndexInfo reports -1 for any
                    // array built here.
                    sifCardData = (new[] { -4.0, 2.0, first, secnd });
                    return true;
            }

            // An empty array rather than null is returned, so callers can test Length without
            // checking for null first.
            sifCardData = new double[0];
            return false;
        }

        /// <summary>
        /// Accepts the same nine names as MinusDataTypeDefinitionTwo, but the third value is fixed
        /// at 1.0 and the fourth is the entry count. Example: numberOfEntries 25 gives {-4.0, 2.0,
        /// 1.0, 25.0}. Any other name gets an empty array and false.
        /// </summary>
        public static bool MinusDataTypeDefinition(string name, int numberOfEntries, out double[] sifCardData)
        {
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMERDPOINTS:
                case NAMERVELNFOR:
                case NAMERVFORCES:
                case NAMERVNODACC:
                case NAMERVNODDIS:
                case NAMERVNODREA:
                case NAMERVNODVEL:
                case NAMERVSTRAIN:
                case NAMERVSTRESS:
                    // Converting an int to double is exact for every int value, so the count comes
                    // back without rounding.
                    sifCardData = (new[] { -4.0, 2.0, 1.0, numberOfEntries });
                    return true;
            }

            sifCardData = new double[0];
            return false;
        }

        /// <summary>
        /// Builds a new list of 30 result type names on each call, in the order written here.
        /// Callers may add to it or remove from it without changing what later calls return.
        /// </summary>
        public static List<string> GetAListOfAllResultsDataTypes()
        {
            var allTypesLogical = new List<string>
                                      {
                                          NAMERBLODCMB,
                                          NAMERDELNFOR,
                                          NAMERDFORCES,
                                          NAMERDIELCOR,
                                          NAMERDMLFACT,
                                          NAMERDNODRES,
                                          NAMERDNODBOC,
                                          NAMERDNODREA,
                                          NAMERDRESCMB,
                                          NAMERDRESREF,
                                          NAMERDSERIES,
                                          NAMERDSTRAIN,
                                          NAMERDSTRESS,
                                          NAMERDTRANS,
                                          NAMERSUMLOAD,
                                          NAMERSUMMASS,
                                          NAMERSUMREAC,
                                          NAMERSUPTRAN,
                                          NAMERDPOINTS,
                                          NAMERVABSCIS,
                                          NAMERVELNFOR,
                                          NAMERVFORCES,
                                          NAMERVNODACC,
                                          NAMERVNODDIS,
                                          NAMERVNODVEL,
                                          NAMERVNODREA,
                                          NAMERVORDINA,
                                          NAMERVSTRAIN,
                                          NAMERVSTRESS,
                                          NAMETDRESREF
                                      };
            return allTypesLogical;
        }

        /// <summary>
        /// Returns the number of index fields for a data type, from 0 to 3. Each case block has a
        /// matching block in GetIndexToIndexInfo, where the same count of offsets is filled in. A
        /// name that no case lists throws NotImplementedException, so callers must pass a known
        /// name or catch the exception.
        /// </summary>
        public static int GetInfoAboutIndexInfo(string name)
        {
            switch (name.ToUpperInvariant().PadRight(8))
            {
                // Names in this group carry no index field; GetIndexToIndexInfo returns false and
                // all -1 for them.
                case NAMEAME:
                case NAMEASTR:
                case NAMEBROT:
                case NAMECADATA:
                case NAMECPDATA:
                case NAMEDATE:
                case NAMEGGELDES:
                case NAMEGLMASS:
                case NAMEGSLSOLID:
                case NAMEIDENT:
                case NAMEIEND:
                case NAMERSUMMASS:
                case NAMETDRSPNAM:
                case NAMETDSCATTE:
                case NAMETEXT:
                case NAMEW2MOTDIF:
                case NAMEW2MOTSUM:
                case NAMEWCURRPRF:
                case NAMEWDWACHAR:
                case NAMEWGLOBDEF:
                case NAMEWHYCOEL:
                case NAMEWHYPREL:
                case NAMEWWASUMLO:
                case NAMEWWAWIKIN:
                case NAMEWWGTBUOY:
                case NAMEWWINDPRF:
                    // no indices
                    return 0;
                // Names in this group have one index, in the first field, which
                // GetIndexToIndexInfo reports as offset 0.
                case NAMEADDATA:
                case NAMEBAHAMAS:
                case NAMEBELFIX:
                case NAMEBGRAV:
                case NAMEBLDEP:
                case NAMEBNBCD:
                case NAMEBNDOF:
                case NAMEBNIEQ:
                case NAMEBNMASS:
                case NAMEBNTRCOS:
                case NAMEBQDP:
                case NAMEBRIGAC:
                case NAMEBRIGDI:
                case NAMEBRIGVE:
                case NAMEGBARM:
                case NAMEGBEAMG:
                case NAMEGBOX:
                case NAMEGCHAN:
                case NAMEGCHANR:
                case NAMEGCOORD:
                case NAMEGCROINT:
                case NAMEGDOBO:
                case NAMEGECC:
                case NAMEGECCEN:
                case NAMEGELINT:
                case NAMEGELMNT2:
                case NAMEGELREF1:
                case NAMEGELSTRP:
                case NAMEGELTH:
                case NAMEGIORH:
                case NAMEGIORHR:
                case NAMEGLSEC:
                case NAMEGLSECR:
                case NAMEGPIPE:
                case NAMEGSLAYER:
                case NAMEGSLPLATE:
                case NAMEGSLSTIFF:
                case NAMEGTONP:
                case NAMEGUNIVEC:
                case NAMEGUSYI:
                case NAMEMAXDMP:
                case NAMEMAXSPR:
                case NAMEMCNT:
                case NAMEMGDAMP:
                case NAMEMGLDAMP:
                case NAMEMGLMASS:
                case NAMEMGMASS:
                case NAMEMGSPRNG:
                case NAMEMISOAL:
                case NAMEMISOEML:
                case NAMEMISOHL:
                case NAMEMISOHNL:
                case NAMEMISOPL:
                case NAMEMISOSEL:
                case NAMEMISTEL:
                case NAMEMORSMEL:
                case NAMEMORSSEL:
                case NAMEMORSSOL:
                case NAMEMSHGLSP:
                case NAMEMTEMP:
                case NAMEMTENONL:
                case NAMEMTRMEL:
                case NAMEMTRSEL:
                case NAMEMTRSOL:
                    // index 1
                    return 1;
                // Names in this group have two indices, in the first two fields, at offsets 0 and
                // 1.
                case NAMEACFD:
                case NAMEBEWAKIN:
                case NAMEBEWALO1:
                case NAMEBNWALO:
                case NAMEBSELL:
                    // indices 1-2
                    return 2;
                // Names in this group also have a count of 2, although GetIndexToIndexInfo gives
                // the two offsets 0 and 4, which are not adjacent.
                case NAMEBEISTE:
                case NAMEBELLAX:
                case NAMEBELLO2:
                case NAMEBELOAD1:
                case NAMEBEUSLO:
                case NAMEBEUVLO:
                case NAMEBNACCLO:
                case NAMEBNDISPL:
                case NAMEBNINCO:
                case NAMEBNLOAD:
                case NAMEBNLOAX:
                case NAMEBNTEMP:
                    // indices 1 and 5-6
                    return 2;
                // Names in this group have one index, in the second field, at offset 1. RSUMMASS
                // is not in this group but in the no-index group.
                case NAMEAMATRIX:
                case NAMEAMDFREQ:
                case NAMEBEDRAG1:
                case NAMEBEMASS1:
                case NAMEGELMNT1:
                case NAMEGNODE:
                case NAMEGPGBOX:
                case NAMEGPGDOW:
                case NAMEHIERARCH:
                case NAMEHSUPSTAT:
                case NAMEHSUPTRAN:
                case NAMEPDFATPRP:
                case NAMEPDSTRESS:
                case NAMERBLODCMB:
                case NAMERDELNFOR:
                case NAMERDFORCES:
                case NAMERDIELCOR:
                case NAMERDMLFACT:
                case NAMERDNODBOC:
                case NAMERDNODREA:
                case NAMERDNODRES:
                case NAMERDNODSUM:
                case NAMERDRESCMB:
                case NAMERDRESREF:
                case NAMERDSERIES:
                case NAMERDSOIPRF:
                case NAMERDSTRAIN:
                case NAMERDSTRESS:
                case NAMERDTRANS:
                case NAMERSUMLOAD:
                case NAMERSUMREAC:
                case NAMERSUPTRAN:
                case NAMERVFATDMH:
                case NAMERVFATPRP:
                case NAMERVMCCRUN:
                case NAMERVMPMAP:
                case NAMERVSERIES:
                case NAMERVSNCURV:
                case NAMESCONCEPT:
                case NAMESCONMESH:
                case NAMESCONPLIS:
                case NAMESPROCODE:
                case NAMESPROECCE:
                case NAMESPROHYDR:
                case NAMESPROMATR:
                case NAMESPROORIE:
                case NAMESPROPILE:
                case NAMESPROSECT:
                case NAMESPROSEGM:
                case NAMESPROSELE:
                case NAMESPROSOIL:
                case NAMETDBODNAM:
                case NAMETDCCNOM:
                case NAMETDCCRUN:
                case NAMETDELEM:
                case NAMETDFATDAM:
                case NAMETDLOAD:
                case NAMETDMATER:
                case NAMETDNODE:
                case NAMETDRESREF:
                case NAMETDRSNAM:
                case NAMETDSCONC:
                case NAMETDSECT:
                case NAMETDSERIES:
                case NAMETDSETNAM:
                case NAMETDSNCURV:
                case NAMETDSUPNAM:
                case NAMETSCATTER:
                case NAMETSLAYER:
                case NAMETSOILPRF:
                case NAMEUNITS:
                case NAMEW1MATRIX:
                case NAMEW2EXFSUM:
                case NAMEWBODCON:
                case NAMEWBODY:
                case NAMEWDRESREF:
                case NAMEWFKPOINT:
                case NAMEWMRPOINT:
                    // index 2
                    return 1;
                // Names in this group have two indices, at offsets 1 and 2.
                case NAMEPVFATDAM:
                case NAMEPVSTRESS:
                case NAMERDFATDMG:
                case NAMERDPOINTS:
                case NAMERDSOIDSP:
                case NAMERDSOILDI:
                case NAMERVABSCIS:
                case NAMERVELNFOR:
                case NAMERVFATDAM:
                case NAMERVFATDMG:
                case NAMERVFORCES:
                case NAMERVMPCCR:
                case NAMERVMPFOR:
                case NAMERVNODACC:
                case NAMERVNODDIS:
                case NAMERVNODREA:
                case NAMERVNODVEL:
                case NAMERVORDINA:
                case NAMERVSOILAY:
                case NAMERVSTRAIN:
                case NAMERVSTRESS:
                case NAMEW1ACCELE:
                case NAMEW1EXFORC:
                case NAMEW1MOTION:
                case NAMEW1PANEL:
                case NAMEW1POINT:
                case NAMEW1VELOCI:
                case NAMEW2EXFDIF:
                case NAMEW2FLUDIF:
                case NAMEW2FLUSUM:
                case NAMEW2HDRIFT:
                case NAMEW2MDRIFT:
                case NAMEW2WDDMAT:
                case NAMEWFLUIDKN:
                case NAMEWSCATTER:
                case NAMEWSECTION:
                case NAMEWSURFACE:
                    // index 2-3
                    return 2;
                // Names in this group have three indices, at offsets 1, 2 and 3, which fill every
                // slot of the array from GetIndexToIndexInfo.
                case NAMEAMDACCL:
                case NAMEAMDDAMP:
                case NAMEAMDDISP:
                case NAMEAMDLOAD:
                case NAMEAMDMASS:
                case NAMEAMDSTIFF:
                case NAMEAMDVELO:
                case NAMEGSETMEMB:
                case NAMERVSOILBM:
                case NAMERVSOILBS:
                case NAMERVSOILDM:
                case NAMERVSOILPY:
                case NAMERVSOILQZ:
                case NAMERVSOILTZ:
                case NAMEW1PANPRE:
                case NAMEW1SFORCE:
                case NAMEWGRESPON:
                    // indices 2-4
                    return 3;
            }

            // This is reached only when no case matched. The exception message includes the raw
            // name as the caller passed it, not the padded form.
            throw new NotImplementedException("NotImplementedException -- CoreDefinitions.GetInfoAboutIndexInfo -- Not implemented data type = " + name);
        }

        /// <summary>
        /// Returns the zero-based offsets, within a card's data, of its index fields in a
        /// three-slot array, with -1 in unused slots, and true when there is at least one index.
        /// Example: a name in the BNLOAD group gives {0, 4, -1} and true. A no-index name gives
        /// {-1, -1, -1} and false, and an unknown name throws.
        /// </summary>
        public static bool GetIndexToIndexInfo(string name, out int[] indexInfo)
        {
            var res = false;
            // The array is set before the switch, so every group that returns hands back three
            // slots, with -1 in every slot that its case does not overwrite.
            indexInfo = (new[] { -1, -1, -1 });
            switch (name.ToUpperInvariant().PadRight(8))
            {
                // In this group res stays false and all three slots stay at -1.
                case NAMEAME:
                case NAMEASTR:
                case NAMEBROT:
                case NAMECADATA:
                case NAMECPDATA:
                case NAMEDATE:
                case NAMEGGELDES:
                case NAMEGLMASS:
                case NAMEGSLSOLID:
                case NAMEIDENT:
                case NAMEIEND:
                case NAMERSUMMASS:
                case NAMETDRSPNAM:
                case NAMETDSCATTE:
                case NAMETEXT:
                case NAMEW2MOTDIF:
                case NAMEW2MOTSUM:
                case NAMEWCURRPRF:
                case NAMEWDWACHAR:
                case NAMEWGLOBDEF:
                case NAMEWHYCOEL:
                case NAMEWHYPREL:
                case NAMEWWASUMLO:
                case NAMEWWAWIKIN:
                case NAMEWWGTBUOY:
                case NAMEWWINDPRF:
                    // no indices
                    break;
                case NAMEADDATA:
                case NAMEBAHAMAS:
                case NAMEBELFIX:
                case NAMEBGRAV:
                case NAMEBLDEP:
                case NAMEBNBCD:
                case NAMEBNDOF:
                case NAMEBNIEQ:
                case NAMEBNMASS:
                case NAMEBNTRCOS:
                case NAMEBQDP:
                case NAMEBRIGAC:
                case NAMEBRIGDI:
                case NAMEBRIGVE:
                case NAMEGBARM:
                case NAMEGBEAMG:
                case NAMEGBOX:
                case NAMEGCHAN:
                case NAMEGCHANR:
                case NAMEGCOORD:
                case NAMEGCROINT:
                case NAMEGDOBO:
                case NAMEGECC:
                case NAMEGECCEN:
                case NAMEGELINT:
                case NAMEGELMNT2:
                case NAMEGELREF1:
                case NAMEGELSTRP:
                case NAMEGELTH:
                case NAMEGIORH:
                case NAMEGIORHR:
                case NAMEGLSEC:
                case NAMEGLSECR:
                case NAMEGPIPE:
                case NAMEGSLAYER:
                case NAMEGSLPLATE:
                case NAMEGSLSTIFF:
                case NAMEGTONP:
                case NAMEGUNIVEC:
                case NAMEGUSYI:
                case NAMEMAXDMP:
                case NAMEMAXSPR:
                case NAMEMCNT:
                case NAMEMGDAMP:
                case NAMEMGLDAMP:
                case NAMEMGLMASS:
                case NAMEMGMASS:
                case NAMEMGSPRNG:
                case NAMEMISOAL:
                case NAMEMISOEML:
                case NAMEMISOHL:
                case NAMEMISOHNL:
                case NAMEMISOPL:
                case NAMEMISOSEL:
                case NAMEMISTEL:
                case NAMEMORSMEL:
                case NAMEMORSSEL:
                case NAMEMORSSOL:
                case NAMEMSHGLSP:
                case NAMEMTEMP:
                case NAMEMTENONL:
                case NAMEMTRMEL:
                case NAMEMTRSEL:
                case NAMEMTRSOL:
                    // index 1
                    res = true;
                    // Offsets are one less than the field numbers in the case comments, so field 1
                    // becomes offset 0.
                    indexInfo[0] = 0;
                    break;
                case NAMEACFD:
                case NAMEBEWAKIN:
                case NAMEBEWALO1:
                case NAMEBNWALO:
                case NAMEBSELL:
                    // indices 1-2
                    res = true;
                    // Fields 1 and 2 become offsets 0 and 1, and the third slot stays -1.
                    indexInfo[0] = 0;
                    indexInfo[1] = 1;
                    break;
                case NAMEBEISTE:
                case NAMEBELLAX:
                case NAMEBELLO2:
                case NAMEBELOAD1:
                case NAMEBEUSLO:
                case NAMEBEUVLO:
                case NAMEBNACCLO:
                case NAMEBNDISPL:
                case NAMEBNINCO:
                case NAMEBNLOAD:
                case NAMEBNLOAX:
                case NAMEBNTEMP:
                    res = true;
                    // indices 1 and 5-6
                    indexInfo[0] = 0;
                    // Field 5 becomes offset 4, and only two slots are filled for this group, in
                    // line with the count of 2.
                    indexInfo[1] = 4;
                    break;
                case NAMEAMATRIX:
                case NAMEAMDFREQ:
                case NAMEBEDRAG1:
                case NAMEBEMASS1:
                case NAMEGELMNT1:
                case NAMEGNODE:
                case NAMEGPGBOX:
                case NAMEGPGDOW:
                case NAMEHIERARCH:
                case NAMEHSUPSTAT:
                case NAMEHSUPTRAN:
                case NAMEPDFATPRP:
                case NAMEPDSTRESS:
                case NAMERBLODCMB:
                case NAMERDELNFOR:
                case NAMERDFORCES:
                case NAMERDIELCOR:
                case NAMERDMLFACT:
                case NAMERDNODBOC:
                case NAMERDNODREA:
                case NAMERDNODRES:
                case NAMERDNODSUM:
                case NAMERDRESCMB:
                case NAMERDRESREF:
                case NAMERDSERIES:
                case NAMERDSOIPRF:
                case NAMERDSTRAIN:
                case NAMERDSTRESS:
                case NAMERDTRANS:
                case NAMERSUMLOAD:
                case NAMERSUMREAC:
                case NAMERSUPTRAN:
                case NAMERVFATDMH:
                case NAMERVFATPRP:
                case NAMERVMCCRUN:
                case NAMERVMPMAP:
                case NAMERVSERIES:
                case NAMERVSNCURV:
                case NAMESCONCEPT:
                case NAMESCONMESH:
                case NAMESCONPLIS:
                case NAMESPROCODE:
                case NAMESPROECCE:
                case NAMESPROHYDR:
                case NAMESPROMATR:
                case NAMESPROORIE:
                case NAMESPROPILE:
                case NAMESPROSECT:
                case NAMESPROSEGM:
                case NAMESPROSELE:
                case NAMESPROSOIL:
                case NAMETDBODNAM:
                case NAMETDCCNOM:
                case NAMETDCCRUN:
                case NAMETDELEM:
                case NAMETDFATDAM:
                case NAMETDLOAD:
                case NAMETDMATER:
                case NAMETDNODE:
                case NAMETDRESREF:
                case NAMETDRSNAM:
                case NAMETDSCONC:
                case NAMETDSECT:
                case NAMETDSERIES:
                case NAMETDSETNAM:
                case NAMETDSNCURV:
                case NAMETDSUPNAM:
                case NAMETSCATTER:
                case NAMETSLAYER:
                case NAMETSOILPRF:
                case NAMEUNITS:
                case NAMEW1MATRIX:
                case NAMEW2EXFSUM:
                case NAMEWBODCON:
                case NAMEWBODY:
                case NAMEWDRESREF:
                case NAMEWFKPOINT:
                case NAMEWMRPOINT:
                    // index 2
                    res = true;
                    // Field 2 becomes offset 1, and slot 0 carries it while slots 1 and 2 stay -1.
                    indexInfo[0] = 1;
                    break;
                case NAMEPVFATDAM:
                case NAMEPVSTRESS:
                case NAMERDFATDMG:
                case NAMERDPOINTS:
                case NAMERDSOIDSP:
                case NAMERDSOILDI:
                case NAMERVABSCIS:
                case NAMERVELNFOR:
                case NAMERVFATDAM:
                case NAMERVFATDMG:
                case NAMERVFORCES:
                case NAMERVMPCCR:
                case NAMERVMPFOR:
                case NAMERVNODACC:
                case NAMERVNODDIS:
                case NAMERVNODREA:
                case NAMERVNODVEL:
                case NAMERVORDINA:
                case NAMERVSOILAY:
                case NAMERVSTRAIN:
                case NAMERVSTRESS:
                case NAMEW1ACCELE:
                case NAMEW1EXFORC:
                case NAMEW1MOTION:
                case NAMEW1PANEL:
                case NAMEW1POINT:
                case NAMEW1VELOCI:
                case NAMEW2EXFDIF:
                case NAMEW2FLUDIF:
                case NAMEW2FLUSUM:
                case NAMEW2HDRIFT:
                case NAMEW2MDRIFT:
                case NAMEW2WDDMAT:
                case NAMEWFLUIDKN:
                case NAMEWSCATTER:
                case NAMEWSECTION:
                case NAMEWSURFACE:
                    // index 2-3
                    res = true;
                    // Fields 2 and 3 become offsets 1 and 2.
                    indexInfo[0] = 1;
                    indexInfo[1] = 2;
                    break;
                case NAMEAMDACCL:
                case NAMEAMDDAMP:
                case NAMEAMDDISP:
                case NAMEAMDLOAD:
                case NAMEAMDMASS:
                case NAMEAMDSTIFF:
                case NAMEAMDVELO:
                case NAMEGSETMEMB:
                case NAMERVSOILBM:
                case NAMERVSOILBS:
                case NAMERVSOILDM:
                case NAMERVSOILPY:
                case NAMERVSOILQZ:
                case NAMERVSOILTZ:
                case NAMEW1PANPRE:
                case NAMEW1SFORCE:
                case NAMEWGRESPON:
                    // indices 2-4
                    res = true;
                    // Fields 2 to 4 become offsets 1 to 3, the only group that fills all three
                    // slots.
                    indexInfo[0] = 1;
                    indexInfo[1] = 2;
                    indexInfo[2] = 3;
                    break;
                default:
                    // Unlike GetSingleIndexInfo and GetPairsIndexInfo, which return false for a
                    // name they do not know, an unknown name here raises an exception.
                    throw new NotImplementedException("NotImplementedException -- CoreDefinitions.GetIndexInfo -- Not implemented data type = " + name);
            }
            // Reaching this point means the name was known; the result is false only for the
            // no-index group.
            return res;
        }
    }
}
