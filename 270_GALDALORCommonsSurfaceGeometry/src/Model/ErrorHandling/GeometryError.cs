/*
 * Holds one modelling diagnostic (headline, details, object name, optional external reference) and
 * writes it to LogService under the modelling category. Instances come only from CreateWarning,
 * CreateError and CreateInfo, which fix the severity. LogError then picks the matching LogService
 * call and passes it the message built by GetFullErrorMessage, which puts the external reference
 * text on a second line when a reference is set.
 */
using System;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceGeometry.Model.ErrorHandling
{
    public class GeometryError
    {
        #region Nested Types

        private enum ErrorCategories
        {
            Warning = 0,
            Error = 1,
            Info = 2
        }

        #endregion

        #region Fields

        private readonly string _errorHeadLine;
        private readonly string _detailedErrorMessage;
        private readonly ErrorCategories _logCategory;

        #endregion

        #region Properties

        public string ObjectName { get; set; }
        public ExternalReference ExternalReference { get; set; }

        #endregion

        #region Public Methods

        public string GetDetailedErrorMessage()
        {
            return _detailedErrorMessage;
        }        

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns false with an empty text when no reference is set. Otherwise it builds text such
        /// as " (GuidRef = {guid}; Id = 7; External Name = Beam)." and leaves out the name part
        /// when Name is an empty string.
        /// </summary>
        private bool GetExternalRefText(out string text)
        {            
            text = ExternalReference == null ? "" : " (GuidRef = {" + ExternalReference.GuidID + "}; Id = " + ExternalReference.ID;
            if (ExternalReference != null)
                if (ExternalReference.Name != "")
                    text += "; External Name = " + ExternalReference.Name + ").";
                else
                    text += ").";

            return ExternalReference != null;
        }

        private string GetFullErrorMessage()
        {
            // Example: headline "Cannot merge", object "Wall1" and details "gap too large" give
            // "Cannot merge Wall1: gap too large".
            var fullMessage = _errorHeadLine + " " + ObjectName + ": " + _detailedErrorMessage;

            if (GetExternalRefText(out var externalRefText))
                fullMessage += "\n" + externalRefText;
            return fullMessage;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so severity can only be chosen through the three factory methods below.
        /// </summary>
        private GeometryError(string errorHeadline, string errorDetails, string objectName, ErrorCategories category)
        {
            _errorHeadLine = errorHeadline;
            _detailedErrorMessage = errorDetails;
            ObjectName = objectName;
            _logCategory = category;
        }

        #endregion

        #region Public Methods

        public static GeometryError CreateWarning(string errorHeadline, string errorDetails, string objectName)
        {
            return new GeometryError(errorHeadline, errorDetails, objectName, ErrorCategories.Warning);
        }

        public static GeometryError CreateError(string errorHeadline, string errorDetails, string objectName)
        {
            return new GeometryError(errorHeadline, errorDetails, objectName, ErrorCategories.Error);
        }

        public static GeometryError CreateInfo(string errorHeadline, string errorDetails, string objectName)
        {
            return new GeometryError(errorHeadline, errorDetails, objectName, ErrorCategories.Info);
        }

        /// <summary>
        /// The default branch is not reached by instances from the factories, since each factory
        /// passes one of the three defined categories and the field is readonly.
        /// </summary>
        public void LogError()
        {
            switch (_logCategory)
            {
                case ErrorCategories.Warning:
                    LogService.Warning(Constants.LogServiceModellingCategory, GetFullErrorMessage());
                    break;
                case ErrorCategories.Error:
                    LogService.ErrorMessage(Constants.LogServiceModellingCategory, GetFullErrorMessage());
                    break;
                case ErrorCategories.Info:
                    LogService.InfoMessage(Constants.LogServiceModellingCategory, GetFullErrorMessage());
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion
    }
}
