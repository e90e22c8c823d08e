/*
 * Holds shared constants for SIF text cards and SIN binary data, plus static helpers that convert
 * between arrays, bytes and strings and classify Sesam finite element types. Card names are
 * fixed-width strings, and the layout constants give the field widths that text lines are built
 * from. The array and byte helpers are meant to be chained by readers and writers:
 * ResizeAndShiftRight and ResizeAndShiftLeft add or strip a leading length slot, and
 * GetIntegerArrayFromBytes steps a caller-held byte cursor forward between calls. The element-type
 * switches sort each type into groups. GetAllNodalPointUnitDomainCoordinatesInDefinedOrder uses
 * GetElementHasMidsideNodes to decide whether corner and midside point lists must be merged. Every
 * member is static or const, so the only state carried between calls is what the caller passes by
 * reference.
 */
namespace OBBEBEX.Sesam.SifApi.Core
{
    using System.Collections.Generic;
    using System.Linq;
    using System;

    /// <summary>
    /// Definitions shared for core (used as a lib)
    /// </summary>
    public partial class CoreDefinitions
    {
        // A set of convenience constants:
        public const int n75 = 75;
        public const int n130 = 130;
        public const string NAMEFORMAT16 = "FORMAT16";
        public const string NAMEFORMAT24 = "FORMAT24";
        /// <summary>
        /// The extension keeps its leading dot, so it can be appended directly to a base file name
        /// without adding a separator.
        /// </summary>
        public const string NAMESINEXT = ".SIN";
        /// <summary>
        /// Set to -1, a value no zero-based array index can take, so an unset index can be told
        /// apart from any real position.
        /// </summary>
        public const int NotInitializedSifIndex = -1;
        /// <summary>
        /// SIF text layout: an 8-character name field, then four numbers of 16 (or 24) characters,
        /// 72 characters a line. Binary SIN/SIU words are 4 or 8 bytes.
        /// </summary>
        public const int FixedFieldWidth = 8;
        /// <summary>
        /// With the 16-character layout, the name field plus four numbers gives 8 + 4 × 16 = 72,
        /// which is exactly this line width.
        /// </summary>
        public const int NumberOfCharactersPerLine = 72;
        public const int ResultWidth16 = 16;
        public const int ResultWidth24 = 24;
        /// <summary>
        /// These are byte counts per binary word. GetIntegerArrayFromBytes advances 4 bytes per
        /// value and GetFloatsFromData writes 4 bytes per value, both matching I4Conv, although
        /// they use sizeof and a literal rather than these constants.
        /// </summary>
        public const int I4Conv = 4;
        public const int I8Conv = 8;
        public const int SizeOfWordOnSinFile = 8;

