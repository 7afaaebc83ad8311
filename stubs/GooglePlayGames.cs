// A stand-in for the Google Play Games plug-in, not that product and with no sign-in service
// behind it: the local player is always signed in, and the leaderboards live in memory.
namespace GooglePlayGames
{
    public class PlayGamesPlatform : UnityEngine.SocialPlatforms.ISocialPlatform, UnityEngine.SocialPlatforms.ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }

        // The best score per leaderboard id.
        private readonly System.Collections.Generic.Dictionary<string, long> best = new System.Collections.Generic.Dictionary<string, long>();

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        // Makes this the platform that UnityEngine.Social uses.
        public static void Activate()
        {
            UnityEngine.Social.Active = Instance;
        }

        // The platform is its own one local user.
        public UnityEngine.SocialPlatforms.ILocalUser localUser => this;

        public void Authenticate(System.Action<bool> callback)
        {
            UnityEngine.Debug.Log("Signed in as Local Player");
            callback(true);
        }

        // No popups are drawn, so there is nothing to place.
        public void SetGravityForPopups(BasicApi.Gravity gravity)
        {
        }

        public void ReportScore(long score, string board, System.Action<bool> callback)
        {
            best.TryGetValue(board, out long previous);
            best[board] = System.Math.Max(score, previous);
            callback(true);
        }

        // Writes the boards to the console.
        public void ShowLeaderboardUI()
        {
            foreach (System.Collections.Generic.KeyValuePair<string, long> board in best)
            {
                UnityEngine.Debug.Log("Leaderboard " + board.Key + ": best " + board.Value);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum Gravity { BOTTOM }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
