using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.Report.ObjectModel
{
	/// <summary>
	/// Config item that contains information on from which file or from which rule context property to retreive information
	/// from
	/// </summary>
	public class ConfigItem
	{
		public ConfigItem()
		{
			InitialiseNewConfigItem(string.Empty, SourceTypeEnum.Context, string.Empty, null);
		}

		/// <summary>
		/// Sets new ConfigItem from input string.
		/// </summary>
		/// <param name="inputString"></param>
		public ConfigItem(string inputString)
		{
			var identifier = string.Empty;
			var fileName = inputString;
			SourceTypeEnum sourceType;

			//Split input string if it contains identifier.
			string[] tempStrings = inputString.Split('=');

			if (tempStrings.Count() >= 2)
			{
				identifier = tempStrings[0].Trim();
				fileName = tempStrings[1].Trim();
			}

			// The source type is inferred from the name. "ShipData" matches case-insensitively;
			// otherwise ".XML" or ".H5" anywhere in the name decides, and anything else is treated
			// as a context property.
			if (fileName.ToUpper() == "ShipData".ToUpper())
			{
				sourceType = SourceTypeEnum.ShipData;
			}
			else if (fileName.ToUpper().Contains(".XML"))
			{
				sourceType = SourceTypeEnum.XmlFile;
			}
			else if (fileName.ToUpper().Contains(".H5"))
			{
				sourceType = SourceTypeEnum.Hdf5DataBase;
			}
			else
			{
				sourceType = SourceTypeEnum.Context;
			}

			// Initialize config item with parsed values
			InitialiseNewConfigItem(identifier, sourceType, fileName, null);
		}

		/// <summary>
		/// Sets new ConfigItem with the given parameters
		/// </summary>
		/// <param name="identifier">Identifier used in Opc xml</param>
		/// <param name="sourceType">Config item type</param>
		/// <param name="fileName">File name or context property</param>
		public ConfigItem(string identifier, SourceTypeEnum sourceType, string fileName)
		{
			InitialiseNewConfigItem(identifier, sourceType, fileName, null);
		}

		/// <summary>
		/// Sets new ConfigItem with the given parameters and object array
		/// </summary>
		/// <param name="identifier">Identifier used in Opc xml</param>
		/// <param name="sourceType">Config item type</param>
		/// <param name="fileName">File name or context property</param>
		/// <param name="resultArray">Array of passed context properties</param>
		public ConfigItem(string identifier, SourceTypeEnum sourceType, string fileName, object[] resultArray)
		{
			InitialiseNewConfigItem(identifier, sourceType, fileName, resultArray);
		}

		public string Identifier { get; set; }

		public SourceTypeEnum SourceType { get; set; }

		public string FileName { get; set; }

		public object[] ResultArray { get; set; }

		private void InitialiseNewConfigItem(string identifier, SourceTypeEnum sourceType, string fileName, object[] resultArray)
		{
			Identifier = identifier;
			SourceType = sourceType;
			FileName = fileName;
			ResultArray = resultArray;
		}
	}

	/// <summary>
	/// Config list storing all config items 
	/// </summary>
	public sealed class ConfigList
	{
		private readonly SortedList<string, ConfigItem> privateList = new SortedList<string, ConfigItem>();

		/// <summary>
		/// Returns all the configured items.
		/// </summary>
		public SortedList<string, ConfigItem> ConfigItems
		{
			get { return privateList; }
		}

		/// <summary>
		/// Adds new config item from input string.
		/// </summary>
		/// <param name="inputString"></param>
		/// <returns></returns>
		public ConfigItem Add(string inputString)
		{
			ConfigItem newItem = new ConfigItem(inputString);
			// A repeated identifier updates the existing entry, but the returned item is the new,
			// unstored instance. ResultArray of the existing entry is kept.
			if (privateList.ContainsKey(newItem.Identifier))
			{
				var existingItem = privateList[newItem.Identifier];
				existingItem.SourceType = newItem.SourceType;
				existingItem.FileName = newItem.FileName;
			}
			else
			{
				this.Add(newItem);
			}

			return newItem;
		}

		/// <summary>
		/// Adds new config item to the list.
		/// </summary>
		/// <param name="newItem"></param>
		public void Add(ConfigItem newItem)
		{
			// Throws on a duplicate identifier or a null one, as SortedList requires.
			privateList.Add(newItem.Identifier, newItem);
		}

		/// <summary>
		/// Gets config item matching the key.
		/// </summary>
		/// <param name="idKey"></param>
		/// <returns></returns>
		public ConfigItem GetItem(string idKey)
		{
			// On an empty list an empty Context item is returned. With any items present, an
			// unknown key throws KeyNotFoundException.
			if (privateList.Count > 0)
				return privateList[idKey];
			else
				return new ConfigItem(string.Empty, SourceTypeEnum.Context, string.Empty);
		}

		/// <summary>
		/// Clears the complete config list.
		/// </summary>
		public void Clear()
		{
			privateList.Clear();
		}
	}
}
