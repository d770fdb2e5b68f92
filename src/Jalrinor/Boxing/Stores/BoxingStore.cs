using System;
using Jalrinor.Events;
using Jalrinor.Excel.Json;
using Jalrinor.Stores;

namespace Jalrinor.Boxing.Stores
{
    /// <summary>
    /// The player's money, kept in the database: currency 1 is bucks, any other coins.
    /// </summary>
    public class BoxingStore
    {
        private static BoxingStore instance;

        public static BoxingStore GetInstance()
        {
            if (instance == null)
            {
                instance = new BoxingStore();
            }
            return instance;
        }

        public int GetCurrency(int currency)
        {
            Player player = BoxingSqlite.GetInstance().GetPlayer();
            return currency == 1 ? player.Bucks : player.Coins;
        }

        public void DecreaseCurrency(int currency, int count)
        {
            if (currency == 1)
            {
                BoxingSqlite.GetInstance().DecreaseBucks(count);
            }
            else
            {
                BoxingSqlite.GetInstance().IncreaseCoins(-count);
            }
        }
    }

    /// <summary>
    /// Pays the price in bucks for the item when the balance allows; else posts NotEnough.
    /// </summary>
    public static class BucksPayment
    {
        public static bool Pay(int price, string item)
        {
            if (BoxingSqlite.GetInstance().GetBucks() < price)
            {
                StoreEvent storeEvent = new StoreEvent();
                storeEvent.storeEventType = StoreEventType.NotEnough;
                storeEvent.value = "Bucks";
                storeEvent.pid = item;
                EventManager.GetInstance().Post<StoreEvent>(storeEvent);
                return false;
            }
            BoxingSqlite.GetInstance().DecreaseBucks(price);
            SoundManager.GetInstance().PlayEffect("fx_purchased");
            FlurryLoggerUtils.GetInstance().Consume("Bucks", price, item);
            return true;
        }
    }

    /// <summary>
    /// A pack of a currency store: its number and how much it holds.
    /// </summary>
    public class CurrencyPack
    {
        public int NO;
        public int Count;
    }

    public class Bucks : CurrencyPack
    {
    }

    public class Coins : CurrencyPack
    {
    }

    /// <summary>
    /// The limited-time offer: its product on the platform, on sale for some hours from the run's
    /// first look at it.
    /// </summary>
    public class LTOffer
    {
        private static LTOffer offer;

        public int product;
        public DateTime ends;

        public static LTOffer Get()
        {
            if (offer == null)
            {
                offer = new LTOffer();
                offer.product = (int)GlobalHelper.Number("LimitedOfferProduct");
                offer.ends = DateTime.Now.AddHours(GlobalHelper.Number("LimitedOfferHours"));
            }
            return offer;
        }
    }
}
