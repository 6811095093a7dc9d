/*
 * Plays a scripted demo by pressing simulated buttons while the normal gameplay update runs. An
 * overall demo timer limits its length. A step timer counts down between actions, and each time it
 * stops, the current DemoStep is performed and the next one is scheduled.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace App.Screens {
  class DemoScreen : GameplayScreen {
    public DemoScreen(Game.GameEngine engine) : base(engine, 1, true, false) {
      this.Name = @"demo";
      Game.InputManager.Buttons.Refresh();

      // With FPS at 25, this gives the whole demo 475 ticks before it returns to the menu.
      this.timerDemo = new Game.Timer(Game.Program.FPS * 19, null);
      this.timerDemo.Start();

      this.action = DemoStep.Start;
      // The first scripted action fires after a 30-frame wait.
      this.timerAction = new Game.Timer(30, null);
      this.timerAction.Start();
    }

    /// <summary>
    /// Waits the given number of frames, then moves on to the next step.
    /// </summary>
    private void Schedule(int frames) {
      this.timerAction = new Game.Timer(frames, null);
      this.timerAction.Start();
      // Incrementing the enum only works because DemoStep is declared in script order.
      this.action++;
    }

    public override void Update() {
      this.panel = null;
      // While the window is inactive, neither timer ticks, so the demo pauses.
      if (!this.engine.IsActive) return;

      this.timerDemo.Tick();
      // The simulated buttons are released before returning to the menu.
      if (!this.timerDemo.IsRunning || Game.InputManager.IsBackPressed() || Game.InputManager.IsHelpPressed())
        { Game.InputManager.Buttons.Release(); this.engine.ReturnToMenu(); return; }
      else if (!this.timerAction.IsRunning) {
        // On a frame where a step runs, the step timer is not ticked.
        switch (this.action) {
          case DemoStep.Start: Game.InputManager.Buttons.Press(Game.ControlAction.P1_Left);  this.Schedule(15);  break;
          case DemoStep.Jump1: Game.InputManager.Buttons.Press(Game.ControlAction.P1_Up);    this.Schedule( 5);  break;
          case DemoStep.Left1: Game.InputManager.Buttons.Press(Game.ControlAction.P1_Left);  this.Schedule(95);  break;
          case DemoStep.Wait1: Game.InputManager.Buttons.ResetButtons();                        this.Schedule(115); break;
          case DemoStep.Bump:  Game.InputManager.Buttons.Press(Game.ControlAction.P1_Up);    this.Schedule( 5);  break;
          case DemoStep.Wait2: Game.InputManager.Buttons.ResetButtons();                        this.Schedule(40);  break;
          case DemoStep.Right: Game.InputManager.Buttons.Press(Game.ControlAction.P1_Right); this.Schedule(25);  break;
          case DemoStep.Jump2: Game.InputManager.Buttons.Press(Game.ControlAction.P1_Up);    this.Schedule(10);  break;
          case DemoStep.Left2: Game.InputManager.Buttons.Press(Game.ControlAction.P1_Left);  this.Schedule(30);  break;
          // The 999-frame wait outlasts the 475-tick demo timer, so the script never moves past
          // End.
          case DemoStep.End:   Game.InputManager.Buttons.ResetButtons();                        this.Schedule(999); break;
        }
      }
      else this.timerAction.Tick();

      // Gameplay then updates with the buttons the script set, and the mouse is disabled again on
      // every frame.
      base.Update();
      Game.InputManager.Mouse.Enabled = false;
    }

    protected override void DrawPanel(SpriteBatch aRenderer) {
      Game.TextRenderer.DrawWrappedText(aRenderer, Game.FontSet.FontSize.Big,   @"DEMO",                  new Vector2(Game.WindowManager.Center, 16), Game.Alignment.TopCenter, null, null, null, null, null, 0);
      Game.TextRenderer.DrawWrappedText(aRenderer, Game.FontSet.FontSize.Small, @"Press BACK UP to exit", new Vector2(Game.WindowManager.Center, 40), Game.Alignment.TopCenter, null, null, null, null, null, 0);
    }

    /// <summary>
    /// The current step of the scripted demo.
    /// </summary>
    private DemoStep action;


    private Game.Timer timerDemo, timerAction;
    private enum DemoStep { Start, Jump1, Left1, Wait1, Bump, Wait2, Right, Jump2, Left2, End }
  }
}
