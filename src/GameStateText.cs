/*
 * Keeps the text mesh hidden until LevelController raises OnWin or OnLose, then shows the matching
 * message.
 */
using UnityEngine;

public class GameStateText : MonoBehaviour {

	TextMesh textMesh;
	Renderer textRenderer;

	public string winText;
	public string loseText;
	
	void Start () {

		textRenderer = GetComponent<Renderer>();
		textMesh = GetComponent<TextMesh>();
		
		textRenderer.enabled = false;

		LevelController.instance.OnLose += () => ShowText(loseText);
		LevelController.instance.OnWin += () => ShowText(winText);

		// The handlers read these fields only when an event fires, so these values replace any
		// inspector text even though they are set after subscribing.
		winText = "YOU ARE AMAZING!\nPress Back to Restart";
		loseText = "Game Over!\nPress Back to Restart";
	}

	void ShowText(string text)
	{
		textRenderer.enabled = true;
		textMesh.text = text;
	} 
}
