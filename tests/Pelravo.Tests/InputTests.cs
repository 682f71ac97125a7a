/*
 * Tests of input: one run of the game a test on scripted input (the menus on keyboard and
 * pad; player two joining and a match where each pad pauses and steers its own player), then the
 * edge rules: a JustPressed fires once per press, and CurrentPlayer picks the pad.
 */
using Microsoft.Xna.Framework;
using Pelravo.Game;
using Pelravo.GameScreens;
using Pelravo.Helpers;
using Xunit;

namespace Pelravo.Tests
{
    public class InputTests
    {
        [Fact]
        public void Menus_AnswerKeyboardAndPad()
        {
            GameHarness.NewHome();
            // Down to Options by D-pad, S and the left stick, in by A; volume up by arrow key and
            // D-pad; down a row by stick, sensitivity down by arrow key; B leaves.
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + "Pad1.DPadDown\nS\nPad1.LeftStick=0,-1\nS\nPad1.A\nwait 1500\n" +
                "Right\nPad1.DPadRight\nPad1.LeftStick=0,-1\nLeft\nPad1.B\nwait 1000\n");

            Assert.IsType<MainMenu>(GameHarness.TopScreen(game));
            Assert.Equal(5, GameSettings.Default.RawVolume);
            Assert.Equal(2, GameSettings.Default.RawSensitivityPlayerOne);
        }

        [Fact]
        public void PlayerTwo_JoinsWithPadTwoStart_ThenEachPadPausesAndSteersOnlyItsOwnPlayer()
        {
            GameHarness.NewHome();
            bool joined = false;
            Vector3 start1 = Vector3.Zero, start2 = Vector3.Zero;
            HookedGame game = GameHarness.Run(GameHarness.ToMainMenu + "S\nS\nSpace\nwait 4000\nPad2.Start\nwait 1500\nSpace\nwait 5000\n" +
                "Pad2.LeftStick=1,0 for=1000\nPad2.Start\n", delegate(HookedGame g)
            {
                MultiPlayerGame match = GameHarness.TopScreen(g) as MultiPlayerGame;
                if (GameHarness.TopScreen(g) is MultiplayerLevelSelection)
                {
                    joined = Input.PlayerTwoActive;
                }
                if (match != null && start1 == Vector3.Zero)
                {
                    start1 = GameHarness.Field<Player>(match, "player").Position;
                    start2 = GameHarness.Field<Player>(match, "player2").Position;
                }
            });
            // The run ends inside player two's pause menu, which leaves player two's pad selected.
            Input.CurrentPlayer = 0;

            MultiPlayerGame screen = Assert.IsType<MultiPlayerGame>(GameHarness.TopScreen(game));
            Assert.True(joined);
            Assert.True(GameHarness.Field<bool>(screen, "p2Paused"));
            Assert.False(GameHarness.Field<bool>(screen, "paused"));
            Vector3 end1 = GameHarness.Field<Player>(screen, "player").Position;
            Vector3 end2 = GameHarness.Field<Player>(screen, "player2").Position;
            Assert.Equal(start1.X, end1.X);
            Assert.Equal(start1.Z, end1.Z);
            Assert.NotEqual(start2.X, end2.X);
        }

        [Fact]
        public void JustPressed_FiresOncePerPress_CurrentPlayerPicksThePad()
        {
            GameHarness.NewHome();
            int space = 0, stickDown = 0, padOneA = 0, padTwoA = 0;
            GameHarness.Run("wait 300\nSpace for=500\nPad1.LeftStick=0,-1 for=500\nPad2.A for=500\n", delegate(HookedGame g)
            {
                if (Input.KeyboardSpaceJustPressed)
                    space++;
                if (Input.GamePadDownJustPressed)
                    stickDown++;
                if (Input.GamePadAJustPressed)
                    padOneA++;
                Input.CurrentPlayer = 1;
                if (Input.GamePadAJustPressed)
                    padTwoA++;
                Input.CurrentPlayer = 0;
            });

            Assert.Equal(1, space);
            Assert.Equal(1, stickDown);
            Assert.Equal(0, padOneA);
            Assert.Equal(1, padTwoA);
        }
    }
}
