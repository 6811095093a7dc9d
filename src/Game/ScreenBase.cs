/*
 * Base for screens that draw into themselves, since each is a window-sized render target. Load
 * creates the sprite batch and runs LoadContent on a background thread. IsRunning stays true until
 * the base LoadContent clears it, so overrides call base last.
 */
using System.Threading;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
  internal abstract class ScreenBase : RenderTarget2D
  {
    protected GameEngine engine;
    protected SpriteBatch spriteBatch;
    protected Thread backgroundThread;

    public bool IsRunning { get; private set; }

    public ScreenBase(GameEngine engine) : base(engine.GraphicsDevice, WindowManager.Width, WindowManager.Height)
    {
      this.engine = engine;
      Name = "screen";
    }

    protected virtual void LoadContent()
    {
      engine.ClearBlackScreen();
      IsRunning = false;
    }

    public virtual void Load()
    {
      spriteBatch = new SpriteBatch(GraphicsDevice);
      backgroundThread = new Thread(LoadContent) { IsBackground = true };
      IsRunning = true;
      backgroundThread.Start();
    }

    public virtual void Update()
    {
    }

    public virtual void Draw()
    {
    }
  }
}