        /// <summary>
        /// Eight spaces, the same as FixedFieldWidth. GetTheBytes puts this in front of the text of
        /// Format16 cards so the name field is left blank.
        /// </summary>
        public const string NAMEBLANK = "        ";
        /// <summary>
        /// Most names below are padded with trailing spaces to exactly eight characters, so they
        /// can be written into or compared with the fixed name field without trimming. The two
        /// names on these lines have ten characters and no padding.
        /// </summary>
        public const string NAMEBNDOFTOP = "BNDOFTOP";
        public const string NAMEBNTRCOSTOP = "BNTRCOSTOP";
        public const string NAMEACFD = "ACFD    ";
        public const string NAMEADDATA = "ADDATA  ";
        public const string NAMEAMATRIX = "AMATRIX ";
        public const string NAMEAMDACCL = "AMDACCL ";
        public const string NAMEAMDDAMP = "AMDDAMP ";
        public const string NAMEAMDDISP = "AMDDISP ";
        public const string NAMEAMDFREQ = "AMDFREQ ";
        public const string NAMEAMDLOAD = "AMDLOAD ";
        public const string NAMEAMDMASS = "AMDMASS ";
        public const string NAMEAMDSTIFF = "AMDSTIFF";
        public const string NAMEAMDVELO = "AMDVELO ";
        public const string NAMEAME = "AME     ";
        public const string NAMEASTR = "ASTR    ";
        public const string NAMEBAHAMAS = "BAHAMAS ";
        public const string NAMEBEDRAG1 = "BEDRAG1 ";
        public const string NAMEBEISTE = "BEISTE  ";
        public const string NAMEBELFIX = "BELFIX  ";
        public const string NAMEBELLAX = "BELLAX  ";
        public const string NAMEBELLO2 = "BELLO2  ";
        public const string NAMEBELOAD1 = "BELOAD1 ";
        public const string NAMEBEMASS1 = "BEMASS1 ";
        public const string NAMEBEUSLO = "BEUSLO  ";
        public const string NAMEBEUVLO = "BEUVLO  ";
        public const string NAMEBEWAKIN = "BEWAKIN ";
        public const string NAMEBEWALO1 = "BEWALO1 ";
        public const string NAMEBGRAV = "BGRAV   ";
        public const string NAMEBLDEP = "BLDEP   ";
        public const string NAMEBNACCLO = "BNACCLO ";
        public const string NAMEBNBCD = "BNBCD   ";
        public const string NAMEBNDISPL = "BNDISPL ";
        public const string NAMEBNDOF = "BNDOF   ";
        public const string NAMEBNIEQ = "BNIEQ   ";
        public const string NAMEBNINCO = "BNINCO  ";
        public const string NAMEBNLOAD = "BNLOAD  ";
        public const string NAMEBNLOAX = "BNLOAX  ";
        public const string NAMEBNMASS = "BNMASS  ";
        public const string NAMEBNTEMP = "BNTEMP  ";
        public const string NAMEBNTRCOS = "BNTRCOS ";
        public const string NAMEBNWALO = "BNWALO  ";
        public const string NAMEBQDP = "BQDP    ";
        public const string NAMEBRIGAC = "BRIGAC  ";
        public const string NAMEBRIGDI = "BRIGDI  ";
        public const string NAMEBRIGVE = "BRIGVE  ";
        public const string NAMEBROT = "BROT    ";
        public const string NAMEBSELL = "BSELL   ";
        public const string NAMECADATA = "CADATA  ";
        public const string NAMECPDATA = "CPDATA  ";
        public const string NAMEDATE = "DATE    ";
        public const string NAMEGBARM = "GBARM   ";
        public const string NAMEGBEAMG = "GBEAMG  ";
        public const string NAMEGBOX = "GBOX    ";
        public const string NAMEGCHAN = "GCHAN   ";
        public const string NAMEGCHANR = "GCHANR  ";
        public const string NAMEGCOORD = "GCOORD  ";
        public const string NAMEGCROINT = "GCROINT ";
        public const string NAMEGDOBO = "GDOBO   ";
        public const string NAMEGECC = "GECC    ";
        public const string NAMEGECCEN = "GECCEN  ";
        public const string NAMEGELINT = "GELINT  ";
        public const string NAMEGELMNT1 = "GELMNT1 ";
        public const string NAMEGELMNT2 = "GELMNT2 ";
        public const string NAMEGELREF1 = "GELREF1 ";
        public const string NAMEGELSTRP = "GELSTRP ";
        public const string NAMEGELTH = "GELTH   ";
        public const string NAMEGGELDES = "GGELDES ";
        public const string NAMEGIORH = "GIORH   ";
        public const string NAMEGIORHR = "GIORHR  ";
        public const string NAMEGLMASS = "GLMASS  ";
        public const string NAMEGLSEC = "GLSEC   ";
        public const string NAMEGLSECR = "GLSECR  ";
        public const string NAMEGNODE = "GNODE   ";
        public const string NAMEGPGBOX = "GPGBOX  ";
        public const string NAMEGPGDOW = "GPGDOW  ";
        public const string NAMEGPIPE = "GPIPE   ";
        public const string NAMEGSEPSPEC = "GSEPSPEC";
        public const string NAMEGSETMEMB = "GSETMEMB";
        public const string NAMEGSLAYER = "GSLAYER ";
        public const string NAMEGSLPLATE = "GSLPLATE";
        public const string NAMEGSLSOLID = "GSLSOLID";
        public const string NAMEGSLSTIFF = "GSLSTIFF";
        public const string NAMEGTONP = "GTONP   ";
        public const string NAMEGUNIVEC = "GUNIVEC ";
        public const string NAMEGUSYI = "GUSYI   ";
        public const string NAMEHIERARCH = "HIERARCH";
        public const string NAMEHSUPSTAT = "HSUPSTAT";
        public const string NAMEHSUPTRAN = "HSUPTRAN";
        public const string NAMEIDENT = "IDENT   ";
        public const string NAMEIEND = "IEND    ";
        public const string NAMEMAXDMP = "MAXDMP  ";
        public const string NAMEMAXSPR = "MAXSPR  ";
        public const string NAMEMCNT = "MCNT    ";
        public const string NAMEMGDAMP = "MGDAMP  ";
        public const string NAMEMGLDAMP = "MGLDAMP ";
        public const string NAMEMGLMASS = "MGLMASS ";
        public const string NAMEMGMASS = "MGMASS  ";
        public const string NAMEMGSPRNG = "MGSPRNG ";
        public const string NAMEMISOAL = "MISOAL  ";
        public const string NAMEMISOEML = "MISOEML ";
        public const string NAMEMISOHL = "MISOHL  ";
        public const string NAMEMISOHNL = "MISOHNL ";
        public const string NAMEMISOPL = "MISOPL  ";
        public const string NAMEMISOSEL = "MISOSEL ";
        public const string NAMEMISTEL = "MISTEL  ";
        public const string NAMEMORSMEL = "MORSMEL ";
        public const string NAMEMORSSEL = "MORSSEL ";
        public const string NAMEMORSSOL = "MORSSOL ";
        public const string NAMEMSHGLSP = "MSHGLSP ";
        public const string NAMEMTEMP = "MTEMP   ";
        public const string NAMEMTENONL = "MTENONL ";
        public const string NAMEMTRMEL = "MTRMEL  ";
        public const string NAMEMTRSEL = "MTRSEL  ";
        public const string NAMEMTRSOL = "MTRSOL  ";
        public const string NAMEPDFATPRP = "PDFATPRP";
        public const string NAMEPDSTRESS = "PDSTRESS";
        public const string NAMEPVFATDAM = "PVFATDAM";
        public const string NAMEPVSTRESS = "PVSTRESS";
        public const string NAMERBLODCMB = "RBLODCMB";
        public const string NAMERDELNFOR = "RDELNFOR";
        public const string NAMERDFATDMG = "RDFATDMG";
        public const string NAMERDFORCES = "RDFORCES";
        public const string NAMERDIELCOR = "RDIELCOR";
        public const string NAMERDMLFACT = "RDMLFACT";
        public const string NAMERDNODBOC = "RDNODBOC";
        public const string NAMERDNODREA = "RDNODREA";
        public const string NAMERDNODRES = "RDNODRES";
        public const string NAMERDNODSUM = "RDNODSUM";
        public const string NAMERDPOINTS = "RDPOINTS";
        public const string NAMERDRESCMB = "RDRESCMB";
        public const string NAMERDRESREF = "RDRESREF";
        public const string NAMERDSERIES = "RDSERIES";
        public const string NAMERDSOIDSP = "RDSOIDSP";
        public const string NAMERDSOILDI = "RDSOILDI";
        public const string NAMERDSOIPRF = "RDSOIPRF";
        public const string NAMERDSTRAIN = "RDSTRAIN";
        public const string NAMERDSTRESS = "RDSTRESS";
        public const string NAMERDTRANS = "RDTRANS ";
        public const string NAMERSUMLOAD = "RSUMLOAD";
        public const string NAMERSUMMASS = "RSUMMASS";
        public const string NAMERSUMREAC = "RSUMREAC";
        public const string NAMERSUPTRAN = "RSUPTRAN";
        public const string NAMERVABSCIS = "RVABSCIS";
        public const string NAMERVELNFOR = "RVELNFOR";
        public const string NAMERVFATDAM = "RVFATDAM";
        public const string NAMERVFATDMG = "RVFATDMG";
        public const string NAMERVFATDMH = "RVFATDMH";
        public const string NAMERVFATPRP = "RVFATPRP";
        public const string NAMERVFORCES = "RVFORCES";
        public const string NAMERVMCCRUN = "RVMCCRUN";
        public const string NAMERVMPCCR = "RVMPCCR ";
        public const string NAMERVMPFOR = "RVMPFOR ";
        public const string NAMERVMPMAP = "RVMPMAP ";
        public const string NAMERVNODACC = "RVNODACC";
        public const string NAMERVNODDIS = "RVNODDIS";
        public const string NAMERVNODREA = "RVNODREA";
        public const string NAMERVNODVEL = "RVNODVEL";
        public const string NAMERVORDINA = "RVORDINA";
        public const string NAMERVSERIES = "RVSERIES";
        public const string NAMERVSNCURV = "RVSNCURV";
        public const string NAMERVSOILAY = "RVSOILAY";
        public const string NAMERVSOILBM = "RVSOILBM";
        public const string NAMERVSOILBS = "RVSOILBS";
        public const string NAMERVSOILDM = "RVSOILDM";
        public const string NAMERVSOILPY = "RVSOILPY";
        public const string NAMERVSOILQZ = "RVSOILQZ";
        public const string NAMERVSOILTZ = "RVSOILTZ";
        public const string NAMERVSTRAIN = "RVSTRAIN";
        public const string NAMERVSTRESS = "RVSTRESS";
        public const string NAMESCONCEPT = "SCONCEPT";
        public const string NAMESCONMESH = "SCONMESH";
        public const string NAMESCONPLIS = "SCONPLIS";
        public const string NAMESPROCODE = "SPROCODE";
        public const string NAMESPROECCE = "SPROECCE";
        public const string NAMESPROHYDR = "SPROHYDR";
        public const string NAMESPROMATR = "SPROMATR";
        public const string NAMESPROORIE = "SPROORIE";
        public const string NAMESPROPILE = "SPROPILE";
        public const string NAMESPROSECT = "SPROSECT";
        public const string NAMESPROSEGM = "SPROSEGM";
        public const string NAMESPROSELE = "SPROSELE";
        public const string NAMESPROSOIL = "SPROSOIL";
        public const string NAMETDBODNAM = "TDBODNAM";
        public const string NAMETDCCNOM = "TDCCNOM ";
        public const string NAMETDCCRUN = "TDCCRUN ";
        public const string NAMETDELEM = "TDELEM  ";
        public const string NAMETDFATDAM = "TDFATDAM";
        public const string NAMETDLOAD = "TDLOAD  ";
        public const string NAMETDMATER = "TDMATER ";
        public const string NAMETDNODE = "TDNODE  ";
        public const string NAMETDRESREF = "TDRESREF";
        public const string NAMETDRSNAM = "TDRSNAM ";
        public const string NAMETDRSPNAM = "TDRSPNAM";
        public const string NAMETDSCATTE = "TDSCATTE";
        public const string NAMETDSCONC = "TDSCONC ";
        public const string NAMETDSECT = "TDSECT  ";
        public const string NAMETDSERIES = "TDSERIES";
        public const string NAMETDSETNAM = "TDSETNAM";
        public const string NAMETDSNCURV = "TDSNCURV";
        public const string NAMETDSUPNAM = "TDSUPNAM";
        public const string NAMETEXT = "TEXT    ";
        public const string NAMETSCATTER = "TSCATTER";
        public const string NAMETSLAYER = "TSLAYER ";
        public const string NAMETSOILPRF = "TSOILPRF";
        public const string NAMEUNITS = "UNITS   ";
        public const string NAMEW1ACCELE = "W1ACCELE";
        public const string NAMEW1EXFORC = "W1EXFORC";
        public const string NAMEW1MATRIX = "W1MATRIX";
        public const string NAMEW1MOTION = "W1MOTION";
        public const string NAMEW1PANEL = "W1PANEL ";
        public const string NAMEW1PANPRE = "W1PANPRE";
        public const string NAMEW1POINT = "W1POINT ";
        public const string NAMEW1SFORCE = "W1SFORCE";
        public const string NAMEW1VELOCI = "W1VELOCI";
        public const string NAMEW2EXFDIF = "W2EXFDIF";
        public const string NAMEW2EXFSUM = "W2EXFSUM";
        public const string NAMEW2FLUDIF = "W2FLUDIF";
        public const string NAMEW2FLUSUM = "W2FLUSUM";
        public const string NAMEW2HDRIFT = "W2HDRIFT";
        public const string NAMEW2MDRIFT = "W2MDRIFT";
        public const string NAMEW2MOTDIF = "W2MOTDIF";
        public const string NAMEW2MOTSUM = "W2MOTSUM";
        public const string NAMEW2WDDMAT = "W2WDDMAT";
        public const string NAMEWBODCON = "WBODCON ";
        public const string NAMEWBODY = "WBODY   ";
        public const string NAMEWCURRPRF = "WCURRPRF";
        public const string NAMEWDRESREF = "WDRESREF";
        public const string NAMEWDWACHAR = "WDWACHAR";
        public const string NAMEWFKPOINT = "WFKPOINT";
        public const string NAMEWFLUIDKN = "WFLUIDKN";
        public const string NAMEWGLOBDEF = "WGLOBDEF";
        public const string NAMEWGRESPON = "WGRESPON";
        public const string NAMEWHYCOEL = "WHYCOEL ";
        public const string NAMEWHYPREL = "WHYPREL ";
        public const string NAMEWMRPOINT = "WMRPOINT";
        public const string NAMEWSCATTER = "WSCATTER";
        public const string NAMEWSECTION = "WSECTION";
        public const string NAMEWSURFACE = "WSURFACE";
        public const string NAMEWWASUMLO = "WWASUMLO";
        public const string NAMEWWAWIKIN = "WWAWIKIN";
        public const string NAMEWWGTBUOY = "WWGTBUOY";
        public const string NAMEWWINDPRF = "WWINDPRF";


