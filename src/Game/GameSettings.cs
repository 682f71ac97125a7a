/*
 * The player's settings and progress: volume, each player's camera sensitivity and inversion, the
 * top score, rank and top combo of the 19 levels, and the trophy counters and unlocked trophies.
 * Load reads them from the container of the selected storage device and Save writes them there as
 * one XML file. Levels are numbered as LevelSelection lays them out: 0 is the tutorial (world 0),
 * then worlds 1 to 4 hold levels 1-3, 4-8, 9-13 and 14-18. The rank thresholds come from one
 * table, and a world opens once every level of the world before it is completed.
 */
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Pelravo.Helpers;

namespace Pelravo.Game
{
    public class GameSettings
    {
        #region Constants

        private const string ContainerName = "Pelravo";
        private const string FileName = "Settings.xml";

        private const int LevelCount = 19;
        private const int TrophyCount = 8;

        /// <summary>
        /// First level of each world, with the level count closing the last world.
        /// </summary>
        private static readonly int[] WorldFirstLevel = { 0, 1, 4, 9, 14, LevelCount };

        /// <summary>
        /// Lowest total for APlus, A, B, C and D on each level: about 300, 200, 150 and 100 points
        /// a block of the level, and D for any total.
        /// </summary>
        private static readonly int[][] RankThresholds =
        {
            new int[] { 3300, 2200, 1650, 1100, 0 },
            new int[] { 19200, 12800, 9600, 6400, 0 },
            new int[] { 9000, 6000, 4500, 3000, 0 },
            new int[] { 11400, 7600, 5700, 3800, 0 },
            new int[] { 5100, 3400, 2550, 1700, 0 },
            new int[] { 18300, 12200, 9150, 6100, 0 },
            new int[] { 13200, 8800, 6600, 4400, 0 },
            new int[] { 13500, 9000, 6750, 4500, 0 },
            new int[] { 5700, 3800, 2850, 1900, 0 },
            new int[] { 7200, 4800, 3600, 2400, 0 },
            new int[] { 7200, 4800, 3600, 2400, 0 },
            new int[] { 7500, 5000, 3750, 2500, 0 },
            new int[] { 7500, 5000, 3750, 2500, 0 },
            new int[] { 12900, 8600, 6450, 4300, 0 },
            new int[] { 8400, 5600, 4200, 2800, 0 },
            new int[] { 9000, 6000, 4500, 3000, 0 },
            new int[] { 32700, 21800, 16350, 10900, 0 },
            new int[] { 13500, 9000, 6750, 4500, 0 },
            new int[] { 14100, 9400, 7050, 4700, 0 },
        };

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(GameSettings));

        #endregion

        #region Static

        private static GameSettings settings = new GameSettings();

        /// <summary>
        /// The settings in use.
        /// </summary>
        public static GameSettings Default
        {
            get { return settings; }
        }

        /// <summary>
        /// Set when the player chose to continue without saving; Save then does nothing.
        /// </summary>
        public static bool DisableSaving = false;

        /// <summary>
        /// Loads Default from the selected device's container, or starts from the defaults when
        /// there is no device or nothing saved yet.
        /// </summary>
        public static void Load()
        {
            settings = new GameSettings();
            if (FileHelper.IsStorageNull)
                return;

            using (StorageContainer container = FileHelper.StorageDevice.OpenContainer(ContainerName))
            {
                string path = Path.Combine(container.Path, FileName);
                if (File.Exists(path))
                {
                    using (FileStream stream = File.OpenRead(path))
                        settings = (GameSettings)serializer.Deserialize(stream);
                }
            }
        }

