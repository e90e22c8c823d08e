using System.Collections.Generic;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel.Equipment
{
    /// <summary>
    /// The equipment items of an OCX 3.0 vessel.
    /// </summary>
    public class Equipments
    {
        public List<EntityBase> Equipment { get; set; }
    }
}