        /// <summary>
        /// Helper when shifting arrays with a corresponding array length in arrayIn[0]. Helpers to resize and shift arrays. 
        /// When shiftRight = true the space for the arrayLegth is added at index 0, and the orginal array is placed from index 1 and arrayIn[0] = length. 
        /// Increase length by 1. When shiftLeft the first element is removed and length is reduced by 1.
        /// Use when reading arrays with an arrayLength at arrayIn[0].
        /// 
        /// The reason for this helper is that if you take '1' from the length, the unversal array may have actually been longer before calling methods.
        /// </summary>
        /// <param name="arrayIn"></param>
        /// <returns></returns>
        static public double[] ResizeAndShiftRight(double[] arrayIn)
        {
            // An empty input is returned as the same instance with no length slot added, so
            // callers can't rely on index 0 holding a length in that case.
            if (arrayIn.Length > 0)
            {
                double[] arrayOut = new double[arrayIn.Length + 1];  // Add space at index 0 for array lenght:
                Array.Copy(arrayIn, 0, arrayOut, 1, arrayIn.Length);
                // The stored value is the new array's length, which counts the slot itself, not
                // the input length. Example: [a, b, c] becomes [4, a, b, c].
                arrayOut[0] = arrayOut.Length;
                return arrayOut;
            }
            else return arrayIn;
        }

