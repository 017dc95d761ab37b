/*
 * Keeps sound and music levels as step indices into two arrays of icon objects, stores them in
 * PlayerPrefs under the two key fields, and shows the icon at each index. A level is its index
 * divided by the icon count minus one, so with four icons, indices 0 to 3 give 0, 1/3, 2/3 and 1.
 * Toggling steps an index, saves it, recomputes the static levels and pushes them to every active
 * VolumeController.
 */
using UnityEngine;

public class VolumeManagerSingleton : MonoBehaviour {

	private static float _volumeSound = 1f;
	private static float _volumeMusic = 1f;
	
	private int _soundIndex = 0;
	private int _musicIndex = 0;
	
	public GameObject[] _iconsSound;
	public GameObject[] _iconsMusic;
	
	public string _volumeSoundKey = "VOLUME_SOUND";
	public string _volumeMusicKey = "VOLUME_MUSIC";
	
	// Awake, so the saved levels are loaded before any VolumeController's Start reads them.
	private void Awake(){
		LoadVolumes();
	}
	
	private void SetupIcons(){
		//deactivate all
		for( int i = 0; i < _iconsSound.Length; i++ ){
			_iconsSound[i].SetActive(false);
		}
		for( int i = 0; i < _iconsMusic.Length; i++ ){
			_iconsMusic[i].SetActive(false);
		}
		
		//activate specific ones
		_iconsMusic[_musicIndex].SetActive(true);
		_iconsSound[_soundIndex].SetActive(true);
	}
	
	private void LoadVolumes(){
		// Without a saved value the last index is used, so a first run starts at full volume.
		_soundIndex = PlayerPrefs.GetInt(_volumeSoundKey, _iconsSound.Length - 1);
		_musicIndex = PlayerPrefs.GetInt(_volumeMusicKey, _iconsMusic.Length - 1);
		
		_volumeSound = _soundIndex / ( (float)(_iconsSound.Length - 1) );
		_volumeMusic = _musicIndex / ( (float)(_iconsMusic.Length - 1) );
		
		SetupIcons();
	}
	
	private void SaveVolumes(){
		PlayerPrefs.SetInt(_volumeSoundKey, _soundIndex);
		PlayerPrefs.SetInt(_volumeMusicKey, _musicIndex);
		
		_volumeSound = _soundIndex / ( (float)(_iconsSound.Length - 1) );
		_volumeMusic = _musicIndex / ( (float)(_iconsMusic.Length - 1) );
		SetupIcons();
	}
	
	public void ToggleSound(){
		// Stepping past the last icon wraps to index 0, which gives a level of 0.
		_soundIndex = (_soundIndex + 1) % _iconsSound.Length;
		SaveVolumes();
			
		DoUpdateOfRunningAudios();
	}
	
	public void ToggleMusic(){
		_musicIndex = (_musicIndex + 1) % _iconsMusic.Length;
		SaveVolumes();
		
		DoUpdateOfRunningAudios();
	}
	
	private void DoUpdateOfRunningAudios(){
		VolumeController[] vc = FindObjectsOfType<VolumeController>();
		
		for( int i = 0; i < vc.Length; i++){
			vc[i].UpdateVolume();
		}
	}
	
	public static float GetSoundVolume(){
		return _volumeSound;
	}
	
	public static float GetMusicVolume(){
		return _volumeMusic;
	}

}
