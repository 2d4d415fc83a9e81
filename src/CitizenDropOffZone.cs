/*
 * Calls Rescue on any Citizen whose collider enters this trigger and ignores every other collider.
 */
using UnityEngine;

public class CitizenDropOffZone : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		Citizen citizen = other.gameObject.GetComponent<Citizen>();
		
		if(citizen != null)
		{
			citizen.Rescue();
		}
	}
}
