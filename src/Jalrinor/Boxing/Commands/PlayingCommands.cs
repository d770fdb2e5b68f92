/*
 * Commands for the bout in progress: pausing and resuming, leaving, restarting, and switching
 * music or sound. PlayingPause and PlayingFight set the shared pieces: the time scale, the clock
 * on _TimerGame, the fighting flag of the Bout on _UI, and the pause panel. PlayingContinue runs
 * both to resume. Leaving and restarting set the time scale back to 1 before the level load.
 */
using Jalrinor.Util;
using UnityEngine;
using CharacterName = Jalrinor.Boxing.BoxingUIEpic.CharacterName;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// Pausing stops time and the clock; the panel shows when asked.
    /// </summary>
    public class PlayingPause : AbsCommand
    {
        private readonly bool pause;
        private readonly bool panel;

        public PlayingPause(bool pause, bool panel)
        {
            this.pause = pause;
            this.panel = panel;
        }

        public override void Execute()
        {
            // Unity's time scale is global, and at 0 frame time reads as zero, so movement and
            // animation driven by it stand still.
            Time.timeScale = pause ? 0 : 1;
            // The clock's own flag is set too, so Timer.Update skips the countdown whatever the
            // time scale is.
            GameObjectPool.GetInstance().FindComponent<Timer>("_TimerGame").isRunning = !pause;
            // With panel false the screen is left as it is; with panel true, pausing shows the
            // pause screen and resuming takes it down.
            if (panel && pause)
            {
                BoxingUIEpic.GetInstance().Usurp(CharacterName.PlayingPause);
            }
            else if (panel)
            {
                BoxingUIEpic.GetInstance().Suppress(CharacterName.PlayingPause);
            }
        }
    }

    /// <summary>
    /// Punches count only while the fight is on; the bell rings when asked.
    /// </summary>
    public class PlayingFight : AbsCommand
    {
        private readonly bool fight;
        private readonly bool bell;

        public PlayingFight(bool fight, bool bell)
        {
            this.fight = fight;
            this.bell = bell;
        }

        public override void Execute()
        {
            GameObjectPool.GetInstance().FindComponent<Bout>("_UI").fighting = fight;
            if (bell)
            {
                SoundManager.GetInstance().PlayEffect("fx_bell");
            }
        }
    }

    public class PlayingContinue : AbsCommand
    {
        public override void Execute()
        {
            // Time, the clock and the panel are restored first, then the fight flag comes back
            // with the bell.
            new PlayingPause(false, true).Execute();
            new PlayingFight(true, true).Execute();
        }
    }

    /// <summary>
    /// Drops the bout for the main menu.
    /// </summary>
    public class PlayingHome : SelectSceneBack
    {
        public override void Execute()
        {
            // The time scale carries over level loads, so a bout left while paused would open the
            // menu with time still stopped.
            Time.timeScale = 1;
            base.Execute();
        }
    }

    public class PlayingRestart : AbsCommand
    {
        public override void Execute()
        {
            // The bout reloads with its current parameter, so the same boxers, ring and settings
            // fight again.
            Time.timeScale = 1;
            BoxingSceneParam.Load("BoxingPlaying", BoxingSceneParam.Get("BoxingPlaying"));
        }
    }

    public class PlayingPauseMusic : AbsCommand
    {
        public override void Execute()
        {
            SoundManager.GetInstance().musicOn = !SoundManager.GetInstance().musicOn;
            Debug.Log("Music " + (SoundManager.GetInstance().musicOn ? "on" : "off"));
        }
    }

    public class PlayingPauseSound : AbsCommand
    {
        public override void Execute()
        {
            SoundManager.GetInstance().soundOn = !SoundManager.GetInstance().soundOn;
            Debug.Log("Sound " + (SoundManager.GetInstance().soundOn ? "on" : "off"));
        }
    }
}
