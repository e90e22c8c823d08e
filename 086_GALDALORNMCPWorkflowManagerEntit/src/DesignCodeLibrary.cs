using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    /// <summary>
    /// Design codes are queried fresh from the database on each call.
    /// </summary>
    public class DesignCodeLibrary : IDesignCodeLibrary
    {
        public DesignCodeLibrary()
        {
            // This snapshot is taken when the object is built and is never refreshed by the
            // members below.
            designcodes = new DesignCodeServices().FindAllDesignCodes();
        }
        IList<DesignCodeEntity> designcodes;
        public IDesignCode AddDesignCode(string society, string chapter, string version)
        {
            return new DesignCodeServices().CreateDesignCode(society, chapter, version);
        }

        /// <summary>
        /// Gets the design code versions in one chapter.
        /// </summary>
        /// <param name="society"></param>
        /// <param name="chapter"></param>
        /// <returns></returns>
        public IList<IDesignCode> ChapterVersions(string society, string chapter)
        {
            // Both society and chapter must match exactly; comparison is case-sensitive unless the
            // query provider says otherwise.
            return new DesignCodeServices().Where(p => p.Society == society && p.Chapter == chapter).Cast<IDesignCode>().ToList();
        }

        /// <summary>
        /// Gets the design codes chapters in the society.
        /// </summary>
        /// <param name="society"></param>
        /// <returns></returns>
        public IList<IDesignCode> SocietyChapters(string society)
        {
            return new DesignCodeServices().Where(p => p.Society == society).Cast<IDesignCode>().ToList();
        }

        /// <summary>
        /// Gets all design codes.
        /// </summary>
        public IList<IDesignCode> DesignCodes => new DesignCodeServices().FindAllDesignCodes().Cast<IDesignCode>().ToList();
    }
}
