/*
 * Overlay contract: hosts call Update and Draw each frame and drop the overlay once IsFinished
 * returns true.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
  public interface IPopup
  {
    bool IsFinished();

    void Update();

    void Draw(SpriteBatch spriteBatch);
  }
}
