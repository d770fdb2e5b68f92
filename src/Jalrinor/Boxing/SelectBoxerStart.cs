using Jalrinor.Util;
using UnityEngine;
using CharacterName = Jalrinor.Boxing.BoxingUIEpic.CharacterName;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// BoxingSelectBoxer's start: the ring gallery (at the last bout's ring) or the final stats in
    /// quick play, the boxers of the next bout in a career, the standings after a career bout.
    /// </summary>
    public class SelectBoxerStart : MonoBehaviour
    {
        void Start()
        {
            BoxingSelectBoxerParam param = BoxingSelectBoxerParam.Get();
            if (param.scene != null)
            {
                GameObjectPool.GetInstance().FindComponent<UIGallery>("scene_uigallery").currentIndex = BoxingSqlite.GetInstance().GetScenes().FindIndex(scene => scene.UID == param.scene.UID);
            }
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