        /// <summary>
        /// Reverses ResizeAndShiftRight by dropping index 0, whatever it holds, and copying the
        /// rest one place left. Example: [4, a, b, c] becomes [a, b, c].
        /// </summary>
        static public double[] ResizeAndShiftLeft(double[] arrayIn)   // Decrease length by 1.
        {
            // Arrays of length 0 or 1 are returned as the same instance unchanged. A one-element
            // array therefore keeps its lone value instead of becoming empty.
            if (arrayIn.Length > 1)
            {
                double[] arrayOut = new double[arrayIn.Length - 1];  // Remove space at index 0 for array lenght:
                Array.Copy(arrayIn, 1, arrayOut, 0, arrayOut.Length);
                return arrayOut;
            }
            else return arrayIn;
        }

        /// <summary>
        /// Builds one fixed-width text card as ASCII bytes. The length argument is normally a full
        /// line width such as NumberOfCharactersPerLine.
        /// </summary>
        static public byte[] GetTheBytes(string lineToWrite, CardType cardType, int length)
        {
            // For Format16 the eight-blank name field is prepended before padding. Example: a
            // 20-character line padded to 72 gives 8 blanks, 20 characters and 44 spaces. PadRight
            // never truncates, so text longer than length produces more than length bytes.
            string s = ((CoreDefinitions.CardType.Format16 == cardType)) ? (CoreDefinitions.NAMEBLANK + lineToWrite).PadRight(length) : lineToWrite.PadRight(length);
            // The .NET ASCII encoding replaces any character above code 127 with '?', so such
            // characters are not preserved in the output.
            return System.Text.Encoding.ASCII.GetBytes(s);
        }

