/*
 * Shows an animated "Please wait" message. Draw both ticks the timer and renders, so the animation
 * advances only on frames that are drawn.
 */
#region using

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Game;

#endregion

namespace App.Screens
{
  internal class LoadingScreen : ScreenBase
  {
    #region Properties

    private Timer timer;
    private int spaces;

    #endregion
    #region Constructors

    public LoadingScreen(GameEngine engine) : base(engine)
    {
      timer = new Timer(12, addSpaces);
    }

    #endregion

    /// <summary>
    /// Steps spaces through 0, 1, 2, 3 and back to 0 each time the timer fires.
    /// </summary>
    private void addSpaces()
    {
      spaces++;
      if (spaces > 3)
        spaces = 0;
    }

    public override void Draw()
    {
      timer.Tick();

      GraphicsDevice.SetRenderTarget(this);
      GraphicsDevice.Clear(Palette.Load);

      spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);

      // A value of 3 is drawn as 1, so the leading padding runs 0, 1, 2, 1 and the trailing
      // padding runs 2, 1, 0, 1. The total width stays fixed while the dots sway left and right.
      TextRenderer.DrawWrappedText(spriteBatch, FontSet.FontSize.Big, "Please wait" + new string(' ', spaces == 3 ? 1 : spaces) + ". . . ." + new string(' ', 2 - (spaces == 3 ? 1 : spaces)), new Vector2(WindowManager.Center, WindowManager.Middle), Alignment.MiddleCenter, Palette.MessageTextHeader, null, null, null, null, 0);

      spriteBatch.End();
      GraphicsDevice.SetRenderTarget(null);
    }
  }
}
