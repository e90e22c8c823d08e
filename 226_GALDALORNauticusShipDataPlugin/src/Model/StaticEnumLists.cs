/*
 * Supplies fixed lists that pair enum members with the display text from their ToName extension.
 * The _AsString lists key each pair by the member name from ToString, and they open with a null
 * key paired with an empty string, which gives an empty choice ahead of the members.
 * ListOfStiffenerAttachmentTypes keys its pairs by the boxed enum value instead. The fields are
 * public static lists built once by static initialization and shared by every caller, so a change
 * made to one list is seen by all users.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.Commons.PresentationCore.Extensions;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public static class StaticEnumLists
    {
        /// <summary>
        /// This list has both the leading null entry and None, so an unset value and the explicit
        /// None member stay distinct choices.
        /// </summary>
        public static List<KeyValuePair<string, string>> ListOfPrimarySlotTypes_AsString = new List<KeyValuePair<string, string>>()
        {
            new KeyValuePair<string, string>(null,string.Empty),
            new KeyValuePair<string, string>(PrimarySlotTypes.D.ToString(), PrimarySlotTypes.D.ToName()),
            new KeyValuePair<string, string>(PrimarySlotTypes.DL.ToString(), PrimarySlotTypes.DL.ToName()),
            new KeyValuePair<string, string>(PrimarySlotTypes.LL.ToString(), PrimarySlotTypes.LL.ToName()),
            new KeyValuePair<string, string>(PrimarySlotTypes.S.ToString(), PrimarySlotTypes.S.ToName()),
            new KeyValuePair<string, string>(PrimarySlotTypes.WT.ToString(), PrimarySlotTypes.WT.ToName()),
            new KeyValuePair<string, string>(PrimarySlotTypes.None.ToString(), PrimarySlotTypes.None.ToName())
        };

        /// <summary>
        /// Keys are enum values, not strings. Unlike the string list below, this list includes
        /// Undefined and has no null entry.
        /// </summary>
        public static List<KeyValuePair<Enum, string>> ListOfStiffenerAttachmentTypes = new List<KeyValuePair<Enum, string>>()
        {

            new KeyValuePair<System.Enum, string>(StiffenerAttachmentTypes.Undefined, StiffenerAttachmentTypes.Undefined.ToName()),
            new KeyValuePair<System.Enum, string>(StiffenerAttachmentTypes.None, StiffenerAttachmentTypes.None.ToName()),
            new KeyValuePair<System.Enum, string>(StiffenerAttachmentTypes.WebStiff, StiffenerAttachmentTypes.WebStiff.ToName()),
            new KeyValuePair<System.Enum, string>(StiffenerAttachmentTypes.TripBracket, StiffenerAttachmentTypes.TripBracket.ToName())
        };
        /// <summary>
        /// Undefined is left out here, so a stored "Undefined" name finds no key in this list. The
        /// null entry stands for no value.
        /// </summary>
        public static List<KeyValuePair<string, string>> ListOfStiffenerAttachmentTypes_AsString = new List<KeyValuePair<string, string>>()
        {
            new KeyValuePair<string, string>(null,string.Empty),
            new KeyValuePair<string, string>(StiffenerAttachmentTypes.None.ToString(), StiffenerAttachmentTypes.None.ToName()),
            new KeyValuePair<string, string>(StiffenerAttachmentTypes.WebStiff.ToString(), StiffenerAttachmentTypes.WebStiff.ToName()),
            new KeyValuePair<string, string>(StiffenerAttachmentTypes.TripBracket.ToString(), StiffenerAttachmentTypes.TripBracket.ToName())
        };

        /// <summary>
        /// Keys are the exact member names Head and Tail, after the empty leading entry.
        /// </summary>
        public static List<KeyValuePair<string, string>> ListOfAttachmentOrientatations_AsString = new List<KeyValuePair<string, string>>()
        {
            new KeyValuePair<string, string>(null,string.Empty),
            new KeyValuePair<string, string>(StiffenerAttachmentOrientatations.Head.ToString(),StiffenerAttachmentOrientatations.Head.ToName()),
            new KeyValuePair<string, string>(StiffenerAttachmentOrientatations.Tail.ToString(),StiffenerAttachmentOrientatations.Tail.ToName())
        };


        /// <summary>
        /// Same layout as the lists above: the empty choice first, then SingleSkin and DoubleSkin
        /// keyed by member name.
        /// </summary>
        public static List<KeyValuePair<string, string>> ListOfConstructionTypes_AsString = new List<KeyValuePair<string, string>>()
        {
            new KeyValuePair<string, string>(null,string.Empty),
            new KeyValuePair<string, string>(StiffConConstructionTypes.SingleSkin.ToString(),StiffConConstructionTypes.SingleSkin.ToName()),
            new KeyValuePair<string, string>(StiffConConstructionTypes.DoubleSkin.ToString(),StiffConConstructionTypes.DoubleSkin.ToName())
        };
    }
}
