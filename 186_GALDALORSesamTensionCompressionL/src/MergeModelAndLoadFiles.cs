/*
 * Builds a merged FEM file in FolderPath. It copies every card of the model file, then the load
 * file's cards except IDENT and IEND, and finally the model's IEND card, so the result holds one
 * header and one terminator. The load file name is derived from the model name by
 * TensionCompressionHelper. Execute drives both transfer methods, which share the open
 * MasterFileWriter and the TheEnd card.
 */
using System;
using System.IO;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.TensionCompression.Library
{
    public class MergeModelAndLoadFiles
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MergeModelAndLoadFiles"/> class.
        /// </summary>
        public MergeModelAndLoadFiles(InterpretControlData controlData)
        {
            FemFileName=controlData.FemFileName;
            FolderPath = controlData.FolderPath;
        }
        public string MasterFileName { get; private set; }

        private string FemFileName { get; set; }

        private string FolderPath { get; set; }

        private SifWriter MasterFileWriter { get; set; }

        private SifCard TheEnd { get; set; }

        /// <summary>
        /// Returns false without creating anything when either input file is missing; true means
        /// the merged file was written and closed.
        /// </summary>
        public bool Execute()
        {
            bool success = false;
            FileInfo modelFile = new FileInfo(Path.Combine(FolderPath, FemFileName));
            if (modelFile.Exists)
            {

                string loadFileName = TensionCompressionHelper.GetLoadFileName(FemFileName);
                                
                FileInfo loadFile = new FileInfo(Path.Combine(FolderPath,loadFileName));

                if(loadFile.Exists)
                {
                    success = true;
                    // e.g. model "ABC1.FEM" gives "MRG_ABC1.FEM", the prefix that
                    // ReadAndSplitFemFile later strips when naming split files.
                    MasterFileName = "MRG_" + FemFileName;
                    FileInfo masterFile = new FileInfo(Path.Combine(FolderPath, MasterFileName));
                    // File.Create truncates any existing file, so no old bytes remain after the
                    // new content.
                    MasterFileWriter  = new SifWriter(File.Create(masterFile.FullName));
                    // The model pass must run first because it sets TheEnd, which is written after
                    // the load cards.
                    TransferModelData(modelFile);
                    TransferLoadData(loadFile);
                    if (TheEnd != null)
                    {
                        MasterFileWriter.WriteCard(TheEnd);
                    }
                    MasterFileWriter.Flush();
                    MasterFileWriter.Close();

                }
            }
            return success;
        }

        private void TransferModelData(FileInfo femFileInfo)
        {
            SifReader sifModelReader = new SifReader(File.OpenRead(femFileInfo.FullName));
            SifCard card = sifModelReader.ReadCard();
            TheEnd = null;
            while(card!=null)
            {
                // IEND is held back instead of written so that the load cards can follow it; if
                // several IEND cards appear, only the last one is kept.
                if (card.Ident.ToUpperInvariant() != "IEND")
                {
                    MasterFileWriter.WriteCard(card);
                }
                else
                {
                    TheEnd = card;
                }
                card = sifModelReader.ReadCard();
            }
            sifModelReader.Close();
        }

        private void TransferLoadData(FileInfo loadFileInfo)
        {
            SifReader sifLoadReader = new SifReader(File.OpenRead(loadFileInfo.FullName));
            SifCard card = sifLoadReader.ReadCard();
            while (card != null)
            {
                // The load file's own IDENT and IEND are dropped so that only the model's header
                // and terminator remain.
                if (card.Ident.ToUpperInvariant() != "IDENT" && card.Ident.ToUpperInvariant() != "IEND")
                {
                    MasterFileWriter.WriteCard(card);
                }                
                card = sifLoadReader.ReadCard();
            }
            sifLoadReader.Close();
        }
    }
}
