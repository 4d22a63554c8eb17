/*
 * Owns the game's audio sources. Start fixes which sources loop. PlayBgm starts either the title
 * or the in-game music, chosen by isTitle. Update rewrites every volume each frame from
 * DataManager's mute flag, so muting also silences sounds that are already playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	/// <summary>
	/// Selects which music PlayBgm starts. It is not set in this code.
	/// </summary>
	public bool isTitle;

	public AudioSource InGameBgm;
	public AudioSource TitleBgm;
	public AudioSource Fever;
	public AudioSource Finish;
	public AudioSource Miss;
	public AudioSource Jumping;
	public AudioSource Seeding;
	public AudioSource Oasis;
	public AudioSource Wrong;

	// Use this for initialization
	void Start () {
		InGameBgm.loop = true;
		TitleBgm.loop = true;
		Fever.loop = false;
		Finish.loop = false;
		Miss.loop = false;
		Jumping.loop = false;
		Seeding.loop = false;
		Oasis.loop = false;
		Wrong.loop = false;

		// Update rewrites this value every frame, so setting it here matters only before the first
		// Update.
		InGameBgm.volume = 0.5f;

	}

	public void PlayBgm() {
		// The title music is not restarted while it is already playing. In game music is restarted
		// on every call.
		if (isTitle && !DataManager.getInstance.isMute && !TitleBgm.isPlaying) {
			TitleBgm.Play ();
		} else if(!isTitle && !DataManager.getInstance.isMute){
			InGameBgm.Play ();
		}
	}
	
	void Update() {
		// Volume is applied every frame, so a mute toggle from the title screen takes effect
		// within one frame. Any volume another script sets on these sources is overwritten the
		// next frame.
		if (DataManager.getInstance.isMute) {
			InGameBgm.volume = 0.0f;
			TitleBgm.volume = 0.0f;
			Fever.volume = 0.0f;
			Finish.volume = 0.0f;
			Miss.volume = 0.0f;
			Jumping.volume = 0.0f;
			Seeding.volume = 0.0f;
			Oasis.volume = 0.0f;
			Wrong.volume = 0.0f;
		} else if (!DataManager.getInstance.isMute) {
			// The unmuted levels are 0.5 for the in-game music and 1.0 for every other source.
			InGameBgm.volume = 0.5f;
			TitleBgm.volume = 1.0f;
			Fever.volume = 1.0f;
			Finish.volume = 1.0f;
			Miss.volume = 1.0f;
			Jumping.volume = 1.0f;
			Seeding.volume = 1.0f;
			Oasis.volume = 1.0f;
			Wrong.volume = 1.0f;
		}

	}
}
