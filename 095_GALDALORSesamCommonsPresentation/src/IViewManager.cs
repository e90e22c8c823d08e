using System;
using System.Collections.Generic;
using System.IO;

namespace GALDALOR.Sesam.Commons.PresentationCore;

/// <summary>
///     Interface for all view managers.
/// </summary>
public interface IViewManager
{
#region properties

	/// <summary>
	///     Gets or sets the active content.
	/// </summary>
	/// <value>The active content.</value>
	IContentViewModel? ActiveContent { get; set; }

	/// <summary>
	/// Null when no document is active.
	/// </summary>
	IDocumentViewModel? ActiveDocument { get; set; }
	#endregion properties

#region methods

	/// <summary>
	///     Closes the document.
	/// </summary>
	/// <param name="document">The document.</param>
	void CloseDocument(IDocumentViewModel document);

	/// <summary>
	///     Gets all documents.
	/// </summary>
	/// <returns></returns>
	IEnumerable<IDocumentViewModel> GetDocuments();

	/// <summary>
	///     Opens the document.
	/// </summary>
	/// <param name="document">The document.</param>
	void OpenDocument(IDocumentViewModel document);

	/// <summary>
	///     Restores the layout of the explorer's UI.
	/// </summary>
	/// <param name="s">The stream.</param>
	void RestoreLayout(Stream s);

	/// <summary>
	///     Saves the layout of the explorer's UI.
	/// </summary>
	/// <param name="s">The stream.</param>
	void SaveLayout(Stream s);

	/// <summary>
	///     Registers the tool view model.
	/// </summary>
	/// <typeparam name="T">The type of the tool view model.</typeparam>
	void RegisterToolViewModel<T>();

	/// <summary>
	///     Shows the tool.
	/// </summary>
	/// <typeparam name="T">The type of the tool.</typeparam>
	/// <returns>The view model.</returns>
	T ShowTool<T>() where T : IToolViewModel;

	void Configure(Type sourceType, Type type);
	#endregion methods
}
