/*
 * Wraps a SpriteFont with a line height measured once from the glyph "0". It also holds default
 * style values, which start as white text with a black shadow and border colour, shadow 0 and
 * border off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    public class FontSet
    {
        private SpriteFont font { get; set; }

        public enum FontSize
        {
            Small = 0,

            Big = 1,

            Large = 2,

            Timer = 3,
        }

        private int lineBreak { get; set; }

        public Color defaultColor, defaultShadowColor, defaultBorderColor;
        public int defaultShadow;
        public bool defaultBorder;

        public FontSet(SpriteFont spriteFont)
        {
            font = spriteFont;
            lineBreak = (int)spriteFont.MeasureString("0").Y;
            
            defaultColor = Color.White;
            defaultShadowColor = Color.Black;
            defaultBorderColor = Color.Black;
            defaultShadow = 0;
            defaultBorder = false;
        }

        public SpriteFont GetSpriteFont()
        {
            return font;
        }

        public int GetSize()
        {
            return lineBreak;
        }

        public int GetWidth(string text)
        {
            // The button placeholder character is measured as a space, so its width counts as one
            // space.
            return (int)GetSpriteFont().MeasureString(text.Replace(TextRenderer.buttonChar, ' ')).X;
        }
    }
}
