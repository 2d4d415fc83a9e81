/*
 * Holds health and draws an on-screen health bar. Damage lowers health, calls Die once health
 * reaches zero or below, and restarts the visibility and damage timers that Update counts down.
 * While the visibility timer is positive, OnGUI draws the bar above the collider. A recent hit
 * makes the bar briefly larger and lays a fading white flash over it. Start records the health
 * that healthPercentage divides by, so subclasses that override Start must call base.Start.
 */
using UnityEngine;

public class Damagable : MonoBehaviour {
	
	public Texture whiteTexture;

	public float health = 1f;
	
	public float fireResistance = 90;

	public float healthPercentage {
		get {
			// startingHealth stays zero until Start runs, so before that the ratio is infinite for
			// positive health.
			return health / startingHealth;
		}
	}
	
	public float healthBarWidth = 70;
	
	public Color healthBarColor = Color.red;
	
	private float startingHealth;

	public Vector2 heatlhBarOffset;

	public float visibleCountdown = 4.0f;
	float visibleTimer;
	
	public float damageCountdown = 0.4f;
	float damageTimer;

	public virtual void Start()
	{
		startingHealth = health;
	}
	
	public virtual void Update()
	{
		// Below a quarter of starting health the timer is reset every frame, so the bar stays on
		// screen for good.
		if(healthPercentage < 0.25)
		{
			visibleTimer = visibleCountdown;
		}
		
		if(visibleTimer > 0)
		{
			visibleTimer -= Time.deltaTime;
		}
		
		if (damageTimer > 0)
		{
			damageTimer -= Time.deltaTime;
		}
	}
	
	public virtual void Die()
	{
		Destroy(this.gameObject);
	}
	
	public void Damage(float damage)
	{
		visibleTimer = visibleCountdown;

		// The flash restarts only after the previous one has finished, so hits less than
		// damageCountdown apart do not extend it.
		if (damageTimer <= 0)
		{
			damageTimer = damageCountdown;
		}

		health -= damage;
		if(health <= 0)
		{
			Die();
		}
	}

	public void OnGUI()
	{
		if (visibleTimer <= 0)
		{
			return;
		}
		
		Vector3 adjustedPosition = MathHelper.SetY(transform.position, transform.position.y + GetComponent<Collider>().bounds.extents.y + 0.5f);
		Vector3 screenPos = Camera.main.WorldToScreenPoint(
			adjustedPosition
			);
		// GUI coordinates grow downward while screen coordinates grow upward, so y is flipped
		// here.
		screenPos.y = Screen.height - screenPos.y;

		var damageValue = Mathf.Clamp01(damageTimer / damageCountdown);
		// Right after a hit damageValue is 1, which makes the bar 30% larger: the default width 70
		// becomes 91 and the height 10 becomes 13.
		var sizeModifier = 1.0f + 0.3f * damageValue;
		float finalHealthBarWidth = healthBarWidth * sizeModifier;
		float finalHealthBarHeight = 10 * sizeModifier;
		float borderSize = 2;

		screenPos.x = screenPos.x - finalHealthBarWidth / 2;
		screenPos.y = screenPos.y - finalHealthBarHeight / 2;

		screenPos = screenPos + new Vector3(heatlhBarOffset.x, heatlhBarOffset.y, 0);

		var borderRect = new Rect(screenPos.x, screenPos.y, finalHealthBarWidth, finalHealthBarHeight);
		var insideRect = new Rect(screenPos.x + borderSize, screenPos.y + borderSize, finalHealthBarWidth - borderSize * 2, finalHealthBarHeight - borderSize * 2);

		var healthRect = new Rect(insideRect.xMin, insideRect.yMin, insideRect.width * Mathf.Clamp01(healthPercentage), insideRect.height);

		GUI.color = Color.white;

		GUI.DrawTexture (borderRect, whiteTexture);

		GUI.color = Color.black;

		GUI.DrawTexture(insideRect, whiteTexture);

		GUI.color = healthBarColor;

		GUI.DrawTexture (healthRect, whiteTexture);

		// Alpha goes from 0 with no recent hit to 1 just after one, and squaring damageValue makes
		// the flash fade quickly.
		GUI.color = Color.Lerp(new Color(255, 255, 255, 0), Color.white, damageValue * damageValue);

		GUI.DrawTexture (insideRect, whiteTexture);
	}

	internal void Heal(float amount)
	{
		health += amount;
		// Health is capped at 100 whatever the starting health was.
		health = Mathf.Clamp(health, 0, 100);
	}
}
