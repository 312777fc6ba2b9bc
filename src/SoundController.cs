/*
 * Plays game sound effects as one-shots through this object's AudioSource, so overlapping calls
 * layer rather than cut each other off.
 */
using UnityEngine;

[System.Serializable]
public class SoundController : MonoBehaviour
{
	public AudioClip hike;
	
	public AudioClip[] hits;
	
	public AudioClip passBlocked;
	
	public AudioClip passCompleted;
	
	public AudioClip passIncomplete;
	
	public AudioClip firstDown;
	
	public AudioClip victory;
	
	public AudioClip sack;
	
	public AudioClip defeat;
	
	public AudioClip pass;
	
	public AudioClip oneStar;
	
	public AudioClip twoStars;
	
	public AudioClip threeStars;
	
	public AudioClip dropped;

	public AudioClip expUp;

	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void playHitSound()
	{
		// The integer Range excludes the maximum, so any clip index can be picked. The volume is
		// random between 0 and 0.5.
		var hit = UnityEngine.Random.Range(0, hits.Length);
		float volume = UnityEngine.Random.Range(0f, 0.5f);
		audio.PlayOneShot(hits[hit], volume);
	}
	
	public virtual void playPassBlocked()
	{
		audio.PlayOneShot(passBlocked);
	}
	
	public virtual void playPassCompleted()
	{
		audio.PlayOneShot(passCompleted);
	}
	
	public virtual void playPassIncomplete()
	{
		audio.PlayOneShot(passIncomplete);
	}
	
	public virtual void playVictory()
	{
		audio.PlayOneShot(victory);
	}
	
	public virtual void playFirstDown()
	{
		audio.PlayOneShot(firstDown);
	}
	
	public virtual void playSack()
	{
		audio.PlayOneShot(sack);
	}
	
	public virtual void playHike()
	{
		audio.PlayOneShot(hike);
	}
	
	public virtual void playDefeat()
	{
		audio.PlayOneShot(defeat);
	}
	
	public virtual void playDropped()
	{
		audio.PlayOneShot(dropped);
	}
	
	public virtual void playPass()
	{
		audio.PlayOneShot(pass);
	}

	public virtual void playExpUp()
	{
		audio.PlayOneShot (expUp);
	}
	
	/// <summary>
	/// Only amounts 1, 2 and 3 play a sound; any other amount is silent.
	/// </summary>
	public virtual void playStars(int amount)
	{
		if (amount == 1)
		{
			audio.PlayOneShot(oneStar);
		}
		else if (amount == 2)
		{
			audio.PlayOneShot(twoStars);
		}
		else if (amount == 3)
		{
			audio.PlayOneShot(threeStars);
		}
	}
}
