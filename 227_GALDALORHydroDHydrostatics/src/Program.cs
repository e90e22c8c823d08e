/*
 * Passes the command-line arguments to a new Program's Execute and returns its result as the exit
 * code.
 */
using System;

namespace GALDALOR.HydroD.Hydrostatics
{
    public class EntryPoint
    {
        public static Int32 Main(String[] args)
        {
            var program = new Program();
            return (Int32)program.Execute(args);
        }
    }

}
