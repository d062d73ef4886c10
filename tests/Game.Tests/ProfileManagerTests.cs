/*
 * Tests CProfileManager on its own GameObject outside any scene. It covers saving and loading
 * profiles by name, detecting a hand-edited save, unknown names, loading at another difficulty,
 * and deleting. Saves are written as XML files named after the player in a profiles folder under
 * the test's save folder.
 */
using System.IO;
using game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ProfileManagerTests : GameTest
	{
		static CProfileManager manager()
		{
			return new GameObject("profile").AddComponent<CProfileManager>();
		}

		[Fact]
		public void savedProfileLoadsBackAndHandEditIsFound()
		{
			CProfileManager pm = manager();
			pm.createProfile("Ann");
			pm.current_profile.setProperty("level1_medal", 3);
			pm.current_profile.music_volume = 0.25f;
			pm.saveProfile();

			pm.createProfile("Bob");
			Assert.Equal(READ_PROFILE_RESULT.READ_SUCCESS, pm.loadProfile("Ann", 0));
			Assert.Equal(3, pm.current_profile.getProperty("level1_medal"));
			Assert.Equal(0.25f, pm.current_profile.music_volume);

			// Changing the saved medal value from 3 to 1 in the XML makes the stored hash no
			// longer match.
			string save = Directory.GetFiles(Path.Combine(save_dir, "profiles"), "Ann*.xml")[0];
			File.WriteAllText(save, File.ReadAllText(save).Replace("<int>3</int>", "<int>1</int>"));
			Assert.Equal(READ_PROFILE_RESULT.HASH_DOES_NOT_MATCH, pm.loadProfile("Ann", 0));
		}

		[Fact]
		public void unknownPlayersNewDifficultiesAndDeletion()
		{
			CProfileManager pm = manager();
			Assert.Equal(READ_PROFILE_RESULT.FILE_NOT_FOUND, pm.loadProfile("Nobody", 0));
			Assert.NotEqual(PLAYER_CHECK.PLAYER_OK, pm.checkProfile("Nobody"));

			pm.createProfile("Cid");
			pm.current_profile.setProperty("level2_medal", 2);
			pm.saveProfile();
			Assert.Equal(PLAYER_CHECK.PLAYER_OK, pm.checkProfile("Cid"));
			// Loading Cid at difficulty 1 gives a profile without the level2 medal saved at
			// difficulty 0, with difficulty set to 1.
			Assert.Equal(READ_PROFILE_RESULT.READ_SUCCESS, pm.loadProfile("Cid", 1));
			Assert.Equal(0, pm.current_profile.getProperty("level2_medal"));
			Assert.Equal(1, pm.current_profile.getProperty("difficulty"));
			Assert.Equal("Cid", pm.current_profile.getShortName());
			pm.saveProfile();

			// After deletion, neither difficulty's save can be found.
			pm.deleteProfile("Cid");
			Assert.Equal(READ_PROFILE_RESULT.FILE_NOT_FOUND, pm.loadProfile("Cid", 0));
			Assert.Equal(READ_PROFILE_RESULT.FILE_NOT_FOUND, pm.loadProfile("Cid", 1));
		}
	}
}
