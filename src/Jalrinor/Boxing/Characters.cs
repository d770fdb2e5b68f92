/*
 * Gives screen and dialog names their behaviour. Create picks a subclass by name, and any other
 * name gets a plain Character whose hooks do nothing. BoxingUIEpic calls OnShow when a character
 * opens and OnClose when it is dismissed. The subclasses react by quitting, freezing time,
 * toggling panels, building store widgets or filling selectors from the database and the career
 * manager.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrinor.Boxing.Stores;
using Jalrinor.Excel.Json;
using Jalrinor.Plugins;
using Jalrinor.UI;
using Jalrinor.Util;
using UnityEngine;
using CharacterName = Jalrinor.Boxing.BoxingUIEpic.CharacterName;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// A screen or dialog by name; the classes below are those that act when shown or closed.
    /// </summary>
    public class Character
    {
        public readonly string Name;
        /// <summary>
        /// The dialogs opened on this screen, in the order they were opened.
        /// </summary>
        public readonly List<Character> ministers = new List<Character>();

        public Character(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The dialog on top, or null.
        /// </summary>
        public Character minister
        {
            get { return ministers.LastOrDefault(); }
        }

        public virtual void OnShow(object info)
        {
        }

        public virtual void OnClose(object info)
        {
        }

        public static Character Create(string name)
        {
            // Names with no case here get a plain Character, so adding a behaviour means adding a
            // case here.
            switch (name)
            {
                case CharacterName.QuitGame:
                    return new QuitGameCharc(name);
                case CharacterName.GymPause:
                    return new GymPauseCharc(name);
                case CharacterName.GymPauseGuide:
                    return new GymGuideCharc(name);
                case CharacterName.CurrencyBucks:
                case CharacterName.CurrencyCoins:
                    return new CurrencyCharc(name);
                case CharacterName.SelectBoxerQuickPlay:
                case CharacterName.SelectBoxerCareer:
                    return new SelectBoxerCharc(name);
                case CharacterName.BoxerProfile:
                    return new ProfileCharc(name);
                case CharacterName.SelectBoxerCareerLoop:
                case CharacterName.SelectBoxerRank:
                    return new StandingsCharc(name);
                default:
                    return new Character(name);
            }
        }
    }

    public class QuitGameCharc : Character
    {
        public enum RetireType
        {
            Yes,
            MoreGames,
            No
        }

        public QuitGameCharc(string name) : base(name)
        {
        }

        public override void OnClose(object info)
        {
            // Equals on the enum value matches only a boxed RetireType. No, null or any other
            // value just closes the dialog.
            if (RetireType.Yes.Equals(info))
            {
                Application.Quit();
            }
            else if (RetireType.MoreGames.Equals(info))
            {
                Platform.MoreGames();
            }
        }
    }

    /// <summary>
    /// The gym's pause: time stands still while it is shown.
    /// </summary>
    public class GymPauseCharc : Character
    {
        public GymPauseCharc(string name) : base(name)
        {
        }

        public override void OnShow(object info)
        {
            // A time scale of 0 stops everything driven by scaled time until OnClose sets it back
            // to 1.
            Time.timeScale = 0;
        }

        public override void OnClose(object info)
        {
            Time.timeScale = 1;
        }
    }

    public class GymGuideCharc : Character
    {
        public GymGuideCharc(string name) : base(name)
        {
        }

        public override void OnShow(object info)
        {
            GameObjectPool.GetInstance().Find("gymtutorialpanel").active = true;
        }

        public override void OnClose(object info)
        {
            GameObjectPool.GetInstance().Find("gymtutorialpanel").active = false;
        }
    }

    /// <summary>
    /// A currency store: one btn_buycurrency widget per pack of Global.json.
    /// </summary>
    public class CurrencyCharc : Character
    {
        private readonly List<GameObject> widgets = new List<GameObject>();

        public CurrencyCharc(string name) : base(name)
        {
        }

        public override void OnShow(object info)
        {
            // The name decides which table and pack type are used. Any name other than
            // CurrencyBucks gets coins.
            bool bucks = Name == CharacterName.CurrencyBucks;
            float[] counts = GlobalHelper.Numbers(bucks ? "BucksPacks" : "CoinsPacks");
            for (int index = 0; index < counts.Length; index++)
            {
                GameObject widget = new GameObject("btn_buycurrency");
                widget.AddComponent<UIEvent>();
                widget.AddComponent<UIAnchor>();
                CurrencyPack pack = bucks ? (CurrencyPack)new Bucks() : new Coins();
                // NO counts from 1. With BucksPacks {100, 500}, pack 1 holds 100 and pack 2 holds
                // 500.
                pack.NO = index + 1;
                // The float from the global table is truncated to an int.
                pack.Count = (int)counts[index];
                widget.AddComponent<UICurrency>().currency = pack;
                widgets.Add(widget);
            }
        }

        public override void OnClose(object info)
        {
            // Destroys every widget OnShow made for this character.
            widgets.ForEach(widget => Object.Destroy(widget));
        }
    }

    /// <summary>
    /// Fills the two boxer selectors: every boxer in quick play, the player and the next opponent
    /// in a career.
    /// </summary>
    public class SelectBoxerCharc : Character
    {
        public SelectBoxerCharc(string name) : base(name)
        {
        }

        public override void OnShow(object info)
        {
            UIPlayerSelector player1 = GameObjectPool.GetInstance().FindComponent<UIPlayerSelector>("UIPlayer1");
            UIPlayerSelector player2 = GameObjectPool.GetInstance().FindComponent<UIPlayerSelector>("UIPlayer2");
            if (Name == CharacterName.SelectBoxerQuickPlay)
            {
                // In quick play both selectors get the full boxer list.
                List<BoxerInfo> boxers = BoxingSqlite.GetInstance().GetBoxers();
                player1.Fill(boxers, 0);
                player2.Fill(boxers, 1);
            }
            else
            {
                // In a career each selector gets a single choice: the player and the next opponent
                // of the career stored in the select level's parameter.
                CareerManager manager = new CareerManager(BoxingSelectBoxerParam.Get().career);
                player1.Fill(new List<BoxerInfo> { manager.Player() }, 0);
                player2.Fill(new List<BoxerInfo> { manager.NextOpponent() }, 0);
            }
        }
    }

    /// <summary>
    /// The profile shows its entry when it opens.
    /// </summary>
    public class ProfileCharc : Character
    {
        public ProfileCharc(string name) : base(name)
        {
        }

        public override void OnShow(object info)
        {
            // Runs ProfileChoose with the stored index, which clamps it to a valid entry and logs
            // that entry.
            new ProfileChoose(BoxingMem.GetInstance().profileIndex).Execute();
        }
    }

    public class StandingsCharc : Character
    {
        public StandingsCharc(string name) : base(name)
        {
        }

        public override void OnShow(object info)
        {
            // The standings come from the career in the select level's parameter and are logged
            // with ranks counted from 1.
            List<CareerManager.StatInfo> statInfos = new CareerManager(BoxingSelectBoxerParam.Get().career).GetStatInfos();
            for (int index = 0; index < statInfos.Count; index++)
            {
                Debug.Log((index + 1) + ". " + statInfos[index]);
            }
        }
    }
}
