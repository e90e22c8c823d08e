/*
 * Holds a fixed table of eight propeller materials, keyed by Index 1 to 8. Each row gives the
 * tensile and yield strengths, two U parameters, a fatigue parameter and fatigue strengths at 1e7
 * and 1e8 cycles. Static getters look up a row by index and return one column. The GetUTS and 1e8
 * fatigue getters also take a rule version, which decides which stored value or override applies.
 * An index with no row yields a default instance, so every getter returns 0 for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    internal class MaterialStructure
    {
        /// <summary>
        /// Key matched by GetMaterialStructure. The table uses 1 to 8.
        /// </summary>
        public int Index { get; set; }

        public double UTS { get; set; }

        public double U1 { get; set; }

        public double U2 { get; set; }

        public double YieldStrength { get; set; }

        public double FatigueParameterA { get; set; }

        public double FatigueStrengthE7 { get; set; }

        /// <summary>
        /// 1e8 strength used for polar classes before Edition2025July.
        /// </summary>
        public double FatigueStrengthE8Polar { get; set; }

        /// <summary>
        /// Used for both polar and Baltic classes from Edition2025July on.
        /// </summary>
        public double FatigueStrengthE8Polar2025July { get; set; }
        
        /// <summary>
        /// 1e8 strength used for Baltic classes before Edition2025July.
        /// </summary>
        public double FatigueStrengthE8Baltic { get; set; }

        /// <summary>
        /// Static rows shared by all lookups. Rows 1 and 2 hold identical values.
        /// </summary>
        private static readonly IList<MaterialStructure> _list = new List<MaterialStructure>()
        {
            new MaterialStructure()
            {
                Index = 1,
                UTS = 440,
                U1 = 55,
                U2 = 0.15,
                YieldStrength = 175,
                FatigueParameterA = 0.1,
                FatigueStrengthE7 = 80,
                FatigueStrengthE8Polar = 48,
                FatigueStrengthE8Baltic = 65,
                FatigueStrengthE8Polar2025July = 84
            },
            new MaterialStructure()
            {
                Index = 2,
                UTS = 440,
                U1 = 55,
                U2 = 0.15,
                YieldStrength = 175,
                FatigueParameterA = 0.1,
                FatigueStrengthE7 = 80,
                FatigueStrengthE8Polar = 48,
                FatigueStrengthE8Baltic = 65,
                FatigueStrengthE8Polar2025July = 84
            },
            new MaterialStructure()
            {
                Index = 3,
                UTS = 590,
                U1 = 80,
                U2 = 0.18,
                YieldStrength = 245,
                FatigueParameterA = 0.1,
                FatigueStrengthE7 = 120,
                FatigueStrengthE8Polar = 72,
                FatigueStrengthE8Baltic = 97,
                FatigueStrengthE8Polar2025July = 120
            },
            new MaterialStructure()
            {
                Index = 4,
                UTS = 630,
                U1 = 75,
                U2 = 0.18,
                YieldStrength = 275,
                FatigueParameterA = 0.1,
                FatigueStrengthE7 = 105,
                FatigueStrengthE8Polar = 63,
                FatigueStrengthE8Baltic = 85,
                FatigueStrengthE8Polar2025July = 113
            },
            new MaterialStructure()
            {
                Index = 5,
                UTS = 590,
                U1 = 60,
                U2 = 0.2,
                YieldStrength = 440,
                FatigueParameterA = 0.05,
                FatigueStrengthE7 = 120,
                FatigueStrengthE8Polar = 72,
                FatigueStrengthE8Baltic = 97,
                FatigueStrengthE8Polar2025July = 144
            },
            new MaterialStructure()
            {
                Index = 6,
                UTS = 750,
                U1 = 65,
                U2 = 0.2,
                YieldStrength = 550,
                FatigueParameterA = 0.05,
                FatigueStrengthE7 = 150,
                FatigueStrengthE8Polar = 90,
                FatigueStrengthE8Baltic = 122,
                FatigueStrengthE8Polar2025July = 156
            },
            new MaterialStructure()
            {
                Index = 7,
                UTS = 760,
                U1 = 70,
                U2 = 0.2,
                YieldStrength = 540,
                FatigueParameterA = 0.05,
                FatigueStrengthE7 = 165,
                FatigueStrengthE8Polar = 99,
                FatigueStrengthE8Baltic = 134,
                FatigueStrengthE8Polar2025July = 168
            },
            new MaterialStructure()
            {
                Index = 8,
                UTS = 440,
                U1 = 55,
                U2 = 0.23,
                YieldStrength = 180,
                FatigueParameterA = 0.05,
                FatigueStrengthE7 = 130,
                FatigueStrengthE8Polar = 78,
                FatigueStrengthE8Baltic = 105,
                FatigueStrengthE8Polar2025July = 132
            }
        };

        /// <summary>
        /// Linear search; if several rows shared an index, the last one would win. With no match it
        /// returns a new instance with every property 0, so GetUTS(9, ...) returns 0 rather than
        /// throwing.
        /// </summary>
        private static MaterialStructure GetMaterialStructure(int mat)
        {
            MaterialStructure matst = new MaterialStructure();
            foreach (var m in _list.Where(m => m.Index == mat))
            {
                matst = m;
            }

            return matst;
        }

        /// <summary>
        /// Material 2 gives 520 only under Edition2019July with the old-rule flag, and 440
        /// otherwise.
        /// </summary>
        public static double GetUTS(int mat, RuleVersionEnum ruleVersion, bool useOldRuleVersion)
        {
            double uts = GetMaterialStructure(mat).UTS;
            // Material 2 differs from material 1 only by this override, used under Edition2019July when
            // the old rule version is requested.
            if (mat == 2 && ruleVersion == RuleVersionEnum.Edition2019July && useOldRuleVersion)
            {
                uts = 520;
            }
            
            return uts;
        }

        public static double GetU1(int mat)
        {
            return GetMaterialStructure(mat).U1;
        }

        public static double GetU2(int mat)
        {
            return GetMaterialStructure(mat).U2;
        }

        public static double GetYieldStrength(int mat)
        {
            return GetMaterialStructure(mat).YieldStrength;
        }

        public static double GetFatigueParameterA(int mat)
        {
            return GetMaterialStructure(mat).FatigueParameterA;
        }

        public static double GetFatigueStrengthE7(int mat)
        {
            return GetMaterialStructure(mat).FatigueStrengthE7;
        }

        /// <summary>
        /// For example, material 4 gives 63 before Edition2025July and 113 from then on.
        /// </summary>
        public static double GetFatigueStrengthE8Polar(int mat, RuleVersionEnum ruleVersion)
        {
            if (ruleVersion < RuleVersionEnum.Edition2025July)
            {
                return GetMaterialStructure(mat).FatigueStrengthE8Polar;
            }
            else
            {
                return GetMaterialStructure(mat).FatigueStrengthE8Polar2025July;
            }
            
        }

        /// <summary>
        /// Before Edition2025July the Baltic column applies, giving 97 for material 3. From then on
        /// the shared 2025 column applies, giving 120 for material 3.
        /// </summary>
        public static double GetFatigueStrengthE8Baltic(int mat, RuleVersionEnum ruleVersion)
        {
            if (ruleVersion < RuleVersionEnum.Edition2025July)
            {
                return GetMaterialStructure(mat).FatigueStrengthE8Baltic;
            }
            else
            {
                return GetMaterialStructure(mat).FatigueStrengthE8Polar2025July;
            }
        }
    }
}
