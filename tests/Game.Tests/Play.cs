using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using App.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Runs the real GameEngine frame by frame and presses keys on its keyboard.</summary>
    sealed class Play : System.IDisposable
    {
        public readonly GameEngine Engine;

        static List<Keys> Held => (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        static readonly System.Type Threading = typeof(Microsoft.Xna.Framework.Game).Assembly.GetType("Microsoft.Xna.Framework.Threading");

        public static string SettingsFile => (string)typeof(SettingsManager).GetField("file", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>Starts the game; a fresh start has no settings file beside the program yet.</summary>
        public Play(bool fresh = true)
        {
            if (fresh)
                System.IO.File.Delete(SettingsFile);
            // Each test may run on its own thread, and that thread plays the part of the game's main thread.
            Threading.GetField("_mainThreadId", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, System.Environment.CurrentManagedThreadId);
            Engine = new GameEngine();
            Engine.RunOneFrame();
            Engine.IsFixedTimeStep = false;
            // The window has the focus, as it has when a player starts the game.
            object platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Engine);
            platform.GetType().GetProperty("IsActive", BindingFlags.Public | BindingFlags.Instance).SetValue(platform, true);
            WaitForScreen();
        }

        public ScreenBase Screen => Get<ScreenBase>(Engine, "screen");

        public static List<GameObject> Entities(GameplayScreen game) => Get<List<GameObject>>(game.LevelManagerAccess, "entities");

        public static Vector2 Position(GameObject gameObject) => Get<Vector2>(gameObject, "position");

        public static void MoveTo(GameObject gameObject, Vector2 position) =>
            typeof(GameObject).GetField("position", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gameObject, position);

        /// <summary>Runs frames until something is found, and returns it.</summary>
        public T WaitFor<T>(System.Func<T> found, int frames = 2000) where T : class
        {
            for (int i = 0; i < frames && found() == null; i++)
                Frames();
            return Xunit.Assert.IsAssignableFrom<T>(found());
        }

        /// <summary>Takes the active hero's last life on an enemy and waits for the panel that follows.</summary>
        public MessageDialog LoseLastLife(GameplayScreen game, PlayerIndex player)
        {
            game.Session.GetPlayer(player).Lives = 0;
            Enemy enemy = WaitFor(() => Entities(game).OfType<Enemy>().FirstOrDefault());
            MoveTo(Get<Hero>(game.LevelManagerAccess, "player1"), Position(enemy));
            return WaitFor(() => Get<Dialog>(game, "panel") as MessageDialog);
        }

        /// <summary>Turns the mouse wheel, as the platform does on a wheel event.</summary>
        public static void ScrollWheel(int amount)
        {
            FieldInfo wheel = typeof(Mouse).GetField("ScrollY", BindingFlags.NonPublic | BindingFlags.Static);
            wheel.SetValue(null, (int)wheel.GetValue(null) + amount);
        }

        public MenuBase CurrentMenu => Get<MenuBase>(Screen, "current");

        public IPopup Popup => Get<IPopup>(Screen, "popup");

        /// <summary>Starts the game and closes the game hint, as a player does at the first screen.</summary>
        public static Play ToMainMenu()
        {
            Play play = new Play();
            play.Press(Keys.Enter);
            play.Frames(10);
            return play;
        }

        /// <summary>Presses the keys one after the other, each followed by the frames a menu needs to act.</summary>
        public void Choose(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Press(key);
                Frames(10);
            }
        }

        public static T Get<T>(object owner, string field)
        {
            for (System.Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance) ?? type.GetField("<" + field + ">k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (info != null)
                    return (T)info.GetValue(owner);
            }
            throw new MissingFieldException(field);
        }

        static MethodInfo RunQueuedWork => Threading.GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);

        /// <summary>Runs frames as the platform's run loop does: a tick, then the work other threads queued.</summary>
        public void Frames(int count = 1, bool draw = true)
        {
            for (int i = 0; i < count; i++)
            {
                if (!draw)
                    Engine.SuppressDraw();
                Engine.RunOneFrame();
                RunQueuedWork.Invoke(null, null);
            }
        }

        /// <summary>Runs frames until the background loading of the engine and the screen ends.</summary>
        public void WaitForScreen()
        {
            for (int i = 0; i < 500 && (Get<bool>(Engine, "isLoading") || Screen == null || Screen.IsRunning); i++)
            {
                System.Threading.Thread.Sleep(10);
                Frames();
            }
            Frames();
        }

        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Held.Add(key);
                Frames();
                Held.Remove(key);
                Frames();
            }
        }

        public void Hold(Keys key, int frames)
        {
            Held.Add(key);
            Frames(frames);
            Held.Remove(key);
        }

        public void Dispose()
        {
            Held.Clear();
            Engine.Dispose();
        }
    }

    class MissingFieldException : System.Exception
    {
        public MissingFieldException(string name) : base(name) { }
    }
}
