/*
 * Loads the hit sound from Resources on first read and caches it, retrying while it is still null.
 */
using UnityEngine;

public class SoundUtils
{
	private static AudioClip _hitSound;

	public static AudioClip hitSound
	{
		get
		{
			if (_hitSound == null)
			{
				_hitSound = Resources.Load<AudioClip>("UI/Sound/hit_music");
			}
			return _hitSound;
		}
	}
}
