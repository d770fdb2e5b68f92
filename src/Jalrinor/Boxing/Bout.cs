/*
 * Runs one bout of the playing level and records its result. Start reads the bout parameter,
 * starts the game timer for the whole bout and subscribes to hits and game events. Each hit counts
 * for one boxer while fighting is true. The TimeUp event ends scoring and sets the result. A
 * career bout also updates and saves the career. Both modes then go back to BoxingSelectBoxer with
 * the same parameter.
 */
using Jalrinor.Events;
using Jalrinor.Util;
using UnityEngine;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// BoxingPlaying's start and rules: the clock runs rounds x round time, each punch landed
    /// while the fight is on counts for the boxer who threw it, and more punches win at the end.
    /// </summary>
    public class Bout : MonoBehaviour
    {
        public bool fighting;
        /// <summary>
        /// Index 0 counts boxer1's landed punches and index 1 counts boxer2's.
        /// </summary>
        private readonly int[] punches = new int[2];
        private BoxingSelectBoxerParam param;

        void Start()
        {
            // The cast with `as` gives null when the stored parameter is of another type, and the
            // later param accesses would then throw.
            param = BoxingSceneParam.Get("BoxingPlaying") as BoxingSelectBoxerParam;
            EventManager.GetInstance().Register<CollisionTrigger.CollisionEvent>(OnPunch);
            EventManager.GetInstance().Register<GameEvent>(OnGameEvent);
            BoxingUIEpic.GetInstance().Usurp(BoxingUIEpic.CharacterName.Playing);
            Timer timer = GameObjectPool.GetInstance().FindComponent<Timer>("_TimerGame");
            // The timer holds the whole bout, not one round: 3 rounds of 60 s start it at 180 s.
            timer.timeLeft = param.rounds * param.roundTime;
            timer.isRunning = true;
            fighting = true;
            Debug.Log(param.boxer1.Name + " vs " + param.boxer2.Name + ", " + param.rounds + " x " + param.roundTime + " s, " + param.scene.Name);
        }

        void OnDestroy()
        {
            // Unsubscribing here stops the event manager from calling a destroyed Bout.
            EventManager.GetInstance().Unregister<CollisionTrigger.CollisionEvent>(OnPunch);
            EventManager.GetInstance().Unregister<GameEvent>(OnGameEvent);
        }

        private void OnPunch(CollisionTrigger.CollisionEvent collisionEvent)
        {
            if (fighting)
            {
                // The part hit belongs to one boxer, so the punch is the other one's.
                punches[collisionEvent.gameObject.transform.root.name == "Boxer2" ? 0 : 1]++;
                Debug.Log("Punches landed " + punches[0] + " - " + punches[1]);
            }
        }

        private void OnGameEvent(GameEvent gameEvent)
        {
            if (gameEvent.type != GameEvent.GameEventType.TimeUp)
            {
                return;
            }
            // Once this is false, hits that arrive after time is up no longer change the score.
            fighting = false;
            // The result is seen from boxer1: 12 to 9 is Win, 9 to 12 is Lose, and 10 to 10 is
            // Draw.
            param.result = punches[0] > punches[1] ? MatchState.MatchResult.Win
                : punches[0] < punches[1] ? MatchState.MatchResult.Lose : MatchState.MatchResult.Draw;
            Debug.Log("Time! " + param.boxer1.Name + " " + punches[0] + " - " + punches[1] + " " + param.boxer2.Name);
            if (param.sceneType != SceneType.QuickPlay)
            {
                CareerManager manager = new CareerManager(param.career);
                int player = manager.PlayerIndex();
                int opponent = manager.NextOpponentIndex(param.boxer2);
                bool win = param.result == MatchState.MatchResult.Win;
                // League bouts go through Fight until IsMatchDone is true. After that, the bout is
                // scored as a final with only the win flag.
                if (!manager.IsMatchDone())
                {
                    manager.Fight(player, opponent, param.result, 0, 0);
                }
                else
                {
                    manager.FightFinals(player, opponent, win, 0, 0);
                }
                manager.LoopForPlayer(win);
                // The manager's state is only persisted here, after both the bout and
                // LoopForPlayer have changed it.
                BoxingSqlite.GetInstance().Update(manager);
                // Sends the select level to its CareerLoop state once the career has advanced.
                param.sceneType = SceneType.CareerLoop;
            }
            BoxingSceneParam.Load("BoxingSelectBoxer", param);
        }
    }
}
