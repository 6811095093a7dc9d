/*
 * Base for level objects, which keep a pixel position, a hitbox relative to that position, and a
 * texture or animation. Loading a texture or animation sets the origin to the texture's centre.
 * AlignToGrid uses that origin to centre the object in its start tile. Bounds and IsOnScreen
 * combine the position and hitbox, and collisions test against Bounds.
 */
using App.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Game
{
	abstract class GameObject
	{
		protected const int floorHeight = 8;

		protected Vector2 position;
		protected Rectangle hitbox;

		protected SpriteSheet animation;

		protected Texture2D texture;

		private Vector2 origin;

		public Vector2 Origin => origin;

		protected void SetOrigin(Vector2 origin)
		{
			this.origin = origin;
		}

		/// <summary>
		/// The hitbox is stored relative to the position, so it is shifted by the position to give
		/// world bounds.
		/// </summary>
		public Rectangle Bounds => new Rectangle(position.ToPoint() + hitbox.Location, hitbox.Size);

		public Vector2 Center => position + Origin;

		private bool removed;

		public bool IsRemoved => removed;

		protected void SetRemoved(bool removed)
		{
			this.removed = removed;
		}

		/// <summary>
		/// Adds the level's render offset and compares against the window. The object counts as
		/// visible while any part of its hitbox-sized box overlaps the window.
		/// </summary>
		protected bool IsOnScreen => Level.RenderPos.X + position.X + hitbox.Width > 0 && Level.RenderPos.Y + position.Y + hitbox.Height > 0
				&& Level.RenderPos.X + position.X < WindowManager.Width && Level.RenderPos.Y + position.Y < WindowManager.Height;

		public GameObject(int x, int y)
		{
			// Tile coordinates are converted to pixels; for example, tile (2, 3) becomes (2, 3) ×
			// Tile.Size.
			position = new Vector2(x, y) * Tile.Size;
		}

		protected void CenterOrigin()
		{
			// Each half-size goes through Math.Round, which rounds halves to even: a 13 px width
			// gives 6 and a 15 px width gives 8.
			SetOrigin(new Vector2((int)Math.Round(texture.Width / (float)2), (int)Math.Round(texture.Height / (float)2)));
		}

		protected void LoadTexture(string name)
		{
			texture = ContentLoader.Load<Texture2D>("Textures/" + name, false);
			CenterOrigin();
		}

		protected void LoadAnimation(string name, int frames, int directions, float speed = 0.5f)
		{
			animation = new SpriteSheet("Textures/" + name, frames, directions, speed);
			// The texture must be set before CenterOrigin, which reads its size. Frame 0 stands in
			// for every frame's size.
			texture = animation.GetFrame(0);
			CenterOrigin();
		}

		protected void AlignToGrid()
		{
			// Moves the position so the origin lands on the centre of the tile the object was
			// placed in.
			position += Vector2.Round(new Vector2(Tile.Size, Tile.Size) / 2 - Origin);
		}

		protected void Disable()
		{
			// Moves the hitbox to a far-off point with zero size, so Bounds sits well outside the
			// level.
			hitbox = new Rectangle(-99999, -99999, 0, 0);
		}

		public virtual void Update(GameplayScreen screen)
		{

		}

		public virtual bool CollidesWith(GameplayScreen screen, Rectangle hitbox)
		{
			return Bounds.Intersects(hitbox);
		}

		public virtual void Draw(SpriteBatch spriteBatch)
		{
			// No placement is passed, so the texture's top-left corner is drawn at the position
			// and the origin is not used here.
			SpriteBatchExtensions.DrawSprite(spriteBatch, texture, Level.RenderPos + position, SpriteEffects.None, null, null, 1f, 0f);
		}
	}
}
