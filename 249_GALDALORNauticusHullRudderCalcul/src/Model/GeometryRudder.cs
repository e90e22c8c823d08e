/*
 * Keeps the rudder X and Y positions as length parameters and a Corner flag as a bool parameter,
 * each backed by an expression string. When any of the three reports a changed value, this object
 * raises its own change notification. Only the parameterless constructor sets up those
 * subscriptions; the parent-and-name constructor leaves them unattached.
 */
using System;
using System.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public class GeometryRudder : WorkspaceObject
    {
        public GeometryRudder()
        {
            // Removing the handler first keeps at most one registration per parameter; the getters
            // called here also create each relational property on first use.
            Corner.PropertyChanged -= PropertyChangedEventHandler;
            RudderX.PropertyChanged -= PropertyChangedEventHandler;
            RudderY.PropertyChanged -= PropertyChangedEventHandler;

            Corner.PropertyChanged += PropertyChangedEventHandler;
            RudderX.PropertyChanged += PropertyChangedEventHandler;
            RudderY.PropertyChanged += PropertyChangedEventHandler;
        }
        public GeometryRudder(CompositeConcept parent, string name) : base(parent, name)
        {
        }
        void PropertyChangedEventHandler(object sender, EventArgs e)
        {
            PropertyChangedEventArgsEx p = e as PropertyChangedEventArgsEx;
            // Only PropertyChangedEventArgsEx carries OldValue and NewValue, so other event
            // arguments end the handler without notifying.
            if (p == null) return;
            if (p.OldValue != p.NewValue)
                RaisePropertyChanged();
        }
        RelationalProperty<LengthParameter> _rudderX;
        public LengthParameter RudderX { get { return _rudderX?.Value ?? (_rudderX = new RelationalProperty<LengthParameter>(this, nameof(RudderX), CreateParameterWithoutDataFlow<LengthParameter>)); } }
        public string RudderXExpression { get { return RudderX.Expression; } set { RudderX.Expression = value; } }

        RelationalProperty<LengthParameter> _rudderY;
        public LengthParameter RudderY { get { return _rudderY?.Value ?? (_rudderY = new RelationalProperty<LengthParameter>(this, nameof(RudderY), CreateParameterWithoutDataFlow<LengthParameter>)); } }
        public string RudderYExpression { get { return RudderY.Expression; } set { RudderY.Expression = value; } }

        RelationalProperty<BoolParameter> _corner;
        /// <summary>
        /// Uses the same lazy pattern as the length parameters: the property is created once on the
        /// first read, then returned from the relational property.
        /// </summary>
        public BoolParameter Corner { get { return _corner?.Value ?? (_corner = new RelationalProperty<BoolParameter>(this, nameof(Corner), CreateParameterWithoutDataFlow<BoolParameter>)); } }
        public string CornerExpression { get { return Corner.Expression; } set { Corner.Expression = value; } }

    }
}
