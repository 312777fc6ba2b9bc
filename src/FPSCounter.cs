using UnityEngine;

[System.Serializable]
public class FPSCounter : MonoBehaviour
{
  public float updateInterval ;
  private float accum = 0; // FPS accumulated over the interval
  private int frames = 0; // Frames drawn over the interval
  private float timeleft;  public FPSCounter (  )
	{
	 updateInterval = 0.5f;
	}
  public virtual void  Start (  )
{
	if( !guiText )
	{
		print ("FramesPerSecond needs a GUIText component!");
		enabled = false;
		return;
	}
	timeleft = updateInterval;
}

public virtual void  FixedUpdate (  )
{
	timeleft -= Time.deltaTime;
	// Time.deltaTime inside FixedUpdate is the fixed step, so this averages timeScale over the
	// fixed step rather than drawn frames.
	accum += Time.timeScale/Time.deltaTime;
	++ frames;

	
	// Interval ended - update GUI text and start new interval
	if( timeleft <= 0.0 )
	{
		// Averages the per-step samples over the interval, e.g. 25 samples summing 1250 show
		// "50.00".
		guiText.text = string.Empty + (accum/frames).ToString("f2");
		timeleft = updateInterval;
	 	accum = 0.0f;
		frames = 0;
	}
}
}
