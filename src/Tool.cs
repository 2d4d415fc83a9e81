/*
 * A base class for items that a Player carries and uses. SetPickedUp and SetReleased link and
 * unlink the tool and its holder in both directions and switch its layer and physics. Use runs the
 * overridable Perform and counts down durability, breaking the tool when it reaches zero. A broken
 * tool flashes and is destroyed after deathTimer seconds.
 */
using UnityEngine;

public class Tool : MonoBehaviour {

	public Player holder { get; private set; }
	public bool isHeld { 
		get {
			return holder != null;
		}
	}

	public bool isBroken { get; set; }

	public Renderer highlightRenderer;
	private bool isSeen, isHighlighted;
	private Material originalMaterial;
	public Material highlightMaterial;
	private float colorTimer = 0;

	public Vector3 holdOffset = new Vector3(0.3f, 0f, 0f);
	public float holdRotate = 20f;
	public bool holdFlip = true;
	/// <summary>
	/// Number of uses left. The default of -1 moves away from zero and never breaks the tool, while
	/// 3 breaks it on the third Use.
	/// </summary>
	public int durability = -1;

	public float deathTimer = 3;
	public Color flashColor1 = Color.blue;
	public Color flashColor2 = Color.white;
	public Color deathColor = Color.red;
	private int originalLayer;

	// Use this for initialization
	protected virtual void Start ()
	{
		originalLayer = gameObject.layer;
		if (highlightRenderer != null) {
			originalMaterial = highlightRenderer.material;
		}
	}

	public void AnchorOnPlayer()
	{
		// The orientation mirrors the offset and tilt: a holdOffset.x of 0.3 with orientation 1
		// puts the tool at x -0.3 from the anchor.
		float playerOrientation = holder.facingDirection;

		// Anchor to the player
		transform.position = holder.toolAnchor.transform.position + MathHelper.SetX(holdOffset, holdOffset.x * -playerOrientation);
		transform.rotation = Quaternion.Euler(MathHelper.SetZ(transform.rotation.eulerAngles, holdRotate * -playerOrientation + holder.arm.transform.rotation.eulerAngles.z * playerOrientation));

		// Flip it to face in the direction of the player
		if (holdFlip) {
			transform.localScale = MathHelper.SetX(transform.localScale, Mathf.Abs(transform.localScale.x) * playerOrientation);
		}
	}

	public void SetPickedUp(Player player) {
		holder = player;
		holder.heldTool = this;
		gameObject.layer = 9;
		GetComponent<Rigidbody>().isKinematic = true;
	}

	public virtual void SetReleased() { 
		Rigidbody rb = GetComponent<Rigidbody>();
		gameObject.layer = originalLayer;
		rb.isKinematic = false;

		// The holder's reference is cleared before holder is set to null, because it is reached
		// through holder.
		holder.heldTool = null;
		holder = null;
	}

	public virtual void Use() {
		if (isBroken) {
			return;
		}

		Perform(holder);
		durability--;
		if (durability == 0) {
			// The holder throws the tool before it is marked broken.
			holder.Throw();
			Kill();
		}
	}

	protected virtual void Perform(Player owner) {}

	public virtual void Kill() {
		isBroken = true;
	}

	// LateUpdate is called once per frame
	void LateUpdate()
	{
		if (isBroken) {
			deathTimer -= Time.deltaTime;
			if (deathTimer <= 0) {
				Destroy(gameObject);
			}
			isSeen = true;
		}

		if (highlightRenderer == null) {
			return;
		}
			

		if (isSeen) {
			if (!isHighlighted) {
				isHighlighted = true;
				highlightRenderer.material = highlightMaterial;
			}
		} else {
			if (isHighlighted) {
				isHighlighted = false;
				highlightRenderer.material = originalMaterial;
			}
		}

		if (isHighlighted) {
			colorTimer += Time.deltaTime * 4f;
			// The timer runs four times faster than real time, so PingPong moves between the two
			// flash colours every quarter second.
			highlightRenderer.material.color = Color.Lerp(flashColor1, flashColor2, Mathf.PingPong(colorTimer, 1));
		}

		if (isBroken) {
			highlightRenderer.material.color = deathColor;
		}

		// The flag is cleared every frame, so the highlight lasts only while MarkAsSeen keeps
		// being called.
		isSeen = false;
	}

	internal void MarkAsSeen ()
	{
		if (!isHeld) {
			isSeen = true;
		}
	}
}
