using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Game
{
    #region Progress bar
    internal class ProgressBar
    {
        Color fillColor;
        Color outlineColor;
        bool showDivider;

        public Color FillColor
        {
            get
            {
                return fillColor;
            }
            set
            {
                fillColor = value;
            }
        }

        public Color OutlineColor
        {
            get
            {
                return outlineColor;
            }
            set
            {
                outlineColor = value;
            }
        }

        public bool ShowDivider
        {
            get
            {
                return showDivider;
            }
            set
            {
                showDivider = value;
            }
        }

        public ProgressBar()
        {
            this.FillColor = Palette.MessageText;
            this.OutlineColor = Palette.MessageOutline;
            this.ShowDivider = true;
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle rectangle, Percentage percentage)
        {
            Rectangle progressRectangle = new Rectangle(
                rectangle.X + 1,
                rectangle.Y + 1,
                (int)(((int)percentage / 100f) * (rectangle.Width - 2)),
                rectangle.Height - 2
                );

            Primitives.FillRectangle(spriteBatch, progressRectangle, FillColor);
            Primitives.DrawRectangleBorder(spriteBatch, rectangle, OutlineColor, 1);

            if (ShowDivider)
            {
                Primitives.DrawLine(spriteBatch, progressRectangle.Right, rectangle.Y + 1, progressRectangle.Right, rectangle.Bottom - 1, Color.White, 1);
            }
        }
    }
    #endregion

    #region Floating Score
    internal class FloatingScore
    {
        int score;
        public Vector2 position;
        Timer timer;
        int multiplier;

        public FloatingScore(int score, Vector2 position, int multiplier = 1)
        {
            this.Value = score;
            this.position = position;
            this.multiplier = multiplier;
            this.timer = new Timer(Program.FPS, null);
            this.timer.Start();
        }

        public void Rise()
        {
            this.position.Y -= 2;
            if (this.timer.IsRunning)
            {
                this.timer.Tick();
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            TextRenderer.DrawWrappedText(
                spriteBatch,
                FontSet.FontSize.Small,
                (multiplier > 1 ? multiplier.ToString()+"*" : "")+Value.ToString(),
                position,
                Alignment.MiddleCenter,
                Palette.ScoreTextYellow
                );
        }

        public bool IsAlive
        {
            get
            {
                return !this.timer.IsRunning;
            }
        }

        public int Score
        {
            get
            {
                return this.Value * this.multiplier;
            }
        }

        public int Value
        {
            get
            {
                return score;
            }
            private set
            {
                score = value;
            }
        }
    }
    #endregion

    #region Placement
    public struct Placement
    {
        public Placement(Angle rotation, Vector2 origin)
        {
            this.Rotation = rotation;
            this.Origin = origin;
        }

        public Placement(Angle rotation) : this(rotation, Vector2.Zero)
        {

        }

        public Angle Rotation
        {
            get; private set;
        }

        public Vector2 Origin
        {
            get; private set;
        }

    }
    #endregion

    static class SpriteBatchExtensions
    {
        #region Drawing Texture2D
        public static void DrawSprite(this SpriteBatch spriteBatch, Texture2D texture, Vector2? position = null, SpriteEffects spriteEffect = SpriteEffects.None, Placement? placement = null, Color? color = null, float scale = 1, float layerDepth = 0)
        {
            spriteBatch.Draw(texture, position ?? Vector2.Zero, null, color ?? Color.White, placement?.Rotation.GetRadians() ?? 0f, placement?.Origin ?? Vector2.Zero, scale, spriteEffect, layerDepth);
        }

        public static void DrawSpriteRegion(this SpriteBatch spriteBatch, Texture2D texture, Rectangle rectangle, Vector2? position = null, Color? color = null)
        {
            spriteBatch.Draw(texture, (position ?? Vector2.Zero) + rectangle.Location.ToVector2(), new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height), (color ?? Color.White));
        }
        #endregion
    }

    public class SpriteSheet
    {
        Texture2D[] frames;
        int gridDimensions;
        float currentFrame;
        float speed;
        string signature;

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

        public void Release()
        {
            SpriteSheet.sheets.Remove(this);
        }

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
            if (this.currentFrame >= this.FrameCount)
            {
                this.currentFrame = 0;
            }
        }

        public void PingPong()
        {
            this.currentFrame += this.speed;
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
