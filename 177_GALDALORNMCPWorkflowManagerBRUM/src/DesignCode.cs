/*
 * Represents a design code as society, chapter and version packed into a protocol's Name as one
 * ';'-separated string. Each setter changes one part in the parsed copy and writes the whole
 * string back to the protocol at once. ToString yields the same packed, escaped string, which
 * DesignCodeLibrary uses as a protocol name.
 */
using System;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class DesignCode
    {
        Protocol _designcode;
        Details _details;

        public DesignCode(Protocol prot)
        {
            _designcode = prot;
            _details = new Details(prot);
        }

        /// <summary>
        /// Builds only the packed details, with no protocol, so that ToString can produce the name
        /// string.
        /// </summary>
        public DesignCode(string society, string chapter, string version)
        {
            _details = new Details(society, chapter, version);
        }

        public Protocol Code { get { return _designcode; } }

        public override string ToString()
        {
            return _details.ToString();
        }

        public string Society { get { return _details.Society; } set { _details.Society = value; _details.Save(); } }

        public string Chapter { get { return _details.Chapter; } set { _details.Chapter = value; _details.Save(); } }

        public string Version { get { return _details.Version; } set { _details.Version = value; _details.Save(); } }

        class Details : DetailsBase
        {
            Protocol _designcode;

            public string Society { get { return GetString(0); } set { SetString(0, value); } }
            public string Chapter { get { return GetString(1); } set { SetString(1, value); } }
            public string Version { get { return GetString(2); } set { SetString(2, value); } }

            public Details(Protocol code)
            {
                _designcode = code;
                SetItemCount(3);
                SetData(_designcode.Name);
            }

            public Details(string society, string chapter, string version)
            {
                // Each part is escaped first: "S1", "Pt3;Ch1" and "A" pack to "S1;Pt3&3bCh1;A".
                // Splitting on ';' then still yields three parts.
                SetData(DetailsBase.FixInputString(society) + ";" + DetailsBase.FixInputString(chapter) + ";" + DetailsBase.FixInputString(version));
            }

            public void Save()
            {
                _designcode.Name = GetData();
            }
        }
    }
}
