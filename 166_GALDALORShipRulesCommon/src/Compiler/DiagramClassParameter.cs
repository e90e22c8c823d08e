/*
 * A variable used as a method parameter, with InOut modifier text. Built from a variable, trailing
 * newline, carriage return and space characters are cut from the name and the type is copied.
 */
using System;

namespace GALDALOR.ShipRules.Common.Compiler
{
    public class DiagramClassParameter : DiagramClassVariable
    {
        public DiagramClassParameter()
        {
        }

        public DiagramClassParameter(DiagramClassVariable variable, string inOut)
        {
            Name = variable.Name.TrimEnd("\n\r ".ToCharArray());
            Type = variable.Type;
            InOut = inOut;
        }

        public DiagramClassParameter(string name, string typeName, string inOut)
        {
            Name = name;
            Type = typeName;
            InOut = inOut;
        }

        public string InOut { get; set; }
    }
}
