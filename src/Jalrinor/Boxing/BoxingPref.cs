using System;
using System.IO;
using Jalrinor.Excel.Json;
using LitJson;
using UnityEngine;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// The player's flags and counters, kept as JSON beside boxing.db from one run to the next.
    /// </summary>
    public class BoxingPref
    {
        private static BoxingPref instance;

        public int energyMax = (int)GlobalHelper.Number("EnergyMax");
        public int energyCurrent = (int)GlobalHelper.Number("EnergyMax");
        public bool energyOn;
        public bool energyOpened;
        public bool notificationOn;
        public bool tutorialNotification;
        public bool tutorialPlaying = true;
        public bool tutorialGymMain = true;
        public bool tutorialRewarded;
        public bool skillLocked = true;
        public bool gymOnce;
        public bool playedOnce;
        public int playedCount;
        /// <summary>
        /// The daily bonus due next (0 to 6) and the day the last one was taken.
        /// </summary>
        public int dailyBonusDay;
        public DateTime dailyBonusTaken;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "BoxingPref.json"); }
        }

        public static BoxingPref GetInstance()
        {
            if (instance == null)
            {
                instance = File.Exists(FilePath) ? JsonMapper.ToObject<BoxingPref>(File.ReadAllText(FilePath)) : new BoxingPref();
            }
            return instance;
        }

        /// <summary>
        /// Written when the game ends, as the engine writes its preferences.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonMapper.ToJson(GetInstance()));
        }

        /// <summary>
        /// Spends one energy when there is one.
        /// </summary>
        public static bool DecreaseEnergy()
        {
            if (GetInstance().energyCurrent > 0)
            {
                GetInstance().energyCurrent--;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// This run's choices on the screens.
    /// </summary>
    public class BoxingMem
    {
        private static BoxingMem instance;

        public bool showCareer;
        public int careerIndex;
        public int profileIndex;
        public int continentIndex;
        public int helpPage;
        public string shopTab = "Rings";

        public static BoxingMem GetInstance()
        {
            if (instance == null)
            {
                instance = new BoxingMem();
            }
            return instance;
        }
    }
}
