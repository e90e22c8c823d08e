/*
 * Component resource key whose owning type is always PresentationCoreResourceKey, so keys differ
 * only by the data object.
 */
using System.Windows;


namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class PresentationCoreResourceKey : ComponentResourceKey
    {
        public PresentationCoreResourceKey(object dataType)
            : base(typeof(PresentationCoreResourceKey), dataType)
        {
        }
    }
}
