/*
 * A healing area that works each frame while its radius is positive. It scales itself to
 * healingRadius and looks at every Damagable inside that radius, reviving a downed Player or
 * adding healRate to anything with health above zero. Kill marks the sphere broken. After that the
 * radius shrinks by 0.5 per frame and the object is destroyed once the radius reaches zero.
 */
using UnityEngine;

public class HealingSphere : MonoBehaviour {

	public float healingRadius;
	
	public float maxRadius = 10;
	public float healRate = 0.5f;
	
	public float transparency;
	public float maxTransparency = 0.5f;
	
	public bool isBroken;
	
	void Start () {
	
	}
	
	void Update () {
		if(isBroken)
		{
			healingRadius -= 0.5f;
		}
		// An unbroken sphere with zero radius does nothing at all.
		if(healingRadius <= 0)
		{
			if(isBroken)
				Destroy(gameObject);
			return;
		}
		
		transform.localScale = new Vector3(1,1,1) * healingRadius;
		
		var colliders = Physics.OverlapSphere(transform.position, healingRadius);
		
		foreach (var col in colliders) {
			
			var damagable = col.GetComponent<Damagable>();
			if (damagable != null)
			{
				//heal
				var player = damagable as Player;
				// A downed player is revived rather than healed, and this frame gives them no
				// healRate.
				if(player != null && player.downed)
				{
					player.downedPlayer.Revive();
				}
				else if (damagable.health > 0)
				{
					damagable.Heal(healRate);
				}
			}
		}
		
	}
	
	public void Kill()
	{
		isBroken = true;
	}
}