        /// <summary>
        /// Writes Default to the selected device's container. When that device is gone the hard
        /// drive is used, and becomes the selected device.
        /// </summary>
        public static void Save()
        {
            if (DisableSaving)
                return;

            if (FileHelper.IsStorageNull)
                FileHelper.StorageDevice = Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null));

            using (StorageContainer container = FileHelper.StorageDevice.OpenContainer(ContainerName))
            {
                using (FileStream stream = File.Create(Path.Combine(container.Path, FileName)))
                    serializer.Serialize(stream, settings);
            }
        }

        #endregion

        #region Saved values

        /// <summary>
        /// Volume step, 1 to 5.
        /// </summary>
        public int RawVolume { get; set; }

        /// <summary>
        /// Player one's camera sensitivity step, 1 to 5.
        /// </summary>
        public int RawSensitivityPlayerOne { get; set; }

        /// <summary>
        /// Player two's camera sensitivity step, 1 to 5.
        /// </summary>
        public int RawSensitivityPlayerTwo { get; set; }

        /// <summary>
        /// Whether player one's camera is inverted.
        /// </summary>
        public bool CameraInvertedPlayerOne { get; set; }

        /// <summary>
        /// Whether player two's camera is inverted.
        /// </summary>
        public bool CameraInvertedPlayerTwo { get; set; }

        /// <summary>
        /// Best total of each level.
        /// </summary>
        public int[] TopScores { get; set; }

        /// <summary>
        /// Rank of each level's best total; None until the level is completed.
        /// </summary>
        public Ranking[] Rankings { get; set; }

        /// <summary>
        /// Best combo of each level.
        /// </summary>
        public int[] TopCombos { get; set; }

        /// <summary>
        /// Deaths so far, for Trapeze.
        /// </summary>
        public int DeathCount { get; set; }

        /// <summary>
        /// Blocks coloured so far, for Leonardo Da Vinci.
        /// </summary>
        public int BlocksColoured { get; set; }

        /// <summary>
        /// Which of the trophies are unlocked, by trophy screen index.
        /// </summary>
        public bool[] TrophiesUnlocked { get; set; }

        #endregion

        /// <summary>
        /// The settings of a new player: middle volume and sensitivity, nothing played.
        /// </summary>
        public GameSettings()
        {
            RawVolume = 3;
            RawSensitivityPlayerOne = 3;
            RawSensitivityPlayerTwo = 3;
            TopScores = new int[LevelCount];
            TopCombos = new int[LevelCount];
            Rankings = new Ranking[LevelCount];
            for (int i = 0; i < LevelCount; i++)
                Rankings[i] = Ranking.None;
            TrophiesUnlocked = new bool[TrophyCount];
        }

        #region Settings

        /// <summary>
        /// Volume from 0.2 to 1, from RawVolume.
        /// </summary>
        public float Volume
        {
            get { return RawVolume / 5f; }
        }

        /// <summary>
        /// Camera sensitivity of a player (1 or 2): 1 at the middle step 3, from 1/3 to 5/3.
        /// </summary>
        public float Sensitivity(int player)
        {
            return (player == 1 ? RawSensitivityPlayerOne : RawSensitivityPlayerTwo) / 3f;
        }

        #endregion

        #region Levels

        /// <summary>
        /// Name of a level from its world and place in the world.
        /// </summary>
        public string LevelName(int level)
        {
            if (level == 0)
                return "Tutorial";
            int world = WorldOfLevel(level);
            return "World " + world + " Level " + (level - WorldFirstLevel[world] + 1);
        }

        /// <summary>
        /// Best total scored on a level, 0 until it is completed.
        /// </summary>
        public int LevelTopScore(int level)
        {
            return TopScores[level];
        }

        /// <summary>
        /// Rank of a level's best total; None until the level is completed.
        /// </summary>
        public Ranking LevelRanking(int level)
        {
            return Rankings[level];
        }

        /// <summary>
        /// Lowest total that earns a rank on a level.
        /// </summary>
        public int ScoreRequiredForRanking(int level, Ranking rank)
        {
            return RankThresholds[level][(int)rank];
        }

        /// <summary>
        /// Best rank that a total earns on a level.
        /// </summary>
        public Ranking RankingAttained(int level, int totalScore)
        {
            Ranking rank = Ranking.APlus;
            while (totalScore < ScoreRequiredForRanking(level, rank))
                rank++;
            return rank;
        }

        /// <summary>
        /// Records a completed level, keeping its best total, rank and combo.
        /// </summary>
        public void SubmitScore(int level, int totalScore, int topCombo)
        {
            if (totalScore > TopScores[level])
                TopScores[level] = totalScore;
            if (topCombo > TopCombos[level])
                TopCombos[level] = topCombo;
            Rankings[level] = RankingAttained(level, TopScores[level]);
        }

        /// <summary>
        /// World 0 is always open; another opens once every level of the world before it is
        /// completed. In trial mode no world past world 1 opens.
        /// </summary>
        public bool IsWorldUnlocked(int world)
        {
            if (world == 0)
                return true;
            if (world > 1 && BaseGame.IsTrialMode)
                return false;

            for (int level = WorldFirstLevel[world - 1]; level < WorldFirstLevel[world]; level++)
            {
                if (Rankings[level] == Ranking.None)
                    return false;
            }
            return true;
        }

        private static int WorldOfLevel(int level)
        {
            int world = 0;
            while (level >= WorldFirstLevel[world + 1])
                world++;
            return world;
        }

        #endregion
    }
}
