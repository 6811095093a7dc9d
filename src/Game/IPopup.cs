using Microsoft.Xna.Framework.Graphics;

namespace Game
{
  public interface IPopup
  {
    bool IsFinished { get; }

    void Update();

    void Draw(SpriteBatch spriteBatch);
  }
}
