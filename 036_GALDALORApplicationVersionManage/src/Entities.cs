// The namespace IDataContext and IRegistryReader import. Application stands in
// GALDALOR.ApplicationVersionManager.Core, where every caller looks for it; nothing called so far lives here.
namespace GALDALOR.ApplicationVersionManager.Core.Entities
{
}
