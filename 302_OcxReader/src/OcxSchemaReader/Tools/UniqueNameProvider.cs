/*
 * Keeps names unique across every entity passed to one provider instance and renames clashes with
 * a numeric suffix. An entity with a blank name starts from the prefix plus its GuidRef.
 */
using System.Collections.Generic;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxSchemaReader.Tools
{
    public class UniqueNameProvider
    {
        private readonly SortedSet<string> _uniqueNames = new SortedSet<string>();

        public void SetUniqueName(EntityBase entity, string namePrefix)
        {
            if (entity == null)
            {
                return;
            }

            var uniqueName = string.IsNullOrWhiteSpace(entity.Name) ? namePrefix + entity.GuidRef : entity.Name;

            // If "P" and "P_1" are taken, suffix 1 is skipped and "P_2" is chosen. The loop then
            // ends because "P_2" is not yet in the set.
            var suffix = 0;
            while (_uniqueNames.Contains(uniqueName))
            {
                suffix++;
                if (!_uniqueNames.Contains(uniqueName + "_" + suffix))
                    uniqueName = uniqueName + "_" + suffix;
            }

            entity.Name = uniqueName;
            _uniqueNames.Add(uniqueName);
        }
    }
}
