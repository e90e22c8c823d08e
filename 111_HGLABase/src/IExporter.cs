/*
 * Exporter contracts: a base with a load case number and a name, and a generic form holding a map
 * from input to output values.
 */
using System.Collections.Generic;

namespace HGLA.Base
{
    public interface IExporterBase
    {
        int LoadCaseNumber { get; }
        string Name { get; set; }
    }

    public interface IExporter<TIn, TOut> : IExporterBase
    {
        IDictionary<TIn, TOut> Values { get; set; }
    }
}
