/*
 * Runs the game as Program starts it, on scripted input lines (optionally with a hook after each
 * Update), with its saved files under a fresh home folder, and reads the private state that the
 * tests check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Pelravo.GameScreens;

namespace Pelravo.Tests
{
    static class GameHarness
    {
        /// <summary>
        /// Boots through storage selection and the splash screen, presses Start and waits for the
        /// menu to appear.
        /// </summary>
        public const string ToMainMenu = "wait 9000\nSpace\nwait 2000\n";

        /// <summary>
        /// Points HOME at a new empty folder, so nothing saved by an earlier test is loaded, and
        /// puts the marketplace back to unpaid.
        /// </summary>
        public static string NewHome()
        {
            string home = Path.Combine(Path.GetTempPath(), "pelravo-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            SetPaid(false);
            return home;
        }

        /// <summary>
        /// Runs a new game on the given input lines until they have played out.
        /// </summary>
        public static YourGame Run(string script)
        {
            return Run(script, new YourGame());
        }

        /// <summary>
        /// Runs a new game on the given input lines, calling tick (if not null) after each Update.
        /// </summary>
        public static HookedGame Run(string script, Action<HookedGame> tick)
        {
            return Run(script, new HookedGame(tick));
        }

        /// <summary>
        /// Runs the given game, a test's own subclass, on the given input lines.
        /// </summary>
        public static T Run<T>(string script, T game) where T : YourGame
        {
            Console.SetIn(new StringReader(script));
            game.Run();
            return game;
        }

        /// <summary>
        /// The screen that was on top of the stack when the run ended.
        /// </summary>
        public static IGameScreen TopScreen(YourGame game)
        {
            Stack<IGameScreen> screens = Field<Stack<IGameScreen>>(game, "gameScreens");
            return screens.Count > 0 ? screens.Peek() : null;
        }

        /// <summary>
        /// Reads a private instance field, searching the base classes too.
        /// </summary>
        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// Simulates a purchase (or takes it back): the marketplace stand-in itself never sells.
        /// </summary>
        public static void SetPaid(bool paid)
        {
            typeof(Guide).GetField("trialMode", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, !paid);
        }
    }

    /// <summary>
    /// YourGame with a hook that runs after each Update, before the screens run in Draw.
    /// </summary>
    class HookedGame : YourGame
    {
        readonly Action<HookedGame> tick;

        /// <summary>
        /// A game that calls tick, unless it is null, after each Update.
        /// </summary>
        public HookedGame(Action<HookedGame> tick)
        {
            this.tick = tick;
        }

        /// <summary>
        /// Updates the game, then calls the hook.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (tick != null)
            {
                tick(this);
            }
        }
    }
}
