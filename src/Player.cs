/*
 * Controls one player from a single InControl device. Start claims the next unused device,
 * FixedUpdate steers velocity with forces, and Update handles jumping, wall jumping, picking up,
 * throwing and using tools. Ground and wall contact come from TestRay's three short rays. Dying
 * leaves the player in the scene: it sets downed, throws any tool and adds a DownedPlayerTool.
 * Touching a CitizenDropOffZone then revives it.
 */
using UnityEngine;
using InControl;

public class Player : Damagable {
	public GameObject toolAnchor;

	public Rigidbody physics;

	public Animator animator;
	public GameObject arm;

    public DownedPlayerTool downedPlayer;

    public bool downed;

    bool wasGrounded;

    public bool movedAtAll = false;

    public AudioClip jumpSFX, landSFX;
	
    float lastFacingDirection = 1;

	public float moveForce = 100;
    public float airMoveForce = 20;
	public float moveSpeed = 5;

	public Tool heldTool { get; set; }

	public float jumpRayLength = 1;
	public float jumpPower = 10;

    public float wallJumpPower = 7;

    public float maxFallSpeed = 5;

    public float throwForce = 500;
    public float throwTorque = 50;

    public float overlapRadius = 1.5f;


    /// <summary>
    /// All layers except 2, the invisible-walls layer, 9 and 10, so TestRay never hits those.
    /// </summary>
    static int IGNORE_RAYCAST_MASK = ~((1 << 2) | (1 << GridSnap.InvisibleWallsLayer) | (1 << 9) | (1 << 10));

    /// <summary>
    /// Stays InputDevice.Null when Start finds no unclaimed device, so input reads need no null
    /// checks.
    /// </summary>
    InputDevice input = InputDevice.Null;

	public bool isGrounded {
		get {
			return TestRay (Vector3.down);
		}
	}

    public bool isHoldingLeft
    {
        get
        {
            return TestRay(Vector3.left);
        }
    }

    public bool isHoldingRight
    {
        get
        {
            return TestRay(Vector3.right);
        }
    }

	public float facingDirection {
		get {
			// Uses the stick's sign while it is off centre, otherwise the last facing; a stick X
			// of -0.3 gives -1.
			return Mathf.Abs(input.LeftStickX) > 0 ? Mathf.Sign(input.LeftStickX) : lastFacingDirection;
		}
	}


	public override void Start() {
		base.Start ();
        heldTool = null;

        // Players claim devices in Start order through the shared counter. Once it reaches the
        // list count, later players keep the null device.
        if(LevelController.instance.nextInputDevice < LevelController.gameDevices.Count)
        {
            input = LevelController.gameDevices[LevelController.instance.nextInputDevice++];
        }
    }

	public override void Update() {
		base.Update ();
		animator.SetFloat ("Speed", Mathf.Abs (physics.velocity.x));

		// Sets the x scale to exactly 1 or -1, mirroring the model.
		transform.localScale = transform.localScale.SetX (facingDirection);

        Collider[] cols = Physics.OverlapSphere(physics.position, overlapRadius);
        foreach (Collider c in cols)
        {
            var tool = c.GetComponent<Tool>();
            if (tool != null)
            {
                tool.MarkAsSeen();
            }
        }
        if (heldTool != null) {
			heldTool.AnchorOnPlayer ();
		}

        UpdateActions();

        // Stored after UpdateActions, so the landing check there compares against the previous
        // frame.
        wasGrounded = isGrounded;
        lastFacingDirection = facingDirection;
	}

    void UpdateActions()
    {
        if (downed) return;

        if (input.Action2.WasPressed) {
            if (heldTool != null) {
                Throw();
            } else {
                Pickup();
            }
        }

        if (input.Action3 && heldTool != null) {
            heldTool.Use();
        }

        // The button is read as held, so every grounded frame while it stays down sets the jump
        // speed again.
        if (input.Action1 && isGrounded) {
            physics.velocity = physics.velocity.SetY(jumpPower);
            AudioSource.PlayClipAtPoint(jumpSFX, transform.position);
        }

        if (input.Action1.WasPressed)
        {
            // Wall jumps happen only while airborne and not rising, pushing away from the wall: a
            // wall on the left gives +wallJumpPower on x.
            if(!isGrounded && physics.velocity.y <= 0)
            {
                if(isHoldingLeft)
                {
                    physics.velocity = new Vector3(wallJumpPower, jumpPower, 0);
                    AudioSource.PlayClipAtPoint(jumpSFX, transform.position);
                }

                else if(isHoldingRight)
                {
                    physics.velocity = new Vector3(-wallJumpPower, jumpPower, 0);
                    AudioSource.PlayClipAtPoint(jumpSFX, transform.position);
                }
            }
        }

        if(isGrounded && !wasGrounded)
        {
            AudioSource.PlayClipAtPoint(landSFX, transform.position);
        }
    }

