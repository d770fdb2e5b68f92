/*
 * Keeps a stack of full screens. The current one is potentate, screens covered by Usurp wait in
 * beneath, and each screen keeps its own list of dialogs. Usurp pushes the current screen and
 * shows a new one. Suppress closes the top screen and brings back the one beneath it. Assist and
 * Retire open and close dialogs on the current screen only. The single instance is the component
 * that last ran Awake.
 */
using System;
using System.Collections.Generic;
using Jalrinor.UI;
using UnityEngine;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// The level's screens: the one in charge (potentate) with its dialogs, and those beneath it.
    /// </summary>
    public class BoxingUIEpic : MonoBehaviour
    {
        /// <summary>
        /// Names used both for Character.Create and for finding a screen or dialog.
        /// </summary>
        public static class CharacterName
        {
            public const string MainMenu = "MainMenu";
            public const string CareerMap = "CareerMap";
            public const string CareerDone = "CareerDone";
            public const string Achieve = "Achieve";
            public const string Limited = "Limited";
            public const string QuitGame = "QuitGame";
            public const string Options = "Options";
            public const string Credits = "Credits";
            public const string Help = "Help";
            public const string DailyBonus = "DailyBonus";
            public const string Shop = "Shop";
            public const string VideoReward = "VideoReward";
            public const string CurrencyBucks = "CurrencyBucks";
            public const string CurrencyCoins = "CurrencyCoins";
            public const string Energy = "Energy";
            public const string EnergyGuide = "EnergyGuide";
            public const string SelectScene = "SelectScene";
            public const string SelectBoxerQuickPlay = "SelectBoxerQuickPlay";
            public const string SelectBoxerCareer = "SelectBoxerCareer";
            public const string SelectBoxerCareerLoop = "SelectBoxerCareerLoop";
            public const string SelectBoxerRank = "SelectBoxerRank";
            public const string SelectBoxerFinalStats = "SelectBoxerFinalStats";
            public const string BoxerProfile = "BoxerProfile";
            public const string BoxerChoose = "BoxerChoose";
            public const string BoxerGym = "BoxerGym";
            public const string Skill = "Skill";
            public const string RagePunch = "RagePunch";
            public const string SkillLocked = "SkillLocked";
            public const string Gym = "Gym";
            public const string GymPause = "GymPause";
            public const string GymPauseGuide = "GymPauseGuide";
            public const string NotificationGuide = "NotificationGuide";
            public const string Playing = "Playing";
            public const string PlayingPause = "PlayingPause";
        }

        private static BoxingUIEpic instance;

        public Character potentate;
        private readonly List<Character> beneath = new List<Character>();

        void Awake()
        {
            // The last object to wake replaces the instance. GetInstance returns null before any
            // Awake has run.
            instance = this;
        }

        public static BoxingUIEpic GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// The fade has no frames here, so the callback hears at once that it finished.
        /// </summary>
        public static void RunUICommand(string target, string command, Action<UICommandState> callback)
        {
            callback(UICommandState.OnF);
        }

        public void Usurp(string name)
        {
            if (potentate != null)
            {
                // The covered screen is kept without OnClose, so it keeps its dialogs and can come
                // back when Suppress is called.
                beneath.Add(potentate);
            }
            potentate = Character.Create(name);
            potentate.OnShow(null);
        }

        public void Suppress()
        {
            // With nothing beneath, the call does nothing, so the bottom screen can never be
            // removed this way.
            if (potentate != null && beneath.Count > 0)
            {
                potentate.OnClose(null);
                // The restored screen does not get OnShow again.
                potentate = beneath[beneath.Count - 1];
                beneath.RemoveAt(beneath.Count - 1);
            }
        }

        public void Suppress(string name)
        {
            if (potentate != null && potentate.Name == name)
            {
                Suppress();
            }
            else
            {
                // A covered screen removed this way gets no OnClose.
                beneath.RemoveAll(character => character.Name == name);
            }
        }

        public void Assist(string name)
        {
            Assist(name, null);
        }

        public void Assist(string name, object info)
        {
            Character minister = Character.Create(name);
            // Needs a current screen: with potentate null this line throws NullReferenceException.
            potentate.ministers.Add(minister);
            minister.OnShow(info);
        }

        public void Retire(string name)
        {
            Retire(name, null);
        }

        public void Retire(string name, object info)
        {
            // Only the first dialog with this name is found, and nothing happens when there is
            // none or no screen is current.
            Character minister = potentate == null ? null : potentate.ministers.Find(character => character.Name == name);
            if (minister != null)
            {
                potentate.ministers.Remove(minister);
                minister.OnClose(info);
            }
        }
    }
}
