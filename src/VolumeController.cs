/*
 * Sets the required AudioSource's volume to the manager's music or sound level, picked by _type,
 * on Start and again whenever the manager calls UpdateVolume after a toggle.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class VolumeController : MonoBehaviour {
	
	public enum ControllerType{ SOUND, MUSIC };
	public ControllerType _type;
	
	// Use this for initialization
	public void Start () {
		UpdateVolume();
	}
	
	public void UpdateVolume(){
		//find audio source component
		AudioSource audioSrc = GetComponent<AudioSource>();
		
		if( _type == ControllerType.MUSIC ){
			audioSrc.volume = VolumeManagerSingleton.GetMusicVolume();
		}else{
			audioSrc.volume = VolumeManagerSingleton.GetSoundVolume();
		}
	}
	
}
