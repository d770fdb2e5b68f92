/*
 * Plays the sandbag sound effect whenever something hits this object.
 */
using UnityEngine;

public class SandbagCollision : MonoBehaviour
{
	void OnCollisionEnter(Collision collision)
	{
		SoundManager.GetInstance().PlayEffect ("fx_sandbag");
	}	
}
