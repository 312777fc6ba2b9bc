/*
 * Drives a countdown display. Update ticks timeLeft down only while clockOn is set and time
 * remains, then maps the remaining fraction to the meter color, texture offset, spinner speed,
 * text and a flashing dial. setClock starts a new count, startClock and stopClock gate the
 * ticking, isGameOver reports expiry, and getScore returns the remaining fraction.
 */
using UnityEngine;

[System.Serializable]
public class GameClock : MonoBehaviour
{
  public GameController gameController ;
  private float timeLeft = 10 ;
  private float maxTime = 10 ;
  private bool clockOn ;
  private bool flashing ;

  private float flashTimer = 0.0f;

  public Transform meter ;
  public Transform spinner ;
  public Transform dial ;
  public Transform pauseWarning ;
  public TextMesh timeText ;
  public virtual void  Start (  )
{
	gameController = (GameController) GameObject.Find("GameController").GetComponent(typeof(GameController));
}

public virtual void  Update (  )
{
	//Set up a clock to deduct from this.
	if(timeLeft > 0)
	if(clockOn)timeLeft -= Time.deltaTime;
	// Remaining fraction, e.g. 3 of 10 seconds gives 0.3.
	var realTime = (timeLeft)/maxTime;
	
	// Flashing latches on below a quarter of the time until setClock starts a new count.
	if (realTime < 0.25f)
	flashing = true;
	
	Color newColor;
	
	// Green fades to yellow over the upper half and yellow to red below it; e.g. 0.3 gives the
	// red-to-yellow blend at 0.6.
	if(realTime > 0.5)
	newColor = Color.Lerp(Color.yellow,Color.green,((realTime - 0.5f)*2));
	else
	newColor = Color.Lerp(Color.red,Color.yellow, realTime*2);
	
	meter.renderer.material.color = newColor;
	
	//offset uv to represent time ticking down.
	var moveUV = 0.5f - (realTime*0.5f);
	Vector2 newPos = meter.renderer.material.mainTextureOffset;
	newPos.x = moveUV;
	meter.renderer.material.mainTextureOffset = newPos;
	
	//rotate the spinner to spin faster
	spinner.Rotate(0,0,90*(1-realTime)*Time.deltaTime);
	
	//set the text
	var seconds = (int)(timeLeft+1);
	timeText.text = Util.secondsToTime(seconds);
	
	if (flashing)
	{
		dial.renderer.material.color = Color.Lerp(dial.renderer.material.color, Color.yellow, Time.deltaTime*10);
		flashTimer -= Time.deltaTime;
		// Every 0.5 s the dial jumps to half-transparent red, then eases back toward yellow.
		if (flashTimer < 0)
		{
			flashTimer = 0.5f;
			dial.renderer.material.color = new Color(1,0,0,0.5f);
		}
	}
	
	if (Time.timeScale < 0.1f)
		pauseWarning.renderer.enabled = true;
	else
		pauseWarning.renderer.enabled = false;
}

public virtual void  setClock ( float newTime )
{
	timeLeft = newTime;
	maxTime = newTime;
	flashing = false;
}


public virtual void  stopClock (  )
{
	clockOn = false;
}

public virtual void  startClock (  )
{
	clockOn = true;
}

public virtual bool  isGameOver (  )
{
	// True only after a tick has carried timeLeft below zero.
	if(timeLeft < 0)
	{
		print("Over " + timeLeft);
		return true;
	}
	return false;
}

public virtual float  getScore (  )
{
	return timeLeft/maxTime;
}
}
