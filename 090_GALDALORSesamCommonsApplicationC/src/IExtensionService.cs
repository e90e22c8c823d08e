/*
 * Contract to compose extensions and fetch those of a given type.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Collections.Generic;

    public interface IExtensionService
    {
        void Compose();

        IEnumerable<T> Get<T>() where T : IExtension;
    }
}
