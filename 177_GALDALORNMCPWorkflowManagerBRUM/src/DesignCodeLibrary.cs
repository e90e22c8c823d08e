/*
 * Manages design codes stored as protocols tied to the "DesignCodeLibrary" protocol. DesignCodes
 * wraps each protocol in the library's Steps items. AddDesignCode gets a protocol named by the
 * packed society;chapter;version string and links it to the library. The two filter methods
 * rebuild that list on every call and match exact, unescaped part values.
 */
using System.Collections.Generic;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class DesignCodeLibrary : BiznissObject
    {
        Protocol _library;

        public DesignCodeLibrary()
        {
            _library = Protocol.GetProtocol("DesignCodeLibrary", _bt.UnitOfWork);
        }

        public List<DesignCode> DesignCodes
        {
            get
            {
                List<DesignCode> list = new List<DesignCode>();
                foreach (Protocol dc in _library.Steps.Items)
                {
                    list.Add(new DesignCode(dc));
                }
                return list;
            }
        }

        public DesignCode AddDesignCode(string society, string chapter, string version)
        {
            Protocol childProt = Protocol.GetProtocol((new DesignCode(society, chapter, version)).ToString(), _bt.UnitOfWork);
            DesignCode dc = new DesignCode(childProt);
            // Linking only when no link exists yet keeps a repeated add from linking the returned
            // protocol to the library twice.
            if (!childProt.HasReferredProtocol(_library))
                childProt.AddReferredProtocol(_library);
            return dc;
        }

        //! All chapters of a given society
        public List<DesignCode> SocietyChapters(string society)
        {
            List<DesignCode> list = new List<DesignCode>();
            foreach (DesignCode dc in DesignCodes)
            {
                if (dc.Society == society)
                    list.Add(dc);
            }
            return list;
        }

        //! All versions of a given chapter
        public List<DesignCode> ChapterVersions(string society, string chapter)
        {
            List<DesignCode> list = new List<DesignCode>();
            foreach (DesignCode dc in DesignCodes)
            {
                // Both society and chapter must match exactly and case-sensitively; a matching
                // chapter under another society is left out.
                if (dc.Society == society && dc.Chapter == chapter)
                    list.Add(dc);
            }
            return list;
        }
    }
}
