/*
 * Tests of settings, saving, level data and trophies: one run of the game a test on
 * scripted input (options, level select, winning a level, trophies, the pause menu), then the
 * rules they rest on: rank thresholds, world unlocking in and out of trial, the trophy rules, and
 * saving (round trip, DisableSaving, the hard-drive fallback).
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Pelravo.Game;
using Pelravo.GameScreens;
using Pelravo.Graphics;
using Pelravo.Helpers;
using Pelravo.Levels;
using Xunit;

namespace Pelravo.Tests
{
    /// <summary>
    /// Every test here except the rank test works on the shared GameSettings.Default and
    /// AchievementManager.Default, so each one begins with GameHarness.NewHome; the rank test
    /// builds its own GameSettings instead.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// From the idle menu into the level select, which zooms in on the tutorial.
        /// </summary>
        const string OpenLevelSelect = "Space\nwait 6500\n";

        /// <summary>
        /// Starts the selected level and waits for the countdown to end.
        /// </summary>
        const string StartLevel = "Space\nwait 5000\n";

        /// <summary>
        /// Gives the top screen only while it is a SinglePlayerGame in the InProgress state, and
        /// null otherwise, so hooks act only during play.
        /// </summary>
        static SinglePlayerGame RunningLevel(YourGame game)
        {
            SinglePlayerGame screen = GameHarness.TopScreen(game) as SinglePlayerGame;
            return screen != null && screen.CurrentGameState == GameState.InProgress ? screen : null;
        }

        /// <summary>
        /// Writes a non-public int field declared on ILevel through reflection, which lets a test
        /// set a level's score or block count directly; a misspelled name makes GetField return
        /// null, and then SetValue throws.
        /// </summary>
        static void SetLevelField(ILevel level, string name, int value)
        {
            typeof(ILevel).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(level, value);
        }

        /// <summary>
        /// Counts the entries in TextureFont.QueuedTexts whose text equals the argument exactly;
        /// the assertions read this as how many times that string was drawn.
        /// </summary>
        static int Count(string text)
        {
            return TextureFont.QueuedTexts.FindAll(t => t.Text == text).Count;
        }

        /// <summary>
        /// Completes levels first to last in memory.
        /// </summary>
        static void Complete(int first, int last)
        {
            // Both bounds are inclusive, so Complete(0, 3) submits four levels, each with score 1
            // and combo 0.
            for (int level = first; level <= last; level++)
            {
                GameSettings.Default.SubmitScore(level, 1, 0);
            }
        }

        /// <summary>
        /// Begins the storage device selector with no callback or state and passes its result
        /// straight to End; the saving test treats the device it returns as the hard drive.
        /// </summary>
        static StorageDevice HardDrive()
        {
            return Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null));
        }

        /// <summary>
        /// Volume starts at 3 (asserted before the second run), so three Rights take it to 5; P1
        /// sensitivity is pressed Left three times and ends at 1, and one Right leaves P2 at 4.
        /// </summary>
        [Fact]
        public void Options_ChangeEverySettingWithinItsRange_BackSaves_NextRunLoadsThem()
        {
            GameHarness.NewHome();
            // Saving must be on here, or leaving the options menu writes nothing and the second
            // run would load defaults.
            GameSettings.DisableSaving = false;
            // Volume up past 5, P1 sensitivity down past 1, P1 invert on, P2 sensitivity up, P2
            // invert on, then Space saves and leaves.
            GameHarness.Run(GameHarness.ToMainMenu + "S\nS\nS\nS\nSpace\nwait 1500\n" +
                "Right\nRight\nRight\nDown\nLeft\nLeft\nLeft\nDown\nRight\nDown\nRight\nDown\nRight\nSpace\nwait 1000\n");

            // Forget the values, then a new run loads them at Press Start.
            FileHelper.StorageDevice = null;
            // With the device cleared, Load cannot read the file and falls back to defaults, which
            // is why volume reads 3 before the new run reloads the saved values.
            GameSettings.Load();
            Assert.Equal(3, GameSettings.Default.RawVolume);
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu);

            Assert.IsType<MainMenu>(GameHarness.TopScreen(game));
            Assert.Equal(5, GameSettings.Default.RawVolume);
            // Raw volume 5 is the top of the range and maps to full volume 1.
            Assert.Equal(1f, GameSettings.Default.Volume);
            Assert.Equal(1, GameSettings.Default.RawSensitivityPlayerOne);
            Assert.True(GameSettings.Default.CameraInvertedPlayerOne);
            Assert.Equal(4, GameSettings.Default.RawSensitivityPlayerTwo);
            Assert.True(GameSettings.Default.CameraInvertedPlayerTwo);
            // Raw 1 for P1 against raw 4 for P2 must give the smaller scaled sensitivity to P1.
            Assert.True(GameSettings.Default.Sensitivity(1) < GameSettings.Default.Sensitivity(2));
        }

        [Fact]
        public void LevelSelect_ShowsNamesScoresAndNextRank_LockedWorldSaysTrialAndDoesNotStart()
        {
            GameHarness.NewHome();
            // The flag makes the setup run once, on the first update that finds LevelSelection on
            // top.
            bool setUp = false;
            // World 1 is completed (level 1 at C), so world 2 is next but stays locked in trial.
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + OpenLevelSelect + "S\nwait 700\nS\nwait 700\nSpace\nwait 2000\n", delegate(HookedGame g)
            {
                if (!setUp && GameHarness.TopScreen(g) is LevelSelection)
                {
                    setUp = true;
                    // Completing levels 0 to 3 finishes worlds 0 and 1, so world 2 is the next
                    // world, but it stays locked in trial.
                    Complete(0, 3);
                    // Level 1 is submitted again at exactly its C threshold with combo 4, so its
                    // shown top score is that threshold and its next rank is B.
                    GameSettings.Default.SubmitScore(1, GameSettings.Default.ScoreRequiredForRanking(1, Ranking.C), 4);
                }
            });

            // The closing Space targets locked world 2; the level select is still on top, so no
            // level started.
            Assert.IsType<LevelSelection>(GameHarness.TopScreen(game));
            // Two S presses from the tutorial leave the selection on world index 2.
            Assert.Equal(2, GameHarness.Field<int>(GameHarness.TopScreen(game), "CurrentWorldIndex"));
            for (int level = 0; level < 19; level++)
            {
                Assert.Equal(1, Count(GameSettings.Default.LevelName(level)));
            }
            // Levels 4 to 18 make 15 levels, and that is the number of lock notices drawn.
            Assert.Equal(15, Count("Locked in trial mode"));
            Assert.Equal(3, Count("Top Score:"));
            Assert.Equal(1, Count("" + GameSettings.Default.ScoreRequiredForRanking(1, Ranking.C)));
            // The next-rank label shows level 1's B threshold, since its score sits exactly at C.
            Assert.Equal(1, Count("Rank at " + GameSettings.Default.ScoreRequiredForRanking(1, Ranking.B) + " pts"));
        }

        [Fact]
        public void WinningTheTutorial_RecordsScoreAndRank_Saves_AndOpensWorldOne()
        {
            GameHarness.NewHome();
            GameSettings.DisableSaving = false;
            // -1 stays only if the hook never found the level running, which would make the later
            // top-score assertion fail.
            int total = -1;
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + OpenLevelSelect + StartLevel + "wait 500\nSpace\nwait 500\n", delegate(HookedGame g)
            {
                SinglePlayerGame screen = RunningLevel(g);
                if (screen != null)
                {
                    // The score is set on every running frame before the total is read, so the
                    // total uses 2500 plus whatever bonuses the level reports.
                    SetLevelField(screen.Level, "score", 2500);
                    total = screen.Level.Score + screen.Level.MultiplierBonus + screen.Level.StyleBonus;
                    // Setting Won ends the InProgress state, so the hook does nothing after this
                    // frame.
                    screen.CurrentGameState = GameState.Won;
                }
            });

            Assert.IsType<LevelSelection>(GameHarness.TopScreen(game));
            GameSettings.Load();
            // The stored top score must equal score plus multiplier bonus plus style bonus, so all
            // three parts count.
            Assert.Equal(total, GameSettings.Default.LevelTopScore(0));
            Assert.Equal(GameSettings.Default.RankingAttained(0, total), GameSettings.Default.LevelRanking(0));
            Assert.NotEqual(Ranking.None, GameSettings.Default.LevelRanking(0));
            // The tutorial, level 0, is all of world 0, so winning it opens world 1 but not world
            // 2.
            Assert.True(GameSettings.Default.IsWorldUnlocked(1));
            Assert.False(GameSettings.Default.IsWorldUnlocked(2));
        }

        [Fact]
        public void Trophies_DeathAndColouredBlocksCountTowardsTrapezeAndLeonardo_ScreenShowsTicksAndTrialNotice()
        {
            GameHarness.NewHome();
            GameSettings.DisableSaving = false;
            // Paid mode is needed for trophies to be awarded at all, as the trophy rules test
            // shows.
            GameHarness.SetPaid(true);
            bool setUp = false, died = false;
            // Die once in the tutorial and retry, then quit from the pause menu, which saves.
            GameHarness.Run(GameHarness.ToMainMenu + OpenLevelSelect + StartLevel + "wait 500\nSpace\nEnter\nPad1.DPadDown\nPad1.DPadDown\nPad1.DPadDown\nPad1.A\nwait 500\n", delegate(HookedGame g)
            {
                if (!setUp && GameHarness.TopScreen(g) is LevelSelection)
                {
                    setUp = true;
                    // One death short of 50 and three blocks short of 1000, so the single lost run
                    // below reaches both.
                    GameSettings.Default.DeathCount = 49;
                    GameSettings.Default.BlocksColoured = 997;
                }
                SinglePlayerGame screen = RunningLevel(g);
                if (screen != null && !died)
                {
                    died = true;
                    // Three coloured blocks in the level and then a loss give the one death; after
                    // it, Space retries and the pause menu quits and saves.
                    SetLevelField(screen.Level, "blocksColoured", 3);
                    screen.CurrentGameState = GameState.Lost;
                }
            });
            // 49 + 1 death and 997 + 3 blocks reach exactly 50 and 1000.
            Assert.Equal(50, GameSettings.Default.DeathCount);
            Assert.Equal(1000, GameSettings.Default.BlocksColoured);

            // Back in trial, a new run loads the two trophies and the trophy screen ticks them.
            GameHarness.SetPaid(false);
            // In trial again, three S presses reach the trophy screen, which must still show the
            // trophies loaded from the save.
            GameHarness.Run(GameHarness.ToMainMenu + "S\nS\nS\nSpace\nwait 1500\n", null);
            // The rectangle is the tick's source area in its texture, so the count equals the
            // number of ticked trophies drawn.
            Rectangle tick = new Rectangle(664, 148, 139, 143);
            Assert.Equal(2, Texture.QueuedTextures.FindAll(t => t.Source.Equals(tick)).Count);
            Assert.True(AchievementManager.Default.AchievementUnlocked(1));
            Assert.True(AchievementManager.Default.AchievementUnlocked(3));
            Assert.Equal(1, Count("The Adventure Begins"));
            // The trial notice is drawn once, and the text checked next is not drawn at all.
            Assert.Equal(1, Count("Trophies not available"));
            Assert.Equal(0, Count("Art completes his first level"));
        }

        [Fact]
        public void PauseMenu_SensitivityReachesThePlayerAtOnce_InversionToo_SavedOnQuit()
        {
            GameHarness.NewHome();
            GameSettings.DisableSaving = false;
            // Refreshed each frame the single-player screen is on top, so it keeps the last value
            // the player had before quitting.
            float playerSensitivity = 0;
            // Enter pauses, one DPadDown and two Rights raise P1 sensitivity to 5, the next Down
            // and Right set inversion, and the last Down and A quit.
            YourGame game = GameHarness.Run(GameHarness.ToMainMenu + OpenLevelSelect + StartLevel + "Enter\nPad1.DPadDown\nPad1.DPadRight\nPad1.DPadRight\nwait 100\nPad1.DPadDown\nRight\nPad1.DPadDown\nPad1.A\nwait 500\n", delegate(HookedGame g)
            {
                SinglePlayerGame screen = GameHarness.TopScreen(g) as SinglePlayerGame;
                if (screen != null)
                {
                    playerSensitivity = screen.Player.CameraSensitivity;
                }
            });

            Assert.IsType<LevelSelection>(GameHarness.TopScreen(game));
            // The player's sensitivity already equals the setting's scaled value, so the pause
            // menu applies the change at once.
            Assert.Equal(GameSettings.Default.Sensitivity(1), playerSensitivity);
            // Reloading shows the values reached the saved file when the pause menu quit.
            GameSettings.Load();
            Assert.Equal(5, GameSettings.Default.RawSensitivityPlayerOne);
            Assert.True(GameSettings.Default.CameraInvertedPlayerOne);
        }

        [Fact]
        public void Ranks_FollowOneThresholdTable_AndTheBestScoreIsKept()
        {
            // A fresh instance with no loaded file, so level 5 has no score yet.
            GameSettings settings = new GameSettings();
            int a = settings.ScoreRequiredForRanking(5, Ranking.A);
            Assert.True(settings.ScoreRequiredForRanking(5, Ranking.C) < settings.ScoreRequiredForRanking(5, Ranking.B));
            Assert.True(settings.ScoreRequiredForRanking(5, Ranking.B) < a);
            Assert.True(a < settings.ScoreRequiredForRanking(5, Ranking.APlus));
            // A score exactly at a threshold earns that rank, and one point less falls to the rank
            // below: each threshold is an inclusive lower bound.
            Assert.Equal(Ranking.A, settings.RankingAttained(5, a));
            Assert.Equal(Ranking.B, settings.RankingAttained(5, a - 1));
            // Zero is below the C threshold and still ranks D, while an unplayed level has no
            // rank.
            Assert.Equal(Ranking.D, settings.RankingAttained(5, 0));
            Assert.Equal(Ranking.None, settings.LevelRanking(5));

            settings.SubmitScore(5, a, 7);
            // The lower score and combo do not replace the best: the score stays a, the rank stays
            // A and the top combo stays 7.
            settings.SubmitScore(5, 0, 3);
            Assert.Equal(a, settings.LevelTopScore(5));
            Assert.Equal(Ranking.A, settings.LevelRanking(5));
            Assert.Equal(7, settings.TopCombos[5]);
        }

        [Fact]
        public void Worlds_OpenWhenThePreviousWorldIsComplete_NoneBeyondWorldOneInTrial()
        {
            GameHarness.NewHome();
            // No device plus Load gives default settings with nothing completed.
            FileHelper.StorageDevice = null;
            GameSettings.Load();
            // World 0 is open from the start, and world 1 opens once level 0 is completed.
            Assert.True(GameSettings.Default.IsWorldUnlocked(0));
            Assert.False(GameSettings.Default.IsWorldUnlocked(1));

            Complete(0, 0);
            Assert.True(GameSettings.Default.IsWorldUnlocked(1));
            // Levels 1 and 2 are not enough, because world 1 ends at level 3; paid mode cannot
            // open world 2 while level 3 is missing.
            Complete(1, 2);
            Assert.False(GameSettings.Default.IsWorldUnlocked(2));
            GameHarness.SetPaid(true);
            Assert.False(GameSettings.Default.IsWorldUnlocked(2));

            // With level 3 done and paid mode on, world 2 opens, but world 3 stays locked.
            Complete(3, 3);
            Assert.True(GameSettings.Default.IsWorldUnlocked(2));
            Assert.False(GameSettings.Default.IsWorldUnlocked(3));
            // Going back to trial locks world 2 again, even though world 1 stays open.
            GameHarness.SetPaid(false);
            Assert.False(GameSettings.Default.IsWorldUnlocked(2));
            Assert.True(GameSettings.Default.IsWorldUnlocked(1));
        }

        [Fact]
        public void TrophyRules_RankCountsAndAllA_NothingAwardedInTrial()
        {
            GameHarness.NewHome();
            FileHelper.StorageDevice = null;
            GameSettings.Load();
            // Levels 1 to 9 get exactly B and levels 10 to 18 exactly A.
            for (int level = 1; level <= 18; level++)
            {
                GameSettings.Default.SubmitScore(level, GameSettings.Default.ScoreRequiredForRanking(level, level <= 9 ? Ranking.B : Ranking.A), 0);
            }
            GameSettings.Default.DeathCount = 50;
            // In trial, even 50 deaths, these ranks and a 100% coloured check leave trophies 0 to
            // 7 locked.
            AchievementManager.Default.CheckLevelPercentageColoured(100);
            AchievementManager.Default.Update(new GameTime());
            for (int i = 0; i < 8; i++)
            {
                Assert.False(AchievementManager.Default.AchievementUnlocked(i));
            }

            GameHarness.SetPaid(true);
            // In paid mode, 99% coloured is not enough for the trophies that stay locked in the
            // next assertions.
            AchievementManager.Default.CheckLevelPercentageColoured(99);
            AchievementManager.Default.Update(new GameTime());
            // 18 ranks at B or better and 9 at A: first level, C and B counts, Trapeze.
            Assert.True(AchievementManager.Default.AchievementUnlocked(0));
            Assert.True(AchievementManager.Default.AchievementUnlocked(3));
            Assert.True(AchievementManager.Default.AchievementUnlocked(5));
            Assert.True(AchievementManager.Default.AchievementUnlocked(6));
            Assert.False(AchievementManager.Default.AchievementUnlocked(2));
            Assert.False(AchievementManager.Default.AchievementUnlocked(4));
            Assert.False(AchievementManager.Default.AchievementUnlocked(7));

            // Raising levels 1 to 9 to A puts all 18 at A; with a 100% check after it, trophies 2
            // and 7 unlock while 4 stays locked.
            for (int level = 1; level <= 9; level++)
            {
                GameSettings.Default.SubmitScore(level, GameSettings.Default.ScoreRequiredForRanking(level, Ranking.A), 0);
            }
            AchievementManager.Default.CheckLevelPercentageColoured(100);
            AchievementManager.Default.Update(new GameTime());
            Assert.True(AchievementManager.Default.AchievementUnlocked(2));
            Assert.True(AchievementManager.Default.AchievementUnlocked(7));
            Assert.False(AchievementManager.Default.AchievementUnlocked(4));
        }

        [Fact]
        public void Saving_RoundTrips_DoesNothingWhenDisabled_FallsBackToTheHardDrive()
        {
            GameHarness.NewHome();
            GameSettings.DisableSaving = false;
            // The save starts on the hard-drive device, so the first Save and Load use it.
            FileHelper.StorageDevice = HardDrive();
            GameSettings.Load();
            GameSettings.Default.RawVolume = 1;
            GameSettings.Default.SubmitScore(2, 4321, 9);
            GameSettings.Default.BlocksColoured = 12;
            GameSettings.Save();

            GameSettings.Default.RawVolume = 4;
            // With DisableSaving set, Save writes nothing, so the Load below brings back volume 1,
            // not 4.
            GameSettings.DisableSaving = true;
            GameSettings.Save();
            GameSettings.DisableSaving = false;
            GameSettings.Load();
            Assert.Equal(1, GameSettings.Default.RawVolume);
            // Top score 4321, combo 9 and block count 12 all come back from the file.
            Assert.Equal(4321, GameSettings.Default.LevelTopScore(2));
            Assert.Equal(9, GameSettings.Default.TopCombos[2]);
            Assert.Equal(12, GameSettings.Default.BlocksColoured);

            // The device is gone: Save writes to the hard drive, which becomes the device.
            FileHelper.StorageDevice = null;
            // Clearing the device makes IsStorageNull true, and Save must then find a device by
            // itself.
            Assert.True(FileHelper.IsStorageNull);
            GameSettings.Default.RawVolume = 2;
            GameSettings.Save();
            // After that Save a device is set again, and Load reads the volume 2 just written.
            Assert.False(FileHelper.IsStorageNull);
            GameSettings.Load();
            Assert.Equal(2, GameSettings.Default.RawVolume);
        }
    }
}
