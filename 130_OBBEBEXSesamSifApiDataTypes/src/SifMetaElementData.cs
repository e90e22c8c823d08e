/*
 * Combines an element definition record and its reference record into one object giving an
 * element's numbers, type, nodes, material and geometry numbers. The constructor parses the
 * definition first because the reference record's layout depends on the element type it provides,
 * and it parses both as load format arrays. Every property delegates to one of the two parsed
 * objects.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System.Collections.Generic;

    using OBBEBEX.Sesam.SifApi.Core;
    using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

    public static class SifMetaElementDataFactory
    {
        public static ISifMetaElementData Create(double[] gelmnt1Data, double[] gelref1Data)
        {
            return new SifElementData(gelmnt1Data, gelref1Data);
        }
    }

    public class SifElementData : ISifMetaElementData
    {
        private readonly IElementDataDefinition _elementDataDefinition;

        private readonly IReferenceToElementData _referenceToElementData;

        public SifElementData(double[] gelmnt1Data, double[] gelref1Data)
        {
            // The flag is fixed to false, so arrays in the SIF layout cannot be passed through
            // this type.
            _elementDataDefinition = ElementDataDefinitionFactory.Create(gelmnt1Data, false);

            // This must run after the line above, because ElementType is read from the definition
            // just built.
            _referenceToElementData =
                ReferenceToElementDataFactory.Create(_elementDataDefinition.ElementType, gelref1Data, false);
        }

        /// <inheritdoc />
        public int ElementNumber => _elementDataDefinition.ElementNumber;

        /// <inheritdoc />
        public int ExternalElementNumber => _elementDataDefinition.ExternalElementNumber;

        /// <inheritdoc />
        public int ElementType => _elementDataDefinition.ElementType;

        /// <inheritdoc />
        public int NumberOfNodes => _elementDataDefinition.NumberOfNodes;

        /// <inheritdoc />
        public int[] ElementNodes => _elementDataDefinition.ElementNodes;

        /// <inheritdoc />
        public int MaterialNumber => _referenceToElementData.MaterialNumber;

        /// <inheritdoc />
        public List<int> GeometryNumbers => _referenceToElementData.GeometryNumbers;
    }
}