	void FixedUpdate() {
        if(input.LeftStick != Vector2.zero)
        {
            movedAtAll = true;
        }
		// Target horizontal velocity; the stick's X is negated, the same flip Throw applies with
		// -facingDirection.
		var goal = new Vector3 (-input.LeftStickX, 0, 0) * moveSpeed;
        
        if(downed)
        {
            goal = Vector3.zero;
        }
				
		var currentVelocityInPlane = physics.velocity.SetY (0).SetZ (0);

		// The force grows with the gap to the target: goal -5, current 0, fixedDeltaTime 0.02 and
		// moveForce 100 give -10. In the air airMoveForce is used instead.
		var force = goal - currentVelocityInPlane;

		physics.AddForce (force * Time.fixedDeltaTime * (isGrounded ? moveForce : airMoveForce));

        if(physics.velocity.y < -maxFallSpeed)
        {
            physics.velocity = physics.velocity.SetY(-maxFallSpeed);
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<CitizenDropOffZone>() != null) {
            if (downed) {
                downedPlayer.Revive();
            }
        }
    }

    void Pickup()
    {
        if(heldTool != null)
        {
            return;
        }

        Tool closestTool = null;

        // Searches a fixed 1.5 radius, skipping objects without a Rigidbody, the player itself,
        // and broken or held tools. It keeps the tool nearest the Rigidbody.
        var cols = Physics.OverlapSphere(transform.position, 1.5f);
        foreach(var col in cols)
        {
            var tool = col.GetComponent<Tool>();
            if(col.GetComponent<Rigidbody>() != null && col.gameObject != gameObject && tool != null)
            {
                if(tool.isBroken || tool.isHeld)
                {
                    continue;
                }
                if(closestTool == null)
                {
                    closestTool = tool;
                }
                else if(Vector3.Distance(col.transform.position, physics.position) < Vector3.Distance(closestTool.transform.position, physics.position))
                {
                    closestTool = tool;
                }
            }
        }

        if(closestTool != null)
        {
            closestTool.SetPickedUp(this);
        }
    }

    public void Throw()
    {
        var rb = heldTool.GetComponent<Rigidbody>();
        heldTool.SetReleased();
        // Releases first, then pushes the tool up and along -facingDirection with a spin about z.
        rb.AddForce((transform.right * -facingDirection + transform.up)* throwForce);
        rb.AddTorque(Vector3.forward * throwTorque);
    }

    public override void Die()
    {
        // A repeated Die while downed is ignored, so no second DownedPlayerTool is added.
        if (downed)
            return;

        if (heldTool != null)
        {
            Throw();
            // Clears the reference so the downed player holds nothing.
            heldTool = null;
        }

        downed = true;
        downedPlayer = gameObject.AddComponent<DownedPlayerTool>();
    }

	/// <summary>
	/// Editor gizmo for one of TestRay's downward rays, the one with the +perpendicular offset,
	/// useful for tuning jumpRayLength.
	/// </summary>
	public void OnDrawGizmos() {
		Vector3 side = Vector3.down;
		Vector3 objectsize = Vector3.Project (GetComponent<Collider> ().bounds.size, side) / 2;
		Vector3 perpendicularsize = Vector3.Project (GetComponent<Collider> ().bounds.size, MathHelper.Rotate(side, 90, Vector3.forward)) * .4f;
		objectsize = new Vector3 (objectsize.x * side.x, objectsize.y * side.y, 0);
		objectsize *= 0.8f;

		Vector3 start = transform.position + objectsize + perpendicularsize;

        Gizmos.DrawLine (start, start + jumpRayLength * side);
	}

	bool TestRay(Vector3 direction) {
		RaycastHit hit;

		// Ray origins sit at 0.8 of the collider's half size along the direction, plus 0 or plus
		// or minus 0.4 of its size along the rotated axis. A collider 2 tall tested downward
		// starts its rays 0.8 below centre. A hit on any of the three rays within jumpRayLength
		// counts.
		Vector3 objectsize = Vector3.Project (GetComponent<Collider> ().bounds.size, direction) / 2;
		Vector3 perpendicularsize = Vector3.Project (GetComponent<Collider> ().bounds.size, MathHelper.Rotate(direction, 90, Vector3.forward)) * .4f;
		objectsize = new Vector3 (objectsize.x * direction.x, objectsize.y * direction.y, 0);
		objectsize *= 0.8f;

		return Physics.Raycast(new Ray(transform.position + objectsize, direction), out hit, jumpRayLength, IGNORE_RAYCAST_MASK)
			|| Physics.Raycast(new Ray(transform.position + objectsize + perpendicularsize, direction), out hit, jumpRayLength, IGNORE_RAYCAST_MASK)
			|| Physics.Raycast(new Ray(transform.position + objectsize - perpendicularsize, direction), out hit, jumpRayLength, IGNORE_RAYCAST_MASK);
	}
}
