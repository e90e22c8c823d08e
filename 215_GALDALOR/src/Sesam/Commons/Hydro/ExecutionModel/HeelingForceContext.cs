/*
 * Produces heeling moment results for a set of hull rotation angles. It first runs the wind
 * heeling moment context, then, when a thruster context is set, adds the thruster moment for each
 * angle onto the matching wind result. StructureModel and WindHeelingMomentsContext must be set
 * before Calculate is called. The wind context gets no callback, so the caller's callback fires
 * once per final merged result, only after all sampling is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.ElementModel;
using ResultSet = GALDALOR.Sesam.Commons.Hydro.Analysis.GzSampler.ResultSet;
using GALDALOR.Sesam.Commons.IO;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <inheritdoc />
    public class HeelingForceContext
    {
        private Dictionary<string, SuperElementModel> models;

        private IResourceLocator superElementModelLocator;

        public WindHeelingMomentsContext WindHeelingMomentsContext { get; set; }

        public ThrusterForceContext ThrusterForceContext { get; set; }

        public StructureModel StructureModel { get; set; }

        /// <inheritdoc />
        public void Initialize(IResourceLocator superElementModelLocator)
        {
        }

        /// <inheritdoc />
        public HeelingMomentResult[] Calculate(
            IEnumerable<Angle> rotationAngles,
            Angle rotationAxisAzimuthAngle,
            ResultSet gzResults,
            Length lengthUnit,
            Torque torqueUnit,
            bool parallelize,
            Action<HeelingMomentResult> callback)
        {
            var windResults = WindHeelingMomentsContext.Calculate(rotationAngles, rotationAxisAzimuthAngle, StructureModel, gzResults, lengthUnit, torqueUnit, parallelize, null);
            // The rotation axis azimuth goes to the wind context as its wind direction, while the
            // thruster context receives the finished wind results instead of the azimuth.
            return CalculateThrusterForce(rotationAngles, rotationAxisAzimuthAngle, gzResults, lengthUnit, torqueUnit, parallelize, windResults, callback);
        }

        /// <inheritdoc />
        public HeelingMomentResult[] CalculateThrusterForce(IEnumerable<Angle> rotationAngles, Angle rotationAxisAzimuthAngle, ResultSet gzResults, Length lengthUnit, Torque torqueUnit, bool parallelize, HeelingMomentResult[] windResults, Action<HeelingMomentResult> callback)
        {
            // Without thrusters the wind moments stand alone.
            var thrusterResults = ThrusterForceContext?.Calculate(rotationAngles, gzResults, windResults, StructureModel, lengthUnit, torqueUnit, parallelize, null);
            // ToArray forces the lazy merge, so the summing happens exactly once, before the
            // callbacks run and before the array is returned.
            var results = thrusterResults == null ? windResults : MergeResults(windResults, thrusterResults).ToArray();
            for (var i = 0; i < results.Length; i++)
            {
                callback?.Invoke(results[i]);
            }

            return results;
        }

        private static IEnumerable<HeelingMomentResult> MergeResults(HeelingMomentResult[] windResults, HeelingMomentResult[] thrusterResults)
        {
            if (windResults == null)
            {
                return thrusterResults;
            }

            // Pairs the two arrays by index, so the thruster array must hold at least as many
            // entries as the wind array, in the same angle order; both shown contexts sort their
            // output by AngleOfRotation. The wind objects themselves are modified, so windResults
            // holds the summed moments afterwards.
            return windResults.Select(
                (t, i) =>
                {
                    t.HeelingMoment += thrusterResults[i].HeelingMoment;
                    return t;
                });
        }
    }
}
