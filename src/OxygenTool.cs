/*
 * Drives a healing sphere that Start instantiates separately, without a parent. While the tool is
 * not broken, Update moves the sphere onto the tool and shrinks its radius at half the inflation
 * rate. Use grows it at the full rate. Both are clamped to 0 to maxRadius.
 */
using UnityEngine;

public class OxygenTool : Tool {
	public float healingRadius = 10f;
	public float inflationRate = 100f;
	public HealingSphere HealingSpherePrefab;

	HealingSphere healingSphere;

	protected override void Start() {
		base.Start ();
		healingSphere = Instantiate (HealingSpherePrefab);
		healingSphere.maxRadius = healingRadius;
	}

	void Update() {
		if (!isBroken) {
			healingSphere.transform.position = transform.position;
			healingSphere.healingRadius -= Time.deltaTime * inflationRate * .5f;
			healingSphere.healingRadius = Mathf.Clamp(healingSphere.healingRadius, 0, healingSphere.maxRadius);
		}
	}

	public override void Use() {
		// Both growth and shrink scale by the frame time, so the rate holds at any frame rate.
		healingSphere.healingRadius += Time.deltaTime * inflationRate;
		// With Use held every frame the net growth is inflationRate / 2: 100 gives 50 per second,
		// reaching a radius of 10 in 0.2 seconds.
		healingSphere.healingRadius = Mathf.Clamp(healingSphere.healingRadius, 0, healingSphere.maxRadius);
		base.Use();
	}

	public override void Kill() {
		// The sphere is not a child of the tool, so it must be killed explicitly.
		healingSphere.Kill ();
		base.Kill ();
	}

	public override void SetReleased() {
		base.SetReleased ();
	}
}
