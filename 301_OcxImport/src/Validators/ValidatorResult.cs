/*
 * ValidatorResult pairs an error message with the field it concerns, and ValidatorResultContainer
 * collects these results for one item together with that item's info. Results are grouped by
 * comparing the message exactly against the two validators' constants.
 */
namespace OcxImport.Validators
{
    using System.Collections.Generic;
    using System.Linq;

    public class ValidatorResult
    {
        public ValidatorResult(string errorMessage, string errorPropertyName)
        {
            ErrorMessage = errorMessage;
            ErrorPropertyName = errorPropertyName;
        }

        public string ErrorMessage { get; }
        public string ErrorPropertyName { get; }
    }

    public class ValidatorResultContainer
    {
        private List<ValidatorResult> Results { get; }
        private OcxItemInfoContainer ItemInfo { get; }

        public ValidatorResultContainer(OcxItemInfoContainer itemInfo)
        {
            ItemInfo = itemInfo;
            Results = new List<ValidatorResult>();
        }
        public void AddResult(string errorMessage, string errorPropertyName)
        {
            Results.Add(new ValidatorResult(errorMessage, errorPropertyName));
        }

        /// <summary>
        /// This returns the internal list itself, so changes made by the caller also change the
        /// container.
        /// </summary>
        public List<ValidatorResult> GetResults()
        {
            return Results;
        }

        /// <summary>
        /// Only attribute-validator entries are returned; the null-item error matches neither this
        /// filter nor the member filter.
        /// </summary>
        public List<ValidatorResult> GetAttributeResults()
        {
            return FilterResultByErrorMessage(OcxAttributeValidator.InvalidMandatoryAttributeError);
        }

        public List<ValidatorResult> GetMemberResults()
        {
            return FilterResultByErrorMessage(OcxMemberValidator.InvalidMandatoryMemberError);
        }

        public OcxItemInfoContainer GetItemInfo()
        {
            return ItemInfo;
        }

        private List<ValidatorResult> FilterResultByErrorMessage(string errorMessage)
        {
            return Results.Where(x => x.ErrorMessage == errorMessage).ToList();
        }

        public bool Any()
        {
            return Results.Any();
        }
    }
}
