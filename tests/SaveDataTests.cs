/*
 * Round-trips values through DataManager's encrypted saves. Four value types are saved, their raw
 * PlayerPrefs strings differ from the plain values, and after EngineLoop.Quit each one loads back
 * unchanged. A missing or deleted key yields the caller's default.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class SaveDataTests : EngineTest
{
	[Fact]
	public void SavedValuesAreEncryptedAndReadBackAfterARestart()
	{
		DataManager.Save(ConstantRes.KEY_GAME_HINT, 7);
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The float is saved under a culture that writes a decimal comma, so the stored text must
		// not depend on the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		DataManager.Save(ConstantRes.KEY_GAME_SCORE, 2.5f);  // read back below under another culture
		CultureInfo.CurrentCulture = culture;
		DataManager.Save(ConstantRes.KEY_REVIEW, true);
		DataManager.Save(ConstantRes.KEY_ITEM, "ball");
		// The raw strings kept in PlayerPrefs are not the plain values.
		Assert.NotEqual("7", PlayerPrefs.GetString(ConstantRes.KEY_GAME_HINT));
		Assert.NotEqual("ball", PlayerPrefs.GetString(ConstantRes.KEY_ITEM));

		// Quitting the loop restarts the program, so the loads below read only what was persisted.
		EngineLoop.Quit();

		Assert.Equal(7, DataManager.Load(ConstantRes.KEY_GAME_HINT, 0));
		Assert.Equal(2.5f, DataManager.Load(ConstantRes.KEY_GAME_SCORE, 0f));
		Assert.True(DataManager.Load(ConstantRes.KEY_REVIEW, false));
		Assert.Equal("ball", DataManager.Load(ConstantRes.KEY_ITEM, ""));

		// A key of eight characters or fewer is padded, not refused as weak.
		Assert.Equal("ball", new DataEncryptor("abc").DecryptString(new DataEncryptor("abc").EncryptString("ball")));
	}

	[Fact]
	public void AMissingKeyGivesTheDefaultAndADeletedKeyIsMissing()
	{
		Assert.Equal(3, DataManager.Load(ConstantRes.KEY_GAME_HINT, 3));
		DataManager.Save(ConstantRes.KEY_GAME_HINT, 5);
		// After deletion the key is missing again and loads as the default.
		DataManager.DeleteKey(ConstantRes.KEY_GAME_HINT);
		Assert.Equal(3, DataManager.Load(ConstantRes.KEY_GAME_HINT, 3));
	}
}
