/*
 * Checks that the first reads of LoadingManager.Instance and SoundManager_.Instance build each
 * from its prefab, as the "(Clone)" names show, and that after Stage loads and a frame runs the
 * same objects remain, still active.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 18: the singletons come from their prefabs and outlive a scene load.</summary>
public class SingletonTests : EngineTest
{
	[Fact]
	public void LoadingManagerAndSoundManagerComeFromTheirPrefabsAndSurviveAScene()
	{
		LoadingManager loading = LoadingManager.Instance;
		SoundManager_ sound = SoundManager_.Instance;
		Assert.Equal("LoadingManager(Clone)", loading.gameObject.name);
		Assert.Equal("SoundManager(Clone)", sound.gameObject.name);

		Application.LoadLevel("Stage");
		EngineLoop.RunFrame();

		Assert.Same(loading, LoadingManager.Instance);
		Assert.Same(sound, SoundManager_.Instance);
		Assert.True(loading.gameObject.activeInHierarchy);
	}
}
