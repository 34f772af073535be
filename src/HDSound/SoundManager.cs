/*
 * 효과음과 배경음을 AudioSource 로 재생한다. 클립은 Resources/Sound/<eSound 이름> 에서 읽는다.
 * 효과음은 DataManager.m_bSoundFlag, 배경음은 m_bBGMFlag 가 켜져 있을 때만 난다.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace HDSound
{
	public class SoundManager : MonoBehaviour
	{
		private static SoundManager _instance;
		/// <summary>
		/// Uses a SoundManager already in the scene if there is one; otherwise it makes a
		/// persistent "SoundManager" object. Awake runs inside AddComponent, so the three sources
		/// exist before the getter returns.
		/// </summary>
		public static SoundManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<SoundManager>();
					if (_instance == null)
					{
						GameObject go = new GameObject("SoundManager");
						DontDestroyOnLoad(go);
						_instance = go.AddComponent<SoundManager>();
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Filled by Initialize with one clip per eSound value; the indexers in the play methods
		/// throw KeyNotFoundException for a sound that was never added.
		/// </summary>
		private Dictionary<eSound, AudioClip> m_vClip = new Dictionary<eSound, AudioClip>();
		private AudioSource m_BGMSource;		// 배경음 (반복).
		private AudioSource m_EffectSource;		// 효과음 (겹쳐서 재생).
		private AudioSource m_StopSource;		// PlayAfterStop 전용 (시간이 지나면 멈춤).

		void Awake()
		{
			m_BGMSource = gameObject.AddComponent<AudioSource>();
			m_BGMSource.loop = true;
			m_EffectSource = gameObject.AddComponent<AudioSource>();
			m_StopSource = gameObject.AddComponent<AudioSource>();
		}

		public void Initialize()
		{
			// Clearing first lets Initialize run again without Add throwing on duplicate keys.
			m_vClip.Clear();
			foreach (eSound sound in System.Enum.GetValues(typeof(eSound)))
			{
				// A clip missing from Resources is stored as null, not skipped.
				m_vClip.Add(sound, Resources.Load<AudioClip>("Sound/" + sound.ToString()));
			}
		}

		public void SoundPlay(eSound sound)
		{
			if (!DataManager.instance.m_bSoundFlag)
			{
				return;
			}
			// PlayOneShot lets clips overlap on the one effect source instead of cutting off the
			// one before.
			m_EffectSource.PlayOneShot(m_vClip[sound]);
		}

		public void PlayBGM(eSound bgm, float volume)
		{
			m_BGMSource.clip = m_vClip[bgm];
			m_BGMSource.volume = volume;
			// The clip and volume are set even with BGM off, but Play is called only when the flag
			// is on.
			if (DataManager.instance.m_bBGMFlag)
			{
				m_BGMSource.Play();
			}
		}

		public void StopBGM()
		{
			m_BGMSource.Stop();
		}

		// 앞의 소리를 멈추고 sound 를 volume 으로 틀어, playTime 초 뒤부터 fadeTime 초 동안 줄여 멈춘다.
		public void PlayAfterStop(eSound sound, bool loop, float playTime, float volume, float fadeTime)
		{
			// Stopping coroutines cancels a FadeStop left from an earlier call, which could
			// otherwise fade or stop the new sound.
			StopAllCoroutines();
			m_StopSource.Stop();
			if (!DataManager.instance.m_bSoundFlag)
			{
				return;
			}
			m_StopSource.clip = m_vClip[sound];
			m_StopSource.loop = loop;
			m_StopSource.volume = volume;
			m_StopSource.Play();
			StartCoroutine(FadeStop(playTime, volume, fadeTime));
		}

		IEnumerator FadeStop(float playTime, float volume, float fadeTime)
		{
			// fStartTime is when the fade begins; realtimeSinceStartup keeps running while the
			// game is paused or timeScale is 0.
			float fStartTime = Time.realtimeSinceStartup + playTime;
			while (Time.realtimeSinceStartup < fStartTime + fadeTime)
			{
				if (Time.realtimeSinceStartup > fStartTime)
				{
					// Volume falls linearly. With volume 1, playTime 2 and fadeTime 0.5, at 2.25 s
					// it is 1 × (1 − 0.25 / 0.5) = 0.5.
					m_StopSource.volume = volume * (1f - (Time.realtimeSinceStartup - fStartTime) / fadeTime);
				}
				yield return null;
			}
			// Stops looping clips too. With fadeTime 0 the sound just stops after playTime and the
			// division is never reached.
			m_StopSource.Stop();
		}
	}
}
