/*
 * Holds the main menu commands: the daily bonus, help paging, shop tabs, rating, more games and
 * limited-offer purchases. The daily bonus state lives in BoxingPref, which stores the day due and
 * the date it was last taken. Paging and tab choices are kept in BoxingMem. Store actions are
 * passed straight to Platform.
 */
using System;
using Jalrinor.Boxing.Stores;
using Jalrinor.Excel.Json;
using Jalrinor.Plugins;
using Jalrinor.UI;
using UnityEngine;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// A day's coins, when it is the day due and none was taken today; without a day, the due
    /// one and the dialog closes.
    /// </summary>
    public class DailyBonusReward : AbsCommand
    {
        private readonly UIEvent uiEvent;
        private readonly int day;
        private readonly bool close;

        public DailyBonusReward(UIEvent uiEvent, int day)
        {
            this.uiEvent = uiEvent;
            this.day = day;
        }

        /// <summary>
        /// Uses the day currently due, with no widget to animate from, and closes the dialog
        /// afterwards.
        /// </summary>
        public DailyBonusReward() : this(null, BoxingPref.GetInstance().dailyBonusDay)
        {
            close = true;
        }

        public override void Execute()
        {
            BoxingPref pref = BoxingPref.GetInstance();
            // Pays only when the button's day is the one due and the bonus has not been taken
            // today. For example, day 2 pays when the due day is 2 and the last take was before
            // today.
            if (day == pref.dailyBonusDay && pref.dailyBonusTaken != DateTime.Today)
            {
                int coins = (int)GlobalHelper.Numbers("DailyBonusCoins")[day];
                pref.dailyBonusTaken = DateTime.Today;
                // The due day cycles through seven days: after day 6 comes day 0.
                pref.dailyBonusDay = (day + 1) % 7;
                BoxingSqlite.GetInstance().IncreaseCoins(coins);
                CurrencyAnim.CurrencyAnimEvent.Post(uiEvent, "Coins", coins);
            }
            if (close)
            {
                BoxingUIEpic.GetInstance().Retire(BoxingUIEpic.CharacterName.DailyBonus);
            }
        }
    }

    public class HelpNext : AbsCommand
    {
        private readonly bool next;

        public HelpNext(bool next)
        {
            this.next = next;
        }

        public override void Execute()
        {
            BoxingMem mem = BoxingMem.GetInstance();
            // Clamped to between 0 and HelpPages - 1, and logged counting from 1.
            mem.helpPage = Mathf.Clamp(mem.helpPage + (next ? 1 : -1), 0, (int)GlobalHelper.Number("HelpPages") - 1);
            Debug.Log("Help page " + (mem.helpPage + 1));
        }
    }

    public class Rate : AbsCommand
    {
        public override void Execute()
        {
            Platform.Rate();
        }
    }

    public class MoreGames : AbsCommand
    {
        public override void Execute()
        {
            Platform.MoreGames();
        }
    }

    public class ShopRings : AbsCommand
    {
        public override void Execute()
        {
            BoxingMem.GetInstance().shopTab = "Rings";
            Debug.Log("Shop: Rings");
        }
    }

    public class ShopSpecials : AbsCommand
    {
        public override void Execute()
        {
            BoxingMem.GetInstance().shopTab = "Specials";
            Debug.Log("Shop: Specials");
        }
    }

    public class LimitedBuy : AbsCommand
    {
        private readonly LTOffer offer;

        public LimitedBuy(LTOffer offer)
        {
            this.offer = offer;
        }

        public override void Execute()
        {
            // The purchase is started through Platform with the offer's product.
            Platform.Purchase(offer.product);
        }
    }
}
