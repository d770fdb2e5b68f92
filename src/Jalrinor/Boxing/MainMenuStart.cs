using UnityEngine;
using CharacterName = Jalrinor.Boxing.BoxingUIEpic.CharacterName;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// BoxingMainMenu's start: the main menu, with the career map over it when asked for once.
    /// </summary>
    public class MainMenuStart : MonoBehaviour
    {
        void Start()
        {
            BoxingUIEpic.GetInstance().Usurp(CharacterName.MainMenu);
            if (BoxingMem.GetInstance().showCareer)
            {
                BoxingMem.GetInstance().showCareer = false;
                BoxingUIEpic.GetInstance().Usurp(CharacterName.CareerMap);
            }
        }
    }
}
