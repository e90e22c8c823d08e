using System;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
		/// <summary>
		/// Enumeration of preference keys.
		/// </summary>
		[NotDocumented]
		public enum PreferenceKeys
		{
			// Workspace Management

			/// <summary>
			/// String, the default name of a new workspace.
			/// </summary>
			DefaultNewWorkspaceName,

			/// <summary>
			/// String, the default workspace folder.
			/// </summary>
			DefaultWorkspaceFolder,

			/// <summary>
			/// Uri, the home page uri.
			/// </summary>
			HomePageUri,

			/// <summary>
			/// An enum value, the culture to use for localization.
			/// </summary>
			LocalizationCulture,

			/// <summary>
			/// Bool, if true the decimal symbol in csv outputs will use the ',' character.
			/// </summary>
			CsvCultureLocal,

			/// <summary>
			/// String, name of the font family to use in the output window.
			/// </summary>
			OutputViewFontFamily,

			/// <summary>
			/// Double, size of the font to use in the output window.
			/// </summary>
			OutputViewFontSize,

			/// <summary>
			/// DirectoryInfo, the folder to use for global add-ins.
			/// </summary>
			SharedAddInsFolder,

			/// <summary>
			/// Bool, True if the application shell window is always on top.
			/// </summary>
			ShellWindowIsAlwaysOnTop,	
			
			/// <summary>
			/// Double, zoom level of the application shell window (1.0 is normal).
			/// </summary>
			ShellWindowScale,	
			
			/// <summary>
			/// Window state of the application shell window.
			/// </summary>
			ShellWindowState,	
        
			/// <summary>
			/// Action to perform on a new shell.
			/// </summary>
			StartupAction, 
			
			/// <summary>
			/// Uri, the status list feed uri.
			/// </summary>
			StatusListFeedUri, 
			
			/// <summary>
			/// Uri, the status list uri.
			/// </summary>
			StatusListUri, 
			
			/// <summary>
			/// DirectoryInfo, the folder to use for user add-ins.
			/// </summary>
			UserAddInsFolder,
			
			/// <summary>
			/// AvalonDockLayoutXML, layout of the application shell window.
			/// </summary>
			WindowLayout,

			/// <summary>
			/// DirectoryInfo, the folder to use for global templates.
			/// </summary>
			SharedTemplatesFolder,

			/// <summary>
			/// DirectoryInfo, the folder to use for user templates.
			/// </summary>
			UserTemplatesFolder,

			/// <summary>
			/// FileInfo, the file to use for the default report template.
			/// </summary>
			DefaultReportTemplateFile,

			/// <summary>
			/// DirectoryInfo, the folder to use for user workspace.
			/// </summary>
			WorkspaceFolder,

			/// <summary>
			/// DirectoryInfo, the folder to use for shared input units.
			/// </summary>
			SharedInputUnitsFolder,

			/// <summary>
			/// DirectoryInfo, the folder to use for user input units.
			/// </summary>
			UserInputUnitsFolder,

			/// <summary>
			/// Bool, True if concept menu should show Cut-Copy-Paste.
			/// </summary>
			ShowConceptMenuCutCopyPaste,

			/// <summary>
			/// Bool, True if concept menu should show Rename.
			/// </summary>
			ShowConceptMenuRename,

			/// <summary>
			/// String, defines how the camera should rotate.
			/// </summary>
			RotationMode,

			/// <summary>
			/// Bool, defines if inertia is enabled.
			/// </summary>
			IsInertiaEnabled,

			/// <summary>
			/// Bool, defines if it is rotate around point is to be used.
			/// </summary>
			RotateAroundPoint,

			/// <summary>
			/// Bool, defines if it is zoom around point  is to be used.
			/// </summary>
			ZoomAroundPoint,

			/// <summary>
			/// String, defines the external renderer to use.
			/// </summary>
			ExternalRenderer,
			/// <summary>
			/// Bool, showing standard input units in the browser.
			/// </summary>
			ShowStandardInputUnits,

			/// <summary>
			/// Int, indentation in the browser.
			/// </summary>
			BrowserIndentation,

			/// <summary>
			/// True if new concepts should be renamed directly upon creation
			/// </summary>
			RenameNewConcepts,

			/// <summary>
			/// Bool, True if the add filtering folder should be shown.
			/// </summary>
			ShowAddFilteringFolder,

			/// <summary>
			/// String, the name of the default template to use when creating new concepts.
			/// Typically the default notion is represented as <c>"Default"</c>.
			/// </summary>
			DefaultTemplate,

			/// <summary>
			/// String, the name of the default input unit to use for new concepts.
			/// Typically the default notion is represented as <c>"Metric (m, kg)"</c>.
			/// </summary>
			DefaultInputUnit,

			/// <summary>
			/// Bool, True if concept menu should show the Open Command file.
			/// </summary>
			ShowConceptMenuOpenCommandShell,

			/// <summary>
			/// Int, the maximum number of concepts in the Add concept sub-menu.
			/// </summary>
			ConceptMenuMaximumAddConceptItems,

			/// <summary>
			/// String, defines the arguments to the external renderer.
			/// </summary>
			ExternalRendererArguments,

			/// <summary>
			/// Bool, True if concept menu should show selection items.
			/// </summary>
			ShowConceptMenuSelectionItems,

			/// <summary>
			/// Bool, True if concept menu should show selected visible model items.
			/// </summary>
			ShowConceptMenuVisibleModelItems,

			/// <summary>
			/// Bool, True if visualization tool bar should show buttons affecting selection.
			/// Including show all, hide all, show selected.
			/// </summary>
			ShowVisualizationToolBarSelectionButtons,

			/// <summary>
			/// Integer, the number of concurrent instances allowed to be running local execution tasks.
			/// </summary>
			NumberOfLocalExecutionThreads,

			/// <summary>
			/// Bool, True if visualization context menu should show selection items.
			/// </summary>
			ShowVisualizationContextMenuVisibilityItems,

			/// <summary>
			/// Bool, True if visualization context should show selection items.
			/// </summary>
			ShowVisualizationContextMenuSelectionItems,

			/// <summary>
			/// Json, defines the buttons on the ribbon quick access toolbar.
			/// </summary>
			RibbonQuickAccessToolbar,

			/// <summary>
			/// Any result equal to or greater than this value will be displayed in scientific notation.
			/// </summary>
			ShowScientificNotationGreaterThanOrEqualTo,

			/// <summary>
			/// Result values appearing in tables are formatted in scientific notation if they are less than this value.
			/// </summary>
			ShowScientificNotationLessThan,

			/// <summary>
			/// Maximum number of digits to the right of the decimal point in scientific notation.
			/// </summary>
			NumberOfDigits,

			/// <summary>
			/// String, the default template folder.
			/// </summary>
			DefaultTemplateFolder,

			/// <summary>
			/// String, the path of the template file marked as default for new workspaces.
			/// </summary>
			DefaultTemplateFile,

			/// <summary>
			/// String, the path of the input unit definition file marked as default for new workspaces.
			/// </summary>
			DefaultInputUnitDefinitionFile,

			/// <summary>
			/// String, the folder models and concept templates were last saved to.
			/// </summary>
			SaveModelPath,

			/// <summary>
			/// String, a user-chosen folder of concept templates.
			/// </summary>
			UserDefinedUINodeFolder,

			/// <summary>
			/// Bool, if true the browser's context menu leaves out the selection submenu (the ribbon holds it).
			/// </summary>
			SelectionMenuInContextMenu,

			/// <summary>
			/// Bool, if true the browser's context menu holds the visible-model submenu.
			/// </summary>
			VisibleModelMenuInContextMenu
		}
}