        /// <summary>
        /// Narrows each double to a 4-byte float and returns the raw bytes, 4 × data.Length in
        /// total. An empty input gives an empty byte array.
        /// </summary>
        static public IEnumerable<byte> GetFloatsFromData(double[] data)
        {
            float[] foos = new float[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                // Doubles beyond the float range become positive or negative infinity after this
                // cast.
                foos[i] = (float)data[i];   // float cast often loses precision.
            }

            int fooSizePerElement = sizeof(float);
            byte[] fooBytesArray = new byte[fooSizePerElement * data.Length];
            // BlockCopy copies the floats' in-memory bytes, so the byte order is that of the
            // running platform. No explicit endianness conversion is done.
            Buffer.BlockCopy(foos, 0, fooBytesArray, 0, fooSizePerElement * foos.Length);

            return (fooBytesArray);
        }

        /// <summary>
        /// This overload is used to serialize many large double arrays to byte[] with offset. The static is a little addition to optimize this conversion. 
        /// Use this overload with a pre-allocated byte array, then use pointers and Marshal when you write the byte[] to the stream.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="byteList"></param>
        /// <param name="offsetBytes"></param>
        static public void GetFloatsFromData(double[] data, ref byte[] byteList, int offsetBytes)
        {
            // Works like the other overload but writes into the caller's buffer at offsetBytes
            // instead of allocating a result. This lets many arrays be packed one after another
            // into one pre-allocated block.
            float[] foos = new float[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                foos[i] = (float)data[i];   // float cast often loses precision.
            }

            int fooSizePerElement = sizeof(float);
            // The buffer must hold at least offsetBytes + 4 × data.Length bytes, or BlockCopy
            // throws ArgumentException. Example: 3 values at offset 8 fill bytes 8 to 19, so the
            // buffer needs a length of at least 20. The array reference itself is not replaced.
            Buffer.BlockCopy(foos, 0, byteList, offsetBytes, fooSizePerElement * foos.Length);
        }

