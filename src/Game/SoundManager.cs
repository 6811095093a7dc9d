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
      SoundManager.soundEffects = new Dictionary<SoundEffect2, SoundEffect>();
      foreach (SoundEffect2 e in Enum.GetValues(typeof(SoundEffect2)))
                SoundManager.soundEffects[e] = null;
      SoundManager.queue = new List<SoundEffect2>();
      SoundManager.delay = new Timer((Program.FPS * .25f), null);
      SoundManager.longDelay = new Timer((Program.FPS * .75f), null);
    }
    /// <summary>
    /// Loads the music once and starts playing it unless music is turned off.
    /// </summary>
    public static void StartMusic() {
      if (music == null) {
        music = ContentLoader.Load<Song>(@"Sounds/Music", true);
        musicDenki = ContentLoader.Load<Song>(@"Sounds/MusicDenki", true);
        MediaPlayer.IsRepeating = true;

        if (SettingsManager.Music != BackgroundMode.Off) PlayMusic();
      }
    }
    public static void PlayMusic() { if (music != null) if (MediaPlayer.State != MediaState.Playing) MediaPlayer.Play(SettingsManager.Music == BackgroundMode.Denki ? musicDenki : music); }
    public static void StopMusic() { if (MediaPlayer.State == MediaState.Playing) MediaPlayer.Stop(); }

    public static void LoadSounds() {
      SetSound(SoundEffect2.Bell, ContentLoader.Load<SoundEffect>(@"Sounds/Bell", false));
      SetSound(SoundEffect2.Bump, ContentLoader.Load<SoundEffect>(@"Sounds/Bump", false));
      SetSound(SoundEffect2.Burger, ContentLoader.Load<SoundEffect>(@"Sounds/Burger", false));
      SetSound(SoundEffect2.Combo, ContentLoader.Load<SoundEffect>(@"Sounds/Combo", false));
      SetSound(SoundEffect2.Death, ContentLoader.Load<SoundEffect>(@"Sounds/Death", false));
      SetSound(SoundEffect2.Ghost, ContentLoader.Load<SoundEffect>(@"Sounds/Ghost", false));
      SetSound(SoundEffect2.Kick, ContentLoader.Load<SoundEffect>(@"Sounds/Kick", false));
      SetSound(SoundEffect2.LevelComplete, ContentLoader.Load<SoundEffect>(@"Sounds/LevelComplete", false));
      SetSound(SoundEffect2.Unknown, ContentLoader.Load<SoundEffect>(@"Sounds/Unknown", false));
    }
    /// <summary>
    /// Binds a loaded sound to a type of sound effect.
    /// </summary>
    public static void SetSound(SoundEffect2 effect, SoundEffect aSound) { SoundManager.soundEffects[effect] = aSound; }
    /// <summary>
    /// Flushes the loaded sound efx from dictionary.
    /// </summary>
    public static void UnloadSounds() {
      SoundManager.ClearQueue();
      foreach (SoundEffect2 e in Enum.GetValues(typeof(SoundEffect2))) if (SoundManager.soundEffects[e] != null) SoundManager.soundEffects[e] = null;
    }

    /// <summary>
    /// Queues a sound.
    /// </summary>
    public static void Enqueue(SoundEffect2 aSound) { SoundManager.queue.Add(aSound); }
    /// <summary>
    /// Removes all queued sound.
    /// </summary>
    public static void ClearQueue() { SoundManager.queue.Clear(); SoundManager.delay.Stop(); SoundManager.longDelay.Stop(); }

    public static void Update() {
      SoundManager.delay.Tick(); SoundManager.longDelay.Tick();

      if (!SoundManager.delay.IsRunning && !SoundManager.longDelay.IsRunning && SoundManager.queue.Count > 0) {
        SoundManager.delay.Start();
        if (SoundManager.longSounds.Contains(SoundManager.queue[0]))
          SoundManager.longDelay.Start();
        SoundManager.soundEffects[SoundManager.queue[0]].Play();
        SoundManager.queue.RemoveAt(0);
      }
    }

    private static Dictionary<SoundEffect2, SoundEffect> soundEffects;
    private static List<SoundEffect2> queue;
    private static Timer delay, longDelay;
    private static Song music, musicDenki;
    private static readonly SoundEffect2[] longSounds = new SoundEffect2[] { SoundEffect2.Kick, SoundEffect2.Burger, SoundEffect2.LevelComplete };
  }
}
