/*
 * Holds the editable values of one drawing for the edit dialog, showing the orientation by the
 * enum's descriptions. DrawingsViewModel reads DrawingName, DrawingNumber, DrawingRevision and
 * DrawingOrientation back after the dialog is confirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    public class EditDrawingViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Defaults for a new drawing are an empty name and number, revision "1" and the first
        /// orientation.
        /// </summary>
        public EditDrawingViewModel()
        {
            DrawingName = string.Empty;
            DrawingNumber = string.Empty;
            DrawingRevision = "1";
            CurrentOrientation = DrawingOrientations[0];
        }
        /// <summary>
        /// A null drawing leaves the three strings null and selects the first orientation.
        /// Otherwise the drawing's orientation is turned into its description, so it matches an
        /// entry of DrawingOrientations.
        /// </summary>
        public EditDrawingViewModel(IDrawing drawing)
        {
            DrawingName = drawing?.DrawingName;
            DrawingNumber = drawing?.DrawingNumber;
            DrawingRevision = drawing?.DrawingRevision;
            CurrentOrientation = drawing == null ? DrawingOrientations[0] : EnumHelper.Description(drawing.DrawingOrientation);
        }
        private string _drawingName;
        public string DrawingName
        {
            get { return _drawingName; }
            set
            {
                _drawingName = value;
                OnPropertyChanged("DrawingName");
            }
        }
        private string _drawingNumber = "1";
        public string DrawingNumber
        {
            get { return _drawingNumber; }
            set
            {
                _drawingNumber = value;
                OnPropertyChanged("DrawingNumber");
            }
        }
        private string _drawingRevision;
        public string DrawingRevision
        {
            get { return _drawingRevision; }
            set
            {
                _drawingRevision = value;
                OnPropertyChanged("DrawingRevision");
            }
        }
        private string _currentOrientation;
        public string CurrentOrientation
        {
            get { return _currentOrientation; }
            set
            {
                _currentOrientation = value;
                OnPropertyChanged("CurrentOrientation");
                // DrawingOrientation is derived from this string, so both are announced together.
                OnPropertyChanged("DrawingOrientation");
            }
        }

        /// <summary>
        /// Converts back by position: the description's index in DrawingOrientations is cast to the
        /// enum, which relies on the members having values 0, 1, 2 and so on. For example, the
        /// third description gives index 2 and so value 2, and a string not in the list gives -1.
        /// </summary>
        public DrawingOrientation DrawingOrientation
        {
            get { return (DrawingOrientation)DrawingOrientations.IndexOf(CurrentOrientation); }
        }

        /// <summary>
        /// Built on each read from Enum.GetValues, which returns the members in ascending value
        /// order.
        /// </summary>
        public IList<string> DrawingOrientations
        {
            get
            {
                var orientations = Enum.GetValues(typeof(DrawingOrientation)).Cast<DrawingOrientation>().Select(o => EnumHelper.Description(o)).ToList();
                return orientations;
            }
        }
    }
}
