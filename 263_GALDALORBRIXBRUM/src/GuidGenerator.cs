/*
 * Generates sequential guids: a shared instance, created on first request, starts from a random
 * guid, and each GetNextGuid call adds one to the last guid's bytes.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Generates sequential guids by incrementing the last generated guid.
	/// </summary>
	public class GuidGenerator
	{
		private static GuidGenerator uniqueInstance;
		private Guid lastGuid;


		public GuidGenerator() {
			lastGuid = Guid.NewGuid();
		}

		public static GuidGenerator GetUniqueInstance() {
			if (uniqueInstance == null) {
				uniqueInstance = new GuidGenerator();
			} 
			return uniqueInstance;
		}

		public Guid GetNextGuid() {
			byte[] bytes = lastGuid.ToByteArray();
			// Carries from the last byte backwards: bytes ending 0x05, 0xFF become 0x06, 0x00; if
			// every byte is 0xFF, all wrap to zero.
			for (int i = bytes.Length - 1; i >= 0; --i) {
				if (bytes[i] < byte.MaxValue) {
					bytes[i]++;
					break;
				} else
					bytes[i] = byte.MinValue;
			}
			lastGuid = new Guid(bytes);
			return lastGuid;
		}

		public void SetLastGuid (Guid guid) {
			lastGuid = guid;
		}

		public void SetLastGuid (string guid) {
			SetLastGuid(new Guid(guid));
		}

	}
}
