using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace game
{
	/// <summary>
	/// Keeps the current player's profile. Each player has one save a difficulty,
	/// profiles/NAME_DIFFICULTY.xml under the persistent data path, with the SHA-256 of that file
	/// in NAME_DIFFICULTY.hash beside it, so a save edited by hand is found out.
	/// </summary>
	public class CProfileManager : MonoBehaviour
	{
		public static CProfileManager Instance;

		public CUserProfile current_profile { get; private set; } = new CUserProfile ();

		// null while no player is loaded or created; nothing is saved then.
		string current_name;
		int current_difficulty;

		void Awake ()
		{
			if (Instance == null) {
				DontDestroyOnLoad (this.gameObject);
				Instance = this;
			} else if (Instance != this) {
				Destroy (this.gameObject);
			}
		}

		public void createProfile (string name)
		{
			removeFiles (name);
			setCurrent (name, 0, newProfile (name, 0));
		}

		public void saveProfile ()
		{
			if (current_name == null) {
				return;
			}
			MemoryStream stream = new MemoryStream ();
			new XmlSerializer (typeof(CUserProfile)).Serialize (stream, current_profile);
			byte[] bytes = stream.ToArray ();

			Directory.CreateDirectory (profilesPath ());
			string path = profilePath (current_name, current_difficulty);
			File.WriteAllBytes (path, bytes);
			File.WriteAllText (hashPath (path), hashOf (bytes));
		}

		/// <summary>
		/// A difficulty not saved yet gives a fresh profile of that player. On a missing hash the
		/// unchecked save is not read: a fresh profile takes its place. On any failure but that one
		/// the current profile stays as it was.
		/// </summary>
		public READ_PROFILE_RESULT loadProfile (string name, int difficulty)
		{
			if (checkProfile (name) != PLAYER_CHECK.PLAYER_OK) {
				return READ_PROFILE_RESULT.FILE_NOT_FOUND;
			}

			string path = profilePath (name, difficulty);
			if (!File.Exists (path)) {
				setCurrent (name, difficulty, newProfile (name, difficulty));
				return READ_PROFILE_RESULT.READ_SUCCESS;
			}
			if (!File.Exists (hashPath (path))) {
				setCurrent (name, difficulty, newProfile (name, difficulty));
				return READ_PROFILE_RESULT.HASH_NOT_FOUND;
			}

			byte[] bytes = File.ReadAllBytes (path);
			if (File.ReadAllText (hashPath (path)).Trim () != hashOf (bytes)) {
				return READ_PROFILE_RESULT.HASH_DOES_NOT_MATCH;
			}

			CUserProfile profile;
			try {
				profile = (CUserProfile)new XmlSerializer (typeof(CUserProfile)).Deserialize (new MemoryStream (bytes));
			} catch (InvalidOperationException) {
				return READ_PROFILE_RESULT.HASH_DOES_NOT_MATCH;
			}
			profile.setProperty ("difficulty", difficulty);
			setCurrent (name, difficulty, profile);
			return READ_PROFILE_RESULT.READ_SUCCESS;
		}

		/// <summary>
		/// A player is there while at least one save of any difficulty is.
		/// </summary>
		public PLAYER_CHECK checkProfile (string name)
		{
			if (isValidName (name) && Directory.Exists (profilesPath ())
				&& Directory.GetFiles (profilesPath (), name + "_*.xml").Length > 0) {
				return PLAYER_CHECK.PLAYER_OK;
			}
			return PLAYER_CHECK.PLAYER_NOT_FOUND;
		}

		/// <summary>
		/// Removes every save of the player; when it is the current one, the default profile
		/// takes its place, so later saves do not bring it back.
		/// </summary>
		public void deleteProfile (string name)
		{
			removeFiles (name);
			if (name == current_name) {
				current_name = null;
				current_profile = new CUserProfile ();
			}
		}

		/// <summary>
		/// The store's key is not part of this project, so nothing decrypts to a valid token.
		/// </summary>
		public string Decrypt (string text)
		{
			return string.Empty;
		}

		void setCurrent (string name, int difficulty, CUserProfile profile)
		{
			current_name = name;
			current_difficulty = difficulty;
			current_profile = profile;
		}

		CUserProfile newProfile (string name, int difficulty)
		{
			CUserProfile profile = new CUserProfile ();
			profile.user_name = name + "_" + difficulty;
			profile.setProperty ("difficulty", difficulty);
			return profile;
		}

		void removeFiles (string name)
		{
			if (!isValidName (name) || !Directory.Exists (profilesPath ())) {
				return;
			}
			foreach (string path in Directory.GetFiles (profilesPath (), name + "_*")) {
				string extension = Path.GetExtension (path);
				if (extension == ".xml" || extension == ".hash") {
					File.Delete (path);
				}
			}
		}

		// Names are typed as letters and digits only; anything else names no save.
		static bool isValidName (string name)
		{
			if (string.IsNullOrEmpty (name)) {
				return false;
			}
			foreach (char c in name) {
				if (!char.IsLetterOrDigit (c)) {
					return false;
				}
			}
			return true;
		}

		static string profilesPath ()
		{
			return Path.Combine (Application.persistentDataPath, "profiles");
		}

		static string profilePath (string name, int difficulty)
		{
			return Path.Combine (profilesPath (), name + "_" + difficulty + ".xml");
		}

		static string hashPath (string path)
		{
			return Path.ChangeExtension (path, ".hash");
		}

		static string hashOf (byte[] bytes)
		{
			return Convert.ToHexString (SHA256.HashData (bytes));
		}
	}
}
