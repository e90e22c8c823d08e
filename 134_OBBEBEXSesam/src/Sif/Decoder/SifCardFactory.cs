using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Invoke to create an instance.
    /// </summary>
    public static class SifCardFactory 
    {
        /// <summary>
        /// Invoke to create an instance.
        /// </summary>
        public static ISifCard Create(string name)
        {
            return new SifCard(name);
        }

        /// <summary>
        /// Invoke to create an instance.
        /// </summary>
        public static ISifCard Create(string name, IEnumerable<float> data )
        {
            return new SifCard(name,data);
        }

        /// <summary>
        /// Invoke to create an instance.
        /// </summary>
        public static ISifCard Create(string name, params double[] data )
        {
            return new SifCard(name,data);
        }

        /// <summary>
        /// Invoke to create an instance.
        /// </summary>
        public static ISifCard Create(string name, IEnumerable<double> data, string text)
        {
            return new SifCard(name, data, text);
        }
        /// <summary>
        /// Invoke to create an instance.
        /// </summary>
        public static ISifCard Create(string name, IEnumerable<double> data, List<string> text )
        {
            return new SifCard(name,data,text);
        }
    }
}
