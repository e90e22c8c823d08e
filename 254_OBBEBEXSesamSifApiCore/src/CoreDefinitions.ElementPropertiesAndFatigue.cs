/*
 * Static lookup helpers that turn finite element types, record parameter codes and table type
 * codes into lists of record names or readable text. GetFiniteElementProperties and
 * GetFiniteElementLoadTypes switch on the element type and return a newly built list of name
 * constants, or an empty list for any type without a case. The fatigue interpreters start from an
 * empty string, append an indented label chosen by a parameter index, and append an "Unknown"
 * marker instead of throwing when the index has no case. Only the two stress component helpers
 * throw, raising ApplicationException for values they cannot map. The two index helpers classify
 * numeric table type codes, and IsDataTypeRepeatedOnIndex agrees with the two repeated kinds that
 * GetSinDataIndexType returns; no state is shared, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Definition class for the core SesamSIF functionality.
    /// </summary>
    public partial class CoreDefinitions
    {
        /// <summary>
        /// Returns list of file load property names for each finite element type at Bulk Data skythsif file. 
        /// </summary>
        /// <param name="elementType">Finite element type.</param>
        /// <returns>List of file load property names for given available finite element type. If no finite element types are available is empty list output. </returns>        
        public static List<string> GetFiniteElementProperties(SesamFiniteElementType elementType)
        {
            // Every case builds a new list, so a caller may add to or remove from the result
            // without changing what later calls return. Types that share one list, such as ILST,
            // LQUA and IQQE, fall through to a common return. Names are kept in the order written,
            // so BEPS, BEAS and BTSS hold the same twelve names but in three different orders;
            // code that reads by position must not assume they match.
            switch (elementType)
            {
                case SesamFiniteElementType.BEPS:
                    return new List<string> { NAMEGBEAMG, NAMEGIORH, NAMEGUSYI, NAMEGCHAN, NAMEGBOX, NAMEGPIPE, NAMEGBARM, NAMEGTONP, NAMEGDOBO, NAMEGUNIVEC, NAMEGECCEN, NAMEMISOSEL };

                case SesamFiniteElementType.CSTA:
                    return new List<string> { NAMEGELTH, NAMEMISOSEL, NAMEMORSMEL, NAMEMTRMEL };

                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.LQUA:
                case SesamFiniteElementType.IQQE:
                    return new List<string> { NAMEGELTH, NAMEGELINT, NAMEMISOSEL, NAMEMORSMEL, NAMEMTRMEL };

                case SesamFiniteElementType.TESS:
                    return new List<string> { NAMEGBEAMG, NAMEMISOSEL };
               
                // GMAS, GLMA, GLDA, GSPR, GDAM and GLSH each return NAMEBNTRCOS followed by one
                // name for that element; GMAS adds NAMEGECCEN between them, giving three names.
                case SesamFiniteElementType.GMAS:
                    return new List<string> { NAMEBNTRCOS, NAMEGECCEN, NAMEMGMASS };

                case SesamFiniteElementType.GLMA:
                    return new List<string> { NAMEBNTRCOS, NAMEMGLMASS };

                case SesamFiniteElementType.GLDA:
                    return new List<string> { NAMEBNTRCOS, NAMEMGLDAMP };

                case SesamFiniteElementType.BEAS:
                    return new List<string> { NAMEGBEAMG, NAMEGIORH, NAMEGUSYI, NAMEGCHAN, NAMEGBOX, NAMEGPIPE, NAMEGBARM, NAMEGTONP, NAMEGDOBO, NAMEMISOSEL, NAMEGUNIVEC, NAMEGECCEN };

                // AXIS and AXDA are the only cases that return a single-name list.
                case SesamFiniteElementType.AXIS:
                    return new List<string> { NAMEMAXSPR };

                case SesamFiniteElementType.AXDA:
                    return new List<string> { NAMEMAXDMP };

                case SesamFiniteElementType.GSPR:
                    return new List<string> { NAMEBNTRCOS, NAMEMGSPRNG };

                case SesamFiniteElementType.GDAM:
                    return new List<string> { NAMEBNTRCOS, NAMEMGDAMP };

                case SesamFiniteElementType.IHEX:
                    return new List<string> { NAMEGELSTRP, NAMEMISOSEL, NAMEMISOPL, NAMEMORSSOL, NAMEMTRSOL };

                case SesamFiniteElementType.LHEX:
                    return new List<string> { NAMEMISOSEL, NAMEMORSSOL };

                case SesamFiniteElementType.SECB:
                    return new List<string> { NAMEMISOSEL, NAMEGUNIVEC, NAMEGECCEN, NAMEGELINT, NAMEGBARM };

                case SesamFiniteElementType.BTSS:
                    return new List<string> { NAMEMISOSEL, NAMEGUNIVEC, NAMEGECCEN, NAMEGBEAMG, NAMEGIORH, NAMEGUSYI, NAMEGCHAN, NAMEGBOX, NAMEGPIPE, NAMEGBARM, NAMEGTONP, NAMEGDOBO };

                case SesamFiniteElementType.SCTS:
                    return new List<string> { NAMEGELINT, NAMEGELTH, NAMEGELSTRP, NAMEMISOSEL, NAMEMORSSEL, NAMEMTRSEL };

                case SesamFiniteElementType.SCQS:
                    return new List<string> { NAMEGELINT, NAMEGELTH, NAMEGELSTRP, NAMEMISOSEL, NAMEMISOPL, NAMEMORSSEL, NAMEMTRSEL };

                case SesamFiniteElementType.MCTS:
                case SesamFiniteElementType.MCQS:
                    return new List<string> { NAMEGELINT, NAMEGELTH, NAMEGELSTRP, NAMEMORSSEL, NAMEMTRSEL };

                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.THTS:
                case SesamFiniteElementType.THQS:
                    return new List<string> { NAMEGELTH, NAMEMISOSEL, NAMEMORSMEL, NAMEMTRMEL };

                case SesamFiniteElementType.IPRI:
                case SesamFiniteElementType.ITET:
                    return new List<string> { NAMEGELINT, NAMEGELSTRP, NAMEMISOSEL, NAMEMORSSOL, NAMEMTRSOL };

                case SesamFiniteElementType.TPRI:
                    return new List<string> { NAMEMISOSEL, NAMEMORSSOL, NAMEMTRSOL };

                case SesamFiniteElementType.TETR:
                    return new List<string> { NAMEMISOSEL, NAMEMORSSOL };

                // LCTS and LCQS share the longest list here, thirteen names, including the four
                // NAMEGSL/NAMEGSEP names and NAMETSLAYER that no other case uses.
                case SesamFiniteElementType.LCTS:
                case SesamFiniteElementType.LCQS:
                    return new List<string> { NAMEGBARM, NAMEGBEAMG, NAMEGECC, NAMEGELINT, NAMEGELSTRP, NAMEGELTH, NAMEGSLAYER, NAMEGSLPLATE, NAMEGSLSTIFF, NAMEGSEPSPEC, NAMEMISOSEL, NAMEMORSSEL, NAMETSLAYER };
                
                case SesamFiniteElementType.TRSI18:
                case SesamFiniteElementType.TRSI15:
                case SesamFiniteElementType.TRSI12:
                    return new List<string> { NAMEGELTH, NAMEGELINT, NAMEGELSTRP, NAMEMISOSEL, NAMEMISOPL, NAMEMORSSOL, NAMEMTRSOL };

                case SesamFiniteElementType.GLSH:
                return new List<string> { NAMEBNTRCOS, NAMEMSHGLSP };

                case SesamFiniteElementType.AXCS:
                return new List<string> { NAMEMISOSEL, NAMEMORSMEL, NAMEMTRMEL };

                case SesamFiniteElementType.AXLQ:
                case SesamFiniteElementType.AXLS:
                case SesamFiniteElementType.AXQQ:
                    return new List<string> { NAMEGELINT, NAMEMISOSEL, NAMEMORSMEL, NAMEMTRMEL };

                case SesamFiniteElementType.CTCP:
                case SesamFiniteElementType.CTCL:
                case SesamFiniteElementType.CTAL:
                case SesamFiniteElementType.CTCC:
                case SesamFiniteElementType.CTAQ:
                case SesamFiniteElementType.CTLQ:
                case SesamFiniteElementType.CTCQ:
                case SesamFiniteElementType.CTMQ:
                    return new List<string> { NAMEGELTH, NAMEGELINT, NAMEMCNT };

                // HCQS returns the same seven names, in the same order, as SCQS; because they are
                // separate cases, a change to one does not carry over to the other.
                case SesamFiniteElementType.HCQS:
                    return new List<string> { NAMEGELINT, NAMEGELTH, NAMEGELSTRP, NAMEMISOSEL, NAMEMISOPL, NAMEMORSSEL, NAMEMTRSEL };
                    
                // MATR is the only case whose list is made of NAMEAMATRIX and the NAMEAMD names,
                // ten entries ending with NAMEGELMNT2.
                case SesamFiniteElementType.MATR:
                    return new List<string> { NAMEAMATRIX, NAMEAMDSTIFF, NAMEAMDDAMP, NAMEAMDMASS, NAMEAMDLOAD, NAMEAMDDISP, NAMEAMDFREQ, NAMEAMDVELO, NAMEAMDACCL, NAMEGELMNT2 };
                    
                // GHEX returns the same five names in the same order as IHEX, but as a separate
                // case.
                case SesamFiniteElementType.GHEX:
                    return new List<string> { NAMEGELSTRP, NAMEMISOSEL, NAMEMISOPL, NAMEMORSSOL, NAMEMTRSOL };
                
                // Unmatched element types get an empty list rather than null, so a caller can loop
                // over the result without checking it first.
                default:
                    return new List<string>();
            }
        }

        /// <summary>
        /// Returns list of file load type names for each finite element. 
        /// </summary>
        /// <param name="elementType">Finite element type.</param>
        /// <returns>List of file load type names for given available finite element type. If no finite element types are available is empty list output. </returns>        
        public static List<string> GetFiniteElementLoadTypes(SesamFiniteElementType elementType)
        {
            // Works like GetFiniteElementProperties, returning a new list on each call. Mass,
            // spring, damper, contact, shell-spring and matrix types such as GMAS, GSPR, GLSH,
            // CTCP and MATR have no case here, so they reach the default and get an empty list.
            switch (elementType)
            {
                case SesamFiniteElementType.BEPS:
                    return new List<string> { NAMEBELOAD1, NAMEBGRAV, NAMEBNACCLO, NAMEBEISTE, NAMEBELFIX };

                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.LQUA:
                case SesamFiniteElementType.IQQE:
                    return new List<string> { NAMEBELLO2, NAMEBGRAV, NAMEBNACCLO, NAMEBEISTE };

                case SesamFiniteElementType.TESS:
                    // TESS accepts only NAMEBEISTE.
                    return new List<string> { NAMEBEISTE };

                // BEAS carries seven load names, the only list with NAMEBEDRAG1 and NAMEBEMASS1;
                // it shares NAMEBELFIX only with BEPS.
                case SesamFiniteElementType.BEAS:
                    return new List<string> { NAMEBEISTE, NAMEBEDRAG1, NAMEBEMASS1, NAMEBELOAD1, NAMEBGRAV, NAMEBNACCLO, NAMEBELFIX };

                // Twenty-one solid, shell and membrane types share one five-name list; GHEX
                // returns the same five names in the same order from its own case further down.
                case SesamFiniteElementType.IHEX:
                case SesamFiniteElementType.LHEX:
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.SCTS:
                case SesamFiniteElementType.MCTS:
                case SesamFiniteElementType.SCQS:
                case SesamFiniteElementType.MCQS:
                case SesamFiniteElementType.IPRI:
                case SesamFiniteElementType.TPRI:
                case SesamFiniteElementType.TETR:
                case SesamFiniteElementType.LCTS:
                case SesamFiniteElementType.LCQS:
                case SesamFiniteElementType.TRSI18:
                case SesamFiniteElementType.TRSI15:
                case SesamFiniteElementType.TRSI12:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.HCQS:
                case SesamFiniteElementType.THTS:
                case SesamFiniteElementType.THQS:
                    return new List<string> { NAMEBEISTE, NAMEBEUSLO, NAMEBELLO2, NAMEBGRAV, NAMEBNACCLO };

                // SECB has no NAMEBEISTE, unlike BTSS just below, which has the same three names
                // plus NAMEBEISTE in front.
                case SesamFiniteElementType.SECB:
                    return new List<string> { NAMEBELLO2, NAMEBGRAV, NAMEBNACCLO };

                case SesamFiniteElementType.BTSS:
                    return new List<string> { NAMEBEISTE, NAMEBELLO2, NAMEBGRAV, NAMEBNACCLO };

                // ITET differs from IPRI, which sits in the large group above: ITET leaves out
                // NAMEBELLO2.
                case SesamFiniteElementType.ITET:
                    return new List<string> { NAMEBEISTE, NAMEBEUSLO, NAMEBGRAV, NAMEBNACCLO };

                case SesamFiniteElementType.AXCS:
                case SesamFiniteElementType.AXLQ:
                case SesamFiniteElementType.AXLS:
                    return new List<string> { NAMEBEISTE, NAMEBELLAX, NAMEBGRAV, NAMEBNACCLO };

                // AXQQ returns the AXCS, AXLQ and AXLS list with NAMEBELLO2 added at the end.
                case SesamFiniteElementType.AXQQ:
                    return new List<string> { NAMEBEISTE, NAMEBELLAX, NAMEBGRAV, NAMEBNACCLO, NAMEBELLO2 };

                case SesamFiniteElementType.GHEX:
                    return new List<string> { NAMEBEISTE, NAMEBEUSLO, NAMEBELLO2, NAMEBGRAV, NAMEBNACCLO };

                default:
                    return new List<string>();
            }
        }

        /// <summary> Stress component reference names at RDSTRESS file record.</summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public static string RdstressCompRefDescription(RdstressCompRef component)
        {
            // Maps each stress component to a fixed English label for RDSTRESS output. There are
            // 29 named cases, the same count as the index range that
            // RdstressCompRefComponentOnIndex accepts.
            switch (component)
            {
                case RdstressCompRef.Sigxx:
                    return "Normal stress x-direction";
                    
                case RdstressCompRef.Sigyy:
                    return "Normal stress y-direction";

                case RdstressCompRef.Sigzz:
                    return "Normal stress z-direction";

                case RdstressCompRef.Tauxy:
                    return "Shear stress in y-direction, yz-plane";

                case RdstressCompRef.Tauxz:
                    return "Shear stress in z-direction, yz-plane";

                case RdstressCompRef.Tauyz:
                    return "Shear stress in z-direction, xz-plane";

                case RdstressCompRef.Sigmx:
                    return "Membrane stress x-direction";

                case RdstressCompRef.Sigmy:
                    return "Membrane stress y-direction";

                case RdstressCompRef.Sigbyx:
                    return "Normal bending stress, yz-plane, around y";

                case RdstressCompRef.Sigbzx:
                    return "Normal bending stress, yz-plane, around z";

                case RdstressCompRef.Sigbxy:
                    return "Normal bending stress, xz-plane, around x";

                case RdstressCompRef.Sigbzy:
                    return "Normal bending stress, xz-plane, around z";

                case RdstressCompRef.Sigbxz:
                    return "Normal bending stress, xy-plane, around x";

                case RdstressCompRef.Sigbyz:
                    return "Normal bending stress, xy-plane, around y";

                case RdstressCompRef.Taubxy:
                    return "Shear bending stress, yz-plane, y-direction";

                case RdstressCompRef.Taubxz:
                    return "Shear bending stress, yz-plane, z-direction";

                case RdstressCompRef.Taubyx:
                    return "Shear bending stress, xz-plane, x-direction";

                case RdstressCompRef.Taubyz:
                    return "Shear bending stress, xz-plane, z-direction";

                case RdstressCompRef.Taubzx:
                    return "Shear bending stress, xy-plane, x-direction";

                case RdstressCompRef.Taubzy:
                    return "Shear bending stress, xy-plane, y-direction";

                case RdstressCompRef.Tautxy:
                    return "Torsional shear, yz-plane, y-direction";

                case RdstressCompRef.Tautxz:
                    return "Torsional shear, yz-plane, z-direction";

                case RdstressCompRef.Tautzy:
                    return "Torsional shear, xy-plane, y-direction";

                case RdstressCompRef.Sigrr:
                    return "Normal stress radial direction";

                case RdstressCompRef.Taurz:
                    return "Shear stress for axis-symmetry";

                case RdstressCompRef.Hoop:
                    return "Hoop stress for axis-symmetry";

                case RdstressCompRef.PSig1:
                    return "First principal stress component";

                case RdstressCompRef.PSig2:
                    return "Second principal stress component";

                case RdstressCompRef.PSig3:
                    return "Third principal stress component";

                default:
                    // Unlike the fatigue helpers below, an unmatched component raises
                    // ApplicationException rather than returning placeholder text. The message
                    // ends with the value's ToString, which for an enum value with no named member
                    // is just its number.
                    throw new ApplicationException("CoreDefinitions.RdstressCompRefDescription - Unknown element stress component - " + component.ToString());
            
            }
        }

        /// <summary>RDSTRESS stress components on index ( [1-29]). </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public static RdstressCompRef RdstressCompRefComponentOnIndex(int component)
        {
            // Accepts 1 through 29 inclusive; 0, 30 and any negative value throw. The cast itself
            // does not check that the enum defines the number, so this range test is the only
            // guard. For example, 5 becomes (RdstressCompRef)5, and 30 throws before any cast.
            if (0 < component && component < 30)
                return (RdstressCompRef)component;
            else
                throw new ApplicationException("CoreDefinitions.RdstressCompRefComponentOnIndex - Unknown element stress component - " + component.ToString());
        }

        /// <summary>RDFATDMG fatigue properties on position. Get interpretation.</summary>
        /// <param name="iparam"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetRdfatdmgPositionFatigueProperties(int iparam, int param)
        {
            // The result is built by appending to an empty string; exactly one label is appended
            // for iparam, plus a rule name when iparam is 8.
            string retpr = string.Empty;

            // param is read only when iparam is 8; for every other position it is ignored.
            switch (iparam)
            {
                case 1:
                    // Each label starts with three blanks from GetBlanks(3), so the text lines up
                    // as an indented line in printed output.
                    retpr += GetBlanks(3) + "Member Position - Relative Distance from joint/node 1 for member.";
                    break;

                case 2:
                    retpr += GetBlanks(3) + "Mother Beam Id - (GeniE) Beam Id from which Member is created.";
                    break;

                case 3:
                    retpr += GetBlanks(3) + "Beam Position - Relative Distance projected to mother beam.";
                    break;

                case 4:
                    retpr += GetBlanks(3) + "Member Pos X - X co-ordinate of actual position.";
                    break;

                case 5:
                    retpr += GetBlanks(3) + "Member Pos Y - Y co-ordinate of actual position.";
                    break;

                case 6:
                    retpr += GetBlanks(3) + "Member Pos Z - Z co-ordinate of actual position.";
                    break;

                case 7:
                    retpr += GetBlanks(3) + "Fatigue Safety Factor.";
                    break;

                case 8:
                    // For iparam 8 the prefix ends with "Rule: " and the inner switch appends the
                    // rule name chosen by param. For example, iparam 8 with param 0 yields three
                    // blanks, this prefix, then "Manual.".
                    retpr += GetBlanks(3) + "SCFRule no - Rule for SCF Calculation - Rule: ";
                    switch (param)
                    {
                        case 0:
                            retpr += "Manual.";
                            break;

                        case 1:
                            retpr += "Efthymiou.";
                            break;

                        case 2:
                            retpr += "Lloyds.";
                            break;

                        case 3:
                            retpr += "Kuang.";
                            break;

                        case 4:
                            retpr += "Wordsworth.";
                            break;

                        case 5:
                            retpr += "Marshall.";
                            break;

                        case 6:
                            retpr += "BUTT-OBBEBEX2014.";
                            break;
                        
                        case 7:
                            retpr += "BUTT-NORSOK1998.";
                            break;

                        case 8:
                            retpr += "CONE-OBBEBEX2014.";
                            break;
                        
                        case 9:
                            retpr += "CONE-NORSOK1998.";
                            break;

                        case 10:
                            retpr += "Global.";
                            break;

                        case 11:
                            retpr += "Lotsberg.";
                            break;

                        // Rule numbers below 0 or above 11 keep the prefix and append an unknown
                        // marker, so the text still names the SCF rule property.
                        default:
                            retpr += "*** Unknown Rule for SCF calculataion ***.";
                            break;
                    }
                    break;

                case 9:
                    retpr += GetBlanks(3) + "Thickness - Thickness at position (relevant for SN Curve thickness correction).";
                    break;

                case 10:
                    retpr += GetBlanks(3) + "SCF Axial - Uniform (Applies for all hotspots).";
                    break;

                case 11:
                    retpr += GetBlanks(3) + "SCF In-plane - Uniform (Applies for all hotspots).";
                    break;

                case 12:
                    retpr += GetBlanks(3) + "SCF Out-of-plane - Uniform (Applies for all hotspots).";
                    break;

                // An unknown iparam returns the indent and a marker instead of throwing, so a
                // caller printing a whole record can continue.
                default:
                    retpr += GetBlanks(3) + "*** Unknown property *** ";
                    break;
            }

            return retpr;
        }

        /// <summary>RDFATDMG fatigue properties on hot spot. Get interpretation.</summary>
        /// <param name="iparam"></param>
        /// <returns></returns>
        public static string GetRdfatdmgHotSpotFatigueProperties(int iparam)
        {
            // Same pattern as the position helper but with only four hot spot codes, 1 to 4, and
            // no second parameter.
            string retpr = string.Empty;

            switch (iparam)
            {
                case 1:
                    retpr += GetBlanks(3) + "SCF Axial - Unique for the given hotspot.";
                    break;

                case 2:
                    retpr += GetBlanks(3) + "SCF In-plane - Unique for the given hotspot.";
                    break;

                case 3:
                    retpr += GetBlanks(3) + "SCF Out-of-plane - Unique for the given hotspot.";
                    break;

                case 4:
                    retpr += GetBlanks(3) + "Fatigue part damage - (Aggregated from previous fatigue analyses).";
                    break;

                default:
                    retpr += GetBlanks(3) + "*** Unknown property *** ";
                    break;
            }

            return retpr;
        }

        /// <summary>RVFATDAM ifatyp and ires data.</summary>
        /// <param name="ifatyp"></param>
        /// <param name="ires"></param>
        /// <returns></returns>
        public static string GetRvfatdamIfatypAndIresData(int ifatyp, int ires)
        {
            // The meaning of ires depends on ifatyp, so both labels come from the same case. Both
            // numbers use the invariant culture, so the text does not change with the machine's
            // locale. For example, ifatyp 3 and ires 7 give three blanks, "Ifatyp = 3", three
            // blanks, "Time history fatigue", then three blanks, "Ires = 7", three blanks and
            // "Time series number".
            string retpr = string.Empty;

            switch (ifatyp)
            {
                case 1:
                    retpr += GetBlanks(3) + "Ifatyp = " + ifatyp.ToString(CultureInfo.InvariantCulture) + GetBlanks(3) + "Stochastic fatigue";
                    retpr += GetBlanks(3) + "Ires = " + ires.ToString(CultureInfo.InvariantCulture) + GetBlanks(3) + "Sea state number";
                    break;

                case 2:
                    retpr += GetBlanks(3) + "Ifatyp = " + ifatyp.ToString(CultureInfo.InvariantCulture) + GetBlanks(3) + "Deterministic fatigue";
                    retpr += GetBlanks(3) + "Ires = " + ires.ToString(CultureInfo.InvariantCulture) + GetBlanks(3) + "Wave high number";
                    break;

                case 3:
                    retpr += GetBlanks(3) + "Ifatyp = " + ifatyp.ToString(CultureInfo.InvariantCulture) + GetBlanks(3) + "Time history fatigue";
                    retpr += GetBlanks(3) + "Ires = " + ires.ToString(CultureInfo.InvariantCulture) + GetBlanks(3) + "Time series number";
                    break;

                default:
                    // For an unknown ifatyp the ires value is left out of the text entirely, since
                    // its meaning cannot be named.
                    retpr += GetBlanks(3) + "Ifatyp = " + ifatyp.ToString(CultureInfo.InvariantCulture) + GetBlanks(3) + "*** Unknown fatigue type ***";
                    break;
            }
            return retpr;
        }

        /// <summary>RVFATDAM on iparam. Get interpretation.</summary>
        /// <param name="iparam"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetRvfatdamProperties(int iparam, double param)
        {
            // Labels here start with a single space rather than GetBlanks(3). param is read only
            // for iparam 5 and 6, where it selects an option; for the other codes only the name of
            // the quantity is returned.
            string retpr = string.Empty;

            switch (iparam)
            {
                case 1:
                    retpr += " STEPS -- Number of time steps of the time series.";
                    break;

                case 2:
                    retpr += " DT -- Time increment of the time series.";
                    break;

                case 3:
                    retpr += " TTOT -- Total duration of the time series.";
                    break;

                case 4:
                    retpr += " DIR -- Wave direction/Direction of the time series load.";
                    break;

                case 5:
                    retpr += " IFACT -- Option for use of probability factors in damage calculation: ";
                    // Convert.ToInt32 rounds param to the nearest integer, with halves going to
                    // the even one, so 0.4 and 0.5 both read as 0 and 1.5 reads as 2, which falls
                    // into the unknown case. NaN or values outside the int range throw
                    // OverflowException.
                    switch (Convert.ToInt32(param))
                    {
                        case 0:
                            retpr += "Appropriate factors applied to the damage.";
                            break;

                        case 1:
                            retpr += "Factors not applied (non-scaled damage).";
                            break;

                        default:
                            retpr += " *** Unknown ***.";
                            break;
                    }
                    break;

                case 6:
                    retpr += " ITIME -- Fatigue exposure time option: ";
                    // The same rounding applies here; values that round to 0 to 3 select an
                    // exposure-time option and the rest are marked unknown.
                    switch (Convert.ToInt32(param))
                    {
                        case 0:
                            // 3.1536E+7 seconds is 365 days of 86400 seconds each.
                            retpr += "Design fatigue life. TIME = Fatlife (years) * year (s) = Fatlife *3.1536E+7 (s).";
                            break;

                        case 1:
                            retpr += "Unit time. TIME = 1 (s).";
                            break;

                        case 2:
                            retpr += "Time series duration. TIME = Duration of the time series in seconds (s).";
                            break;

                        case 3:
                            retpr += "User defined exposure time. TIME = User time in seconds (s). Then damage per unit time = DAMAGE / TIME.";
                            break;

                        default:
                            retpr += " *** Unknown ***.";
                            break;
                    }
                    break;

                case 7:
                    retpr += " TIME -- Fatigue exposure time.";
                    break;

                // Unknown iparam values get the marker with no exception.
                default:
                    retpr += " *** Unknown ***.";
                    break;
            }

            return retpr;
        }

        /// <summary>RVFATDAM and RDFATDMG INAME property. Get interpretation.</summary>
        /// <param name="Iname"></param>
        /// <param name="wantLongString"></param>
        /// <returns></returns>
        public static string GetRvfatdamOrRvfatdmgInameProperty(int Iname, bool wantLongString = true)
        {
            // With wantLongString true the text starts "Iname = n, " and continues with the long
            // form; with false only the short name is returned. For example, Iname 2 gives
            // "BRACE-SIDE" in short form, and in long form "Iname = 2, " followed by the
            // BRACE-SIDE sentence.
            string retpr = string.Empty;

            if (wantLongString)
            {
                retpr += "Iname = " + Iname.ToString(CultureInfo.InvariantCulture);
                retpr += "," + GetBlanks(1);
            }
            
            bool knownIname = true;
            // The accepted range 0 to 5 matches the cases of both interpreter helpers, so a value
            // that passes this check always has text in them. An unknown value in long form gives
            // "Iname = 9," plus two spaces and the marker, because the marker itself starts with a
            // space.
            if (Iname < 0 || Iname > 5)
            {
                //Unknown Iname.
                retpr += " *** Unknown ***.";
                knownIname = false;
            }

            if (knownIname)
            {
                if (wantLongString)
                {
                    retpr += GetInameInterPretation(Iname);
                }
                else
                {
                    retpr += GetInameInterPretationShort(Iname);
                }
            }

            return retpr;
        }

        /// <summary>
        /// Private helper that relies on GetRvfatdamOrRvfatdmgInameProperty for the range check; a
        /// value outside 0 to 5 would return an empty string.
        /// </summary>
        private static string GetInameInterPretation(int Iname)
        {
            string retpr = string.Empty;

            // Codes 1 to 3 describe a joint, so the text says POSNAM is a joint name; code 4
            // points to a section name and code 5 to a position name.
            switch (Iname)
            {
                case 0:
                    retpr += "Component = None";
                    break;

                case 1:
                    retpr += "Component = CHORD-SIDE -- Chord side of section at position";
                    retpr += ", and the corresponding POSNAM at TDFATDAM is a joint name.";
                    break;

                case 2:
                    retpr += "Component = BRACE-SIDE -- Brace side of section at position";
                    retpr += ", and the corresponding POSNAM at TDFATDAM is a joint name.";
                    break;

                case 3:
                    retpr += "Component = BOTH-SIDES -- Both sides of section at position";
                    retpr += ", and the corresponding POSNAM at TDFATDAM is a joint name.";
                    break;

                case 4:
                    retpr += "Component = SECTION -- Section transition position";
                    retpr += ", and the corresponding POSNAM at TDFATDAM is a section name.";
                    break;

                case 5:
                    retpr += "Component = ASSIGNED -- Framework member assigned position name";
                    retpr += ", and the corresponding POSNAM at TDFATDAM is a position name.";
                    break;
            }

            return retpr;
        }

        /// <summary>
        /// Short form of GetInameInterPretation for the same codes 0 to 5, returning only the
        /// component keyword; other values give an empty string.
        /// </summary>
        private static string GetInameInterPretationShort(int Iname)
        {
            string retpr = string.Empty;

            switch (Iname)
            {
                case 0:
                    retpr += "None";
                    break;

                case 1:
                    retpr += "CHORD-SIDE";
                    break;

                case 2:
                    retpr += "BRACE-SIDE";
                    break;

                case 3:
                    retpr += "BOTH-SIDES";
                    break;

                case 4:
                    retpr += "SECTION";
                    break;

                case 5:
                    retpr += "ASSIGNED";
                    break;
            }

            return retpr;
        }

        /// <summary>RVFATDAM IJOINT property. Get interpretation.</summary>
        /// <returns></returns>
        public static string GetRvfatdamIjointProperty(int Ijoint)
        {
            // The line starts with six blanks and the invariant-culture number, then a comma and
            // one blank, before the meaning is appended.
            string retpr = GetBlanks(6) + "Ijoint = " + Ijoint.ToString(CultureInfo.InvariantCulture);
            retpr += "," + GetBlanks(1);
            // Negative values add another six blanks and an unknown marker. Zero means no joint or
            // node at the position, and any positive value is taken as a joint or node identifier.
            if (Ijoint < 0)
            {
                retpr += GetBlanks(6) + "*** Unknown Joint option ***.";
            }
            else
            {
                if (Ijoint > 0)
                {
                    retpr += "Joint/node identifier for joint/node at element position.";
                }
                else
                {
                    retpr += "No joint/node at element position.";
                }                
            }

            return retpr;
        }

        /// <summary>Give string with requested number of blanks.</summary>
        /// <param name="numberOfBlanks"></param>
        /// <returns></returns>
        public static string GetBlanks(int numberOfBlanks)
        {
            // PadRight on an empty string gives exactly numberOfBlanks spaces, so 3 gives three
            // spaces and 0 gives an empty string. A negative count makes PadRight throw
            // ArgumentOutOfRangeException.
            return string.Empty.PadRight(numberOfBlanks);
        }

        //SIU dependability

        /// <summary> Get first byte for SIU file reading, 75 first occurrence at SESAM file.</summary>
        /// <returns>byte</returns>
        public static byte GetFirstByteAtSiuFile() { return Convert.ToByte(75); }
      
        /// <summary> Get last byte for SIU file reading, 130 last occurrence at SESAM file.</summary>
        /// <returns>byte</returns>
        public static byte GetLastByteAtSiuFile() { return Convert.ToByte(130); }
        
        /// <summary> Give boolean for repeated data types, 
        ///           see SinDataIndexType.IIFOneReference1ManyWithTheSameReference (51) and IIFTwoReference15ManyWithTheSameReference (52).</summary>
        /// <param name="dataGroupTableTypeDefinitionCode"></param>
        public static bool IsDataTypeRepeatedOnIndex(long dataGroupTableTypeDefinitionCode)
        {
            // Codes 51 and 52 are the same codes that GetSinDataIndexType maps to its two "many
            // with the same reference" kinds; if those codes change, both methods must change
            // together. Every other code, including unknown ones, gives false.
            switch (dataGroupTableTypeDefinitionCode)
            {
                case 51:
                case 52:
                    return true;

                default:
                    return false;
            }
        }
        
        
        //Sesam Index access
        /// <summary>
        /// Give type of record information.
        /// </summary>
        /// <param name="dataGroupTableTypeDefinitionCode"></param>
        public static SinDataIndexType GetSinDataIndexType(long dataGroupTableTypeDefinitionCode)
        {
            // Codes are matched exactly, and any code without a case, such as 4, 30 or 43, returns
            // NoIndexTypeDefined rather than throwing. For example, 42 gives RIFTwoReference and
            // 31 gives IIFOneReference2DataField.
            switch (dataGroupTableTypeDefinitionCode)
            {
                case 0:
                    return SinDataIndexType.NoReference;

                case 1:
                    return SinDataIndexType.OneDimensional;

                case 2:
                    return SinDataIndexType.TwoDimensional;

                case 3:
                    return SinDataIndexType.ThreeDimensional;

                case 20:
                    return SinDataIndexType.IIFNoReference;

                case 21:
                    return SinDataIndexType.IIFOneReference1DataField;

                case 22:
                    return SinDataIndexType.IIFTwoReference12DataField;

                case 31:
                    return SinDataIndexType.IIFOneReference2DataField;

                case 40:
                    return SinDataIndexType.IIFNoReferenceDateText;

                case 41:
                    return SinDataIndexType.RIFOneReference;

                case 42:
                    return SinDataIndexType.RIFTwoReference;

                case 51:
                    return SinDataIndexType.IIFOneReference1ManyWithTheSameReference;

                case 52:
                    return SinDataIndexType.IIFTwoReference15ManyWithTheSameReference;

                default:
                    return SinDataIndexType.NoIndexTypeDefined;
            }
        }
    }
}
