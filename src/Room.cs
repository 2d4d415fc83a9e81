/*
 * Tracks how much a room is burning and drives its light, particle effects and damage from that
 * level. Each frame Update pushes burnRate worth of fire into the room's objects, or into the
 * room's own pool when no object can take it, then picks one of three bands from Fire. Objects
 * join roomObjects through OnTriggerEnter, and water drops entering the room call Extinguish,
 * which drains the pool before any object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Room : MonoBehaviour {

	public Color safeStartColor;
	public Color safeEndColor;
	public Color warningStartColor;
	public Color warningEndColor;
	public Color dangerColor;

	GameObject floorFire, roofFire, smoke, ashes;
	ParticleSystem floorFirePS, roofFirePS, smokePS, ashesPS;

	/// <summary>
	/// The room's own fire pool, which grows only when no object can take more fire; Update clamps
	/// it to 0 through fireTolerance.
	/// </summary>
	public float fire = 0f;

	public float fireDamage = 33f;
	public float fireDamageLite = 5f;
	public float maxGlowAlpha = .75f;
	public float citizenKillThreshold = 50;
	public float playerKillThreshold  = 90;

	public List<GameObject> roomObjects = new List<GameObject>();
	private float totalMassInRoom {
		get {
			return roomObjects.Select(obj => obj.GetComponent<RoomObject>().flamableMass).Sum();
		}
	}

	private float totalMassOnFire {
		get { 
			return roomObjects.Select(obj => obj.GetComponent<RoomObject>().fire).Sum();
		}
	}
	/// <summary>
	/// Sums all fire over all capacity, with the pool adding fireTolerance of capacity. Two objects
	/// of mass 1 burning at 1 with a full pool of 50 give (2 + 50) / (2 + 50) = 1; an empty room
	/// with fire 25 gives 25 / 50 = 0.5.
	/// </summary>
	public float FirePercent {
		get {
			return (totalMassOnFire + fire) / (totalMassInRoom + fireTolerance);
		}
	}
	public int Fire {
		get {
			// Truncates, so 0.899 reads as 89 and stays below a playerKillThreshold of 90.
			return (int)(FirePercent * 100);
		}
	}
	void Start () {

		// Replaces the inspector value with a random rate from 0.2 to 1, so rooms burn at
		// different speeds.
		burnRate = Random.value * 0.8f + 0.2f;

		// Each effect spawns at the room's centre shifted by a fraction of its height, rotated 270
		// degrees about X, and is fitted to the room's x scale.
		floorFire  = (GameObject)Instantiate(
			Resources.Load("ParticleEffects/SquareFireVersion2"),
			transform.position + Vector3.down * transform.localScale.y/2, 
			Quaternion.Euler(new Vector3(270, 0, 0)));
		floorFirePS = floorFire.GetComponent<ParticleSystem>();
		floorFire.transform.localScale = MathHelper.SetX(floorFire.transform.localScale, transform.localScale.x);
		floorFirePS.enableEmission = false;

		roofFire  = (GameObject)Instantiate(
			Resources.Load("ParticleEffects/SquareRoofFire"),
			transform.position + Vector3.up * transform.localScale.y/2, 
			Quaternion.Euler(new Vector3(270, 0, 0)));
		roofFirePS = roofFire.GetComponent<ParticleSystem>();
		roofFire.transform.localScale = MathHelper.SetX(roofFire.transform.localScale, transform.localScale.x);
		roofFirePS.enableEmission = false;

		smoke  = (GameObject)Instantiate(
			Resources.Load("ParticleEffects/SquareSmoke"),
			transform.position + Vector3.down * transform.localScale.y/4, 
			Quaternion.Euler(new Vector3(270, 0, 0)));
		smokePS = smoke.GetComponent<ParticleSystem>();
		smoke.transform.localScale = MathHelper.SetX(smoke.transform.localScale, transform.localScale.x);

		smokeLight  = (GameObject)Instantiate(
			Resources.Load("ParticleEffects/SquareSmokeLight"),
			transform.position + Vector3.down * transform.localScale.y/4, 
			Quaternion.Euler(new Vector3(270, 0, 0)));
		smokeLightPS = smokeLight.GetComponent<ParticleSystem>();
		smokeLight.transform.localScale = MathHelper.SetX(smokeLight.transform.localScale, transform.localScale.x);


		ashes  = (GameObject)Instantiate(
			Resources.Load("ParticleEffects/Ashes"),
			transform.position + Vector3.down * transform.localScale.y/3, 
			Quaternion.Euler(new Vector3(270, 0, 0)));
		ashesPS = ashes.GetComponent<ParticleSystem>();
		ashes.transform.localScale = MathHelper.SetX(ashes.transform.localScale, transform.localScale.x);
	}


	GameObject smokeLight;
	ParticleSystem smokeLightPS;

	// Update is called once per frame
	void Update () {
		Color lightColor;
		// Fire is an int, but the float threshold makes the division fractional: Fire 25 with a
		// threshold of 50 lerps halfway.
		if (Fire < citizenKillThreshold) {
			lightColor = Color.Lerp(safeStartColor, safeEndColor, (Fire) / citizenKillThreshold);
			floorFirePS.enableEmission = false;
			roofFirePS.enableEmission = false;
			smokePS.enableEmission = false;
			smokeLightPS.enableEmission = false;
			ashesPS.emissionRate = 5 + 50 * FirePercent;

		} else if (Fire < playerKillThreshold) {
			// With thresholds 50 and 90, Fire 70 gives 20 / 40 = 0.5, so the floor fire emits 50 +
			// 450 * 0.5 = 275 at the default rates.
			float percent = (Fire - citizenKillThreshold) / (playerKillThreshold - citizenKillThreshold);
			lightColor = Color.Lerp(warningStartColor, warningEndColor, percent);
			floorFirePS.enableEmission = true;
			roofFirePS.enableEmission = false;

			ashesPS.enableEmission = false;
			floorFirePS.emissionRate = floorFireLowEmissionRate + (floorFireHighEmissionRate - floorFireLowEmissionRate) * percent;
			smokePS.enableEmission = false;
			smokeLightPS.enableEmission = true;
			smokeLightPS.emissionRate = 50 * FirePercent;

		} else {
			lightColor = dangerColor;

			floorFirePS.enableEmission = true;
			roofFirePS.enableEmission = true;
			smokeLightPS.enableEmission = false;
			ashesPS.enableEmission = false;

			smokePS.enableEmission = true;
			smokePS.emissionRate = 90;
		}



		gameObject.GetComponentInChildren<Light>().color = lightColor;

		// Picks the lit object with spare capacity that MathHelper.MinValue selects by its fire,
		// so flames spread across burning objects; if there is none, the first unlit object is
		// ignited.
		var target = MathHelper.MinValue(roomObjects.FindAll(obj => obj.GetComponent<RoomObject>().CanAcceptMoreFire()), obj =>  obj.GetComponent<RoomObject>().fire);
		if (target == null) {
			target = roomObjects.Find(obj => obj.GetComponent<RoomObject>().CanAcceptIgnition());
		}

		if (target != null) {
			target.GetComponent<RoomObject>().Burn(burnRate * Time.deltaTime);
		} else {
			// Reached only when the room is empty or every object is lit and full.
			fire += burnRate * Time.deltaTime;
		}

		fire = Mathf.Clamp(fire, 0, fireTolerance);
	}

	public float burnRate = 1;
	public float floorFireLowEmissionRate = 50;
	public float floorFireHighEmissionRate = 500;
	/// <summary>
	/// Runs per physics step for each collider inside, hence fixedDeltaTime. Players take light
	/// damage strictly between the thresholds and full damage strictly above playerKillThreshold,
	/// so at exactly either threshold they take none.
	/// </summary>
	void OnTriggerStay(Collider other) {
		var player = other.gameObject.GetComponent<Player>();
		if (player != null) {

			//If we are between the range, and the player is still here
			if (Fire > citizenKillThreshold && Fire < playerKillThreshold) {
				player.Damage(fireDamageLite * Time.fixedDeltaTime);
			}

			//If the room's fire is over the threshold, deal full damage
			if (Fire > playerKillThreshold) {
				player.Damage(fireDamage * Time.fixedDeltaTime);
			}
		}

		var citizen = other.gameObject.GetComponent<Citizen>();
		if (citizen != null && Fire > citizenKillThreshold) {
			citizen.Damage(fireDamage * Time.fixedDeltaTime);
		}
	}

	/*
	 * Handles collisions with waterdrops and registers anything in the room that comes in
	 */
	void OnTriggerEnter(Collider other) {
		//Water details
		var drop = other.gameObject.GetComponent<WaterDrop>();
		if (drop != null) {
			drop.InRoom(this);
		}

		//Maintaining the room's total list of objects
		var rObject = other.gameObject.GetComponent<RoomObject>();
		// Takes the object off the list of its previous room, so an object crossing rooms counts
		// toward one room's sums.
		if (rObject != null) {
			if (rObject.room != null) {
				rObject.room.roomObjects.Remove(other.gameObject);
			}
			roomObjects.Add(other.gameObject);
			rObject.room = this;
		}
	}

	public float fireTolerance = 50;
	/// <summary>
	/// Drains the pool first; once it reaches zero, the whole amount, not just the remainder, also
	/// goes to the first burning object. That object has fire above zero, so its Extinguish takes
	/// its lit branch and does not call back here.
	/// </summary>
	public bool Extinguish(float amount, bool fromRoomObject = false) {
		fire -= amount;
		if (fire <= 0) {
			var targetToReduce = roomObjects.Find(obj => obj.GetComponent<RoomObject>().fire > 0);
			if (targetToReduce != null) {
				targetToReduce.GetComponent<RoomObject>().Extinguish(amount);
			}
			fire = 0;
		}
		return true;
	}

	void ExtinguishAll() {
		foreach(var roomObject in roomObjects) {
			// An unlit object forwards the amount to Room.Extinguish, which passes it on to a
			// burning object.
			roomObject.GetComponent<RoomObject>().Extinguish(100000);
		}
		fire = 0;
	}

	/*
	 * Put out everything in the room and stop all effects on a game over.
	 */
	public void GameOver() {
		ExtinguishAll();
		// With burnRate at zero, Update adds no more fire.
		burnRate = 0f;
		ashesPS.enableEmission = false;
		floorFirePS.enableEmission = false;
		roofFirePS.enableEmission = false;
		smokeLightPS.enableEmission = false;
		ashesPS.enableEmission = false;
		smokePS.enableEmission = false;
	}
}
