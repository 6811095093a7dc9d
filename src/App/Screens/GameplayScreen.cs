/*
 * Runs one level of play. The constructor only stores the session; LoadContent runs on the loading
 * thread and builds the level, timers, sprite manager and intro dialog. Each Update gives the help
 * overlay priority, then any open dialog, which freezes play; otherwise it advances the level and
 * the bonus time limit. Completing a level starts two stopped timers: one kicks leftover enemies,
 * and the other opens the level summary, whose callback asks the engine for the next level. Deaths
 * come back through HandleDeath, which either respawns the hero or opens the game over dialog.
 */
#region using

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Game;

#endregion

namespace App.Screens
{
  internal class GameplayScreen : ScreenBase
  {
    #region Properties

    /// <summary>
    /// OnLevelPassed hands this same object to engine.StartNextLevel, so progress carries into the
    /// next screen.
    /// </summary>
    public LevelState Session { get; protected set; }
    public SpriteManager SpriteManagerAccess { get; private set; }
    public Level LevelManagerAccess { get; private set; }

    /// <summary>
    /// Created only for bonus levels and null otherwise; several branches use that null to tell a
    /// bonus level from a normal one.
    /// </summary>
    private LevelTimer timeLimit;

    /// <summary>
    /// Both timers are created stopped and are started only by CompleteLevel. Their callbacks stop
    /// them again, so each fires once per completion.
    /// </summary>
    private Timer nextLevelTimer;
    private Timer clearLevelTimer;

    /// <summary>
    /// While this is non-null it takes all updates and play is frozen; callbacks that set it back
    /// to null, such as startGame, resume play.
    /// </summary>
    protected Dialog panel;
    protected HelpPanel help;

    private Texture2D headScooby;
    private Texture2D headShaggy;

    private const int level5Code = 1969;
    private const int level10Code = 2218;

    #endregion
    #region Constructors

    public GameplayScreen(GameEngine engine, int level, bool scooby, bool twoPlayer) : base(engine)
    {
      Name = "game";

      Session = new LevelState(level, scooby, twoPlayer);
    }

    public GameplayScreen(GameEngine engine, LevelState session) : base(engine)
    {
      Name = "game";

      Session = session;
    }

    #endregion

    /// <summary>
    /// Must run before Update or Draw. It creates the Level, both timers and the first panel, and
    /// those methods use them without null checks; only timeLimit is checked.
    /// </summary>
    private void moreScreenSetUp()
    {
      LevelManagerAccess = new Level(Session);

      if (Session.IsBonusLevel)
        timeLimit = new LevelTimer(Session.Level);

      // Both lengths are scaled by Program.FPS. The sweep timer (2.25 × FPS) is shorter than this
      // one (3.4 × FPS), so when both are started together the enemies are kicked before the
      // summary opens.
      nextLevelTimer = new Timer(Program.FPS * 3.4f, nextLevel);
      nextLevelTimer.Stop();

      clearLevelTimer = new Timer(Program.FPS * 2.25f, kickRemainingEnemies);
      clearLevelTimer.Stop();

      ShowLevelIntro();
    }

    #region Script

