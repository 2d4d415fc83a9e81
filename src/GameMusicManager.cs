using UnityEngine;

public class GameMusicManager : MonoBehaviour {

	public AudioSource hoseSource;
	
	private float desiredHoseVolume;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Fades toward 0.5 while any Water-tagged object exists, otherwise toward silence, 0.01
		// per frame.
		desiredHoseVolume = GameObject.FindGameObjectWithTag("Water") != null ? 0.5f : 0f;
		
		if(hoseSource.volume > desiredHoseVolume)
		{
			hoseSource.volume -= 0.01f;
		}
		
		if(hoseSource.volume < desiredHoseVolume)
		{
			hoseSource.volume += 0.01f;
		}
	}
}
