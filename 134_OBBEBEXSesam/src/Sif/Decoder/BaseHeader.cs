/*
 * Abstract base for headers: it holds a name fixed at construction and a settable NFIELD,
 * subclasses fill themselves from a byte area in Create, and Write always throws.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public abstract class BaseHeader : IBaseHeader
    {
        protected BaseHeader()
        {
        }
        protected BaseHeader(string name)
        {
            Name = name;
        }
        public int NFIELD { get; set; }
        public string Name { get; }
        /// <summary>
        /// The array is passed by ref, so an override may replace it; start is the offset where
        /// this header begins.
        /// </summary>
        public abstract void Create(ref byte[] bheaderAreaBytes, int start);
        public void Write(StreamWriter sw)
        {
            throw new System.NotImplementedException("BaseHeader.Write -- BaseHeader is an abstract class, Write be implemented by specializations.");
        }
 
    }
}
