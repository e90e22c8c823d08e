/*
 * Shows a list of ISymbol items, reports the user's choice to its owner through ParentCallback,
 * then hides itself rather than closing. Enter with an item selected reports OK with that symbol.
 * Escape, or Enter with nothing selected, reports Cancel with null. Owners can forward their key
 * releases through ParentKeyUp to get the same handling, and mouse clicks find the symbol by its
 * Id.
 */
using GALDALOR.Brix.Scripting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for AutoCompletionWindow.xaml
    /// </summary>
    public partial class AutoCompletionWindow
    {
        public delegate void AutoCompParentCallback(
            object sender,
            EnumAutoCompleteResult result,
            ISymbol symbol
            );

        /// <summary>
        /// Called with the outcome before the window hides; if it is null the window still hides
        /// but nothing is reported.
        /// </summary>
        public AutoCompParentCallback ParentCallback;
        /// <summary>
        /// Only the mouse handlers set this; choosing with Enter passes the symbol to the callback
        /// without updating this field.
        /// </summary>
        public ISymbol SelectedSymbol;

        public List<ISymbol> Symbols
        {
            // The cast only works if ItemsSource holds a List of ISymbol, such as one assigned
            // through this setter; any other collection type throws.
            get => (List<ISymbol>)myListBox.ItemsSource;
            set => myListBox.ItemsSource = value;
        }

        public AutoCompletionWindow()
        {
            InitializeComponent();
        }

        void Window_KeyUp(object sender, KeyEventArgs e)
        {
            HandleKeyUp(e);
        }

        void HandleKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Return ||
                e.Key == Key.Escape)
            {
                EnumAutoCompleteResult result = EnumAutoCompleteResult.Cancel;
                ISymbol symbol = null;
                //When pressing Enter
                if (e.Key == Key.Return)
                {
                    if (myListBox.SelectedItem is ISymbol s)
                    {
                        symbol = s;
                        result = EnumAutoCompleteResult.OK;
                    }
                }
                if (ParentCallback != null)
                    ParentCallback(this, result, symbol);
                this.Hide();
            }
        }

        public void ParentKeyUp(object sender, KeyEventArgs e)
        {
            myListBox.Focus();
            this.OnKeyUp(e);
            HandleKeyUp(e);
        }

        private void ListBoxItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Relies on the item template being a StackPanel whose second child is the TextBlock
            // showing the symbol Id; any other layout throws on these casts.
            string itemId = ((TextBlock)((StackPanel)((ListBoxItem)sender).Content).Children[1]).Text;
            var index = -1;
            for (int i = 0; i < Symbols.Count(); i++)
            {
                var symbol = Symbols[i];
                if (symbol.Id == itemId)
                {
                    SelectedSymbol = symbol;
                    index = i;
                    break;
                }
            }
            // If no Id matched, index stays -1, which clears the list selection while
            // SelectedSymbol keeps its earlier value.
            myListBox.SelectedIndex = index;
        }

        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string itemId = ((TextBlock)((StackPanel)((ListBoxItem)sender).Content).Children[1]).Text;
            for (int i = 0; i < Symbols.Count(); i++)
            {
                var symbol = Symbols[i];
                if (symbol.Id == itemId)
                {
                    SelectedSymbol = symbol;
                    if (ParentCallback != null)
                        ParentCallback(this, EnumAutoCompleteResult.OK, symbol);
                    Hide();
                    return;
                }
            }

            // Reached when no Id matches, so the owner still gets a Cancel result.
            if (ParentCallback != null)
                ParentCallback(this, EnumAutoCompleteResult.Cancel, null);
            Hide();
        }
    }
}
