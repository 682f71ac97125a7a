/*
 * Tests for the four screen slips: the multiplayer pause menu, the main menu's
 * cross-fade after a return from the level select, the match countdown's "Go!" and the splash
 * screen's length. Each drives the game through scripted input.
 */
using System;
using Pelravo.GameScreens;
using Pelravo.Graphics;
using Xunit;

namespace Pelravo.Tests
{
    public class SlipTests
    {
        /// <summary>
        /// From the main menu: down twice to Multiplayer, player two joins, Melody starts.
        /// </summary>
        const string ToMatch = "S\nwait 200\nS\nwait 200\nSpace\nwait 3000\nPad2.Start\nwait 1500\nSpace\nwait 500\n";

        /// <summary>
        /// Runs a game that hands the top screen to a watcher after every update.
        /// </summary>
        static YourGame RunWatched(string script, Action<IGameScreen> watch)
        {
            return GameHarness.Run(script, delegate(HookedGame g)
            {
                watch(GameHarness.TopScreen(g));
            });
        }

        [Fact]
        public void PlayerTwosContinueClosesPlayerTwosPauseMenu()
        {
            GameHarness.NewHome();
            bool p2Opened = false;
            YourGame game = RunWatched(GameHarness.ToMainMenu + ToMatch + "Pad2.Start\nwait 300\nPad2.A\nwait 300\n",
                delegate(IGameScreen screen)
                {
                    if (screen is MultiPlayerGame && GameHarness.Field<bool>(screen, "p2Paused"))
                        p2Opened = true;
                });

            MultiPlayerGame match = (MultiPlayerGame)GameHarness.TopScreen(game);
            Assert.True(p2Opened);
            Assert.False(GameHarness.Field<bool>(match, "p2Paused"));
            Assert.False(match.IsPaused);
        }

        [Fact]
        public void MainMenuCrossFadesAfterReturnFromLevelSelect()
        {
            GameHarness.NewHome();
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + "Space\nwait 7000\nM\nwait 1000\nS\n");

            MainMenu menu = (MainMenu)GameHarness.TopScreen(game);
            Assert.Equal(1, GameHarness.Field<int>(menu, "currentSelection"));
            // The blend toward the new entry's style lasts 300 ms, so it is still under way.
            Assert.NotNull(GameHarness.Field<Renderer>(YourGame.TransitionRenderer, "nextRenderer"));
        }

        [Fact]
        public void GoShowsForOneSecondForBothPlayers()
        {
            GameHarness.NewHome();
            int goFrames = 0;
            int p2GoFrames = 0;
            YourGame game = RunWatched(GameHarness.ToMainMenu + ToMatch + "wait 6000\n",
                delegate(IGameScreen screen)
                {
                    MultiPlayerGame match = screen as MultiPlayerGame;
                    if (match == null)
                        return;
                    if (match.CurrentGameState == GameState.Starting && GameHarness.Field<float>(match, "fadeInTime") >= 3000)
                        goFrames++;
                    if (match.PlayerTwoState == GameState.Starting && GameHarness.Field<float>(match, "p2FadeInTime") >= 3000)
                        p2GoFrames++;
                });

            MultiPlayerGame last = (MultiPlayerGame)GameHarness.TopScreen(game);
            Assert.Equal(GameState.InProgress, last.CurrentGameState);
            Assert.Equal(GameState.InProgress, last.PlayerTwoState);
            Assert.InRange(goFrames / 60.0, 0.95, 1.05);
            Assert.InRange(p2GoFrames / 60.0, 0.95, 1.05);
        }

        [Fact]
        public void SplashLastsFadeInHoldAndFadeOutOnce()
        {
            GameHarness.NewHome();
            int splashFrames = 0;
            YourGame game = RunWatched("wait 12000\n",
                delegate(IGameScreen screen)
                {
                    if (screen is SplashScreen)
                        splashFrames++;
                });

            // 1 s fade in and hold to 4 s, then 1 s fade out.
            Assert.IsType<MainMenu>(GameHarness.TopScreen(game));
            Assert.InRange(splashFrames / 60.0, 4.95, 5.1);
        }
    }
}
