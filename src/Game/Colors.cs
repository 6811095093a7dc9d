/*
 * Draws text with SpriteBatch for several font sizes and holds a shared colour palette. A static
 * dictionary maps each FontSize to a FontSet that keeps its SpriteFont and default colour, shadow
 * and border settings; ResetFonts, then LoadFonts, must run before any measure or draw call. The
 * public DrawText splits a string into plain text, bracketed key names and '°'-marked gamepad
 * buttons, and measures the whole line to align it. It then draws the pieces left to right, with a
 * running pixel offset that the segment classes advance. DrawWrappedText word-wraps and aligns
 * plain text but draws no icons.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Game
{
    /// <summary>
    /// Fixed RGB colours shared by the UI code; KeySegment uses MessageFill for the label inside a
    /// key cap.
    /// </summary>
    static class Palette
    {
        public readonly static Color Load = new Color(10, 47, 32);
        public readonly static Color Sky = new Color(43, 28, 75);
        public readonly static Color SkyDark = new Color(37, 23, 72);
        public readonly static Color SkyLight = new Color(43, 30, 80);
        public readonly static Color BumpRed = new Color(255, 175, 200);
        public readonly static Color MessageOutline = new Color(60, 130, 148);
        public readonly static Color MessageFill = new Color(0, 49, 73);
        public readonly static Color MessageTextHeader = new Color(152, 203, 222);
        public readonly static Color MessageText = new Color(109, 168, 186);
        public readonly static Color MessageArrow = new Color(74, 202, 249);
        public readonly static Color HUDTextYellow = new Color(205, 163, 100);
        public readonly static Color HUDTextGreen = new Color(166, 225, 153);
        public readonly static Color ScoreTextYellow = new Color(183, 183, 36);
        public readonly static Color ButtonText = new Color(67, 144, 164);
        public readonly static Color ButtonFill = new Color(0, 39, 73);
        public readonly static Color HighlightOutline = new Color(158, 249, 252);
        public readonly static Color HighlightFill = new Color(27, 155, 145);
        public readonly static Color HighlightText = new Color(156, 255, 255);
        public readonly static Color HighlightPressedFill = new Color(189, 235, 245);
        public readonly static Color HighlightPressedText = new Color(19, 72, 80);
    }
    public static class TextRenderer
    {
        #region Static font
        /// <summary>
        /// Stays null until ResetFonts runs, and every lookup throws for a size that LoadFonts has
        /// not initialised.
        /// </summary>
        static Dictionary<FontSet.FontSize, FontSet> font;

        public static void ResetFonts()
        {
            TextRenderer.font = new Dictionary<FontSet.FontSize, FontSet>();
        }

        /// <summary>
        /// The icons are loaded first because IconSegment, KeySegment and ButtonSegment read
        /// InputManager.Icons.IconWidth when they are built. The Timer font is the only one given a
        /// default border, in black.
        /// </summary>
        public static void LoadFonts()
        {
            InputManager.Icons.Load();
            TextRenderer.Initialize(FontSet.FontSize.Small, ContentLoader.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("Fonts/Small", true));
            TextRenderer.Initialize(FontSet.FontSize.Big, ContentLoader.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("Fonts/Big", true));
            TextRenderer.Initialize(FontSet.FontSize.Large, ContentLoader.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("Fonts/Large", true));
            TextRenderer.Initialize(FontSet.FontSize.Timer, ContentLoader.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("Fonts/Timer", true));
            TextRenderer.SetDefaultBorder(FontSet.FontSize.Timer, Color.Black, true);
        }

        private static void Initialize(FontSet.FontSize font, Microsoft.Xna.Framework.Graphics.SpriteFont spriteFont)
        {
            // Assigning through the indexer replaces any FontSet already stored for this size
            // instead of throwing on a duplicate.
            TextRenderer.font[font] = new FontSet(spriteFont);
        }

        public static int MeasureWidth(FontSet.FontSize font, string value)
        {
            return TextRenderer.font[font].GetWidth(value);
        }

        public static int GetHeight(FontSet.FontSize font)
        {
            return TextRenderer.font[font].GetSize();
        }

        public static void SetDefaultColor(FontSet.FontSize font, Color color)
        {
            TextRenderer.font[font].defaultColor = color;
        }

        public static void SetDefaultBorder(FontSet.FontSize font, Color color, bool border = true)
        {
            TextRenderer.font[font].defaultBorderColor = color;
            TextRenderer.font[font].defaultBorder = border;
        }

        public static void SetBorderEnabled(FontSet.FontSize font, bool border = false)
        {
            TextRenderer.font[font].defaultBorder = border;
        }

        public static void SetDefaultShadow(FontSet.FontSize font, Color color, int shadow = 1)
        {
            TextRenderer.font[font].defaultShadowColor = color;
            TextRenderer.SetShadowOffset(font, shadow);
        }

        public static void SetShadowOffset(FontSet.FontSize font, int shadow = 1)
        {
            TextRenderer.font[font].defaultShadow = shadow;
        }

        /// <summary>
        /// Changes the SpriteFont itself, so later MeasureString results and multi-line drawing for
        /// this size all use the new spacing.
        /// </summary>
        public static void SetLineSpacing(FontSet.FontSize font, int space)
        {
            TextRenderer.font[font].GetSpriteFont().LineSpacing = space;
        }

        #endregion
        #region Private functions

        /// <summary>
        /// Greedy word wrap: chars is compared with the measured pixel width of the current line
        /// plus the next word. For example, with a limit of 100 where "aa bb " measures 80 and "aa
        /// bb cc" measures 110, the line breaks before "cc". Each word keeps a trailing space, so
        /// the last line ends with one.
        /// </summary>
        private static void SplitText(FontSet.FontSize font, ref string text, int chars)
        {
            string line = "";
            string[] words = text.Split(' ');
            text = "";
            foreach (string word in words)
            {
                if (TextRenderer.font[font].GetSpriteFont().MeasureString(line + word).X > chars)
                {
                    text += line + '\n';
                    line = "";
                }
                line += word + ' ';
            }
            text += line;
        }

        private static void CorrectParams(FontSet.FontSize font, ref Color? color, ref int? shadow, ref Color? shadowColor, ref bool? border, ref Color? borderColor)
        {
            // A null argument means the caller wants the font's stored default, so only the
            // settings a caller passes override it.
            color = color ?? TextRenderer.font[font].defaultColor;
            shadow = shadow ?? TextRenderer.font[font].defaultShadow;
            border = border ?? TextRenderer.font[font].defaultBorder;
            shadowColor = shadowColor ?? TextRenderer.font[font].defaultShadowColor;
            borderColor = borderColor ?? TextRenderer.font[font].defaultBorderColor;
        }

        private static void SetTextAlign(ref Vector2 position, Vector2 size, Alignment align, int shadowOffset)
        {
            // The shadow copies reach shadowOffset pixels right and down, so they count as part of
            // the box being aligned.
            size.X += shadowOffset;
            size.Y += shadowOffset;

            Vector2 offset = Vector2.Zero;
            if (align == Alignment.TopCenter || align == Alignment.MiddleCenter || align == Alignment.BottomCenter)
            {
                offset.X = -size.X / 2;
            }
            if (align == Alignment.TopRight || align == Alignment.MiddleRight || align == Alignment.BottomRight)
            {
                offset.X = -size.X;
            }
            if (align == Alignment.MiddleLeft || align == Alignment.MiddleCenter || align == Alignment.MiddleRight)
            {
                offset.Y = -size.Y / 2;
            }
            if (align == Alignment.BottomLeft || align == Alignment.BottomCenter || align == Alignment.BottomRight)
            {
                offset.Y = -size.Y;
            }
            // ToPoint truncates toward zero, so text lands on whole pixels. For example, a 100x20
            // box with a 1-pixel shadow, MiddleCenter at (200,100), gives an offset of
            // (-50.5,-10.5) and a result of (149,89).
            position = (position + offset).ToPoint().ToVector2();
        }

        private static void DrawText(SpriteBatch sprite, FontSet.FontSize font, string text, Vector2 position, Color color, int shadow, Color shadowColor, bool border, Color borderColor)
        {
            // Shadow copies step diagonally by 1, 2, … shadow pixels, and a shadow of 0 or less
            // draws none.
            for (int i = 0; i < shadow; i++)
            {
                sprite.DrawString(TextRenderer.font[font].GetSpriteFont(), text, position + new Vector2(i + 1, i + 1), shadowColor);
            }

            // The border is eight copies shifted one pixel in each direction around the glyphs.
            // The main text comes after the shadows and border, so it is last in the batch's
            // submission order.
            if (border)
            {
                sprite.DrawString(TextRenderer.font[font].GetSpriteFont(), text, position + new Vector2(-1, -1), borderColor);  //top left
                sprite.DrawString(TextRenderer.font[font].GetSpriteFont(), text, position + new Vector2(1, -1), borderColor);  //top right
                sprite.DrawString(TextRenderer.font[font].GetSpriteFont(), text, position + new Vector2(-1, 1), borderColor);  //bottom left
                sprite.DrawString(TextRenderer.font[font].GetSpriteFont(), text, position + new Vector2(1, 1), borderColor);  //bottom right
                sprite.DrawString(TextRenderer.font[font].GetSpriteFont(), text, position + new Vector2(0, -1), borderColor);  //top center
                sprite.DrawString(TextRenderer.font[font].GetSpriteFont(), text, position + new Vector2(1, 0), borderColor);  //middle right
                sprite.DrawString(TextRenderer.font[font].GetSpriteFont(), text, position + new Vector2(-1, 0), borderColor);  //middle left
                sprite.DrawString(TextRenderer.font[font].GetSpriteFont(), text, position + new Vector2(0, 1), borderColor);  //bottom center
            }
            sprite.DrawString(TextRenderer.font[font].GetSpriteFont(), text, position, color);
        }

        #endregion


        public static readonly char buttonChar = '°';
        public static readonly char keyOpenChar = '[';
        public static readonly char keyCloseChar = ']';

        public static void DrawWrappedText(this SpriteBatch sprite, FontSet.FontSize font, object text, Vector2 position, Alignment align = Alignment.TopLeft, Color? color = null, Color? shadowColor = null, int? shadow = null, Color? borderColor = null, bool? border = null, int wrap = 0)
        {
            // Button markers are removed rather than drawn as icons, and bracketed key names pass
            // through as literal text.
            string value = text
                .ToString()
                .Replace(TextRenderer.buttonChar.ToString(), "");
            if (wrap > 0)
            {
                SplitText(font, ref value, wrap);
            }
            CorrectParams(font, ref color, ref shadow, ref shadowColor, ref border, ref borderColor);
            // The box is measured after wrapping, so alignment uses the wrapped block's full width
            // and height.
            SetTextAlign(ref position, TextRenderer.font[font].GetSpriteFont().MeasureString(value), align, (int)shadow);
            if (value.Contains("\n"))
            {
                // A SpriteFont lays out multi-line strings flush left, so right alignment draws
                // each line on its own against the block's right edge. The other alignments fall
                // through and draw the block in one call.
                if (align == Alignment.BottomRight || align == Alignment.MiddleRight || align == Alignment.TopRight)
                {
                    Vector2 fullSize = TextRenderer.font[font].GetSpriteFont().MeasureString(value);
                    position = (position + new Vector2(fullSize.X, 0)).ToPoint().ToVector2();
                    string[] lines = value.Split('\n');
                    foreach (string line in lines)
                    {
                        DrawText(sprite, font, line, position - new Vector2(TextRenderer.font[font].GetSpriteFont().MeasureString(line).X, 0), (Color)color, (int)shadow, (Color)shadowColor, (bool)border, (Color)borderColor);
                        // Line height is the block height shared evenly among the lines, not the
                        // font's LineSpacing.
                        position.Y += (fullSize.Y / lines.Length);
                    }
                    return;
                }
            }

            DrawText(sprite, font, value, position, (Color)color, (int)shadow, (Color)shadowColor, (bool)border, (Color)borderColor);
        }

        public static void DrawText(this SpriteBatch sprite, FontSet.FontSize font, object text, Vector2 position, Alignment align = Alignment.TopLeft, Color? color = null, Color? shadowColor = null, int? shadow = null, Color? borderColor = null, bool? border = null)
        {
            string value = text
                .ToString();

            // Strings with a newline go to the wrapped path with wrap 0, so their key and button
            // markers produce no icons.
            if (value.Contains("\n"))
            {
                TextRenderer.DrawWrappedText(sprite, font, text, position, align, color, shadowColor, shadow, borderColor, border, 0);
                return;
            }

            List<TextSegment<string>> keys = new List<TextSegment<string>>();
            // Each "[name]" becomes one placeholder character, and the name goes into keys in
            // order of appearance. For example, "Press [E] now" leaves "Press ¤ now" and one
            // KeySegment for "E".
            while (value.IndexOf(keyOpenChar) > -1 && value.IndexOf(keyCloseChar) > -1)
            {
                int indexOfBegin = value.IndexOf(keyOpenChar);
                int length = (value.IndexOf(keyCloseChar) - indexOfBegin) + 1;
                string keyName = value.Substring(indexOfBegin + 1, length - 2);
                if (keyName.Contains("mouse"))
                {
                    keys.Add(new IconSegment(keyName));
                }
                else
                {
                    keys.Add(new KeySegment(keyName, font));
                }
                value = value.Substring(0, indexOfBegin) + '¤' + value.Substring(indexOfBegin + length);
            }
            // After this replace, a single '[' marks each key's place for the splitting loop
            // below.
            value = value.Replace('¤', keyOpenChar);

            List<ButtonSegment> buttons = new List<ButtonSegment>();
            // A button name runs from '°' to the next space, or to the next '°' if that comes
            // first, or to the end of the string. For "°A jump" the name is "A" and the text
            // becomes "¤ jump". For "°A°B", "A" is taken and the second '°' begins the button "B".
            while (value.IndexOf(buttonChar) > -1)
            {
                int indexOfBegin = value.IndexOf(buttonChar);
                int length = value.Substring(indexOfBegin).IndexOf(" ");
                if (length < 0 ? value.Substring(indexOfBegin + 1).Contains(buttonChar.ToString()) : value.Substring(indexOfBegin + 1, length).Contains(buttonChar.ToString()))
                {
                    length = value.Substring(indexOfBegin + 1).IndexOf(buttonChar) + 1;
                }
                if (length < 0)
                {
                    buttons.Add(new ButtonSegment(value.Substring(indexOfBegin + 1)));
                    value = string.Concat(value.Substring(0, indexOfBegin), '¤');
                }
                else
                {
                    buttons.Add(new ButtonSegment(value.Substring(indexOfBegin + 1, length - 1)));
                    value = string.Concat(value.Substring(0, indexOfBegin), '¤', value.Substring(indexOfBegin + length));
                }
            }
            value = value.Replace('¤', TextRenderer.buttonChar);

            CorrectParams(font, ref color, ref shadow, ref shadowColor, ref border, ref borderColor);

            // The markers are taken out before measuring because each segment adds its own Width
            // in their place.
            Vector2 fullSize = TextRenderer.font[font].GetSpriteFont().MeasureString(
                value.Replace(keyOpenChar.ToString(), "")
                    .Replace(buttonChar.ToString(), "")
            );
            foreach (TextSegment<string> key in keys)
            {
                fullSize.X += key.Width;
            }
            foreach (ButtonSegment button in buttons)
            {
                fullSize.X += button.Width;
            }
            SetTextAlign(ref position, fullSize, align, (int)shadow);

            int keyCounter = 0;
            int buttonCounter = 0;
            int offset = 0;

            // Each button closes one piece, so after every piece the next button is drawn while
            // any remain. Inside a piece, each '[' boundary draws the next key.
            string[] x = value.Split(buttonChar);
            foreach (string words in x)
            {
                // margin is the keyCounter value after this piece's keys, one for each '[' the
                // piece contains. It stops a key being drawn after the piece's last sub-piece.
                int margin = keyCounter + words.Split(keyOpenChar).Length - 1;
                foreach (string word in words.Split(keyOpenChar))
                {
                    DrawText(sprite, font, word, position + new Vector2(offset, 0), (Color)color, (int)shadow, (Color)shadowColor, (bool)border, (Color)borderColor);
                    // offset is a whole-pixel running x position from the aligned start, shared by
                    // the text pieces and every segment's Draw.
                    offset += (int)TextRenderer.font[font].GetSpriteFont().MeasureString(word).X;
                    if (keyCounter < margin)
                    {
                        keys[keyCounter].Draw(sprite, position, ref offset);
                        keyCounter += 1;
                    }
                }
                if (buttonCounter < buttons.Count)
                {
                    buttons[buttonCounter].Draw(sprite, position, ref offset);
                    buttonCounter += 1;
                }
            }
        }

        #region Key classes
        /// <summary>
        /// A non-text piece of a line. Width is the space reserved for it when the line is
        /// measured, and Draw adds its own advance to the caller's offset.
        /// </summary>
        private abstract class TextSegment<T>
        {
            protected T name;
            int width;

            public int Width
            {
                get
                {
                    return this.width;
                }
                protected set
                {
                    this.width = value;
                }
            }

            public virtual void Draw(SpriteBatch sprite, Vector2 position, ref int offset)
            {
            }
        }

        private class IconSegment : TextSegment<string>
        {
            public IconSegment(string name)
            {
                this.name = name;
                // One icon wide, matching the advance Draw adds below.
                this.Width = InputManager.Icons.IconWidth;
            }

            public override void Draw(SpriteBatch sprite, Vector2 position, ref int offset)
            {
                // The key name (the text inside brackets containing "mouse") is passed to
                // ParseButton to pick the mouse icon.
                sprite.DrawSprite(InputManager.Icons.GetMouseIcon(InputManager.Mouse.ParseButton(this.name)), position + new Vector2(offset, 0));
                offset += this.Width;
            }
        }

        /// <summary>
        /// Draws a key cap: a start piece, a middle piece stretched horizontally by scale with the
        /// key name on it, and an end piece.
        /// </summary>
        private class KeySegment : TextSegment<string>
        {
            FontSet.FontSize fontName;
            float scale;
            int stringOffset;

            public KeySegment(string name, FontSet.FontSize font)
            {
                this.name = name;
                this.fontName = font;
                this.Width = (int)TextRenderer.font[font].GetSpriteFont().MeasureString(name).X;

                // scale is the label width in icon widths, so the stretched middle is exactly as
                // wide as the text.
                this.scale = (float)this.Width / InputManager.Icons.IconWidth;

                this.stringOffset = 0;
                // Short labels get a middle at least half an icon wide, with the text centred in
                // it. With IconWidth 16 and a 5-pixel label, scale becomes 0.5 and stringOffset
                // (8-5)/2 = 1. A 4-pixel label gets one extra pixel first: scale 0.5625,
                // stringOffset 1+2 = 3.
                if (this.scale < 0.5f)
                {
                    this.stringOffset = (this.Width) % 2 != 0 ? 0 : 1;
                    this.scale = 0.5f + ((float)this.stringOffset / InputManager.Icons.IconWidth);
                    this.stringOffset += ((int)(((float)InputManager.Icons.IconWidth / 2) - this.Width) / 2);
                }
                // The layout width is half an icon, plus the middle, plus half an icon. With
                // IconWidth 16, a 20-pixel label gives scale 1.25 and Width round(16*2.25) = 36.
                this.Width = (int)Math.Round(InputManager.Icons.IconWidth * (this.scale + 1));
            }

            public override void Draw(SpriteBatch sprite, Vector2 position, ref int offset)
            {
                position.X -= 16;

                // The start piece begins half an icon before the running offset, and the offset
                // then advances by that half.
                sprite.DrawSprite(InputManager.Icons.KeyStartIcon, position + new Vector2(offset - (InputManager.Icons.IconWidth / 2), 0));
                offset += (InputManager.Icons.IconWidth / 2);
                sprite.Draw(InputManager.Icons.KeyMiddleIcon, position + new Vector2(offset, 0), null, Color.White, 0, Vector2.Zero, new Vector2(this.scale, 1), SpriteEffects.None, 0);
                // The label is drawn one pixel lower than the cap's top, in MessageFill, at layer
                // depth 1.
                sprite.DrawString(TextRenderer.font[this.fontName].GetSpriteFont(), this.name, position + new Vector2(offset + this.stringOffset, 1), Palette.MessageFill, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, 1);
                // The advance matches the stretched middle's rounded pixel width, so the end piece
                // butts against it.
                offset += (int)Math.Round(this.scale * InputManager.Icons.IconWidth);
                sprite.DrawSprite(InputManager.Icons.KeyEndIcon, position + new Vector2(offset, 0));
                offset += (InputManager.Icons.IconWidth / 2);
            }
        }

        private class ButtonSegment : TextSegment<GamepadButton>
        {
            public ButtonSegment(string name)
            {
                // When the name does not parse, TryParse leaves the enum's default value, so an
                // unknown name still draws a button icon.
                Enum.TryParse(name, out this.name);
                this.Width = InputManager.Icons.IconWidth;
            }

            public override void Draw(SpriteBatch sprite, Vector2 position, ref int offset)
            {
                sprite.DrawSprite(InputManager.Icons.GetButtonIcon(this.name), position + new Vector2(offset, 0));
                offset += this.Width;
            }
        }
        #endregion
    }
}
