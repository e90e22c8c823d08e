/*
 * A named, typed variable of generated code; IsIn matches on name only and ignores Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.ShipRules.Common.Compiler
{
    [Serializable()]
    public class DiagramClassVariable
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public bool IsIn(List<DiagramClassParameter> parameterList)
        {
            return parameterList.Any(parameter => parameter.Name == Name);
        }
    }
}
