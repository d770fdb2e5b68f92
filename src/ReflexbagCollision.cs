/*
 * Gives its object a collision handler that responds to nothing.
 */
using UnityEngine;

public class ReflexbagCollision : MonoBehaviour
{
	void OnCollisionEnter(Collision collision)
	{
	}
}
