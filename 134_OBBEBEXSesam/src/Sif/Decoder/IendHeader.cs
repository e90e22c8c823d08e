/*
 * Writes and reads the IEND record that closes the header area. It carries nothing beyond NFIELD,
 * which the constructor sets to 1 for writing and Create reads back at start + 8.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// IEND closes the header area: start bytes, name and NFIELD 1, 16 bytes.
    /// </summary>
    public class IendHeader : BaseHeader, IHeaderData
    {
        public IendHeader() : base("IEND    ")
        {
            NFIELD = 1;
            SizeOfWrittenData = 16;
        }

        public int SizeOfWrittenData { get; }
        /// <summary>
        /// Fixed at -1 because the record holds no data word after NFIELD.
        /// </summary>
        public long Address => -1;

        public List<byte> GetHeaderData()
        {
            var bytes = new List<byte>(StaticHelper.GetStartBytes());
            bytes.AddRange(Encoding.ASCII.GetBytes(Name.PadRight(8)));
            bytes.AddRange(BitConverter.GetBytes(NFIELD));
            return bytes;
        }

        public override void Create(ref byte[] headerAreaBytes, int start)
        {
            NFIELD = BitConverter.ToInt32(headerAreaBytes, start + 8);
        }
    }
}
