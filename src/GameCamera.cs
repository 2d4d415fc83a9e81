/*
 * An orthographic camera that frames every player who has moved, plus any extra targets.
 * FixedUpdate eases the position and the main camera's size toward values worked out from the
 * bounding box of those objects. Flash starts a white full-screen overlay that fades over the
 * given time. Shake sets an amount that Update decays. OnPreRender shifts the camera by a random
 * vector and OnPostRender takes it back, so the shake never builds up in the tracked position.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class GameCamera : MonoBehaviour {

	const float SHAKE_DELTA = 0.01f;
	
	public Texture whiteTexture;
	public List<GameObject> additionalCameraTargets;

	public float minDistanceBetweenPlayers = 3;
	public float maxDistanceBetweenPlayers = 20;
	public float maxCameraSize = 10;
	public float minCameraSize = 5;
	public float maxDistanceFromWorld = 50;
	public float minDistanceFromWorld = 20;
	public float cameraDriftLerp = 0.05f;
	
	List<Player> gamePlayers
	{
		get
		{
			// This is queried again on every access, so each use scans the scene; players who have
			// not moved yet are left out.
			return FindObjectsOfType<Player>().Where(p => p.movedAtAll).ToList();
		}
	}

	float flashCurrentTime;
	float flashTime;

	float shakeAmount;
	
	public void Flash(float time)
	{
		flashTime = flashCurrentTime = time;
	}
	
	public void Shake(float force)
	{
		shakeAmount = force;
	}

	void OnGUI()
	{
		if (flashCurrentTime > 0)
		{
			// This goes from 1 down to 0 over the flash duration, fading the overlay out.
			var fadeOutFactor = flashCurrentTime / flashTime;
			
			GUI.color = Color.white * fadeOutFactor;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), whiteTexture);
		}
	}

	void Update()
	{
		if (flashTime > 0)
		{
			flashCurrentTime -= Time.deltaTime;
		}

		if(shakeAmount > SHAKE_DELTA)
		{
			// The decay is 0.1 per frame whatever the frame time, so a force of 1 dies out after
			// about ten frames.
			shakeAmount = Mathf.MoveTowards(shakeAmount, 0, 0.1f);
		}
	}

	void FixedUpdate()
	{
		if(gamePlayers.Count > 0)
		{
			float forcedOrthoSize;
			var forcedPosition = CalculatePlayerFocusCameraSettings(out forcedOrthoSize);
			
			// Each step closes cameraDriftLerp times fixedDeltaTime of the remaining gap; with
			// 0.05 and a 0.02 s step that is 0.1%, so the camera eases slowly.
			transform.position += (forcedPosition - transform.position) * cameraDriftLerp * Time.fixedDeltaTime;
			Camera.main.orthographicSize += (forcedOrthoSize - Camera.main.orthographicSize) * cameraDriftLerp * Time.fixedDeltaTime;
		}
	}
	
	Vector3 lastShakeVector;

	void OnPreRender()
	{
		if(shakeAmount > SHAKE_DELTA)
		{
			lastShakeVector = Random.insideUnitSphere * shakeAmount;
			transform.position += lastShakeVector;
		}
	}

	void OnPostRender()
	{
		if(shakeAmount > SHAKE_DELTA)
		{
			transform.position -= lastShakeVector;
		}
	}
	
	public Vector3 CalculatePlayerFocusCameraSettings(out float orthoSize)
	{
		var applicableGameObjects = gamePlayers.Select(p => p.gameObject).Concat(additionalCameraTargets);

		// With nothing to frame, the current size and position are returned so that drifting
		// toward them changes nothing.
		if (applicableGameObjects.Count() == 0)
		{
			orthoSize = GetComponent<Camera>().orthographicSize;
			return transform.position;
		}
		
		var min = new Vector3(
			applicableGameObjects.Min(p => p.transform.position.x),
			applicableGameObjects.Min(p => p.transform.position.y),
			applicableGameObjects.Min(p => p.transform.position.z)
			);
		
		var max = new Vector3(
			applicableGameObjects.Max(p => p.transform.position.x),
			applicableGameObjects.Max(p => p.transform.position.y),
			applicableGameObjects.Max(p => p.transform.position.z)
			);
		
		// This is the length of the box's diagonal. With the defaults, a spread of 11.5 maps to a
		// fraction of 0.5, which gives size 7.5 and distance 35.
		float distance = (min - max).magnitude;
		
		var fractionDistance = Mathf.InverseLerp(minDistanceBetweenPlayers, maxDistanceBetweenPlayers, distance);
		
		float forcedZValue = Mathf.Lerp(minDistanceFromWorld, maxDistanceFromWorld, fractionDistance);
		
		orthoSize = Mathf.Lerp(minCameraSize, maxCameraSize, fractionDistance);
		
		var forcedAveragePosition = (min + max) / 2;
		
		// The camera backs away from the box centre, against its forward direction, by the
		// interpolated distance.
		return forcedAveragePosition - transform.forward * forcedZValue;
	}
}
