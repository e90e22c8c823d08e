/*
 * Extension methods on StreamWriter that accept a card, either as a SifCard or as an identifier
 * with numeric values, with an optional text.
 */
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.IO.NET;
using System.Collections.Generic;
using System.IO;

namespace GALDALOR.Sesam.Commons.ExecutionModel {
    public static class StreamWriterExtensions
    {
        public static void WriteCard(this StreamWriter writer, SifCard card) { }

        public static void WriteCard(this StreamWriter writer, string id, IEnumerable<double> values) { }

        /// <summary>
        /// Values can be listed inline; a call with only an id passes an empty array.
        /// </summary>
        public static void WriteCard(this StreamWriter writer, string id, params double[] values) { }

        public static void WriteTextCard(this StreamWriter writer, string id, string text, params double[] values) { }
    }
}
