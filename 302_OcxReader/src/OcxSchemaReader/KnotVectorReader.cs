/*
 * Turns a knot vector's space-separated text into a list of doubles. It returns an empty list when
 * the element or its text is missing, null or blank.
 */
using OcxReader.Interfaces;
using OCX_Schema.ocx;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace OcxReader.OcxSchemaReader
{
    public class KnotVectorReader : OcxSchemaReaderBase
    {
        private List<double> Read(KnotVector_T knotVector)
        {
            return InvokeAndHandleExceptions(ReadKnotVector, knotVector, new List<double>());
        }

        public Func<KnotVector_T, List<double>> ReadAction => Read;

        protected override string ErrorMessageObjectType()
        {
            return "KnotVectorReader";
        }

        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(KnotVector_T).ToString();
        }

        private static List<double> ReadKnotVector(KnotVector_T knotVector)
        {
            return ParseKnotString(knotVector?.value2?.Value);
        }

        private static List<double> ParseKnotString(string knotVectorAsString)
        {
            if (string.IsNullOrWhiteSpace(knotVectorAsString))
            {
                return new List<double>();
            }
            else
            {
                // Runs of spaces collapse because empty entries are dropped. The invariant culture
                // makes the dot the decimal separator on any locale, so "0 0  0.5 1 1" gives [0,
                // 0, 0.5, 1, 1]. Only spaces separate values; any other character stays inside a
                // token and is passed to double.Parse.
                return knotVectorAsString.
                    Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).
                    Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToList();
            }

        }

        public KnotVectorReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
