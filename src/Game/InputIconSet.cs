using Microsoft.Xna.Framework.Graphics;

namespace Game
{
	public class InputIconSet
	{
		/// <summary>Sprite sheet holding the input icons.</summary>
		private SpriteSheet icons;
		#region Constructor
		/// <summary>
		/// Creates the sprite sheet of the input icons.
		/// </summary>
		public void Load()
		{
			icons = new SpriteSheet("Fonts/Input", 11, 3, 1f);
			icons.Release();
		}
		#endregion
		#region AccessorsPublic
		/// <summary>Gets the sprite that corresponds with a gamepad button.</summary>
		/// <param name="button">Game pad button to get sprite of.</param>
		public Texture2D GetButtonIcon(GamepadButton button)
		{
			return icons.GetFrame((int)button);
		}
		/// <summary>Gets the sprite that corresponds with a mouse button.</summary>
		/// <param name="button">Mouse button to get sprite of.</param>
		public Texture2D GetMouseIcon(MouseButton button)
		{
			return icons.GetFrame((int)button + 25);
		}
		/// <summary>Gets the left end of a key prompt, the sprite at index 30.</summary>
		public Texture2D KeyStartIcon
		{
			get { return icons.GetFrame(30); }
		}
		/// <summary>Gets the middle of a key prompt, stretched to the key name; the sprite at index 31.</summary>
		public Texture2D KeyMiddleIcon
		{
			get { return icons.GetFrame(31); }
		}
		/// <summary>Gets the right end of a key prompt, the sprite at index 32.</summary>
		public Texture2D KeyEndIcon
		{
			get { return icons.GetFrame(32); }
		}
		/// <summary>Gets the width of the icons.</summary>
		public int IconWidth
		{
			get { return icons.FrameWidth; }
		}
		#endregion
	}
}
