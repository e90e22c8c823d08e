/*
 * Identifies an external item by a string ID, with an optional GUID and a name that are used only
 * in GetDescription. Both Equals overloads compare IDs ordinally, and both first require the given
 * ID and this ID to be non-blank, throwing ArgumentException otherwise.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    public class ExternalReference : IExternalReference
    {
        public string ID { get; set; }

        public Guid? GuidID { get; set; }

        public string Name { get; set; }

        public bool Equals(string id)
        {
            ValidateComparisonData(id);

            return this.ID == id;
        }

        public bool Equals(ExternalReference externalReference)
        {
            ValidateComparisonData(externalReference.ID);

            return this.ID == externalReference.ID;
        }

        public string GetDescription()
        {
            // Example: ID "A1", no GuidID and Name "Beam" yield "Id = A1, Name = Beam."; the
            // GuidRef part is inserted only when GuidID has a value, and a blank Name is left out.
            string description = "Id = " + ID;

            if (GuidID.HasValue)
            {
                description += $", GuidRef = {GuidID.Value}";
            }

            if(!string.IsNullOrWhiteSpace(Name))
            {
                description += ", Name = " + Name;
            }

            return description + ".";
        }

        private void ValidateComparisonData(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentException("Invalid id value passed. Id must be a non-empty string.");
            }

            if (string.IsNullOrWhiteSpace(this.ID))
            {
                throw new ArgumentException("Invalid ExternalReference. Id property of ExternalReference must be a non-empty string");
            }
        }
    }
}
