/*
 * Tests of the start: one run of the game a test on scripted input, from launch through
 * Press Start to the main menu, Buy Full Game, Help & Credits and Exit Game; then the rules they
 * rest on: the trial-only Buy entry, the purchase notice, the last help page, and which sign-in and
 * sign-out events move the menu.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Pelravo.Game;
using Pelravo.GameScreens;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Shaders;
using Xunit;

namespace Pelravo.Tests
{
    /// <summary>
    /// Every test calls GameHarness.NewHome and then drives one whole run from a script of input
    /// lines. Its checks read what the run leaves behind: fields of the top screen, static members,
    /// or values a per-frame hook gathered. Tests that change static state, such as the paid flag
    /// or the pad assignments, put it back in a finally block so that later tests start from the
    /// same state.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// From the idle menu down to Help & Credits, opened and faded in.
        /// </summary>
        const string OpenHelp = "S\nS\nS\nS\nS\nSpace\nwait 1500\n";

        /// <summary>
        /// After Run returns, this is the screen the script ended on. The field is found by its
        /// string name, so a renamed field breaks the test only when it runs.
        /// </summary>
        static T TopField<T>(YourGame game, string name)
        {
            return GameHarness.Field<T>(GameHarness.TopScreen(game), name);
        }

        /// <summary>
        /// Needs an exact match with one whole queued text; a substring of a longer line does not
        /// count.
        /// </summary>
        static bool Written(string text)
        {
            return TextureFont.QueuedTexts.Exists(t => t.Text == text);
        }

        /// <summary>
        /// Raises SignedOut for a profile on that pad, as the stand-in itself never signs out.
        /// </summary>
        static void RaiseSignedOut(PlayerIndex pad)
        {
            // Builds a SignedInGamer for the pad through its non-public constructor, then calls
            // the static SignedOut delegate directly, which runs every handler attached to it. If
            // no handler is attached, the field holds null and the call throws.
            SignedInGamer gamer = (SignedInGamer)Activator.CreateInstance(typeof(SignedInGamer), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { pad }, null);
            FieldInfo field = typeof(SignedInGamer).GetField("SignedOut", BindingFlags.Static | BindingFlags.NonPublic);
            ((EventHandler<SignedOutEventArgs>)field.GetValue(null))(null, new SignedOutEventArgs(gamer));
        }

        [Fact]
        public void Launch_SelectsStorage_FadesTheLogo_ThenShowsPressStart()
        {
            GameHarness.NewHome();
            // The hook runs every frame, and a name is added only when it differs from the last
            // one, so a screen held for many frames shows up once.
            List<string> screens = new List<string>();
            List<byte> logoAlpha = new List<byte>();
            // Nine seconds with no input is long enough, as the assertions below require, to pass
            // storage selection and the splash and reach the menu.
            YourGame game = GameHarness.Run("wait 9000\n", delegate(HookedGame g)
            {
                string name = GameHarness.TopScreen(g).Name;
                if (screens.Count == 0 || screens[screens.Count - 1] != name)
                {
                    screens.Add(name);
                }
                // Only the first queued texture's alpha is sampled, and only while the splash is
                // on top.
                if (name == "SplashScreen" && Texture.QueuedTextures.Count > 0)
                {
                    logoAlpha.Add(Texture.QueuedTextures[0].Color.A);
                }
            });

            Assert.Equal(new string[] { "StorageSelectionScreen", "SplashScreen", "MainMenu" }, screens);
            Assert.False(FileHelper.IsStorageNull);
            // Starting below 20, reaching 255 and ending below 20 again means the logo faded in
            // and then out.
            Assert.True(logoAlpha[0] < 20);
            Assert.Contains((byte)255, logoAlpha);
            Assert.True(logoAlpha[logoAlpha.Count - 1] < 20);
            // The menu still holding ScrollLeft with "Press Start" written is its state before
            // anyone has pressed Start.
            Assert.Equal(GameTransition.ScrollLeft, TopField<GameTransition>(game, "transition"));
            Assert.True(Written("Press Start"));
        }

        [Fact]
        public void PressStart_SignsIn_LoadsTheSettings_AndShowsTheMenu()
        {
            GameHarness.NewHome();
            GameSettings before = GameSettings.Default;

            YourGame game = GameHarness.Run(GameHarness.ToMainMenu);

            Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
            // A different instance shows the settings were loaded and replaced, not just left at
            // the default object.
            Assert.NotSame(before, GameSettings.Default);
            Assert.False(MainMenu.HasSignedIn);
            Assert.Equal(GameTransition.None, TopField<GameTransition>(game, "transition"));
            Assert.True(Written("Exit Game"));
        }

        [Fact]
        public void Browse_MovesTheSelection_AndSwitchesTheRenderer()
        {
            GameHarness.NewHome();
            // Two presses of S from entry 0 reach entry 2. The renderer's sky cube follows the
            // selection, and entry 2 gives Neon.
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + "S\nS\nwait 1000\n");

            Assert.Equal(2, TopField<int>(game, "currentSelection"));
            Assert.Equal(SkyCube.Neon, ((TransitionRenderer)YourGame.TransitionRenderer).CurrentSkycube);
        }

        [Fact]
        public void Menu_WrapsFromTheTop_AndSkipsBuyOnceBought()
        {
            GameHarness.NewHome();
            // W from entry 0 wraps to entry 6, the last one in trial mode.
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + "W\nwait 100\n");
            Assert.Equal(6, TopField<int>(game, "currentSelection"));

            GameHarness.SetPaid(true);
            try
            {
                // With the game paid, a single S from entry 0 jumps over entry 1, the Buy entry,
                // and lands on 2. Buy is then not drawn at all.
                game = GameHarness.Run(GameHarness.ToMainMenu + "S\nwait 100\n");
                Assert.Equal(2, TopField<int>(game, "currentSelection"));
                Assert.False(Written("Buy Full Game"));
            }
            finally
            {
                GameHarness.SetPaid(false);
            }
        }

        [Fact]
        public void BuyFullGame_OpensTheMarketplace_AndStaysInTrial()
        {
            GameHarness.NewHome();
            // S selects entry 1 (Buy) and Space activates it. The menu stays put with no
            // transition, no notice, and trial mode still on, because no purchase completes.
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + "S\nSpace\nwait 500\n");

            Assert.Equal(1, TopField<int>(game, "currentSelection"));
            Assert.Equal(GameTransition.None, TopField<GameTransition>(game, "transition"));
            Assert.False(TopField<bool>(game, "notAbleToPurchase"));
            Assert.True(BaseGame.IsTrialMode);
            Assert.True(Written("Buy Full Game"));
        }

        [Fact]
        public void BuyFullGame_WithoutAProfileThatMayBuy_ShowsTheNotice_WhichSpaceDismisses()
        {
            GameHarness.NewHome();
            bool sawNotice = false;
            try
            {
                // Player one takes pad two while the sign-in lands on pad one, so player one's pad
                // has no profile that may buy.
                YourGame game = GameHarness.Run("wait 9000\nPad2.Start\nwait 2000\nS\nSpace\nwait 500\nSpace\nwait 100\n", delegate(HookedGame g)
                {
                    IGameScreen top = GameHarness.TopScreen(g);
                    // The notice counts only when the flag is set and its text is queued on the
                    // same frame.
                    if (top is MainMenu && GameHarness.Field<bool>(top, "notAbleToPurchase") && Written("purchase content."))
                    {
                        sawNotice = true;
                    }
                });

                Assert.True(sawNotice);
                // The second Space, after the notice appeared, cleared the flag and left the menu
                // where it was.
                Assert.False(TopField<bool>(game, "notAbleToPurchase"));
                Assert.Equal(GameTransition.None, TopField<GameTransition>(game, "transition"));
            }
            finally
            {
                // Pad two's Start gave player two pad one: both pads go back.
                typeof(Input).GetField("playerOneIndex", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, PlayerIndex.One);
                typeof(Input).GetField("playerTwoIndex", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, PlayerIndex.Two);
            }
        }

        [Fact]
        public void Help_ScrollsThroughItsPages_AndSpaceReturnsToTheMenu()
        {
            GameHarness.NewHome();
            List<int> pages = new List<int>();
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + OpenHelp + "Right\nwait 1000\nRight\nwait 1000\nLeft\nwait 1000\nSpace\nwait 1500\n", delegate(HookedGame g)
            {
                IGameScreen top = GameHarness.TopScreen(g);
                if (top is HelpScreen)
                {
                    // As with the screen names, a page is added only when it changes, so each step
                    // the input causes shows up once.
                    int page = GameHarness.Field<int>(top, "CurrentPage");
                    if (pages.Count == 0 || pages[pages.Count - 1] != page)
                    {
                        pages.Add(page);
                    }
                }
            });

            // Right, Right, Left from page 0 traces 0, 1, 2, 1. The later Space then leaves Help
            // and returns to a settled MainMenu.
            Assert.Equal(new int[] { 0, 1, 2, 1 }, pages);
            Assert.IsType<MainMenu>(GameHarness.TopScreen(game));
            Assert.Equal(GameTransition.None, TopField<GameTransition>(game, "transition"));
        }

        [Fact]
        public void Help_StopsAtTheLastPage()
        {
            GameHarness.NewHome();
            string rights = "";
            // Eight presses of Right from page 0 would go past the end. The page stops at 6,
            // zero-based, which is drawn as "7/7".
            for (int i = 0; i < 8; i++)
            {
                rights += "Right\nwait 800\n";
            }
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + OpenHelp + rights);

            Assert.Equal(6, TopField<int>(game, "CurrentPage"));
            Assert.True(Written("7/7"));
        }

        [Fact]
        public void ExitGame_EmptiesTheScreenStack_AndRunReturns()
        {
            GameHarness.NewHome();
            // W wraps to the last entry, Exit Game, and Space chooses it. Once the stack is empty,
            // TopScreen yields null and Run returns.
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + "W\nSpace\nwait 1000\n");

            Assert.Null(GameHarness.TopScreen(game));
        }

        [Fact]
        public void SignIn_NotAskedForByPressStart_LeavesPressStart()
        {
            GameHarness.NewHome();
            bool signedIn = false;
            // Start is never pressed; the script only waits, so the sign-in comes from the hook
            // alone.
            YourGame game = GameHarness.Run("wait 9000\nwait 500\n", delegate(HookedGame g)
            {
                if (!signedIn && GameHarness.TopScreen(g) is MainMenu)
                {
                    signedIn = true;
                    // Raised once, on the first frame the menu is on top. The menu keeps
                    // ScrollLeft, so it stays on Press Start.
                    Guide.ShowSignIn(1, false);
                }
            });

            Assert.True(signedIn);
            Assert.Equal(GameTransition.ScrollLeft, TopField<GameTransition>(game, "transition"));
        }

        [Fact]
        public void SignOut_OfPlayerOneOnly_ReplacesTheScreensWithPressStart()
        {
            GameHarness.NewHome();
            int frame = 0;
            int signOutFrame = -1;
            bool stayedAfterPadTwo = false;
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + OpenHelp + "wait 500\n", delegate(HookedGame g)
            {
                // Two stages on consecutive frames. The pad-two sign-out comes first, then the
                // next frame checks that Help is still on top before pad one signs out.
                if (signOutFrame < 0 && GameHarness.TopScreen(g) is HelpScreen)
                {
                    // A profile on pad two signs out: player one stays.
                    RaiseSignedOut(PlayerIndex.Two);
                    signOutFrame = frame;
                }
                else if (signOutFrame >= 0 && frame == signOutFrame + 1)
                {
                    stayedAfterPadTwo = GameHarness.TopScreen(g) is HelpScreen;
                    RaiseSignedOut(PlayerIndex.One);
                }
                frame++;
            });

            Assert.True(stayedAfterPadTwo);
            // After player one signs out, Help is gone and only a MainMenu remains, back at
            // ScrollLeft, the Press Start state.
            Stack<IGameScreen> screens = GameHarness.Field<Stack<IGameScreen>>(game, "gameScreens");
            Assert.Single(screens);
            Assert.IsType<MainMenu>(screens.Peek());
            Assert.Equal(GameTransition.ScrollLeft, TopField<GameTransition>(game, "transition"));
        }
    }
}