        /// <summary>
        /// Input a byte[] that is formated in blocks of "Integer32" values. Outputs a int[]. The nextPosition parameter enable reading a sequence of ints with different lengths 
        /// where each re-use of the method start where the position where the prev. read finished. In contrast to other methods the input parameter arrayLength is mandatory. 
        /// That is because ints arrays are mostly representing Pointers, not array lengths.
        /// </summary>
        /// <param name="arrayLength">Requred as an input. This function</param>
        /// <param name="headerAreaBytes"></param>
        /// <param name="nextPosition"></param>
        /// <returns></returns>
        static public int[] GetIntegerArrayFromBytes(int arrayLength, ref byte[] headerAreaBytes, ref int nextPosition)
        {
            // A zero length gives an empty array and leaves nextPosition unchanged. A negative
            // length makes this allocation throw OverflowException.
            int[] foos = new int[arrayLength];
            for (int i = 0; i < arrayLength; i++)
            {
                // Note that nextPosition is a the value at the start of the new sequence, which is 0 if not determined. The method also updates it.
                foos[i] = BitConverter.ToInt32(headerAreaBytes, nextPosition);

                // After the loop the cursor sits just past the last value read. Example: starting
                // at 8 with arrayLength 3 reads bytes 8 to 19 and leaves nextPosition at 20, ready
                // for the next call. If the cursor runs past the end of the buffer, BitConverter
                // throws. Values are read in the platform's byte order.
                nextPosition += 4;
            }

            return foos;
        }

        /// <summary>
        /// Reads lengthOfString bytes starting at startIndex as single characters. A zero or
        /// negative length returns an empty string. Indices past the end of the array throw
        /// IndexOutOfRangeException.
        /// </summary>
        static public string GetStringFromByteArray(byte[] inputDataBytes, int startIndex, int lengthOfString)
        {
            string output = string.Empty;
            for (int i = startIndex; i < startIndex + lengthOfString; i++)
            {
                // Convert.ToChar maps each byte to the character with the same code (0–255). No
                // text encoding is applied, so each byte always yields exactly one character.
                output += Convert.ToChar(inputDataBytes[i]).ToString();
            }

            return output;
        }


