/*
 * Two view models that differ only by type. Each one stores the GeometryData it receives as its
 * Model.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public class ThreadedInBaseViewModel : ViewModelBase<GeometryData>
    {
        public ThreadedInBaseViewModel(GeometryData data)
        {
            Model = data;
        }
    }

    public class NutAndBoltViewModel : ViewModelBase<GeometryData>
    {
        public NutAndBoltViewModel(GeometryData data)
        {
            Model = data;
        }
    }
}
