/*
 * Sprays water from a held tool. Each Use launches one physics drop and restarts a timer, and
 * Update shows the attached hose particle effect only while that timer is under 0.1 seconds. The
 * spray therefore shows for as long as Use keeps being called each frame.
 */
using UnityEngine;

public class HoseTool : Tool {

	public GameObject waterDropPrefab;

	GameObject water;
	ParticleSystem waterPS;
	float timeSinceUsed;
	public float hosePressure = 20;
	public float hoseSpread = 5;

	protected override void Start ()
	{
		base.Start ();
		// The effect is spawned once, offset 0.3 on x, and parented to the tool so it follows it.
		water = (GameObject)Instantiate(Resources.Load("ParticleEffects/Hose"), transform.position + new Vector3(0.3f, 0, 0), Quaternion.Euler (new Vector3 (0, 90, 270)));
		waterPS = water.GetComponent<ParticleSystem> ();
		water.transform.localScale = water.transform.localScale.SetX (transform.localScale.x);
		water.transform.parent = transform;
	}

	void Update()
	{
		timeSinceUsed += Time.deltaTime;
		// Emission stops 0.1 seconds after the last Use call.
		waterPS.enableEmission = timeSinceUsed < 0.1f;
		if(holder)
		{
			water.transform.rotation = Quaternion.Euler (new Vector3 (0, holder.facingDirection < 0 ? 90 : 270, 270));
		}
	}

	public override void Use ()
	{
		timeSinceUsed = 0;
		var drop = (GameObject)Instantiate (waterDropPrefab, transform.position + new Vector3(0.5f * -holder.facingDirection, 0, 0), Quaternion.identity);
		// The vertical speed is uniform in plus or minus half of hoseSpread: 5 gives -2.5 to 2.5.
		drop.GetComponent<Rigidbody> ().velocity = new Vector3 (hosePressure * -holder.facingDirection, 
			-hoseSpread/2 + Random.value * hoseSpread,
			0);
		base.Use ();
	}
}
