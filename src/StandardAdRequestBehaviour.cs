/*
 * Extends the level-event collector to request fullscreen ads. An ad is requested at random when
 * _showFullscreenAdOnLevelLoad loads, and after every _showFullscreenEveryXLevels finished levels.
 */
using UnityEngine;

public class StandardAdRequestBehaviour : CollectLevelEventsManager
{
	public int 		_showFullscreenEveryXLevels 			= 5;
	
	public string 	_showFullscreenAdOnLevelLoad 			= "menu";
	public float 	_showFullscreenAdOnLevelLoadPercentage 	= .5f;
	
	public float 	_percentageForOwnFullscreenAd			= .2f;
	
	public string 	_sceneWithBanner 						= "menu";
	
	
	public void Awake ()
	{
    
		if (_isInitialized)
		{
			return;
		}
		
		_isInitialized = true;
	}
	
	private static bool _isInitialized = false;

	
	protected override void OnGameStarted(int unused){
		 base.OnGameStarted(unused);
			
	}
	
		
	protected override void OnSceneLoad(string scene){
		base.OnSceneLoad(scene);
		
		
		// With 0.5, about half of the loads of that scene request an ad.
		if (scene == _showFullscreenAdOnLevelLoad && Random.Range(0,1f) < _showFullscreenAdOnLevelLoadPercentage){
			
			ShowFullscreenAd();
		}
	}
	
	protected override void OnLevelFinished(int level){
		base.OnLevelFinished(level);
		
		// Here we're evaluating if we should show our fullscreen ad.
		int levelFinishedCount = GetLevelFinishedCount();
		
		// With 5, ads follow the 5th, 10th and later finished levels. The count is the shared
		// static session total.
		if (levelFinishedCount > 0 && levelFinishedCount % _showFullscreenEveryXLevels == 0){
			
			ShowFullscreenAd();
		}
		
	}
	
	protected override void OnGameWon(int unused){
		base.OnGameWon(unused);
		
	}
	
	protected override void OnGameLost(int level){
		base.OnGameLost(level);
	}
	
	
	private void ShowFullscreenAd(){
		PersonalInterstitionalProviderBehaviour ad = FindObjectOfType<PersonalInterstitionalProviderBehaviour>();
		// An ad that has not loaded yet shows once it has.
		if (ad != null && !ad.ShowAd())
			ad._showAdOnLoad = true;
	}
}
