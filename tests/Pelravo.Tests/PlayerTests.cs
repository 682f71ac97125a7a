/*
 * Tests of the player, collision boxes, waypoints and chase camera: one run of the game
 * per test on scripted input, where a test may place Art above a block instead of steering there,
 * then the rules the runs rest on.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.GameScreens;
using Pelravo.Graphics;
using Pelravo.Levels;
using Xunit;

namespace Pelravo.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// From the main menu to the level selection, with the tutorial selected.
        /// </summary>
        const string ToLevelSelection = GameHarness.ToMainMenu + "Space\nwait 6000\n";

        /// <summary>
        /// Marks the levels before 'level' completed, so the worlds up to its own are open.
        /// </summary>
        static void CompleteLevelsBefore(int level)
        {
            for (int i = 0; i < level; i++)
            {
                GameSettings.Default.SubmitScore(i, 100000, 0);
            }
        }

        /// <summary>
        /// The level being played, or null; while the level selection is on top, the levels
        /// before 'level' are marked completed, so that its world is open.
        /// </summary>
        static SinglePlayerGame LevelOnTop(YourGame game, int level)
        {
            if (GameHarness.TopScreen(game) is LevelSelection)
            {
                CompleteLevelsBefore(level);
            }
            return GameHarness.TopScreen(game) as SinglePlayerGame;
        }

        static Vector3 Block(ILevel level, int index)
        {
            return GameHarness.Field<List<ObjectInstance>>(level, "instances")[index].Position;
        }

        /// <summary>
        /// Puts Art at rest just above a box top, so it lands there a few frames later.
        /// </summary>
        static void PlaceAbove(Player player, Vector3 top)
        {
            player.position = top + new Vector3(0, 5, 0);
            player.movementSpeed = Vector3.Zero;
            player.cumulativeMovementSpeed = Vector3.Zero;
            player.IsOnGround = false;
        }

        // ------------------------------------------------------------------ runs

        [Fact]
        public void MenuBallBouncesOnItsPlatformByItself()
        {
            GameHarness.NewHome();
            int landings = 0;
            float lowest = float.MaxValue, highest = float.MinValue;
            bool wasOnGround = false;
            GameHarness.Run(GameHarness.ToMainMenu + "wait 4000\n", delegate(HookedGame g)
            {
                if (!(GameHarness.TopScreen(g) is MainMenu))
                {
                    return;
                }
                Player ball = YourGame.MenuGame.Player;
                if (ball.IsOnGround && !wasOnGround)
                {
                    landings++;
                }
                wasOnGround = ball.IsOnGround;
                lowest = Math.Min(lowest, ball.position.Y);
                highest = Math.Max(highest, ball.position.Y);
            });

            Assert.True(landings >= 4, "landings: " + landings);
            Assert.True(lowest >= 0, "fell into the platform: " + lowest);
            Assert.True(highest > 50, "bounce too low: " + highest);
        }

        [Fact]
        public void LevelCountsDownThenArtMovesLandsScoresAndARepeatBreaksTheCombo()
        {
            GameHarness.NewHome();
            bool lockedInCountdown = false, openAfter = false;
            int highestRing = 0;
            float startZ = float.NaN;
            SinglePlayerGame played = null;
            float driftInCountdown = 0;
            // The stick is pushed sideways during the countdown, then forward after "Go!"; at
            // the end the right stick turns the view to the right.
            GameHarness.Run(ToLevelSelection + "D\nwait 1000\nSpace\nwait 1000\nPad1.LeftStick=1,0 for=500\nwait 2800\nPad1.LeftStick=0,1 for=500\nwait 3000\n"
                + "Pad1.RightStick=1,0 for=500\nwait 300\n",
                delegate(HookedGame g)
                {
                    SinglePlayerGame screen = LevelOnTop(g, 1);
                    if (screen == null)
                    {
                        return;
                    }
                    played = screen;
                    if (float.IsNaN(startZ))
                    {
                        startZ = screen.Player.position.Z;
                    }
                    if (screen.CurrentGameState == GameState.Starting && !screen.Player.InputActive)
                    {
                        lockedInCountdown = true;
                        driftInCountdown = Math.Max(driftInCountdown, Math.Abs(screen.Player.position.X));
                    }
                    if (screen.CurrentGameState == GameState.InProgress && screen.Player.InputActive)
                    {
                        openAfter = true;
                    }
                    highestRing = Math.Max(highestRing, screen.Level.MultiplierRing);
                });

            Assert.NotNull(played);
            Assert.True(played.Level is W1_L1_Neon);
            Assert.True(lockedInCountdown && openAfter);
            Assert.True(driftInCountdown < 1, "moved in the countdown: " + driftInCountdown);
            // Forward from the start pad at z 300 onto block 0 at z 200, which is coloured.
            Assert.True(played.Player.position.Z < startZ - 60, "did not move: " + played.Player.position.Z);
            Assert.Equal(1, played.Level.BlocksColoured);
            Assert.Equal(100, played.Level.Score);
            Assert.Equal(1, highestRing);
            // Bouncing on the same block again broke the combo.
            Assert.Equal(0, played.Level.Combo);
            Assert.Equal(1, played.Level.TopCombo);
            Assert.True(played.Player.ForwardPlane.X > 0.5f, "heading " + played.Player.ForwardPlane);
        }

        [Fact]
        public void GoalWinsOnlyWithMoreThanSixtyPercentColoured()
        {
            GameHarness.NewHome();
            bool tooEarly = false;
            int total = -1;
            int next = -1;
            bool wasOnGround = false;
            SinglePlayerGame played = null;
            GameHarness.Run(ToLevelSelection + "D\nwait 1000\nSpace\nwait 4300\nwait 20000\nSpace\nwait 500\n",
                delegate(HookedGame g)
                {
                    SinglePlayerGame screen = LevelOnTop(g, 1);
                    if (screen == null || screen.CurrentGameState == GameState.Starting)
                    {
                        return;
                    }
                    played = screen;
                    ILevel level = screen.Level;
                    Player art = screen.Player;
                    tooEarly |= screen.TooEarlyAtGoal;
                    if (screen.CurrentGameState == GameState.Won)
                    {
                        total = level.Score + level.MultiplierBonus + level.StyleBonus;
                        return;
                    }
                    bool landed = art.IsOnGround && !wasOnGround;
                    wasOnGround = art.IsOnGround;
                    if (!landed && next != -1)
                    {
                        return;
                    }
                    // First the goal with nothing coloured, then block after block until more
                    // than 60% are coloured, then the goal again.
                    next++;
                    Vector3 goal = GameHarness.Field<ObjectInstance>(level, "goalInstance").Position;
                    PlaceAbove(art, next == 0 || level.PercentColoured > 60 ? goal : Block(level, next - 1));
                    wasOnGround = false;
                });

            Assert.True(tooEarly);
            Assert.Equal(GameState.Won, played.CurrentGameState);
            Assert.Equal(62, played.Level.PercentColoured);
            // Block 3 started as type Two: its one landing stepped it down instead of colouring it.
            Assert.Equal(BlockType.One, GameHarness.Field<BlockType[]>(played.Level, "blockTypes")[3]);
            // Continue on the results submits the total that was shown, with its rank.
            Assert.Equal(total, GameSettings.Default.LevelTopScore(1));
            Assert.Equal(GameSettings.Default.RankingAttained(1, total), GameSettings.Default.LevelRanking(1));
            Assert.True(played.Quit);
        }

        [Fact]
        public void FallingOffLosesRetryRestartsAndQuitReturnsToLevelSelection()
        {
            GameHarness.NewHome();
            bool retried = false;
            int losses = 0;
            GameState last = GameState.Starting;
            HookedGame run = GameHarness.Run(ToLevelSelection + "D\nwait 1000\nSpace\nwait 6000\nSpace\nwait 6000\nM\nwait 500\n",
                delegate(HookedGame g)
                {
                    SinglePlayerGame screen = LevelOnTop(g, 1);
                    if (screen == null)
                    {
                        return;
                    }
                    if (screen.CurrentGameState == GameState.Lost && last != GameState.Lost)
                    {
                        losses++;
                    }
                    if (last == GameState.Lost && screen.CurrentGameState == GameState.Starting)
                    {
                        // The retry put Art back over the start pad, moving again.
                        retried = screen.Player.position.Y > 100 && screen.Player.render;
                    }
                    last = screen.CurrentGameState;
                    if (screen.CurrentGameState == GameState.InProgress)
                    {
                        // Off the edge of the level.
                        screen.Player.position.X = 2000;
                    }
                });

            Assert.Equal(2, losses);
            Assert.True(retried);
            Assert.True(GameHarness.TopScreen(run) is LevelSelection);
        }

        [Fact]
        public void TutorialDemonstrationsPlayTheirWaypointsAndHandControlBack()
        {
            GameHarness.NewHome();
            int lastStep = -1;
            float offsetSeen = 0;
            Vector3 handedBackAt = Vector3.Zero;
            SinglePlayerGame played = null;
            // Scroll; Welcome; the movement, camera and block demonstrations, each advanced only
            // once its queue has drained; five HUD panels; the scroll back and the countdown; then
            // free play with the stick.
            GameHarness.Run(ToLevelSelection + "Space\nwait 3000\nSpace\nwait 7000\nSpace\nwait 4500\nSpace\nwait 500\nSpace\nwait 2500\n"
                + "Space\nwait 7000\nSpace\nwait 2500\nSpace\nwait 500\nSpace\nwait 500\nSpace\nwait 500\nSpace\nwait 500\n"
                + "Space\nwait 500\nSpace\nwait 7000\nPad1.LeftStick=1,0 for=1000\nwait 500\n",
                delegate(HookedGame g)
                {
                    SinglePlayerGame screen = GameHarness.TopScreen(g) as SinglePlayerGame;
                    if (screen == null)
                    {
                        return;
                    }
                    played = screen;
                    int step = GameHarness.Field<int>(screen.Level, "currentTransition");
                    if (step == 1)
                    {
                        // The scroll left the camera looking 80 to the right of Art.
                        offsetSeen = ((ChaseCamera)screen.Player.Camera).LookAt.X - screen.Player.position.X;
                    }
                    if (step == 14 && lastStep != 14)
                    {
                        handedBackAt = screen.Player.position;
                    }
                    lastStep = step;
                });

            Assert.True(Math.Abs(offsetSeen - 80) < 1, "camera offset " + offsetSeen);
            Assert.Equal(14, lastStep);
            // Back in control: the stick moves Art to the right.
            Assert.True(played.Player.position.X > handedBackAt.X + 50, "x " + played.Player.position.X);
        }

        [Fact]
        public void ThunderLandingOnAnotherBlockOfTheSameShadeLoses()
        {
            GameHarness.NewHome();
            // Blocks 15, 16, 17 and 12 have shades 1, 2, 1 and 1.
            int[] path = { 15, 16, 17, 12 };
            int next = -1;
            bool wasOnGround = false;
            GameState afterThird = GameState.Lost;
            bool anger = false;
            SinglePlayerGame played = null;
            GameHarness.Run(ToLevelSelection + "S\nwait 800\nS\nwait 800\nD\nwait 800\nD\nwait 800\nD\nwait 800\nD\nwait 800\nSpace\nwait 8000\n",
                delegate(HookedGame g)
                {
                    if (GameHarness.TopScreen(g) is LevelSelection)
                    {
                        GameHarness.SetPaid(true);
                        CompleteLevelsBefore(8);
                    }
                    SinglePlayerGame screen = GameHarness.TopScreen(g) as SinglePlayerGame;
                    if (screen == null || !(screen.Level is W2_L5_Thunder) || next == path.Length)
                    {
                        return;
                    }
                    played = screen;
                    // Waits for the intro's first message panel, where the rule is in force.
                    if (GameHarness.Field<int>(screen.Level, "currentTransition") != 2)
                    {
                        return;
                    }
                    bool landed = screen.Player.IsOnGround && !wasOnGround;
                    wasOnGround = screen.Player.IsOnGround;
                    if (next == 2 && landed)
                    {
                        afterThird = screen.CurrentGameState;
                    }
                    if (next == 3 && landed)
                    {
                        // The storm and the explosion run for a while only.
                        anger = ((ThunderBackground)screen.Background).AngerOfTheGods
                            && GameHarness.Field<ParticleFirework>(screen.Level, "PlayerExplosion").IsActive;
                    }
                    if (next == -1 || landed)
                    {
                        next++;
                        if (next < path.Length)
                        {
                            PlaceAbove(screen.Player, Block(screen.Level, path[next]));
                            wasOnGround = false;
                        }
                    }
                });

            Assert.Equal(GameState.InProgress, afterThird);
            Assert.Equal(GameState.Lost, played.CurrentGameState);
            Assert.False(played.Player.render);
            Assert.True(anger);
            Assert.Equal("You bounced on the same coloured block", played.AdditionalLoseText);
        }

        [Fact]
        public void TwoPlayersClaimStealRespawnAndTheLargerShareWins()
        {
            GameHarness.NewHome();
            float p2StartZ = float.NaN;
            bool p1Claimed = false, p2Stole = false, respawned = false;
            int phase = 0;
            bool wasOnGround1 = false, wasOnGround2 = false;
            MultiPlayerGame played = null;
            GameHarness.Run(GameHarness.ToMainMenu + "S\nwait 300\nS\nwait 300\nSpace\nwait 4000\nPad2.Start\nwait 2000\nSpace\nwait 5000\n"
                + "Pad2.LeftStick=0,1 for=400\nwait 110000\nPad2.A\nwait 300\n",
                delegate(HookedGame g)
                {
                    MultiPlayerGame screen = GameHarness.TopScreen(g) as MultiPlayerGame;
                    if (screen == null)
                    {
                        return;
                    }
                    played = screen;
                    MultiPlayerLevel level = (MultiPlayerLevel)screen.Level;
                    Player one = screen.player, two = screen.player2;
                    if (float.IsNaN(p2StartZ))
                    {
                        p2StartZ = two.position.Z;
                    }
                    bool landed1 = one.IsOnGround && !wasOnGround1;
                    bool landed2 = two.IsOnGround && !wasOnGround2;
                    wasOnGround1 = one.IsOnGround;
                    wasOnGround2 = two.IsOnGround;
                    if (screen.CurrentGameState != GameState.InProgress || screen.PlayerTwoState != GameState.InProgress)
                    {
                        if (phase == 3 && screen.PlayerTwoState == GameState.Starting && two.position.Y > 100)
                        {
                            respawned = true;
                            phase = 4;
                        }
                        return;
                    }
                    // Player two's own stick moved only player two, towards the centre.
                    if (phase == 0 && two.position.Z > p2StartZ + 30 && Math.Abs(one.position.Z - 450) < 1)
                    {
                        PlaceAbove(one, Block(level, 0));
                        wasOnGround1 = false;
                        phase = 1;
                    }
                    else if (phase == 1 && landed1)
                    {
                        p1Claimed = level.PlayerOneOwns > 0;
                        PlaceAbove(two, Block(level, 0));
                        wasOnGround2 = false;
                        phase = 2;
                    }
                    else if (phase == 2 && landed2)
                    {
                        p2Stole = level.PlayerOneOwns == 0 && level.PlayerTwoOwns > 0;
                        // Player two falls off; player one claims blocks 1 and 2 for the win.
                        two.position.X = 3000;
                        PlaceAbove(one, Block(level, 1));
                        wasOnGround1 = false;
                        phase = 3;
                    }
                    else if (phase == 4 && landed1)
                    {
                        PlaceAbove(one, Block(level, 2));
                        wasOnGround1 = false;
                        phase = 5;
                    }
                });

            Assert.True(p1Claimed && p2Stole && respawned);
            Assert.True(((MultiPlayerLevel)played.Level).PlayerOneOwns > ((MultiPlayerLevel)played.Level).PlayerTwoOwns);
            Assert.Equal(GameState.Won, played.CurrentGameState);
            Assert.Equal(GameState.Lost, played.PlayerTwoState);
            // Player two's own A on the results ends the match.
            Assert.True(played.Quit);
            // The halves meet at the middle, and player two's ends at the screen's edge.
            Rectangle left = played.RetrievePlayerRectangle(0).Value, right = played.RetrievePlayerRectangle(1).Value;
            Assert.Equal(left.X + left.Width, right.X);
            Assert.Equal(BaseGame.Width, right.X + right.Width);
        }

        // ------------------------------------------------------------------ rules

        [Fact]
        public void RayIntersectReportsTheFaceTheMoveEnteredThrough()
        {
            CollisionBox box = new CollisionBox(new Vector3(-10, -20, -10), new Vector3(10, 0, 10), new Vector3(100, 50, 0));
            float enter, exit;

            Assert.Equal(new Vector3(90, 30, -10), box.min);
            Assert.Equal(new Vector3(110, 50, 10), box.max);
            // A fall onto the top face, also from exactly on it.
            Assert.Equal(1, box.RayIntersect(new Vector3(100, 55, 0), new Vector3(3, -10, 0), out enter, out exit));
            Assert.Equal(0.5f, enter);
            Assert.Equal(1, box.RayIntersect(new Vector3(100, 50, 0), new Vector3(0, -5, 0), out enter, out exit));
            // Sides and underside: max X, max Z, min X, min Y, min Z.
            Assert.Equal(0, box.RayIntersect(new Vector3(112, 40, 0), new Vector3(-4, -1, 0), out enter, out exit));
            Assert.Equal(2, box.RayIntersect(new Vector3(100, 40, 12), new Vector3(0, 0, -4), out enter, out exit));
            Assert.Equal(3, box.RayIntersect(new Vector3(88, 40, 0), new Vector3(4, 1, 0), out enter, out exit));
            Assert.Equal(4, box.RayIntersect(new Vector3(100, 28, 0), new Vector3(0, 4, 0), out enter, out exit));
            Assert.Equal(5, box.RayIntersect(new Vector3(100, 40, -12), new Vector3(0, 0, 4), out enter, out exit));
            // No entry: starting inside, stopping short, passing beside, standing still.
            Assert.Equal(-1, box.RayIntersect(new Vector3(100, 40, 0), new Vector3(0, -1, 0), out enter, out exit));
            Assert.Equal(-1, box.RayIntersect(new Vector3(100, 60, 0), new Vector3(0, -5, 0), out enter, out exit));
            Assert.Equal(-1, box.RayIntersect(new Vector3(120, 55, 0), new Vector3(0, -10, 0), out enter, out exit));
            Assert.Equal(-1, box.RayIntersect(new Vector3(100, 40, 0), Vector3.Zero, out enter, out exit));

            // Move places the corners around the new position; points on a face are inside.
            box.Move(Vector3.Zero);
            Assert.True(box.PointInside(new Vector3(10, 0, -10)));
            Assert.False(box.PointInside(new Vector3(10, 0.5f, 0)));
            Assert.True(box.HoveringAbove(new Vector3(5, 30, 5)));
            Assert.False(box.HoveringAbove(new Vector3(5, -1, 5)));
            Assert.False(box.HoveringAbove(new Vector3(11, 30, 5)));
        }

        [Fact]
        public void EachLandingIsReportedOnceAndBouncesStraightOff()
        {
            GameHarness.NewHome();
            // Blocks 0, 1 and 2 once each, then Art stays on block 2. A landing reported twice
            // would break the combo before the third block.
            int next = -1;
            bool wasOnGround = false;
            int groundedFrames = 0, landings = 0, sinceLanding = -1;
            bool roseAfterEachLanding = true;
            float topAtLanding = 0;
            SinglePlayerGame played = null;
            GameHarness.Run(ToLevelSelection + "D\nwait 1000\nSpace\nwait 4300\nwait 4000\n",
                delegate(HookedGame g)
                {
                    SinglePlayerGame screen = LevelOnTop(g, 1);
                    if (screen == null || screen.CurrentGameState != GameState.InProgress)
                    {
                        return;
                    }
                    played = screen;
                    Player art = screen.Player;
                    if (next == -1)
                    {
                        next = 0;
                        PlaceAbove(art, Block(screen.Level, 0));
                        return;
                    }
                    if (art.IsOnGround)
                    {
                        groundedFrames++;
                    }
                    if (art.IsOnGround && !wasOnGround)
                    {
                        landings++;
                        topAtLanding = art.position.Y;
                        sinceLanding = 0;
                    }
                    else if (sinceLanding >= 0 && ++sinceLanding == 2)
                    {
                        // Two frames on, the ball is in the air above the top it landed on.
                        roseAfterEachLanding &= art.position.Y > topAtLanding + 5 && !art.IsOnGround;
                        sinceLanding = -1;
                        if (next < 2)
                        {
                            next++;
                            PlaceAbove(art, Block(screen.Level, next));
                        }
                    }
                    wasOnGround = art.IsOnGround;
                });

            Assert.True(roseAfterEachLanding);
            Assert.True(landings > 4, "landings " + landings);
            Assert.Equal(landings, groundedFrames);
            Assert.Equal(300, played.Level.Score);
            // The repeats on block 2 ended a combo of exactly three.
            Assert.Equal(3, played.Level.TopCombo);
            Assert.Equal(0, played.Level.Combo);
        }

        [Fact]
        public void AQueuesAHighBounceAndXScoresStyleOnlyWhileRising()
        {
            GameHarness.NewHome();
            List<float> peaks = new List<float>();
            int landingsAtA = -1;
            bool wasOnGround = false, pendingX = false, risingAtX = false, groundAtX = false;
            int styleBefore = 0, risingPresses = 0, fallingPresses = 0;
            bool styleRight = true;
            // On the start pad: A during one bounce, then six X presses at different heights.
            GameHarness.Run(ToLevelSelection + "D\nwait 1000\nSpace\nwait 4300\nwait 1000\nPad1.A\nwait 3000\n"
                + "Pad1.X\nwait 200\nPad1.X\nwait 200\nPad1.X\nwait 200\nPad1.X\nwait 200\nPad1.X\nwait 200\nPad1.X\nwait 1000\n",
                delegate(HookedGame g)
                {
                    SinglePlayerGame screen = LevelOnTop(g, 1);
                    if (screen == null || screen.CurrentGameState != GameState.InProgress)
                    {
                        return;
                    }
                    Player art = screen.Player;
                    if (pendingX)
                    {
                        // The press took effect in the last frame: style only when it was rising,
                        // and the ball dropped unless it was on the ground.
                        int gained = screen.Level.StyleBonus - styleBefore;
                        styleRight &= gained == (risingAtX ? 100 : 0) && (groundAtX || art.movementSpeed.Y <= 0);
                        pendingX = false;
                    }
                    if (art.IsOnGround && !wasOnGround)
                    {
                        peaks.Add(art.position.Y);
                    }
                    wasOnGround = art.IsOnGround;
                    if (peaks.Count > 0)
                    {
                        peaks[peaks.Count - 1] = Math.Max(peaks[peaks.Count - 1], art.position.Y);
                    }
                    if (Pelravo.Helpers.Input.GamePadAJustPressed)
                    {
                        landingsAtA = peaks.Count;
                    }
                    if (Pelravo.Helpers.Input.GamePadXJustPressed)
                    {
                        pendingX = true;
                        groundAtX = art.IsOnGround;
                        risingAtX = !art.IsOnGround && art.movementSpeed.Y > 0;
                        if (risingAtX)
                        {
                            risingPresses++;
                        }
                        else if (!groundAtX)
                        {
                            fallingPresses++;
                        }
                        styleBefore = screen.Level.StyleBonus;
                    }
                });

            // The bounce after the next landing is the high one.
            Assert.True(landingsAtA > 0);
            Assert.True(peaks[landingsAtA] > peaks[landingsAtA - 1] + 40, "peaks " + peaks[landingsAtA - 1] + " " + peaks[landingsAtA]);
            Assert.True(risingPresses > 0 && fallingPresses > 0, "rising " + risingPresses + " falling " + fallingPresses);
            Assert.True(styleRight);
        }

        [Fact]
        public void WaypointsPlayInOrderAndLeaveTheQueueOneByOne()
        {
            GameHarness.NewHome();
            List<Vector3> at = new List<Vector3>();
            List<float> turned = new List<float>();
            float heading = 0, highest = float.MinValue;
            int count = -1;
            GameHarness.Run(GameHarness.ToMainMenu + "wait 8000\n", delegate(HookedGame g)
            {
                if (!(GameHarness.TopScreen(g) is MainMenu))
                {
                    return;
                }
                Player ball = YourGame.MenuGame.Player;
                if (count == -1)
                {
                    ball.MoveViaWaypoint = true;
                    heading = ball.rotation.Y;
                    ball.Waypoints.Add(new PlayerWaypoint(true));
                    ball.Waypoints.Add(new PlayerWaypoint(20, 0));
                    ball.Waypoints.Add(new PlayerWaypoint(0.5f, 0.2f, true, false));
                    ball.Waypoints.Add(new PlayerWaypoint(-20, 0, 0.5f, 0, false, false));
                    count = 4;
                }
                highest = Math.Max(highest, ball.position.Y);
                if (ball.Waypoints.Count < count)
                {
                    count = ball.Waypoints.Count;
                    at.Add(ball.position);
                    turned.Add(ball.rotation.Y - heading);
                }
            });

            // The high bounce first, from where the ball was; then the move with no turn; the
            // turn (yaw down) where the move stopped; the move back with the turn back.
            Assert.Equal(4, at.Count);
            Assert.True(highest > 120, "high bounce peak " + highest);
            float[] x = { 0, 20, 20, -20 };
            float[] yaw = { 0, 0, -0.5f, 0 };
            for (int i = 0; i < 4; i++)
            {
                Assert.True(Math.Abs(at[i].X - x[i]) < 3, "waypoint " + i + " at x " + at[i].X);
                Assert.True(Math.Abs(at[i].Z) < 3, "waypoint " + i + " at z " + at[i].Z);
                Assert.True(Math.Abs(turned[i] - yaw[i]) < 0.001f, "waypoint " + i + " yaw " + turned[i]);
            }
        }
    }
}
