/*
 * Builds model file adapters. GetIndexedModelBase also checks that the file exists, picks the file
 * type from the extension, runs CreateModel, and returns the adapter only when the run code is 0.
 * Otherwise it throws.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System.Globalization;
using System.IO;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Invoke to make an instance.
    /// </summary>
    public static class SifModelFileAdapterFactory 
    {
        /// <summary>
        /// Invoke to make an instance.
        /// </summary>
        public static ISifModelFileAdapter Create(string userFolder, FileInfo modelFileInfo ,int maxNumberOfSetsInBuffer, bool processSelectedDataTypes, SifFileType modelFileType)
        {
            return new SifModelFileAdapter(userFolder, modelFileInfo, maxNumberOfSetsInBuffer, processSelectedDataTypes, modelFileType);
        }

        /// <summary>
        /// All data types, one data set a buffer.
        /// </summary>
        public static ISifModelFileAdapter Create(string userFolder, FileInfo modelFileInfo, SifFileType modelFileType)
        {
            // Uses a buffer of one set and processes all data types.
            return Create(userFolder, modelFileInfo, 1, false, modelFileType);
        }

        /// <summary>
        /// Invoke to make an instance.
        /// </summary>
        public static ISifModelFileAdapter GetIndexedModelBase(FileInfo fileInfo, string userFolder, int maxNumberOfSetsInBuffer, bool processSelectedDataTypes)
        {
            // Checked before any adapter is constructed, so a missing file creates nothing under
            // the user folder.
            if (!fileInfo.Exists) throw new FileNotFoundException("SifModelFileAdapterFactory.GetIndexedModelBase -- File not found: " + fileInfo.Name.ToString(CultureInfo.InvariantCulture));
            // The extension is upper-cased, so "model.sin" and "MODEL.SIN" both give SinType. Any
            // other extension is resolved by StaticHelper.GetSifFileType.
            var result = Create(userFolder, fileInfo, maxNumberOfSetsInBuffer, processSelectedDataTypes, fileInfo.Extension.ToUpperInvariant() == ".SIN" ?  SifFileType.SinType : StaticHelper.GetSifFileType(fileInfo));
            var runCode = result.CreateModel(processSelectedDataTypes);
            if (runCode == 0)
            {
                return result;
            }

            // The non-zero run code is put into the exception message.
            throw new System.Exception("SifModelFileAdapterFactory.GetIndexedModelBase -- Error: " + runCode.ToString(CultureInfo.InvariantCulture));
        }
    }
}
