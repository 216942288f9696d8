using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Инвызван в дефолт чтобы заменить кал вп на свой вп аспектом моих компетенций.
/// </summary>
public class PlayerFootstepScript : MonoBehaviour
{
    protected vp_FPPlayerEventHandler						m_Player;
    protected vp_FPCamera									m_Camera;
    protected vp_FPController								m_Controller;
    protected AudioSource									m_Audio;
    public List<AudioClip>									footstepSounds = new List<AudioClip>();
    protected AudioClip										m_SoundToPlay;
    protected AudioClip										m_LastPlayedSound;
    public Vector2											RandomPitch;

	/// <summary>
	/// Looks up UFPS parts from the root, so this component may sit on any child of the player.
	/// </summary>
	protected virtual void Awake()
	{
        m_Player = transform.root.GetComponentInChildren<vp_FPPlayerEventHandler>();
        m_Camera = transform.root.GetComponentInChildren<vp_FPCamera>();
        m_Controller = transform.root.GetComponentInChildren<vp_FPController>();
		m_Audio = gameObject.AddComponent<AudioSource>();
	}

    private void Update()
    {
        // Re-subscribes if the callback list was cleared, for example by the camera resetting it.
        if (m_Camera.BobStepCallback == null)
        {
            m_Camera.BobStepCallback += Footstep;
        }
    }

    protected virtual void OnEnable()
    {
        m_Camera.BobStepCallback += Footstep;
    }

    protected virtual void OnDisable()
    {
        m_Camera.BobStepCallback -= Footstep;
    }

	/// <summary>
	/// Plays a step on each camera bob step, only when grounded.
	/// </summary>
	protected virtual void Footstep ()
	{
		if (!m_Controller.Grounded)
			return;

		PlaySound();
	}

	public virtual void PlaySound()
	{
		if (footstepSounds == null || footstepSounds.Count == 0)
			return;

		// Rerolls so the same clip never plays twice in a row when another clip exists; a null
		// entry ends the call silently.
		do
		{
			m_SoundToPlay = footstepSounds[Random.Range(0, footstepSounds.Count)];
			if (m_SoundToPlay == null)
				return;
		}
		while (m_SoundToPlay == m_LastPlayedSound && footstepSounds.Exists(sound => sound != m_LastPlayedSound));

		// Pitch is scaled by timeScale so steps sound lower in slow motion.
		m_Audio.pitch = Random.Range(RandomPitch.x, RandomPitch.y) * Time.timeScale;
		m_Audio.clip = m_SoundToPlay;
		m_Audio.Play();
		m_LastPlayedSound = m_SoundToPlay;
	}
}