        /// <summary>
        /// For Sesam finite elements this method returns the theory dimension of the element:
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        static public SesamFiniteElementTypeDimension GetSesamFiniteElementTypeDimension(SesamFiniteElementType elementType)
        {
            // The beam-group types split between Dim1Db and Dim1Dm, the plate types map to Dim2Dm,
            // the shell types to Dim2Ds and the solid types to Dim3D. GSPR and GLSH, which
            // IsImplementedInSestra accepts, are not listed and fall through to NoDimension.
            switch (elementType)
            {
                // Beams:
                case SesamFiniteElementType.BEAS:
                case SesamFiniteElementType.BTSS:
                    return SesamFiniteElementTypeDimension.Dim1Db;

                // TESS is kept apart from BEAS and BTSS and gets its own dimension value.
                case SesamFiniteElementType.TESS:
                    return SesamFiniteElementTypeDimension.Dim1Dm;

                // Plates:
                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.LQUA:
                case SesamFiniteElementType.IQQE:
                    return SesamFiniteElementTypeDimension.Dim2Dm;

                // Solids:
                case SesamFiniteElementType.IHEX:
                case SesamFiniteElementType.LHEX:
                case SesamFiniteElementType.IPRI:
                case SesamFiniteElementType.ITET:
                case SesamFiniteElementType.TPRI:
                case SesamFiniteElementType.TETR:
                    return SesamFiniteElementTypeDimension.Dim3D;

                // Shells
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.SCTS:
                case SesamFiniteElementType.SCQS:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.THTS:
                case SesamFiniteElementType.THQS:
                    return SesamFiniteElementTypeDimension.Dim2Ds;

                // Any type not listed, including GSPR and GLSH, returns NoDimension rather than
                // throwing, so callers must handle that value.
                default:
                    return SesamFiniteElementTypeDimension.NoDimension;
            }

        }

        /// <summary>
        /// Returns true if the IdealiSE program SESTRA have a finite element for the given Sesam element type.
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        static public bool IsImplementedInSestra(SesamFiniteElementType elementType)
        {
            // Accepts 23 types: the 21 that GetSesamFiniteElementTypeDimension maps to a
            // dimension, plus GSPR and GLSH. Every other type returns false.
            switch (elementType)
            {
                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.IQQE:
                case SesamFiniteElementType.LQUA:
                case SesamFiniteElementType.TESS:
                case SesamFiniteElementType.BEAS:
                case SesamFiniteElementType.GSPR:
                case SesamFiniteElementType.IHEX:
                case SesamFiniteElementType.LHEX:
                case SesamFiniteElementType.BTSS:
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.SCTS:
                case SesamFiniteElementType.SCQS:
                case SesamFiniteElementType.IPRI:
                case SesamFiniteElementType.ITET:
                case SesamFiniteElementType.TPRI:
                case SesamFiniteElementType.TETR:
                case SesamFiniteElementType.GLSH:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.THTS:
                case SesamFiniteElementType.THQS:
                    return true;
                // Default false.
                default:
                    return false;
            }
        }


        /// <summary>
        /// Hepler for a common task, find out if an element type has midside nodes.
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        static public bool GetElementHasMidsideNodes(SesamFiniteElementType elementType)
        {
            // Feeds GetAllNodalPointUnitDomainCoordinatesInDefinedOrder, which only requests
            // midside coordinates when this returns true. A type added here must therefore also
            // have midside coordinates available.
            switch (elementType)
            {
                case SesamFiniteElementType.ILST:   // 6 node shell
                case SesamFiniteElementType.IQQE:   // 8 node shell
                case SesamFiniteElementType.IHEX:   // 20 node solid
                case SesamFiniteElementType.BTSS:   // 3 node beam
                case SesamFiniteElementType.SCTS:
                case SesamFiniteElementType.SCQS:
                case SesamFiniteElementType.IPRI:
                case SesamFiniteElementType.ITET:   // Curved tetra element with 10 nodes
                    return true;
                default:
                    return false;
            }
        }

        static public List<IPoint> GetUnitDomainBottomAndTopCoordinates(SesamFiniteElementType elementType)
        {
            // Accepts the 18 types from GetSesamFiniteElementTypeDimension other than BEAS, BTSS
            // and TESS, which includes the solids. The beam types, GSPR, GLSH and every other type
            // throw NotImplementedException instead of returning an empty list.
            switch (elementType)
            {
                // All the plate, and shell elements from document
                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.IQQE:
                case SesamFiniteElementType.LQUA:
                case SesamFiniteElementType.IHEX:
                case SesamFiniteElementType.LHEX:
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.SCTS:
                case SesamFiniteElementType.SCQS:
                case SesamFiniteElementType.IPRI:
                case SesamFiniteElementType.ITET:
                case SesamFiniteElementType.TPRI:
                case SesamFiniteElementType.TETR:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.THTS:
                case SesamFiniteElementType.THQS:
                    // A new list is built on every call, so callers may modify it freely. It holds
                    // point 1 at z = -1 and point 2 at z = +1, with x and y both zero.
                    return new List<IPoint>()
                    {
                            PointFactory.Create(1, 0.0, 0.0, -1.0),
                            PointFactory.Create(2, 0.0, 0.0, 1.0)
                    };

                default:
                    throw new NotImplementedException("CoreDefinitions.GetUnitDomainBottomAndTopCoordinates -- Illegal element type -- elementType = " + elementType.ToString());
            }
        }

