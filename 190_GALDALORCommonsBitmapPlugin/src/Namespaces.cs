// The namespaces BitmapModelFacade and the ribbon import. The data-flow types the facade uses stand in
// GALDALOR.Commons.DataFlow and the ribbon uses no plugin utility; nothing called so far lives here.
namespace GALDALOR.Commons.DataFlow.Primitives
{
}

namespace GALDALOR.Commons.Plugin.Util
{
}
