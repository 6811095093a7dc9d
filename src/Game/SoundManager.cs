/*
 * Keeps the game's sound effects and music. Effects are loaded into one slot per Sound value and
 * played through a queue, and the two songs are loaded once as permanent content. Update, called
 * each frame, plays the oldest queued effect only when both spacing timers have stopped, and then
 * restarts them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Game {
  public static class SoundManager {
    /// <summary>
    /// Prepares an empty slot for each type of sound effect, the sound queue and its delays.
    /// </summary>
    public static void Initialize() {
      // Every Sound value gets a key up front, so indexing by any Sound finds an entry.
      SoundManager.soundEffects = new Dictionary<Sound, SoundEffect>();
      foreach (Sound e in Enum.GetValues(typeof(Sound)))
                SoundManager.soundEffects[e] = null;
      SoundManager.queue = new List<Sound>();
      // With FPS at 25, the short gap is 6.25 frames and the long gap is 18.75.
      SoundManager.delay = new Timer((Program.FPS * .25f), null);
      SoundManager.longDelay = new Timer((Program.FPS * .75f), null);
    }
    /// <summary>
    /// Loads the music once and starts playing it unless music is turned off.
    /// </summary>
    public static void StartMusic() {
      // The null check makes loading happen once. ContentLoader.Load returns null on failure, so a
      // failed load is tried again on the next call.
      if (music == null) {
        // The songs are loaded as permanent content, so Unload(false) does not release them.
        music = ContentLoader.Load<Song>(@"Sounds/Music", true);
        musicDenki = ContentLoader.Load<Song>(@"Sounds/MusicDenki", true);
        MediaPlayer.IsRepeating = true;

        if (SettingsManager.Music != BackgroundMode.Off) PlayMusic();
      }
    }
    /// <summary>
    /// Picks the Denki track only when that mode is selected, otherwise the main song. It does
    /// nothing while a song is already playing or before the songs are loaded.
    /// </summary>
    public static void PlayMusic() { if (music != null) if (MediaPlayer.State != MediaState.Playing) MediaPlayer.Play(SettingsManager.Music == BackgroundMode.Denki ? musicDenki : music); }
    public static void StopMusic() { if (MediaPlayer.State == MediaState.Playing) MediaPlayer.Stop(); }

    public static void LoadSounds() {
      SetSound(Sound.Bell, ContentLoader.Load<SoundEffect>(@"Sounds/Bell", false));
      SetSound(Sound.Bump, ContentLoader.Load<SoundEffect>(@"Sounds/Bump", false));
      SetSound(Sound.Burger, ContentLoader.Load<SoundEffect>(@"Sounds/Burger", false));
      SetSound(Sound.Combo, ContentLoader.Load<SoundEffect>(@"Sounds/Combo", false));
      SetSound(Sound.Death, ContentLoader.Load<SoundEffect>(@"Sounds/Death", false));
      SetSound(Sound.Ghost, ContentLoader.Load<SoundEffect>(@"Sounds/Ghost", false));
      SetSound(Sound.Kick, ContentLoader.Load<SoundEffect>(@"Sounds/Kick", false));
      SetSound(Sound.LevelComplete, ContentLoader.Load<SoundEffect>(@"Sounds/LevelComplete", false));
      SetSound(Sound.Unknown, ContentLoader.Load<SoundEffect>(@"Sounds/Unknown", false));
    }
    /// <summary>
    /// Binds a loaded sound to a type of sound effect.
    /// </summary>
    public static void SetSound(Sound effect, SoundEffect aSound) { SoundManager.soundEffects[effect] = aSound; }
    /// <summary>
    /// Flushes the loaded sound efx from dictionary.
    /// </summary>
    public static void UnloadSounds() {
      SoundManager.ClearQueue();
      // Slots are set to null rather than removed, which keeps a key for every Sound.
      foreach (Sound e in Enum.GetValues(typeof(Sound))) if (SoundManager.soundEffects[e] != null) SoundManager.soundEffects[e] = null;
    }

    /// <summary>
    /// Queues a sound.
    /// </summary>
    public static void Enqueue(Sound aSound) { SoundManager.queue.Add(aSound); }
    /// <summary>
    /// Removes all queued sound.
    /// </summary>
    public static void ClearQueue() { SoundManager.queue.Clear(); SoundManager.delay.Stop(); SoundManager.longDelay.Stop(); }

    public static void Update() {
      SoundManager.delay.Tick(); SoundManager.longDelay.Tick();

      if (!SoundManager.delay.IsRunning && !SoundManager.longDelay.IsRunning && SoundManager.queue.Count > 0) {
        SoundManager.delay.Start();
        // Sounds in longSounds also start the long timer, which holds back the next queued sound
        // until it stops too.
        if (SoundManager.longSounds.Contains(SoundManager.queue[0]))
          SoundManager.longDelay.Start();
        SoundManager.soundEffects[SoundManager.queue[0]].Play();
        // Removing index 0 after playing makes the queue first in, first out.
        SoundManager.queue.RemoveAt(0);
      }
    }

    private static Dictionary<Sound, SoundEffect> soundEffects;
    private static List<Sound> queue;
    private static Timer delay, longDelay;
    private static Song music, musicDenki;
    private static readonly Sound[] longSounds = new Sound[] { Sound.Kick, Sound.Burger, Sound.LevelComplete };
  }
}
