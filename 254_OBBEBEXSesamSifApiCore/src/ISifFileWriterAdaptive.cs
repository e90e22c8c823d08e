using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    //The philosophy here is that the data already written to the SIN file (through writing it on disc g or in memory)
    //is never written over. This is so it is possible to write to an existing SIN file.
    //The problem with doing this occurs if there is not enough room for the required space for the result data.
    //The adaptive writer provides a solution to this problem by adapting to this traits.
    public interface ISifFileWriterAdaptive : System.IDisposable {
        /// <summary>
        /// Existing data is never overwritten, so a write that does not fit is reported through a
        /// false return.
        /// </summary>
        int[] GetTab(string name);
        /// <summary>
        /// assumedCount sizes the table in advance so later writes fit without relocation.
        /// </summary>
        bool CreateTab(string name, long[] tabRef, int assumedCount);
        /// <summary>
        /// shiftRight is passed through to the writer unchanged.
        /// </summary>
        bool Write(string name, double[] sifVal, bool shiftRight);
        bool WriteData(string name, List<ISifCard> listOfData, bool shiftRight);
        bool WriteText(string name, long iref, List<string> sifText);
        bool WriteDate(string programName, string programVersion, string programReleaseDate);
        bool WriteSifFile(string filename);
        void Close();
    }
}
