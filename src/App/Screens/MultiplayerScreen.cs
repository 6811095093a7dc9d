/*
 * Runs a versus turn on top of the regular gameplay screen. A per-session clock counts only while
 * play is live, and running out of time or lives ends the active player's turn. When player one's
 * turn ends, the engine gets the session to start player two's turn; when player two's turn ends,
 * results are shown before returning to the menu.
 */
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Game;

namespace App.Screens
{
  internal class MultiplayerScreen : GameplayScreen
  {
    #region Properties

    private VersusLevel Data
    {
      get { return Session as VersusLevel; }
    }

    #endregion
    #region Constructors

    public MultiplayerScreen(GameEngine engine, bool scooby) : this(engine, new VersusLevel(scooby)) {}
    public MultiplayerScreen(GameEngine engine, VersusLevel session) : base(engine, session)
    {
      Name = "multiplayer";
    }

    #endregion

    /// <summary>
    /// Only level 1 gets an intro. Later levels start with no panel, because base.ShowLevelIntro is
    /// not called.
    /// </summary>
    protected override void ShowLevelIntro()
    {
      if (Data.Level == 1)
        panel = new MessageDialog("Player " + Data.ActivePlayer().ToString(), "Get ready", hidePanel);
    }

    protected override void OnLevelPassed()
    {
      engine.StartNextMultiplayerLevel(Data);
    }

    private void singleFinished()
    {
      if (Data.ActivePlayer() == PlayerIndex.One)
        engine.StartPlayerTwoTurn(Data);
      else
        panel = new ResultsDialog(Data, engine.ReturnToMenu);
    }

    protected override void ShowGameOverPanel()
    {
      panel = new MessageDialog("Game over", "No more lives", singleFinished);
    }

    public override void Update()
    {
      if (!engine.IsActive)
        return;

      // The versus clock is frozen while a dialog or help is open, or after the level is done.
      // Once the time-up dialog is set, this block stops running.
      if (panel == null && help == null && !LevelManagerAccess.Completed())
      {
        Data.Timer().Update();

        if (Data.Timer().IsTimeUp())
          panel = new MessageDialog("Game over", "Time is up", singleFinished);
      }

      base.Update();
    }

    /// <summary>
    /// The timer is drawn before the dialog so the dialog covers it.
    /// </summary>
    protected override void DrawPanel(SpriteBatch spriteBatch)
    {
      Data.Timer().Draw(spriteBatch);

      base.DrawPanel(spriteBatch);
    }

    #region Screens (data)

    private void hidePanel()
    {
      panel = null;
    }

    #endregion
  }
}
