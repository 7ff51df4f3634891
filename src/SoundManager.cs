/*
 * Plays music and sound effects through AudioSources on one holder GameObject that Init creates on
 * first use and keeps across scene loads. Music uses a single looping source whose clip PlayMusic
 * swaps. Each effect name gets its own source, created and cached in sfxSources on its first play.
 * Mute flags live in PlayerPrefs as 0/1 ints, so they outlast the session, and muting stops the
 * affected sources at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One looping music at a time and one source per sound effect, on a holder kept across scenes.
/// Mute states are kept in PlayerPrefs; clips are read from Resources/Sounds.
/// </summary>
public class SoundManager {

	static GameObject holder;
	static AudioSource music;
	static Dictionary<string, AudioSource> sfxSources = new Dictionary<string, AudioSource>();

	static void Init() {
		// Unity's null check is also true after the holder is destroyed. The cache is then cleared
		// because its sources were destroyed along with the holder.
		if (holder == null) {
			holder = new GameObject("[SoundManager]");
			Object.DontDestroyOnLoad(holder);
			music = holder.AddComponent<AudioSource>();
			music.loop = true;
			sfxSources.Clear();
		}
	}

	public static bool IsMusicMute {
		get { return PlayerPrefs.GetInt("musicMute", 0) == 1; }
	}

	public static bool IsSoundMute {
		get { return PlayerPrefs.GetInt("soundMute", 0) == 1; }
	}

	public static bool IsMuteAll {
		get { return IsMusicMute && IsSoundMute; }
	}

	public static void PlayMusic(string name) {
		Init();
		// Asking for the music already playing does nothing, so it is not restarted.
		if (music.clip != null && music.clip.name == name && music.isPlaying) {
			return;
		}
		music.clip = Resources.Load<AudioClip>("Sounds/" + name);
		music.Stop();
		if (!IsMusicMute && music.clip != null) {
			music.Play();
		}
	}

	public static void PlaySfx(string name) {
		PlaySfx(name, 1f, SoundInterruptType.Interrupt);
	}

	/// <summary>
	/// DontInterrupt leaves the same effect playing; Interrupt restarts it.
	/// </summary>
	public static void PlaySfx(string name, float volume, SoundInterruptType type) {
		if (IsSoundMute) {
			return;
		}
		Init();
		AudioSource source;
		if (!sfxSources.TryGetValue(name, out source)) {
			source = holder.AddComponent<AudioSource>();
			source.clip = Resources.Load<AudioClip>("Sounds/" + name);
			sfxSources[name] = source;
		}
		// A missing clip stays cached, so every later call for that name returns here too.
		if (source.clip == null || (type == SoundInterruptType.DontInterrupt && source.isPlaying)) {
			return;
		}
		source.volume = volume;
		source.Play();
	}

	public static void ToggleMusic() {
		SetMusicMute(!IsMusicMute);
	}

	public static void ToggleSound() {
		SetSoundMute(!IsSoundMute);
	}

	public static void ToggleAll() {
		// Mutes both unless both are already muted. For example, with music muted and sound on,
		// both end up muted.
		bool mute = !IsMuteAll;
		SetMusicMute(mute);
		SetSoundMute(mute);
	}

	static void SetMusicMute(bool mute) {
		PlayerPrefs.SetInt("musicMute", mute ? 1 : 0);
		Init();
		if (mute) {
			music.Stop();
		} else if (music.clip != null) {
			music.Play();
		}
	}

	static void SetSoundMute(bool mute) {
		PlayerPrefs.SetInt("soundMute", mute ? 1 : 0);
		Init();
		if (mute) {
			// Unmuting sound does not restart effects; only later plays are heard.
			foreach (AudioSource source in sfxSources.Values) {
				source.Stop();
			}
		}
	}
}
