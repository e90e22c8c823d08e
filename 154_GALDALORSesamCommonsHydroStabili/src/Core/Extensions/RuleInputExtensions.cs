using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Types;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Extensions
{
    /// <summary>
    /// The rules input of a rule context, its stability at named angles and the variables it keeps for the criteria.
    /// </summary>
    public static class RuleInputExtensions
    {
        private static readonly ConditionalWeakTable<IStabilityRulesInput, Dictionary<Type, DerivedVariable>> Variables =
            new ConditionalWeakTable<IStabilityRulesInput, Dictionary<Type, DerivedVariable>>();

        extension(IStabilityRuleContext context)
        {
            /// <summary>The rules input the context judges.</summary>
            public IStabilityRulesInput RuleInput => context.StabilityAnalysis;
        }

        extension(IStabilityRulesInput input)
        {
            /// <summary>Whether the unit is column-stabilized.</summary>
            public bool IsColumnStabilizedUnit => input.MobileOffshoreDrillingUnitType == MobileOffshoreDrillingUnitTypes.ColumnStabilizedUnit;
        }

        /// <summary>
        /// The stability at the named angle (VariableNameStatics); an angle the curves never reach is infinite.
        /// </summary>
        public static StabilityResult GetStabilityForNamedAngle(this IStabilityRulesInput input, string name)
        {
            var result = new CapsizingResult(input);
            var angle = name switch
            {
                VariableNameStatics.FirstInterceptAngle => result.StabilityAssessment.FirstAngle,
                VariableNameStatics.SecondInterceptAngle => input.HeelingArmCurve == null ? result.FullStabilityRange.Max : input.RightingArmCurve.GetSecondIntercept(input.HeelingArmCurve),
                VariableNameStatics.NamedAngleDeckImmersion => input.DeckHeightCurve.GetHeightCrossing(0, input.EquilibriumInclinationAngle, 180),
                VariableNameStatics.Float or VariableNameStatics.EquilibriumAngle => input.EquilibriumInclinationAngle,
                _ => throw new ArgumentException("No angle is named " + name, nameof(name))
            };
            return new StabilityResult { StabilityAngle = angle, InitialMetacentricHeight = input.MetacentricHeight };
        }

        /// <summary>
        /// The excess of the righting moment area over the heeling moment area between the angles, as a ratio of the heeling
        /// moment area (0.4 for a righting area 40 % larger).
        /// </summary>
        public static double GetAreaBetweenAngles(this IStabilityRulesInput input, double fromAngle, double toAngle) =>
            input.RightingMomentCurve.Integrate(fromAngle, toAngle) / input.HeelingMomentCurve.Integrate(fromAngle, toAngle) - 1;

        /// <summary>
        /// The one instance of the variable that every criterion judging this rules input shares.
        /// </summary>
        public static T GetCachedStabilityRuleVariable<T>(this IStabilityRulesInput input) where T : DerivedVariable
        {
            var variables = Variables.GetOrCreateValue(input);
            lock (variables)
            {
                if (!variables.TryGetValue(typeof(T), out var variable))
                    variables[typeof(T)] = variable = Activator.CreateInstance<T>();
                return (T)variable;
            }
        }
    }
}
