using System;
using System.Collections.Generic;
using System.Globalization;

namespace GALDALOR.Sesam.Converters.SNS
{
    /// <summary>
    /// Handles splitting and merging of ids. Used when there is a need to return more than one id from
    /// id transformer. For example, TetraHedron.ToHexaHedron.Nastran version returns extra points. To be able to return them onto Sesam side
    /// this class handles the logic of handling id correctly.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class IdMultiplexer<T>
    {
        /// <summary>
        /// Records every target id issued so far, so a primary id already given out to another
        /// domain is not reused.
        /// </summary>
        private readonly Dictionary<int, object> usedIds = new Dictionary<int, object>();

        private readonly Dictionary<KeyValuePair<T, int>, int> multiToSingleIdsMap =
            new Dictionary<KeyValuePair<T, int>, int>();

        /// <summary>
        /// Highest target id issued; new ids come from one above it when a primary id is already
        /// taken.
        /// </summary>
        private int maxTargetId;

        /// <summary>
        /// Gets a new target id.
        /// Note that this method should be called only for the first id,
        /// subsequent calls for additional ids (in SESAM world) should be preceded by <see cref="IsDefined"/>
        /// method call, and if false, new id should be requested with <see cref="GetTargetId"/> method
        /// </summary>
        /// <param name="additionalData">Additional data differentiating ids from different domains but with the same primary id number</param>
        /// <param name="primaryId">Original/incoming id</param>
        /// <returns>A new id that will be matched with the given additional data and original/incoming id as the primaryId</returns>
        public int GenerateTargetId(T additionalData, int primaryId)
        {
            int id;
            // For example, primary 5 registered for domain A yields 5; primary 5 for domain B then
            // yields maxTargetId plus 1.
            if (usedIds.ContainsKey(primaryId))
            {
                id = maxTargetId + 1;
            }
            else
            {
                id = primaryId;
            }

            RegisterId(additionalData, primaryId, id);
            return id;
        }

        /// <summary>
        /// Checks whether target id has been generated for the given additional data and original/incoming id
        /// </summary>
        /// <param name="additionalData">Additional data (as in <see cref="GenerateTargetId"/> param)</param>
        /// <param name="primaryId">Original/incoming id</param>
        /// <returns></returns>
        public bool IsDefined(T additionalData, int primaryId)
        {
            return multiToSingleIdsMap.ContainsKey(new KeyValuePair<T, int>(additionalData, primaryId));
        }

        /// <summary>
        /// Throws rather than creating an id, so IsDefined and GenerateTargetId must be called
        /// first.
        /// </summary>
        public int GetTargetId(T additionalData, int primaryId)
        {
            var key = new KeyValuePair<T, int>(additionalData, primaryId);
            if (!multiToSingleIdsMap.ContainsKey(key))
            {
                throw new ArgumentException(
                    $"Target id for {additionalData.ToString()} {primaryId.ToString(CultureInfo.InvariantCulture)} has not been generated.");
            }

            return multiToSingleIdsMap[key];
        }

        private void RegisterId(T additionalData, int primaryId, int targetId)
        {
            maxTargetId = Math.Max(maxTargetId, targetId);
            // Add throws when the target id is already used, and the map Add throws when the same
            // pair is generated twice.
            usedIds.Add(targetId, null);
            multiToSingleIdsMap.Add(new KeyValuePair<T, int>(additionalData, primaryId), targetId);
        }
    }
}
