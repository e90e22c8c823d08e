/*
 * Presents a DesignCode through IDesignCode, forwarding society, chapter and version to the base
 * class. It is built either from those three strings or from an existing design code's Code value.
 */
using GALDALOR.NMCP.WorkflowManager.Models;


namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class DesignCodeAdapter : DesignCode, IDesignCode
    {
        public DesignCodeAdapter(string society, string chapter, string version) : base(society, chapter, version)
        {
        }

        public DesignCodeAdapter(DesignCode designCode) : base(designCode.Code)
        {
        }

        string IDesignCode.Chapter { get => base.Chapter; set => base.Chapter = value; }
        string IDesignCode.Society { get => base.Society; set => base.Society = value; }
        string IDesignCode.Version { get => base.Version; set => base.Version = value; }
    }

}
