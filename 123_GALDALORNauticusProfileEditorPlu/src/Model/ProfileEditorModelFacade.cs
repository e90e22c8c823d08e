/*
 * Loads the stiffener profile library once when constructed and turns it into a browser tree.
 * GetBrowserView puts a "Profile Table" node under the caller's parent node and four category
 * folders beneath it. It then adds one leaf per profile, filed by the profile's category. Each
 * call builds a new set of nodes rather than reusing earlier ones, so the tree reflects the
 * profiles loaded at construction time.
 */
namespace GALDALOR.Nauticus.ProfileEditor.Plugin.Model
{
	using System;
	using System.Windows;

	using GALDALOR.Commons.Plugin.Interfaces;
	using GALDALOR.Commons.Plugin.Model;
	using GALDALOR.Nauticus.Hull.ProfileLibrary;
	using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

	/// <summary>
	/// Model facade exposing the profile library as browser nodes.
	/// </summary>
    public class ProfileEditorModelFacade : ObservableModelBase, IModelFacade
	{
		/// <summary>
		/// Filled only in the constructor; GetBrowserView walks this collection each time it runs.
		/// </summary>
		public StiffenerProfiles allProfiles;
		/// <summary>
		/// Constructor
		/// </summary>
		public ProfileEditorModelFacade()
		{
			// The library is read here, once per facade, so creating a new facade reloads every
			// profile from the files.
			ProfileLibrary _lib = Library.CreateLibraryFromFiles(null, true);
			allProfiles = _lib.AllProfiles;
		}


    #region Implementation of IModelFacade
		/// <summary>
		/// Method for connecting the Browser nodes for the ProfileTable
		/// </summary>
		/// <param name="parentNode">Main Browser node</param>
		/// <param name="wsItem">ModelFacade - parent of the browser nodes</param>
		public void GetBrowserView(IBrowserNode parentNode, IWorkspaceItem wsItem)
        {
			// The pack URIs point into other plugin assemblies, so those assemblies' resources
			// must be present for the icons to resolve.
			parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.FrameTablePlugin;component/ResourceFolder/Images/surfaceship.png";

			// Only this top node and the profile leaves carry the workspace item; the four
			// category folders leave WorkspaceItem unset.
			var node = new BrowserNode
			{
				Name = "Profile Table",
				Object = null,
				ImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png",
				WorkspaceItem = wsItem
			};
			parentNode.Children.Add(node);

			var flat_bars = new BrowserNode
			{
				Name = "Flat bars",
				Object = null,
				ImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png",
			};
			node.Children.Add(flat_bars);

			var Bulbs = new BrowserNode
			{
				Name = "Bulbs",
				Object = null,
				ImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png",
			};
			node.Children.Add(Bulbs);

			var L_Angles = new BrowserNode
			{
				Name = "L Angle profiles",
				Object = null,
				ImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png",
			};
			node.Children.Add(L_Angles);

			var T_bars = new BrowserNode
			{
				Name = "T bars",
				Object = null,
				ImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png",
			};
			node.Children.Add(T_bars);

			// Each leaf is labelled with ProfileName and keeps the StiffenerProfile itself in
			// Object.
			foreach (StiffenerProfile prof in this.allProfiles)
			{
				var child = new BrowserNode
				{
					Name = prof.ProfileName,
					Object = prof,
					ImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png",
					WorkspaceItem = wsItem
				};
				// There is no default branch: a profile of any other category gets a node built
				// but attached to no folder, so it does not appear in the tree.
				switch (prof.Category)
				{
					case ProfileCategory.FlatBarsCategory:
						flat_bars.Children.Add(child);
						break;
					case ProfileCategory.BulbsCategory:
						Bulbs.Children.Add(child);
						break;
					case ProfileCategory.LprofilesCategory:
						L_Angles.Children.Add(child);
						break;
					case ProfileCategory.TprofilesCategory:
						T_bars.Children.Add(child);
						break;
				}
				
			}
				
          
        }

        /// <summary>
        /// Does nothing, so the tree changes only when GetBrowserView is called again.
        /// </summary>
        public void Update()
        {
            // Stub
        }

        #endregion
    }
}
