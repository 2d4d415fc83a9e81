/*
 * Stands in for a downed Player so that another player can carry them. While nobody holds it, a
 * 10-second timer runs down, and then the whole GameObject is destroyed. Update keeps the owner at
 * half scale every frame. Revive restores full scale, clears downed, sets health to 100 and
 * removes only this component.
 */
using UnityEngine;

public class DownedPlayerTool : Tool {

	Player owner;
	
	float playerDeathTimer;
	protected override void Start()
	{
		base.Start();
		playerDeathTimer = 10f;
		
		owner = GetComponentInParent<Player>();
	}

	void Update()
	{
		owner.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		if (!isHeld)
		{
			playerDeathTimer -= Time.deltaTime;
		}
	
		if(playerDeathTimer <= 0)
		{
			KillPlayer();
		}
	}
	
	public override void SetReleased()
	{
		base.SetReleased();
		
		//reset player uprightness
		transform.rotation = Quaternion.Euler(MathHelper.SetZ(transform.rotation.eulerAngles, 0));
	}

	public void Revive()
	{
		owner.transform.localScale = new Vector3(1f,1f,1f);
		owner.downed = false;
		owner.health = 100;
		Destroy(this);
	}

	public void KillPlayer()
	{
		Destroy(this.gameObject);
	}
}
