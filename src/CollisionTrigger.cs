/*
 * Turns forearm contacts on this body part into hit events and particle effects. On a low system
 * level the collider is made a trigger so contacts arrive through OnTriggerEnter, and a static
 * timestamp shared by all instances allows one hit per 0.3 seconds.
 */
using UnityEngine;
using Jalrinor.Events;

public class CollisionTrigger : MonoBehaviour
{
	void Awake ()
	{
		if(!SysInfoManager.SysLevelHigh)
		{
			GetComponent<Collider> ().isTrigger = true;
		}
	}

	/// <summary>
	/// Shared by every instance, so two body parts struck within 0.3 seconds count once.
	/// </summary>
	static float sLastLandedTime;

	void OnTriggerEnter (Collider collision)
	{
		float curTime = Time.time;
		if(curTime - sLastLandedTime > 0.3f)
		{
			if(collision.gameObject.name.Equals("Bip001 L Forearm") ||collision.gameObject.name.Equals("Bip001 R Forearm"))//手臂
			{
				sLastLandedTime = curTime;

				CollisionEvent collisionEvent = new CollisionEvent ();
				collisionEvent.gameObject = gameObject;
				EventManager.GetInstance().Post<CollisionEvent> (collisionEvent);

				float p = Random.value;
				if(p < 0.8f)//汗水
				{
					Vector3 position = collision.gameObject.transform.position;
					ParticleManager.GetInstance().Play("Particles/sweat", position, 0.6f);
				}
				p = Random.value;
				if(p < 0.75f && name.Equals("Bip001 Head"))//血
				{
					Vector3 position = collision.gameObject.transform.position;
					ParticleManager.GetInstance().Play("Particles/blood01", position, 0.6f);
				}
			}
		}
	}

	public class CollisionEvent : IEvent
	{
		public GameObject gameObject;
		public Collision collision;

	}

}
