namespace GALDALOR.BRIX.Win.PLA
{
	using System;
	using System.Drawing;
	using System.Reflection;
	using System.Collections;
	using System.Windows.Forms;
	using System.Resources;
	using System.Xml.XPath;
	using GALDALOR.BRIX.Basis;

	/// <summary>
	/// This class contains a series of operations
	/// against embedded resources.
	/// </summary>
	public static class ResourceUtility
	{
		/// <summary>
		/// Returns the cached index for the key, else loads an icon or image, appends it and caches
		/// its index; a missing resource yields 0 and is not cached, so it is looked up again next
		/// call.
		/// </summary>
		public static int GetImage(string icon, ImageList imgList, Hashtable imageMap)
		{
			if (imageMap.ContainsKey(icon))
				return (int) imageMap[icon];
			else
			{
				Icon iconImage = null;
				Image bmpImage = null;
				iconImage = GetIcon(icon);
				if (iconImage != null)
					imgList.Images.Add(iconImage);
				else
				{
					bmpImage = GetImage(icon);
					if (bmpImage != null)
					{
						imgList.Images.Add(bmpImage);
					}
				}
				if (iconImage != null || bmpImage != null)
				{
					// The newly added image is always the last one, so its index is Count - 1.
					int i = imgList.Images.Count-1;
					imageMap.Add(icon, i);
					return i;
				}
				else
					return 0;
			}
		}
		/// <summary>
		/// Returns null when the key cannot be split, no resource manager is found, or the lookup
		/// throws.
		/// </summary>
		public static object GetResource(string key)
		{
			string resourceKey, resourceAssemblyName;
			if (!PLACommon.SplitResourceString(key, out resourceKey, out resourceAssemblyName))
				return null;
			ResourceManager manager = GetResourceManager(resourceAssemblyName);
			if (manager == null)
				return null;
			object resource = null;
			try
			{
				resource = manager.GetObject(resourceKey);
			}
			catch
			{
				return null;
			}
				
			return resource;
		}

		public static Icon GetIcon(string iconKey)
		{
			object icon = GetResource(iconKey);
			if (icon == null)
				return null;
			// A resource of another type yields null rather than an exception.
			Icon iconResource = icon as Icon;
			return iconResource;
		}

		/// <summary>
		/// Gets an image from the appropriate resource file.
		/// </summary>
		/// <param name="imageKey">An image identifier in the following format:
		/// [Assembly]:[key]  For example,  GALDALOR.BRIX.Win.PLA.Resources
		/// [Assembly].resources:[key]
		/// </param>
		/// <returns>An Image, or an Icon that has been converted to an Image.</returns>
		public static Image GetImage(string imageKey)
		{
			object obj = GetResource(imageKey);
			if (obj == null)
				return null;
			Image img = obj as Image;
			if (img != null)
				return img;
			// Maybe it's an icon?
			Icon icon = obj as Icon;
			if (icon == null)
				return null;
			img = icon.ToBitmap();
			return img;
		}

	
		/// <summary>
		/// Gets an image from the appropriate resource file,
		/// and resizes it for display.
		/// </summary>
		/// <param name="imageKey">An image identifier in the following format:
		/// [Assembly]:[key]  For example,  GALDALOR.BRIX.Win.PLA.Resources
		/// [Assembly].resources:[key]
		/// </param>
		/// <param name="width">The new width.</param>
		/// <param name="height">The new height.</param>
		/// <returns>An Image, or an Icon that has been converted to an Image.</returns>
		public static Image GetImage(string imageKey, int width, int height)
		{
			Image img = GetImage(imageKey);
			return ResizeImage(img, width, height);
		}


		/// <summary>
		/// Resizes an image to the given width and height.
		/// </summary>
		/// <param name="img">The image to resize.</param>
		/// <param name="width">The new width.</param>
		/// <param name="height">The new height.</param>
		/// <returns>A scaled version of the image.</returns>
		public static Image ResizeImage(Image img, int width, int height)
		{
			// A null image passes through as null.
			if (img != null)
			{
				img = img.GetThumbnailImage(width, height, null, IntPtr.Zero);
			}
			return img;
		}
		
		public static string GetString(string stringKey)
		{
			string resourceKey, resourceAssemblyName;
			if (!PLACommon.SplitResourceString(stringKey, out resourceKey, out resourceAssemblyName))
				return null;
			// Invoking GetCallingAssembly here makes sense: you don't want to load the resources from
			// the same assembly where the key was stored.
			Assembly a = Assembly.GetCallingAssembly();
			ResourceManager manager = GetResourceManager(resourceAssemblyName, a);
			if (manager == null)
				return null;
			string s = manager.GetString(resourceKey);
			return s;
		}

		private static ArrayList _resourceManagers = new ArrayList();

		public static ResourceManager GetResourceManager(string assemblyName) 
		{
			return GetResourceManager(assemblyName, null);
		}
		/// <summary>
		/// Managers are cached by base name, compared without case; a cached entry wins even when a
		/// different assembly is passed.
		/// </summary>
		public static ResourceManager GetResourceManager(string assemblyName, Assembly assembly) 
		{
			foreach (ResourceManager manager in _resourceManagers) 
			{
				if (String.Compare(manager.BaseName, assemblyName, true) == 0)
					return manager;
			}
			// Without an explicit assembly, the base name is also tried as an assembly name, then
			// with ".resources" appended.
			if (assembly == null)
			{
				assembly = Assembly.LoadWithPartialName(assemblyName);
				if (assembly == null) // just in case:
					assembly = Assembly.LoadWithPartialName(assemblyName + ".resources");
			}
			if (assembly == null)
				return null;
			// Only managers whose assembly was found are cached; failed lookups are retried every
			// time.
			ResourceManager rm = new ResourceManager(assemblyName, assembly);
			_resourceManagers.Add(rm);
			return rm;
			
	
		}
	}
}
