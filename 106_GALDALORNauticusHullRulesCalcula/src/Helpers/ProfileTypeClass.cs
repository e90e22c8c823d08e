/*
 * Wraps each StiffenerTypeEnum value in an object whose Name is the value's enum text, and keeps
 * one shared list of these wrappers.
 */
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class ProfileTypeClass
    {
        public ProfileTypeClass(StiffenerTypeEnum _profileType)
        {
            ProfileType = _profileType;
        }

        public StiffenerTypeEnum ProfileType { get; set; }

        private static ObservableCollection<ProfileTypeClass> _ProfileTypeList;
        public static ObservableCollection<ProfileTypeClass> ProfileTypeList
        {
            get
            {
                // Built on the first read only; later reads return that same collection, so a
                // caller's add or remove is seen everywhere.
                if (_ProfileTypeList == null)
                {
                    _ProfileTypeList = new ObservableCollection<ProfileTypeClass>();
                    foreach (StiffenerTypeEnum EnumValue in Enum.GetValues(typeof(StiffenerTypeEnum)))
                    {
                        _ProfileTypeList.Add(new ProfileTypeClass(EnumValue));
                    }
                }
                return _ProfileTypeList;
            }

        }

        public string Name
        {
            // Follows later changes to ProfileType; a value with no enum member gives its number
            // as text.
            get { return this.ProfileType.ToString(); }
        }
    }
}
