/*
 * Classifies profile data types, identified by name, by how their records are indexed.
 * GetIndexInfo and GetIndexInfoAlwaysLengthFirstData pick up to three integer indices out of a
 * record's numeric values, and the type name decides which positions are read.
 * GetSinDataTypeDefinitionCode maps a name to a SinDataIndexType code, and
 * GetListOfAllSifDataTypes returns the known names. Each switch lookup here upper-cases the name
 * with the invariant culture and right-pads it with spaces to eight characters before comparing it
 * to the NAME constants, so lookups ignore case and a null name throws NullReferenceException. The
 * methods share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
  /// <summary>
  /// <see cref="CoreDefinitions"/> contains the definition of all profil data types with reference to a string name.
  /// Name MUST be in upper case.
  /// </summary>
  public partial class CoreDefinitions
  {
    /// <summary>
    /// Given a data type [name] return an indexInfo with nI=indexInfo[0], nI=indexInfo[1], nI=indexInfo[2].
    /// Return true if name has an index and indexInfo could be identified.
    /// Return false if name has no index.
    /// </summary>
    /// <param name="name">[in]</param>
    /// <param name="data">[in]</param>
    /// <param name="indexInfo">[out]</param>
    /// <returns>bool</returns>
    /// 
    /// <exception cref="NotImplementedException">if name data type is not defined</exception>
    public static bool GetIndexInfo(string name, double[] data, out int[] indexInfo)
    {
      // Stays false for the no-index group, so a recognised name that carries no index returns
      // false instead of throwing.
      bool isIndex = false;

      // Slots that a type does not use keep -1. For a one-index type such as GCOORD only
      // indexInfo[0] is overwritten, so the result is {n, -1, -1}.
      indexInfo = new int[3] { -1, -1, -1 };
      // Normalises before matching: "gnode" becomes "GNODE" followed by three spaces. Names of
      // eight or more characters are only upper-cased, since PadRight never shortens a string. A
      // case matches only when its constant equals that exact padded string.
      switch (name.ToUpperInvariant().PadRight(8))
      {
        // Recognised types with no index: nothing is read from data, so data may be empty or null
        // for these names, and indexInfo stays {-1, -1, -1}.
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
          break;
        // One index, taken from the first value. The cast from double to int truncates toward
        // zero: data = {12.0, ...} gives {12, -1, -1}, and 3.9 would give 3. data needs at least
        // one element, or an IndexOutOfRangeException is thrown.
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
          isIndex = true;
          indexInfo[0] = (int)data[0];
          break;
        // Two indices from the first two values: data = {4, 7, ...} gives {4, 7, -1}. data needs
        // at least two elements.
        case NAMEACFD:
        case NAMEBEWAKIN:
        case NAMEBEWALO1:
        case NAMEBNWALO:
        case NAMEBSELL:
          isIndex = true;
          indexInfo[0] = (int)data[0];
          indexInfo[1] = (int)data[1];
          break;
        // Two indices, but the second is read from data[4], skipping data[1] to data[3]. For
        // example, data = {10, 0, 0, 0, 2} gives {10, 2, -1}. data therefore needs at least five
        // elements even though only two are read.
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
          isIndex = true;
          indexInfo[0] = (int)data[0];
          indexInfo[1] = (int)data[4];
          break;
        // From here on the first index comes from data[1], and data[0] is never used as an index
        // for these types. For example, data = {0, 25} gives {25, -1, -1}, and data needs at least
        // two elements.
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
          isIndex = true;
          indexInfo[0] = (int)data[1];
          break;
        // Two indices from data[1] and data[2]: data = {0, 3, 8} gives {3, 8, -1}, so at least
        // three elements are needed.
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
          isIndex = true;
          indexInfo[0] = (int)data[1];
          indexInfo[1] = (int)data[2];
          break;
        // All three slots are filled from data[1], data[2] and data[3], so data needs at least
        // four elements. For example, data = {0, 1, 2, 5} gives {1, 2, 5}.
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
          isIndex = true;
          indexInfo[0] = (int)data[1];
          indexInfo[1] = (int)data[2];
          indexInfo[2] = (int)data[3];
          break;
        // Any name not listed in a case ends here. The message carries the name as passed in,
        // before upper-casing and padding.
        default:
          throw new NotImplementedException("NotImplementedException -- CoreDefinitions.GetIndexInfo -- Not implemented data type = " + name);
      }

      // True exactly when one of the index groups matched. indexInfo has been assigned on every
      // path that reaches this return, as an out parameter requires.
      return isIndex;
    }

    /// <summary>
    /// Given a data type [name] return an indexInfo with nI=indexInfo[0], nI=indexInfo[1], nI=indexInfo[2].
    /// 
    /// Special for xml convertion of types as those are also length first, and this function should only be
    /// used for non length first data types.
    /// 
    /// Return true if name has an index and indexInfo could be identified.
    /// Return false if name has no index.
    /// </summary>
    /// <param name="name">[in]</param>
    /// <param name="data">[in]</param>
    /// <param name="indexInfo">[out]</param>
    /// <returns>bool</returns>
    /// 
    /// <exception cref="NotImplementedException">if name data type is not defined or if it is a length first data type</exception>
    public static bool GetIndexInfoAlwaysLengthFirstData(string name, double[] data, out int[] indexInfo)
    {
      // Same result contract as GetIndexInfo: false for recognised no-index types, and true when
      // at least indexInfo[0] was filled.
      bool isIndex = false;

      // Unused slots keep -1, as in GetIndexInfo.
      indexInfo = new int[3] { -1, -1, -1 };
      switch (name.ToUpperInvariant().PadRight(8))
      {
        // No-index types. This group is narrower than the one in GetIndexInfo: RSUMMASS, WCURRPRF
        // and WWINDPRF, among others, are not listed here, so they reach the exception.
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
        case NAMETDRSPNAM:
        case NAMETDSCATTE:
        case NAMETEXT:
        case NAMEW2MOTDIF:
        case NAMEW2MOTSUM:
          break;
        // The same one-index types as GetIndexInfo, but each read position is one later. For data
        // = {9, 12} this method gives {12, -1, -1}, while GetIndexInfo gives {9, -1, -1} for the
        // same array. data therefore needs at least two elements.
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
          isIndex = true;
          indexInfo[0] = (int)data[1];
          break;
        // Also shifted by one: data[1] and data[2] here, against data[0] and data[1] in
        // GetIndexInfo. For example, data = {9, 4, 7} gives {4, 7, -1}.
        case NAMEACFD:
        case NAMEBEWAKIN:
        case NAMEBEWALO1:
        case NAMEBNWALO:
        case NAMEBSELL:
          isIndex = true;
          indexInfo[0] = (int)data[1];
          indexInfo[1] = (int)data[2];
          break;
        // The second index comes from data[5] rather than data[4], so data needs at least six
        // elements. For example, data = {9, 10, 0, 0, 0, 2} gives {10, 2, -1}.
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
          isIndex = true;
          indexInfo[0] = (int)data[1];
          indexInfo[1] = (int)data[5];
          break;
        // Only these four of the types that GetIndexInfo reads from data[1] are handled, and here
        // they are read from data[2]. Other members of that group, such as RDSTRESS, throw.
        case NAMEBEDRAG1:
        case NAMEBEMASS1:
        case NAMEGELMNT1:
        case NAMEGNODE:
          isIndex = true;
          indexInfo[0] = (int)data[2];
          break;
        // Rejects unknown names as well as names this method does not cover, such as every two-
        // and three-index type that GetIndexInfo reads from data[1] onward.
        default:
          throw new NotImplementedException("NotImplementedException -- CoreDefinitions.GetIndexInfoAlwaysLengthFirstData -- This data type " + name + " is either not defined or is length first. This function should not be used for length first data types.");
      }

      // When true, indexInfo[0] has been set from data and any unused slots still hold -1.
      return isIndex;
    }

    /// <summary>
    /// Return a list of all the data type identifiers a s string.
    /// </summary>
    /// <returns>[List of string]</returns>
    public static List<string> GetListOfAllSifDataTypes()
    {
      // A new list is built on every call, so a caller may sort it or add and remove entries
      // without affecting later calls. The entries are the NAME constants themselves, in the order
      // written here, and NAMEBLANK is not among them.
      List<string> typeList = new List<string>()
      {
          NAMEACFD,
          NAMEADDATA,
          NAMEAMATRIX,
          NAMEAMDACCL,
          NAMEAMDDAMP,
          NAMEAMDDISP,
          NAMEAMDFREQ,
          NAMEAMDLOAD,
          NAMEAMDMASS,
          NAMEAMDSTIFF,
          NAMEAMDVELO,
          NAMEAME,
          NAMEASTR,
          NAMEBAHAMAS,
          NAMEBEDRAG1,
          NAMEBEISTE,
          NAMEBELFIX,
          NAMEBELLAX,
          NAMEBELLO2,
          NAMEBELOAD1,
          NAMEBEMASS1,
          NAMEBEUSLO,
          NAMEBEUVLO,
          NAMEBEWAKIN,
          NAMEBEWALO1,
          NAMEBGRAV,
          NAMEBLDEP,
          NAMEBNACCLO,
          NAMEBNBCD,
          NAMEBNDISPL,
          NAMEBNDOF,
          NAMEBNIEQ,
          NAMEBNINCO,
          NAMEBNLOAD,
          NAMEBNLOAX,
          NAMEBNMASS,
          NAMEBNTEMP,
          NAMEBNTRCOS,
          NAMEBNWALO,
          NAMEBQDP,
          NAMEBRIGAC,
          NAMEBRIGDI,
          NAMEBRIGVE,
          NAMEBROT,
          NAMEBSELL,
          NAMECADATA,
          NAMECPDATA,
          NAMEDATE,
          NAMEGBARM,
          NAMEGBEAMG,
          NAMEGBOX,
          NAMEGCHAN,
          NAMEGCHANR,
          NAMEGCOORD,
          NAMEGCROINT,
          NAMEGDOBO,
          NAMEGECC,
          NAMEGECCEN,
          NAMEGELINT,
          NAMEGELMNT1,
          NAMEGELMNT2,
          NAMEGELREF1,
          NAMEGELSTRP,
          NAMEGELTH,
          NAMEGGELDES,
          NAMEGIORH,
          NAMEGIORHR,
          NAMEGLMASS,
          NAMEGLSEC,
          NAMEGLSECR,
          NAMEGNODE,
          NAMEGPGBOX,
          NAMEGPGDOW,
          NAMEGPIPE,
          NAMEGSETMEMB,
          NAMEGSLAYER,
          NAMEGSLPLATE,
          NAMEGSLSOLID,
          NAMEGSLSTIFF,
          NAMEGTONP,
          NAMEGUNIVEC,
          NAMEGUSYI,
          NAMEHIERARCH,
          NAMEHSUPSTAT,
          NAMEHSUPTRAN,
          NAMEIDENT,
          NAMEIEND,
          NAMEMAXDMP,
          NAMEMAXSPR,
          NAMEMCNT,
          NAMEMGDAMP,
          NAMEMGLDAMP,
          NAMEMGLMASS,
          NAMEMGMASS,
          NAMEMGSPRNG,
          NAMEMISOAL,
          NAMEMISOEML,
          NAMEMISOHL,
          NAMEMISOHNL,
          NAMEMISOPL,
          NAMEMISOSEL,
          NAMEMISTEL,
          NAMEMORSMEL,
          NAMEMORSSEL,
          NAMEMORSSOL,
          NAMEMSHGLSP,
          NAMEMTEMP,
          NAMEMTENONL,
          NAMEMTRMEL,
          NAMEMTRSEL,
          NAMEMTRSOL,
          NAMEPDFATPRP,
          NAMEPDSTRESS,
          NAMEPVFATDAM,
          NAMEPVSTRESS,
          NAMERBLODCMB,
          NAMERDELNFOR,
          NAMERDFATDMG,
          NAMERDFORCES,
          NAMERDIELCOR,
          NAMERDMLFACT,
          NAMERDNODBOC,
          NAMERDNODREA,
          NAMERDNODRES,
          NAMERDNODSUM,
          NAMERDPOINTS,
          NAMERDRESCMB,
          NAMERDRESREF,
          NAMERDSERIES,
          NAMERDSOIDSP,
          NAMERDSOILDI,
          NAMERDSOIPRF,
          NAMERDSTRAIN,
          NAMERDSTRESS,
          NAMERDTRANS,
          NAMERSUMLOAD,
          NAMERSUMMASS,
          NAMERSUMREAC,
          NAMERSUPTRAN,
          NAMERVABSCIS,
          NAMERVELNFOR,
          NAMERVFATDAM,
          NAMERVFATDMG,
          NAMERVFATDMH,
          NAMERVFATPRP,
          NAMERVFORCES,
          NAMERVMCCRUN,
          NAMERVMPCCR,
          NAMERVMPFOR,
          NAMERVMPMAP,
          NAMERVNODACC,
          NAMERVNODDIS,
          NAMERVNODREA,
          NAMERVNODVEL,
          NAMERVORDINA,
          NAMERVSERIES,
          NAMERVSNCURV,
          NAMERVSOILAY,
          NAMERVSOILBM,
          NAMERVSOILBS,
          NAMERVSOILDM,
          NAMERVSOILPY,
          NAMERVSOILQZ,
          NAMERVSOILTZ,
          NAMERVSTRAIN,
          NAMERVSTRESS,
          NAMESCONCEPT,
          NAMESCONMESH,
          NAMESCONPLIS,
          NAMESPROCODE,
          NAMESPROECCE,
          NAMESPROHYDR,
          NAMESPROMATR,
          NAMESPROORIE,
          NAMESPROPILE,
          NAMESPROSECT,
          NAMESPROSEGM,
          NAMESPROSELE,
          NAMESPROSOIL,
          NAMETDBODNAM,
          NAMETDCCNOM,
          NAMETDCCRUN,
          NAMETDELEM,
          NAMETDFATDAM,
          NAMETDLOAD,
          NAMETDMATER,
          NAMETDNODE,
          NAMETDRESREF,
          NAMETDRSNAM,
          NAMETDRSPNAM,
          NAMETDSCATTE,
          NAMETDSCONC,
          NAMETDSECT,
          NAMETDSERIES,
          NAMETDSETNAM,
          NAMETDSNCURV,
          NAMETDSUPNAM,
          NAMETEXT,
          NAMETSCATTER,
          NAMETSLAYER,
          NAMETSOILPRF,
          NAMEUNITS,
          NAMEW1ACCELE,
          NAMEW1EXFORC,
          NAMEW1MATRIX,
          NAMEW1MOTION,
          NAMEW1PANEL,
          NAMEW1PANPRE,
          NAMEW1POINT,
          NAMEW1SFORCE,
          NAMEW1VELOCI,
          NAMEW2EXFDIF,
          NAMEW2EXFSUM,
          NAMEW2FLUDIF,
          NAMEW2FLUSUM,
          NAMEW2HDRIFT,
          NAMEW2MDRIFT,
          NAMEW2MOTDIF,
          NAMEW2MOTSUM,
          NAMEW2WDDMAT,
          NAMEWBODCON,
          NAMEWBODY,
          NAMEWCURRPRF,
          NAMEWDRESREF,
          NAMEWDWACHAR,
          NAMEWFKPOINT,
          NAMEWFLUIDKN,
          NAMEWGLOBDEF,
          NAMEWGRESPON,
          NAMEWHYCOEL,
          NAMEWHYPREL,
          NAMEWMRPOINT,
          NAMEWSCATTER,
          NAMEWSECTION,
          NAMEWSURFACE,
          NAMEWWASUMLO,
          NAMEWWAWIKIN,
          NAMEWWGTBUOY,
          NAMEWWINDPRF
      };
      // Returned directly; nothing is cached between calls.
      return typeList;
    }

    /// <summary>
    /// Return sin data type definition code 
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    /// 
    /// <exception cref="NotImplementedException">name not implemented</exception>
    public static SinDataIndexType GetSinDataTypeDefinitionCode(string name)
    {
      // Left unassigned here. The return below still compiles because every case assigns it and
      // the default throws.
      SinDataIndexType codingStyle;
      // Normalised like the other lookups, so "rdstress" and "RDSTRESS" give the same code. The
      // result depends on the name alone; no record data is inspected.
      switch (name.ToUpperInvariant().PadRight(8))
      {
        // These four names get NoIndexTypeDefined, a code separate from NoReference below,
        // although GetIndexInfo returns false for all four.
        case NAMETDRSPNAM:
        case NAMETDSCATTE:
        case NAMEW2MOTDIF:
        case NAMEW2MOTSUM:
          codingStyle = SinDataIndexType.NoIndexTypeDefined;
          break;
        case NAMEASTR:
        case NAMECADATA:
        case NAMECPDATA:
        case NAMEGGELDES:
        case NAMEIEND:
        case NAMERSUMMASS:
        case NAMEUNITS:
          codingStyle = SinDataIndexType.NoReference;
          break;
        // OneDimensional, TwoDimensional and ThreeDimensional line up with the number of indices
        // GetIndexInfo reads starting at data[1]. Examples are RDSTRESS with one, RVSTRESS with
        // two and GSETMEMB with three. A new type of that kind needs a matching entry in both
        // methods.
        case NAMEAMATRIX:
        case NAMEAMDFREQ:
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
        case NAMERDSOIDSP:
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
        case NAMEW1MATRIX:
        case NAMEWBODCON:
        case NAMEWBODY:
        case NAMEWDRESREF:
        case NAMEWFKPOINT:
        case NAMEWMRPOINT:
          codingStyle = SinDataIndexType.OneDimensional;
          break;
        case NAMEPVFATDAM:
        case NAMEPVSTRESS:
        case NAMERDFATDMG:
        case NAMERDPOINTS:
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
        case NAMEW2EXFSUM:
        case NAMEW2FLUDIF:
        case NAMEW2FLUSUM:
        case NAMEW2HDRIFT:
        case NAMEW2MDRIFT:
        case NAMEW2WDDMAT:
        case NAMEWFLUIDKN:
        case NAMEWSCATTER:
        case NAMEWSECTION:
        case NAMEWSURFACE:
          codingStyle = SinDataIndexType.TwoDimensional;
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
          codingStyle = SinDataIndexType.ThreeDimensional;
          break;
        // IIFNoReference covers names that GetIndexInfo handles differently. GLMASS and IDENT have
        // no index there, while GBARM and MCNT have one read from data[0]. This code alone
        // therefore does not tell how many indices a record carries.
        case NAMEACFD:
        case NAMEBROT:
        case NAMEGBARM:
        case NAMEGBEAMG:
        case NAMEGBOX:
        case NAMEGCHAN:
        case NAMEGCHANR:
        case NAMEGDOBO:
        case NAMEGIORH:
        case NAMEGIORHR:
        case NAMEGLMASS:
        case NAMEGLSEC:
        case NAMEGLSECR:
        case NAMEGPIPE:
        case NAMEGTONP:
        case NAMEGUSYI:
        case NAMEIDENT:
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
        case NAMEMTENONL:
        case NAMEWCURRPRF:
        case NAMEWDWACHAR:
        case NAMEWGLOBDEF:
        case NAMEWHYCOEL:
        case NAMEWHYPREL:
        case NAMEWWASUMLO:
        case NAMEWWAWIKIN:
        case NAMEWWGTBUOY:
        case NAMEWWINDPRF:
          codingStyle = SinDataIndexType.IIFNoReference;
          break;
        // IIFOneReference1DataField: includes names such as GCOORD and GELMNT2, whose single index
        // GetIndexInfo reads from data[0].
        case NAMEADDATA:
        case NAMEBAHAMAS:
        case NAMEBELFIX:
        case NAMEBNBCD:
        case NAMEBNDOF:
        case NAMEBNTRCOS:
        case NAMEBQDP:
        case NAMEBRIGDI:
        case NAMEBRIGVE:
        case NAMEGCOORD:
        case NAMEGCROINT:
        case NAMEGECC:
        case NAMEGECCEN:
        case NAMEGELINT:
        case NAMEGELMNT2:
        case NAMEGELREF1:
        case NAMEGELSTRP:
        case NAMEGELTH:
        case NAMEGSEPSPEC:
        case NAMEGSLAYER:
        case NAMEGSLPLATE:
        case NAMEGSLSOLID:
        case NAMEGSLSTIFF:
        case NAMEGUNIVEC:
        case NAMEMTEMP:
        case NAMEMTRMEL:
        case NAMEMTRSEL:
        case NAMEMTRSOL:
          codingStyle = SinDataIndexType.IIFOneReference1DataField;
          break;
        // IIFTwoReference12DataField: BEWAKIN, BEWALO1, BNWALO and BSELL are the names for which
        // GetIndexInfo reads two indices from data[0] and data[1].
        case NAMEAME:
        case NAMEBEWAKIN:
        case NAMEBEWALO1:
        case NAMEBNWALO:
        case NAMEBSELL:
          codingStyle = SinDataIndexType.IIFTwoReference12DataField;
          break;
        // IIFOneReference2DataField covers exactly the four names that
        // GetIndexInfoAlwaysLengthFirstData reads from data[2].
        case NAMEBEDRAG1:
        case NAMEBEMASS1:
        case NAMEGELMNT1:
        case NAMEGNODE:
          codingStyle = SinDataIndexType.IIFOneReference2DataField;
          break;
        // DATE and TEXT get a code of their own, separate from IIFNoReference and NoReference.
        case NAMEDATE:
        case NAMETEXT:
          codingStyle = SinDataIndexType.IIFNoReferenceDateText;
          break;
        // RIFOneReference: these TD- and T-prefixed names each have one index read from data[1] by
        // GetIndexInfo. TDRSPNAM and TDSCATTE are not here; they get NoIndexTypeDefined instead.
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
          codingStyle = SinDataIndexType.RIFOneReference;
          break;
        // Each of these five names has a single index read from data[0] in GetIndexInfo.
        case NAMEBGRAV:
        case NAMEBLDEP:
        case NAMEBNIEQ:
        case NAMEBNMASS:
        case NAMEBRIGAC:
          codingStyle = SinDataIndexType.IIFOneReference1ManyWithTheSameReference;
          break;
        // The same twelve names that GetIndexInfo reads from data[0] and data[4], and that
        // GetIndexInfoAlwaysLengthFirstData reads from data[1] and data[5].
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
          codingStyle = SinDataIndexType.IIFTwoReference15ManyWithTheSameReference;
          break;
        // Unknown names throw instead of falling back to a default code. The message carries the
        // name as the caller gave it.
        default:
          throw new NotImplementedException("NotImplementedException -- CoreDefinitions.GetSinDataTypeDefinitionCode -- Not implemented data type = " + name);
      }
      return codingStyle;
    }

    /// <summary>
    /// Check name for legal profil data type, or is empty.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool IsSifDataTypeOrBlank(string name)
    {
      // IsBlank runs first and || short-circuits, so IsSifDataType is consulted only for names
      // that are not blank. A null name throws NullReferenceException inside IsBlank before either
      // check can answer.
      return IsBlank(name) || IsSifDataType(name);
    }

    /// <summary>
    /// Check name is empty.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool IsBlank(string name)
    {
      // Uses the same upper-case-and-pad step as the other lookups. The answer depends only on
      // whether the padded string equals NAMEBLANK; any other name, known type or not, returns
      // false.
      switch (name.ToUpperInvariant().PadRight(8))
      {
        case NAMEBLANK:
          return true;
        default:
          return false;
      }
    }
  }
}
