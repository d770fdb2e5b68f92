using UnityEngine;
using CharacterName = Jalrinor.Boxing.BoxingUIEpic.CharacterName;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// BoxingSelectBoxer's start: the ring gallery or the final stats in quick play, the boxers
    /// of the next bout in a career, the standings after a career bout.
    /// </summary>
    public class SelectBoxerStart : MonoBehaviour
    {
        void Start()
        {
            BoxingSelectBoxerParam param = BoxingSelectBoxerParam.Get();
            switch (param.sceneType)
            {
                case SceneType.QuickPlay:
                    BoxingUIEpic.GetInstance().Usurp(param.result == MatchState.MatchResult.NONE ? CharacterName.SelectScene : CharacterName.SelectBoxerFinalStats);
                    break;
                case SceneType.Career:
                    BoxingUIEpic.GetInstance().Usurp(CharacterName.SelectBoxerCareer);
                    break;
                case SceneType.CareerLoop:
                    BoxingUIEpic.GetInstance().Usurp(CharacterName.SelectBoxerCareerLoop);
                    break;
            }
        }
    }
}
