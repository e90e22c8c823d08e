/*
 * View model for the design page of the rules plugin, built on the shared rules base view model
 * over a RulesDesignModel. It keeps a collection of drawing canvases, which a checkbox click
 * clears, and a fixed 300 by 300 viewport size. It reinitialises itself whenever the selection
 * message carries a RulesDesignModel. Rule messages pass straight through to RulesData, which the
 * base fills in from the model during Init.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    class DesignViewModel : RulesBaseViewModel<RulesDesignModel>
    {
        /// <summary>
        /// Reads and writes RulesData directly, so RulesData must already be set by Init, through
        /// SetThisModel, before this is bound or assigned.
        /// </summary>
        public string RuleMessages
        {
            get { return RulesData.RuleMessages; }
            set
            {
                RulesData.RuleMessages = value;
            }
        }
        public ObservableCollection<Canvas> DrawingCanvases { get; set; }
        /// <summary>
        /// Both viewport sizes are constants, so any drawing sized from them works in a 300 by 300
        /// area.
        /// </summary>
        public double SizeXViewport { get { return 300.0; } }
        public double SizeYViewport { get { return 300.0; } }

        public DesignViewModel(){
            DrawingCanvases = new ObservableCollection<Canvas>();
        }

        /// <summary>
        /// Init runs the base initialisation chain, which sets RulesData and subscribes to its
        /// changes, so this constructor gives a ready view model.
        /// </summary>
        public DesignViewModel(RulesDesignModel model)
        {
            DrawingCanvases = new ObservableCollection<Canvas>();
            Init(model);
        }

        /// <summary>
        /// A click on a checked box only unchecks it. Any other case, including a sender that is
        /// not a CheckBox, clears the canvases. SelectedGeoEntry is refreshed after either branch.
        /// </summary>
        public override void OnCheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox item = sender as CheckBox;
            if (item != null && item.IsChecked != null && (bool)item.IsChecked)
            {
                item.IsChecked = false;
            }
            else
            {
                CreateNewDrawing();
            }

            Refresh("SelectedGeoEntry");
        }

        private void CreateNewDrawing()
        {
            DrawingCanvases.Clear();
        }

        /// <summary>
        /// Selections of any other model type are ignored, so the view keeps its current model.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is RulesDesignModel)
            {
                Init(selMessage.Selected as RulesDesignModel);
            }
        }

        protected override void OnPropertyChangedAll()
        {
            base.OnPropertyChangedAll();
        }
        protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        protected override void DoRefresh(string propertyName)
        {
        }

        protected override bool GeneratePropertyList()
        {
            if (!base.GeneratePropertyList())
                return false;

            return true;
        }
    }
}
