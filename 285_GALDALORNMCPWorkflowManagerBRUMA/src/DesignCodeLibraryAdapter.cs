/*
 * Exposes the design code library through IDesignCodeLibrary. Each design code returned by the
 * base queries and by AddDesignCode is wrapped in a new DesignCodeAdapter.
 */
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Collections.Generic;
using System.Linq;


namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class DesignCodeLibraryAdapter : DesignCodeLibrary, IDesignCodeLibrary
    {
        /// <summary>
        /// Every read builds a fresh list, so changes to it do not reach the library's own
        /// collection.
        /// </summary>
        IList<IDesignCode> IDesignCodeLibrary.DesignCodes
            => base.DesignCodes
                .Select((designCode) => new DesignCodeAdapter(designCode)).Cast<IDesignCode>().ToList();

        /// <summary>
        /// The society and chapter filters pass straight to the base class; only the results are
        /// converted.
        /// </summary>
        public IList<IDesignCode> SocietyChapters(string society)
            => base.SocietyChapters(society)
                .Select((code) => new DesignCodeAdapter(code)).Cast<IDesignCode>().ToList();

        public IList<IDesignCode> ChapterVersions(string society, string chapter)
            => base.ChapterVersions(society, chapter)
                .Select((code) => new DesignCodeAdapter(code)).Cast<IDesignCode>().ToList();

        public IDesignCode AddDesignCode(string society, string chapter, string version)
            => new DesignCodeAdapter(base.AddDesignCode(society, chapter, version));
    }
}
