using UnityEngine;

public class OxygenTool : Tool {
	public float healingRadius = 10f;
	public float inflationRate = 100f;
	public HealingSphere HealingSpherePrefab;

	HealingSphere HealingSphere;

	protected override void Start() {
		base.Start ();
		// The sphere is a separate object, not a child, so its position is copied each frame in
		// Update.
		HealingSphere = Instantiate (HealingSpherePrefab);
		HealingSphere.maxRadius = healingRadius;
	}

	void Update() {
		if (!isBroken) {
			HealingSphere.transform.position = transform.position;
			// Shrinks at half the inflation rate, so using the tool every frame grows the sphere
			// net while idling deflates it; Clamp keeps it between 0 and maxRadius.
			HealingSphere.healingRadius -= Time.deltaTime * inflationRate * .5f;
			HealingSphere.healingRadius = Mathf.Clamp(HealingSphere.healingRadius, 0, HealingSphere.maxRadius);
		}
	}

	public override void Use() {
		// Both growth and shrink scale by the frame time, so the rate holds at any frame rate.
		HealingSphere.healingRadius += Time.deltaTime * inflationRate;
		HealingSphere.healingRadius = Mathf.Clamp(HealingSphere.healingRadius, 0, HealingSphere.maxRadius);
		base.Use();
	}

	public override void Kill() {
		// The separately created sphere must be killed too or it would stay in the scene.
		HealingSphere.Kill ();
		base.Kill ();
	}

	public override void SetReleased() {
		base.SetReleased ();
	}
}
