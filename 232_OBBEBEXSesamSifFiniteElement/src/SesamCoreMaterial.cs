/*
 * Supplies an isotropic plane-stress elasticity matrix for element stress routines, with the
 * material kind chosen by the generic argument TU. Only IElasticMaterial is accepted: the
 * constructor reads the raw property data, builds the matrix and wraps it. The Id,
 * ColumnMajorOrder and T members forward to that wrapped matrix. Any other TU throws
 * NotImplementedException at construction.
 */
using System;
using System.Globalization;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.Sif.FiniteElement.Base;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public class SesamCoreMaterial<TU> : ISesamCoreMaterial
    {
        private readonly IMaterialMatrix _materialMatrix;
        private readonly IMaterialMatrix _shearMatrix;
        private readonly double _poisson;
        private readonly double _young;

        // For isotropic materials only
        public SesamCoreMaterial(CoreDefinitions.SesamFiniteElementType elementType, double[] data, bool isSifData)
        {
            // Required material type
            if (typeof(TU) == typeof(IElasticMaterial))
            {
                var sifElasticIsoPropertiesOrthotropic = ElasticMaterialFactory.Create(data, isSifData);
                // Generate material matrix
                double[] Tiso = ElasticityMatrix.IsotropicPlaneStress(sifElasticIsoPropertiesOrthotropic as ISifElasticMaterial);
                _materialMatrix = MaterialMatrixFactory.Create(sifElasticIsoPropertiesOrthotropic.MaterialNumber, Tiso, true);
            }
            else
            {
                throw new NotImplementedException("SesamCoreMaterial - Not implemented material type = " +
                                                    typeof(TU).FullName?.ToString(CultureInfo.InvariantCulture));
            }
        }


        /// <summary>
        /// Names are right-padded to eight characters before matching, so both "MISOSEL" and
        /// "MISOSEL " are accepted. Longer or differently spelled names return false, and a null
        /// name throws.
        /// </summary>
        public static bool IsBasicSifMaterialTypeSupported(string name)
        {
            switch (name.PadRight(8))
            {
                case "MISOSEL ":
                    return true;
            }

            return false;
        }

        #region ISesamCoreMaterial implementation
        public int Id => _materialMatrix.Id;

        public bool ColumnMajorOrder => _materialMatrix.ColumnMajorOrder;

        public double[] T => _materialMatrix.T;

        #endregion
    }

    public static class SesamCoreMaterialFactory<TU>
    {
        /// <summary>
        /// isSifData defaults to true, and TU is passed through, so the same type check applies.
        /// </summary>
        public static ISesamCoreMaterial Create(CoreDefinitions.SesamFiniteElementType elementType, double[] data, bool isSifData = true)
        {
            return new SesamCoreMaterial<TU>(elementType, data, isSifData);
        }
    }
}
