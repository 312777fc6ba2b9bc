/*
 * Drives a unit's legacy Animation clips from its movement and ball state. Start waits briefly,
 * fetches UnitController and UnitMover from the same object, then sets each clip's wrap mode,
 * layer and, for upper-body clips, a mixing transform. Each frame, Update derives currentState
 * from speed, pushing, inAir and tackle target, crossfades the matching clip, toggles foot dust,
 * and overlays ball-holding clips on higher layers. The other public methods play one-shot clips
 * or set inAir and currentState. Because inAir forces Dead in Update, sackedAnim, knockBackAnim
 * and jumpAnim freeze locomotion until standUpAnim or reset clears it.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class UnitAnimator : MonoBehaviour
{
    public Transform Unit;
    public UnitController unitController;
    public UnitMover unitMover;
    public GameObject dustEffect;

    /// <summary>
    /// Mixing roots taken from UnitController in Start, so the upper-body clips animate only these
    /// bone subtrees.
    /// </summary>
    private Transform torsoTwist;
    private Transform rightShoulder;
    
    public bool isPushing;
    public bool backstep;
    /// <summary>
    /// Set by sackedAnim, knockBackAnim and jumpAnim, cleared by standUpAnim and reset; while true,
    /// Update forces the Dead state.
    /// </summary>
    public bool inAir;

    /// <summary>
    /// The comparison is strict: with a threshold of 5, a speed of 5 stays Moving and 5.1 becomes
    /// Sprinting.
    /// </summary>
    public float sprintThreshold;
    public AnimState currentState = AnimState.Idle;

    /// <summary>
    /// Runs as a coroutine, so Update's unitMover guard skips frames until the assignments after
    /// the short wait have run.
    /// </summary>
    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(0.01f);
        unitController = (UnitController)gameObject.GetComponent(typeof(UnitController));
        unitMover = (UnitMover)gameObject.GetComponent(typeof(UnitMover));

        torsoTwist = unitController.torsoTwist;
        // Two levels above the right hand, so HoldBall, mixed from here, moves only that arm's
        // hierarchy and leaves the legs on locomotion.
        rightShoulder = unitController.rightHand.parent.parent;

        if (!torsoTwist)
            print("Torso Not Found");

        // sets animations
        // IDLE STATES
        Unit.animation["Anim_Idle"].wrapMode = WrapMode.Loop;
        Unit.animation["Anim_Idle"].layer = 1;
        // Each unit gets its own idle and stance speed between 0.8 and 1.2, so units standing
        // together do not play in lockstep.
        Unit.animation["Anim_Idle"].speed = UnityEngine.Random.Range(0.8f, 1.2f);

        Unit.animation["Anim_Stance"].wrapMode = WrapMode.Loop;
        Unit.animation["Anim_Stance"].layer = 1;
        Unit.animation["Anim_Stance"].speed = UnityEngine.Random.Range(0.8f, 1.2f);

        // ACTION STATES
        Unit.animation["Anim_Run"].wrapMode = WrapMode.Loop;
        Unit.animation["Anim_Run"].layer = 1;

        Unit.animation["Anim_Tackle"].wrapMode = WrapMode.Loop;
        Unit.animation["Anim_Tackle"].layer = 1;

        Unit.animation["Anim_BackPedal"].wrapMode = WrapMode.Loop;
        Unit.animation["Anim_BackPedal"].layer = 1;

        Unit.animation["Anim_Sprint"].wrapMode = WrapMode.Loop;
        Unit.animation["Anim_Sprint"].layer = 1;

        Unit.animation["Anim_Push"].wrapMode = WrapMode.Loop;
        Unit.animation["Anim_Push"].layer = 1;

        Unit.animation["Anim_Sacked"].wrapMode = WrapMode.ClampForever;
        Unit.animation["Anim_Sacked"].layer = 1;

        Unit.animation["Anim_Block"].wrapMode = WrapMode.Loop;
        Unit.animation["Anim_Block"].layer = 1;

        Unit.animation["Anim_InAir"].wrapMode = WrapMode.ClampForever;
        // Layer 2 outranks the layer-1 locomotion clips. ClampForever holds the final pose until
        // another clip replaces it.
        Unit.animation["Anim_InAir"].layer = 2;

        Unit.animation["Anim_HitGround"].wrapMode = WrapMode.ClampForever;
        Unit.animation["Anim_HitGround"].layer = 2;

        Unit.animation["Anim_GetUp"].wrapMode = WrapMode.Once;
        Unit.animation["Anim_GetUp"].layer = 2;

        // BALL HOLDING ANIMATIONS

        // NON QB
        Unit.animation["Anim_HoldBall"].wrapMode = WrapMode.Loop;
        // Layer 4 sits above locomotion but is restricted by the mixing transform, so running
        // continues under the ball-holding arm.
        Unit.animation["Anim_HoldBall"].layer = 4;
        Unit.animation["Anim_HoldBall"].AddMixingTransform(rightShoulder);

        // QUARTERBACK
        Unit.animation["Anim_QBIdle"].wrapMode = WrapMode.Loop;
        Unit.animation["Anim_QBIdle"].layer = 4;
        Unit.animation["Anim_QBIdle"].AddMixingTransform(torsoTwist);

        Unit.animation["Anim_QBReady"].wrapMode = WrapMode.ClampForever;
        // Ready, throw, jump, catch and miss share layer 5, above the QB idle on layer 4.
        Unit.animation["Anim_QBReady"].layer = 5;
        Unit.animation["Anim_QBReady"].AddMixingTransform(torsoTwist);

        Unit.animation["Anim_QBThrow"].wrapMode = WrapMode.Once;
        Unit.animation["Anim_QBThrow"].layer = 5;
        Unit.animation["Anim_QBThrow"].AddMixingTransform(torsoTwist);

        // CATCH / MISS ANIMATIONS
        Unit.animation["Anim_Jump"].wrapMode = WrapMode.Once;
        Unit.animation["Anim_Jump"].layer = 5;

        Unit.animation["Anim_Catch"].wrapMode = WrapMode.Loop;
        Unit.animation["Anim_Catch"].layer = 5;
        Unit.animation["Anim_Catch"].AddMixingTransform(torsoTwist);

        Unit.animation["Anim_Miss"].wrapMode = WrapMode.Once;
        Unit.animation["Anim_Miss"].layer = 5;
        Unit.animation["Anim_Miss"].AddMixingTransform(torsoTwist);
    }

    public virtual void Update()
    {
        if (!unitMover)
            return;

        // STATE MACHINE
        if ((currentState != AnimState.Dead) && (currentState != AnimState.Tackling))
        {
            if (unitMover.currentSpeed > sprintThreshold)
            {
                currentState = AnimState.Sprinting;
            }
            else if (unitMover.currentSpeed > 0)
            {
                currentState = AnimState.Moving;
                
                if (isPushing)
                    currentState = AnimState.Pushing;
            }
            else
            {
                // Stance survives only at zero speed. Any positive speed turns it into Moving or
                // Sprinting.
                if (currentState != AnimState.Stance)
                    currentState = AnimState.Idle;
            }
        }

        if (inAir)
            currentState = AnimState.Dead;

        // Checked after inAir, so a tackle target wins over the Dead state set just above.
        if (unitMover.tackleTarget)
            currentState = AnimState.Tackling;


        // ANIMATION STATE
        switch (currentState)
        {
            case AnimState.Idle:
                // The IsPlaying checks stop the crossfade from restarting every frame while the
                // clip already runs.
                if (!Unit.animation.IsPlaying("Anim_Idle"))
                    Unit.animation.CrossFade("Anim_Idle", 0.3f);
                break;

            case AnimState.Moving:
                // backstep swaps in the backpedal clip for both Moving and Sprinting.
                if (!backstep)
                {
                    if (!Unit.animation.IsPlaying("Anim_Run"))
                        Unit.animation.CrossFade("Anim_Run", 0.1f);
                }
                else
                {
                    if (!Unit.animation.IsPlaying("Anim_BackPedal"))
                        Unit.animation.CrossFade("Anim_BackPedal", 0.1f);
                }
                break;

            case AnimState.Sprinting:
                if (!backstep)
                {
                    if (!Unit.animation.IsPlaying("Anim_Sprint"))
                        Unit.animation.CrossFade("Anim_Sprint", 0.1f);
                }
                else
                {
                    if (!Unit.animation.IsPlaying("Anim_BackPedal"))
                        Unit.animation.CrossFade("Anim_BackPedal", 0.1f);
                }

                break;

            case AnimState.Pushing:
                if (!Unit.animation.IsPlaying("Anim_Push"))
                    Unit.animation.CrossFade("Anim_Push", 0.5f);
                break;

            case AnimState.Tackling:
                if (!Unit.animation.IsPlaying("Anim_Tackle"))
                    Unit.animation.CrossFade("Anim_Tackle", 0.5f);
                break;

            // No clip is chosen here, so whatever sacked, knock-back or hit-ground clip was
            // started elsewhere keeps playing.
            case AnimState.Dead:
                break;

            case AnimState.Stance:
                // Quarterbacks reuse the idle clip in stance; other players use the stance clip.
                if (unitController.playerType == PlayerType.Quarterback)
                {
                    if (!Unit.animation.IsPlaying("Anim_Idle"))
                        Unit.animation.CrossFade("Anim_Idle", 0.3f);
                }
                else
                {
                    if (!Unit.animation.IsPlaying("Anim_Stance"))
                        Unit.animation.CrossFade("Anim_Stance", 0.3f);
                }
                break;
        }

        // FOOT DUST PARTICLES
        if (currentState == AnimState.Pushing)
            unitController.footDust.emit = true;
        else
            unitController.footDust.emit = false;





        // HAS BALL ANIMATIONS
        if (unitController.hasBall)
        {
            if((unitController.playerType == PlayerType.Quarterback) && (unitController.canThrow))
            {
                if (!Unit.animation.IsPlaying("Anim_QBIdle"))
                    Unit.animation.CrossFade("Anim_QBIdle", 0.5f);
            }
            else
            {
                if (!Unit.animation.IsPlaying("Anim_HoldBall"))
                    Unit.animation.CrossFade("Anim_HoldBall", 0.5f);
            }
        }
        else
        {
            if ((unitController.playerType == PlayerType.Quarterback) && (unitController.canThrow))
            {
                if (Unit.animation.IsPlaying("Anim_QBIdle"))
                    Unit.animation.Stop("Anim_QBIdle");
            }
            else
            {
                if (Unit.animation.IsPlaying("Anim_HoldBall"))
                    Unit.animation.Stop("Anim_HoldBall");
            }
        }
    }

    /// <summary>
    /// Zeroing speed sends the next Update into the zero-speed branch, which keeps Stance instead
    /// of resetting to Idle.
    /// </summary>
    public virtual void enterStance()
    {
        currentState = AnimState.Stance;
        unitMover.currentSpeed = 0;
    }

    /// <summary>
    /// Kinematic removes the body from physics, and inAir forces Dead, so the clamped Sacked pose
    /// stays.
    /// </summary>
    public virtual void sackedAnim()
    {
        Unit.animation.CrossFade("Anim_Sacked", 0.3f);
        rigidbody.isKinematic = true;
        inAir = true;
        Instantiate(dustEffect, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// inAir forces Dead, so the clamped InAir pose holds until hitGroundAnim or reset follows.
    /// </summary>
    public virtual void knockBackAnim()
    {
        Unit.animation.CrossFade("Anim_InAir", 0.3f);
        inAir = true;
        unitController.collisionOff();
    }

    /// <summary>
    /// A unit on the GroundOnly layer gets up at once. Otherwise the hit-ground pose plays with
    /// angular drag raised to 10 for two seconds. Standing up is skipped if inAir was already
    /// cleared during the wait, for example by reset.
    /// </summary>
    public virtual IEnumerator hitGroundAnim()
    {
        Instantiate(dustEffect, transform.position, Quaternion.identity);

		if (gameObject.layer == LayerMask.NameToLayer("GroundOnly"))
		{
			standUpAnim();
			yield break;
		}

		Unit.animation.Play("Anim_HitGround");
        rigidbody.angularDrag = 10;

        yield return new WaitForSeconds(2);

        if (!inAir)
            yield break;

        standUpAnim();
    }

    /// <summary>
    /// Restores the default angular drag of 0.05 and turns collisions back on. Returning to Idle
    /// lets Update resume locomotion.
    /// </summary>
    public virtual void standUpAnim()
    {
        rigidbody.angularDrag = 0.05f;
        Unit.animation.CrossFade("Anim_GetUp", 0.1f);
        inAir = false;
        unitController.collisionOn();
        currentState = AnimState.Idle;
    }

    /// <summary>
    /// Stops every clip. The null check allows a call before Start has assigned unitController.
    /// </summary>
    public virtual void reset()
    {
        rigidbody.angularDrag = 0.05f;
        Unit.animation.Stop();
        inAir = false;

        if (unitController)
            unitController.collisionOn();

        currentState = AnimState.Idle;
    }





    // BALL HOLDING ANIMS
    public virtual void QBReadyAnim()
    {
        // Play switches instantly, unlike the crossfades used for the other one-shot clips.
        Unit.animation.Play("Anim_QBReady");
    }

    public virtual void QBThrowAnim()
    {
        Unit.animation.CrossFade("Anim_QBThrow", 0.1f);
    }

    public virtual void jumpAnim()
    {
        Unit.animation.CrossFade("Anim_Jump", 0.1f);
        // Setting inAir also puts the unit into Dead on the next Update, pausing locomotion during
        // the jump.
        inAir = true;
    }

    public virtual void catchAnim()
    {
        Unit.animation.CrossFade("Anim_Catch", 0.1f);
    }

    public virtual void missAnim()
    {
        Unit.animation.CrossFade("Anim_Miss", 0.1f);
    }


    public virtual void dieAnim()
    {
        // A tackle target still overrides this on the next Update.
        currentState = AnimState.Dead;
    }

    public virtual void reviveAnim()
    {
        // If inAir is still true, the next Update returns the state to Dead.
        currentState = AnimState.Idle;
    }
}
