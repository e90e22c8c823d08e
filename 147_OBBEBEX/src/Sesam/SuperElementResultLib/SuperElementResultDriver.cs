/*
 * Drives one super-element result run. It completes the command-line interpreter, loads the map
 * file, sets the shared static switches in SuperElementResultOperation, and then picks one of two
 * paths. The block-wise path prepares the result, node and element administrators once. It then
 * visits each super-element in map order, opening a SIF writer for it, writing model data, header
 * cards, node results, summed-load logs and element results, and closing the writer. The in-memory
 * path reads the whole result file as card groups, optionally copies it, adapts it, hands it to
 * ResultFileWriter and then logs the data groups it reports.
 */
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SuperElementResultApi;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public static class SuperElementResultDriver
    {
        /// <summary>
        /// Public entry point. CompleteCommandLineArgumentInterpreter must run first, because every
        /// later property read from the interpreter depends on it.
        /// </summary>
        public static void SuperElementResult(string[] args, StreamWriter logFile, ICommandLineArgumentInterpreter commandLineArgumentInterpreter)
        {
            commandLineArgumentInterpreter.CompleteCommandLineArgumentInterpreter(args);

            // The map file interpreter supplies the super-element, node, element and
            // transformation maps. Every later step looks each super-element up in these maps.
            IMapFileInterpreter mapFileInterpreter =
                MapFileInterpreterFactory.Create(commandLineArgumentInterpreter.MapFile, logFile,
                    commandLineArgumentInterpreter.DbgInfoOn, commandLineArgumentInterpreter.UsingLocalStresses);

            // Initial settings for the process

            SuperElementResultOperation.WriteLoadCard = commandLineArgumentInterpreter.TransferLoadToResultFile;
            // These are static, process-wide switches read by the writers. Setting them here
            // overrides an earlier SetDefaultOperation call. SequentialBlockReadAllDataInOneBlock
            // is left as it was.
            SuperElementResultOperation.ConvertToBeamLoad = commandLineArgumentInterpreter.ConvertToBeamLoad;
            SuperElementResultOperation.CheckForMissingConversions = true;
            // Both RowMajorOrder and SequentialBlockRead are set false here, so ElementResultData
            // takes the column-major RVSTRESS writer unless something changes them in between.
            SuperElementResultOperation.RowMajorOrder = false;
            SuperElementResultOperation.SequentialBlockRead = false;

            // The local holds the negation of the InMemoryHandling option. True selects the
            // block-wise SuperElementResult overload; false selects SuperElementResultInMemory.
            bool inMemoryHandling = !commandLineArgumentInterpreter.InMemoryHandling;
            // This is a case-insensitive substring test on the whole path, not just the extension.
            // Both "out/Result.sif" and any path containing ".sif" elsewhere match and force the
            // in-memory path.
            if (inMemoryHandling && commandLineArgumentInterpreter.ResultFile.ToUpperInvariant().Contains(".SIF"))
            {
                inMemoryHandling = false;
                logFile.WriteLine("SuperElementResultDriver.SuperElementResult -- The result file " +
                                  commandLineArgumentInterpreter.ResultFile +
                                  " is a SIF - file, SuperElementResult thus switch to in-memory handling.");
            }

            if (inMemoryHandling)
            {
                SuperElementResult(logFile, commandLineArgumentInterpreter, mapFileInterpreter);
            }
            else
            {
                SuperElementResultInMemory(logFile, commandLineArgumentInterpreter, mapFileInterpreter);
            }
        }

        /// <summary>
        /// Block-wise path. Prepare returns the number of result cases, which every node and
        /// element writer later receives. If WriteRdresref is false after Prepare, nothing beyond
        /// that preparation happens and no output file is opened.
        /// </summary>
        private static void SuperElementResult(StreamWriter logFile,
            ICommandLineArgumentInterpreter commandLineArgumentInterpreter, IMapFileInterpreter mapFileInterpreter)
        {
            IResultDataAdministrator resultFileAdm =
                ResultDataAdministratorFactory.Create(commandLineArgumentInterpreter.ResultFile,
                    commandLineArgumentInterpreter.UserPath);
            int numberOfResultCases = resultFileAdm.Prepare(logFile);

            if (resultFileAdm.WriteRdresref)
            {
                INodeResultDataAdministrator adminNodeResultData =
                    NodeResultDataAdministratorFactory.Create(resultFileAdm, commandLineArgumentInterpreter.UserPath);
                // Node data is prepared once, from the last entry of SuperElementMap. The same
                // administrator is then shared by every super-element pass.
                adminNodeResultData.Prepare(mapFileInterpreter.SuperElementMap.Last(), commandLineArgumentInterpreter,
                    mapFileInterpreter);

                IElementResultDataAdministrator adminElementResultData =
                    ElementResultDataAdministratorFactory.Create(resultFileAdm, commandLineArgumentInterpreter.UserPath);
                adminElementResultData.Prepare();

                // One lock object is shared by all passes, so every log line from them is written
                // under the same monitor.
                object thisLock = new object();
                // Super-elements are processed one after another in the map's enumeration order.
                // Each pass opens and closes its own writer.
                foreach (KeyValuePair<int, KeyValuePair<int, int>> sup in mapFileInterpreter.SuperElementMap)
                {
                    ForEachSuperElement(sup, logFile, thisLock, commandLineArgumentInterpreter, mapFileInterpreter,
                        resultFileAdm, adminNodeResultData, adminElementResultData, numberOfResultCases);
                }

                // Runs once after all passes, so the report covers every super-element.
                CheckMissingConversions(logFile, resultFileAdm);
            }
        }

        /// <summary>
        /// Reports nothing unless the static CheckForMissingConversions switch is on and at least
        /// one entry has been recorded.
        /// </summary>
        private static void CheckMissingConversions(StreamWriter logFile, IResultDataAdministrator resultFileAdm)
        {
            if (SuperElementResultOperation.CheckForMissingConversions && resultFileAdm.MissingConversions.Count > 0)
            {
                // Copying into a SortedDictionary makes the log list data types in key order under
                // the default string comparer. Add throws if the source yields the same key twice.
                SortedDictionary<string, int> missingConversions = new SortedDictionary<string, int>();
                foreach (KeyValuePair<string, int> missingConversion in resultFileAdm.MissingConversions)
                {
                    missingConversions.Add(missingConversion.Key, missingConversion.Value);
                }

                logFile.WriteLine("Not implemented data types ");
                foreach (KeyValuePair<string, int> missingConversion in missingConversions)
                {
                    // Example: the entry ("rsumload", 12) prints "Data type = RSUMLOAD, number of
                    // instances = 12".
                    logFile.WriteLine("Data type = " + missingConversion.Key.ToUpperInvariant() +
                                      ", number of instances = " + missingConversion.Value.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Writes one super-element's output file. sup.Key indexes the node, element and
        /// transformation maps, sup.Value.Key is the hierarchy reference, and sup.Value.Value is
        /// the type number. Both numbers appear in the BEG/END log lines, and the type string is
        /// handed to WriteModelDataAdmin.
        /// </summary>
        private static void ForEachSuperElement(KeyValuePair<int, KeyValuePair<int, int>> sup, StreamWriter logFile,
            object thisLock, ICommandLineArgumentInterpreter commandLineArgumentInterpreter,
            IMapFileInterpreter mapFileInterpreter, IResultDataAdministrator resultFileAdm,
            INodeResultDataAdministrator adminNodeResultData, IElementResultDataAdministrator adminElementResultData,
            int numberOfResultCases)
        {
            string superElementHierarchicalNumberString = sup.Value.Key.ToString(CultureInfo.InvariantCulture);
            string superElementTypeNumberString = sup.Value.Value.ToString(CultureInfo.InvariantCulture);

            lock (thisLock)
            {
                logFile.WriteLine("BEG - Super element type " + superElementTypeNumberString +
                                  "   with hierarchy reference " + superElementHierarchicalNumberString);
            }

            // Creates a fresh writer per super-element from the output prefix and file type. It is
            // finished with WriteIend and FlushAndClose only after all cards are written.
            ISifResultWriter sifResultWriter = SifResultWriterFactory.Create(sup,
                commandLineArgumentInterpreter.ResultFilePrefix, commandLineArgumentInterpreter.OutputFileType);
            ISifResultModelFileAdapter sifResultModelFileAdapter =
                SifResultModelFileAdapterFactory.Create(commandLineArgumentInterpreter.UserPath);

            // Cards reach the file in this order: model data, inertia loads converted to beam
            // loads, header cards, then results.
            resultFileAdm.WriteModelDataAdmin(superElementTypeNumberString, sup, sifResultWriter,
                commandLineArgumentInterpreter, sifResultModelFileAdapter);

            resultFileAdm.WriteInertiaLoadsConvertedToBeload1(sifResultWriter, sifResultModelFileAdapter);

            WriteFirstResultData(sup, sifResultWriter, mapFileInterpreter, resultFileAdm);
            SuperElementResultIterator(sup, logFile, thisLock, numberOfResultCases, mapFileInterpreter,
                sifResultModelFileAdapter, adminNodeResultData, adminElementResultData, sifResultWriter);
            // IEND goes after every result card, and the writer is then flushed and closed.
            sifResultWriter.WriteIend();
            sifResultWriter.FlushAndClose();

            lock (thisLock)
            {
                logFile.WriteLine("END - Super element type " + superElementTypeNumberString +
                                  "   with hierarchy reference " + superElementHierarchicalNumberString);
            }
        }


        /// <summary>
        /// Writes the header cards that precede result values. RSUPTRAN comes from the map data,
        /// then RDRESREF and TDRESREF, then RBLODCMB only when the hierarchy reference is not 1.
        /// </summary>
        private static void WriteFirstResultData(KeyValuePair<int, KeyValuePair<int, int>> sup,
            ISifResultWriter sifResultWriter, IMapFileInterpreter mapFileInterpreter, IResultDataAdministrator resultFileAdm)
        {
            WriteRsuptran writeRsuptran = new WriteRsuptran();
            writeRsuptran.Write(sup, sifResultWriter, mapFileInterpreter);

            resultFileAdm.WriteRdresrefAndTdresref(sifResultWriter);
            // Example: sup = (5, (1, 200)) has hierarchy reference 1, so it gets no RBLODCMB; sup
            // = (6, (3, 200)) gets one.
            if (sup.Value.Key != 1)
            {
                resultFileAdm.WriteDataTypeRblodcmb(sup, sifResultWriter, mapFileInterpreter);
            }

            // Each of the four card names is passed along with the shared MissingConversions
            // collection. This is the same collection CheckMissingConversions prints after all
            // passes.
            WriteElementResultDataHelpersStatic.CheckForMissingConversions("RSUPTRAN", resultFileAdm.MissingConversions);
            WriteElementResultDataHelpersStatic.CheckForMissingConversions("RDRESREF", resultFileAdm.MissingConversions);
            WriteElementResultDataHelpersStatic.CheckForMissingConversions("TDRESREF", resultFileAdm.MissingConversions);
            WriteElementResultDataHelpersStatic.CheckForMissingConversions("RBLODCMB", resultFileAdm.MissingConversions);


        }

        /// <summary>
        /// The order inside a pass is fixed: node results, then summed load/mass/reaction data,
        /// then element results.
        /// </summary>
        private static void SuperElementResultIterator(KeyValuePair<int, KeyValuePair<int, int>> sup,
            StreamWriter logFile, object thisLock, int numberOfResultCases, IMapFileInterpreter mapFileInterpreter,
            ISifResultModelFileAdapter modelFileAdapter, INodeResultDataAdministrator adminNodeResultData,
            IElementResultDataAdministrator adminElementResultData, ISifResultWriter sifResultWriter)
        {
            NodeResultData(sup, numberOfResultCases, mapFileInterpreter, modelFileAdapter, adminNodeResultData,
                sifResultWriter);

            RsumResultData(sup, logFile, thisLock, mapFileInterpreter, adminNodeResultData, sifResultWriter);

            ElementResultData(sup, numberOfResultCases, mapFileInterpreter, modelFileAdapter, adminElementResultData,
                sifResultWriter);
        }

        /// <summary>
        /// Writes node result values and their descriptors. RDMLFACT is written whenever node
        /// results are present. The RVNOD, RDNOD and reaction cards need the super-element in both
        /// NodeMap and ElementMap plus a transformation entry; without these the method stops after
        /// RDMLFACT.
        /// </summary>
        private static void NodeResultData(KeyValuePair<int, KeyValuePair<int, int>> sup, int numberOfResultCases,
            IMapFileInterpreter mapFileInterpreter, ISifResultModelFileAdapter modelFileAdapter,
            INodeResultDataAdministrator adminNodeResultData, ISifResultWriter sifResultWriter)
        {
            if (adminNodeResultData.NodeResultPresent)
            {
                WriteNodeResultData writeNodeResultData = new WriteNodeResultData();

                // Each set is new per super-element. The same instance goes to value writers and
                // then to the matching RDNOD call, so the call order below matters.
                SortedSet<int> doReadRvnodWithEqualNumberOfLines = new SortedSet<int>();
                SortedSet<int> doClearValuesInRnodres = new SortedSet<int>();
                SortedSet<int> doReadMemberReactionData = new SortedSet<int>();

                writeNodeResultData.WriteRdmlfact(numberOfResultCases, sifResultWriter, adminNodeResultData, doReadRvnodWithEqualNumberOfLines, false);

                int superElement = sup.Key;

                if (mapFileInterpreter.NodeMap.TryGetValue(superElement,
                        out SortedDictionary<int, KeyValuePair<int, int>> map) &&
                    mapFileInterpreter.ElementMap.ContainsKey(superElement))
                {
                    // Built from this super-element's node map and shared by every node writer
                    // below.
                    SortedDictionary<int, int> localToGlobalMap = CreateLocalToGlobalMap(map);
                    if (mapFileInterpreter.TransformationMap.TryGetValue(superElement,
                        out IResultTransformation resultTransformation))
                    {
                        if (adminNodeResultData.WriteRvnodacc)
                        {
                            writeNodeResultData.WriteRvnod(numberOfResultCases, "RVNODACC", sifResultWriter,
                                adminNodeResultData, localToGlobalMap, resultTransformation,
                                doReadRvnodWithEqualNumberOfLines, false);
                        }
                        if (adminNodeResultData.WriteRvnoddis)
                        {
                            writeNodeResultData.WriteRvnod(numberOfResultCases, "RVNODDIS", sifResultWriter,
                                adminNodeResultData, localToGlobalMap, resultTransformation,
                                doReadRvnodWithEqualNumberOfLines, false);
                        }
                        if (adminNodeResultData.WriteRvnodvel)
                        {
                            writeNodeResultData.WriteRvnod(numberOfResultCases, "RVNODVEL", sifResultWriter,
                                adminNodeResultData, localToGlobalMap, resultTransformation,
                                doReadRvnodWithEqualNumberOfLines, false);
                        }
                        // RDNODRES follows all requested RVNOD cards and receives the same set
                        // those calls were given.
                        writeNodeResultData.WriteRdnod("RDNODRES", sifResultWriter,
                            adminNodeResultData, doReadRvnodWithEqualNumberOfLines, true);

                        if (adminNodeResultData.WriteRvnodrea)
                        {
                            // The reaction writer is given two sets. The RDNODBOC and RDNODREA
                            // descriptor calls then receive one each.
                            writeNodeResultData.WriteRvnodrea(sifResultWriter, localToGlobalMap, modelFileAdapter, adminNodeResultData, resultTransformation, doReadMemberReactionData, doClearValuesInRnodres);

                            writeNodeResultData.WriteRdnod("RDNODBOC", sifResultWriter, adminNodeResultData, doReadMemberReactionData, true);
                            writeNodeResultData.WriteRdnod("RDNODREA", sifResultWriter, adminNodeResultData, doClearValuesInRnodres, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes summed cards when any is requested and a transformation exists for the
        /// super-element. RSUMLOAD and RSUMREAC get int-keyed dictionaries for the log output.
        /// RSUMMASS gets null and is written only for hierarchy reference 1.
        /// </summary>
        private static void RsumResultData(KeyValuePair<int, KeyValuePair<int, int>> sup, StreamWriter logFile, object thisLock,
            IMapFileInterpreter mapFileInterpreter, INodeResultDataAdministrator adminNodeResultData, ISifResultWriter sifResultWriter)
        {
            if (adminNodeResultData.WriteRsumload || adminNodeResultData.WriteRsummass || adminNodeResultData.WriteRsumreac)
            {
                if (mapFileInterpreter.TransformationMap.TryGetValue(sup.Key, out IResultTransformation resultTransformation))
                {
                    SortedDictionary<int, double[]> differenceDisplayRsumload = new SortedDictionary<int, double[]>();
                    SortedDictionary<int, double[]> differenceDisplayRsumreac = new SortedDictionary<int, double[]>();

                    WriteRsumResultData writeRsumResultData = new WriteRsumResultData();
                    if (adminNodeResultData.WriteRsumload)
                    {
                        writeRsumResultData.WriteRsum("RSUMLOAD", sifResultWriter, adminNodeResultData, resultTransformation, true, differenceDisplayRsumload);
                    }
                    if ((sup.Value.Key == 1) && adminNodeResultData.WriteRsummass)
                    {
                        writeRsumResultData.WriteRsum("RSUMMASS", sifResultWriter, adminNodeResultData, resultTransformation, true, null);
                    }
                    if (adminNodeResultData.WriteRsumreac)
                    {
                        writeRsumResultData.WriteRsum("RSUMREAC", sifResultWriter, adminNodeResultData, resultTransformation, true, differenceDisplayRsumreac);
                    }
                    // The log tables are written even when only one dictionary has entries; an
                    // empty dictionary just skips its section.
                    WriteRsumsForLogFile(logFile, thisLock, differenceDisplayRsumload, differenceDisplayRsumreac);
                }
            }
        }

        /// <summary>
        /// Prints up to three tables, each under the shared lock: loads, reactions, and their
        /// difference.
        /// </summary>
        private static void WriteRsumsForLogFile(StreamWriter logFile, object thisLock,
            SortedDictionary<int, double[]> rsumload, SortedDictionary<int, double[]> rsumreac)
        {
            if (rsumload.Count > 0)
            {
                lock (thisLock)
                {
                    WriteRsumreacDataType.WriteRsumloadHeading(logFile);
                    foreach (KeyValuePair<int, double[]> load in rsumload)
                    {
                        WriteRsumreacDataType.WriteRsum(load.Key, load.Value, logFile);
                    }
                }
            }

            if (rsumreac.Count > 0)
            {
                lock (thisLock)
                {
                    WriteRsumreacDataType.WriteRsumreacHeading(logFile);
                    foreach (KeyValuePair<int, double[]> reac in rsumreac)
                    {
                        WriteRsumreacDataType.WriteRsum(reac.Key, reac.Value, logFile);
                    }
                }
            }

            // The difference table needs both dictionaries to be non-empty and prints only keys
            // present in both. With load keys {1, 2} and reaction keys {2, 3}, only key 2 appears.
            if (rsumload.Count > 0 && rsumreac.Count > 0)
            {
                lock (thisLock)
                {
                    WriteRsumreacDataType.WriteRsumDiffHeading(logFile);
                    foreach (KeyValuePair<int, double[]> reac in rsumreac)
                    {
                        if (rsumload.TryGetValue(reac.Key, out double[] load))
                        {
                            WriteRsumreacDataType.WriteRsumDiff(reac.Key, load, reac.Value, logFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes element result values and then their descriptors, but only for a super-element
        /// found in ElementMap and TransformationMap; otherwise nothing is written. Prepare
        /// receives the RDIELCOR set before any values are written.
        /// </summary>
        private static void ElementResultData(KeyValuePair<int, KeyValuePair<int, int>> sup, int numberOfResultCases,
            IMapFileInterpreter mapFileInterpreter, ISifResultModelFileAdapter modelFileAdapter,
            IElementResultDataAdministrator adminElementResultData, ISifResultWriter sifResultWriter)
        {
            if (adminElementResultData.ElementResultPresent)
            {
                int superElement = sup.Key;

                if (mapFileInterpreter.ElementMap.TryGetValue(superElement,
                        out SortedDictionary<int, KeyValuePair<int, int>> map) &&
                    mapFileInterpreter.ElementMap.ContainsKey(superElement))
                {
                    SortedDictionary<int, int> localToGlobalMap = CreateLocalToGlobalMap(map);
                    if (mapFileInterpreter.TransformationMap.TryGetValue(superElement,
                        out IResultTransformation resultTransformation))
                    {
                        // Four fresh sets per super-element, each handed to one RD descriptor call
                        // at the end.
                        var doReadRdieltypWithLessThanOrEqual4 = new SortedSet<int>();
                        var doReadRvforcesWithLessThanOrEqual4 = new SortedSet<int>();
                        var doReadRstrainWithLessThanOrEqual25 = new SortedSet<int>();
                        var doReadStressRstrainWithLessThanOrEqual25 = new SortedSet<int>();

                        WriteElementResultData writeElementResultData = new WriteElementResultData(superElement);
                        writeElementResultData.Prepare(modelFileAdapter, adminElementResultData, resultTransformation,
                            localToGlobalMap, doReadRdieltypWithLessThanOrEqual4);
                        if (adminElementResultData.WriteRvforces)
                        {
                            writeElementResultData.WriteRvforces(numberOfResultCases, sifResultWriter,
                                adminElementResultData, resultTransformation, localToGlobalMap,
                                doReadRvforcesWithLessThanOrEqual4, false);
                        }
                        if (adminElementResultData.WriteRvstrain)
                        {
                            throw new NotImplementedException("NotImplementedException -- SuperElementResultDriver.ElementResultData -- RVSTRAIN is not implemented");
                        }
                        if (adminElementResultData.WriteRvstress)
                        {
                            // SequentialBlockRead is checked before RowMajorOrder, so it wins when
                            // both are true. This branch also receives the raw element map instead
                            // of the inverted one.
                            if (SuperElementResultOperation.SequentialBlockRead)
                            {
                                writeElementResultData.WriteRvstressRvstrainSequentialRead("RVSTRESS",
                                    sifResultWriter, modelFileAdapter, adminElementResultData, resultTransformation,
                                    map, doReadStressRstrainWithLessThanOrEqual25);
                            }
                            else if (SuperElementResultOperation.RowMajorOrder)
                            {
                                writeElementResultData.WriteRvstressRvstrainRowMajor("RVSTRESS", sifResultWriter,
                                    modelFileAdapter, adminElementResultData, resultTransformation, localToGlobalMap,
                                    doReadStressRstrainWithLessThanOrEqual25, false);
                            }
                            else
                            {
                                writeElementResultData.WriteRvstressRvstrainColMajor("RVSTRESS", sifResultWriter,
                                    modelFileAdapter, adminElementResultData, resultTransformation, localToGlobalMap,
                                    doReadStressRstrainWithLessThanOrEqual25, false);
                            }
                        }
                        // Descriptors follow all value writers: RDPOINTS, then RDIELCOR, RDFORCES,
                        // RDSTRAIN and RDSTRESS, each with its set.
                        writeElementResultData.WriteRdpoints(sifResultWriter, adminElementResultData, localToGlobalMap);
                        writeElementResultData.WriteRdTypes("RDIELCOR", sifResultWriter, adminElementResultData, doReadRdieltypWithLessThanOrEqual4, true);
                        writeElementResultData.WriteRdTypes("RDFORCES", sifResultWriter, adminElementResultData,
                            doReadRvforcesWithLessThanOrEqual4, true);
                        writeElementResultData.WriteRdTypes("RDSTRAIN", sifResultWriter, adminElementResultData,
                            doReadRstrainWithLessThanOrEqual25, true);
                        writeElementResultData.WriteRdTypes("RDSTRESS", sifResultWriter, adminElementResultData,
                            doReadStressRstrainWithLessThanOrEqual25, true);
                    }
                }
            }
        }

        /// <summary>
        /// Inverts a map by making each inner pair's key the new key and the outer key its value;
        /// the inner pair's second number is dropped. Example: {10: (3, 7), 11: (4, 7)} becomes {3:
        /// 10, 4: 11}. A repeated inner key makes Add throw ArgumentException.
        /// </summary>
        private static SortedDictionary<int, int> CreateLocalToGlobalMap(SortedDictionary<int, KeyValuePair<int, int>> map)
        {
            SortedDictionary<int, int> localToGlobalMap = new SortedDictionary<int, int>();
            foreach (KeyValuePair<int, KeyValuePair<int, int>> pair in map)
            {
                localToGlobalMap.Add(pair.Value.Key, pair.Key);
            }
            return localToGlobalMap;
        }

        /// <summary>
        /// In-memory path. The whole result file is read into card groups first, so memory use
        /// grows with file size, and all later steps work on that list.
        /// </summary>
        private static void SuperElementResultInMemory(StreamWriter logFile,
            ICommandLineArgumentInterpreter commandLineArgumentInterpreter, IMapFileInterpreter mapFileInterpreter)
        {
            List<List<ISifCard>> data =
                ResultFileReaderFactory.Create(commandLineArgumentInterpreter.ResultFile).Read(false, false);

            // The optional copy is written before any conversion, from the cards exactly as read.
            if (commandLineArgumentInterpreter.WriteResultFileCopyOn)
            {
                WriteResultCopyFile(commandLineArgumentInterpreter.ResultCopySifFile, data);
            }

            // Create must run on the read data before ResultFileWriter.Write uses the adapter.
            ResultDataAdapter resultDataAdapter = new ResultDataAdapter(commandLineArgumentInterpreter.ResultFile);
            resultDataAdapter.Create(data, true);

            ResultFileWriter resultFileWriter = new ResultFileWriter(commandLineArgumentInterpreter, logFile);
            resultFileWriter.Write(mapFileInterpreter, resultDataAdapter);

            // Each entry is logged with the first element of its int array as the occurrence
            // count.
            if (resultDataAdapter.DataTypesReadAndHandled.Count > 0)
            {
                logFile.WriteLine("Write data groups that are not implemented");
                foreach (KeyValuePair<string, int[]> dataTypePair in resultDataAdapter.DataTypesReadAndHandled)
                {
                    logFile.WriteLine("Data group: " + dataTypePair.Key + "       Number of occurrences: " + dataTypePair.Value[0].ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Writes every card of every group, in read order, to resultCopyFile with ".txt" appended.
        /// For "copy.sif" the file is "copy.sif.txt", resolved to a full path against the current
        /// directory.
        /// </summary>
        private static void WriteResultCopyFile(string resultCopyFile, List<List<ISifCard>> data)
        {
            resultCopyFile = resultCopyFile + ".txt";
            SifWriter sifCopy = new SifWriter(new StreamWriter(new FileInfo(resultCopyFile).FullName).BaseStream);

            foreach (List<ISifCard> cards in data)
            {
                foreach (ISifCard card in cards)
                {
                    sifCopy.WriteCard(card, false);
                }
            }

            // Flush runs before Close so buffered cards reach the file.
            sifCopy.Flush();
            sifCopy.Close();
        }
    }
}
