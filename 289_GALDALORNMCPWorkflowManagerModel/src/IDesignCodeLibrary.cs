/*
 * Lists design codes, narrows them by society, then by society and chapter, and adds a new
 * society, chapter and version entry.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IDesignCodeLibrary
    {
        IList<IDesignCode> DesignCodes { get; }

        IList<IDesignCode> SocietyChapters(string society);
        IList<IDesignCode> ChapterVersions(string society, string chapter);

        IDesignCode AddDesignCode(string society, string chapter, string version);
    }
}
