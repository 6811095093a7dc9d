/*
 * LoadEffect must run before the ApplyGrayscale extension method. That method begins the batch in
 * Immediate mode, so the Grayscale pass applied after Begin stays in effect for the draws that
 * follow.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
	public static class GrayscaleEffects
	{
		/// <summary>Shader effect that is applied when drawing.</summary>
		private static Effect hlsl;
		#region Constructors
		public static void LoadEffect()
		{
			hlsl = ContentLoader.Load<Effect>("Effects/Shaders", true);
		}
		#endregion
		#region Draw Methods
		public static void ApplyGrayscale(this SpriteBatch spriteBatch)
		{
			spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null);
			hlsl.Techniques["Color"].Passes["Grayscale"].Apply();
		}
		#endregion
	}
}
