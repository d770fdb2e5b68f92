using UnityEngine;
using CharacterName = Jalrinor.Boxing.BoxingUIEpic.CharacterName;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// BoxingBoxer's start: the gym, or the profile; a player with no name yet chooses one first
    /// and is shown the tutorial gift.
    /// </summary>
    public class BoxerStart : MonoBehaviour
    {
        void Start()
        {
            BoxingBoxerSceneParam param = BoxingSceneParam.Get("BoxingBoxer") as BoxingBoxerSceneParam;
            bool newPlayer = string.IsNullOrEmpty(BoxingSqlite.GetInstance().GetPlayer().Name);
            if (param.sceneType == SceneType.Gym)
            {
                BoxingUIEpic.GetInstance().Usurp(CharacterName.BoxerGym);
            }
            else
            {
                BoxingUIEpic.GetInstance().Usurp(newPlayer ? CharacterName.BoxerChoose : CharacterName.BoxerProfile);
            }
            if (newPlayer && !BoxingPref.GetInstance().tutorialRewarded)
            {
                Commander.GetInstance().Execute(new TutorialGiftShow(true));
            }
        }
    }
}