    /// <summary>
    /// Picks a header from who is still alive, then a body text by level. The level 5 and 10
    /// passcodes appear only in single-player, non-versus sessions. Any level without a case here,
    /// and level 10 in two-player or versus, falls through to the empty-body dialog below.
    /// </summary>
    protected virtual void ShowLevelIntro()
    {
      var description = "";

      // In two-player mode the header names the survivor; if neither player is dead, both are
      // addressed.
      if (Session.IsTwoPlayer)
      {
        if (Session.GetPlayer(PlayerIndex.One).IsDead())
          description = "Player Two Get Ready";
        else
        if (Session.GetPlayer(PlayerIndex.Two).IsDead())
          description = "Player One Get Ready";
        else
          description = "Both players get ready";
      }
      else
        description = (Session.GetPlayer(PlayerIndex.One).IsScooby() ? "Scooby" : "Shaggy") + " says";

      if (Session.IsBonusLevel)
        panel = new MessageDialog(description,
                       "Grab as many snacks as you can\n" +
                       "before time runs out!",
                       startGame);
      else
      switch (Session.Level)
      {
        case 1:
          panel = new MessageDialog(description,
                         "When the Strong Man is directly\n" +
                         "above you, use Arrow UP to\n" +
                         "jump up and bump him from\n" +
                         "underneath. Once he's flipped,\n" +
                         "run into him to kick him off the\n" +
                         "screen.",
                         startGame);
          break;
        case 2:
          panel = new MessageDialog(description,
                         "Stick around too long and the\n" +
                         "real ghouls come out. Beware\n" +
                         "the ghost... he can't be flipped.",
                         startGame);
          break;
        case 3:
          panel = new MessageDialog(description,
                         "The Robot's pretty tough for a\n" +
                         "tin can. It takes two bumps to\n" +
                         "flip him over.",
                         startGame);
          break;
        case 5:
          panel = new MessageDialog(description,
                         "Bump the crazy Clown when his\n" +
                         "pogo stick touches the ground.\n" +
                         "Ring the bell to bump all the bad\n" +
                         "guys on screen." +
                         (!Session.IsTwoPlayer && Session as VersusLevel == null ? "\n\n" + "Level 5 passcode: " + level5Code : ""),
                         startGame);
          break;
        case 10:
          if (!Session.IsTwoPlayer && Session as VersusLevel == null)
            panel = new MessageDialog(description,
                           "Level 10 passcode: " + level10Code,
                           startGame);
          break;
      }

      // Relies on panel being null before this runs, as it is on a fresh screen.
      if (panel == null)
        panel = new MessageDialog(description,
                       "",
                       startGame);
    }

    private void startGame()
    {
      panel = null;
    }

    #endregion

    /// <summary>
    /// A bonus level finished with time still left earns extra through UpdateEarnedMore. A normal
    /// level has no timeLimit and skips this step.
    /// </summary>
    private void nextLevel()
    {
      nextLevelTimer.Stop();

      if (timeLimit != null && !timeLimit.IsTimeUp)
        Session.UpdateEarnedMore();

      // Opening the summary freezes play again; its callback, OnLevelPassed, moves on to the next
      // level.
      panel = new LevelSummaryDialog(Session, headScooby, headShaggy, OnLevelPassed);

      SoundManager.ClearQueue();
    }

    private void kickRemainingEnemies()
    {
      clearLevelTimer.Stop();

      LevelManagerAccess.KickAllEnemies(this);
    }

    #region ScreenBase members

    /// <summary>
    /// base.LoadContent comes last because it clears IsRunning; that way loading is marked finished
    /// only after every field below is built.
    /// </summary>
    protected override void LoadContent()
    {
      SoundManager.LoadSounds();

      moreScreenSetUp();

      SpriteManagerAccess = new SpriteManager();

      Session.ResetLevelScores();

      headScooby = ContentLoader.Load<Texture2D>("Textures/Hero/Scooby/Portrait", false);
      headShaggy = ContentLoader.Load<Texture2D>("Textures/Hero/Shaggy/Portrait", false);

      System.Threading.Thread.Sleep(100);

      base.LoadContent();
    }

    /// <summary>
    /// PlayerIndex.Four splits the award between players One and Two using integer division, so 15
    /// points give 7 to each and 1 is dropped. A value of zero or less awards nothing and shows no
    /// floating text.
    /// </summary>
    public void AwardPoints(FloatingScore score, PlayerIndex index)
    {
      if (score.Value > 0)
      {
        if (index == PlayerIndex.Four)
        {
          AwardPointCount(score.Value / 2, PlayerIndex.One);
          AwardPointCount(score.Value / 2, PlayerIndex.Two);
        }
        else
          Session.AwardScore(score.Score, index);

        SpriteManagerAccess.AddScoreText(score);
      }
    }

    public void AwardPointCount(int amount, PlayerIndex index)
    {
      if (index == PlayerIndex.Four)
      {
        AwardPointCount(amount / 2, PlayerIndex.One);
        AwardPointCount(amount / 2, PlayerIndex.Two);
      }
      else
        Session.AwardScore(amount, index);
    }

