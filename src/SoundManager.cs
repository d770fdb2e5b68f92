using UnityEngine;

/// <summary>
/// Music and sound effects; effects stay silent while sound is off.
/// </summary>
public class SoundManager
{
    private static SoundManager instance;

    public bool musicOn = true;
    public bool soundOn = true;

    public static SoundManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SoundManager();
        }
        return instance;
    }

    public void PlayEffect(string effect)
    {
        if (soundOn)
        {
            Resources.Load("Sounds/" + effect);
            Debug.Log("Sound " + effect);
        }
    }
}
