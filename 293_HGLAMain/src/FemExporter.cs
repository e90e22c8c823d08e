/*
 * Writes FEM card data to a sequential SIF file, then rewrites the file's last line so it ends
 * with one fixed IEND record. It also writes a text list of node coordinates. ExportFemFile copies
 * cards straight into the target. ExportFemFile_WORKAROUND first stages them in a direct-access
 * file with a .SIN extension, then copies that file into the target. Both close their SIF files
 * before UpdateFEMFileIend reopens the path as text.
 */
namespace HGLA.Main
{
    using System;
    using System.Collections.Generic;
    using GALDALOR.Sesam.Commons.IO.SifLib;
    using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads;
    using GALDALOR.Sesam.Commons.IO.SifLib.IO;
    using GALDALOR.Sesam.TextLogger;
    using HGLA.Base.Geometry;
    using HGLA.FE.ObjectModel;
    using HGLA.FE.ObjectModel.Geometry;
    using System.IO;

    public class FemExporter
    {
        public static void ExportFemFile(string filePath, IHasFemCards cardSource)
        {
            Logger.Info(null, "{EXPORTING FEM FILE} " + filePath);

            SifStreamFactory streamFactory = SifStreamFactory.GetInstance();
            SequentiaAccessFile file = streamFactory.NewSequential(filePath);
            IWriteStream writer = streamFactory.AquireWriter(file);

            // Closing before UpdateFEMFileIend puts all card output on disk before that method
            // reads and replaces the file.
            cardSource.CopyTo(writer);
            file.Close();

            UpdateFEMFileIend(filePath);
            Logger.Info(null, "{EXPORTED FEM SUCCESSFULLY} to " + filePath);
        }

        public static void ExportFemFile_WORKAROUND(string filePath, IHasFemCards cardSource)
        {
            Logger.Info(null, "{EXPORTING FEM FILE} " + filePath);

            SifStreamFactory streamFactory = SifStreamFactory.GetInstance();

            string tempFilePath = Path.ChangeExtension(filePath, ".SIN");
            DirectAccessFile tempFile = streamFactory.NewDirectAccess(tempFilePath);
            IWriteStream tempWriter = streamFactory.AquireWriter(tempFile);
            cardSource.CopyTo(tempWriter);
            tempFile.Close();

            // The staged file is reopened for reading, and its cards are copied in stream order
            // into the new sequential file.
            tempFile = streamFactory.OpenDirectAccess(tempFilePath, false);
            SequentiaAccessFile file = streamFactory.NewSequential(filePath);
            IReadStream reader = streamFactory.AquireReader(tempFile);
            IWriteStream writer = streamFactory.AquireWriter(file);

            reader.CopyTo(writer);
            tempFile.Close();
            file.Close();

            UpdateFEMFileIend(filePath);
            Logger.Info(null, "{EXPORTED FEM SUCCESSFULLY} to " + filePath);
        }

        /// <summary>
        /// Copies every line unchanged into a sibling "&lt;name&gt;_temp" file except the last one.
        /// That last line becomes the fixed IEND line if it already starts with IEND; otherwise it
        /// is kept and the IEND line is appended. An empty or missing path is skipped. An existing
        /// empty file stays empty because the loop never runs.
        /// </summary>
        private static void UpdateFEMFileIend(string fileName)
        {
            if (fileName == "")
                return;
            if (!File.Exists(fileName))
                return;

            string updateedIendFileName = fileName + "_temp";
            StreamReader sr = new StreamReader(fileName);
            StreamWriter sw = new StreamWriter(updateedIendFileName, false);
            while (!sr.EndOfStream)
            {
                string lastOfStr = (sr.ReadLine());
                // EndOfStream right after ReadLine marks the line just read as the last. For
                // example, lines A, B, IEND 1 give A, B and the zeroed IEND, while lines A, B give
                // A, B and the zeroed IEND.
                if (sr.EndOfStream)
                {
                    if (lastOfStr.StartsWith("IEND"))
                        lastOfStr = "IEND      0.00000000E+00  0.00000000E+00  0.00000000E+00  0.00000000E+00";
                    else
                    {
                        sw.WriteLine(lastOfStr);
                        lastOfStr = "IEND      0.00000000E+00  0.00000000E+00  0.00000000E+00  0.00000000E+00";
                    }
                }
                sw.WriteLine(lastOfStr);
            }
            sr.Close();
            sw.Close();
            // The original is deleted first because File.Move fails when the target exists.
            File.Delete(fileName);
            File.Move(updateedIendFileName, fileName);
        }

        public static void ExportNodePositionFile(string filePath, CardsStorage adjustmentsCardSource, FemDataSource model)
        {
            HashSet<long> adjustmentNodes = GetAdjustmentNodes(adjustmentsCardSource);
            SortedDictionary<long, Vector3d> adjustmentPositions = GetAdjustmentPositions(model, adjustmentNodes);
            WriteAdjustmentPositions(filePath, adjustmentPositions);
        }

        private static void WriteAdjustmentPositions(string filePath, SortedDictionary<long, Vector3d> adjustmentPositions)
        {
            // An existing file at this path is overwritten.
            StreamWriter sw = new StreamWriter(filePath);

            foreach (KeyValuePair<long, Vector3d> position in adjustmentPositions)
            {
                sw.WriteLine(string.Format("{0}: {1}", position.Key, position.Value));
            }

            sw.Close();
        }

        /// <summary>
        /// The set keeps a node named by several Bnload cards only once; other card types are
        /// ignored.
        /// </summary>
        private static HashSet<long> GetAdjustmentNodes(CardsStorage adjustmentsCardSource)
        {
            HashSet<long> adjustmentNodes = new HashSet<long>();
            adjustmentsCardSource.ForEachCard(card =>
            {
                Bnload bnload = card as Bnload;
                if (bnload == null)
                    return;
                adjustmentNodes.Add(bnload.Nodeno);
            });
            return adjustmentNodes;
        }

        private static SortedDictionary<long, Vector3d> GetAdjustmentPositions(FemDataSource model, HashSet<long> adjustmentNodes)
        {
            // Keys stay ascending, which is the order the file is written in. Bnload nodes absent
            // from the model are left out, and a repeated node Id in the model makes Add throw.
            SortedDictionary<long, Vector3d> adjustmentNodePositions = new SortedDictionary<long, Vector3d>();
            foreach (Node node in model.Nodes)
            {
                if (!adjustmentNodes.Contains(node.Id))
                    continue;
                adjustmentNodePositions.Add(node.Id, node.Gcoord);
            }
            return adjustmentNodePositions;
        }
    }
}