    /// <summary>
    /// If the session is already over, a non-versus player loses a life with the true flag and the
    /// game over dialog opens; versus sessions skip that life loss. Otherwise the hero leaves play
    /// when out of lives, or falls back in and wins at once if the level was completed in the
    /// meantime.
    /// </summary>
    public void HandleDeath(Hero hero)
    {
      if (Session.IsGameOver)
      {
        if (!(Session is VersusLevel))
          Session.GetPlayer(hero.PlayerIndex).LoseLife(true);

        ShowGameOverPanel();
      }
      else
      {
        Session.GetPlayer(hero.PlayerIndex).LoseLife(false);

        if (Session.GetPlayer(hero.PlayerIndex).IsDead())
          hero.TakeOutOfPlay();
        else
        {
          hero.ResetToFall();

          if (LevelManagerAccess.Completed())
            hero.Win();
        }
      }
    }

    protected virtual void ShowGameOverPanel()
    {
      panel = new MessageDialog("Game over",
                     "Zoinks! Those fairground freaks\n" +
                     "finished you off. Try Again.",
                     gameOver);
    }

    private void gameOver()
    {
      engine.ReturnToMenu();
    }

    protected virtual void OnLevelPassed()
    {
      engine.StartNextLevel(Session);
    }

    /// <summary>
    /// The Completed() guard makes calls after the level reports completion do nothing, so the
    /// timers are not restarted. Bonus levels stop their time limit and skip the enemy sweep.
    /// </summary>
    public void CompleteLevel()
    {
      if (!LevelManagerAccess.Completed())
      {
        if (timeLimit != null)
          timeLimit.Stop();

        nextLevelTimer.Start();
        if (timeLimit == null)
          clearLevelTimer.Start();

        LevelManagerAccess.CompleteLevel();

        Session.TrySetRoundsLeft(LevelManagerAccess.GetBellRemaining());

        SoundManager.Enqueue(Sound.LevelComplete);
      }
    }

    /// <summary>
    /// Help returns early, so while it is open the level, the dialogs and both completion timers
    /// are paused. An open dialog blocks gameplay updates, but the timers still tick at the end of
    /// the method.
    /// </summary>
    public override void Update()
    {
      if (!engine.IsActive)
        return;

      if (SettingsManager.Music == BackgroundMode.SkyMenu)
        SoundManager.StopMusic();

      if (InputManager.IsFullscreenToggle())
        SettingsManager.ToggleFullscreen();

      if (InputManager.IsHelpPressed())
        help = engine.Help;

      if (help != null)
      {
        InputManager.Mouse.Enabled = true;

        help.Update();

        if (help.IsFinished())
          help = null;

        return;
      }

      // The mouse is enabled only while a dialog is open.
      InputManager.Mouse.Enabled = panel != null;

      if (panel != null)
        panel.Update();
      else
      {
        SpriteManagerAccess.UpdateScoreTexts();

        if (timeLimit != null)
          timeLimit.Update();
        // Checked right after the timer update, so a time-out completes the level in the same
        // frame.
        if (timeLimit != null && timeLimit.IsTimeUp)
          CompleteLevel();

        LevelManagerAccess.UpdateLevel(this);

        // Returning here leaves the timers unticked for this frame, because the screen is being
        // left.
        if (InputManager.IsBackPressed())
        {
          InputManager.Mouse.Enabled = true;
          engine.ReturnToMenu();
          return;
        }
      }

      nextLevelTimer.Tick();
      clearLevelTimer.Tick();
    }


    protected virtual void DrawPanel(SpriteBatch spriteBatch)
    {
      if (panel != null)
        panel.Draw(spriteBatch);
    }

    /// <summary>
    /// Deferred sorting draws in call order, so later calls cover earlier ones: HUD, level, top
    /// layer and time limit come first, then the dialog and help. Drawing goes into this screen's
    /// own render target, and the device is then reset to the back buffer.
    /// </summary>
    public override void Draw()
    {
      GraphicsDevice.SetRenderTarget(this);
      GraphicsDevice.Clear(Color.Black);

      spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);

      SpriteManagerAccess.DrawPlayerHud(spriteBatch, Session);

      LevelManagerAccess.DrawLevel(spriteBatch);

      SpriteManagerAccess.DrawTopLayer(spriteBatch);

      if (timeLimit != null)
        timeLimit.Draw(spriteBatch);

      DrawPanel(spriteBatch);

      if (help != null)
        help.Draw(spriteBatch);

      spriteBatch.End();
      GraphicsDevice.SetRenderTarget(null);
    }

    #endregion
  }
}
