using Weldetec.TaskExecution;
using System.Collections.Generic;

namespace Weldetec.Mathlib
{
	/// <summary>
	/// This interface represents functionality of a container class keeping values of various types. These
	/// values are defnied by thier Id, thier value and thier type (double, vector, matrix and the like).
	/// 
	/// </summary>
public interface IDataCollection
	{
		/// <summary>
		///  Returns a value for a particular variable. Handy for using the indexing operator prettyfies code greatly. 
		/// </summary>
		ITaskData this[string dataItemName] { get; set; }

		/// <summary>
		/// Addresses a named object within a data item, rather than the item itself.
		/// </summary>
		object this[string dataItemName, string objectName ] { get; set; }

		/// <summary>
		/// Use this to test for an item before reading it through the indexer.
		/// </summary>
		bool HasData(string dataItemName);

		Dictionary<string,ITaskData> Items { get; }
	}
}
