/*
 * A contract with one parameterless void Estimate method, so results surface only through the
 * implementer's state.
 */
using System.Windows;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.ControllablePitchMechanism.ViewModel
{
    public interface IEstimateViewModel
    {
        void Estimate();
    }
}
