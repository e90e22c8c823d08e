/*
 * Wraps a SIF model file adapter that is chosen by file type. CreateModel checks that the model
 * file exists, gets an adapter from the factory and builds its model. The read, count and
 * table-of-contents members then forward to that adapter. Each card name is upper-cased with the
 * invariant culture and trimmed before forwarding, so callers may pass names in any case and with
 * surrounding spaces. All forwarding members other than Close and Dispose need a successful
 * CreateModel first, because they use the adapter without a null check.
 */
using System.Collections.Generic;
using System.IO;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.Data
{
    public class SesamInputDataHandlerCore : ISifModelFileAdapter
    {
        private readonly string _userFolder;
        private readonly string _modelName;
        private ISifModelFileAdapter _sifModelFileAdapter;

        public SesamInputDataHandlerCore(string userFolder, string modelName)
        {
            _userFolder = userFolder;
            _modelName = modelName;
        }

        public int CreateModel()
        {
            // A relative model name resolves against the process's current directory, not the user
            // folder; the user folder only goes to the factory.
            var fileInfo = new FileInfo(_modelName);

            // A missing file returns -1 without creating an adapter, so an adapter from an earlier
            // successful call stays in place.
            if (!fileInfo.Exists) return -1;

            // The .SIN check ignores case, so model.sin and MODEL.SIN both map to SinType; any
            // other extension is resolved by GetSifFileType.
            var fileType = fileInfo.Extension.ToUpperInvariant() == ".SIN" ? CoreDefinitions.SifFileType.SinType : fileInfo.GetSifFileType();

            _sifModelFileAdapter = SifModelFileAdapterFactory.Create(_userFolder, fileInfo, fileType);

            return _sifModelFileAdapter.CreateModel(false);
        }

        /// <summary>
        /// The adapter reads all data types; the flag is not passed on.
        /// </summary>
        public int CreateModel(bool processSelectedDataTypes)
        {
            return CreateModel();
        }

        public long GetCount(string cardName)
        {
            // For example, " beam " becomes "BEAM" before it reaches the adapter.
            return (_sifModelFileAdapter.GetCount(cardName.ToUpperInvariant().Trim()));
        }

        public double[] ReadExt(string cardName, long[] id)
        {
            return (_sifModelFileAdapter.ReadExt(cardName.ToUpperInvariant().Trim(), id));
        }

        public long[] GetTabDimensions(string cardName)
        {
            return (_sifModelFileAdapter.GetTabDimensions(cardName.ToUpperInvariant().Trim()));
        }

        public double[] ReadAllRange(string cardName)
        {
            return (_sifModelFileAdapter.ReadAllRange(cardName.ToUpperInvariant().Trim()));
        }

        public bool ReadText(string cardName, long[] id, out string text)
        {
            return (_sifModelFileAdapter.ReadText(cardName.ToUpperInvariant().Trim(), id, out text));
        }

        public List<ISifCard> ReadText(string cardName, long[] id)
        {
            return (_sifModelFileAdapter.ReadText(cardName.ToUpperInvariant().Trim(), id));
        }

        public List<ISifCard> ReadAll(string cardName, int blockSize = 0)
        {
            return (_sifModelFileAdapter.ReadAll(cardName.ToUpperInvariant().Trim(), blockSize));
        }

        public List<ISifCard> ReadCard(string cardName, long[] id)
        {
            return (_sifModelFileAdapter.ReadCard(cardName.ToUpperInvariant().Trim(), id));
        }

        public void SetFirstTimeReadAll(string cardName)
        {
            _sifModelFileAdapter.SetFirstTimeReadAll(cardName.ToUpperInvariant().Trim());
        }

        public SortedDictionary<string, IDataTypeTableLookUp<int>> TableLookUp => _sifModelFileAdapter.TableLookUp;

        public void WriteToc(StreamWriter logFile)
        {
            _sifModelFileAdapter.WriteToc(logFile);
        }

        /// <summary>
        /// Safe before CreateModel: there is then no adapter to close.
        /// </summary>
        public void Close()
        {
            _sifModelFileAdapter?.Close();
        }

        public void Dispose()
        {
            _sifModelFileAdapter?.Dispose();
        }
    }
}
