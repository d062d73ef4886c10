// Stand-in for Unity's SystemInfo: a stable id of this machine (a hash of /etc/machine-id, else of the host name).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string id;

		public static string deviceUniqueIdentifier
		{
			get {
				if (id == null) {
					string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
					if (source.Length == 0) {
						source = Environment.MachineName;
					}
					id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(source))).ToLowerInvariant();
				}
				return id;
			}
		}
	}
}
