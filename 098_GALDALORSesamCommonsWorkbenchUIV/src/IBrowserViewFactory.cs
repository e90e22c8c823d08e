/*
 * Declares a contract for registering an extender view model and view type against a concept type,
 * building concept view models under a parent, and returning the data template for an extender
 * type.
 */
using System;
using System.Windows;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    public interface IBrowserViewFactory
    {
        void RegisterConceptViewModelExtender(Type conceptType, Type viewModelExtenderType, Type extenderViewType);
        ConceptViewModel CreateConceptViewModel(ConceptViewModel parent, GALDALOR.Sesam.Commons.ConceptCore.Concept concept);
        DataTemplate GetExtenderTemplate(Type extenderType);
    }
}