        static public bool IsATriangle(SesamFiniteElementType elementType)
        {
            // The six types listed are the triangles among the Dim2Dm and Dim2Ds groups. Their
            // quadrilateral counterparts, such as LQUA, IQQE, FQUS and SCQS, return false.
            switch (elementType)
            {
                // All the 2D triangular elements:
                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.SCTS:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.THTS:
                    return true;

                default:
                    return false;
            }
        }

        static public bool IsASolid(SesamFiniteElementType elementType)
        {
            // These six are exactly the types that GetSesamFiniteElementTypeDimension maps to
            // Dim3D. The two lists have to be changed together to stay consistent.
            switch (elementType)
            {
                case SesamFiniteElementType.ITET:
                case SesamFiniteElementType.TETR:
                case SesamFiniteElementType.IPRI:
                case SesamFiniteElementType.TPRI:
                case SesamFiniteElementType.IHEX:
                case SesamFiniteElementType.LHEX:
                    return true;

                default:
                    return false;
            }
        }


        /// <summary>
        /// Maps (X, Y) to (0.25(1 − 2X − Y), 0.25(1 + 2X − Y)) and passes Id and Z through
        /// unchanged. Example: (0, 0) gives (0.25, 0.25), and (0.5, −1) gives (0.25, 0.75).
        /// </summary>
        static public IPoint ConvertUnitXiEtaToAreaUnitDomainCoordinatesPlot(IPoint xiEta)
        {
            return PointFactory.Create(xiEta.Id, (0.25 * (1 - (2 * xiEta.X) - xiEta.Y)), (0.25 * (1 + (2 * xiEta.X) - xiEta.Y)), xiEta.Z);
        }

        /// <summary>
        /// Uses the same linear map as the Plot variant but with 4/3 in place of 1, so each output
        /// is 1/12 larger. Example: (0, 0) gives (1/3, 1/3) here, against (0.25, 0.25) from the
        /// Plot variant.
        /// </summary>
        static public IPoint ConvertUnitXiEtaToAreaUnitDomainCoordinates(IPoint xiEta)
        {
            return PointFactory.Create(xiEta.Id, (0.25 * (4.0 / 3.0 - (2 * xiEta.X) - xiEta.Y)), (0.25 * (4.0 / 3.0 + (2 * xiEta.X) - xiEta.Y)), xiEta.Z);
        }

        /// <summary>
        /// Returns the corner points alone, or corner and midside points merged.
        /// GetElementHasMidsideNodes decides which.
        /// </summary>
        static public List<IPoint> GetAllNodalPointUnitDomainCoordinatesInDefinedOrder(SesamFiniteElementType elementType)
        {
            List<IPoint> continerPoints = GetNodalPointUnitDomainCornerNodeCoordinates(elementType);

            List<IPoint> sidePoints;
            if (GetElementHasMidsideNodes(elementType))
            {
                sidePoints = GetNodalPointUnitDomainMidSideCoordinates(elementType);

                // A SortedDictionary keyed on point Id puts corner and midside points into one
                // sequence ordered by Id, regardless of which list each point came from.
                SortedDictionary<int, IPoint> orderdDictionary = new SortedDictionary<int, IPoint>();

                foreach (IPoint continerPoint in continerPoints)
                {
                    orderdDictionary.Add(continerPoint.Id, continerPoint);
                }

                foreach (IPoint sidePoint in sidePoints)
                {
                    // Add throws ArgumentException if a midside Id repeats a corner Id, or if
                    // either list contains a duplicate Id, so the two lists must use disjoint Ids.
                    orderdDictionary.Add(sidePoint.Id, sidePoint);
                }

                // The result is in ascending Id order. Example: corners with Ids 1, 3, 5 and
                // midside points with Ids 2, 4, 6 come out as 1 to 6.
                return orderdDictionary.Select(kvp => kvp.Value).ToList();
            }
            else
            {
                // Without midside nodes the corner list is returned as built, in its own order,
                // with no sorting by Id.
                return continerPoints;
            }
        }
    }
}
