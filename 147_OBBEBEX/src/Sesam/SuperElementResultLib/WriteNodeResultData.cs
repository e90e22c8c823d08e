#region #using Directives

using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SuperElementResultApi;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// Writes nodal result cards of a sub-model renumbered to global node numbers, and records
    /// which description cards they reference.
    /// </summary>
    public class WriteNodeResultData
    {
        #region Public methods

        // Write RVNODREA result for load cases, one for each boundary condition.
        public void WriteRvnodrea(
            ISifResultWriter sifResultWriter,
            SortedDictionary<int, int> localToGlobalNodeMap,
            ISifResultModelFileAdapter modelFileAdapter,
            INodeResultDataAdministrator adminNodeResultData,
            IResultTransformation resultTransformation,
            SortedSet<int> whichRdnodbocToWrite,
            SortedSet<int> whichRdnodreaToWrite)
        {
            ISifBucketFileAdministrator bnbcd = modelFileAdapter.GetBucketFileAdministrator("BNBCD   ");

            bool writeRvnodreaCard = true;
            // Reads each boundary-condition entry in turn; GetNextDataCard advances the bucket
            // cursor, so the loop count must equal the total entries.
            for (int i = 0; i < bnbcd.TotalNumberOfEntriesInBucketStructure; ++i)
            {
                List<ISifCard> dataGroup = bnbcd.GetNextDataCard("BNBCD   ", SifIndexType.OneIndex);
                Bnbcd bnbcd_1 = new Bnbcd();
                bnbcd_1.Initialize(dataGroup.First().Data);
                // Only fixed nodes present in the node map produce reactions; the map value is the
                // node number used as the result-file index.
                if (bnbcd_1.IsFixed && localToGlobalNodeMap.TryGetValue(bnbcd_1.Nodeno, out int localNumber))
                {
                    foreach (var item in adminNodeResultData.ResultFileAdm.RdresrefContainer)
                    {
                        int ires = item.Value.Ires;
                        List<ISifCard> rvnodrea = adminNodeResultData.ResultFileAdm.GetDataGroupOnIndex("RVNODREA", new ComparablePair<int>(ires, localNumber), false, out _);
                        if (rvnodrea.Count == 1)
                        {
                            // The type definition card is written once, before the first data
                            // card, and only if at least one reaction exists.
                            if (writeRvnodreaCard)
                            {
                                if (CoreDefinitions.MinusDataTypeDefinitionTwo("RVNODREA", adminNodeResultData.ResultFileAdm.MaxResultCaseIndex, bnbcd.TotalNumberOfEntriesInBucketStructure, out double[] minusDataTypeDefinitionTwo))
                                {
                                    // Create card. Write types and set all data to 0
                                    sifResultWriter.WriteCard(SifCardFactory.Create("RVNODREA", minusDataTypeDefinitionTwo));
                                }
                                writeRvnodreaCard = false;
                            }

                            // Write data for adminNodeResultData.MaxResultCaseIndex load cases
                            ISifCard rvnod = SifCardFactory.Create("RVNODREA", rvnodrea.First().Data);

                            Rvnodrea rvnodrea_ = new Rvnodrea();
                            rvnodrea_.Initialize(rvnod.Data);
                            // The referenced description indices are collected so the caller
                            // writes only those RDNODBOC and RDNODREA cards.
                            whichRdnodbocToWrite.Add(rvnodrea_.Irboc);
                            whichRdnodreaToWrite.Add(rvnodrea_.Irrea);
                            List<ISifCard> rdnodrea = adminNodeResultData.ResultFileAdm.GetDataGroupOnIndex("RDNODREA", rvnodrea_.Irrea, true, out _);
                            Rdnodrea rdnodrea_ = new Rdnodrea();
                            rdnodrea_.Initialize(rdnodrea.First().Data);
                            // Transformation runs before the node number is overwritten, because
                            // the card is changed by reference.
                            resultTransformation.TransformRvnodrea(ref rvnod, rdnodrea_, adminNodeResultData, item.Value.Icompl);
                            // Data[2] is set to the boundary-condition node number as given by
                            // BNBCD, replacing the number taken from the result file.
                            rvnod.Data[2] = System.Convert.ToDouble(bnbcd_1.Nodeno);
                            sifResultWriter.WriteCard(rvnod);
                        }
                    }
                }
            }
            // All three kinds are marked converted even when no reaction card was written.
            WriteElementResultDataHelpersStatic.CheckForMissingConversions("RVNODREA", adminNodeResultData.ResultFileAdm.MissingConversions);
            WriteElementResultDataHelpersStatic.CheckForMissingConversions("RDNODBOC", adminNodeResultData.ResultFileAdm.MissingConversions);
            WriteElementResultDataHelpersStatic.CheckForMissingConversions("RDNODREA", adminNodeResultData.ResultFileAdm.MissingConversions);
        }

        /// <summary>
        /// Write nodal result for load cases. Support all rvnod* types.
        /// </summary>
        /// <param name="numberOfResultCases"></param>
        /// <param name="name"></param>
        /// <param name="sifResultWriter"></param>
        /// <param name="adminNodeResultData"></param>
        /// <param name="localToGlobalNodeMap"></param>
        /// <param name="resultTransformation"></param>
        /// <param name="whichRdnodresToWrite"></param>
        /// <param name="fillDataInMemory">
        /// Determines if all units (classes and datagroups) are populated with data or if raw data only is written. Changing this value to false can significantly
        /// improve performance if reading RST files that only contain minimal result data and the data is only used to refresh the data in raw format.
        /// </param>
        public void WriteRvnod(
            int numberOfResultCases,
            string name,
            ISifResultWriter sifResultWriter,
            INodeResultDataAdministrator adminNodeResultData,
            SortedDictionary<int, int> localToGlobalNodeMap,
            IResultTransformation resultTransformation,
            SortedSet<int> whichRdnodresToWrite,
            bool fillDataInMemory)
        {
            // Writes one card per result case and mapped node; every pair must match exactly one
            // card, or ApplicationException is thrown.
            bool writeRvnodCard = true;
            foreach (var item in adminNodeResultData.ResultFileAdm.RdresrefContainer)
            {
                Rdresref rdresref = item.Value;
                foreach (KeyValuePair<int, int> nodeid in localToGlobalNodeMap)
                {
                    // The index pairs the result case with the map value, while the written card
                    // gets the map key as node number.
                    ComparablePair<int> comparablePair = new ComparablePair<int>(rdresref.Ires, nodeid.Value);
                    List<ISifCard> rvnod = adminNodeResultData.ResultFileAdm.GetDataGroupOnIndex(name, comparablePair, fillDataInMemory, out _);
                    if (rvnod.Count == 1)
                    {
                        if (writeRvnodCard)
                        {
                            // The type definition sizing uses the node map count, emitted once
                            // before the first data card.
                            if (CoreDefinitions.MinusDataTypeDefinitionTwo(name, adminNodeResultData.ResultFileAdm.MaxResultCaseIndex, localToGlobalNodeMap.Count, out double[] minusDataTypeDefinitionTwo))
                            {
                                // Create card. Write types and set all data to 0
                                sifResultWriter.WriteCard(SifCardFactory.Create(name, minusDataTypeDefinitionTwo));
                            }
                            writeRvnodCard = false;
                        }

                        // A fresh card is built from the stored data so the transformation does
                        // not alter the cached card.
                        ISifCard rvnod_ = SifCardFactory.Create(rvnod[0].Ident);
                        rvnod_.SetData(rvnod[0].Data);
                        // Data[3] holds the description case index; it must match exactly one
                        // RDNODRES, or the write throws.
                        int designcase = System.Convert.ToInt32(rvnod_.Data[3]);
                        whichRdnodresToWrite.Add(designcase);

                        List<ISifCard> rdnodres = adminNodeResultData.ResultFileAdm.GetDataGroupOnIndex("RDNODRES", designcase, fillDataInMemory, out _);
                        if (rdnodres.Count == 1)
                        {
                            Rdnodres rdnodres_ = new Rdnodres();
                            rdnodres_.Initialize(rdnodres.First().Data);

                            resultTransformation.TransformRvnoddis(rvnod_, rdnodres_, adminNodeResultData, rdresref.Icompl);
                        }
                        else
                        {
                            throw new System.ApplicationException("WriteNodeResultData.WriteRvnod -- Not unique rdnodres for a node result.");
                        }

                        // Get node number from nodeid and write. Write data for numberOfResultCases load cases
                        rvnod_.Data[2] = System.Convert.ToDouble(nodeid.Key);
                        sifResultWriter.WriteCard(rvnod_);
                    }
                    else
                    {
                        throw new System.ApplicationException("WriteNodeResultData.WriteRvnod -- Not unique index set for a node result.");
                    }
                }
            }
            WriteElementResultDataHelpersStatic.CheckForMissingConversions(name, adminNodeResultData.ResultFileAdm.MissingConversions);
        }

        /// <summary>
        /// Write all rdmlfact related to RESP
        /// </summary>
        /// <param name="numberOfResultCases"></param>
        /// <param name="sifResultWriter"></param>
        /// <param name="adminNodeResultData"></param>
        /// <param name="whichRdnodresToWrite"></param>
        /// <param name="fillDataInMemory">
        /// Determines if all units (classes and datagroups) are populated with data or if raw data only is written. Changing this value to false can significantly
        /// improve performance if reading RST files that only contain minimal result data and the data is only used to refresh the data in raw format.
        /// </param>
        public void WriteRdmlfact(
            int numberOfResultCases,
            ISifResultWriter sifResultWriter,
            INodeResultDataAdministrator adminNodeResultData,
            SortedSet<int> whichRdnodresToWrite,
            bool fillDataInMemory)
        {
            // RDMLFACT cards are written unchanged, and only when the administrator enables it.
            if (adminNodeResultData.WriteRdmlfact)
            {
                foreach (var item in adminNodeResultData.ResultFileAdm.RdresrefContainer)
                {
                    Rdresref rdresref = item.Value;
                    List<ISifCard> rdmlfacts = adminNodeResultData.ResultFileAdm.GetDataGroupOnIndex("RDMLFACT", rdresref.Ires, fillDataInMemory, out _);
                    foreach (ISifCard rdmlfact in rdmlfacts)
                    {
                        // Data[2] of each RDMLFACT is recorded so its RDNODRES is written later.
                        whichRdnodresToWrite.Add(System.Convert.ToInt32(rdmlfact.Data[2]));
                        sifResultWriter.WriteCard(rdmlfact.Ident, rdmlfact.Data);
                    }
                }
                WriteElementResultDataHelpersStatic.CheckForMissingConversions("RDMLFACT", adminNodeResultData.ResultFileAdm.MissingConversions);
            }
        }

        /// <summary>
        /// Write all RDNOD*, The set of data cards will not be altered.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sifResultWriter"></param>
        /// <param name="adminNodeResultData"></param>
        /// <param name="whichRdnodToWrite"></param>
        /// <param name="fillDataInMemory">
        /// Determines if all units (classes and datagroups) are populated with data or if raw data only is written. Changing this value to false can significantly
        /// improve performance if reading RST files that only contain minimal result data and the data is only used to refresh the data in raw format.
        /// </param>
        public void WriteRdnod(
            string name,
            ISifResultWriter sifResultWriter,
            INodeResultDataAdministrator adminNodeResultData,
            SortedSet<int> whichRdnodToWrite,
            bool fillDataInMemory)
        {
            // Writes only the description cards collected by the earlier writers, in ascending
            // index order.
            foreach (int rdnodindex in whichRdnodToWrite)
            {
                List<ISifCard> rdnods = adminNodeResultData.ResultFileAdm.GetDataGroupOnIndex(name, rdnodindex, fillDataInMemory, out _);
                foreach (ISifCard rdnod in rdnods)
                {
                    sifResultWriter.WriteCard(rdnod.Ident, rdnod.Data);
                }
            }
            // With an empty set nothing is written and the kind stays listed as missing.
            if (whichRdnodToWrite.Count > 0)
            {
                WriteElementResultDataHelpersStatic.CheckForMissingConversions(name, adminNodeResultData.ResultFileAdm.MissingConversions);
            }
        }
        #endregion
    }
}
