/*
 * Delegate type for the model's DataModelChanged event, carrying DataModelChangedEventArgs.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Serialization;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    public delegate void DataModelChangedHandler(object sender, DataModelChangedEventArgs e);
}
