/*
 * Holds the shared code tables of the SIF API (boundary codes, result component numbers, card
 * merge order, index layouts, element type codes) and static predicates that sort card names and
 * element types into groups. Each string predicate upper-cases its argument with the invariant
 * culture and pads it with spaces to eight characters before switching over card-name constants,
 * so callers may pass mixed-case or short names. HasRvforces and HasRvstress accept disjoint sets
 * of element types whose union is exactly the set HasRdpoints accepts, so changing one list means
 * checking the other two.
 */
using SesamDefs = OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.Core
{
    public partial class CoreDefinitions
    {
        /// <summary>
        /// Values are fixed at 0 to 4, so a code read as an integer casts straight to a member,
        /// e.g. 1 gives FixedAtZero, and FreeToStay is the default value of an unset field; an
        /// integer outside 0–4 still casts but matches no name.
        /// </summary>
        public enum BoundaryConditionCodes
        {
            FreeToStay=0,
            FixedAtZero=1,
            Prescribed=2,
            LinearlyDependent=3,
            RetainedDegree=4
        }

        /// <summary>
        /// No explicit values: members are 0 to 3 in declaration order, so reordering them changes
        /// the integer each one stands for.
        /// </summary>
        public enum CardType
        {
            BASICTEXTCARD,
            TDTEXTCARD,
            CARD,
            Format16
        }

        /// <summary>
        /// The fixed values do not follow a lower-to-upper order (Middle is 4, between LowerSurface
        /// at 3 and UpperPoint at 5), so compare members by name, not with &lt; or &gt;; Both, at
        /// 0, is the default value.
        /// </summary>
        public enum Side
        {
            Both=0,
            BothSurface=1,
            LowerPoint=2,
            LowerSurface=3,
            Middle=4,
            UpperPoint=5,
            UpperSurface=6
        }

        /// <summary>
        /// Extrapolate is 0 and therefore what an uninitialised Method field holds.
        /// </summary>
        public enum Method
        {
            Extrapolate=0,
            Interpolate=1,
            ResultPoint=2
        }

        /// <summary>
        /// Implicit values 0–2; Centre is the default value.
        /// </summary>
        public enum Area
        {
            Centre,
            Corner,
            Points
        }

        /// <summary>
        /// NoAction comes first, so it is the value a default-initialised Action holds.
        /// </summary>
        public enum Action
        {
            NoAction,
            Axial,
            Bending,
            Membrane,
            Shell,
            Solid
        }

        /// <summary>
        /// Acceleration is 0 and so the default, not Displacement.
        /// </summary>
        public enum NodeResultType
        {
            Acceleration, 
            Displacement, 
            Velocity, 
            ModalLoadFactor
        }
        
        /// <summary>
        /// None is last (2), so a default-initialised ElementResultType reads as Stress, not None.
        /// </summary>
        public enum ElementResultType
        {
            Stress,
            Force,
            None
        }

        /// <summary>
        /// Starts at 1, so X to Rz are 1 to 6 and default(NodeComponents) is an unnamed 0.
        /// </summary>
        public enum NodeComponents
        {
            X = 1,
            Y,
            Z,
            Rx,
            Ry,
            Rz
        }

        /// <summary>
        /// Numbers run from 1: the nine N components take 1–9 in row order xx, xy, xz, yx and so
        /// on, and the nine M components take 10–18 in the same order, e.g. Myz is 15.
        /// </summary>
        public enum RdforcesCompRef
        {
            Nxx = 1,
            Nxy,
            Nxz,
            Nyx,
            Nyy,
            Nyz,
            Nzx,
            Nzy,
            Nzz,
            Mxx,
            Mxy,
            Mxz,
            Myx,
            Myy,
            Myz,
            Mzx,
            Mzy,
            Mzz
        }

        /// <summary>
        /// Counted from 1 with no gaps up to SigEff at 30; e.g. Tauxy is 4, Hoop is 26 and PSig1 is
        /// 27.
        /// </summary>
        public enum RdstressCompRef
        {
            Sigxx = 1,
            Sigyy,
            Sigzz,
            Tauxy,
            Tauxz,
            Tauyz,
            Sigmx,
            Sigmy,
            Sigbyx,
            Sigbzx,
            Sigbxy,
            Sigbzy,
            Sigbxz,
            Sigbyz,
            Taubxy,
            Taubxz,
            Taubyx,
            Taubyz,
            Taubzx,
            Taubzy,
            Tautxy,
            Tautxz,
            Tautzy,
            Sigrr,
            Taurz,
            Hoop,
            PSig1,
            PSig2,
            PSig3,
            SigEff
        }

        /// <summary>
        /// Follows the stress list member for member up to Hoop, so each strain component has the
        /// same number as the stress component in the same place (Gamxy and Tauxy are both 4, Hoop
        /// is 26 in both); only the stress list goes on to 27–30.
        /// </summary>
        public enum RdstrainCompRef
        {
            Epsxx=1,
            Epsyy,
            Epszz,
            Gamxy,
            Gamxz,
            Gamyz,
            Epsmx,
            Epsmy,
            Epsbyx,
            Epsbzx,
            Epsbxy,
            Epsbzy,
            Epsbxz,
            Epsbyz,
            Gambxy,
            Gambxz,
            Gambyx,
            Gambyz,
            Gambzx,
            Gambzy,
            Gamtxy,
            Gamtxz,
            Gamtzy,
            Epsrr,
            Gamrz,
            Hoop
        }

        /// <summary>
        /// Px to Mz are 1 to 6, the same numbers NodeComponents gives X to Rz.
        /// </summary>
        public enum RdelnforCompRef
        {
            Px=1,
            Py,
            Pz,
            Mx,
            My,
            Mz
        }

        /// <summary>
        /// String constants rather than an enum, so they can serve as case labels in a switch over
        /// text.
        /// </summary>
        public static class FatiguePropertyNames
        {
            /// <summary>
            /// The two literals are joined at compile time into "Component = ", a prefix that keeps
            /// the trailing space.
            /// </summary>
            public const string Component = "Component" + " = ";
            public const string None = "None";
            public const string CHORD_SIDE = "CHORD-SIDE";
            public const string BRACE_SIDE = "BRACE-SIDE";
            public const string BOTH_SIDES = "BOTH-SIDES";
            public const string SECTION = "SECTION";
            public const string ASSIGNED = "ASSIGNED";
        }

        /// <summary>
        /// Implicit values 0–3; First is the default value, not None.
        /// </summary>
        public enum SesamCoreMethodOption
        {
            First,
            Second,
            None,
            CopyTheOptionsForTheInput
        }

        /// <summary>
        /// Only IDENT is given a number, so each later member is one more than the one above it
        /// (UNITS 2, DATE 3, and so on) and declaration order is numeric order; inserting a member
        /// shifts every number after it. No member is 0, and NOTORDERED at -1 is below all of them.
        /// </summary>
        private enum SifMergeOrder
        {
            NOTORDERED = -1,  // Cards that are not ordered are after this card
            IDENT = 1,
            UNITS,
            DATE,
            BNTRCOS,
            GUNIVEC,
            MAXDMP,
            MAXSPR,
            MCNT,
            MGDAMP,
            MGLDAMP,
            MGLMASS,
            MGMASS,
            MGSPRNG,
            MISOAL,
            MISOEML,
            MISOHL,
            MISOHNL,
            MISOPL,
            MISOSEL,
            MISTEL,
            MORSMEL,
            MORSSEL,
            MORSSOL,
            MSHGLSP,
            MTEMP,
            MTENONL,
            MTRMEL,
            MTRSEL,
            MTRSOL,
            TDMATER,
            GBARM,
            GBOX,
            GCHAN,
            GCHANR,
            GDOBO,
            GELTH,
            GGELDES,
            GIORH,
            GIORHR,
            GLSEC,
            GLSECR,
            GPGBOX,
            GPGDOW,
            GPIPE,
            GSLPLATE,
            GSLAYER,
            GSLSOLID,
            GSLSTIFF,
            GTONP,
            GUSYI,
            GBEAMG,
            TDSECT,
            TSLAYER,
            BLDEP,
            BNDISPL,
            BNDOF,
            BNBCD,
            BNIEQ,
            BNINCO,
            BNMASS,
            BQDP,
            GNODE,
            GCOORD,
            TDNODE,
            BAHAMAS,
            BEDRAG1,
            BELFIX,
            BEMASS1,
            GCROINT,
            GECC,
            GECCEN,
            GELINT,
            GELSTRP,
            GLMASS,
            GELMNT1,
            GELREF1,
            TDELEM,
            RDRESREF,
            RBLODCMB,
            BGRAV,
            BRIGAC,
            BRIGDI,
            BRIGVE,
            BNACCLO,
            BNLOAD,
            BNLOAX,
            BNTEMP,
            BNWALO,
            BEISTE,
            BELLAX,
            BELLO2,
            BELOAD1,
            BEUSLO,
            BEUVLO,
            BEWAKIN,
            BEWALO1,
            TDLOAD,
            SCONMESH,
            SCONPLIS,
            SPROCODE,
            SPROECCE,
            SPROHYDR,
            SPROMATR,
            SPROORIE,
            SPROPILE,  // End of TOTAL Model
            SPROSECT,
            SPROSEGM,
            SPROSELE,
            SPROSOIL,
            SCONCEPT,
            TDSCONC,
            GSETMEMB,
            TDSETNAM,
            BSELL,
            HIERARCH,
            HSUPSTAT,
            HSUPTRAN,  // End of Buckling MOdel
            GELMNT2,    // End of SIF_MODELDATA
            TDSUPNAM,
            PDFATPRP,
            PDSTRESS,  // End of SIF_DESIGNDATA
            RDELNFOR,
            RDFATDMG,
            RDFORCES,
            RDIELCOR,
            RDMLFACT,
            RDNODBOC,
            RDNODREA,
            RDNODRES,
            RDNODSUM,
            RDPOINTS,
            RDRESCMB,
            RDSERIES,
            RDSOIDSP,
            RDSOILDI,
            RDSOIPRF,
            RDSTRAIN,
            RDSTRESS,
            RDTRANS,  // End of SIF_STATICDATA (WAVE2) Static result Data
            PVFATDAM,
            PVSTRESS, // End of SIF_PREDYNAMICDATA  Prefatigue results
            RSUMLOAD,
            RSUMMASS,
            RSUMREAC,
            RSUPTRAN,
            RVABSCIS,
            RVELNFOR,
            RVFATDAM,
            RVFATDMG,
            RVFATDMH,
            RVFATPRP,
            RVFORCES,
            RVMCCRUN,
            RVMPCCR,
            RVMPFOR,
            RVMPMAP,
            RVNODACC,
            RVNODDIS,
            RVNODREA,
            RVNODVEL,
            RVORDINA,
            RVSERIES,
            RVSNCURV,
            RVSOILAY,
            RVSOILBM,
            RVSOILBS,
            RVSOILDM,
            RVSOILPY,
            RVSOILQZ,
            RVSOILTZ,
            RVSTRAIN,
            RVSTRESS,  // End of SIF_TIMEHISTORYDATA Time History result data
            TDCCNOM,
            TDCCRUN,
            TDRESREF,
            TDRSNAM,
            TDRSPNAM,
            TDSCATTE,
            TDSERIES,
            TDSNCURV,
            TDFATDAM,
            TSOILPRF,
            W1ACCELE,
            W1EXFORC,
            W1MATRIX,
            W1MOTION,
            W1PANEL,
            W1PANPRE,
            W1POINT,
            W1SFORCE,
            W1VELOCI,
            W2EXFDIF,
            W2EXFSUM,
            W2FLUDIF,
            W2FLUSUM,
            W2HDRIFT,
            W2MDRIFT,
            W2MOTDIF,
            W2MOTSUM,
            W2WDDMAT,
            WBODCON,
            WBODY,
            WINPUT,
            WCURRPRF,
            WDRESREF,
            WDWACHAR,
            WFKPOINT,
            WFLUIDKN,
            WGLOBDEF,
            WGRESPON,
            WHYCOEL,
            WHYPREL,
            WMRPOINT,
            WSCATTER,
            WSECTION,
            WSURFACE,
            WWASUMLO,
            WWAWIKIN,
            WWGTBUOY,
            WWINDPRF,  // End of SIF_WAVEDATA Wave Result Data
            TDBODNAM,
            TSCATTER,
            ACFD,
            ADDATA,
            AMATRIX,
            AMDACCL,
            AMDDAMP,
            AMDDISP,
            AMDFREQ,
            AMDLOAD,
            AMDMASS,
            AMDSTIFF,
            AMDVELO,
            AME,
            ASTR,
            BROT,
            CADATA,
            CPDATA,
            TEXT,
            /// <summary>
            /// As the last member IEND has the highest number in the list.
            /// </summary>
            IEND
        }

        /// <summary>
        /// Values are explicit and not contiguous: three negative codes, 0–3, then groups in the
        /// twenties, thirties, forties and fifties; an int cast from outside these lands on no
        /// name, and UnknownIndex (-3) is the lowest.
        /// </summary>
        public enum SinDataIndexType
        {
            UnknownIndex = -3, 
            IndexMustBeDefined = -2, 
            NoIndexTypeDefined = -1,
            NoReference = 0,
            OneDimensional = 1,
            TwoDimensional = 2,
            ThreeDimensional = 3,
            IIFNoReference = 20,
            IIFOneReference1DataField = 21,
            IIFTwoReference12DataField = 22,
            IIFOneReference2DataField = 31,
            IIFNoReferenceDateText = 40,
            RIFOneReference = 41,
            RIFTwoReference = 42,
            IIFOneReference1ManyWithTheSameReference=51,
            IIFTwoReference15ManyWithTheSameReference=52
        }

        /// <summary>
        /// The element numbers have gaps (no member is 1, 4, 5, 7 or 14, for example); casting such
        /// an int gives an unnamed value that falls to the default branch of every Has check below
        /// and returns false. Only the members from FTRSL on take implicit numbers, each one above
        /// its neighbour.
        /// </summary>
        public enum SesamFiniteElementType
        {
            /// <summary>
            /// -1 lies below every element number and appears in none of the Has lists, so all of
            /// them return false for it.
            /// </summary>
            NoElementType = -1,
            BEPS = 2,    //FrameMemberBeamElement,
            CSTA = 3,    //IsoPSolElement, 3-node triangle
            ILST = 6,    //  LinPSolElement,   6-node triangle
            IQQE = 8,    //  IsoPSolElement, 8-node quadrilateral
            LQUA = 9,    //  LinPSolElement,  9-node quadrilateral
            TESS = 10,   //  ThinPsolElement... TESS (QUAS)?
            GMAS = 11,   //  MassElement,
            GLMA = 12,   //  MassMatrixElement,
            GLDA = 13,   //  DamperMatrixElement,
            BEAS = 15,    //  BeamElement,
            AXIS = 16,   //  AxisymmetricSolidElement, AXIS and AXCS.... same group??
            AXDA = 17,   //  AxisymmetricSYMMETRIC solidElement,(???)
            GSPR = 18,   //  SpringElement, GSPR and GDAM same group.???
            GDAM = 19,   //  SpringElement,
            IHEX = 20,  //  IsoPSol HexahedralElement, 
            LHEX = 21,  //  IsoPSol HexahedralElement, 
            SECB = 22,   //  SlaveElement,
            BTSS = 23,  //  BeamElement,  Tubular beam element
            FQUS = 24,  //  PlateMembraneElement, 8-node
            FTRS = 25,  //  PlateMembraneElement
            SCTS = 26,  //  ShellMembraneElement, 6- node sandwich triangle
            MCTS = 27,  //  ShellMembraneElement,
            SCQS = 28,  //  ShellMembraneElement, 8-node sandwich quadrilateral
            MCQS = 29,  //  ShellMembraneElement,
            IPRI = 30,  //  IsoPSol PrismaticElement,
            ITET = 31,  //  IsoPSol TetrahedralElement,
            TPRI = 32,  //  LinPSol PrismaticElement,
            TETR = 33,  //  LinPSol TetrahedralElement,
            LCTS = 34,  //  ShellMembraneElement,
            LCQS = 35,  //  ShellMembraneElement,
            TRSI18 = 36, // WaveAnalysisElement, TRSIn. In beam that are perforated
            TRSI15 = 37, // WaveAnalysisElement,
            TRSI12 = 38, // WaveAnalysisElement,
            GLSH = 40,   //  SpringElement,    GLSH and GSPR (Spring groups) ???
            AXCS = 41,   //  AxisymmetricSYMMETRIC sandwich ShellElement,(???)
            AXLQ = 42,   //  AxisymmetricLayeredQuadShellElement,(???)
            AXLS = 43,   //  AxisymmetricLayeredTriaShellElement,(???)
            AXQQ = 44,   //  AxisymmetricQuadShellElement,(???)
            CTCP = 51,   //  Composite ThinShellElement,
            CTCL = 52,   //  Composite ThinShellElement,
            CTAL = 53,   //  Composite ThinShellElement,(???)
            CTCC = 54,   //  Composite ThinShellElement,(???)
            CTAQ = 55,   //  Composite ThinShellElement,(???)
            CTLQ = 56,   //  Composite ThinShellElement,(???)
            CTCQ = 57,   //  Composite ThinShellElement,(???)
            CTMQ = 58,   //  Composite ThinShellElement,(???)
            FTAS = 59,   //  Fatigue ThinShellElement,(???)
            FQAS = 60,   //  Fatigue ThinShellElement,(???)
            HCQS = 61,   // combined Plate/shell element
            THTS = 63,   //  Composite ThinShellElement,(???)
            THQS = 64,   //  Composite ThinShellElement,(???)
            MATR = 70,   //  MatrixElement element,
            GHEX = 100, // Hydrodynamic HexahedralElement
            // Result-layout types that the data types switch on. Their SIF numbers are not held
            // here, so they get codes above every element number; no SIF element maps to them.
            FTRSL = 1001, FTRSC, FQUSL, FQUSC, EPT, EPS, EPC, MPL, MPT, BAR, SHLQ, SHLT, SHLAX,
            /// <summary>
            /// These continue the run from 1001: SPAQ is 1014 and SPHFQ is 1019, so the run stays
            /// below 2001, where the library kinds start.
            /// </summary>
            SPAQ, SPAH, SPBQ, SPBH, SPHFV, SPHFQ,
            // Library kinds with no SIF element held here: codes above the result-layout types.
            Tria3SAxisymmetric = 2001, Tria6SAxisymmetric, Quad4IsoparametricWarped, Quad8SAxisymmetricWarped,
            // Membrane and shell kinds the stress transformation (261) uses, not numbered there: codes above the library kinds.
            TriM = 3001, TriM6N, QuadM, QuadM8N, QuadM9N, QuadAM, QuadAM8N, QuadAM9N, ShellRing, ShellCone, ShellCylinder, ShellTorus,
        }

        /// <summary>
        /// Plain dimensions use 0–3 while Dim1Dm and Dim2Dm use 11 and 21, so numeric order is not
        /// dimension order (Dim1Dm at 11 is greater than Dim3D at 3); compare members for equality
        /// only.
        /// </summary>
        public enum SesamFiniteElementTypeDimension
        {
            NoDimension = -1,
            Point = 0,
            Dim1Db = 1,
            Dim1Dm = 11,
            Dim2Ds = 2,
            Dim2Dm = 21,
            Dim3D = 3
        }

        /// <summary>
        /// Deg is 0 and so the default unit.
        /// </summary>
        public enum SesamFatigueAngleUnit
        {
            Deg,
            Rad,
        }

        /// <summary>
        /// Implicit 0–3; BothSide is the default value.
        /// </summary>
        public enum SesamFatigueCheckPointSide
        {
            BothSide,
            NegativeZSide,
            MiddleSide,
            PositiveZSide
        }

        /// <summary>
        /// HotSpotCheck is 0, the default value.
        /// </summary>
        public enum SesamFatigueCheckPointType
        {
            HotSpotCheck,
            ElementCheck,
            JointCheck
        }

        /// <summary>
        /// Nine members with implicit values 0–8 in declaration order; ElementStressPoints is 0.
        /// </summary>
        public enum SesamFatigueElementCheck
        {
            ElementStressPoints,
            ElementSurfaces,
            ElementCorners,
            CentreStressPoints,
            CentreSurfacePoints,
            ElementMiddlePlane,
            ElementMembrane,
            CentroidElement,
            CentroidMembrane
        }

        public enum SesamFatigueHotSpotEffectiveStressMethod
        {
            S4341,
            CF12
        }

        public enum SesamFatigueHotSpotEffectiveStressMethodS4341
        {
            A,
            B
        }

        /// <summary>
        /// UserDefined is last (3); the default value is C.
        /// </summary>
        public enum SesamFatigueHotSpotRpc203AlphaMethod
        {
            C,
            C1,
            C2,
            UserDefined
        }

        /// <summary>
        /// Lower-case names valued 0–2 in order a, b, c.
        /// </summary>
        public enum SesamFatigueHotSpotRpc203Type
        {
            a,
            b,
            c
        }

        /// <summary>
        /// Implicit 0–5; UnknownFileType is 4, not 0, so a default-initialised value reads as
        /// SifType.
        /// </summary>
        public enum SifFileType
        {
            SifType,
            SiuType,
            SifOrSiuType,
            SinType,
            UnknownFileType,
            ResultData
        }

        /// <summary>
        /// True for three load card names only. A null name throws NullReferenceException from
        /// ToUpperInvariant, and PadRight never shortens, so a name over eight characters keeps its
        /// full length when compared.
        /// </summary>
        public static bool IsSifLoadTypeToConvertToBeamElementLoad(string name)
        {
            // Normalising here lets "bgrav" match: it becomes "BGRAV" and then "BGRAV   " with
            // three trailing spaces.
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMEBGRAV:
                case NAMEBNACCLO:
                case NAMEBRIGAC:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only for the names listed, which draw on names beginning with R, W, T, S and P, the
        /// AMATRIX and AMD names, plus UNITS, GPGBOX, GPGDOW, GSETMEMB, HIERARCH, HSUPSTAT and
        /// HSUPTRAN; any other name, even one in the merge order such as IDENT or GNODE, gives
        /// false.
        /// </summary>
        public static bool IsLengthFirstDataType(string name)
        {
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMEAMATRIX:
                case NAMEAMDACCL:
                case NAMEAMDDAMP:
                case NAMEAMDDISP:
                case NAMEAMDFREQ:
                case NAMEAMDLOAD:
                case NAMEAMDMASS:
                case NAMEAMDSTIFF:
                case NAMEAMDVELO:
                case NAMEGPGBOX:
                case NAMEGPGDOW:
                case NAMEGSETMEMB:
                case NAMEHIERARCH:
                case NAMEHSUPSTAT:
                case NAMEHSUPTRAN:
                case NAMEPDFATPRP:
                case NAMEPDSTRESS:
                case NAMEPVFATDAM:
                case NAMEPVSTRESS:
                case NAMERBLODCMB:
                case NAMERDELNFOR:
                case NAMERDFATDMG:
                case NAMERDFORCES:
                case NAMERDIELCOR:
                case NAMERDMLFACT:
                case NAMERDNODBOC:
                case NAMERDNODREA:
                case NAMERDNODRES:
                case NAMERDNODSUM:
                case NAMERDPOINTS:
                case NAMERDRESCMB:
                case NAMERDRESREF:
                case NAMERDSERIES:
                case NAMERDSOIDSP:
                case NAMERDSOILDI:
                case NAMERDSOIPRF:
                case NAMERDSTRAIN:
                case NAMERDSTRESS:
                case NAMERDTRANS:
                case NAMERSUMLOAD:
                case NAMERSUMMASS:
                case NAMERSUMREAC:
                case NAMERSUPTRAN:
                case NAMERVABSCIS:
                case NAMERVELNFOR:
                case NAMERVFATDAM:
                case NAMERVFATDMG:
                case NAMERVFATDMH:
                case NAMERVFATPRP:
                case NAMERVFORCES:
                case NAMERVMCCRUN:
                case NAMERVMPCCR:
                case NAMERVMPFOR:
                case NAMERVMPMAP:
                case NAMERVNODACC:
                case NAMERVNODDIS:
                case NAMERVNODREA:
                case NAMERVNODVEL:
                case NAMERVORDINA:
                case NAMERVSERIES:
                case NAMERVSNCURV:
                case NAMERVSOILAY:
                case NAMERVSOILBM:
                case NAMERVSOILBS:
                case NAMERVSOILDM:
                case NAMERVSOILPY:
                case NAMERVSOILQZ:
                case NAMERVSOILTZ:
                case NAMERVSTRAIN:
                case NAMERVSTRESS:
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
                case NAMEW1ACCELE:
                case NAMEW1EXFORC:
                case NAMEW1MATRIX:
                case NAMEW1MOTION:
                case NAMEW1PANEL:
                case NAMEW1PANPRE:
                case NAMEW1POINT:
                case NAMEW1SFORCE:
                case NAMEW1VELOCI:
                case NAMEW2EXFDIF:
                case NAMEW2EXFSUM:
                case NAMEW2FLUDIF:
                case NAMEW2FLUSUM:
                case NAMEW2HDRIFT:
                case NAMEW2MDRIFT:
                case NAMEW2WDDMAT:
                case NAMEWBODCON:
                case NAMEWBODY:
                case NAMEWCURRPRF:
                case NAMEWDRESREF:
                case NAMEWDWACHAR:
                case NAMEWFKPOINT:
                case NAMEWFLUIDKN:
                case NAMEWGLOBDEF:
                case NAMEWGRESPON:
                case NAMEWHYCOEL:
                case NAMEWHYPREL:
                case NAMEWMRPOINT:
                case NAMEWSCATTER:
                case NAMEWSECTION:
                case NAMEWSURFACE:
                case NAMEWWASUMLO:
                case NAMEWWAWIKIN:
                case NAMEWWGTBUOY:
                case NAMEWWINDPRF:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only DATE and TEXT give true; neither is in the length-first list, so these two checks
        /// never both hold for one name.
        /// </summary>
        public static bool IsSifBasicTextDataType(string name)
        {
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMEDATE:
                case NAMETEXT:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Each of its nineteen names also appears in IsLengthFirstDataType, so a TD text name is
        /// always length-first too; a name added here and not there would no longer keep that.
        /// </summary>
        public static bool IsSifTdTextDataType(string name)
        {
            switch (name.ToUpperInvariant().PadRight(8))
            {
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
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only for GCOORD, GELMNT1, GELREF1 and GNODE; GELMNT2, though it is in the merge
        /// order, gives false.
        /// </summary>
        public static bool IsOrderedOnIndex(string cardName)
        {
            switch (cardName.ToUpperInvariant().PadRight(8))
            {
                case NAMEGCOORD:
                case NAMEGELMNT1:
                case NAMEGELREF1:
                case NAMEGNODE:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Accepts 23 element types: exactly the four HasRvforces accepts plus the nineteen
        /// HasRvstress accepts. Types outside them, such as GMAS, GDAM, MCTS, every code from 1001
        /// up and NoElementType, give false.
        /// </summary>
        public static bool HasRdpoints(SesamDefs.SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamDefs.SesamFiniteElementType.CSTA:
                case SesamDefs.SesamFiniteElementType.ILST:
                case SesamDefs.SesamFiniteElementType.IQQE:
                case SesamDefs.SesamFiniteElementType.LQUA:
                case SesamDefs.SesamFiniteElementType.TESS:
                case SesamDefs.SesamFiniteElementType.BEAS:
                case SesamDefs.SesamFiniteElementType.GSPR:
                case SesamDefs.SesamFiniteElementType.IHEX:
                case SesamDefs.SesamFiniteElementType.LHEX:
                case SesamDefs.SesamFiniteElementType.BTSS:
                case SesamDefs.SesamFiniteElementType.FQUS:
                case SesamDefs.SesamFiniteElementType.FTRS:
                case SesamDefs.SesamFiniteElementType.SCTS:
                case SesamDefs.SesamFiniteElementType.SCQS:
                case SesamDefs.SesamFiniteElementType.IPRI:
                case SesamDefs.SesamFiniteElementType.ITET:
                case SesamDefs.SesamFiniteElementType.TPRI:
                case SesamDefs.SesamFiniteElementType.TETR:
                case SesamDefs.SesamFiniteElementType.GLSH:
                case SesamDefs.SesamFiniteElementType.FTAS:
                case SesamDefs.SesamFiniteElementType.FQAS:
                case SesamDefs.SesamFiniteElementType.THTS:
                case SesamDefs.SesamFiniteElementType.THQS:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Four types: BEAS, GSPR, BTSS and GLSH; HasRvstress accepts none of them.
        /// </summary>
        public static bool HasRvforces(SesamDefs.SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamDefs.SesamFiniteElementType.BEAS:
                case SesamDefs.SesamFiniteElementType.GSPR:
                case SesamDefs.SesamFiniteElementType.BTSS:
                case SesamDefs.SesamFiniteElementType.GLSH:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Nineteen types, each also in HasRdpoints and none in HasRvforces; e.g. IHEX gives true
        /// here and false in HasRvforces, while BEAS gives the reverse.
        /// </summary>
        public static bool HasRvstress(SesamDefs.SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamDefs.SesamFiniteElementType.CSTA:
                case SesamDefs.SesamFiniteElementType.ILST:
                case SesamDefs.SesamFiniteElementType.IQQE:
                case SesamDefs.SesamFiniteElementType.LQUA:
                case SesamDefs.SesamFiniteElementType.TESS:
                case SesamDefs.SesamFiniteElementType.IHEX:
                case SesamDefs.SesamFiniteElementType.LHEX:
                case SesamDefs.SesamFiniteElementType.FQUS:
                case SesamDefs.SesamFiniteElementType.FTRS:
                case SesamDefs.SesamFiniteElementType.SCTS:
                case SesamDefs.SesamFiniteElementType.SCQS:
                case SesamDefs.SesamFiniteElementType.IPRI:
                case SesamDefs.SesamFiniteElementType.ITET:
                case SesamDefs.SesamFiniteElementType.TPRI:
                case SesamDefs.SesamFiniteElementType.TETR:
                case SesamDefs.SesamFiniteElementType.FTAS:
                case SesamDefs.SesamFiniteElementType.FQAS:
                case SesamDefs.SesamFiniteElementType.THTS:
                case SesamDefs.SesamFiniteElementType.THQS:
                    return true;
                default:
                    return false;
            }
        }

        public static bool HasRvstrain(SesamDefs.SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                default:
                    return false;
            }
        }
    }
}
