using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game {
  class ScreenFade {
    /// <summary>
    /// Gets whether the effect is still on.
    /// </summary>
    public bool IsFading { get { return this.shade < 1f; } }
    /// <summary>
    /// The greyscale.
    /// </summary>
    public Color Tint { get { return new Color(this.shade, this.shade, this.shade); } }

    /// <summary>
    /// Advances the effect.
    /// </summary>
    public void Step() { if (this.IsFading) this.shade += 1f; }
    /// <summary>
    /// Resets the effect.
    /// </summary>
    public void Reset() { this.shade = 0; }
    /// <summary>
    /// Draws a translucent black overlay over the screen.
    /// </summary>
    public void Draw(SpriteBatch aRenderer, Vector2 aLocation) {
      aRenderer.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null, null);
      Primitives.DrawLineScaled(aRenderer, aLocation, new Vector2(SettingsManager.ToScaled(WindowManager.Width), SettingsManager.ToScaled(WindowManager.Height)), new Color(Color.Black, .2f), 0);
      aRenderer.End();
    }

    private float shade;
  }
}
