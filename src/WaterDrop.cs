using UnityEngine;

public class WaterDrop : MonoBehaviour {

	private Room currentRoom = null;
	public float extinguishRate = .1f;

	void OnCollisionEnter(Collision collision) {
		GameObject other = collision.gameObject;
		RoomObject ro = other.GetComponent<RoomObject>();

		//The water drop is hitting something
		if (ro != null && ro.fire > 0) {
			if (ro.Extinguish(extinguishRate)) {
				Die();
			}
		} else if ((1 << other.gameObject.layer & NOT_EXTINGUISH_ROOM_MASK) == 0) {
			//Extinguish the current room
			if (currentRoom != null) {
				currentRoom.Extinguish(extinguishRate);
			}
			Die();
		} else {
			//We hit an ignored layer, just pass through it
			Physics.IgnoreCollision(GetComponent<Collider>(), other.GetComponent<Collider>(), true);
		}
	}

	/// <summary>
	/// Set from Room's trigger; the last room entered wins.
	/// </summary>
	public void InRoom(Room room) {
		currentRoom = room;
	}

	private void Die() {
		Instantiate(
			Resources.Load("ParticleEffects/Steam"),
			transform.position,
			Quaternion.identity);
		Destroy(gameObject);
	}	

	//We do not extinguish if we hit these layers
	private static int NOT_EXTINGUISH_ROOM_MASK = (1 << 10) | (1 << 12) | (1 << 13);
}
