/*
 * Handles the axe swing. Perform plays the holder's swing animation and finds the nearest
 * RoomObject within a 0.5-unit sphere placed one unit away, on the side opposite
 * holder.facingDirection. It damages that object by 10 and pushes it away. Update counts down the
 * cooldown that a hit sets, and Perform returns early while the cooldown is positive.
 */
using UnityEngine;

public class AxeTool : Tool {

	#region implemented abstract members of Tool

	public float swingDelay = 0.6f;
	
	Vector3 reach;
	float swingCoolDown;
	void Update()
	{
		if(swingCoolDown > 0)
		{
			swingCoolDown -= Time.deltaTime;
		}
	}
	
	protected override void Perform(Player owner)
	{
		if(swingCoolDown > 0)
		{
			return;
		}
		
		holder.animator.SetTrigger("Swing");
		
		// With facingDirection 1 this is (-1,0,0), so both the overlap probe and the push point
		// along negative x.
		reach = new Vector3(1 * -holder.facingDirection, 0 ,0);
		
		RoomObject target = null;
		
		Collider[] colliders = Physics.OverlapSphere(transform.position + reach, 0.5f);
		
		foreach (var col in colliders)
		{
			var obj = col.GetComponent<RoomObject>();
			if (obj != null)
			{
				if (target == null)
				{
					target = obj;
				}
				else if (Vector3.Distance(col.transform.position, transform.position) <
				         Vector3.Distance(target.transform.position, transform.position))
				{
					target = obj;
				}
			}
		}
		
		if (target != null)
		{
			target.Damage(10f);
			target.gameObject.GetComponent<Rigidbody>().AddForce(reach * 2000);
			// The cooldown starts only when something is hit, so after a miss the next swing is
			// allowed at once.
			swingCoolDown += swingDelay;
		}
	}

	#endregion
}
