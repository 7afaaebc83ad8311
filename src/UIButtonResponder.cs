/// <summary>
/// Menu button handlers. Each one does nothing while GameManager blocks input; otherwise it plays
/// the positive sound, sets EnduranceMode and starts play. StartGame loads LevelList entry 1 and
/// StartEnduranceGame loads entry 0.
/// </summary>
public class UIButtonResponder : UnityEngine.MonoBehaviour
{
    public void StartGame()
    {
        if (!GameManager.go.blockInput) { 
            AudioManager.PlaySound(AudioManager.go.UIPositive);
            GameManager.EnduranceMode = false;
            GameManager.go.SetGameState(GameManager.GameStates.InGame);
            GameManager.go.LoadLevel(1);
        }
    }

    public void StartEnduranceGame()
    {
        if (!GameManager.go.blockInput)
        {
            AudioManager.PlaySound(AudioManager.go.UIPositive);
            GameManager.EnduranceMode = true;
            GameManager.go.SetGameState(GameManager.GameStates.InGame);
            GameManager.go.LoadLevel(0);
        }
    }
}
