/*
 * Implements ISifModelFileAdministrator for sequential model files by handing model creation and
 * closing to an ISifModelBuilder, which is made from the user folder at construction.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class SifSequentialModelFileAdministrator : ISifModelFileAdministrator
    {
        private readonly ISifModelBuilder _modelBuilder;

        public SifSequentialModelFileAdministrator(string userFolder, IUserDataTypes userDataTypes, int ihref, int maxNumberOfSetsInBuffer)
        {
            // The builder is created once and kept for the lifetime of this object; only
            // userFolder is passed to the factory.
            _modelBuilder = SifModelBuilderFactory.Create(userFolder);
        }

        public int CreateModel(ISifModelReader reader)
        {
            // The builder's result is passed back unchanged.
            return _modelBuilder.CreateModel(reader);
        }


        public double[] ReadExt(string cardName, long[] id, SifIndexType indexType)
        {
            throw new NotImplementedException();
        }

        public double[] ReadAllRange(string cardName, SifIndexType indexType)
        {
            throw new NotImplementedException();
        }

        public bool ReadText(string cardName, long[] id, SifIndexType indexType, out string text)
        {
            throw new NotImplementedException();
        }

        public List<ISifCard> ReadText(string cardName, long[] id)
        {
            throw new NotImplementedException();
        }

        public void SetFirstTimeReadAll(string cardName)
        {
            throw new NotImplementedException();
        }

        public List<ISifCard> ReadAll(string cardName, SifIndexType indexType, int blockSize = 0)
        {
            throw new NotImplementedException();
        }

        public List<ISifCard> ReadCard(string cardName, long[] id, SifIndexType indexType)
        {
            throw new NotImplementedException();
        }

        public void Close()
        {
            // Dispose routes here, so either call ends the builder's use; this object holds
            // nothing else.
            _modelBuilder.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
