using UnityEngine;

public class MiniSoundManager{
	
	public static void PlayClip( AudioClip clip, VolumeController.ControllerType type, bool pitchVariation, bool volumeVariation ){
		if( clip == null ){
			return;
		}
		
		// Playback starts here, so the pitch and volume set below are applied to a source that is
		// already playing.
		AudioSource audioSrc = PlayClipAt(clip, Vector3.zero);
		
		float volume = (type == VolumeController.ControllerType.MUSIC)? VolumeManagerSingleton.GetMusicVolume() : VolumeManagerSingleton.GetSoundVolume();
		
		 // Variation only lowers the volume, to between 70% and 100% of the setting. For example,
		 // 0.5 becomes 0.35 to 0.5.
		 if (volumeVariation)
         	volume *= Random.Range (0.7f, 1.0f);

         float pitch = audioSrc.pitch;
         if (pitchVariation)
         	pitch *= Random.Range (0.85f, 1.15f);
		
		audioSrc.pitch = pitch;
		audioSrc.volume = volume;
		
		// The temporary object is removed once the clip has played at its pitch (a lower pitch plays
		// longer), so each call cleans up its own object.
		Object.Destroy(audioSrc.gameObject, audioSrc.clip.length / audioSrc.pitch);
	}
	
	public static AudioSource PlayClipAt(AudioClip clip, Vector3 pos){
		GameObject tempGO = new GameObject("TempAudio"); // create the temp object
        tempGO.transform.position = pos; // set its position
        AudioSource aSource = (AudioSource)tempGO.AddComponent(typeof(AudioSource)); // add an audio source
        aSource.clip = clip; // define the clip
        aSource.Play(); // start the sound
		return aSource; // return the AudioSource reference
	}
	
}
