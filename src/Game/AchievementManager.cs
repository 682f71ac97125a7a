/*
 * The eight trophies of the trophy screen, by its index: 0 The Adventure Begins (a level
 * completed), 1 Leonardo Da Vinci (1000 blocks coloured), 2 Picasso (100% of a level coloured),
 * 3 Trapeze (50 deaths), 4 Mummy is proud! (an A+ rank), 5 Amateur (5 C ranks), 6 Artist (10 B
 * ranks) and 7 Savant (A ranks on every level). Ranks count at that rank or better, on levels 1
 * to 18; the tutorial has no rank of its own. The counters and unlocked trophies live in
 * GameSettings, so they are saved with the settings. No trophy is awarded in trial mode, though
 * the counters still count.
 */
using Microsoft.Xna.Framework;

namespace Pelravo.Game
{
    public class AchievementManager
    {
        private const int BlocksForLeonardo = 1000;
        private const int DeathsForTrapeze = 50;
        private const int RanksForAmateur = 5;
        private const int RanksForArtist = 10;

        private static readonly AchievementManager manager = new AchievementManager();

        /// <summary>
        /// The one trophy manager.
        /// </summary>
        public static AchievementManager Default
        {
            get { return manager; }
        }

        /// <summary>
        /// Counts a death towards Trapeze.
        /// </summary>
        public void IncrementDeathCount()
        {
            GameSettings.Default.DeathCount++;
        }

        /// <summary>
        /// Adds the blocks coloured in an attempt towards Leonardo Da Vinci.
        /// </summary>
        public void SubmitBlocksColoured(int blocksColoured)
        {
            GameSettings.Default.BlocksColoured += blocksColoured;
        }

        /// <summary>
        /// Awards Picasso when a whole level was coloured.
        /// </summary>
        public void CheckLevelPercentageColoured(int percent)
        {
            if (percent >= 100)
                Award(2);
        }

        /// <summary>
        /// Whether the trophy with this trophy screen index is unlocked.
        /// </summary>
        public bool AchievementUnlocked(int index)
        {
            return GameSettings.Default.TrophiesUnlocked[index];
        }

        /// <summary>
        /// Awards the trophies that rest on the counters, completions and ranks.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            GameSettings settings = GameSettings.Default;
            int completed = 0, aPlusRanks = 0, aRanks = 0, bRanks = 0, cRanks = 0;

            for (int level = 1; level < settings.Rankings.Length; level++)
            {
                Ranking rank = settings.Rankings[level];
                if (rank != Ranking.None)
                    completed++;
                if (rank == Ranking.APlus)
                    aPlusRanks++;
                if (rank <= Ranking.A)
                    aRanks++;
                if (rank <= Ranking.B)
                    bRanks++;
                if (rank <= Ranking.C)
                    cRanks++;
            }

            if (completed > 0)
                Award(0);
            if (settings.BlocksColoured >= BlocksForLeonardo)
                Award(1);
            if (settings.DeathCount >= DeathsForTrapeze)
                Award(3);
            if (aPlusRanks > 0)
                Award(4);
            if (cRanks >= RanksForAmateur)
                Award(5);
            if (bRanks >= RanksForArtist)
                Award(6);
            if (aRanks == settings.Rankings.Length - 1)
                Award(7);
        }

        private void Award(int index)
        {
            if (!BaseGame.IsTrialMode)
                GameSettings.Default.TrophiesUnlocked[index] = true;
        }
    }
}
