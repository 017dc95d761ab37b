/*
 * Holds the HUD's scene objects and exposes setters that game code calls for score, lives,
 * progress, level start, highscore and end screens. Update moves the level fader's alpha each
 * frame toward opaque or transparent, following the flag that FadeLevelObscurer sets.
 */
using UnityEngine;
using System.Xml.Serialization;

public class HudManager : MonoBehaviour
{
	public TextMesh _score;
    public GameObject[] _lifes;
	public GameObject _startLevelTextObject;
	public TextMesh _startLevelText;
	public GameObject _startLevelHud;
    public TextMesh _levelTitle;
	public ProgressBarBehaviour _progressBar;
	public HurtLayerBehaviour _hurtLayer;

	public GameObject _newHighscore;
	public TextMesh _newHighscoreScore;

 	public GameObject _gameWonHud;
 	public GameObject _gameLostHud;
	
	public SpriteRenderer _levelFader;
	public float _levelFadeTime = 1.5f;
	
	private bool _levelFadeIn = true;

	public GameObject _disableRespawnPossibility;

	public GameObject _gainLifeEffect;
	
    public void Awake() {
        _score.text = "0";
        _newHighscore.SetActive(false);
		_gameWonHud.SetActive(false);
		_gameLostHud.SetActive(false);
		// The fader starts active and _levelFadeIn starts true, so a level opens covered until
		// FadeLevelObscurer(false) fades the fader out.
		_levelFader.gameObject.SetActive(true);
    }

    public void SetScore(int score) {
        _score.text = score.ToString();
    }

    public void SetLifes(int lifeCount) {
        // A count above the number of icons is logged and ignored, and the icons stay unchanged.
        if (lifeCount > _lifes.Length) {
            Debug.LogError("SetLifes to tooo high number!");
            return;
        }
        for (int i = 0; i < _lifes.Length; i++) {
        	bool current = _lifes[i].activeSelf;
        	bool next = i < lifeCount;
        	
        	// Icon i shows while i is below the count, and the effect spawns only on icons that
        	// switch on: with three icons going from one life to two, only icon 1 gets it.
        	if(!current && next && _gainLifeEffect != null) {
				Instantiate(_gainLifeEffect, _lifes[i].transform.position, Quaternion.identity);
        	}
            _lifes[i].SetActive(i < lifeCount);
        }
    }

    public void SetLevelProgress(float progress) {
        _progressBar.SetPercentage(progress);
    }

    public void ShowPainBorders(float time = 1.5f) {
        _hurtLayer.gameObject.SetActive(true);
        _hurtLayer.ShowHurt(time);
    }
    
    public void ShowStartLevel(int levelCount, string levelTitle) {
        _startLevelHud.SetActive(true);
        _startLevelText.text = levelCount.ToString();
        _levelTitle.text = levelTitle;
    }

	public void ShowNewHighscore(int score) {
		_newHighscoreScore.text = score.ToString();
		_newHighscore.SetActive(true);
	}
	
    public void HideStartLevel() {
        _startLevelHud.SetActive(false);
    }
	
	public void OnBackToMenu() {
		Application.LoadLevel(0);
    }
    
    public void OnRestart() {
		// Sets the static start level to 1, then loads build scene 1.
		GameManager._testStartLevel = 1;
		Application.LoadLevel(1);
    }
    
    public void SetGameWon() {
        _gameWonHud.SetActive(true);
    }
    
	public void SetGameLost(bool canRespawn) {
	    _gameLostHud.SetActive(true);
	    _disableRespawnPossibility.SetActive(!canRespawn);
    }
    
    public void FadeLevelObscurer(bool visible) {
    	_levelFadeIn = visible;
    }
    
    public void Update() {
    	if(_levelFadeIn) {    	
	    	// An inactive fader restarts from alpha 0 on this frame and ramps up on later frames.
	    	if(!_levelFader.gameObject.activeSelf) {
				_levelFader.gameObject.SetActive(true);
				Color col = _levelFader.color;
				col.a = 0.0f;
				_levelFader.color = col;
	    	} else {
	    		Color col = _levelFader.color;
	    		if(col.a < 1) {
	    			// Alpha moves by deltaTime over _levelFadeTime, so with 1.5 a full fade takes
	    			// 1.5 seconds.
	    			col.a = Mathf.Clamp01(col.a + (Time.deltaTime/_levelFadeTime));
	    			_levelFader.color = col;
				}
	    	}
    	} else {
    		if(_levelFader.gameObject.activeSelf) {
	    		Color col = _levelFader.color;
	    		col.a = Mathf.Clamp01(col.a - (Time.deltaTime/_levelFadeTime));
	    		_levelFader.color = col;
	    		
	    		// Deactivating the fader near zero leaves the inactive state as the mark of a
	    		// finished fade-out, and the fade-in branch checks that mark.
	    		if(col.a < 0.001f) {
	    			_levelFader.gameObject.SetActive(false);
	    		}
    		}
    	}
    }
}
