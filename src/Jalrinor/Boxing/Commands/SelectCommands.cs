/*
 * Commands of the selection screens: stepping through rings, round settings and each corner's
 * boxer, buying a locked boxer, and starting or leaving a bout. The steppers change shared state
 * in place: the gallery's currentIndex and the BoxingSelectBoxerParam. SelectBoxerNext then
 * completes that parameter with both boxers and the ring and loads BoxingPlaying. Objects are
 * reached by name through GameObjectPool, so those names must exist in the loaded level.
 */
using Jalrinor.Boxing.Stores;
using Jalrinor.Excel.Json;
using Jalrinor.Util;
using UnityEngine;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// Back to the main menu level.
    /// </summary>
    public class SelectSceneBack : AbsCommand
    {
        public override void Execute()
        {
            BoxingSceneParam.Load("BoxingMainMenu", null);
        }
    }

    /// <summary>
    /// The ring gallery's next or previous ring.
    /// </summary>
    public class SelectSceneNext : AbsCommand
    {
        private readonly bool next;

        public SelectSceneNext(bool next)
        {
            this.next = next;
        }

        public override void Execute()
        {
            UIGallery gallery = GameObjectPool.GetInstance().FindComponent<UIGallery>("scene_uigallery");
            SceneAdapter adapter = GameObjectPool.GetInstance().FindComponent<SceneAdapter>("Scene");
            // Steps stop at the ends instead of wrapping: with 3 rings, next from index 2 stays at
            // 2, and previous from 0 stays at 0.
            gallery.currentIndex = Mathf.Clamp(gallery.currentIndex + (next ? 1 : -1), 0, adapter.Count - 1);
            Scene scene = adapter.GetItem(gallery.currentIndex);
            // A locked ring is only noted in the log; the index still moves onto it.
            Debug.Log("Ring: " + scene.Name + (scene.Locked ? " (locked)" : ""));
        }
    }

    public class RoundCountNext : AbsCommand
    {
        private readonly bool more;

        public RoundCountNext(bool more)
        {
            this.more = more;
        }

        public override void Execute()
        {
            BoxingSelectBoxerParam param = BoxingSelectBoxerParam.Get();
            // The limits come from GlobalHelper, and a step past either one is clamped back, so
            // pressing beyond the maximum leaves the count unchanged.
            param.rounds = Mathf.Clamp(param.rounds + (more ? 1 : -1), (int)GlobalHelper.Number("RoundCountMin"), (int)GlobalHelper.Number("RoundCountMax"));
            Debug.Log("Rounds: " + param.rounds);
        }
    }

    public class RoundTimeNext : AbsCommand
    {
        private readonly bool more;

        public RoundTimeNext(bool more)
        {
            this.more = more;
        }

        public override void Execute()
        {
            BoxingSelectBoxerParam param = BoxingSelectBoxerParam.Get();
            int step = (int)GlobalHelper.Number("RoundTimeStep");
            // The value moves by RoundTimeStep seconds and is clamped: with a step of 30 and a
            // maximum of 180, 180 stays 180 and 170 becomes 180.
            param.roundTime = Mathf.Clamp(param.roundTime + (more ? step : -step), (int)GlobalHelper.Number("RoundTimeMin"), (int)GlobalHelper.Number("RoundTimeMax"));
            Debug.Log("Round time: " + param.roundTime + " s");
        }
    }

    /// <summary>
    /// A boxer selector's previous or next boxer.
    /// </summary>
    public class PlayerNext : AbsCommand
    {
        private readonly string selector;
        private readonly bool next;

        public PlayerNext(string selector, bool next)
        {
            this.selector = selector;
            this.next = next;
        }

        public override void Execute()
        {
            // The selector is found by the object name it was given, so the corner subclasses
            // below only fix that name and a direction.
            GameObjectPool.GetInstance().FindComponent<UIPlayerSelector>(selector).Next(next);
        }
    }

    /// <summary>
    /// These have no parameters, so Commander.Execute(Type) can build them with
    /// Activator.CreateInstance.
    /// </summary>
    public class Player1Left : PlayerNext
    {
        public Player1Left() : base("UIPlayer1", false)
        {
        }
    }

    public class Player1Right : PlayerNext
    {
        public Player1Right() : base("UIPlayer1", true)
        {
        }
    }

    public class Player2Left : PlayerNext
    {
        public Player2Left() : base("UIPlayer2", false)
        {
        }
    }

    public class Player2Right : PlayerNext
    {
        public Player2Right() : base("UIPlayer2", true)
        {
        }
    }

    public class BoxerLocked : AbsCommand
    {
        private readonly int selector;

        public BoxerLocked(int selector)
        {
            this.selector = selector;
        }

        public override void Execute()
        {
            // The corner number forms the object name: 2 finds UIPlayer2.
            SelectBoxerNext.BoxerLocked(GameObjectPool.GetInstance().FindComponent<UIPlayerSelector>("UIPlayer" + selector).Current());
        }
    }

    /// <summary>
    /// The chosen boxers and ring into the bout's parameter, then the bout.
    /// </summary>
    public class SelectBoxerNext : AbsCommand
    {
        public override void Execute()
        {
            GameObjectPool pool = GameObjectPool.GetInstance();
            BoxingSelectBoxerParam param = BoxingSelectBoxerParam.Get();
            param.boxer1 = pool.FindComponent<UIPlayerSelector>("UIPlayer1").Current();
            param.boxer2 = pool.FindComponent<UIPlayerSelector>("UIPlayer2").Current();
            param.scene = pool.FindComponent<SceneAdapter>("Scene").GetItem(pool.FindComponent<UIGallery>("scene_uigallery").currentIndex);
            // SelectBoxerStart shows the final stats only when result is not NONE, so any earlier
            // result is cleared here.
            param.result = MatchState.MatchResult.NONE;
            BoxingSceneParam.Load("BoxingPlaying", param);
        }

        /// <summary>
        /// Buys a locked boxer for its price in bucks when the balance allows.
        /// </summary>
        public static void BoxerLocked(BoxerInfo boxerInfo)
        {
            Boxer boxer = boxerInfo.boxer;
            // Locked is tested first, so an unlocked boxer costs nothing; Pay takes the bucks, or
            // posts NotEnough and returns false.
            if (boxer.Locked && BucksPayment.Pay(boxer.Price, "BoxerLocked"))
            {
                boxer.Locked = false;
                // Only Boxer's fields are written, to the table named after the row's own class.
                BoxingSqlite.GetInstance().Update<Boxer>(boxer);
                Debug.Log(boxer.Name + " unlocked");
            }
        }
    }

    public class FinalStatsBack : SelectSceneBack
    {
    }

    public class FinalStatsFightAgain : AbsCommand
    {
        public override void Execute()
        {
            // The last bout's boxers, ring and rounds are reused; only the result is cleared, as
            // SelectBoxerNext does.
            BoxingSelectBoxerParam param = BoxingSelectBoxerParam.Get();
            param.result = MatchState.MatchResult.NONE;
            BoxingSceneParam.Load("BoxingPlaying", param);
        }
    }
}
