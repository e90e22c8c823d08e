using System.Linq;
namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public partial class CompAndLoadsDS
    {
        public partial class CCompartment
        {
            /// <summary>
            /// The compartment's attribute row (one per compartment), or null when there is none.
            /// </summary>
            public CCompAttr GetCCompAttr => GetCCompAttrRows().FirstOrDefault();
        }
    }
}
