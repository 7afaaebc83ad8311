/// <summary>
/// A target block in the tower. It starts falling slowly and picks the Left or Right arrow at
/// random as its Trigger, shown as L or R. While it is the current target and has not landed,
/// Update casts a ray each frame and marks it landed when the hit is closer than 0.2. Hit launches
/// it, sets HasBeenHit, reports HitSuccess and destroys it three seconds later. Awake caches the
/// required Rigidbody2D, Animator and Collider2D.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody2D))]
[UnityEngine.RequireComponent(typeof(UnityEngine.Animator))]
[UnityEngine.RequireComponent(typeof(UnityEngine.Collider2D))]
public class HittableObject : UnityEngine.MonoBehaviour
{
    public UnityEngine.TextMesh triggerText;

    protected UnityEngine.Rigidbody2D rb;
    private UnityEngine.Collider2D bc;
    private UnityEngine.Animator anim;

    /// <summary>
    /// SetRandomKey picks uniformly from these, so each key has a 1 in 2 chance.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.KeyCode> availableKeys = new System.Collections.Generic.List<UnityEngine.KeyCode>(new UnityEngine.KeyCode[]{ UnityEngine.KeyCode.LeftArrow, UnityEngine.KeyCode.RightArrow });
    
    public bool HasBeenHit;

    public bool HasLanded;

    public UnityEngine.KeyCode Trigger;

    public void Awake()
    {
        rb = GetComponent<UnityEngine.Rigidbody2D>();
        anim = GetComponent<UnityEngine.Animator>();
        bc = GetComponent<UnityEngine.Collider2D>();

        //Initial Movement/Facing
        rb.velocity = new UnityEngine.Vector2(0, -0.3f);


        SetRandomKey();
    }

    UnityEngine.RaycastHit2D rayresult;

    void Update()
    {
        int mask = UnityEngine.LayerMask.GetMask("Floor");

        if (GameManager.CurrentTargetObject == this && !HasLanded)
        {
            rayresult = UnityEngine.Physics2D.Raycast(transform.position, new UnityEngine.Vector2(0, 1), mask);

            UnityEngine.Debug.Log(rayresult.collider.gameObject.name + " " + rayresult.distance);

            if (rayresult.distance < 0.2)
            {
                Land();
            }
        }

    }

    virtual public void Land()
    {
        HasLanded = true;
        Flash();
    }

    protected void SetRandomKey() { 

        Trigger = availableKeys[UnityEngine.Random.Range(0, availableKeys.Count)];
        SetTriggerDisplay();
    }

    public void SetTriggerDisplay()
    {
        // A Trigger outside the switch leaves the text empty.
        string newLetter = "";

        switch (Trigger)
        {
            case UnityEngine.KeyCode.LeftArrow:
                newLetter = "L";
                break;

            case UnityEngine.KeyCode.RightArrow:
                newLetter = "R";
                break;
        }

        triggerText.text = newLetter;
    }

    virtual public void Hit(UnityEngine.Vector2 direction)
    {
        //Let it fly!
        bc.isTrigger = true;
        rb.constraints = UnityEngine.RigidbodyConstraints2D.None;
        
        rb.AddForce(direction);
        // The torque is half the horizontal force with the sign flipped, so a push of x 100 gives
        // -50, a clockwise spin.
        rb.AddTorque(-direction.x / 2);

        Flash();

        HasBeenHit = true;

        //Destroy in 3 seconds.
        StartCoroutine(DelayedDestroy(3));

        // This is reported last because HitSuccess moves the game's current target on to the next
        // block.
        GameManager.go.HitSuccess();
    }

    private System.Collections.IEnumerator DelayedDestroy(float time)
    {
        yield return new UnityEngine.WaitForSeconds(time);
        UnityEngine.Object.Destroy(this.gameObject);
    }

    protected void Flash()
    {
        anim.SetTrigger("Flash");
    }
}
