/*
 * Shows the best local score of a HighscoreManagerBehaviour on the same object, read in Start,
 * which runs after every Awake, so the local table is already loaded.
 */
using UnityEngine;

public class HighscoreOnTextMeshBehaviour : MonoBehaviour {
	private HighscoreManagerBehaviour _highscoreManager;
	private TextMesh _scoreMesh;
	public void Awake() {
		_highscoreManager = GetComponent<HighscoreManagerBehaviour>();
		_scoreMesh = GetComponent<TextMesh>();
	}
	
	public void Start() {
		_scoreMesh.text = _highscoreManager.GetHighscore().ToString();
	}
}
