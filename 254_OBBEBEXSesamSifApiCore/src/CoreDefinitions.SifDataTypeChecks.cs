using System;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    public partial class CoreDefinitions
    {
        /// <summary> List of known SIF data types </summary>
        public static bool IsSifDataType(string name)
        {
            // The name is normalized the same way in every classifier: upper-cased, then padded
            // with spaces to at least eight characters. Case and trailing blanks do not change the
            // answer, and a null name throws NullReferenceException.
            switch (name.ToUpperInvariant().PadRight(8))
            {
                // Every case falls through to the single return true, so the order of these labels
                // carries no meaning. To add a type, add one more label.
                case NAMEACFD: // ACFD 
                case NAMEADDATA: // ADDATA 
                case NAMEAMATRIX: // AMATRIX 
                case NAMEAMDACCL: // AMDACCL 
                case NAMEAMDDAMP: // AMDDAMP 
                case NAMEAMDDISP: // AMDDISP 
                case NAMEAMDFREQ: // AMDFREQ 
                case NAMEAMDLOAD: // AMDLOAD 
                case NAMEAMDMASS: // AMDMASS 
                case NAMEAMDSTIFF: // AMDSTIFF 
                case NAMEAMDVELO: // AMDVELO 
                case NAMEAME: // AME 
                case NAMEASTR: // ASTR 
                case NAMEBAHAMAS: // BAHAMAS 
                case NAMEBEDRAG1: // BEDRAG1 
                case NAMEBEISTE: // BEISTE 
                case NAMEBELFIX: // BELFIX 
                case NAMEBELLAX: // BELLAX 
                case NAMEBELLO2: // BELLO2 
                case NAMEBELOAD1: // BELOAD1 
                case NAMEBEMASS1: // BEMASS1 
                case NAMEBEUSLO: // BEUSLO 
                case NAMEBEUVLO: // BEUVLO 
                case NAMEBEWAKIN: // BEWAKIN 
                case NAMEBEWALO1: // BEWALO1 
                case NAMEBGRAV: // BGRAV 
                case NAMEBLDEP: // BLDEP 
                case NAMEBNACCLO: // BNACCLO 
                case NAMEBNBCD: // BNBCD 
                case NAMEBNDISPL: // BNDISPL 
                case NAMEBNDOF: // BNDOF 
                case NAMEBNIEQ: // BNIEQ 
                case NAMEBNINCO: // BNINCO 
                case NAMEBNLOAD: // BNLOAD 
                case NAMEBNLOAX: // BNLOAX 
                case NAMEBNMASS: // BNMASS 
                case NAMEBNTEMP: // BNTEMP 
                case NAMEBNTRCOS: // BNTRCOS 
                case NAMEBNWALO: // BNWALO 
                case NAMEBQDP: // BQDP 
                case NAMEBRIGAC: // BRIGAC 
                case NAMEBRIGDI: // BRIGDI 
                case NAMEBRIGVE: // BRIGVE 
                case NAMEBROT: // BROT 
                case NAMEBSELL: // BSELL 
                case NAMECADATA: // CADATA 
                case NAMECPDATA: // CPDATA 
                case NAMEDATE: // DATE 
                case NAMEGBARM: // GBARM 
                case NAMEGBEAMG: // GBEAMG 
                case NAMEGBOX: // GBOX 
                case NAMEGCHAN: // GCHAN 
                case NAMEGCHANR: // GCHANR 
                case NAMEGCOORD: // GCOORD 
                case NAMEGCROINT: // GCROINT 
                case NAMEGDOBO: // GDOBO 
                case NAMEGECC: // GECC 
                case NAMEGECCEN: // GECCEN 
                case NAMEGELINT: // GELINT 
                case NAMEGELMNT1: // GELMNT1 
                case NAMEGELMNT2: // GELMNT2 
                case NAMEGELREF1: // GELREF1 
                case NAMEGELSTRP: // GELSTRP 
                case NAMEGELTH: // GELTH 
                case NAMEGGELDES: // GGELDES 
                case NAMEGIORH: // GIORH 
                case NAMEGIORHR: // GIORHR 
                case NAMEGLMASS: // GLMASS 
                case NAMEGLSEC: // GLSEC 
                case NAMEGLSECR: // GLSECR 
                case NAMEGNODE: // GNODE 
                case NAMEGPGBOX: // GPGBOX 
                case NAMEGPGDOW: // GPGDOW 
                case NAMEGPIPE: // GPIPE 
                case NAMEGSETMEMB: // GSETMEMB 
                case NAMEGSLAYER: // GSLAYER 
                case NAMEGSLPLATE: // GSLPLATE 
                case NAMEGSLSOLID: // GSLSOLID 
                case NAMEGSLSTIFF: // GSLSTIFF 
                case NAMEGTONP: // GTONP 
                case NAMEGUNIVEC: // GUNIVEC 
                case NAMEGUSYI: // GUSYI 
                case NAMEHIERARCH: // HIERARCH 
                case NAMEHSUPSTAT: // HSUPSTAT 
                case NAMEHSUPTRAN: // HSUPTRAN 
                case NAMEIDENT: // IDENT 
                case NAMEIEND: // IEND 
                case NAMEMAXDMP: // MAXDMP 
                case NAMEMAXSPR: // MAXSPR 
                case NAMEMCNT: // MCNT 
                case NAMEMGDAMP: // MGDAMP 
                case NAMEMGLDAMP: // MGLDAMP 
                case NAMEMGLMASS: // MGLMASS 
                case NAMEMGMASS: // MGMASS 
                case NAMEMGSPRNG: // MGSPRNG 
                case NAMEMISOAL: // MISOAL 
                case NAMEMISOEML: // MISOEML 
                case NAMEMISOHL: // MISOHL 
                case NAMEMISOHNL: // MISOHNL 
                case NAMEMISOPL: // MISOPL 
                case NAMEMISOSEL: // MISOSEL 
                case NAMEMISTEL: // MISTEL 
                case NAMEMORSMEL: // MORSMEL 
                case NAMEMORSSEL: // MORSSEL 
                case NAMEMORSSOL: // MORSSOL 
                case NAMEMSHGLSP: // MSHGLSP 
                case NAMEMTEMP: // MTEMP 
                case NAMEMTENONL: // MTENONL 
                case NAMEMTRMEL: // MTRMEL 
                case NAMEMTRSEL: // MTRSEL 
                case NAMEMTRSOL: // MTRSOL 
                case NAMEPDFATPRP: // PDFATPRP 
                case NAMEPDSTRESS: // PDSTRESS 
                case NAMEPVFATDAM: // PVFATDAM 
                case NAMEPVSTRESS: // PVSTRESS 
                case NAMERBLODCMB: // RBLODCMB 
                case NAMERDELNFOR: // RDELNFOR 
                case NAMERDFATDMG: // RDFATDMG 
                case NAMERDFORCES: // RDFORCES 
                case NAMERDIELCOR: // RDIELCOR 
                case NAMERDMLFACT: // RDMLFACT 
                case NAMERDNODBOC: // RDNODBOC 
                case NAMERDNODREA: // RDNODREA 
                case NAMERDNODRES: // RDNODRES 
                case NAMERDNODSUM: // RDNODSUM 
                case NAMERDPOINTS: // RDPOINTS 
                case NAMERDRESCMB: // RDRESCMB 
                case NAMERDRESREF: // RDRESREF 
                case NAMERDSERIES: // RDSERIES 
                case NAMERDSOIDSP: // RDSOIDSP 
                case NAMERDSOILDI: // RDSOILDI 
                case NAMERDSOIPRF: // RDSOIPRF 
                case NAMERDSTRAIN: // RDSTRAIN 
                case NAMERDSTRESS: // RDSTRESS 
                case NAMERDTRANS: // RDTRANS 
                case NAMERSUMLOAD: // RSUMLOAD 
                case NAMERSUMMASS: // RSUMMASS 
                case NAMERSUMREAC: // RSUMREAC 
                case NAMERSUPTRAN: // RSUPTRAN 
                case NAMERVABSCIS: // RVABSCIS 
                case NAMERVELNFOR: // RVELNFOR 
                case NAMERVFATDAM: // RVFATDAM 
                case NAMERVFATDMG: // RVFATDMG 
                case NAMERVFATDMH: // RVFATDMH 
                case NAMERVFATPRP: // RVFATPRP 
                case NAMERVFORCES: // RVFORCES 
                case NAMERVMCCRUN: // RVMCCRUN 
                case NAMERVMPCCR: // RVMPCCR 
                case NAMERVMPFOR: // RVMPFOR 
                case NAMERVMPMAP: // RVMPMAP 
                case NAMERVNODACC: // RVNODACC 
                case NAMERVNODDIS: // RVNODDIS 
                case NAMERVNODREA: // RVNODREA 
                case NAMERVNODVEL: // RVNODVEL 
                case NAMERVORDINA: // RVORDINA 
                case NAMERVSERIES: // RVSERIES 
                case NAMERVSNCURV: // RVSNCURV 
                case NAMERVSOILAY: // RVSOILAY 
                case NAMERVSOILBM: // RVSOILBM 
                case NAMERVSOILBS: // RVSOILBS 
                case NAMERVSOILDM: // RVSOILDM 
                case NAMERVSOILPY: // RVSOILPY 
                case NAMERVSOILQZ: // RVSOILQZ 
                case NAMERVSOILTZ: // RVSOILTZ 
                case NAMERVSTRAIN: // RVSTRAIN 
                case NAMERVSTRESS: // RVSTRESS 
                case NAMESCONCEPT: // SCONCEPT 
                case NAMESCONMESH: // SCONMESH 
                case NAMESCONPLIS: // SCONPLIS 
                case NAMESPROCODE: // SPROCODE 
                case NAMESPROECCE: // SPROECCE 
                case NAMESPROHYDR: // SPROHYDR 
                case NAMESPROMATR: // SPROMATR 
                case NAMESPROORIE: // SPROORIE 
                case NAMESPROPILE: // SPROPILE 
                case NAMESPROSECT: // SPROSECT 
                case NAMESPROSEGM: // SPROSEGM 
                case NAMESPROSELE: // SPROSELE 
                case NAMESPROSOIL: // SPROSOIL 
                case NAMETDBODNAM: // TDBODNAM 
                case NAMETDCCNOM: // TDCCNOM 
                case NAMETDCCRUN: // TDCCRUN 
                case NAMETDELEM: // TDELEM 
                case NAMETDFATDAM: // TDFATDAM 
                case NAMETDLOAD: // TDLOAD 
                case NAMETDMATER: // TDMATER 
                case NAMETDNODE: // TDNODE 
                case NAMETDRESREF: // TDRESREF 
                case NAMETDRSNAM: // TDRSNAM 
                case NAMETDRSPNAM: // TDRSPNAM 
                case NAMETDSCATTE: // TDSCATTE 
                case NAMETDSCONC: // TDSCONC 
                case NAMETDSECT: // TDSECT 
                case NAMETDSERIES: // TDSERIES 
                case NAMETDSETNAM: // TDSETNAM 
                case NAMETDSNCURV: // TDSNCURV 
                case NAMETDSUPNAM: // TDSUPNAM 
                case NAMETEXT: // TEXT 
                case NAMETSCATTER: // TSCATTER 
                case NAMETSLAYER: // TSLAYER 
                case NAMETSOILPRF: // TSOILPRF 
                case NAMEUNITS: // UNITS 
                case NAMEW1ACCELE: // W1ACCELE 
                case NAMEW1EXFORC: // W1EXFORC 
                case NAMEW1MATRIX: // W1MATRIX 
                case NAMEW1MOTION: // W1MOTION 
                case NAMEW1PANEL: // W1PANEL 
                case NAMEW1PANPRE: // W1PANPRE 
                case NAMEW1POINT: // W1POINT 
                case NAMEW1SFORCE: // W1SFORCE 
                case NAMEW1VELOCI: // W1VELOCI 
                case NAMEW2EXFDIF: // W2EXFDIF 
                case NAMEW2EXFSUM: // W2EXFSUM 
                case NAMEW2FLUDIF: // W2FLUDIF 
                case NAMEW2FLUSUM: // W2FLUSUM 
                case NAMEW2HDRIFT: // W2HDRIFT 
                case NAMEW2MDRIFT: // W2MDRIFT 
                case NAMEW2MOTDIF: // W2MOTDIF 
                case NAMEW2MOTSUM: // W2MOTSUM 
                case NAMEW2WDDMAT: // W2WDDMAT 
                case NAMEWBODCON: // WBODCON 
                case NAMEWBODY: // WBODY 
                case NAMEWCURRPRF: // WCURRPRF 
                case NAMEWDRESREF: // WDRESREF 
                case NAMEWDWACHAR: // WDWACHAR 
                case NAMEWFKPOINT: // WFKPOINT 
                case NAMEWFLUIDKN: // WFLUIDKN 
                case NAMEWGLOBDEF: // WGLOBDEF 
                case NAMEWGRESPON: // WGRESPON 
                case NAMEWHYCOEL: // WHYCOEL 
                case NAMEWHYPREL: // WHYPREL 
                case NAMEWMRPOINT: // WMRPOINT 
                case NAMEWSCATTER: // WSCATTER 
                case NAMEWSECTION: // WSECTION 
                case NAMEWSURFACE: // WSURFACE 
                case NAMEWWASUMLO: // WWASUMLO 
                case NAMEWWAWIKIN: // WWAWIKIN 
                case NAMEWWGTBUOY: // WWGTBUOY 
                case NAMEWWINDPRF: // WWINDPRF 
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the position of a known type when files are merged, or -1 for a name this table
        /// does not know. Positions run from 1 to 240: IDENT, UNITS and DATE come first (1 to 3),
        /// TEXT is next to last (239) and IEND is last (240). Because -1 is below every real
        /// position, callers must test for it before ordering by the result, or unknown types will
        /// sort ahead of IDENT.
        /// </summary>
        public static int GetSifDataTypeMergeOrder(string name)
        {
            // Upper-casing and padding to eight characters turns "ident", "IDENT" and "IDENT   "
            // into the same key, so the lookup ignores case and trailing blanks. Longer names are
            // not cut, so extra characters stay part of the key. A null name throws
            // NullReferenceException here, and an empty name becomes eight spaces.
            switch (name.ToUpperInvariant().PadRight(8))
            {
                // The A-group types are placed near the end (223 to 235), not in alphabetical
                // order. The case order here does not decide the merge order; only the returned
                // numbers do.
                case NAMEACFD: // ACFD 
                    return 223;
                case NAMEADDATA: // ADDATA 
                    return 224;
                case NAMEAMATRIX: // AMATRIX 
                    return 225;
                case NAMEAMDACCL: // AMDACCL 
                    return 226;
                case NAMEAMDDAMP: // AMDDAMP 
                    return 227;
                case NAMEAMDDISP: // AMDDISP 
                    return 228;
                case NAMEAMDFREQ: // AMDFREQ 
                    return 229;
                case NAMEAMDLOAD: // AMDLOAD 
                    return 230;
                case NAMEAMDMASS: // AMDMASS 
                    return 231;
                case NAMEAMDSTIFF: // AMDSTIFF 
                    return 232;
                case NAMEAMDVELO: // AMDVELO 
                    return 233;
                case NAMEAME: // AME 
                    return 234;
                case NAMEASTR: // ASTR 
                    return 235;
                // The B-group is split by the returned numbers. BAHAMAS, BEDRAG1, BELFIX, BEMASS1
                // and the node-level B types fall between 54 and 68, while the load types in
                // IsSifLoadDataType take 80 to 97. A single B name can therefore land far from its
                // alphabetical neighbours.
                case NAMEBAHAMAS: // BAHAMAS 
                    return 65;
                case NAMEBEDRAG1: // BEDRAG1 
                    return 66;
                case NAMEBEISTE: // BEISTE 
                    return 89;
                case NAMEBELFIX: // BELFIX 
                    return 67;
                case NAMEBELLAX: // BELLAX 
                    return 90;
                case NAMEBELLO2: // BELLO2 
                    return 91;
                case NAMEBELOAD1: // BELOAD1 
                    return 92;
                case NAMEBEMASS1: // BEMASS1 
                    return 68;
                case NAMEBEUSLO: // BEUSLO 
                    return 93;
                case NAMEBEUVLO: // BEUVLO 
                    return 94;
                case NAMEBEWAKIN: // BEWAKIN 
                    return 95;
                case NAMEBEWALO1: // BEWALO1 
                    return 96;
                case NAMEBGRAV: // BGRAV 
                    return 80;
                case NAMEBLDEP: // BLDEP 
                    return 54;
                case NAMEBNACCLO: // BNACCLO 
                    return 84;
                case NAMEBNBCD: // BNBCD 
                    return 57;
                case NAMEBNDISPL: // BNDISPL 
                    return 55;
                case NAMEBNDOF: // BNDOF 
                    return 56;
                case NAMEBNIEQ: // BNIEQ 
                    return 58;
                case NAMEBNINCO: // BNINCO 
                    return 59;
                case NAMEBNLOAD: // BNLOAD 
                    return 85;
                case NAMEBNLOAX: // BNLOAX 
                    return 86;
                case NAMEBNMASS: // BNMASS 
                    return 60;
                case NAMEBNTEMP: // BNTEMP 
                    return 87;
                // BNTRCOS is fourth, right after the header types and ahead of every geometry and
                // material type.
                case NAMEBNTRCOS: // BNTRCOS 
                    return 4;
                case NAMEBNWALO: // BNWALO 
                    return 88;
                case NAMEBQDP: // BQDP 
                    return 61;
                case NAMEBRIGAC: // BRIGAC 
                    return 81;
                case NAMEBRIGDI: // BRIGDI 
                    return 82;
                case NAMEBRIGVE: // BRIGVE 
                    return 83;
                case NAMEBROT: // BROT 
                    return 236;
                case NAMEBSELL: // BSELL 
                    return 114;
                case NAMECADATA: // CADATA 
                    return 237;
                case NAMECPDATA: // CPDATA 
                    return 238;
                case NAMEDATE: // DATE 
                    return 3;
                // The section types take 31 to 53, interleaved with GELTH (36), GGELDES (37) and
                // the GSL types (45 to 48). TDSECT (52) and TSLAYER (53) close the band.
                case NAMEGBARM: // GBARM 
                    return 31;
                case NAMEGBEAMG: // GBEAMG 
                    return 51;
                case NAMEGBOX: // GBOX 
                    return 32;
                case NAMEGCHAN: // GCHAN 
                    return 33;
                case NAMEGCHANR: // GCHANR 
                    return 34;
                case NAMEGCOORD: // GCOORD 
                    return 63;
                case NAMEGCROINT: // GCROINT 
                    return 69;
                case NAMEGDOBO: // GDOBO 
                    return 35;
                case NAMEGECC: // GECC 
                    return 70;
                case NAMEGECCEN: // GECCEN 
                    return 71;
                case NAMEGELINT: // GELINT 
                    return 72;
                case NAMEGELMNT1: // GELMNT1 
                    return 75;
                // GELMNT2 is placed at 118, well after GELMNT1 (75), next to the H types (115 to
                // 117) and TDSUPNAM (119).
                case NAMEGELMNT2: // GELMNT2 
                    return 118;
                case NAMEGELREF1: // GELREF1 
                    return 76;
                case NAMEGELSTRP: // GELSTRP 
                    return 73;
                case NAMEGELTH: // GELTH 
                    return 36;
                case NAMEGGELDES: // GGELDES 
                    return 37;
                case NAMEGIORH: // GIORH 
                    return 38;
                case NAMEGIORHR: // GIORHR 
                    return 39;
                case NAMEGLMASS: // GLMASS 
                    return 74;
                case NAMEGLSEC: // GLSEC 
                    return 40;
                case NAMEGLSECR: // GLSECR 
                    return 41;
                // GNODE (62), GCOORD (63) and TDNODE (64) sit together between the boundary types
                // (54 to 61) and the element data (65 onward).
                case NAMEGNODE: // GNODE 
                    return 62;
                case NAMEGPGBOX: // GPGBOX 
                    return 42;
                case NAMEGPGDOW: // GPGDOW 
                    return 43;
                case NAMEGPIPE: // GPIPE 
                    return 44;
                case NAMEGSETMEMB: // GSETMEMB 
                    return 112;
                case NAMEGSLAYER: // GSLAYER 
                    return 46;
                case NAMEGSLPLATE: // GSLPLATE 
                    return 45;
                case NAMEGSLSOLID: // GSLSOLID 
                    return 47;
                case NAMEGSLSTIFF: // GSLSTIFF 
                    return 48;
                case NAMEGTONP: // GTONP 
                    return 49;
                // GUNIVEC is fifth, ahead of the materials (6 to 29) and the cross-sections (31 to
                // 53).
                case NAMEGUNIVEC: // GUNIVEC 
                    return 5;
                case NAMEGUSYI: // GUSYI 
                    return 50;
                case NAMEHIERARCH: // HIERARCH 
                    return 115;
                case NAMEHSUPSTAT: // HSUPSTAT 
                    return 116;
                case NAMEHSUPTRAN: // HSUPTRAN 
                    return 117;
                // IDENT always comes first (1). No other known type returns a lower value.
                case NAMEIDENT: // IDENT 
                    return 1;
                // IEND gets the highest position (240), so it follows every other known type,
                // including TEXT (239).
                case NAMEIEND: // IEND 
                    return 240;
                // The material types take the unbroken range 6 to 29, and TDMATER follows them at
                // 30. A new material type needs a free number inside this band, or the later bands
                // must be shifted.
                case NAMEMAXDMP: // MAXDMP 
                    return 6;
                case NAMEMAXSPR: // MAXSPR 
                    return 7;
                case NAMEMCNT: // MCNT 
                    return 8;
                case NAMEMGDAMP: // MGDAMP 
                    return 9;
                case NAMEMGLDAMP: // MGLDAMP 
                    return 10;
                case NAMEMGLMASS: // MGLMASS 
                    return 11;
                case NAMEMGMASS: // MGMASS 
                    return 12;
                case NAMEMGSPRNG: // MGSPRNG 
                    return 13;
                case NAMEMISOAL: // MISOAL 
                    return 14;
                case NAMEMISOEML: // MISOEML 
                    return 15;
                case NAMEMISOHL: // MISOHL 
                    return 16;
                case NAMEMISOHNL: // MISOHNL 
                    return 17;
                case NAMEMISOPL: // MISOPL 
                    return 18;
                case NAMEMISOSEL: // MISOSEL 
                    return 19;
                case NAMEMISTEL: // MISTEL 
                    return 20;
                case NAMEMORSMEL: // MORSMEL 
                    return 21;
                case NAMEMORSSEL: // MORSSEL 
                    return 22;
                case NAMEMORSSOL: // MORSSOL 
                    return 23;
                case NAMEMSHGLSP: // MSHGLSP 
                    return 24;
                case NAMEMTEMP: // MTEMP 
                    return 25;
                case NAMEMTENONL: // MTENONL 
                    return 26;
                case NAMEMTRMEL: // MTRMEL 
                    return 27;
                case NAMEMTRSEL: // MTRSEL 
                    return 28;
                case NAMEMTRSOL: // MTRSOL 
                    return 29;
                // The result types take 120 to 182. PD types come before RD types, and the PV
                // types sit at 140 and 141, between RDTRANS (139) and RSUMLOAD (142).
                case NAMEPDFATPRP: // PDFATPRP 
                    return 120;
                case NAMEPDSTRESS: // PDSTRESS 
                    return 121;
                case NAMEPVFATDAM: // PVFATDAM 
                    return 140;
                case NAMEPVSTRESS: // PVSTRESS 
                    return 141;
                // RBLODCMB (79) and RDRESREF (78) are placed among the model and load data, ahead
                // of the other R types, which start at 122.
                case NAMERBLODCMB: // RBLODCMB 
                    return 79;
                case NAMERDELNFOR: // RDELNFOR 
                    return 122;
                case NAMERDFATDMG: // RDFATDMG 
                    return 123;
                case NAMERDFORCES: // RDFORCES 
                    return 124;
                case NAMERDIELCOR: // RDIELCOR 
                    return 125;
                case NAMERDMLFACT: // RDMLFACT 
                    return 126;
                case NAMERDNODBOC: // RDNODBOC 
                    return 127;
                case NAMERDNODREA: // RDNODREA 
                    return 128;
                case NAMERDNODRES: // RDNODRES 
                    return 129;
                case NAMERDNODSUM: // RDNODSUM 
                    return 130;
                case NAMERDPOINTS: // RDPOINTS 
                    return 131;
                case NAMERDRESCMB: // RDRESCMB 
                    return 132;
                case NAMERDRESREF: // RDRESREF 
                    return 78;
                case NAMERDSERIES: // RDSERIES 
                    return 133;
                case NAMERDSOIDSP: // RDSOIDSP 
                    return 134;
                case NAMERDSOILDI: // RDSOILDI 
                    return 135;
                case NAMERDSOIPRF: // RDSOIPRF 
                    return 136;
                case NAMERDSTRAIN: // RDSTRAIN 
                    return 137;
                case NAMERDSTRESS: // RDSTRESS 
                    return 138;
                case NAMERDTRANS: // RDTRANS 
                    return 139;
                case NAMERSUMLOAD: // RSUMLOAD 
                    return 142;
                case NAMERSUMMASS: // RSUMMASS 
                    return 143;
                case NAMERSUMREAC: // RSUMREAC 
                    return 144;
                case NAMERSUPTRAN: // RSUPTRAN 
                    return 145;
                case NAMERVABSCIS: // RVABSCIS 
                    return 146;
                case NAMERVELNFOR: // RVELNFOR 
                    return 147;
                case NAMERVFATDAM: // RVFATDAM 
                    return 148;
                case NAMERVFATDMG: // RVFATDMG 
                    return 149;
                case NAMERVFATDMH: // RVFATDMH 
                    return 150;
                case NAMERVFATPRP: // RVFATPRP 
                    return 151;
                case NAMERVFORCES: // RVFORCES 
                    return 152;
                case NAMERVMCCRUN: // RVMCCRUN 
                    return 153;
                case NAMERVMPCCR: // RVMPCCR 
                    return 154;
                case NAMERVMPFOR: // RVMPFOR 
                    return 155;
                case NAMERVMPMAP: // RVMPMAP 
                    return 156;
                case NAMERVNODACC: // RVNODACC 
                    return 157;
                case NAMERVNODDIS: // RVNODDIS 
                    return 158;
                case NAMERVNODREA: // RVNODREA 
                    return 159;
                case NAMERVNODVEL: // RVNODVEL 
                    return 160;
                case NAMERVORDINA: // RVORDINA 
                    return 161;
                case NAMERVSERIES: // RVSERIES 
                    return 162;
                case NAMERVSNCURV: // RVSNCURV 
                    return 163;
                case NAMERVSOILAY: // RVSOILAY 
                    return 164;
                case NAMERVSOILBM: // RVSOILBM 
                    return 165;
                case NAMERVSOILBS: // RVSOILBS 
                    return 166;
                case NAMERVSOILDM: // RVSOILDM 
                    return 167;
                case NAMERVSOILPY: // RVSOILPY 
                    return 168;
                case NAMERVSOILQZ: // RVSOILQZ 
                    return 169;
                case NAMERVSOILTZ: // RVSOILTZ 
                    return 170;
                case NAMERVSTRAIN: // RVSTRAIN 
                    return 171;
                case NAMERVSTRESS: // RVSTRESS 
                    return 172;
                case NAMESCONCEPT: // SCONCEPT 
                    return 110;
                case NAMESCONMESH: // SCONMESH 
                    return 98;
                case NAMESCONPLIS: // SCONPLIS 
                    return 99;
                case NAMESPROCODE: // SPROCODE 
                    return 100;
                case NAMESPROECCE: // SPROECCE 
                    return 101;
                case NAMESPROHYDR: // SPROHYDR 
                    return 102;
                case NAMESPROMATR: // SPROMATR 
                    return 103;
                case NAMESPROORIE: // SPROORIE 
                    return 104;
                case NAMESPROPILE: // SPROPILE 
                    return 105;
                case NAMESPROSECT: // SPROSECT 
                    return 106;
                case NAMESPROSEGM: // SPROSEGM 
                    return 107;
                case NAMESPROSELE: // SPROSELE 
                    return 108;
                case NAMESPROSOIL: // SPROSOIL 
                    return 109;
                // TDBODNAM (221) and TSCATTER (222) sit after the W types (183 to 220) rather than
                // with the other TD types.
                case NAMETDBODNAM: // TDBODNAM 
                    return 221;
                case NAMETDCCNOM: // TDCCNOM 
                    return 173;
                case NAMETDCCRUN: // TDCCRUN 
                    return 174;
                case NAMETDELEM: // TDELEM 
                    return 77;
                case NAMETDFATDAM: // TDFATDAM 
                    return 181;
                case NAMETDLOAD: // TDLOAD 
                    return 97;
                case NAMETDMATER: // TDMATER 
                    return 30;
                case NAMETDNODE: // TDNODE 
                    return 64;
                case NAMETDRESREF: // TDRESREF 
                    return 175;
                case NAMETDRSNAM: // TDRSNAM 
                    return 176;
                case NAMETDRSPNAM: // TDRSPNAM 
                    return 177;
                case NAMETDSCATTE: // TDSCATTE 
                    return 178;
                case NAMETDSCONC: // TDSCONC 
                    return 111;
                case NAMETDSECT: // TDSECT 
                    return 52;
                case NAMETDSERIES: // TDSERIES 
                    return 179;
                case NAMETDSETNAM: // TDSETNAM 
                    return 113;
                case NAMETDSNCURV: // TDSNCURV 
                    return 180;
                case NAMETDSUPNAM: // TDSUPNAM 
                    return 119;
                case NAMETEXT: // TEXT 
                    return 239;
                case NAMETSCATTER: // TSCATTER 
                    return 222;
                case NAMETSLAYER: // TSLAYER 
                    return 53;
                case NAMETSOILPRF: // TSOILPRF 
                    return 182;
                // UNITS is second, between IDENT (1) and DATE (3).
                case NAMEUNITS: // UNITS 
                    return 2;
                case NAMEW1ACCELE: // W1ACCELE 
                    return 183;
                case NAMEW1EXFORC: // W1EXFORC 
                    return 184;
                case NAMEW1MATRIX: // W1MATRIX 
                    return 185;
                case NAMEW1MOTION: // W1MOTION 
                    return 186;
                case NAMEW1PANEL: // W1PANEL 
                    return 187;
                case NAMEW1PANPRE: // W1PANPRE 
                    return 188;
                case NAMEW1POINT: // W1POINT 
                    return 189;
                case NAMEW1SFORCE: // W1SFORCE 
                    return 190;
                case NAMEW1VELOCI: // W1VELOCI 
                    return 191;
                case NAMEW2EXFDIF: // W2EXFDIF 
                    return 192;
                case NAMEW2EXFSUM: // W2EXFSUM 
                    return 193;
                case NAMEW2FLUDIF: // W2FLUDIF 
                    return 194;
                case NAMEW2FLUSUM: // W2FLUSUM 
                    return 195;
                case NAMEW2HDRIFT: // W2HDRIFT 
                    return 196;
                case NAMEW2MDRIFT: // W2MDRIFT 
                    return 197;
                case NAMEW2MOTDIF: // W2MOTDIF 
                    return 198;
                case NAMEW2MOTSUM: // W2MOTSUM 
                    return 199;
                case NAMEW2WDDMAT: // W2WDDMAT 
                    return 200;
                case NAMEWBODCON: // WBODCON 
                    return 201;
                // WBODY returns 202 and WCURRPRF returns 204, so no type in this table returns
                // 203.
                case NAMEWBODY: // WBODY 
                    return 202;
                case NAMEWCURRPRF: // WCURRPRF 
                    return 204;
                case NAMEWDRESREF: // WDRESREF 
                    return 205;
                case NAMEWDWACHAR: // WDWACHAR 
                    return 206;
                case NAMEWFKPOINT: // WFKPOINT 
                    return 207;
                case NAMEWFLUIDKN: // WFLUIDKN 
                    return 208;
                case NAMEWGLOBDEF: // WGLOBDEF 
                    return 209;
                case NAMEWGRESPON: // WGRESPON 
                    return 210;
                case NAMEWHYCOEL: // WHYCOEL 
                    return 211;
                case NAMEWHYPREL: // WHYPREL 
                    return 212;
                case NAMEWMRPOINT: // WMRPOINT 
                    return 213;
                case NAMEWSCATTER: // WSCATTER 
                    return 214;
                case NAMEWSECTION: // WSECTION 
                    return 215;
                case NAMEWSURFACE: // WSURFACE 
                    return 216;
                case NAMEWWASUMLO: // WWASUMLO 
                    return 217;
                case NAMEWWAWIKIN: // WWAWIKIN 
                    return 218;
                case NAMEWWGTBUOY: // WWGTBUOY 
                    return 219;
                case NAMEWWINDPRF: // WWINDPRF 
                    return 220;
                // Unknown names return -1, not an exception. That includes names that only
                // IsSifModelDataType recognizes.
                default:
                    return -1;
            }
        }

        /// <summary>
        /// List of SIF data types that define the model
        /// </summary>
        public static bool IsSifModelDataType(string name)
        {
            // Normalized as in IsSifDataType. This list covers header, geometry, boundary, load,
            // material, section, set, hierarchy and text types, and also W2MOTDIF and W2MOTSUM.
            // Every type in IsSifLoadDataType, IsSifMaterialDataType and IsSifSectionDataType is
            // also listed here.
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMEACFD: // ACFD 
                case NAMEADDATA: // ADDATA 
                case NAMEAMATRIX: // AMATRIX 
                case NAMEAMDACCL: // AMDACCL 
                case NAMEAMDDAMP: // AMDDAMP 
                case NAMEAMDDISP: // AMDDISP 
                case NAMEAMDFREQ: // AMDFREQ 
                case NAMEAMDLOAD: // AMDLOAD 
                case NAMEAMDMASS: // AMDMASS 
                case NAMEAMDSTIFF: // AMDSTIFF 
                case NAMEAMDVELO: // AMDVELO 
                case NAMEAME: // AME 
                case NAMEASTR: // ASTR 
                case NAMEBAHAMAS: // BAHAMAS 
                case NAMEBEDRAG1: // BEDRAG1 
                case NAMEBEISTE: // BEISTE 
                case NAMEBELFIX: // BELFIX 
                case NAMEBELLAX: // BELLAX 
                case NAMEBELLO2: // BELLO2 
                case NAMEBELOAD1: // BELOAD1 
                case NAMEBEMASS1: // BEMASS1 
                case NAMEBEUSLO: // BEUSLO 
                case NAMEBEUVLO: // BEUVLO 
                case NAMEBEWAKIN: // BEWAKIN 
                case NAMEBEWALO1: // BEWALO1 
                case NAMEBGRAV: // BGRAV 
                case NAMEBLDEP: // BLDEP 
                case NAMEBNACCLO: // BNACCLO 
                case NAMEBNBCD: // BNBCD 
                case NAMEBNDISPL: // BNDISPL 
                case NAMEBNDOF: // BNDOF 
                case NAMEBNIEQ: // BNIEQ 
                case NAMEBNINCO: // BNINCO 
                case NAMEBNLOAD: // BNLOAD 
                case NAMEBNLOAX: // BNLOAX 
                case NAMEBNMASS: // BNMASS 
                case NAMEBNTEMP: // BNTEMP 
                case NAMEBNTRCOS: // BNTRCOS 
                case NAMEBNWALO: // BNWALO 
                case NAMEBQDP: // BQDP 
                case NAMEBRIGAC: // BRIGAC 
                case NAMEBRIGDI: // BRIGDI 
                case NAMEBRIGVE: // BRIGVE 
                case NAMEBROT: // BROT 
                case NAMEBSELL: // BSELL 
                case NAMECADATA: // CADATA 
                case NAMECPDATA: // CPDATA 
                case NAMEDATE: // DATE 
                case NAMEGBARM: // GBARM 
                case NAMEGBEAMG: // GBEAMG 
                case NAMEGBOX: // GBOX 
                case NAMEGCHAN: // GCHAN 
                case NAMEGCHANR: // GCHANR 
                case NAMEGCOORD: // GCOORD 
                case NAMEGCROINT: // GCROINT 
                case NAMEGDOBO: // GDOBO 
                case NAMEGECC: // GECC 
                case NAMEGECCEN: // GECCEN 
                case NAMEGELINT: // GELINT 
                case NAMEGELMNT1: // GELMNT1 
                case NAMEGELMNT2: // GELMNT2 
                case NAMEGELREF1: // GELREF1 
                case NAMEGELSTRP: // GELSTRP 
                case NAMEGELTH: // GELTH 
                case NAMEGGELDES: // GGELDES 
                case NAMEGIORH: // GIORH 
                case NAMEGIORHR: // GIORHR 
                case NAMEGLMASS: // GLMASS 
                case NAMEGLSEC: // GLSEC 
                case NAMEGLSECR: // GLSECR 
                case NAMEGNODE: // GNODE 
                case NAMEGPGBOX: // GPGBOX 
                case NAMEGPGDOW: // GPGDOW 
                case NAMEGPIPE: // GPIPE 
                case NAMEGSEPSPEC: // GSEPSPEC 
                case NAMEGSETMEMB: // GSETMEMB 
                case NAMEGSLAYER: // GSLAYER 
                case NAMEGSLPLATE: // GSLPLATE 
                case NAMEGSLSOLID: // GSLSOLID 
                case NAMEGSLSTIFF: // GSLSTIFF 
                case NAMEGTONP: // GTONP 
                case NAMEGUNIVEC: // GUNIVEC 
                case NAMEGUSYI: // GUSYI 
                case NAMEHIERARCH: // HIERARCH 
                case NAMEHSUPSTAT: // HSUPSTAT 
                case NAMEHSUPTRAN: // HSUPTRAN 
                case NAMEIDENT: // IDENT 
                case NAMEIEND: // IEND 
                case NAMEMAXDMP: // MAXDMP 
                case NAMEMAXSPR: // MAXSPR 
                case NAMEMCNT: // MCNT 
                case NAMEMGDAMP: // MGDAMP 
                case NAMEMGLDAMP: // MGLDAMP 
                case NAMEMGLMASS: // MGLMASS 
                case NAMEMGMASS: // MGMASS 
                case NAMEMGSPRNG: // MGSPRNG 
                case NAMEMISOAL: // MISOAL 
                case NAMEMISOEML: // MISOEML 
                case NAMEMISOHL: // MISOHL 
                case NAMEMISOHNL: // MISOHNL 
                case NAMEMISOPL: // MISOPL 
                case NAMEMISOSEL: // MISOSEL 
                case NAMEMISTEL: // MISTEL 
                case NAMEMORSMEL: // MORSMEL 
                case NAMEMORSSEL: // MORSSEL 
                case NAMEMORSSOL: // MORSSOL 
                case NAMEMSHGLSP: // MSHGLSP 
                case NAMEMTEMP: // MTEMP 
                case NAMEMTENONL: // MTENONL 
                case NAMEMTRMEL: // MTRMEL 
                case NAMEMTRSEL: // MTRSEL 
                case NAMEMTRSOL: // MTRSOL 
                case NAMESCONCEPT: // SCONCEPT 
                case NAMESCONMESH: // SCONMESH 
                case NAMESCONPLIS: // SCONPLIS 
                case NAMESPROCODE: // SPROCODE 
                case NAMESPROECCE: // SPROECCE 
                case NAMESPROHYDR: // SPROHYDR 
                case NAMESPROMATR: // SPROMATR 
                case NAMESPROORIE: // SPROORIE 
                case NAMESPROPILE: // SPROPILE 
                case NAMESPROSECT: // SPROSECT 
                case NAMESPROSEGM: // SPROSEGM 
                case NAMESPROSELE: // SPROSELE 
                case NAMESPROSOIL: // SPROSOIL 
                case NAMETDELEM: // TDELEM 
                case NAMETDLOAD: // TDLOAD 
                case NAMETDMATER: // TDMATER 
                case NAMETDNODE: // TDNODE 
                case NAMETDRSPNAM: // TDRSPNAM 
                case NAMETDSCATTE: // TDSCATTE 
                case NAMETDSCONC: // TDSCONC 
                case NAMETDSECT: // TDSECT 
                case NAMETDSETNAM: // TDSETNAM 
                case NAMETDSUPNAM: // TDSUPNAM 
                case NAMETEXT: // TEXT 
                case NAMETSLAYER: // TSLAYER 
                case NAMEUNITS: // UNITS 
                // W2MOTDIF and W2MOTSUM count as model data, although IsSifHydroDataType does not
                // include them.
                case NAMEW2MOTDIF: // W2MOTDIF 
                case NAMEW2MOTSUM: // W2MOTSUM 
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// List of SIF data types that can turn up as results
        /// </summary>
        public static bool IsSifResultDataType(string name)
        {
            // Normalized as in IsSifDataType. No type listed here is also listed in
            // IsSifResultDefinitionDataType, so a type is either result values or a result
            // definition, never both.
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMEPVFATDAM: // PVFATDAM 
                case NAMEPVSTRESS: // PVSTRESS 
                case NAMERBLODCMB: // RBLODCMB 
                case NAMERDMLFACT: // RDMLFACT 
                case NAMERDRESCMB: // RDRESCMB 
                case NAMERDRESREF: // RDRESREF 
                case NAMERDSERIES: // RDSERIES 
                case NAMERSUMLOAD: // RSUMLOAD 
                case NAMERSUMREAC: // RSUMREAC 
                case NAMERSUPTRAN: // RSUPTRAN 
                case NAMERVABSCIS: // RVABSCIS 
                case NAMERVELNFOR: // RVELNFOR 
                case NAMERVFATDAM: // RVFATDAM 
                case NAMERVFATDMG: // RVFATDMG 
                case NAMERVFATDMH: // RVFATDMH 
                case NAMERVFORCES: // RVFORCES 
                case NAMERVMPCCR: // RVMPCCR 
                case NAMERVMPFOR: // RVMPFOR 
                case NAMERVNODACC: // RVNODACC 
                case NAMERVNODDIS: // RVNODDIS 
                case NAMERVNODREA: // RVNODREA 
                case NAMERVNODVEL: // RVNODVEL 
                case NAMERVSERIES: // RVSERIES 
                case NAMERVSOILAY: // RVSOILAY 
                case NAMERVSTRAIN: // RVSTRAIN 
                case NAMERVSTRESS: // RVSTRESS 
                case NAMETDBODNAM: // TDBODNAM 
                case NAMETDCCRUN: // TDCCRUN 
                case NAMETDFATDAM: // TDFATDAM 
                case NAMETDRESREF: // TDRESREF 
                case NAMETDRSNAM: // TDRSNAM 
                case NAMETDSERIES: // TDSERIES 
                case NAMETDSNCURV: // TDSNCURV 
                case NAMETSCATTER: // TSCATTER 
                case NAMETSOILPRF: // TSOILPRF 
                case NAMEW1ACCELE: // W1ACCELE 
                case NAMEW1EXFORC: // W1EXFORC 
                case NAMEW1MATRIX: // W1MATRIX 
                case NAMEW1MOTION: // W1MOTION 
                case NAMEW1PANPRE: // W1PANPRE 
                case NAMEW1SFORCE: // W1SFORCE 
                case NAMEW1VELOCI: // W1VELOCI 
                case NAMEW2EXFDIF: // W2EXFDIF 
                case NAMEW2EXFSUM: // W2EXFSUM 
                case NAMEW2FLUDIF: // W2FLUDIF 
                case NAMEW2FLUSUM: // W2FLUSUM 
                case NAMEW2HDRIFT: // W2HDRIFT 
                case NAMEW2MDRIFT: // W2MDRIFT 
                case NAMEW2WDDMAT: // W2WDDMAT 
                case NAMEWDRESREF: // WDRESREF 
                case NAMEWFLUIDKN: // WFLUIDKN 
                case NAMEWGRESPON: // WGRESPON 
                case NAMEWSCATTER: // WSCATTER 
                case NAMEWSURFACE: // WSURFACE 
                case NAMEWWASUMLO: // WWASUMLO 
                case NAMEWWAWIKIN: // WWAWIKIN 
                case NAMEWWGTBUOY: // WWGTBUOY 
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true for types that define results rather than carry result values: PD and RD
        /// types, RSUMMASS, several RV types, TDCCNOM, and the W types that describe bodies, points
        /// and environment. Normalized as in IsSifDataType, so a null name throws
        /// NullReferenceException.
        /// </summary>
        public static bool IsSifResultDefinitionDataType(string name)
        {
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMEPDFATPRP: // PDFATPRP 
                case NAMEPDSTRESS: // PDSTRESS 
                case NAMERDELNFOR: // RDELNFOR 
                case NAMERDFATDMG: // RDFATDMG 
                case NAMERDFORCES: // RDFORCES 
                case NAMERDIELCOR: // RDIELCOR 
                case NAMERDNODBOC: // RDNODBOC 
                case NAMERDNODREA: // RDNODREA 
                case NAMERDNODRES: // RDNODRES 
                case NAMERDNODSUM: // RDNODSUM 
                case NAMERDPOINTS: // RDPOINTS 
                case NAMERDSOIDSP: // RDSOIDSP 
                case NAMERDSOILDI: // RDSOILDI 
                case NAMERDSOIPRF: // RDSOIPRF 
                case NAMERDSTRAIN: // RDSTRAIN 
                case NAMERDSTRESS: // RDSTRESS 
                case NAMERDTRANS: // RDTRANS 
                case NAMERSUMMASS: // RSUMMASS 
                case NAMERVFATPRP: // RVFATPRP 
                case NAMERVMCCRUN: // RVMCCRUN 
                case NAMERVMPMAP: // RVMPMAP 
                case NAMERVORDINA: // RVORDINA 
                case NAMERVSNCURV: // RVSNCURV 
                case NAMERVSOILBM: // RVSOILBM 
                case NAMERVSOILBS: // RVSOILBS 
                case NAMERVSOILDM: // RVSOILDM 
                case NAMERVSOILPY: // RVSOILPY 
                case NAMERVSOILQZ: // RVSOILQZ 
                case NAMERVSOILTZ: // RVSOILTZ 
                case NAMETDCCNOM: // TDCCNOM 
                case NAMEW1PANEL: // W1PANEL 
                case NAMEW1POINT: // W1POINT 
                case NAMEWBODCON: // WBODCON 
                case NAMEWBODY: // WBODY 
                case NAMEWCURRPRF: // WCURRPRF 
                case NAMEWDWACHAR: // WDWACHAR 
                case NAMEWFKPOINT: // WFKPOINT 
                case NAMEWGLOBDEF: // WGLOBDEF 
                case NAMEWHYCOEL: // WHYCOEL 
                case NAMEWHYPREL: // WHYPREL 
                case NAMEWMRPOINT: // WMRPOINT 
                case NAMEWSECTION: // WSECTION 
                case NAMEWWINDPRF: // WWINDPRF 
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// List of SIF data types that related to result generation like Wave or Current.
        /// </summary>
        public static bool IsSifHydroDataType(string name)
        {
            // Normalized as in IsSifDataType. Every type listed here is also listed in either
            // IsSifResultDataType or IsSifResultDefinitionDataType, so a hydro type is always a
            // result or a result definition as well.
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMEW1ACCELE: // W1ACCELE 
                case NAMEW1EXFORC: // W1EXFORC 
                case NAMEW1MATRIX: // W1MATRIX 
                case NAMEW1MOTION: // W1MOTION 
                case NAMEW1PANEL: // W1PANEL 
                case NAMEW1PANPRE: // W1PANPRE 
                case NAMEW1POINT: // W1POINT 
                case NAMEW1SFORCE: // W1SFORCE 
                case NAMEW1VELOCI: // W1VELOCI 
                case NAMEW2EXFDIF: // W2EXFDIF 
                case NAMEW2EXFSUM: // W2EXFSUM 
                case NAMEW2FLUDIF: // W2FLUDIF 
                case NAMEW2FLUSUM: // W2FLUSUM 
                case NAMEW2HDRIFT: // W2HDRIFT 
                case NAMEW2MDRIFT: // W2MDRIFT 
                case NAMEW2WDDMAT: // W2WDDMAT 
                case NAMEWBODCON: // WBODCON 
                case NAMEWBODY: // WBODY 
                case NAMEWCURRPRF: // WCURRPRF 
                case NAMEWDRESREF: // WDRESREF 
                case NAMEWDWACHAR: // WDWACHAR 
                case NAMEWFKPOINT: // WFKPOINT 
                case NAMEWFLUIDKN: // WFLUIDKN 
                case NAMEWGLOBDEF: // WGLOBDEF 
                case NAMEWGRESPON: // WGRESPON 
                case NAMEWHYCOEL: // WHYCOEL 
                case NAMEWHYPREL: // WHYPREL 
                case NAMEWMRPOINT: // WMRPOINT 
                case NAMEWSCATTER: // WSCATTER 
                case NAMEWSECTION: // WSECTION 
                case NAMEWSURFACE: // WSURFACE 
                case NAMEWWASUMLO: // WWASUMLO 
                case NAMEWWAWIKIN: // WWAWIKIN 
                case NAMEWWGTBUOY: // WWGTBUOY 
                case NAMEWWINDPRF: // WWINDPRF 
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// List of SIF data types that can load-a model
        /// </summary>
        public static bool IsSifLoadDataType(string name)
        {
            // Normalized as in IsSifDataType. These are the types whose merge positions fall in 80
            // to 97, plus BNDISPL at 55. TDLOAD (97) is included, so load names belong to this
            // group too.
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMEBEISTE: // BEISTE 
                case NAMEBELLAX: // BELLAX 
                case NAMEBELLO2: // BELLO2 
                case NAMEBELOAD1: // BELOAD1 
                case NAMEBEUSLO: // BEUSLO 
                case NAMEBEUVLO: // BEUVLO 
                case NAMEBEWAKIN: // BEWAKIN 
                case NAMEBEWALO1: // BEWALO1 
                case NAMEBGRAV: // BGRAV 
                case NAMEBNACCLO: // BNACCLO 
                case NAMEBNDISPL: // BNDISPL 
                case NAMEBNLOAD: // BNLOAD 
                case NAMEBNLOAX: // BNLOAX 
                case NAMEBNTEMP: // BNTEMP 
                case NAMEBNWALO: // BNWALO 
                case NAMEBRIGAC: // BRIGAC 
                case NAMEBRIGDI: // BRIGDI 
                case NAMEBRIGVE: // BRIGVE 
                case NAMETDLOAD: // TDLOAD 
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true for the material types, which hold merge positions 6 to 29. TDMATER is not
        /// included, although it comes right after them at 30. Normalized as in IsSifDataType, so a
        /// null name throws NullReferenceException.
        /// </summary>
        public static bool IsSifMaterialDataType(string name)
        {
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMEMAXDMP: // MAXDMP 
                case NAMEMAXSPR: // MAXSPR 
                case NAMEMCNT: // MCNT 
                case NAMEMGDAMP: // MGDAMP 
                case NAMEMGLDAMP: // MGLDAMP 
                case NAMEMGLMASS: // MGLMASS 
                case NAMEMGMASS: // MGMASS 
                case NAMEMGSPRNG: // MGSPRNG 
                case NAMEMISOAL: // MISOAL 
                case NAMEMISOEML: // MISOEML 
                case NAMEMISOHL: // MISOHL 
                case NAMEMISOHNL: // MISOHNL 
                case NAMEMISOPL: // MISOPL 
                case NAMEMISOSEL: // MISOSEL 
                case NAMEMISTEL: // MISTEL 
                case NAMEMORSMEL: // MORSMEL 
                case NAMEMORSSEL: // MORSSEL 
                case NAMEMORSSOL: // MORSSOL 
                case NAMEMSHGLSP: // MSHGLSP 
                case NAMEMTEMP: // MTEMP 
                case NAMEMTENONL: // MTENONL 
                case NAMEMTRMEL: // MTRMEL 
                case NAMEMTRSEL: // MTRSEL 
                case NAMEMTRSOL: // MTRSOL 
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true for the cross-section types. GELTH, GGELDES, the GSL types and TDSECT are
        /// not included, although their merge positions fall in the same band of 31 to 53.
        /// Normalized as in IsSifDataType, so a null name throws NullReferenceException.
        /// </summary>
        public static bool IsSifSectionDataType(string name)
        {
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case NAMEGBARM: // GBARM 
                case NAMEGBEAMG: // GBEAMG 
                case NAMEGBOX: // GBOX 
                case NAMEGCHAN: // GCHAN 
                case NAMEGCHANR: // GCHANR 
                case NAMEGDOBO: // GDOBO 
                case NAMEGIORH: // GIORH 
                case NAMEGIORHR: // GIORHR 
                case NAMEGLSEC: // GLSEC 
                case NAMEGLSECR: // GLSECR 
                case NAMEGPGBOX: // GPGBOX 
                case NAMEGPGDOW: // GPGDOW 
                case NAMEGPIPE: // GPIPE 
                case NAMEGTONP: // GTONP 
                case NAMEGUSYI: // GUSYI 
                    return true;
                default:
                    return false;
            }
        }
    }
}
