/*
 * Draws lines, outlines, rounded and bevelled frames, circles, arcs and filled rectangles by
 * stretching and rotating one white 1x1 texture tinted with the requested colour. Every line shape
 * ends in DrawLineBetween, which turns two points into a length and an angle for DrawLineAtAngle.
 * Circle point lists are cached by radius and subdivision count and shared between callers.
 * InitializePixel must run first, since it creates both the texture and the cache.
 */
using System.Collections.Generic;
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    public static class Primitives
    {
        /// <summary>
        /// Keys look like "10x20" for radius 10 with 20 subdivisions; entries are only dropped when
        /// InitializePixel recreates the dictionary.
        /// </summary>
        private static Dictionary<string, List<Vector2>> circleCache;
        private static Texture2D pixel;

        public static void InitializePixel()
        {
            circleCache = new Dictionary<string, List<Vector2>>();
            // Until this runs, circleCache is null and GetCirclePoints throws.
            pixel = new Texture2D(GameEngine.GetGraphicsManager().GraphicsDevice, 1, 1);
            pixel.SetData(new Color[] { Color.White });
		}

		public static void DrawLine(this SpriteBatch spriteBatch, float startX, float startY, float endX, float endY, Color color, int width = 1)
		{
			spriteBatch.DrawLineBetween(new Vector2(startX, startY), new Vector2(endX, endY), color, width);
		}

		public static void DrawLineBetween(this SpriteBatch spriteBatch, Vector2 start, Vector2 end, Color color, int width = 1)
		{
			// Example: from (0,0) to (3,4) gives length 5 and angle atan2(4, 3), about 0.93 rad.
			spriteBatch.DrawLineAtAngle(start, Vector2.Distance(start, end), (float)Math.Atan2(end.Y - start.Y, end.X - start.X), color, width);
		}

		public static void DrawLineAtAngle(this SpriteBatch spriteBatch, Vector2 start, float length, float angle, Color color, int width = 1)
		{
			// With origin zero, the texture's top-left corner sits at start. Thickness therefore
			// grows to one side of the line, below it at angle 0 and to the left of a downward
			// line, not centred on it.
			spriteBatch.Draw(pixel, start, null, color, angle, Vector2.Zero, new Vector2(length, width), SpriteEffects.None, 0);
		}
        
        public static void DrawPolyline(this SpriteBatch spriteBatch, Vector2 start, List<Vector2> points, Color color, int width = 1)
        {
            if(points.Count < 2)
            {
                return;
            }

            for(int point = 1; point < points.Count; point++)
            {
                // Points are relative to start, and each consecutive pair becomes one segment, so
                // n points draw n - 1 segments.
                spriteBatch.DrawLineBetween(start + points[point - 1], start + points[point], color, width);
            }
        }

        /// <summary>
        /// Draws the border of a rectangle with an outline
        /// </summary>
        /// <param name="thickness">needs to be odd and should be 11 at most</param>
        public static void DrawRectangleBorder(this SpriteBatch spriteBatch, Rectangle rectangle, Color color, int thickness = 1)
        {
            // Shifts right and up by half the thickness; integer division makes thickness 3 shift
            // by 1 and thickness 1 not at all.
            rectangle.Location += new Point(thickness / 2, -thickness / 2);
            spriteBatch.DrawLineBetween(new Vector2(rectangle.X, rectangle.Y), new Vector2(rectangle.Right, rectangle.Y), color, thickness);
            // Vertical strokes grow to the left of their line, so the left edge is drawn at X + 1;
            // both vertical strokes run thickness - 1 past Bottom.
            spriteBatch.DrawLineBetween(new Vector2(rectangle.X + 1, rectangle.Y), new Vector2(rectangle.X + 1, rectangle.Bottom + thickness - 1), color, thickness);
            spriteBatch.DrawLineBetween(new Vector2(rectangle.X, rectangle.Bottom - 1), new Vector2(rectangle.Right, rectangle.Bottom - 1), color, thickness);
            spriteBatch.DrawLineBetween(new Vector2(rectangle.Right, rectangle.Y), new Vector2(rectangle.Right, rectangle.Bottom + thickness - 1), color, thickness);
        }

        public static void DrawRectangleOutline(this SpriteBatch spriteBatch, Vector2 pos, Vector2 size, Color color, int thickness = 1)
        {
            spriteBatch.DrawRectangleBorder(new Rectangle((int)pos.X, (int)pos.Y, (int)size.X, (int)size.Y), color, thickness);
        }

        /// <summary>
        /// Each corner is a quarter arc around a centre inset by radius on both axes. With y
        /// pointing down, angle 0 points right and angles grow clockwise on screen, so 0 to 90
        /// degrees spans right to bottom. Straight edges use the default 1-pixel width.
        /// </summary>
        public static void DrawRoundedRectangle(this SpriteBatch spriteBatch, Rectangle rectangle, Color color, int radius, int subdiv, bool horizontalLines = true)
        {
            //bottom right corner
            spriteBatch.DrawArc(new Vector2(rectangle.Right - radius, rectangle.Bottom - radius), radius, subdiv, 0, MathHelper.ToRadians(90), color);
            //bottom left corner
            spriteBatch.DrawArc(new Vector2(rectangle.X + radius, rectangle.Bottom - radius), radius, subdiv, MathHelper.ToRadians(90), MathHelper.ToRadians(90), color);
            //top left corner
            spriteBatch.DrawArc(new Vector2(rectangle.X + radius, rectangle.Y + radius), radius, subdiv, MathHelper.ToRadians(180), MathHelper.ToRadians(90), color);
            //top right corner
            spriteBatch.DrawArc(new Vector2(rectangle.Right - radius, rectangle.Y + radius), radius, subdiv, MathHelper.ToRadians(270), MathHelper.ToRadians(90), color);
            // This flag gates all four straight edges, the vertical ones included; when it is
            // false, only the corner arcs are drawn.
            if(horizontalLines)
            {
                spriteBatch.DrawLineBetween(new Vector2(rectangle.X + radius, rectangle.Y), new Vector2(rectangle.Right - radius, rectangle.Y), color);
                spriteBatch.DrawLineBetween(new Vector2(rectangle.X + 1, rectangle.Y + radius), new Vector2(rectangle.X + 1, rectangle.Bottom - radius), color);
                spriteBatch.DrawLineBetween(new Vector2(rectangle.X + radius, rectangle.Bottom - 1), new Vector2(rectangle.Right - radius, rectangle.Bottom - 1), color);
                spriteBatch.DrawLineBetween(new Vector2(rectangle.Right, rectangle.Y + radius), new Vector2(rectangle.Right, rectangle.Bottom - radius), color);
            }
        }

        /// <summary>
        /// Insets by one pixel on every side: (10, 10, 100, 50) becomes (11, 11, 98, 48).
        /// </summary>
        private static void Shrink(ref Rectangle rectangle)
        {
            rectangle.X++;
            rectangle.Y++;
            rectangle.Width -= 2;
            rectangle.Height -= 2;
        }

        public static void DrawBeveledFrame(this SpriteBatch spriteBatch, Rectangle rectangle, Color color)
        {
            // Five outlines with radii 10, 9, 9, 8 and 6 over three one-pixel insets build a band
            // about four pixels wide whose corner radii shrink inward; the first and last passes
            // draw corner arcs only.
            spriteBatch.DrawRoundedRectangle(rectangle, color, 10, 20, false);
            spriteBatch.DrawRoundedRectangle(rectangle, color, 9, 20, true);
            Shrink(ref rectangle);
            spriteBatch.DrawRoundedRectangle(rectangle, color, 9, 20, true);
            Shrink(ref rectangle);
            spriteBatch.DrawRoundedRectangle(rectangle, color, 8, 20, true);
            Shrink(ref rectangle);
            spriteBatch.DrawRoundedRectangle(rectangle, color, 6, 20, false);
        }

        public static void DrawFrame(this SpriteBatch spriteBatch, Rectangle rectangle, Color color, int iterations)
        {
            // Insets by one pixel per iteration before drawing, so iterations 2 moves the frame 2
            // pixels in on every side.
            for(int i = 0; i < iterations; i++)
            {
                Shrink(ref rectangle);
            }
            spriteBatch.DrawBeveledFrame(rectangle, color);
        }

		/// <summary>
		/// Generates a circle around the center of (0, 0) with the specified radius.
		/// </summary>
		/// <param name="radius">The radius of the circle to draw.</param>
		/// <param name="subdiv">The number of subdivisions to draw.</param>
		/// <returns>The list of points that define the circle.</returns>
		private static List<Vector2> GetCirclePoints(double radius, int subdiv)
        {
            // Radius and subdivision count form the key, so radii 10.5 and 10 are cached
            // separately. The cached list itself is returned, so callers must not change it.
            string key = radius.ToString () + "x" + subdiv.ToString();
            if(circleCache.ContainsKey(key))
            {
                return circleCache[key];
            }
			List<Vector2> points = new List<Vector2>();

			double angle = MathHelper.TwoPi / subdiv;
			double theta = 0f;
            // Steps by 2π/subdiv from 0 while the angle is below 2π. Subdiv 4 gives 0, 90, 180 and
            // 270 degrees, and the point appended afterwards repeats the first to close the loop,
            // 5 points in all.
            while (theta < MathHelper.TwoPi)
            {
                points.Add(new Vector2((float)(radius * Math.Cos (theta)), (float)(radius * Math.Sin (theta))));
                theta += angle;
            }
            points.Add(new Vector2((float)(radius * Math.Cos(0)), (float)(radius * Math.Sin(0))));
            circleCache.Add(key, points);
            return points;
		}
        
        public static void DrawCircle(this SpriteBatch spriteBatch, Vector2 start, float radius, int subdiv, Color color, int thickness = 1)
        {
			// thickness / 2 is integer division, so thickness 3 draws on radius + 1 and thickness
			// 1 on the radius itself.
			spriteBatch.DrawPolyline(start, GetCirclePoints(radius + thickness / 2, subdiv), color, thickness);
        }
        public static void DrawCircle(this SpriteBatch spriteBatch, float startX, float startY, float radius, int subdiv, Color color, int thickness = 1)
        {
			spriteBatch.DrawPolyline(new Vector2(startX, startY), GetCirclePoints(radius + thickness / 2, subdiv), color, thickness);
        }
        
		private static List<Vector2> GetArcPoints(float radius, int subdiv, float offset, float maxAngle)
        {
			List<Vector2> points = new List<Vector2>();
			// Copies the cached points so the shared list stays unchanged, then drops the closing
			// duplicate.
			points.AddRange(GetCirclePoints(radius, subdiv));
            points.RemoveAt(points.Count - 1);

			double theta = 0f;
			double angle = MathHelper.TwoPi / subdiv;

            // Rotates the list one step at a time until offset is reached, rounding to the nearest
            // step. With subdiv 20 (18-degree steps) and offset 90 degrees, it rotates 5 times and
            // stops because 90 + 9 is not below 90.
            while (theta + angle / 2 < offset)
            {
                theta += angle;
                points.Add(points[0]);
                points.RemoveAt(0);
            }

            // Re-appends the new first point, so an arc covering the full circle closes.
            points.Add(points[0]);

            // maxAngle is rounded to whole steps, and maxPoint + 1 points are kept. For example,
            // 90 degrees at 18-degree steps gives maxPoint 5 and 6 points, from 90 to 180 degrees.
            // A maxAngle well past a full turn makes the removal count negative, and RemoveRange
            // throws.
            int maxPoint = (int)(maxAngle / angle + 0.5);
			points.RemoveRange(maxPoint + 1, points.Count - maxPoint - 1);
            return points;
		}
        		
        public static void DrawArc(this SpriteBatch spriteBatch, Vector2 start, float radius, int subdiv, float offset, float maxAngle, Color color, int thickness = 1)
		{
			spriteBatch.DrawPolyline(start, GetArcPoints(radius + thickness / 2, subdiv, offset, maxAngle), color, thickness);
		}

        public static void FillRectangle(this SpriteBatch spriteBatch, Rectangle rectangle, Color color)
        {
            spriteBatch.Draw(pixel, rectangle, color);
        }

        public static void FillRectangleRotated(this SpriteBatch spriteBatch, Rectangle rectangle, Color color, float angle)
        {
            // Rotates about the rectangle's top-left corner, since the origin is zero.
            spriteBatch.Draw(pixel, rectangle, null, color, angle, Vector2.Zero, SpriteEffects.None, 0);
        }

		public static void DrawLineScaled(this SpriteBatch spriteBatch, Vector2 start, Vector2 end, Color color, float rotation = 0)
		{
			// end is passed as the scale, so it gives the bar's width and height in pixels: (40,
			// 2) draws a 40 by 2 bar at start.
			spriteBatch.Draw(pixel, start, null, color, rotation, Vector2.Zero, end, SpriteEffects.None, 0);
		}

        public static void DrawLineLayered(this SpriteBatch spriteBatch, float startX, float startY, float endX, float endY, Color color, float rotation = 0)
        {
            // endX and endY likewise become the bar's size, not an end point.
            spriteBatch.DrawLineScaled(new Vector2(startX, startY), new Vector2(endX, endY), color, rotation);
        }

        public static void DrawThickFrame(this SpriteBatch spriteBatch, Rectangle rectangle, Color color, int thickness = 3)
        {
            // Insets by thickness pixels on each side and fills what is left: 100 by 50 with
            // thickness 3 fills 94 by 44.
            for (int i = 0; i < thickness; i++)
            {
                Shrink(ref rectangle);
            }
            spriteBatch.Draw(pixel, rectangle, color);
        }

        public static void DrawCircleSized(this SpriteBatch spriteBatch, Vector2 start, int width, int height, Color color)
        {
            // width / 2 becomes the radius and the full width the stroke thickness, while height
            // is used as the subdivision count.
            spriteBatch.DrawCircle(start, width / 2, height, color, width);
        }
        public static void DrawArrowhead(this SpriteBatch spriteBatch, Vector2 start, int width, int height, Color color, int thickness, bool top)
        {
            // The base runs right from start for width pixels. With top, the two sides meet at an
            // apex height below the middle of the base; otherwise the apex is height - thickness
            // above it.
            spriteBatch.DrawLineBetween(start, start + new Vector2(width, 0), color, thickness);
            if(top)
            {
                spriteBatch.DrawLineBetween(start + new Vector2(width + 1, thickness - 1), start + new Vector2(width / 2, height), color, thickness);
                spriteBatch.DrawLineBetween(start + new Vector2(width / 2, height), start + new Vector2(-1, thickness - 1), color, thickness);
            }
            else
            {
                spriteBatch.DrawLineBetween(start + new Vector2(-1, -2) + new Vector2(0, thickness), start + new Vector2(width / 2, -height + thickness), color, thickness);
                spriteBatch.DrawLineBetween(start + new Vector2(width / 2, -height + thickness), start + new Vector2(width + 1, thickness - 2), color, thickness);
            }
        }
    }
}
