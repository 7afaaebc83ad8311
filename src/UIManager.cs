/// <summary>
/// Plays the fist animations and the round-start text in response to events. In Start it subscribes
/// to the player's hitLeft and hitRight and to the game manager's newRoundStarted. Start runs after
/// every Awake, so GameManager.go is already set.
/// </summary>
public class UIManager : UnityEngine.MonoBehaviour
{
    public static UIManager go;

    public UnityEngine.GameObject StartFightDisplayText;

    public UnityEngine.Animator LeftFist;
    public UnityEngine.Animator RightFist;

    void Start()
    {
        go = this;

        GameManager.go.PlayerCharacter_.GetComponent<PlayerCharacter>().hitLeft += HitLeft;
        GameManager.go.PlayerCharacter_.GetComponent<PlayerCharacter>().hitRight += HitRight;
        GameManager.go.newRoundStarted += NewRoundStarted;
    }

    private void NewRoundStarted ()
    {
        StartFightDisplayText.SetActive(true);

        // Invoke looks up the method by name, so this string must match HideNewRound.
        Invoke("HideNewRound", 1.0f);
    }

    private void HideNewRound ()
    {
        StartFightDisplayText.SetActive(false);
    }

    private void HitLeft()
    {
        if (LeftFist != null)
        {
            LeftFist.SetTrigger("Hit");
        }
    }

    private void HitRight()
    {
        if (RightFist != null)
        {
            RightFist.SetTrigger("Hit");
        }
    }
}
