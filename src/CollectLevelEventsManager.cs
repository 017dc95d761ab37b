/*
 * Base class that subscribes to game events through EventAggregator on enable and unsubscribes on
 * disable. Subclasses override the virtual hooks. Game starts are counted in PlayerPrefs, while
 * finished levels are counted in a static field that is not saved.
 */
using UnityEngine;

public class CollectLevelEventsManager : MonoBehaviour
{
	public const string COUNT_GAMESTARTS_KEY = "GAME_STARTS";
	
	protected virtual void OnEnable(){
		
		EventAggregator.GetEvent<GameStartedEvent>().Subscribe(OnGameStarted);
		EventAggregator.GetEvent<SceneLoadEvent>().Subscribe(OnSceneLoad);
		EventAggregator.GetEvent<LevelFinishedEvent>().Subscribe(OnLevelFinished);
		
		EventAggregator.GetEvent<GameWonEvent>().Subscribe(OnGameWon);
		EventAggregator.GetEvent<GameLostEvent>().Subscribe(OnGameLost);
		
		OnSceneLoad(Application.loadedLevelName);// if the virtual OnSceneLoad is called after the level is already loaded, the call can be skipped by calling this manually
	}
	
	protected virtual void OnDisable(){
		// Passing the same method lets Remove find the matching delegate; otherwise a disabled
		// object would keep receiving events.
		EventAggregator.GetEvent<GameStartedEvent>().Unsubscribe(OnGameStarted);
		EventAggregator.GetEvent<SceneLoadEvent>().Unsubscribe(OnSceneLoad);
		EventAggregator.GetEvent<LevelFinishedEvent>().Unsubscribe(OnLevelFinished);
		
		EventAggregator.GetEvent<GameWonEvent>().Unsubscribe(OnGameWon);
		EventAggregator.GetEvent<GameLostEvent>().Unsubscribe(OnGameLost);
	}
	
	protected virtual void OnGameStarted(int unused){
		// The count reads 0 when the key is missing, so the first start stores 1.
		int starts = PlayerPrefs.GetInt(COUNT_GAMESTARTS_KEY, 0);
		starts++;
		PlayerPrefs.SetInt(COUNT_GAMESTARTS_KEY, starts);
	}
	
	public static int GetGameStarts(){
		return (PlayerPrefs.GetInt(COUNT_GAMESTARTS_KEY, 0));
	}
	
	protected virtual void OnSceneLoad(string scene){
		
	}
	
	/// <summary>
	/// This field is static, so one count is shared by every instance.
	/// </summary>
	private static int _levelFinished = 0;
	
	protected virtual void OnLevelFinished(int level){
		// Overrides must call the base method to keep this count, as StandardAdRequestBehaviour
		// does.
		_levelFinished++;
	}
	
	public static int GetLevelFinishedCount(){
		return _levelFinished;
	}
	
	protected virtual void OnGameWon(int unused){
		
	}
	
	protected virtual void OnGameLost(int level){
		
	}
}
