/*
 * A PropertyRelation subtype that DynamicObject sets as its parent relation; it adds no behaviour
 * of its own.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    public class DynamicRelation : PropertyRelation
    {
        public DynamicRelation( IRelationalContainer container )
            : base( container )
        {
        }
    }
}
