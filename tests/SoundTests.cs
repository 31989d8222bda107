/*
 * Exercises AudioManager through the AudioSource components it holds. Loaded gives it two music
 * clips, one effect, and one special clip each for music and effects. Each test then plays, pauses
 * or silences them and reads the sources back: source 0 is the looping music, 1 and 2 are the
 * special music and effect channels, and 3 onward form the effect pool.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 13: AudioManager's music and effects, and the remembered sound switch.</summary>
public class SoundTests : EngineTest
{
	private static AudioSource[] Sources() { return AudioManager.Instance.GetComponents<AudioSource>(); }

	private static AudioManager Loaded()
	{
		AudioManager audio = AudioManager.Instance;
		audio.LoadAudioClip("Sounds/", ConstantRes.SOUND_BGM_HOME);
		audio.LoadAudioClip("Sounds/", ConstantRes.SOUND_BGM_GAME);
		audio.LoadAudioClip("Sounds/", ConstantRes.SOUND_SFX_BTN);
		audio.LoadBgmSpAudioClip("Sounds/", ConstantRes.SOUND_BGM_HINT);
		audio.LoadSfxSpAudioClip("Sounds/", ConstantRes.SOUND_SFX_GAUGE);
		return audio;
	}

	[Fact]
	public void MusicSpecialMusicAndEffectsPlayOnTheirChannels()
	{
		AudioManager audio = Loaded();
		audio.PlayBgm(ConstantRes.SOUND_BGM_HOME);
		audio.PlayBgmSp();
		audio.PlaySfxSp();
		audio.PlaySfx(ConstantRes.SOUND_SFX_BTN);

		AudioSource[] s = Sources();
		// 13 sources are the three fixed channels plus ten for effects, which the next test fills.
		Assert.Equal(13, s.Length);
		Assert.Equal(ConstantRes.SOUND_BGM_HOME, s[0].clip.name);
		Assert.True(s[0].isPlaying && s[0].loop);
		Assert.True(s[1].isPlaying && s[1].clip.name == ConstantRes.SOUND_BGM_HINT);
		Assert.True(s[2].isPlaying && s[2].clip.name == ConstantRes.SOUND_SFX_GAUGE);
		Assert.True(s[3].isPlaying && s[3].clip.name == ConstantRes.SOUND_SFX_BTN);

		audio.PauseAllSounds();
		Assert.True(s[0].isPaused);
		audio.PlayBgm(ConstantRes.SOUND_BGM_HOME);
		Assert.True(s[0].isPlaying);
	}

	[Fact]
	public void TheEleventhEffectReusesTheFirstChannel()
	{
		AudioManager audio = Loaded();
		for (int i = 0; i < 10; i++) audio.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		// Stopping the first effect channel by hand makes the next call observable, because the
		// eleventh effect can only restart it by going round the ten-channel pool.
		AudioSource first = Sources()[3];
		first.Stop();
		audio.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		Assert.True(first.isPlaying);
	}

	[Fact]
	public void SoundOffBlocksPlayingAndStoppingAndIsRemembered()
	{
		AudioManager audio = Loaded();
		audio.PlayBgm(ConstantRes.SOUND_BGM_HOME);
		// With sound off, StopAllSounds leaves the music running and PlaySfx plays nothing.
		audio.SetSound(false);
		audio.StopAllSounds();
		audio.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		Assert.True(Sources()[0].isPlaying);
		Assert.False(Sources()[3].isPlaying);

		// After quitting, the instance still reports the switch as off, so the setting is stored
		// and not only held on the object.
		EngineLoop.Quit();
		Assert.False(AudioManager.Instance.GetSound());
	}

	[Fact]
	public void TheSameMusicAskedTwiceDoesNotRestartButAnotherReplacesIt()
	{
		AudioManager audio = Loaded();
		audio.PlayBgm(ConstantRes.SOUND_BGM_HOME);
		// The source is stopped by hand to show whether the repeated call restarts it; it stays
		// stopped, so asking again for the same music does nothing.
		Sources()[0].Stop();
		audio.PlayBgm(ConstantRes.SOUND_BGM_HOME);
		Assert.False(Sources()[0].isPlaying);
		audio.PlayBgm(ConstantRes.SOUND_BGM_GAME);
		Assert.Equal(ConstantRes.SOUND_BGM_GAME, Sources()[0].clip.name);
		Assert.True(Sources()[0].isPlaying);
	}
}
