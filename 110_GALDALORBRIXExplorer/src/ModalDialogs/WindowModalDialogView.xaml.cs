/*
 * A WPF window that acts as an IModalDialog by passing most members either to its own Window
 * properties or to a ModalDialogViewModel, which is also its DataContext. The constructor
 * subscribes to the view model's PropertyChanged and hooks Loaded and Closed. When the view model
 * reports a new "DialogResult", that value is copied onto the window, which ends a ShowDialog
 * call. On Loaded, native style bits for the system menu and the minimize and maximize boxes are
 * cleared according to the view model's flags. Width and Height requests also pick a SizeToContent
 * mode.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace GALDALOR.BRIX.Explorer.ModalDialogs {
	/// <summary>
	/// Interaction logic for WindowModalDialogView.xaml
	/// </summary>
	public partial class WindowModalDialogView : Window, IModalDialog {
		/// <summary>
		/// Reads and writes 32-bit window attributes; with GWL_STYLE these act on the native window
		/// style bits.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		/// <summary>
		/// Style-bit masks cleared with "&amp; ~mask" in the Loaded handler; removing WS_SYSMENU
		/// also removes the title-bar close button.
		/// </summary>
		private const int GWL_STYLE = -16;
		private const int WS_SYSMENU = 0x80000;
		private const int WS_MAXIMIZEBOX = 0x10000; // maximize button
		private const int WS_MINIMIZEBOX = 0x20000; // minimize button

		private readonly ModalDialogViewModel _viewModel;
		/// <summary>
		/// The last width and height asked for through IModalDialog, not the rendered size; 0, the
		/// initial value, means "size this dimension to content".
		/// </summary>
		private double _width;
		private double _height;

		public WindowModalDialogView(ModalDialogViewModel viewModel) {
			InitializeComponent();
			EnumToBooleanConverter enumConverter = new EnumToBooleanConverter();
			_viewModel = viewModel;

			// Detached again in the Closed handler, so the view model keeps no reference to a
			// closed window.
			_viewModel.PropertyChanged += _viewModel_PropertyChanged;
			DataContext = _viewModel;
			Loaded += WindowModalDialogView_Loaded;
			Closed += WindowModalDialogView_Closed;
		}

		/// <summary>
		/// The native handle exists by Loaded. Each step reads the current style before clearing
		/// one bit, so earlier changes are kept. The flags are read only here, so changing them
		/// after load leaves the buttons as they are.
		/// </summary>
		void WindowModalDialogView_Loaded(object sender, RoutedEventArgs e) {
			IntPtr hwnd = new WindowInteropHelper(this).Handle;

			if(!_viewModel.HasCloseButton) {
				SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
			}

			if(!_viewModel.HasMinimizeButton) {
				SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_MINIMIZEBOX);
			}

			if(!_viewModel.HasMaximizeButton) {
				SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_MAXIMIZEBOX);
			}
		}

		/// <summary>
		/// Only "DialogResult" is forwarded; other view model changes reach the UI through
		/// bindings.
		/// </summary>
		void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			if(e.PropertyName == "DialogResult") {
				this.DialogResult = _viewModel.DialogResult;
			}
		}

		void WindowModalDialogView_Closed(object sender, EventArgs e) {
			_viewModel.PropertyChanged -= _viewModel_PropertyChanged;
		}

		#region IModalDialog Members

		bool? IModalDialog.ShowDialog() {
			return this.ShowDialog();
		}

		object IModalDialog.Title {
			get {
				return this.Title;
			}
			set {
				// A null value is not a String either, so null also throws.
				if(value is String == false) {
					throw new ArgumentException("Title must be of type String");
				}
				this.Title = ((string)value);
			}
		}

		/// <summary>
		/// Stored only in the view model; takes effect only if set before the window loads.
		/// </summary>
		public bool HasCloseButton {
			get {
				return _viewModel.HasCloseButton;
			}
			set {
				_viewModel.HasCloseButton = value;
			}
		}

		public bool HasMinimizeButton {
			get {
				return _viewModel.HasMinimizeButton;
			}
			set {
				_viewModel.HasMinimizeButton = value;
			}
		}

		public bool HasMaximizeButton {
			get {
				return _viewModel.HasMaximizeButton;
			}
			set {
				_viewModel.HasMaximizeButton = value;
			}
		}

		ImageSource IModalDialog.Icon {
			get {
				return _viewModel.Icon;
			}
			set {
				_viewModel.Icon = value;
			}
		}

		public Uri IconUri {
			get {
				return _viewModel.IconUri;
			}
			set {
				_viewModel.IconUri = value;
			}
		}

		/// <summary>
		/// Both the view model and the window get the value, but the getter reads the window.
		/// </summary>
		ResizeMode IModalDialog.ResizeMode {
			get {
				return this.ResizeMode;
			}
			set {
				this._viewModel.ResizeMode = value;
				this.ResizeMode = value;
			}
		}

		WindowStyle IModalDialog.WindowStyle {
			get {
				return this.WindowStyle;
			}
			set {
				this._viewModel.WindowStyle = value;
				this.WindowStyle = value;
			}
		}

		public void AddOKButton() {
			_viewModel.AddOKButton();
		}

		public void AddOKButton(string text) {
			_viewModel.AddOKButton(text);
		}

		public void AddOKButton(Func<bool> execute, Func<bool> canExecute) {
			_viewModel.AddOKButton(execute, canExecute);
		}

		public void AddOKButton(string text, Func<bool> execute, Func<bool> canExecute) {
			_viewModel.AddOKButton(text, execute, canExecute);
		}

		public void AddCancelButton() {
			_viewModel.AddCancelButton();
		}

		public void AddCancelButton(string text) {
			_viewModel.AddCancelButton(text);
		}

		public void AddCancelButton(Func<bool> execute, Func<bool> canExecute) {
			_viewModel.AddCancelButton(execute, canExecute);
		}

		public void AddCancelButton(string text, Func<bool> execute, Func<bool> canExecute) {
			_viewModel.AddCancelButton(text, execute, canExecute);
		}

		/// <summary>
		/// For example, setting Width to 400 with Height still 0 selects SizeToContent.Height, so
		/// the window is 400 wide and its height follows its content.
		/// </summary>
		double IModalDialog.Width {
			get {
				return _width;
			}
			set {
				_width = value;
				UpdateSizeToContent();
				this.Width = _width;
			}
		}

		double IModalDialog.Height {
			get {
				return _height;
			}
			set {
				_height = value;
				UpdateSizeToContent();
				this.Height = _height;
			}
		}

		/// <summary>
		/// Maps the zero/non-zero pair of requested sizes to a mode: both 0 gives WidthAndHeight,
		/// only width 0 gives Width, only height 0 gives Height, and neither gives Manual.
		/// </summary>
		void UpdateSizeToContent() {
			if(_width == 0 && _height == 0) {
				this.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
			} else if(_width == 0) {
				this.SizeToContent = System.Windows.SizeToContent.Width;
			} else if(_height == 0) {
				this.SizeToContent = System.Windows.SizeToContent.Height;
			} else {
				this.SizeToContent = System.Windows.SizeToContent.Manual;
			}
		}

		void IModalDialog.Close() {
			this.Close();
		}

		/// <summary>
		/// Writes the window directly, bypassing the view model.
		/// </summary>
		bool? IModalDialog.DialogResult {
			get {
				return this.DialogResult;
			}
			set {
				this.DialogResult = value;
			}
		}

		/// <summary>
		/// The rendered size, which can differ from the requested width held in _width.
		/// </summary>
		double IModalDialog.ActualWidth {
			get {
				return this.ActualWidth;
			}
		}

		double IModalDialog.ActualHeight {
			get {
				return this.ActualHeight;
			}
		}

		System.Windows.WindowStartupLocation IModalDialog.WindowStartupLocation {
			get {
				return this.WindowStartupLocation;
			}
			set {
				this.WindowStartupLocation = value;
			}
		}

		bool IModalDialog.ShowInTaskbar {
			get {
				return this.ShowInTaskbar;
			}
			set {
				this.ShowInTaskbar = value;
			}
		}

		double IModalDialog.Left {
			get {
				return Left;
			}
			set {
				Left = value;
			}
		}

		double IModalDialog.Top {
			get {
				return Top;
			}
			set {
				Top = value;
			}
		}

		/// <summary>
		/// Any later Width or Height set replaces this value through UpdateSizeToContent.
		/// </summary>
		System.Windows.SizeToContent IModalDialog.SizeToContent {
			get {
				return SizeToContent;
			}
			set {
				SizeToContent = value;
			}
		}

		Style IModalDialog.Style {
			get {
				return this.Style;
			}
			set {
				this.Style = value;
			}
		}

		double IModalDialog.MinWidth {
			get {
				return this.MinWidth;
			}
			set {
				this.MinWidth = value;
			}
		}

		double IModalDialog.MaxWidth {
			get {
				return this.MaxWidth;
			}
			set {
				this.MaxWidth = value;
			}
		}

		double IModalDialog.MinHeight {
			get {
				return this.MinHeight;
			}
			set {
				this.MinHeight = value;
			}
		}

		double IModalDialog.MaxHeight {
			get {
				return this.MaxHeight;
			}
			set {
				this.MaxHeight = value;
			}
		}

		/// <summary>
		/// Handlers are attached straight to the window's own events.
		/// </summary>
		event System.ComponentModel.CancelEventHandler IModalDialog.Closing {
			add {
				this.Closing += value;
			}
			remove {
				this.Closing -= value;
			}
		}

		event EventHandler IModalDialog.Closed {
			add {
				this.Closed += value;
			}
			remove {
				this.Closed -= value;
			}
		}

		#endregion
	}
}
