/*
 * Builds the calculation context for user-defined wind heeling moments from this concept's child
 * tables. CreateContext first checks that tables exist, that none are duplicated or wrongly sized
 * and that each has no error. It also requires each table to carry the fixed value its Type needs.
 * Every table is then copied, together with the shared axis lists, into the context, sorted by
 * that fixed value. The throwExceptions flag chooses between throwing and returning null for the
 * missing-table and table-error cases.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Sesam.Commons.ApplicationCore;
    using Sesam.Commons.ConceptCore;
    using Sesam.Commons.Geometry.Evaluation;
    using Sesam.Commons.Hydro.ExecutionModel;
    using Sesam.Commons.Quantities;
    using Commons.ModelCore;
    using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;

    public partial class UserDefinedWindHeelingMoments
    {
        #region Methods

        /// <summary>
        ///     Creates the <see cref="WindHeelingMomentsContext" /> using the default air density.
        /// </summary>
        /// <returns>The <see cref="WindHeelingMomentsContext" /></returns>
        private WindHeelingMomentsContext CreateContext(bool throwExceptions = true)
        {
            // Fixed default air density of 1.222 kg/m³. Callers of this overload cannot change it.
            var airDensity = 1.222 * QuantityTypes.Density.KilogramPerCubicMetre;
            return CreateContext(airDensity, throwExceptions);
        }

        public override WindHeelingMomentsContext CreateContext(QuantityTypes.Density airDensity, bool throwExceptions = true)
        {
            // With no tables the build stops here, either with an exception naming this concept or
            // by returning null.
            if (!Tables.Any())
            {
                if (throwExceptions)
                {
                    throw new ConceptException(this, LocalizationKeys.MissingWindHeelingMomentTable, Name);
                }

                return null;
            }

            var duplicatedTableException = GetDuplicatedTableException();
            // The duplicate and dimension checks act only when throwExceptions is true. Otherwise
            // their results are ignored and the build goes on.
            if (duplicatedTableException != null && throwExceptions)
            {
                throw duplicatedTableException;
            }

            var tableDimensionExcetpion = GetTableDimensionException();
            if (tableDimensionExcetpion != null && throwExceptions)
            {
                throw tableDimensionExcetpion;
            }


            UserDefinedWindHeelingMomentsContext context;
            // Maps the model's Type onto the execution-model enum value of the same name. An
            // unlisted value throws ArgumentOutOfRangeException even when throwExceptions is
            // false.
            switch (Type)
            {
                case UserDefinedWindHeelingMomentsType.Azimuth:
                {
                    context = new UserDefinedWindHeelingMomentsContext(Sesam.Commons.Hydro.ExecutionModel.UserDefinedWindHeelingMomentsType.Azimuth);
                    break;
                }
                case UserDefinedWindHeelingMomentsType.WaterlineZ:
                {
                    context = new UserDefinedWindHeelingMomentsContext(Sesam.Commons.Hydro.ExecutionModel.UserDefinedWindHeelingMomentsType.WaterlineZ);
                    break;
                }

                case UserDefinedWindHeelingMomentsType.HeelAngle:
                {
                    context = new UserDefinedWindHeelingMomentsContext(Sesam.Commons.Hydro.ExecutionModel.UserDefinedWindHeelingMomentsType.HeelAngle);
                    break;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException();
                }
            }

            var tables = new List<UserDefinedWindHeelingMomentsContext.HeelingMomentTable>();
            foreach (var table in Tables)
            {
                // A table with errors stops the build only when GetFirstErrorMessage returns text.
                // If it returns null, the table is still used.
                if (table.HasAnyErrors)
                {
                    var error = table.GetFirstErrorMessage();
                    if (error != null)
                    {
                        if (!throwExceptions)
                        {
                            return null;
                        }
                        else
                        {
                            throw new ConceptException(error);
                        }
                    }
                }

                // The table must carry a value for the parameter the Type fixes. A missing value
                // throws InvalidOperationException regardless of throwExceptions.
                switch (Type)
                {
                    case UserDefinedWindHeelingMomentsType.Azimuth:
                    {
                        if (!table.RotationAxisAzimuthAngle.HasValue)
                        {
                            throw new InvalidOperationException();
                        }

                        break;
                    }

                    case UserDefinedWindHeelingMomentsType.WaterlineZ:
                    {
                        if (!table.WaterlineZ.HasValue)
                        {
                            throw new InvalidOperationException();
                        }

                        break;
                    }

                    case UserDefinedWindHeelingMomentsType.HeelAngle:
                    {
                        if (!table.HeelAngle.HasValue)
                        {
                            throw new InvalidOperationException();
                        }

                        break;
                    }
                }

                // Each context table receives its own three fixed values and three item grids,
                // plus this concept's Azimuths, WaterlineZs and HeelAngles, which all tables
                // share.
                var t = new UserDefinedWindHeelingMomentsContext.HeelingMomentTable(
                    table.RotationAxisAzimuthAngle,
                    table.WaterlineZ,
                    table.HeelAngle,
                    Azimuths,
                    WaterlineZs,
                    HeelAngles,
                    table.ItemsAzimuth,
                    table.ItemsWaterlineZ,
                    table.ItemsHeelAngle);

                tables.Add(t);
            }

            // Tables are sorted ascending by the fixed parameter of the active type. For example,
            // azimuth tables at 90, 0 and 45 end up in the order 0, 45, 90. OrderBy keeps the
            // original order for equal keys.
            switch (Type)
            {
                case UserDefinedWindHeelingMomentsType.Azimuth:
                {
                    context.Tables = tables.OrderBy(x => x.Azimuth).ToList();
                    break;
                }
                case UserDefinedWindHeelingMomentsType.WaterlineZ:
                {
                    context.Tables = tables.OrderBy(x => x.WaterlineZ).ToList();
                    break;
                }
                case UserDefinedWindHeelingMomentsType.HeelAngle:
                {
                    context.Tables = tables.OrderBy(x => x.HeelAngle).ToList();
                    break;
                }
            }

            return context;
        }



        #endregion Methods
    }
}
