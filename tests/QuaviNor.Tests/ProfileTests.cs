/*
 * Stores a profile holding one value of each kind through the global writers and reads it back
 * into a fresh YProfile over the same folder. It then overwrites the stored file with a
 * BinaryFormatter hashtable that also holds a Version object, and checks that restoring it yields
 * neither that object nor the string stored beside it.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace QuaviNor.Tests
{
	public class ProfileTests
	{
		[Fact]
		public void StoredProfileReadsBackAndAFileOfOtherTypesBuildsNothing()
		{
			string folder = TestAudio.Folder();
			YProfile profile = new YProfile(folder);
			profile.RestoreProfile("Test");
			profile.WriteBoolGlobal("bVROnOff", true);
			profile.WriteIntGlobal("MainX", 7);
			profile.WriteDoubleGlobal("Gain", 0.5);
			profile.WriteStringGlobal("sEmail", "user@example.com");
			profile.StoreProfile();

			YProfile restored = new YProfile(folder);
			restored.RestoreProfile("Test");
			Assert.True(restored.GetBoolGlobal("bVROnOff"));
			Assert.Equal(7, restored.GetIntGlobal("MainX"));
			Assert.Equal(0.5, restored.GetDoubleGlobal("Gain"));
			Assert.Equal("user@example.com", restored.GetStringGlobal("sEmail"));

			// Another user replaced the file with a table that also holds an object of another type.
			Hashtable table = new Hashtable();
			table.Add("sEmail", "other@example.com");
			table.Add("Version", new Version(1, 2));
			// The file is written at folder/QuaviNor/Test.profile, the path StoreProfile is
			// expected to use for the name Test.
			using (FileStream file = File.Create(Path.Combine(folder, "QuaviNor", "Test.profile")))
				new BinaryFormatter().Serialize(file, table);
			YProfile replaced = new YProfile(folder);
			replaced.RestoreProfile("Test");
			Assert.Null(replaced.GetObjectGlobal("Version"));
			// The email falls back to empty, so the whole table is left unloaded, not only the
			// foreign entry.
			Assert.Equal("", replaced.GetStringGlobal("sEmail"));
		}
	}
}
