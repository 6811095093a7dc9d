/*
 * Wraps SpriteBatch.Draw with defaults: zero position, white tint, no rotation and a top-left
 * origin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    static class SpriteBatchExtensions
    {
        #region Drawing Texture2D
        public static void DrawSprite(this SpriteBatch spriteBatch, Texture2D texture, Vector2? position = null, SpriteEffects spriteEffect = SpriteEffects.None, Placement? placement = null, Color? color = null, float scale = 1, float layerDepth = 0)
        {
            // Rotation and origin come from the placement when one is given, and otherwise fall
            // back to 0 and Vector2.Zero.
            spriteBatch.Draw(texture, position ?? Vector2.Zero, null, color ?? Color.White, placement?.Rotation.GetRadians() ?? 0f, placement?.Origin ?? Vector2.Zero, scale, spriteEffect, layerDepth);
        }

        public static void DrawSpriteRegion(this SpriteBatch spriteBatch, Texture2D texture, Rectangle rectangle, Vector2? position = null, Color? color = null)
        {
            // The region's own offset is added to the position, so a region cut from (16, 0) is
            // drawn 16 px right of the given position.
            spriteBatch.Draw(texture, (position ?? Vector2.Zero) + rectangle.Location.ToVector2(), new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height), (color ?? Color.White));
        }
        #endregion
    }
}
