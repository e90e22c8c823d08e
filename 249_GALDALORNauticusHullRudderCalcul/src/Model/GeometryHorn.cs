/*
 * Keeps the horn X and Y positions as expression-backed length parameters. Whenever either
 * parameter reports a changed value, this object raises its own change notification, so listeners
 * on the horn geometry see edits to its coordinates. Only the parameterless constructor sets up
 * those subscriptions.
 */
using System;
using System.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public class GeometryHorn : WorkspaceObject
    {
        public GeometryHorn()
        {

            // Removing the handler before adding it leaves at most one registration per parameter;
            // reading HornX and HornY here also creates their relational properties.
            HornX.PropertyChanged -= PropertyChangedEventHandler;
            HornY.PropertyChanged -= PropertyChangedEventHandler;

            HornX.PropertyChanged += PropertyChangedEventHandler;
            HornY.PropertyChanged += PropertyChangedEventHandler;
        }
        public GeometryHorn(CompositeConcept parent, string name) : base(parent, name)
        {
        }
        void PropertyChangedEventHandler(object sender, EventArgs e)
        {
            PropertyChangedEventArgsEx p = e as PropertyChangedEventArgsEx;
            // Only PropertyChangedEventArgsEx carries OldValue and NewValue, so any other event
            // argument is ignored.
            if (p == null) return;
            if (p.OldValue != p.NewValue)
                RaisePropertyChanged();
        }

        RelationalProperty<LengthParameter> _hornX;
        public LengthParameter HornX { get { return _hornX?.Value ?? (_hornX = new RelationalProperty<LengthParameter>(this, nameof(HornX), CreateParameterWithoutDataFlow<LengthParameter>)); } }
        public string HornXExpression { get { return HornX.Expression; } set { HornX.Expression = value; } }

        RelationalProperty<LengthParameter> _hornY;
        public LengthParameter HornY { get { return _hornY?.Value ?? (_hornY = new RelationalProperty<LengthParameter>(this, nameof(HornY), CreateParameterWithoutDataFlow<LengthParameter>)); } }
        public string HornYExpression { get { return HornY.Expression; } set { HornY.Expression = value; } }
    }
}
