using UnityEngine;

/// <summary>
/// An object's fire is clamped to flamableMass every frame, and the object is removed from its room
/// when its health runs out.
/// </summary>
public class RoomObject : MonoBehaviour {

	public float health = 20;
	public float fire = 0;
	public float flamableMass = 1;

	GameObject fireGameObject;
	ParticleSystem firePS;
	Material damageFlashMaterial;
	Material originalMaterial;

	public float minFireSize = 50;
	public float maxFireSize = 250;
	public Room room { get; set; }

	private int flashLength = 5;
	private int flashTimer = 0;
	private bool Lit {
		get {
			return fire > 0;
		}
	}
	void Start () {
		fireGameObject  = (GameObject)Instantiate(
			Resources.Load("ParticleEffects/SmallObjectFire"),
			Vector3.zero, 
			Quaternion.Euler(new Vector3(270, 0, 0)));

		firePS = fireGameObject.GetComponent<ParticleSystem>();

		originalMaterial = GetComponent<Renderer>().material;
		damageFlashMaterial = (Material)Resources.Load("Highlighted");
	}
	
	// Update is called once per frame
	void Update () {
		// Burn can push fire past the mass between frames, and this clamp pulls it back.
		fire = Mathf.Clamp(fire, 0, flamableMass);
			
		// Flames show only above 20% of the mass; with mass 1, fire must exceed 0.2.
		firePS.enableEmission = fire/flamableMass > .2f;
		fireGameObject.transform.position = transform.position;
		// This scales fire against the mass. With mass 1, fire 1 gives the full 250.
		firePS.emissionRate = Mathf.Lerp(minFireSize, maxFireSize, fire/flamableMass);

		// The flash is counted in frames, not seconds.
		if (flashTimer > 0) {
			flashTimer -= 1;
			if (flashTimer == 0) {
				GetComponent<Renderer>().material = originalMaterial;
			}
		}
	}

	public bool Extinguish(float amount) {
		if (Lit) {
			fire -= amount;
			if (fire <= 0) {
				fire = 0;
			}
			return true;
		} 

		// Water on an unlit object goes to its room instead, which requires room to have been set
		// by Room's trigger.
		return room.Extinguish(amount, true);
	}

	public void Burn(float amount) {
		fire += amount;
	}

	public bool CanAcceptMoreFire() {
		return Lit && fire < flamableMass;
	}

	public bool CanAcceptIgnition() {
		return !Lit;
	}

	/*
	 * Remove this object from the room it belongs in, kill its fire, remove its fire with it, and destroy itself.
	 */
	public void Die() {
		fire = 0;
		firePS.emissionRate = 0;
		Destroy(fireGameObject);
		room.roomObjects.Remove(gameObject);
		Destroy(gameObject);
	}

	/*
	 * Visually flash and then reduce health until negative, and die.
	 */
	public void Damage(float damage) {
		GetComponent<Renderer>().material = damageFlashMaterial;
		flashTimer = flashLength;
		health -= damage;
		if (health <= 0) {
			Die();
		}
	}
}
