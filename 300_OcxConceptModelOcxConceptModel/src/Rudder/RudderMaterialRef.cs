using OcxConceptModel.OcxConceptModel.Attributes;
using OcxConceptModel.OcxConceptModel.Enums;

namespace OcxConceptModel.OcxConceptModel.Rudder
{
    public class RudderMaterialRef : EntityRefBase
    {
        public string RefType { get; set; }
    }
}
