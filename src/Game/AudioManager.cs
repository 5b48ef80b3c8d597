/*
 * Plays one-shot sound effects through an AudioSource it adds to itself, at the PlayerData.Sound
 * volume. It loops music on the main camera's AudioSource at the PlayerData.Music volume. Awake
 * stores this instance in Manager, and every static helper goes through it, so the helpers need
 * Awake to have run first.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds at the player's sound volume, and its music on the main camera at the music volume.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager Manager;

	// Level
	public AudioClip DoorsSmashOpen;
	public AudioClip GranCackle;
	public AudioClip GranSlide;
	public AudioClip GranTripSplat;
	public AudioClip MoneyChing;
	public AudioClip Powerup;
	public AudioClip Splat;
	public AudioClip Jump;
	public AudioClip FemaleDeath;
	public AudioClip MaleDeath;

	// Menus
	public AudioClip MenuForward;
	public AudioClip MenuBack;
	public AudioClip MenuBongoTry;
	public AudioClip MenuMultiplierPower;
	public AudioClip ShopUpgrade;
	public AudioClip Sparkle;
	public AudioClip Stamp;

	// Music
	public AudioClip MainMusic;
	public AudioClip AmbientStreet;

	private AudioSource m_SoundSource;

	void Awake()
	{
		Manager = this;
		m_SoundSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySound(AudioClip clip)
	{
		// A clip left unassigned in the inspector plays nothing instead of failing.
		if (clip != null)
			m_SoundSource.PlayOneShot(clip, PlayerData.Sound);
	}

	private void PlayMusic(AudioClip clip)
	{
		AudioSource music = CameraManager.Instance.MainCamera.audio;
		// The volume is applied again on every call, even when the same clip keeps playing, so a
		// changed music setting takes effect here.
		music.volume = PlayerData.Music;

		// Asking for the clip that is already playing does not restart it.
		if (music.clip == clip && music.isPlaying)
			return;

		music.clip = clip;
		music.loop = true;
		music.Play();
	}

	public static void PlayMenuForward()
	{
		Manager.PlaySound(Manager.MenuForward);
	}

	public static void PlayMenuBack()
	{
		Manager.PlaySound(Manager.MenuBack);
	}

	public static void PlayShopUpgrade()
	{
		Manager.PlaySound(Manager.ShopUpgrade);
	}

	public static void PlayJump()
	{
		Manager.PlaySound(Manager.Jump);
	}

	public static void PlayFemaleDeath()
	{
		Manager.PlaySound(Manager.FemaleDeath);
	}

	public static void PlayMaleDeath()
	{
		Manager.PlaySound(Manager.MaleDeath);
	}

	public static void PlayMainMusic()
	{
		Manager.PlayMusic(Manager.MainMusic);
	}

	public static void PlayAmbientStreet()
	{
		Manager.PlayMusic(Manager.AmbientStreet);
	}

	public static void StopAllAudio()
	{
		// After this, a later PlayMainMusic or PlayAmbientStreet starts its clip again from the
		// beginning.
		Manager.m_SoundSource.Stop();
		CameraManager.Instance.MainCamera.audio.Stop();
	}
}
