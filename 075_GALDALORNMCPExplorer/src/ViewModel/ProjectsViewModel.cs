/*
 * Declares a view model class that adds no members to NotifyPropertyChangedBase.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    public class ProjectsViewModel : NotifyPropertyChangedBase
    {
    }
}
