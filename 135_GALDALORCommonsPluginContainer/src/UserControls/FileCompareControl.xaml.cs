/*
 * Shows two list boxes, lbSource and lbDepot, side by side and keeps them aligned: picking a row
 * in one selects the same index in the other, and scrolling one moves the other to the same
 * offsets. Each scroll handler finds the ScrollViewer inside both boxes through
 * GetDescendantByType before copying offsets. The diff text boxes start empty and hidden, and the
 * OK button resets them the same way before closing the hosting window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    /// <summary>
    /// Interaction logic for FileCompareControl.xaml
    /// </summary>
    public partial class FileCompareControl : UserControl
    {
		public FileCompareControl()
		{
	  		this.InitializeComponent();

	  		this.txtClientDiff.Text = "";
	  		this.txtServerDiff.Text = "";
	  		this.txtClientDiff.Visibility = Visibility.Hidden;
	  		this.txtServerDiff.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Depth-first search of the visual tree for the first element whose type equals the given
		/// type exactly, so subclasses don't match. Templates are applied first so template parts
		/// such as a list box's ScrollViewer exist as children; null input gives null.
		/// </summary>
		public Visual GetDescendantByType(Visual element, Type type)
		{
	  		if (element == null)
			{
		  		return null;
			}
	  		if (element.GetType() == type)
			{
		  		return element;
			}

	  		Visual foundElement = null;
	  		if (element is FrameworkElement)
			{
		  		(element as FrameworkElement).ApplyTemplate();
			}
	  		for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
			{
		  		Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
		  		foundElement = this.GetDescendantByType(visual, type);
		  		if (foundElement != null)
				{
			  		break;
				}
			}
	  		return foundElement;
		}

		private void btnDiffOk_Click(object sender, RoutedEventArgs e)
		{
	  		this.txtClientDiff.Text = "";
	  		this.txtServerDiff.Text = "";
	  		this.txtClientDiff.Visibility = Visibility.Hidden;
	  		this.txtServerDiff.Visibility = Visibility.Hidden;

	  		Window.GetWindow(this).Close();
		}

		private void lbDepot_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
	  		// Assigning the index the other box already holds doesn't change its selection, so the
	  		// two handlers don't keep triggering each other.
	  		this.lbSource.SelectedIndex = this.lbDepot.SelectedIndex;
		}

		private void lbSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
	  		this.lbDepot.SelectedIndex = this.lbSource.SelectedIndex;
		}

		private void lbx_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
	  		ScrollViewer lbViewer1 = this.GetDescendantByType(this.lbSource, typeof(ScrollViewer)) as ScrollViewer;
	  		ScrollViewer lbViewer2 = this.GetDescendantByType(this.lbDepot, typeof(ScrollViewer)) as ScrollViewer;
	  		// Copies lbSource's offsets onto lbDepot; lbx_ScrollChanged2 copies the other way.
	  		lbViewer2.ScrollToVerticalOffset(lbViewer1.VerticalOffset);
	  		lbViewer2.ScrollToHorizontalOffset(lbViewer1.HorizontalOffset);
		}

		private void lbx_ScrollChanged2(object sender, ScrollChangedEventArgs e)
		{
	  		ScrollViewer lbViewer1 = this.GetDescendantByType(this.lbSource, typeof(ScrollViewer)) as ScrollViewer;
	  		ScrollViewer lbViewer2 = this.GetDescendantByType(this.lbDepot, typeof(ScrollViewer)) as ScrollViewer;

	  		lbViewer1.ScrollToVerticalOffset(lbViewer2.VerticalOffset);
	  		lbViewer1.ScrollToHorizontalOffset(lbViewer2.HorizontalOffset);
		}
    }
}
