using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.TensionCompression.Library
{
    /// <summary>
    /// Splits a FEM file into one model file, "TC_0…T…", and one load file per requested load case,
    /// "TC_&lt;n&gt;…L…". Loads for other cases go to an extra "TC_0…L…" file.
    /// </summary>
    public class ReadAndSplitFemFile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadAndSplitFemFile"/> class.
        /// </summary>
        public ReadAndSplitFemFile(InterpretControlData inputControlData)
        {
            // Get the information from the input
            FolderPath = inputControlData.FolderPath;
            MasterFemFile = inputControlData.MasterFemFile;
            LoadCases = inputControlData.LoadCases;
            if (LoadCases == null)
            {
                // LoadCases is null when no TCLOADCASES line was given.
                throw new NullReferenceException("No load cases are set");
            }
            
            // Create FileInfo objects
            InputFemFile = new FileInfo(Path.Combine(FolderPath, MasterFemFile));

            // Initialize TensionCompressionAnalysis
            TensionCompressionAnalysis = false;

            // Build Names for split files
            ExtractSifFilePrefix extractFilePrefix = new ExtractSifFilePrefix(MasterFemFile);
            ModelPrefix = extractFilePrefix.FileNamePrefix;
            ModelNumber = extractFilePrefix.FileNameNumber;
            if (ModelPrefix.Contains("MRG_"))
            {
                // Only a leading "MRG_" is expected here. Remove(0, 4) drops the first four
                // characters wherever "MRG_" appears in the prefix.
                ModelPrefix = ModelPrefix.Remove(0, "MRG_".Length);
                IsMerged = true;
            }
            // These names use the prefix without "MRG_". The TC_ file names built later use
            // MasterFemFile and so keep "MRG_".
            LoadFileName = ModelPrefix + "L" + ModelNumber + ".FEM";
            ModelFileName = ModelPrefix + "T" + ModelNumber + ".FEM";
            if (String.IsNullOrEmpty(inputControlData.SinFileName))
            {
                ResultFileName = ModelPrefix + "R" + ModelNumber + ".SIN";
            }
            else
            {
                ResultFileName = inputControlData.SinFileName;
            }
        }

        public string LoadFileName { get; private set; }

        public string ModelFileName { get; private set; }

        public string ResultFileName { get; private set; }

        public FileInfo InputFemFile { get; private set; }

        public string FolderPath { get; private set; }

        public string MasterFemFile { get; private set; }

        public FileInfo AdditionalLoadFile { get; private set; }

        /// <summary>
        /// Gets the load cases.
        /// </summary>
        /// <value>The load cases.</value>
        public List<int> LoadCases { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [tension compression analysis].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [tension compression analysis]; otherwise, <c>false</c>.
        /// </value>
        public bool TensionCompressionAnalysis { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [standard linear analysis].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [standard linear analysis]; otherwise, <c>false</c>.
        /// </value>
        public bool StandardLinearAnalysis { get; private set; }

        /// <summary>
        /// Gets the model file.
        /// </summary>
        /// <value>The model file.</value>
        public FileInfoAndSifWriter TheOutputModelFile { get; private set; }

        /// <summary>
        /// Gets the load files.
        /// </summary>
        /// <value>The load files.</value>
        public Dictionary<int, FileInfoAndSifWriter> LoadInputFiles { get; private set; }        

        public SortedDictionary<int, string> ResultOutputFiles { get; private set; }

        public bool IsMerged { get; set; }

        public string ModelNumber { get; private set; }
        public string ModelPrefix { get; private set; }

        private SifCard Ident { get; set; }

        private SifWriter AdditionalLoadFileWriter { get; set; }

        /// <summary>
        /// Executes the split.
        /// </summary>
        public void ExecuteSplit()
        {
            // This must be called once. A second call reopens the writers and adds the same load
            // cases again, and the Add then throws on the duplicate keys.
            if (InputFemFile.Exists)
            {
                OpenTheOutputFiles();
                ReadInputFileAndCreateOutputFiles();
            }
            else
            {
                throw new FileNotFoundException(InputFemFile.FullName);
            }
        }        

        /// <summary>
        /// Opens the output files.
        /// </summary>
        public void OpenTheOutputFiles()
        {
            ExtractSifFilePrefix extractFilePrefix = new ExtractSifFilePrefix(MasterFemFile);
            
            // Build common name
            string commonFileName = extractFilePrefix.FileNamePrefix + "T" + extractFilePrefix.FileNameNumber;
            
            // Build File Name from template constants
            string modelFilename = "TC_0" + commonFileName + ".FEM";
            FileInfo modelFileInfo = new FileInfo(Path.Combine(FolderPath,modelFilename));
            // The writer stays open until FlushAndCloseAllFiles. If anything throws in between,
            // the file handles stay open.
            SifWriter modelSifWriter = new SifWriter(File.Create(modelFileInfo.FullName));
            TheOutputModelFile = new FileInfoAndSifWriter(commonFileName, modelFileInfo, modelSifWriter);

            BuildLoadInputFiles();

            BuildResultOutputFiles();
        }

        /// <summary>
        /// Builds the load input files.
        /// </summary>
        public void BuildLoadInputFiles()
        {
            ExtractSifFilePrefix extractFilePrefix = new ExtractSifFilePrefix(MasterFemFile);

            // Build common name
            string commonFileName = extractFilePrefix.FileNamePrefix + "L" + extractFilePrefix.FileNameNumber;

            // A duplicate load case in the list makes Add throw ArgumentException.
            LoadInputFiles = new Dictionary<int, FileInfoAndSifWriter>(LoadCases.Count);
            foreach (var loadCase in LoadCases)
            {
                // Build File Name from template constants
                string loadFileName = "TC_" + loadCase.ToString(System.Globalization.CultureInfo.InvariantCulture) + commonFileName + ".FEM";
                FileInfo currentFileInfo = new FileInfo(Path.Combine(FolderPath, loadFileName));
                SifWriter sifWriter = new SifWriter(File.Create(currentFileInfo.FullName));
                LoadInputFiles.Add(loadCase, new FileInfoAndSifWriter(commonFileName, currentFileInfo, sifWriter));
            }
        }

        /// <summary>
        /// Builds the result output files.
        /// </summary>
        public void BuildResultOutputFiles()
        {
            ExtractSifFilePrefix extractFilePrefix = new ExtractSifFilePrefix(MasterFemFile);

            // Build common name
            string commonFileName = extractFilePrefix.FileNamePrefix + "R" + extractFilePrefix.FileNameNumber;

            ResultOutputFiles = new SortedDictionary<int, string>();
            foreach (var loadCase in LoadCases)
            {
                // Build File Name from template constants
                string resultFileName = "TC_" + loadCase.ToString(System.Globalization.CultureInfo.InvariantCulture) + commonFileName + ".SIN";
                ResultOutputFiles.Add(loadCase, resultFileName);
            }
        }
        
        /// <summary>
        /// Reads the input file and create output files.
        /// </summary>
        public void ReadInputFileAndCreateOutputFiles()
        {
            SifReader sifReader = new SifReader(File.OpenRead(InputFemFile.FullName));
            SifCard card = sifReader.ReadCard();

            while (card != null)
            {
                // Contains matches substrings, so any ident that contains these words, not only an
                // exact match, is sent to every file.
                if (card.Ident.Contains("IDENT") || card.Ident.Contains("IEND") || card.Ident.Contains("DATE") || card.Ident.Contains("TEXT"))
                {
                    // Copy to all output files
                    // Copy ident to temp var
                    if (card.Ident.Contains("IDENT"))
                    {
                        // IDENT must come before any load that goes to no chosen case, because the
                        // extra load file is headed with this card. If it is still null, a null
                        // card is written.
                        Ident = card;
                    }
                    CopyDataToAllFiles(card);
                    if (card.Ident.Contains("IEND"))
                    {
                        // Copy to Additional load file if needed
                        if (StandardLinearAnalysis)
                        {
                            // IEND reaches the extra load file only if that file is already open.
                            // Loads that arrive after IEND are written past the terminator.
                            AdditionalLoadFileWriter.WriteCard(card);
                        }
                    }

                }
                else if (SifCardTypes.IsModelType(card))
                {
                    // Copy to model output file
                    CopyDataToModelFile(card);
                    // The ident is compared with case, while the card type tests ignore case.
                    // Lowercase "gelmnt1" is copied but not checked.
                    if (card.Ident == "GELMNT1") { 
                        if (SifCardModifier.IsTensionCompression(card) && TensionCompressionAnalysis == false)
                            TensionCompressionAnalysis = true;
                    }
                }
                else if (SifCardTypes.IsLoadType(card))
                {
                    CopyDataToLoadFile(card);
                }
                card = sifReader.ReadCard();
            }
            // The reader is closed only after the writers. An exception while reading leaves all
            // of them open.
            FlushAndCloseAllFiles();
            sifReader.Close();
        }

        /// <summary>
        /// Flushes the and close all files.
        /// </summary>
        public void FlushAndCloseAllFiles()
        {
            // Model File
            TheOutputModelFile.TheSifWriter.Flush();
            TheOutputModelFile.TheSifWriter.Close();
            // Load Files
            foreach(var item in LoadInputFiles)
            {
                item.Value.TheSifWriter.Flush();
                item.Value.TheSifWriter.Close();
            }
            //Eventually the Standard Linear Analysis File
            if (StandardLinearAnalysis)
            {
                AdditionalLoadFileWriter.Flush();
                AdditionalLoadFileWriter.Close();
            }            
        }

        /// <summary>
        /// Copies the data to all files.
        /// </summary>
        /// <param name="sifCard">The sif card.</param>
        private void CopyDataToAllFiles(SifCard sifCard)
        {
            // Model File
            TheOutputModelFile.TheSifWriter.WriteCard(sifCard);

            // Load Files
            foreach(var item in LoadInputFiles)
            {
                item.Value.TheSifWriter.WriteCard(sifCard);
            }
        }

        /// <summary>
        /// Copies the data to model file.
        /// </summary>
        /// <param name="sifCard">The sif card.</param>
        private void CopyDataToModelFile(SifCard sifCard)
        {
            // Model File
            TheOutputModelFile.TheSifWriter.WriteCard(sifCard);            
        }

        /// <summary>
        /// Copies the data to load file.
        /// </summary>
        /// <param name="sifCard">The sif card.</param>
        private void CopyDataToLoadFile(SifCard sifCard)
        {
            // Load Files
            FileInfoAndSifWriter loadFile;
            // A load card for a chosen case is renumbered to 1, so each split load file holds a
            // single case numbered 1.
            if (LoadInputFiles.TryGetValue(sifCard.GetLoadCaseNumber(), out loadFile))
            {
                sifCard.SetLoadCaseNumber(1);                
                loadFile.TheSifWriter.WriteCard(sifCard);
            }
            else
            {
                // The extra load file is opened lazily by the first load card whose case was not
                // chosen.
                if (StandardLinearAnalysis == false)
                {
                    ExtractSifFilePrefix extractFilePrefix = new ExtractSifFilePrefix(MasterFemFile);

                    // Build common name
                    string commonFileName = extractFilePrefix.FileNamePrefix + "L" + extractFilePrefix.FileNameNumber;
                    // Build File Name from template constants
                    string femFileName = "TC_0" + commonFileName + ".FEM";
                    AdditionalLoadFile = new FileInfo(Path.Combine(FolderPath, femFileName));
                    AdditionalLoadFileWriter = new SifWriter(File.Create(AdditionalLoadFile.FullName));
                    // Write Ident
                    AdditionalLoadFileWriter.WriteCard(Ident);                    
                    StandardLinearAnalysis = true;
                }

                // Add the SifCard to the other linear analysis load files
                if (StandardLinearAnalysis == true)
                {
                    AdditionalLoadFileWriter.WriteCard(sifCard);
                }
            }
        }
    }
}
