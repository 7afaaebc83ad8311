/// <summary>
/// Sets up the Play Games platform and sends leaderboard calls through Unity's Social API. Init
/// must run first, since it activates the platform behind Social and starts sign-in, which
/// completes later in ProcessGooglePlayAuthentication.
/// </summary>
public class GooglePlay
{
    public void Init()
    {
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();

        //Initialize and Activate
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        GooglePlayGames.PlayGamesPlatform.Activate();

        //Authenticate Play Games
        UnityEngine.Social.localUser.Authenticate(ProcessGooglePlayAuthentication);
    }

    private void ProcessGooglePlayAuthentication(bool success)
    {
        if (success)
        {
            // Pop-ups are placed at the bottom of the screen only after sign-in has succeeded; on
            // failure, nothing but the log runs.
            GooglePlayGames.PlayGamesPlatform.Instance.SetGravityForPopups(GooglePlayGames.BasicApi.Gravity.BOTTOM);
        }
        else
        {
            UnityEngine.Debug.Log("Authentication Failed");
        }
    }

    public void UpdateLeaderboard(int newScore)
    {
        // Reporting is asynchronous: the callback runs later and only logs, so the caller gets no
        // result back.
        UnityEngine.Social.ReportScore(newScore, "LEADERBOARD_ID_PLACEHOLDER", (success) =>
        {
            if (success)
            {
                UnityEngine.Debug.Log("Leaderboard Updated");

            }
            else
            {
                UnityEngine.Debug.Log("Leaderboard Report Failed");
            }
        });
    }

    public void ShowLeaderboard()
    {
        UnityEngine.Social.Active.ShowLeaderboardUI();
    }
}
