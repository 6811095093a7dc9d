/*
 * Runs the game. The constructor sets up the window, graphics, frame rate and static managers,
 * Initialize loads and applies settings, and LoadContent starts a background thread for the
 * remaining content while a menu is installed. Until that thread clears isLoading, or while the
 * screen reports IsRunning, Update and Draw drive the loading screen instead of the current
 * screen. Every screen change goes through SetScreen, and each frame the active screen is drawn as
 * one scaled sprite.
 */
using System;
using System.Threading;
using App.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    public class GameEngine : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Static so MarkCriticalError works without an instance; Update checks it first each frame
        /// and exits the game.
        /// </summary>
        private static bool criticalError = false;

        /// <summary>
        /// Static so Primitives can reach the graphics device through GetGraphicsManager; it stays
        /// null until the constructor runs.
        /// </summary>
        private static GraphicsDeviceManager graphics;

        public HelpPanel Help;

        SpriteBatch spriteBatch;

        private ScreenFade blackScreen { get; set; }

        private LoadingScreen loadingScreen { get; set; }

        private ScreenBase screen;

        private Thread backgroundThread;

        /// <summary>
        /// Written by Load on the background thread and read each frame by Update and Draw on the
        /// main thread.
        /// </summary>
        private bool isLoading;

        public static GraphicsDeviceManager GetGraphicsManager()
        {
            return graphics;
        }

        public GameEngine()
        {
            WindowManager.Initialize(Window);

            graphics = new GraphicsDeviceManager(this);
            graphics.HardwareModeSwitch = false;
            // 60 is skipped because that is MonoGame's default step; for example, FPS 30 gives a
            // target of about 33.3 ms per frame.
            if (Program.FPS != 60)
            {
                this.TargetElapsedTime = TimeSpan.FromSeconds(1.0 / Program.FPS);
            }
            ContentLoader.Initialize(this);
            SoundManager.Initialize();
            RandomSource.Reseed();
            InputManager.CreateDevices();
            TextRenderer.ResetFonts();
        }

        protected override void Initialize()
        {
            // Defaults are loaded before the stored settings; base.Initialize then runs
            // LoadContent, as MonoGame's Game does.
            SettingsManager.LoadDefaultBindings();
            SettingsManager.Load();
            SettingsManager.ApplyWindow();
            base.Initialize();
        }

        void Load()
        {
            // Exceptions are logged here because one escaping a background thread would end the
            // process.
            try
            {
                Primitives.InitializePixel();
                GrayscaleEffects.LoadEffect();
                Help = new HelpPanel();
                isLoading = false;
                blackScreen.Reset();
            }
            catch (Exception e)
            {
                ErrorLogger.LogException(e, false);
            }
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            blackScreen = new ScreenFade();
            loadingScreen = new LoadingScreen(this);
            loadingScreen.Load();

            TextRenderer.LoadFonts();

            backgroundThread = new Thread(Load)
            {
                IsBackground = true
            };
            // Set before Start so that no frame can see false before Load has run.
            isLoading = true;
            backgroundThread.Start();
            // This installs a MenuScreen, and the cast that follows relies on that.
            ReturnToMenu();

            (screen as MenuScreen).ShowGameHint();
        }

        public static void MarkCriticalError()
        {
            criticalError = true;
        }

        public static void KillProcess()
        {
            Environment.Exit(1);
        }

        protected override void UnloadContent()
        {
            // screen is null on the first SetScreen call, so nothing is unloaded then.
            if (screen != null)
            {
                ContentLoader.Unload(false);
            }
        }

        private void SetScreen(ScreenBase nextScreen)
        {
            // Content is unloaded and the old screen disposed before the new screen's Load runs.
            blackScreen.Reset();
            UnloadContent();
            screen?.Dispose();
            screen = nextScreen;
            nextScreen.Load();
        }

        public void ClearBlackScreen()
        {
            blackScreen.Reset();
        }

        public void StartGame(int level, bool scooby)
        {
            SetScreen(new GameplayScreen(this, level, scooby, false));
        }

        public void StartNextLevel(LevelState state)
        {
            state.CompleteLevel();
            SetScreen(new GameplayScreen(this, state));
        }

        public void StartMultiplayerGame(bool scooby)
        {
            SetScreen(new MultiplayerScreen(this, scooby));
        }

        public void StartPlayerTwoTurn(VersusLevel level)
        {
            level.ResetGame();
            SetScreen(new MultiplayerScreen(this, level));
        }

        public void StartNextMultiplayerLevel(VersusLevel level)
        {
            level.CompleteLevel();
            SetScreen(new MultiplayerScreen(this, level));
        }

        public void StartCoopGame(int level, bool scooby)
        {
            SetScreen(new GameplayScreen(this, level, scooby, true));
        }

        public void ReturnToMenu()
        {
            SetScreen(new MenuScreen(this));
        }

        public void StartDemo()
        {
            SetScreen(new DemoScreen(this));
        }

        public void Quit()
        {
            Exit();
        }

        protected override void Update(GameTime gameTime)
        {
            if(criticalError)
            {
                Exit();
                return;
            }

            blackScreen.Step();

            // While the background load runs, or the current screen reports IsRunning, only the
            // loading screen updates and input devices are not polled.
            if (screen.IsRunning || isLoading)
            {
                loadingScreen.Update();
            }
            else
            {
                screen.Update();
                InputManager.UpdateDevices();
                // The cursor shows only when no gamepad is connected and the mouse reports itself
                // visible.
                IsMouseVisible = !InputManager.Gamepad.GetCapabilities().IsConnected && InputManager.Mouse.Enabled;
            }
            SoundManager.Update();
        }

        protected override void Draw(GameTime gameTime)
        {
            // In fullscreen the scaled frame is centred. With a 1920-wide display and a scaled
            // width of 1600, x = 960 - 800 = 160. When windowed it draws at the origin.
            Vector2 position = SettingsManager.Fullscreen ? new Vector2(WindowManager.SystemResolution.Width / 2 - SettingsManager.ToScaled(WindowManager.Width) / 2, WindowManager.SystemResolution.Height / 2 - SettingsManager.ToScaled(WindowManager.Height) / 2) : Vector2.Zero;
            if (screen.IsRunning || isLoading)
            {
                // While the fade runs, it is drawn alone at the same offset in place of the
                // loading screen.
                if(!blackScreen.IsFading)
                {
                    loadingScreen.Draw();

                    // PointClamp keeps pixels sharp when the frame is scaled by
                    // SettingsManager.Scale.
                    spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null, null, null);
                    spriteBatch.DrawSprite(loadingScreen, position, SpriteEffects.None, null, null, SettingsManager.Scale, 0);
                    spriteBatch.End();
                }
                else
                {
                    blackScreen.Draw(spriteBatch, position);
                }
            }
            else
            {
                screen.Draw();

                // The fade tint is applied to the whole screen sprite only while fading; otherwise
                // the sprite is drawn in white, untinted.
                spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null, null, null);
                //draw screen
                spriteBatch.DrawSprite(screen, position, SpriteEffects.None, null, blackScreen.IsFading ? blackScreen.Tint : Color.White, SettingsManager.Scale, 0);
                spriteBatch.End();
            }
        }
    }
}
