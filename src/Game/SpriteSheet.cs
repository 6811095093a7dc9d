/*
 * Cuts a sheet texture into one texture per grid cell and steps through them as animation frames.
 * Frames are cached in a static list, keyed by name, column count and row count. A new sheet with
 * the same key reuses the frame array of an earlier sheet instead of loading again. Each instance
 * keeps its own fractional frame position and speed, which Advance loops and PingPong bounces.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Game
{
    public class SpriteSheet
    {
        Texture2D[] frames;
        int gridDimensions;
        float currentFrame;
        float speed;
        string signature;

        /// <summary>
        /// Every constructed sheet is added here, including those that share another sheet's
        /// frames.
        /// </summary>
        static List<SpriteSheet> sheets = new List<SpriteSheet>();

        public int FrameCount
        {
            get
            {
                return gridDimensions;
            }
            private set
            {
                gridDimensions = value;
            }
        }

        public Texture2D GetFrame(int index)
        {
            // A negative index gives null; an index at or past the frame count throws from the
            // array.
            if (index <= -1) return null;
            return this.frames[index];
        }

        public Texture2D CurrentFrame
        {
            get
            {
                return this.frames[(int)this.currentFrame];
            }
        }

        public int FrameWidth
        {
            get
            {
                return this.frames[0].Width;
            }
        }

        public int FrameHeight
        {
            get
            {
                return this.frames[0].Height;
            }
        }

        public bool IsAtStart
        {
            get
            {
                // The check is exact, so it is true only after Reset, a wrap in Advance, or a
                // bounce clamp in PingPong.
                return (this.currentFrame == 0);
            }
        }

        public int CurrentFrameIndex
        {
            get
            {
                return ((int)this.currentFrame);
            }
        }

        public SpriteSheet(string spriteName, int columns, int rows, float speed = 1)
        {
            this.speed = speed;
            this.currentFrame = 0;
            this.FrameCount = (columns * rows);
            // The key includes the grid, so the same texture split another way is loaded
            // separately.
            this.signature = spriteName + ":" + columns + ":" + rows;
            foreach (SpriteSheet s in SpriteSheet.sheets)
            {
                if (s.signature == this.signature)
                {
                    this.frames = s.frames;
                    break;
                }
            }
            if (this.frames == null)
            {
                Texture2D spriteSheet = ContentLoader.Load<Texture2D>(spriteName, false);
                int width = spriteSheet.Width / columns;
                int height = spriteSheet.Height / rows;
                this.frames = new Texture2D[this.FrameCount];

                // The whole sheet is read once, and each cell is copied from this array.
                Color[] colors = new Color[spriteSheet.Width * spriteSheet.Height];
                spriteSheet.GetData(colors);

                for (int y = 0; y < rows; y++)
                {
                    for (int x = 0; x < columns; x++)
                    {
                        if (y * columns + x == this.FrameCount)
                        {
                            return;
                        }

                        this.frames[y * columns + x] = new Texture2D(spriteSheet.GraphicsDevice, width, height);
                        Color[] colorFrame = new Color[width * height];

                        for (int y2 = 0; y2 < height; y2++)
                        {
                            for (int x2 = 0; x2 < width; x2++)
                            {
                                // The source index is (row·cellHeight + y2)·sheetWidth +
                                // column·cellWidth + x2. With a 64 px wide, 4-column sheet, cell
                                // (1, 0) pixel (0, 0) reads index 16.
                                colorFrame[y2 * width + x2] =
                                    colors[y2 * spriteSheet.Width + y * height * spriteSheet.Width + x2 + x * width];
                            }
                        }

                        this.frames[y * columns + x].SetData(colorFrame);
                    }
                }
            }
            SpriteSheet.sheets.Add(this);
        }

        public void Reset()
        {
            this.currentFrame = 0;
        }

        /// <summary>
        /// Removes this instance from the cache without disposing its frames, which other sheets
        /// may share.
        /// </summary>
        public void Release()
        {
            SpriteSheet.sheets.Remove(this);
        }

        /// <summary>
        /// Disposes the frames of each listed sheet and empties the cache.
        /// </summary>
        public static void ReleaseAll()
        {
            foreach (SpriteSheet s in SpriteSheet.sheets)
            {
                foreach (Texture2D frame in s.frames)
                {
                    frame.Dispose();
                }
            }
            SpriteSheet.sheets.Clear();
        }

        public void Advance()
        {
            this.currentFrame += this.speed;
            // The position wraps to 0 rather than keeping any remainder. With speed 0.5 and 4
            // frames it goes 0, 0.5 … 3.5, then 0, so each frame shows for two calls.
            if (this.currentFrame >= this.FrameCount)
            {
                this.currentFrame = 0;
            }
        }

        public void PingPong()
        {
            this.currentFrame += this.speed;
            // Reaching the end clamps to the last frame and reverses the speed. With 3 frames and
            // speed 1 it goes 0, 1, 2, 2, 1, 0, 0, 1, so each end frame repeats once.
            if ((int)this.currentFrame >= this.FrameCount)
            {
                this.currentFrame = this.FrameCount - 1;
                this.speed = -Math.Abs(this.speed);
                return;
            }
            if (this.currentFrame < 0)
            {
                this.currentFrame = 0;
                this.speed = Math.Abs(this.speed);
                return;
            }
        }


    }
}
