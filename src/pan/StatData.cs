using System;

namespace pan
{
    /// <summary>
    /// Stat file: stats need to be added both by ID and by AchievementID without duplicates!
    /// </summary>
    [Serializable]
    public class StatData
    {
        public string id; //The stat ID, used to address stats (e.g. "how many gems were collected");
        public string steamStatID; //the stat id registered on steam;
        public string steamAchievementID; //this will be used if quantityToUnlock to unlocks achievement
        public int currentQuantity; //current quantity of this stat made;
        public int quantityToUnlock = 1000; //default value just to setup

        public void UpdateStat()
        {
            UpdateStat(1);
        }

        public void UpdateStat(int q)
        {
            currentQuantity += q;

            // The unlock is sent as progress 100 through the current platform.
            if (currentQuantity >= quantityToUnlock)
            {
                PlatformManager.UnlockAchievement(steamAchievementID, 100);
            }
        }
    }
}
