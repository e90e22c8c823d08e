/*
 * A marker attribute with no properties or arguments, so only its presence on a target carries
 * meaning.
 */
using System;

namespace GALDALOR.ShipRules.Common
{
    public class TaskAttribute : Attribute
    {
        public TaskAttribute()
        {
        }
    }
}
