/// <summary>
/// A boss target that takes several hits. Each correct hit spends one HitPoint, picks a new key,
/// adds 20 to the timer and flashes. Only the hit that brings HitPoints to 0 launches it through
/// the base Hit, which reports HitSuccess: with 20 points, that is the twentieth hit.
/// </summary>
public class HittableBoss : HittableObject
{
    [UnityEngine.Header("Boss Settings")]
    public float HitPoints = 20;
    public float MaxHP = 20;

    public UnityEngine.GameObject TextBubbleDisplay;

    public void UpdateDisplay()
    {
        GameManager.go.BossHPValue.text = HitPoints + "/" + MaxHP;
        GameManager.go.BossHPBar.normalizedValue = HitPoints / MaxHP;
    }

    /// <summary>
    /// Unlike the base, landing does not flash.
    /// </summary>
    override public void Land()
    {
        //No Flashing, just time it!
        HasLanded = true;
    }

    override public void Hit(UnityEngine.Vector2 direction)
    {
        HitPoints--;

        SetRandomKey();

        GameManager.go.AddToTimer(20);

        Flash();

        AudioManager.PlaySound(AudioManager.go.GetRandomHitSFX());

        AudioManager.PlaySound(AudioManager.go.MonsterHit);

        if (HitPoints <= 0)
        {    
            rb.constraints = UnityEngine.RigidbodyConstraints2D.None;
            TextBubbleDisplay.SetActive(false);

            base.Hit(direction);
        }       

        UpdateDisplay();
    }
}
