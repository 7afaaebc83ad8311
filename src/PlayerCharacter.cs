/// <summary>
/// Turns left and right input into hits on the game manager's current target. Update reads the
/// arrow keys and bumpers, and HitLeft and HitRight take calls from the gamepad. All three run the
/// same checks: play is in progress, a target exists, input isn't blocked, and the target has
/// landed and has not been hit. A press that matches the target's Trigger animates the player,
/// moves it to the opposite side and launches the target away. A wrong press costs a life through
/// HitMiss.
/// </summary>
public class PlayerCharacter : UnityEngine.MonoBehaviour
{
    //Events Delegates
    public delegate void HitLeftDelegate();
    /// <summary>
    /// Raised before the press is judged, so listeners react to wrong presses as well as right
    /// ones.
    /// </summary>
    public HitLeftDelegate hitLeft;

    public delegate void HitRightDelegate();
    public HitRightDelegate hitRight;

    /// <summary>
    /// Both are looked up in Awake, so the hit paths and EndOfRound need an Animator and
    /// SpriteRenderer on this object.
    /// </summary>
    private UnityEngine.Animator anim;
    private UnityEngine.SpriteRenderer spr;

    private void Awake()
    {
        anim = GetComponent<UnityEngine.Animator>();
        spr = GetComponent<UnityEngine.SpriteRenderer>();
    }

    /// <summary>
    /// GameManager sets this to true for its end-of-level and game-over pauses and back to false
    /// afterwards.
    /// </summary>
    public void EndOfRound(bool newState)
    {
        anim.SetBool("EndOfRound", newState);
    }

    //These are from the gamepad.
    public void HitLeft()
    {
        if (GameManager.GameState == GameManager.GameStates.InGame)
        {
            if (GameManager.CurrentTargetObject != null)
            {
                // blockInput is true for one second after each state change and stays true through
                // the end-of-round pauses.
                if (!GameManager.go.blockInput)
                {
                    // A target that is still falling ignores presses entirely, so an early press
                    // is neither a hit nor a miss.
                    if (GameManager.CurrentTargetObject.HasLanded)
                    {
                        // Stops a block that is flying off from being hit again before the current
                        // target moves on.
                        if (!GameManager.CurrentTargetObject.HasBeenHit)
                        {
                            hitLeft?.Invoke();

                            // The player stands at x 1 facing flipped and pushes the target toward
                            // -x: with the default HitStrength (100, 0), the force is (-100, 0).
                            if (GameManager.CurrentTargetObject.Trigger == UnityEngine.KeyCode.LeftArrow)
                            {
                                //Animate.
                                anim.SetTrigger("Hit");

                                //Move the player
                                transform.SetPositionAndRotation(new UnityEngine.Vector2(1, -0.75f), UnityEngine.Quaternion.identity);
                                spr.flipX = true;

                                //Launch the Target
                                GameManager.CurrentTargetObject.Hit(new UnityEngine.Vector2(-GameManager.go.HitStrength.x, GameManager.go.HitStrength.y));
                            }
                            else
                            {
                                // A wrong side gets no animation or move, only the lost life.
                                GameManager.go.HitMiss();
                            }
                        }
                    }
                }               
            }
        }
    }

    public void HitRight()
    {
        if (GameManager.GameState == GameManager.GameStates.InGame)
        {
            if (GameManager.CurrentTargetObject != null)
            {
                if (!GameManager.go.blockInput)
                {
                    if (GameManager.CurrentTargetObject.HasLanded) { 
                        if (!GameManager.CurrentTargetObject.HasBeenHit)
                        {
                            hitRight?.Invoke();

                            // Mirror of HitLeft: the player goes to x -1, unflipped, and the
                            // target is pushed toward +x.
                            if (GameManager.CurrentTargetObject.Trigger == UnityEngine.KeyCode.RightArrow)
                            {
                                //Animate.
                                anim.SetTrigger("Hit");

                                //Move the player
                                transform.SetPositionAndRotation(new UnityEngine.Vector2(-1, -0.75f), UnityEngine.Quaternion.identity);
                                spr.flipX = false;

                                //Launch the Target
                                GameManager.CurrentTargetObject.Hit(new UnityEngine.Vector2(GameManager.go.HitStrength.x, GameManager.go.HitStrength.y));
                            }
                            else
                            {
                                GameManager.go.HitMiss();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the same checks as HitLeft and HitRight each frame before reading any input; the
    /// LeftBumper and RightBumper buttons must be defined in the input settings.
    /// </summary>
    private void Update()
    {
        //Main loop for detecting left or right press.
        //Inputs only work when the game is in game state.

        //Null reference guard on the target object.
        if (GameManager.GameState == GameManager.GameStates.InGame)
        {
            if (GameManager.CurrentTargetObject != null)
            {
                if (!GameManager.go.blockInput)
                {
                    if (GameManager.CurrentTargetObject.HasLanded)
                    {
                        if (!GameManager.CurrentTargetObject.HasBeenHit)
                        {
                            // GetKeyDown and GetButtonDown are true only on the frame of the
                            // press, so holding the key hits once.
                            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftArrow) || UnityEngine.Input.GetButtonDown("LeftBumper"))
                            {
                                hitLeft?.Invoke();

                                if (GameManager.CurrentTargetObject.Trigger == UnityEngine.KeyCode.LeftArrow)
                                {
                                    //Animate.
                                    anim.SetTrigger("Hit");

                                    //Move the player
                                    transform.SetPositionAndRotation(new UnityEngine.Vector2(1, -0.75f), UnityEngine.Quaternion.identity);
                                    spr.flipX = true;

                                    //Launch the Target
                                    GameManager.CurrentTargetObject.Hit(new UnityEngine.Vector2(-GameManager.go.HitStrength.x, GameManager.go.HitStrength.y));
                                }
                                else
                                {
                                    // A miss can end the round, since HitMiss starts the game-over
                                    // pause when the last life is gone.
                                    GameManager.go.HitMiss();
                                }
                            }

                            // Only one side is judged a frame, as a left press may already have
                            // moved the target on to a block that hasn't passed the checks above.
                            else if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.RightArrow) || UnityEngine.Input.GetButtonDown("RightBumper"))
                            {
                                hitRight?.Invoke();

                                if (GameManager.CurrentTargetObject.Trigger == UnityEngine.KeyCode.RightArrow)
                                {
                                    //Animate.
                                    anim.SetTrigger("Hit");

                                    //Move the player
                                    transform.SetPositionAndRotation(new UnityEngine.Vector2(-1, -0.75f), UnityEngine.Quaternion.identity);
                                    spr.flipX = false;

                                    //Launch the Target
                                    GameManager.CurrentTargetObject.Hit(new UnityEngine.Vector2(GameManager.go.HitStrength.x, GameManager.go.HitStrength.y));
                                }
                                else
                                {
                                    GameManager.go.HitMiss();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
