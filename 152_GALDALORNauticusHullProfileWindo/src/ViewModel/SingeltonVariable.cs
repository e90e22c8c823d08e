using System;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    // this  is just a class that we bind to as a singleton so it can be accessed from the profiletable and 
    // RCPSM project without say reflection
    internal static class SingeltonVariable
    {
        /// <summary>
        /// Static, so a single value is shared by every window in the process.
        /// </summary>
        internal static Boolean CalledFrom3Dbeam;
    }
    
       
}
