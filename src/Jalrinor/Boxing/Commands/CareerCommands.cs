/*
 * Holds the career map and standings commands. The chosen career is an index in BoxingMem that is
 * used to pick from GetCareers. Playing a career sends it to BoxingSelectBoxer, where the next
 * bout or the standings are shown. After the standings, SelectBoxerRankNext either returns to
 * career selection or finishes the career. A won final marks the career Win and unlocks the next
 * career in the list.
 */
using System.Collections.Generic;
using Jalrinor.UI;
using UnityEngine;
using CharacterName = Jalrinor.Boxing.BoxingUIEpic.CharacterName;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// The career map's next or previous career.
    /// </summary>
    public class CareerNext : AbsCommand
    {
        private readonly bool next;

        public CareerNext(bool next)
        {
            this.next = next;
        }

        public override void Execute()
        {
            List<Career> careers = BoxingSqlite.GetInstance().GetCareers();
            BoxingMem mem = BoxingMem.GetInstance();
            // Clamped rather than wrapped: with 4 careers, next from index 3 stays at 3.
            mem.careerIndex = Mathf.Clamp(mem.careerIndex + (next ? 1 : -1), 0, careers.Count - 1);
            Debug.Log("Career: " + careers[mem.careerIndex].Name + " (" + careers[mem.careerIndex].State + ")");
        }
    }

    /// <summary>
    /// The chosen career's next bout, or its standings once it is all done.
    /// </summary>
    public class CareerPlay : AbsCommand
    {
        public override void Execute()
        {
            Career career = BoxingSqlite.GetInstance().GetCareers()[BoxingMem.GetInstance().careerIndex];
            // An Unavailable career does nothing when played.
            if (career.State != CareerManager.CareerState.Unavailable)
            {
                BoxingSelectBoxerParam param = new BoxingSelectBoxerParam();
                // A career whose matches are all done opens in its CareerLoop state, which shows
                // the standings, rather than its next bout.
                param.sceneType = new CareerManager(career).IsAllDone() ? SceneType.CareerLoop : SceneType.Career;
                param.career = career;
                BoxingSceneParam.Load("BoxingSelectBoxer", param);
            }
        }
    }

    public class SelectBoxerRankBack : AbsCommand
    {
        public override void Execute()
        {
            // Tells the main menu to show the career map when it loads. No scene parameter is
            // passed.
            BoxingMem.GetInstance().showCareer = true;
            BoxingSceneParam.Load("BoxingMainMenu", null);
        }
    }

    /// <summary>
    /// After the standings: the career's end, where a won final makes the career Win and opens
    /// the next one; else the next bout.
    /// </summary>
    public class SelectBoxerRankNext : AbsCommand
    {
        public SelectBoxerRankNext(UIEvent uiEvent)
        {
        }

        public override void Execute()
        {
            BoxingSelectBoxerParam param = BoxingSelectBoxerParam.Get();
            CareerManager manager = new CareerManager(param.career);
            // While bouts remain, the select level switches to the next career bout.
            if (!manager.IsAllDone())
            {
                param.sceneType = SceneType.Career;
                BoxingUIEpic.GetInstance().Usurp(CharacterName.SelectBoxerCareer);
                return;
            }
            // Only a played final with the player ranked first counts as a win. Every finished
            // career still ends by opening CareerDone.
            if (manager.IsFinalDone() && manager.PlayerRank() == 1)
            {
                List<Career> careers = BoxingSqlite.GetInstance().GetCareers();
                int index = careers.FindIndex(career => career.UID == param.career.UID);
                param.career.State = CareerManager.CareerState.Win;
                BoxingSqlite.GetInstance().Update<Career>(param.career);
                // Only an Unavailable next career is unlocked, so a career already Available or
                // Win keeps its state.
                if (index + 1 < careers.Count && careers[index + 1].State == CareerManager.CareerState.Unavailable)
                {
                    careers[index + 1].State = CareerManager.CareerState.Available;
                    BoxingSqlite.GetInstance().Update<Career>(careers[index + 1]);
                }
            }
            Debug.Log("Career done: rank " + manager.PlayerRank());
            BoxingUIEpic.GetInstance().Assist(CharacterName.CareerDone);
        }
    }
}
