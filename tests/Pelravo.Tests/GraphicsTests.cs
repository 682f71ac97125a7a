/*
 * Tests of what the menu, the levels, their backgrounds and particle systems hand down
 * to the parts of their instanced models, the Thunder background's anger, and the clone rule.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Game;
using Pelravo.Game.Backgrounds;
using Pelravo.GameScreens;
using Pelravo.Graphics;
using Pelravo.Levels;
using Xunit;

namespace Pelravo.Tests
{
    public class GraphicsTests
    {
        /// <summary>
        /// Instances one part draws per batch (InstancedModelPart.MaxInstances).
        /// </summary>
        const int Batch = 40;

        static Effect PartEffect(object owner)
        {
            InstancedModel model = GameHarness.Field<InstancedModel>(owner, "instancedModel");
            return GameHarness.Field<List<InstancedModelPart>>(model, "modelParts")[0].effect;
        }

        static Matrix[] LastBatch(Effect effect)
        {
            EffectParameter p = effect.Parameters["InstanceTransforms"];
            return p.GetValueMatrixArray(p.Elements.Count);
        }

        [Fact]
        public void MenuRenderersHandTheirTechniquesAndInstancesToTheParts()
        {
            GameHarness.NewHome();
            string script = GameHarness.ToMainMenu;
            for (int i = 0; i < 6; i++)
                script += "S\nwait 1000\n";
            // Records the platform's technique every frame while the menu runs through its renderers.
            HashSet<string> techniques = new HashSet<string>();
            GameHarness.Run(script, delegate(HookedGame g)
            {
                if (YourGame.MenuGame != null)
                    techniques.Add(PartEffect(YourGame.MenuGame.Level).CurrentTechnique.Name);
            });

            // Seven entries, seven renderers: between them every technique reaches the platform.
            foreach (string name in Enum.GetNames(typeof(RenderingTechnique)))
                Assert.Contains(name, techniques);

            ILevel level = YourGame.MenuGame.Level;
            Effect platform = PartEffect(level);
            Assert.Equal(BaseGame.ViewMatrix, platform.Parameters["View"].GetValueMatrix());
            Assert.Equal(BaseGame.ProjectionMatrix, platform.Parameters["Projection"].GetValueMatrix());
            List<ObjectInstance> blocks = GameHarness.Field<List<ObjectInstance>>(level, "instances");
            Assert.Equal(new Matrix[] { blocks[0].RenderMatrix }, LastBatch(platform));

            // The ring's 100 sparks go in batches of 40, 40 and 20.
            Matrix[] sparks = GameHarness.Field<Matrix[]>(level.particleRing, "instanceTransforms");
            Assert.Equal(100, sparks.Length);
            Matrix[] lastTwenty = new Matrix[20];
            Array.Copy(sparks, 80, lastTwenty, 0, 20);
            Assert.Equal(lastTwenty, LastBatch(PartEffect(level.particleRing)));
        }

        /// <summary>
        /// Joins the first of a level list once the menu is up, as LevelSelection does, lets it
        /// run 30 frames, checks it and goes back to the menu for the next.
        /// </summary>
        class LevelsGame : YourGame
        {
            public Queue<Func<PelravoGame>> Levels = new Queue<Func<PelravoGame>>();
            public List<string> Checked = new List<string>();
            PelravoGame current;
            int frames;

            protected override void Update(GameTime gameTime)
            {
                if (current == null && Levels.Count > 0 && GameHarness.TopScreen(this) is MainMenu)
                {
                    current = Levels.Dequeue()();
                    AddGameScreen(current);
                    frames = 0;
                }
                base.Update(gameTime);
                if (current != null && ++frames == 30)
                {
                    Check(current);
                    RemoveCurrentGameScreen();
                    current = null;
                }
            }

            void Check(PelravoGame game)
            {
                ILevel level = game.Level;
                // The start pad is a clone: its one instance and its own texture.
                ObjectInstance start = GameHarness.Field<ObjectInstance>(level, "startInstance");
                Effect startEffect = GameHarness.Field<List<InstancedModelPart>>(GameHarness.Field<InstancedModel>(level, "start"), "modelParts")[0].effect;
                Assert.Equal(new Matrix[] { start.RenderMatrix }, LastBatch(startEffect));
                Assert.Same(GameHarness.Field<Texture2D>(level, "startTex"), startEffect.Parameters["Texture"].GetValueTexture2D());
                Assert.Contains(PartEffect(level).CurrentTechnique.Name, Enum.GetNames(typeof(RenderingTechnique)));

                // A background with a model hands over all its instances: the last batch holds
                // what is left after the full ones.
                if (GameHarness.Field<InstancedModel>(game.Background, "instancedModel") != null)
                {
                    int count = GameHarness.Field<List<ObjectInstance>>(game.Background, "instances").Count;
                    Assert.Equal((count - 1) % Batch + 1, LastBatch(PartEffect(game.Background)).Length);
                }
                Checked.Add(level.GetType().Name);
            }
        }

        [Fact]
        public void EveryLevelRunsAndHandsItsBlocksToTheParts()
        {
            GameHarness.NewHome();
            LevelsGame game = new LevelsGame();
            Func<ILevel>[] levels = { () => new TutorialLevel(), () => new W1_L1_Neon(), () => new W1_L2_TV(),
                () => new W1_L3_Toon(), () => new W2_L1_Sketch(), () => new W2_L2_Neon(), () => new W2_L3_Toon(),
                () => new W2_L4_TV(), () => new W2_L5_Thunder(), () => new W3_L1_Sketch(), () => new W3_L2_Neon(),
                () => new W3_L3_Toon(), () => new W3_L4_TV(), () => new W3_L5_Thunder(), () => new W4_L1_Sketch(),
                () => new W4_L2_Neon(), () => new W4_L3_Toon(), () => new W4_L4_TV(), () => new W4_L5_Thunder() };
            foreach (Func<ILevel> level in levels)
            {
                Func<ILevel> make = level;
                game.Levels.Enqueue(() => new SinglePlayerGame(make()));
            }
            Func<MultiPlayerLevel>[] duels = { () => new MPLevel1(), () => new MPLevel2(), () => new MPLevel3(), () => new MPLevel4() };
            foreach (Func<MultiPlayerLevel> duel in duels)
            {
                Func<MultiPlayerLevel> make = duel;
                game.Levels.Enqueue(() => new MultiPlayerGame(make()));
            }
            GameHarness.Run("wait 9000\nwait 20000\n", game);

            Assert.Equal(levels.Length + duels.Length, game.Checked.Count);
        }
    
        /// <summary>
        /// Joins the storm tutorial once the menu is up and notes whether lightning tints reached
        /// the clouds' part while the gods were angry.
        /// </summary>
        class StormGame : YourGame
        {
            public SinglePlayerGame Screen;
            public bool SawLightning;

            protected override void Update(GameTime gameTime)
            {
                if (Screen == null && GameHarness.TopScreen(this) is MainMenu)
                {
                    Screen = new SinglePlayerGame(new W2_L5_Thunder());
                    AddGameScreen(Screen);
                }
                base.Update(gameTime);
                if (Screen != null && ((ThunderBackground)Screen.Background).AngerOfTheGods)
                {
                    EffectParameter tints = PartEffect(Screen.Background).Parameters["InstanceTints"];
                    if (Array.TrueForAll(tints.GetValueVector4Array(tints.Elements.Count), t => t == new Vector4(0.9f, 0.95f, 1f, 1f)))
                        SawLightning = true;
                }
            }
        }

        [Fact]
        public void BreakingTheShadeRuleAngersTheStormUntilItPasses()
        {
            GameHarness.NewHome();
            // The camera swing, Continue on the first message, the walk, Continue again; the
            // second walk lands on a block of the same shade, and the storm has passed by the end.
            StormGame game = GameHarness.Run("wait 12000\nSpace\nwait 10000\nSpace\nwait 10000\n", new StormGame());

            Assert.True(game.SawLightning);
            ThunderBackground storm = (ThunderBackground)game.Screen.Background;
            Assert.False(storm.AngerOfTheGods);
            Vector4[] cloudTints = GameHarness.Field<Vector4[]>(storm, "cloudTints");
            Vector4[] lastTints = new Vector4[20];
            Array.Copy(cloudTints, 880, lastTints, 0, 20);
            Assert.Equal(lastTints, PartEffect(storm).Parameters["InstanceTints"].GetValueVector4Array(20));
        }

        [Fact]
        public void ClonesKeepTheirTexturesFromTheOriginal()
        {
            GameHarness.NewHome();
            GameHarness.Run("wait 100\n");

            // The menu level cloned its platform for start, goal, two, three and four, in that
            // order, each with its own texture; the platform itself keeps none of them.
            ILevel level = YourGame.MenuGame.Level;
            string[] clones = { "start", "goal", "twoModel", "threeModel", "fourModel" };
            string[] textures = { "startTex", "goalTex", "twoTex", "threeTex", "fourTex" };
            Texture2D own = PartEffect(level).Parameters["Texture"].GetValueTexture2D();
            for (int i = 0; i < clones.Length; i++)
            {
                Texture2D texture = GameHarness.Field<Texture2D>(level, textures[i]);
                InstancedModel clone = GameHarness.Field<InstancedModel>(level, clones[i]);
                Effect effect = GameHarness.Field<List<InstancedModelPart>>(clone, "modelParts")[0].effect;
                Assert.Same(texture, effect.Parameters["Texture"].GetValueTexture2D());
                Assert.NotSame(texture, own);
            }
        }
    }
}
