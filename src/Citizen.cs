/*
 * A citizen that can also be carried as a Tool. Rescue and Die both make a holder release it,
 * report to LevelController and play a clip at the main camera's position. Rescue then destroys
 * the citizen directly, while Die hands off to base.Die. Start turns it to a random angle about z.
 */
using UnityEngine;

[RequireComponent(typeof(Tool))]
public class Citizen : Damagable {
	
	public AudioClip deathClip;
	public AudioClip saveClip;

	public override void Start()
	{
		base.Start();
		transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
	}

	public void Rescue()
	{
		//drop it if in hand
		Tool tool = GetComponent<Tool>();
		if(tool.isHeld)
		{
			tool.SetReleased();
		}
		
		LevelController.instance.ReportCitizenSave();
		AudioSource.PlayClipAtPoint(saveClip, Camera.main.transform.position);
		Destroy(this.gameObject);
	}
	
	public override void Die()
	{
		//drop it if in hand
		Tool tool = GetComponent<Tool>();
		if(tool.isHeld)
		{
			tool.SetReleased();
		}
		
		LevelController.instance.ReportCitizenDeath();
		
		AudioSource.PlayClipAtPoint(deathClip, Camera.main.transform.position);
		
		// base.Die destroys the GameObject, so the report and the sound have to happen before this
		// call.
		base.Die();
	}
}
