using System;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Names the preference that was changed or deleted: its owner and key.
	/// </summary>
	public class PreferenceEventArgs : EventArgs
	{
		public PreferenceEventArgs(string ownerId, string key)
		{
			OwnerId = ownerId;
			Key = key;
		}

		public string OwnerId { get; private set; }

		public string Key { get; private set; }
	}
}
