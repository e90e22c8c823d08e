/*
 * Stores the five inputs that shape a top wing tank: a square-or-not flag, the distance to the
 * centre line, the height of the vertical part, the height above the base line and the tank-bottom
 * breadth. Each input is a parameter held behind a relational property that is created on first
 * read, and the ...Expression string properties pass straight through to it. SetInput fills the
 * expressions from separately supplied parameter objects and also sets the inherited
 * SplitAtInnerStructure flag. The CopyFrom override takes the expressions from another TopWingTank
 * inside an initialization scope built from the undo/redo, data-flow and journal services and the
 * geometry async service.
 */
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    public class TopWingTank : CrossSectionParameterBase
    {
        #region Properties
        /// <summary>
        /// This field wraps a BoolParameter, unlike the length fields below. It is still set
        /// through its Expression string rather than a bool value.
        /// </summary>
        private RelationalProperty<BoolParameter> isSquareProperty;

        public BoolParameter IsSquare
        {
            get
            {
                if (isSquareProperty == null)
                    isSquareProperty = new RelationalProperty<BoolParameter>(this, "IsSquare", CreateParameter<BoolParameter>);
                return isSquareProperty.Value;
            }
        }

        /// <summary>
        /// Each remaining property field stays null until its getter first runs. The getter then
        /// creates it with this owner, its property name and CreateParameter as factory.
        /// </summary>
        private RelationalProperty<LengthParameter> distToCentreLineProperty;

        public LengthParameter DistToCentreLine
        {
            get
            {
                if (distToCentreLineProperty == null)
                    distToCentreLineProperty = new RelationalProperty<LengthParameter>(this, "DistToCentreLine", CreateParameter<LengthParameter>);
                return distToCentreLineProperty.Value;
            }
        }

        private RelationalProperty<LengthParameter> heightVerticalPartProperty;

        public LengthParameter HeightVerticalPart
        {
            get
            {
                if (heightVerticalPartProperty == null)
                    heightVerticalPartProperty = new RelationalProperty<LengthParameter>(this, "HeightVerticalPart", CreateParameter<LengthParameter>);
                return heightVerticalPartProperty.Value;
            }
        }

        private RelationalProperty<LengthParameter> heightAboveBaseLineProperty;

        public LengthParameter HeightAboveBaseLine
        {
            get
            {
                if (heightAboveBaseLineProperty == null)
                    heightAboveBaseLineProperty = new RelationalProperty<LengthParameter>(this, "HeightAboveBaseLine", CreateParameter<LengthParameter>);
                return heightAboveBaseLineProperty.Value;
            }
        }

        private RelationalProperty<LengthParameter> breadthTankBottomProperty;

        public LengthParameter BreadthTankBottom
        {
            get
            {
                if (breadthTankBottomProperty == null)
                    breadthTankBottomProperty = new RelationalProperty<LengthParameter>(this, "BreadthTankBottom", CreateParameter<LengthParameter>);
                return breadthTankBottomProperty.Value;
            }
        }

        /// <summary>
        /// These string views let callers read or set each parameter by its expression without
        /// handling the parameter objects. Each getter creates its parameter if needed.
        /// </summary>
        public string IsSquareExpression
        {
            get { return IsSquare.Expression; }
            set { IsSquare.Expression = value; }
        }

        public string DistToCentreLineExpression
        {
            get { return DistToCentreLine.Expression; }
            set { DistToCentreLine.Expression = value; }
        }

        public string HeightVerticalPartExpression
        {
            get { return HeightVerticalPart.Expression; }
            set { HeightVerticalPart.Expression = value; }
        }

        public string HeightAboveBaseLineExpression
        {
            get { return HeightAboveBaseLine.Expression; }
            set { HeightAboveBaseLine.Expression = value; }
        }

        public string BreadthTankBottomExpression
        {
            get { return BreadthTankBottom.Expression; }
            set { BreadthTankBottom.Expression = value; }
        }

        #endregion

        #region Constructors

        public TopWingTank()
        {
        }

        public TopWingTank(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        #endregion

        /// <summary>
        /// Copies the expression text from each given parameter into this tank's own parameters.
        /// The plain bool split goes directly to SplitAtInnerStructure.Value. A null parameter
        /// argument throws when its Expression is read, after the earlier assignments have already
        /// happened.
        /// </summary>
        public void SetInput(string namePrefix, BoolParameter issquare, LengthParameter disttocentreline, LengthParameter heightverticalpart, LengthParameter heightabovebaseline, LengthParameter breadthtankbottom, bool split)
        {
            IsSquare.Expression = issquare.Expression;
            DistToCentreLine.Expression = disttocentreline.Expression;
            HeightVerticalPart.Expression = heightverticalpart.Expression;
            HeightAboveBaseLine.Expression = heightabovebaseline.Expression;
            BreadthTankBottom.Expression = breadthtankbottom.Expression;
            SplitAtInnerStructure.Value = split;
        }

        public override void CopyFrom(CrossSectionParameterBase source, TransformationInfo transInfo = null, ICopyMappings mapping = null)
        {
            // The scope is opened before the type check. A source that is not a TopWingTank
            // therefore still opens and disposes the scope but changes nothing.
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GeometryAsyncService.Service, null))
            {
                if (!(source is TopWingTank tank))
                    return;
                IsSquare.Expression = tank.IsSquare.Expression;
                DistToCentreLine.Expression = tank.DistToCentreLine.Expression;
                HeightVerticalPart.Expression = tank.HeightVerticalPart.Expression;
                HeightAboveBaseLine.Expression = tank.HeightAboveBaseLine.Expression;
                BreadthTankBottom.Expression = tank.BreadthTankBottom.Expression;
            }
        }

    }
}
