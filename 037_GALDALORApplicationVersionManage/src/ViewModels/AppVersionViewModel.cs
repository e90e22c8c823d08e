using GALDALOR.ApplicationVersionManager.Core;

namespace GALDALOR.ApplicationVersionManager.Tool.ViewModels
{
    /// <summary>
    /// One application version as the tool shows it; a component version has its composite as
    /// parent. UserSpecifiedDefault starts from the registered default flag.
    /// </summary>
    public class AppVersionViewModel : AppVersionPropertyChangedBase
    {
        private bool _userSpecifiedDefault;

        public AppVersionViewModel(Application application, AppVersionViewModel parent)
        {
            _userSpecifiedDefault = application.IsDefault;
        }

        public virtual bool UserSpecifiedDefault
        {
            get => _userSpecifiedDefault;
            set
            {
                _userSpecifiedDefault = value;
                OnPropertyChanged(() => UserSpecifiedDefault);
            }
        }
    }
}
