using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALDALOR.BRIX.Rules.Design;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using GALDALOR.ShipRules.Common.Compiler;

namespace GALDALOR.ShipRules.RuleDiagram.Controls.MetaData
{
    /// <summary>
    /// Fields and value of a MetaData attribute on a rule interface property.
    /// </summary>
    public class MetaDataViewItem
    {
        /// <summary>
        /// Touch is called on this class after every set and clear, so it must not be null before
        /// Value is set or Clear runs.
        /// </summary>
        public RuleInterfaceClass RuleClass { get; set; }
        public RuleInterfaceClass.Property Property { get; set; }

        /// <summary>
        /// The name of the Meta Data property. 
        /// </summary>
        public string Name { get; set; }
        public MetaDataType Type { get; set; }

        /// <summary>
        /// Designates the possible values this interface can have. If Type is not <see cref="MetaDataType.Enum" /> 
        /// this field must be ignored.
        /// </summary>
        public string EnumName { get; set; }

        /// <summary>
        /// The available values this interface can have (This is the discplayed value)
        /// And the corresponding index value that will be stored.
        /// </summary>
        public Dictionary<string, int> AvailableValues { get; set; }

        private string CreateMetaDataName()
        {
            // Attributes are stored under a "MD_" prefix, so a Name of "Draft" is kept as
            // "MD_Draft".
            return "MD_" + Name;
        }

        /// <summary>
        /// Returns/Sets the current stored interface value. When Type is <see cref="MetaDataType.Text" />, the value reflects
        /// a text result, else the value must be a key in the <see cref="AvailableValues" /> dictionary.
        /// </summary>
        public string Value
        {
            get
            {
                if (Type == MetaDataType.Enum)
                {
                    // For Enum fields the stored attribute holds the index as invariant text, not
                    // the displayed key.
                    var indexString = PropertyAttributesHelper.GetPropertyAttributeValue(Property, CreateMetaDataName());

                    // An index that matches no entry returns null, because FirstOrDefault on a
                    // dictionary yields a default pair.
                    if (!string.IsNullOrWhiteSpace(indexString))
                        return
                            AvailableValues.FirstOrDefault(
                                x => x.Value.ToString(CultureInfo.InvariantCulture) == indexString).Key;
                    // An empty or missing attribute reads back as "-1" rather than as a key.
                    return "-1";
                }
                else
                    return PropertyAttributesHelper.GetPropertyAttributeValue(Property, CreateMetaDataName());
            }
            set
            {
                if (Type == MetaDataType.Enum)
                {
                    // A value that is not a key throws KeyNotFoundException, so "-1" from the
                    // getter cannot be written back.
                    var index = AvailableValues[value].ToString(CultureInfo.InvariantCulture);
                    if (string.IsNullOrWhiteSpace(index))
                        index = "-1";
                    PropertyAttributesHelper.SetPropertyAttribute(Property, CreateMetaDataName(),
                        index);
                }
                else
                    PropertyAttributesHelper.SetPropertyAttribute(Property, CreateMetaDataName(),
                        value);

                // Marks the owning class changed so the new attribute is picked up.
                RuleClass.Touch();
            }
        }

        /// <summary>
        /// Removes this meta data attribute from the property.
        /// </summary>
        public void Clear()
        {
            PropertyAttributesHelper.RemovePropertyAttribute(Property, CreateMetaDataName());
            RuleClass.Touch();
        }
    }
}
