using UnityEngine;

public class ParticleManager
{
    private static ParticleManager instance;

    public static ParticleManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ParticleManager();
        }
        return instance;
    }

    /// <summary>
    /// Instantiates the prefab at the position and destroys it after the given seconds.
    /// </summary>
    public void Play(string path, Vector3 position, float seconds)
    {
        GameObject particle = (GameObject)Object.Instantiate(Resources.Load(path));
        particle.transform.position = position;
        Object.Destroy(particle, seconds);
    }
}
