using UnityEngine;

public class HighscoreOnTextMeshBehaviour : MonoBehaviour {
	private HighscoreManager _highscoreManager;
	private TextMesh _scoreMesh;
	public void Awake() {
		_highscoreManager = GetComponent<HighscoreManager>();
		_scoreMesh = GetComponent<TextMesh>();
	}
	
	public void Start() {
		_scoreMesh.text = _highscoreManager.GetHighscore().ToString();
	}
}
