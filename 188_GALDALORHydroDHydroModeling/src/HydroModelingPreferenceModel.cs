/*
 * Exposes one user preference on top of PreferenceModel: the table type used for user-defined wind
 * heeling moments. The constructor reads it from the preferences service, passing Azimuth as the
 * default to Get. Reset puts Azimuth back in memory, and Save writes the current value under the
 * same key.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    public class HydroModelingPreferenceModel : PreferenceModel
    {
        private UserDefinedWindHeelingMomentsType userDefinedWindHeelingMomentTableType;

        public HydroModelingPreferenceModel(Sesam.Commons.ApplicationCore.IPreferencesService preferencesService, ILocalizationService localizationService) : base(preferencesService, localizationService)
        {
            Title = this.GetLocalizedString(LocalizationKeys.Title);
            Description = this.GetLocalizedString(LocalizationKeys.Description);
            // Assigns through the property rather than the field, so the loaded value goes through
            // SetValue like any later change.
            UserDefinedWindHeelingMomentTableType = Get(HydroModelingPreferenceKeys.UserDefinedWindHeelingMomentTableType, UserDefinedWindHeelingMomentsType.Azimuth);
        }

        public UserDefinedWindHeelingMomentsType UserDefinedWindHeelingMomentTableType
        {
            get => this.userDefinedWindHeelingMomentTableType;
            set => SetValue(ref this.userDefinedWindHeelingMomentTableType, value);
        }

        /// <summary>
        /// Changes only the in-memory value; the stored preference stays as it was until Save is
        /// called.
        /// </summary>
        public override void Reset()
        {
            UserDefinedWindHeelingMomentTableType = UserDefinedWindHeelingMomentsType.Azimuth;
        }

        public override void Save()
        {
            // Uses the same key the constructor reads, so a saved value is picked up the next time
            // the model is built.
            Set(HydroModelingPreferenceKeys.UserDefinedWindHeelingMomentTableType, this.UserDefinedWindHeelingMomentTableType);
        }

        /// <summary>
        /// Keys passed to GetLocalizedString to fill Title and Description.
        /// </summary>
        public enum LocalizationKeys
        {
            Title,
            Description
        }
    }
}
