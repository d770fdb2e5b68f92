/*
 * Holds the commands behind the boxer, gym, profile, nation, name and tutorial buttons. Most
 * commands read the Player row, change it and save it through BoxingSqlite. Several keep a
 * browsing index in BoxingMem: the profile entry and the continent. These indexes are clamped or
 * wrapped on every use, so the step commands can move them freely. Moving to another level always
 * goes through BoxingSceneParam.Load with a parameter holding the scene type.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrinor.Boxing.Stores;
using Jalrinor.Excel.Json;
using Jalrinor.UI;
using Jalrinor.Util;
using UnityEngine;
using CharacterName = Jalrinor.Boxing.BoxingUIEpic.CharacterName;

namespace Jalrinor.Boxing
{
    public class BoxerTraining : AbsCommand
    {
        private readonly GymExercise.ExerciseType exercise;

        public BoxerTraining(GymExercise.ExerciseType exercise)
        {
            this.exercise = exercise;
        }

        public override void Execute()
        {
            BoxingBoxerSceneParam param = new BoxingBoxerSceneParam();
            param.sceneType = SceneType.Gym;
            param.exercise = exercise;
            // The exercise travels in the parameter, so the gym level knows which exercise to run.
            BoxingSceneParam.Load("BoxingGym", param);
        }
    }

    /// <summary>
    /// After the exercise: its experience goes to the player, then back to the gym screen.
    /// </summary>
    public class GymNext : AbsCommand
    {
        public override void Execute()
        {
            // The exercise is found through the ExerciseAdapter on "_UI" and is disabled before
            // its experience is paid out.
            GymExercise exercise = GameObjectPool.GetInstance().FindComponent<ExerciseAdapter>("_UI").gymExercise;
            exercise.Enable = false;
            Player player = BoxingSqlite.GetInstance().GetPlayer();
            // Experience is added to a freshly read row and then saved, so each call pays this
            // exercise's Exp once.
            player.Exp += exercise.Exp;
            BoxingSqlite.GetInstance().Update<Player>(player);
            Debug.Log("Experience +" + exercise.Exp + ": " + player.Exp);
            BoxingBoxerSceneParam param = new BoxingBoxerSceneParam();
            param.sceneType = SceneType.Gym;
            // Goes back with a Gym parameter that has no exercise set.
            BoxingSceneParam.Load("BoxingBoxer", param);
        }
    }

    public class GymHome : PlayingHome
    {
    }

    public class BoxerBack : SelectSceneBack
    {
    }

    public class NotificationShow : AbsCommand
    {
        private readonly bool on;

        public NotificationShow(bool on)
        {
            this.on = on;
        }

        public override void Execute()
        {
            BoxingPref.GetInstance().notificationOn = on;
        }
    }

    /// <summary>
    /// The profile's entry: 0 the player, then the boxers in order.
    /// </summary>
    public class ProfileChoose : AbsCommand
    {
        private readonly int index;

        public ProfileChoose(int index)
        {
            this.index = index;
        }

        public override void Execute()
        {
            List<BoxerInfo> boxers = BoxingSqlite.GetInstance().GetBoxers();
            // The player goes in at index 0, so the boxers' indexes each move up by one.
            boxers.Insert(0, BoxingSqlite.GetInstance().GetPlayerInfo());
            // With 5 boxers there are 6 entries: 7 clamps to 5 and -1 clamps to 0. The clamped
            // value is stored back so the next step starts from it.
            BoxingMem.GetInstance().profileIndex = Mathf.Clamp(index, 0, boxers.Count - 1);
            Boxer boxer = boxers[BoxingMem.GetInstance().profileIndex].boxer;
            Debug.Log("Profile: " + boxer.Name + " W" + boxer.Win + " L" + boxer.Lose + " D" + boxer.Draw + " KO" + boxer.KO);
        }
    }

    public class ProfileLast : ProfileChoose
    {
        /// <summary>
        /// The index is read when the command is built, not when Execute runs.
        /// </summary>
        public ProfileLast() : base(BoxingMem.GetInstance().profileIndex - 1)
        {
        }
    }

    public class ProfileNext : ProfileChoose
    {
        public ProfileNext() : base(BoxingMem.GetInstance().profileIndex + 1)
        {
        }
    }

    /// <summary>
    /// addexp01 to addexp05: experience bought with bucks, at the prices of Global.json.
    /// </summary>
    public class BoxerPaymentTraining : AbsCommand
    {
        private readonly int offer;

        public BoxerPaymentTraining(string name)
        {
            // The last character picks the offer: "addexp03" gives '3' - '1' = 2, the third price
            // and experience. A character below '1' gives a negative index, which throws.
            offer = name[name.Length - 1] - '1';
        }

        public override void Execute()
        {
            // Experience is only given when Pay returns true.
            if (BucksPayment.Pay((int)GlobalHelper.Numbers("TrainingBucks")[offer], "Training"))
            {
                Player player = BoxingSqlite.GetInstance().GetPlayer();
                player.Exp += (int)GlobalHelper.Numbers("TrainingExp")[offer];
                BoxingSqlite.GetInstance().Update<Player>(player);
                Debug.Log("Experience: " + player.Exp);
            }
        }
    }

    /// <summary>
    /// The nation panel shows the nations of one continent at a time.
    /// </summary>
    public class ChooseNation : AbsCommand
    {
        public override void Execute()
        {
            GameObjectPool.GetInstance().Find("flagpanel01").active = true;
            List<Nations> shown = Shown();
            // Assumes the continent has at least one nation, since shown[0] is read.
            Debug.Log("Continent: " + shown[0].Continent + ": " + string.Join(", ", shown.Select(nation => nation.Name)));
        }

        /// <summary>
        /// The nations of the panel's continent; the continent index goes round the list.
        /// </summary>
        public static List<Nations> Shown()
        {
            List<Nations> nations = BoxingSqlite.GetInstance().GetNations();
            List<string> continents = nations.Select(nation => nation.Continent).Distinct().ToList();
            BoxingMem mem = BoxingMem.GetInstance();
            // Wraps the index in both directions. With 5 continents, -1 becomes 4 and 5 becomes 0.
            // With no nations at all, Count is 0 and the modulo throws DivideByZeroException.
            mem.continentIndex = (mem.continentIndex % continents.Count + continents.Count) % continents.Count;
            return nations.Where(nation => nation.Continent == continents[mem.continentIndex]).ToList();
        }
    }

    public class ContinentLast : ChooseNation
    {
        public override void Execute()
        {
            // The index is changed before base.Execute, so Shown wraps it and shows the new
            // continent.
            BoxingMem.GetInstance().continentIndex--;
            base.Execute();
        }
    }

    public class ContinentNext : ChooseNation
    {
        public override void Execute()
        {
            BoxingMem.GetInstance().continentIndex++;
            base.Execute();
        }
    }

    /// <summary>
    /// The player's nation (null: the first the panel shows), saved; the panel closes.
    /// </summary>
    public class NewNation : AbsCommand
    {
        private readonly Nations nation;

        public NewNation(Nations nation)
        {
            this.nation = nation;
        }

        public override void Execute()
        {
            // Falls back to the first nation of the continent the panel is currently on.
            Nations chosen = nation ?? ChooseNation.Shown()[0];
            Player player = BoxingSqlite.GetInstance().GetPlayer();
            player.Nation = chosen.UID;
            BoxingSqlite.GetInstance().Update<Player>(player);
            GameObjectPool.GetInstance().Find("flagpanel01").active = false;
            Debug.Log("Nation: " + chosen.Name);
        }
    }

    public class ChooseName : AbsCommand
    {
        public override void Execute()
        {
            GameObjectPool.GetInstance().Find("name10").active = true;
        }
    }

    /// <summary>
    /// The name typed is saved on the player, and the profile shows with its tutorial button.
    /// </summary>
    public class InitPlayerInfoDone : AbsCommand
    {
        public override void Execute()
        {
            Player player = BoxingSqlite.GetInstance().GetPlayer();
            // The name is the text of the "name10" label, stored as typed.
            player.Name = GameObjectPool.GetInstance().FindComponent<UILabel>("name10").text;
            BoxingSqlite.GetInstance().Update<Player>(player);
            // Saving first means the profile screen, whose OnShow reads the database, already
            // shows the new name.
            BoxingUIEpic.GetInstance().Usurp(CharacterName.BoxerProfile);
            GameObjectPool.GetInstance().Find("pr_next").active = true;
            Debug.Log("Welcome, " + player.Name);
        }
    }

    public class TutorialGiftShow : AbsCommand
    {
        private readonly bool show;

        public TutorialGiftShow(bool show)
        {
            this.show = show;
        }

        public override void Execute()
        {
            GameObjectPool.GetInstance().Find("btn_tutorialgift").active = show;
        }
    }

    /// <summary>
    /// The tutorial gift, once.
    /// </summary>
    public class TutorialReward : AbsCommand
    {
        private readonly UIEvent uiEvent;

        public TutorialReward(UIEvent uiEvent)
        {
            this.uiEvent = uiEvent;
        }

        public override void Execute()
        {
            if (!BoxingPref.GetInstance().tutorialRewarded)
            {
                // The flag is set before the bucks are added, so the gift is only paid while the
                // preference is false.
                BoxingPref.GetInstance().tutorialRewarded = true;
                int gift = (int)GlobalHelper.Number("TutorialGiftBucks");
                BoxingSqlite.GetInstance().IncreaseBucks(gift);
                CurrencyAnim.CurrencyAnimEvent.Post(uiEvent, "Bucks", gift);
            }
        }
    }
}
