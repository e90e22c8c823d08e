/*
 * Serves directly calculated wave loads read from an HDF5 file for the loading condition in
 * _ship.Loads.CurrentCondition. HasData finds and reads the file once into a DCLModel and caches
 * the outcome. Every other accessor then queries that model by the current condition and an HSR
 * load case, which callers pass as an int and the code casts to HSRLoadCaseEnum. Load factors,
 * accelerations, hull girder curve values and sea pressure data come back as plain doubles, with
 * 0.0 when the condition is Undefined or the model has no entry. Curve point positions are
 * rescaled by MainDimensions, and sea pressure values are chosen or mirrored by the sign of yl.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.DCLC;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class DirectCalculatedLoads
    {
        /// <summary>
        /// Supplies the rule settings, vessel ID, current loading condition and main dimensions
        /// used throughout.
        /// </summary>
        private Ship _ship;
        /// <summary>
        /// Created only inside HasData, and only when the rules enable direct calculated loads. The
        /// lookup methods below use it without a null check, so they depend on HasData having been
        /// read first with that setting on.
        /// </summary>
        private GALDALOR.Nauticus.Hull.DCLC.DCLModel _loadModel;
        /// <summary>
        /// Null until HasData is first evaluated. After that it holds the cached result, so later
        /// changes to LoadsFileName or the rules do not trigger another read.
        /// </summary>
        private bool? _hasData;

        public DirectCalculatedLoads(Ship ship)
        {
            _ship = ship;
        }

        #region DCL Loads file name

        /// <summary>
        /// A non-empty value set before HasData is first read is used as given. Otherwise HasData
        /// fills it with a path derived from the vessel directory.
        /// </summary>
        public string LoadsFileName { get; set; }

        #endregion

        #region Has data

        /// <summary>
        /// Returns false when the rules do not use direct calculated loads. Otherwise it returns
        /// whatever ReadHDF5 reports for the resolved file name.
        /// </summary>
        public bool HasData
        {
            get
            {
                if (!_hasData.HasValue)
                {
                    if (_ship.ApplicableRules.UseDirectCalculatedLoads)
                    {
                        if (String.IsNullOrEmpty(LoadsFileName))
                        {
                            // Only a non-empty vessel directory produces a file name. If it is
                            // empty, LoadsFileName stays empty and is still passed to ReadHDF5.
                            string hullPath = HullPath.VesselDir(_ship.CsisShip.VesselID);
                            if (!String.IsNullOrEmpty(hullPath))
                            {
                                // Cuts the directory back to the part before the first
                                // "RuleCheckAnalyses", or failing that before "TempVessel", so the
                                // file is sought in the folder above the run folder. For example
                                // "proj/RuleCheckAnalyses/run1/" becomes "proj/", giving
                                // "proj/DirectCalculatedLoads.h5". A match at index 0 is not cut.
                                int runFolderIndex = hullPath.IndexOf("RuleCheckAnalyses");
                                if (runFolderIndex > 0)
                                {
                                    hullPath = hullPath.Substring(0, runFolderIndex);
                                }
                                else
                                {
                                    runFolderIndex = hullPath.IndexOf("TempVessel");
                                    if (runFolderIndex > 0)
                                    {
                                        hullPath = hullPath.Substring(0, runFolderIndex);
                                    }
                                }
                                LoadsFileName = Path.Combine(hullPath, "DirectCalculatedLoads.h5");
                            }
                        }
                        // A new model is built each time this branch runs, but because _hasData is
                        // set straight after, that happens at most once per instance.
                        _loadModel = new GALDALOR.Nauticus.Hull.DCLC.DCLModel();
                        _hasData = _loadModel.ReadHDF5(LoadsFileName);
                    }
                    else
                    {
                        _hasData = false;
                    }
                }
                return _hasData.Value;
            }
        }

        #endregion

        #region Load factors

        /// <summary>
        /// Every load factor accessor follows the same pattern: return 0.0 for an Undefined
        /// condition, look up the DCLLoadFactor for the current condition and load case, and return
        /// one of its fields, or 0.0 when no factor is stored for that pair.
        /// </summary>
        public double Cwv(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            // The int is cast to HSRLoadCaseEnum without a range check, so any int reaches
            // GetLoadFactor.
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Cwv;
            }
            return lf;
        }

        /// <summary>
        /// Same lookup as Cwv; only the field read from the factor differs.
        /// </summary>
        public double Cqw(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Cqw;
            }
            return lf;
        }

        public double Cwh(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Cwh;
            }
            return lf;
        }

        public double Cwt(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Cwt;
            }
            return lf;
        }

        public double Cxs(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Cxs;
            }
            return lf;
        }

        public double Cxp(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Cxp;
            }
            return lf;
        }

        /// <summary>
        /// Same lookup as Cwv, reading the Cxg field.
        /// </summary>
        public double Cxg(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Cxg;
            }
            return lf;
        }

        public double Cys(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Cys;
            }
            return lf;
        }

        public double Cyr(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Cyr;
            }
            return lf;
        }

        public double Cyg(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Cyg;
            }
            return lf;
        }

        /// <summary>
        /// Same lookup as Cwv, reading the Czh field.
        /// </summary>
        public double Czh(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Czh;
            }
            return lf;
        }

        public double Czr(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Czr;
            }
            return lf;
        }

        public double Czp(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Czp;
            }
            return lf;
        }

        /// <summary>
        /// Same lookup as Cwv, reading the Cyw field.
        /// </summary>
        public double Cyw(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double lf = 0.0;
            DCLLoadFactor loadFactor = _loadModel.LoadFactors.GetLoadFactor(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (loadFactor != null)
            {
                lf = loadFactor.Cyw;
            }
            return lf;
        }

        #endregion

        #region Accelerations

        /// <summary>
        /// The acceleration accessors mirror the load factor ones but query Accelerations. Each
        /// returns one motion component for the current condition and load case, or 0.0 when the
        /// condition is Undefined or no entry exists.
        /// </summary>
        public double aSurge(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double acc = 0.0;
            DCLAcceleration acceleration = _loadModel.Accelerations.GetAcceleration(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (acceleration != null)
            {
                acc = acceleration.Surge;
            }
            return acc;
        }

        public double aSway(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double acc = 0.0;
            DCLAcceleration acceleration = _loadModel.Accelerations.GetAcceleration(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (acceleration != null)
            {
                acc = acceleration.Sway;
            }
            return acc;
        }

        public double aHeave(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double acc = 0.0;
            DCLAcceleration acceleration = _loadModel.Accelerations.GetAcceleration(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (acceleration != null)
            {
                acc = acceleration.Heave;
            }
            return acc;
        }

        public double aRoll(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double acc = 0.0;
            DCLAcceleration acceleration = _loadModel.Accelerations.GetAcceleration(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (acceleration != null)
            {
                acc = acceleration.Roll;
            }
            return acc;
        }

        /// <summary>
        /// Same lookup as aSurge, reading the Pitch component.
        /// </summary>
        public double aPitch(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double acc = 0.0;
            DCLAcceleration acceleration = _loadModel.Accelerations.GetAcceleration(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (acceleration != null)
            {
                acc = acceleration.Pitch;
            }
            return acc;
        }

        public double aYaw(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double acc = 0.0;
            DCLAcceleration acceleration = _loadModel.Accelerations.GetAcceleration(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (acceleration != null)
            {
                acc = acceleration.Yaw;
            }
            return acc;
        }

        #endregion

        #region Hull girder bending moment

        /// <summary>
        /// Finds the Mwv curve for the current condition and load case and evaluates it at x
        /// through GetCurveValue. It returns 0.0 when the condition is Undefined or no curve is
        /// stored.
        /// </summary>
        public double Mwv(int loadCase, double x)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double value = 0.0;
            DCLHullGirderLoad load = _loadModel.HullGirderLoads.GetCurve(_ship.Loads.CurrentCondition, HullGirderLoadTypeEnum.Mwv, (HSRLoadCaseEnum)loadCase);
            if (load != null)
            {
                value = load.GetCurveValue(x);
            }
            return value;
        }

        /// <summary>
        /// Forwards through the int overload, so the Undefined guard and the zero default apply
        /// here as well.
        /// </summary>
        public double Mwv(HSRLoadCaseEnum loadCase, double x)
        {
            return Mwv((int)loadCase, x);
        }

        /// <summary>
        /// The curve is looked up by _ship.Loads.CurrentCondition. There is no Undefined guard
        /// here, and a missing curve yields the single-element array from
        /// GetCurvePointPositionsAsFractionOfL.
        /// </summary>
        public double[] GetMwvCurvePointPositionsAsFractionOfL(LoadingTypeEnum condition, HSRLoadCaseEnum loadCase)
        {
            DCLHullGirderLoad load = _loadModel.HullGirderLoads.GetCurve(_ship.Loads.CurrentCondition, HullGirderLoadTypeEnum.Mwv, loadCase);
            return GetCurvePointPositionsAsFractionOfL(load);
        }

        #endregion

        #region Hull girder shear force

        /// <summary>
        /// Same pattern as Mwv, with the Qwv curve type.
        /// </summary>
        public double Qwv(int loadCase, double x)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double value = 0.0;
            DCLHullGirderLoad load = _loadModel.HullGirderLoads.GetCurve(_ship.Loads.CurrentCondition, HullGirderLoadTypeEnum.Qwv, (HSRLoadCaseEnum)loadCase);
            if (load != null)
            {
                value = load.GetCurveValue(x);
            }
            return value;
        }

        public double Qwv(HSRLoadCaseEnum loadCase, double x)
        {
            return Qwv((int)loadCase, x);
        }

        /// <summary>
        /// Looks up by the current condition, like GetMwvCurvePointPositionsAsFractionOfL.
        /// </summary>
        public double[] GetQwvCurvePointPositionsAsFractionOfL(LoadingTypeEnum condition, HSRLoadCaseEnum loadCase)
        {
            DCLHullGirderLoad load = _loadModel.HullGirderLoads.GetCurve(_ship.Loads.CurrentCondition, HullGirderLoadTypeEnum.Qwv, loadCase);
            return GetCurvePointPositionsAsFractionOfL(load);
        }

        #endregion

        #region Hull girder horizontal bending moment

        /// <summary>
        /// Same pattern as Mwv, with the Mwh curve type.
        /// </summary>
        public double Mwh(int loadCase, double x)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double value = 0.0;
            DCLHullGirderLoad load = _loadModel.HullGirderLoads.GetCurve(_ship.Loads.CurrentCondition, HullGirderLoadTypeEnum.Mwh, (HSRLoadCaseEnum)loadCase);
            if (load != null)
            {
                value = load.GetCurveValue(x);
            }
            return value;
        }

        public double Mwh(HSRLoadCaseEnum loadCase, double x)
        {
            return Mwh((int)loadCase, x);
        }

        public double[] GetMwhCurvePointPositionsAsFractionOfL(LoadingTypeEnum condition, HSRLoadCaseEnum loadCase)
        {
            DCLHullGirderLoad load = _loadModel.HullGirderLoads.GetCurve(_ship.Loads.CurrentCondition, HullGirderLoadTypeEnum.Mwh, loadCase);
            return GetCurvePointPositionsAsFractionOfL(load);
        }

        #endregion

        #region Hull girder torsional moment

        /// <summary>
        /// Same pattern as Mwv, with the Mwt curve type.
        /// </summary>
        public double Mwt(int loadCase, double x)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double value = 0.0;
            DCLHullGirderLoad load = _loadModel.HullGirderLoads.GetCurve(_ship.Loads.CurrentCondition, HullGirderLoadTypeEnum.Mwt, (HSRLoadCaseEnum)loadCase);
            if (load != null)
            {
                value = load.GetCurveValue(x);
            }
            return value;
        }

        public double Mwt(HSRLoadCaseEnum loadCase, double x)
        {
            return Mwt((int)loadCase, x);
        }

        public double[] GetMwtCurvePointPositionsAsFractionOfL(LoadingTypeEnum condition, HSRLoadCaseEnum loadCase)
        {
            DCLHullGirderLoad load = _loadModel.HullGirderLoads.GetCurve(_ship.Loads.CurrentCondition, HullGirderLoadTypeEnum.Mwt, loadCase);
            return GetCurvePointPositionsAsFractionOfL(load);
        }

        #endregion

        #region Common

        /// <summary>
        /// Shifts each stored position by (Lbp − L) and divides by L. For example, with Lbp 200, L
        /// 196 and a stored position of 102, the result is (102 − 4) / 196 = 0.5.
        /// </summary>
        public double[] GetCurvePointPositionsAsFractionOfL(DCLHullGirderLoad curve)
        {
            // With a null curve the caller gets a one-element array holding 0.0, not an empty
            // array.
            double[] x = new double[1];
            if (curve != null)
            {
                double[] positions = curve.CurvePointPositions;
                x = new double[positions.Length];
                for (int i = 0; i < positions.Length; i++)
                {
                    // Lbp and L are read again for each point. A zero L gives infinities or NaN,
                    // not an exception.
                    x[i] = (positions[i] - (_ship.MainDimensions.Lbp - _ship.MainDimensions.L)) / _ship.MainDimensions.L;
                }
            }
            return x;
        }

        #endregion

        #region External sea pressure

        /// <summary>
        /// Returns PPo when yl is zero or positive and PSb when it is negative, so yl = 0 falls on
        /// the PPo side. The result is 0.0 when the condition is Undefined or no pressure entry
        /// exists.
        /// </summary>
        public double GetSeaPressure(int loadCase, double yl)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double value = 0.0;
            DCLExternalSeaPressure pressure = _loadModel.ExternalSeaPressures.GetPressure(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (pressure != null)
            {
                if (yl >= 0)
                {
                    value = pressure.PPo;
                }
                else
                {
                    value = pressure.PSb;
                }
            }
            return value;
        }

        /// <summary>
        /// Uses the same yl split as GetSeaPressure, returning FactorPo for yl ≥ 0 and FactorSb
        /// otherwise.
        /// </summary>
        public double GetSeaPressureFactor(int loadCase, double yl)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double value = 0.0;
            DCLExternalSeaPressure pressure = _loadModel.ExternalSeaPressures.GetPressure(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (pressure != null)
            {
                if (yl >= 0)
                {
                    value = pressure.FactorPo;
                }
                else
                {
                    value = pressure.FactorSb;
                }
            }
            return value;
        }

        /// <summary>
        /// Writes the factor onto the record that GetPressure returns, using the same yl split. It
        /// does nothing when the condition is Undefined or no record exists.
        /// </summary>
        public void SetSeaPressureFactor(int loadCase, double yl, double factor)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return;
            }

            DCLExternalSeaPressure pressure = _loadModel.ExternalSeaPressures.GetPressure(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (pressure != null)
            {
                if (yl >= 0)
                {
                    pressure.FactorPo = factor;
                }
                else
                {
                    pressure.FactorSb = factor;
                }
            }
        }

        /// <summary>
        /// The X coordinate does not depend on yl, so no side selection is made.
        /// </summary>
        public double GetSeaPressureCoordX(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double value = 0.0;
            DCLExternalSeaPressure pressure = _loadModel.ExternalSeaPressures.GetPressure(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (pressure != null)
            {
                value = pressure.X;
            }
            return value;
        }

        /// <summary>
        /// Returns the stored Y, negated when yl is negative. For example, a stored Y of 12 with yl
        /// = −3 gives −12, while yl = 0 keeps 12.
        /// </summary>
        public double GetSeaPressureCoordY(int loadCase, double yl)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double value = 0.0;
            DCLExternalSeaPressure pressure = _loadModel.ExternalSeaPressures.GetPressure(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (pressure != null)
            {
                value = pressure.Y;
            }
            // The sign flip happens after the lookup, so a missing entry gives −0.0 for negative
            // yl, which compares equal to 0.0.
            if (yl < 0)
            {
                value *= -1;
            }
            return value;
        }

        /// <summary>
        /// Like X, the Z coordinate is side-independent.
        /// </summary>
        public double GetSeaPressureCoordZ(int loadCase)
        {
            if (_ship.Loads.CurrentCondition == LoadingTypeEnum.Undefined)
            {
                return 0.0;
            }

            double value = 0.0;
            DCLExternalSeaPressure pressure = _loadModel.ExternalSeaPressures.GetPressure(_ship.Loads.CurrentCondition, (HSRLoadCaseEnum)loadCase);
            if (pressure != null)
            {
                value = pressure.Z;
            }
            return value;
        }

        /// <summary>
        /// Returns −1.0 for the eleven listed load cases and +1.0 for every other value. It reads
        /// neither the current condition nor the model, so it works before HasData and even when
        /// the condition is Undefined.
        /// </summary>
        public double GetSeaPressurePosNeg(int loadCase)
        {
            double posNeg = 1.0;
            // Values outside the enum simply miss every case label and keep the default of +1.0.
            switch ((HSRLoadCaseEnum)loadCase)
            {
                case HSRLoadCaseEnum.DRAMG1H:
                case HSRLoadCaseEnum.DRAMG3H:
                case HSRLoadCaseEnum.DRAMG5H:
                case HSRLoadCaseEnum.DRAMG8H:
                case HSRLoadCaseEnum.COMB10H:
                case HSRLoadCaseEnum.DRAMG12H:
                case HSRLoadCaseEnum.DRAMG14H:
                case HSRLoadCaseEnum.DRAMG16H:
                case HSRLoadCaseEnum.DRAMG18H:
                case HSRLoadCaseEnum.DRAMG20H:
                case HSRLoadCaseEnum.DRAMG22H:
                    posNeg = -1.0;
                    break;
            }
            return posNeg;
        }

        #endregion
    }
}
