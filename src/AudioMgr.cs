/*
 * Plays sound effects through the attached AudioSource and loops background music through a second
 * source, switching between the first two background clips each time that source goes quiet. Inst
 * is assigned in Awake and is null before then. The on/off flag is loaded from ConfigHelper in
 * Awake and written back whenever IsAudioOn changes.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioMgr : MonoBehaviour
{
	private static AudioMgr _inst;

	private AudioSource mAudioSource;

	private bool mIsAudioOn = true;

	public AudioSource m_backgroundAudioSource;

	public AudioClip[] m_BackgroundAudios;

	public AudioClip m_clickAudio;

	public AudioClip[] m_correctAudio;

	public AudioClip m_errorAudio;

	public AudioClip m_passAudio;

	private int mbackMusicIndex;

	public static AudioMgr Inst
	{
		get
		{
			return _inst;
		}
	}

	public bool IsAudioOn
	{
		get
		{
			return mIsAudioOn;
		}
		set
		{
			// Turning sound off stops the music at once; turning it on starts nothing here, and
			// Update resumes music on its next frame because the source is idle.
			if (mIsAudioOn != value)
			{
				ConfigHelper.AudioIsON = value;
				mIsAudioOn = value;
				if (!value && m_backgroundAudioSource.isPlaying)
				{
					m_backgroundAudioSource.Stop();
				}
			}
		}
	}

	private void Awake()
	{
		_inst = this;
		mAudioSource = GetComponent<AudioSource>();
		mIsAudioOn = ConfigHelper.AudioIsON;
	}

	private void Start()
	{
		if (mIsAudioOn)
		{
			m_backgroundAudioSource.PlayOneShot(m_BackgroundAudios[mbackMusicIndex]);
		}
	}

	private void Update()
	{
		if (mIsAudioOn && m_backgroundAudioSource.enabled && !m_backgroundAudioSource.isPlaying)
		{
			if (mbackMusicIndex == 0)
			{
				mbackMusicIndex = 1;
			}
			else
			{
				mbackMusicIndex = 0;
			}
			m_backgroundAudioSource.PlayOneShot(m_BackgroundAudios[mbackMusicIndex]);
		}
	}

	public void PuaseMusic()
	{
		// A disabled source also blocks Update's restart until RestartMusic enables it again.
		m_backgroundAudioSource.enabled = false;
	}

	public void RestartMusic()
	{
		m_backgroundAudioSource.enabled = true;
	}

	public void PlayClickMusic()
	{
		if (mIsAudioOn && m_clickAudio != null)
		{
			mAudioSource.PlayOneShot(m_clickAudio);
		}
	}

	public void PlayCorrectAdudio()
	{
		// Int Random.Range excludes the upper bound, so index is 0 or 1 and m_correctAudio needs
		// two clips.
		int index = Random.Range(0, 2);
		if (mIsAudioOn && m_correctAudio != null)
		{
			mAudioSource.PlayOneShot(m_correctAudio[index]);
		}
	}

	public void PlayErrorAdudio()
	{
		if (mIsAudioOn && m_errorAudio != null)
		{
			mAudioSource.PlayOneShot(m_errorAudio);
		}
	}

	public void PlayPassAdudio()
	{
		if (mIsAudioOn && m_passAudio != null)
		{
			mAudioSource.PlayOneShot(m_passAudio);
		}
	}
}
