/*
 * Drives a game from launch through two splash screens to the main menu, pressing Enter and
 * running two frames at each step, and checks that player one is signed in by the end.
 */
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace adrift.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesMainMenuThroughSplashesAndSignIn()
        {
            using (var game = new GameDriver())
            {
                Assert.IsType<WickedSplash>(game.Screen);
                game.Press(Keys.Enter);
                game.Frames(2);
                Assert.IsType<SplashScreen>(game.Screen);
                game.Press(Keys.Enter);
                game.Frames(2);
                Assert.IsType<MainMenu>(game.Screen);
                Assert.NotNull(Gamer.SignedInGamers[Microsoft.Xna.Framework.PlayerIndex.One]);
            }
        }
    }
}
