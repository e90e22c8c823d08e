/*
 * Exposes main vessel dimensions, offset and two name strings as read-only values, plus settable
 * lists of webframe and webframe-with-bulkhead positions.
 */
using System.Collections.Generic;

namespace HGLA.Base
{
    public interface IVesselDimsProvider
    {
        double B { get; }

        double D { get; }

        double Lpp { get; }
        
        double Lrule { get; }

        double T { get; }

        string HglaHgseName { get; }

        string HglaHgbeName { get; }
        double Offset { get; }

        List<double> WebframePositionsNewGui { get; set; }

        List<double> WebframeAndBhdPositionsNewGui { get; set; }
    }
}
