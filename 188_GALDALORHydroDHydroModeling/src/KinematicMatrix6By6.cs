/*
 * A 6 by 6 matrix of quantities split into four 3 by 3 blocks. The upper-left block holds T1
 * values, the two off-diagonal blocks hold T2 values and the lower-right block holds T3 values.
 * Each closed generic type builds its block-typed defaults once in the static constructor, and
 * each instance is initialised from them. Cells can be set from quantities or parsed from text in
 * the type of the value already in the cell. ToArray turns the matrix into plain numbers using one
 * chosen unit per block.
 */
using GALDALOR.Commons.ModelCore;
using QuantityTypes;
using System;

namespace GALDALOR.HydroD.HydroModeling
{
    public class KinematicMatrix6By6<T1, T2, T3> : ScriptableMatrix<object> where T1 : IQuantity where T2 : IQuantity where T3 : IQuantity
    {
        /// <summary>
        /// Being static in a generic class, this array exists once per combination of T1, T2 and
        /// T3.
        /// </summary>
        private static readonly object[,] StaticDefaultValues;

        static KinematicMatrix6By6()
        {
            // Initialize the static data values
            KinematicMatrix6By6<T1, T2, T3>.StaticDefaultValues = new object[6, 6];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    KinematicMatrix6By6<T1, T2, T3>.StaticDefaultValues[i, j] = default(T1);
                    // Both off-diagonal cells are filled in one chained assignment. For i = 0 and
                    // j = 1, this sets [0, 4] and [3, 1] to default T2.
                    KinematicMatrix6By6<T1, T2, T3>.StaticDefaultValues[i, j + 3] = KinematicMatrix6By6<T1, T2, T3>.StaticDefaultValues[i + 3, j] = default(T2);
                    KinematicMatrix6By6<T1, T2, T3>.StaticDefaultValues[i + 3, j + 3] = default(T3);
                }
            }
        }

        public KinematicMatrix6By6() : base(null, null, 6, 6)
        {
            Initialize(KinematicMatrix6By6<T1, T2, T3>.StaticDefaultValues);
        }

        public KinematicMatrix6By6(GALDALOR.Commons.ModelCore.IRelationalObject parent, string propertyName) : base(parent, propertyName, 6, 6)
        {
            Initialize(KinematicMatrix6By6<T1, T2, T3>.StaticDefaultValues);
        }

        /// <summary>
        /// Converts each block with its own unit. With RestoringMatrixTable, cell [1, 1] uses the
        /// stiffness unit, cells [4, 1] and [1, 4] use the force unit, and cell [4, 4] uses the
        /// torque unit. A cell holding a different type makes its cast throw.
        /// </summary>
        public double[,] ToArray(T1 unit1, T2 unit2, T3 unit3)
        {
            double[,] doubles = new double[6, 6];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    doubles[i, j] = ((T1)this[i, j]).ConvertTo(unit1);
                }
            }
            for (int k = 3; k < 6; k++)
            {
                for (int l = 0; l < 3; l++)
                {
                    doubles[k, l] = ((T2)this[k, l]).ConvertTo(unit2);
                }
            }
            for (int m = 3; m < 6; m++)
            {
                for (int n = 0; n < 3; n++)
                {
                    doubles[n, m] = ((T2)this[n, m]).ConvertTo(unit2);
                }
            }
            for (int o = 3; o < 6; o++)
            {
                for (int p = 3; p < 6; p++)
                {
                    doubles[o, p] = ((T3)this[o, p]).ConvertTo(unit3);
                }
            }
            return doubles;
        }

        public QuantityTypes.IQuantity this[int i, int j]
        {
            get
            {
                return (QuantityTypes.IQuantity)base[i, j];
            }
            set
            {
                base[i, j] = value;
            }
        }

        protected override void SetMatrixValue(int i, int j, object value)
        {
            // Quantities are stored through this class's indexer; any other value falls back to
            // the base handling.
            QuantityTypes.IQuantity quantity = value as QuantityTypes.IQuantity;
            if (quantity != null)
            {
                this[i, j] = quantity;
                return;
            }
            base.SetMatrixValue(i, j, value);
        }

        protected override object Parse(string value, int i, int j, IFormatProvider formatProvider)
        {
            // The target type comes from the value currently in the cell, so text is parsed as
            // that block's quantity type. A failed parse returns null instead of throwing.
            Type type = this[i, j].GetType();
            QuantityTypes.IQuantity quantity;
            if (!QuantityTypes.UnitProvider.Default.TryParse(type, value, formatProvider, out quantity))
            {
                return null;
            }
            return quantity;
        }
    }
}
