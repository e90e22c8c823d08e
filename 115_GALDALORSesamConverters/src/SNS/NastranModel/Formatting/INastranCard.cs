/*
 * Contract for a named, described card that is filled from an object array and exposes its field
 * list.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting
{
    public interface INastranCard
    {
        string Name { get; }

        string Description { get; }

        void Initialize(object[] data);

        IList<ICardField> GetFields();
    }
}
