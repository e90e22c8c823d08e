/*
 * Holds five length parameters for a bulkhead stool (left and right heights, and left, middle and
 * right widths) and fills their expression text from an input-parameter object or from another
 * stool. Each parameter sits behind a relational property that is built the first time it is read.
 * The string ...Expression properties read and write straight through to those parameter objects.
 * The two stool-to-stool copy paths differ only in how they treat the source: SetInput afterwards
 * calls DeleteChildrenFromDataFlow on it, while CopyFrom leaves it untouched.
 */
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    public class BulkheadStool : CrossSectionParameterBaseNonScriptable
    {
        /// <summary>
        /// Stays null until HeightLeft is first read. The getter then builds it with this owner,
        /// the name "HeightLeft" and CreateParameter as factory, and later reads reuse the same
        /// wrapper. The other four fields follow the same pattern under their own names.
        /// </summary>
        private RelationalProperty<LengthParameter> heightLeft;
        public LengthParameter HeightLeft
        {
            get
            {
                if (heightLeft == null)
                    heightLeft = new RelationalProperty<LengthParameter>(this, "HeightLeft", CreateParameter<LengthParameter>);
                return heightLeft.Value;
            }
        }

        private RelationalProperty<LengthParameter> heightRight;
        public LengthParameter HeightRight
        {
            get
            {
                if (heightRight == null)
                    heightRight = new RelationalProperty<LengthParameter>(this, "HeightRight", CreateParameter<LengthParameter>);
                return heightRight.Value;
            }
        }

        private RelationalProperty<LengthParameter> widthLeft;
        public LengthParameter WidthLeft
        {
            get
            {
                if (widthLeft == null)
                    widthLeft = new RelationalProperty<LengthParameter>(this, "WidthLeft", CreateParameter<LengthParameter>);
                return widthLeft.Value;
            }
        }

        private RelationalProperty<LengthParameter> widthMid;
        public LengthParameter WidthMid
        {
            get
            {
                if (widthMid == null)
                    widthMid = new RelationalProperty<LengthParameter>(this, "WidthMid", CreateParameter<LengthParameter>);
                return widthMid.Value;
            }
        }

        private RelationalProperty<LengthParameter> widthRight;
        public LengthParameter WidthRight
        {
            get
            {
                if (widthRight == null)
                    widthRight = new RelationalProperty<LengthParameter>(this, "WidthRight", CreateParameter<LengthParameter>);
                return widthRight.Value;
            }
        }

        /// <summary>
        /// Even a get on any of these expression properties goes through the parameter getter, so
        /// reading one creates its relational property if it does not exist yet.
        /// </summary>
        public string HeightLeftExpression
        {
            get { return HeightLeft.Expression; }
            set { HeightLeft.Expression = value; }
        }

        public string HeightRightExpression
        {
            get { return HeightRight.Expression; }
            set { HeightRight.Expression = value; }
        }

        public string WidthLeftExpression
        {
            get { return WidthLeft.Expression; }
            set { WidthLeft.Expression = value; }
        }

        public string WidthMidExpression
        {
            get { return WidthMid.Expression; }
            set { WidthMid.Expression = value; }
        }

        public string WidthRightExpression
        {
            get { return WidthRight.Expression; }
            set { WidthRight.Expression = value; }
        }

        #region Constructors

        public BulkheadStool()
        {
        }

        public BulkheadStool(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #endregion

        /// <summary>
        /// Copies only the expression strings, so this stool keeps its own parameter objects. Every
        /// source field has the same name as its target here. A null inputParams throws on the
        /// first line, before anything is assigned.
        /// </summary>
        public void SetInput(BulkheadStoolParameters inputParams)
        {
            HeightLeft.Expression = inputParams.HeightLeft.Expression;
            HeightRight.Expression = inputParams.HeightRight.Expression;
            WidthLeft.Expression = inputParams.WidthLeft.Expression;
            WidthMid.Expression = inputParams.WidthMid.Expression;
            WidthRight.Expression = inputParams.WidthRight.Expression;
        }

        /// <summary>
        /// All five expressions are read from the source before DeleteChildrenFromDataFlow is
        /// called on it, so the values are taken over first and only then does the source drop its
        /// children from the data flow.
        /// </summary>
        public void SetInput(BulkheadStool stool)
        {
            HeightLeft.Expression = stool.HeightLeft.Expression;
            HeightRight.Expression = stool.HeightRight.Expression;
            WidthLeft.Expression = stool.WidthLeft.Expression;
            WidthMid.Expression = stool.WidthMid.Expression;
            WidthRight.Expression = stool.WidthRight.Expression;
            stool.DeleteChildrenFromDataFlow();
        }

        /// <summary>
        /// Makes the same five assignments as the SetInput overload above but never calls
        /// DeleteChildrenFromDataFlow, so use this one when the source stool must keep its children
        /// in the data flow.
        /// </summary>
        public void CopyFrom(BulkheadStool stool)
        {
            HeightLeft.Expression = stool.HeightLeft.Expression;
            HeightRight.Expression = stool.HeightRight.Expression;
            WidthLeft.Expression = stool.WidthLeft.Expression;
            WidthMid.Expression = stool.WidthMid.Expression;
            WidthRight.Expression = stool.WidthRight.Expression;
        }

    }
}
