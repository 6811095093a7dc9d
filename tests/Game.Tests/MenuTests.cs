using App.Screens;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartShowsTheMenuWithTheGameHint()
        {
            using (Play play = new Play())
            {
                MenuScreen menu = Assert.IsType<MenuScreen>(play.Screen);
                Assert.Equal(720, play.Engine.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.NotNull(Play.Get<MessageBox2>(menu, "message"));
                play.Press(Keys.Enter);
                play.Frames(10);
                Assert.Null(Play.Get<MessageBox2>(menu, "message"));
            }
        }

        [Fact]
        public void SecondEngineStarts()
        {
            using (Play play = new Play())
            {
                Assert.IsType<MenuScreen>(play.Screen);
            }
        }
    }
}
