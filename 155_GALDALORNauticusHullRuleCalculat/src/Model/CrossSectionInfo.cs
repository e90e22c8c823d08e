/*
 * Wraps one station's cross-section data behind a single breadth lookup, built from either a
 * structural cross-section or a breadth-at-waterline table. FindBreadthAtHeight uses the
 * structural section when one was supplied, and otherwise asks the table using XPos and the
 * draught. If neither source gives a value, it throws.
 */
using System;
using System.Windows;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using static GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public class CrossSectionInfo
    {
        /// <summary>
        /// 站号
        /// </summary>
        public string XPos { get; set; }

        /// <summary>
        /// 结构类片体
        /// </summary>
        private MCrossSection CrossSection { get; set; }

        /// <summary>
        /// 表格片体
        /// </summary>
        public BreadthInWaterlineDataTable BreadthInWaterlineTable { get; set; }

        /// <summary>
        /// 直接通过片体构造
        /// </summary>
        /// <param name="crossSection"></param>
        public CrossSectionInfo(string xPos, MCrossSection crossSection)
        {
            XPos = xPos;
            // Only this constructor sets the structural section, so the table stays null.
            CrossSection = crossSection;
        }

        /// <summary>
        /// 用表格构造(PressCrl会用到这种构造函数)
        /// </summary>
        /// <param name="breadthInWaterlineTable"></param>
        public CrossSectionInfo(string xPos, BreadthInWaterlineDataTable breadthInWaterlineTable)
        {
            XPos = xPos;
            // XPos matters most here, because it is passed to the table lookup together with the
            // draught.
            BreadthInWaterlineTable = breadthInWaterlineTable;
        }

        /// <summary>
        /// 查找吃水处的宽度
        /// </summary>
        /// <param name="draught"></param>
        /// <returns></returns>
        public double FindBreadthAtHeight(double draught)
        {
            // 结构类
            if (CrossSection != null)
            {
                return CrossSection.FindBreadthAtHeight(draught);
            }
            // 表格
            if (BreadthInWaterlineTable != null)
            {
                var bx = BreadthInWaterlineTable.GetBreadth(XPos, draught);
                // A null means the table has no breadth for this station and draught, so control
                // falls through to the exception.
                if (bx != null)
                {
                    return (double) bx;

                }
            }
            // Reached when both sources are null or the table returned null; the draught is shown
            // with three decimals, so 5.2 prints as 5.200.
            throw new Exception($"Can't find breadth at waterline (Bx) for draught={draught:F3} mm.");

        }
    }
}
