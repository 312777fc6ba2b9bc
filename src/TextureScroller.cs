/*
 * Scrolls a renderer's main texture each frame by scrollSpeed times elapsed time, using either
 * unscaled wall-clock time or Unity's scaled frame time; setScroll nudges the offset and
 * setAbsolute replaces it.
 */
using UnityEngine;

[System.Serializable]
public class TextureScroller : UnityEngine.MonoBehaviour {
    public Vector2 scrollSpeed;
    public Transform optionalTarget;
    public bool realTime;
    private double lastTime = 0;
    private double currentTime = 0;
    private float deltaTime;
    public virtual void  Start (){
        // Without an assigned target, the component scrolls its own object's material.
        if(!optionalTarget)
            optionalTarget = this.transform;
        lastTime = Time.realtimeSinceStartup;
    }
    
    public virtual void  Update (){
        currentTime = Time.realtimeSinceStartup;
        deltaTime = (float)(currentTime - lastTime);
        lastTime = Time.realtimeSinceStartup;
        
        // Real time ignores Time.timeScale, so scrolling goes on while the game is paused; a speed
        // of (0.5, 0) over two seconds adds (1, 0).
        if(realTime)
            optionalTarget.renderer.material.mainTextureOffset += (deltaTime * scrollSpeed);
        else
            optionalTarget.renderer.material.mainTextureOffset += (Time.deltaTime * scrollSpeed);
    }
    
    public virtual void  setScroll ( Vector2  amount  ){
        optionalTarget.renderer.material.mainTextureOffset = optionalTarget.renderer.material.mainTextureOffset + amount;
    }
    
    public virtual void  setAbsolute ( Vector2  offset  ){
        optionalTarget.renderer.material.mainTextureOffset = offset;
    }
}
