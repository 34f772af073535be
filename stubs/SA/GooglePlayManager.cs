// Stand-in for Stan's Assets Google Play games services (GooglePlayManager, GooglePlayerTemplate, GooglePlaySavedGamesManager): a local player is signed in while the network is reachable (else player is null); what the game sends is written under Application.persistentDataPath: achievements and scores as lines of GooglePlayGames.txt, snapshots as GooglePlaySnapshots/<name>.bytes.
using System.IO;
using UnityEngine;

public class GooglePlayerTemplate
{
	public string playerId;
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	GooglePlayerTemplate mPlayer = new GooglePlayerTemplate { playerId = "local" };

	public GooglePlayerTemplate player { get { return Application.internetReachability == NetworkReachability.NotReachable ? null : mPlayer; } }

	public void UnlockAchievementById(string achievementId)
	{
		Record("achievement " + achievementId);
	}

	public void SubmitScoreById(string leaderboardId, long score)
	{
		Record("score " + leaderboardId + " " + score);
	}

	static void Record(string line)
	{
		File.AppendAllText(Path.Combine(Application.persistentDataPath, "GooglePlayGames.txt"), line + "\n");
	}
}

public class GooglePlaySavedGamesManager : SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>
{
	public void CreateNewSnapshot(string name, string description, Object coverImage, byte[] snapshotData, long playedTime)
	{
		string dir = Path.Combine(Application.persistentDataPath, "GooglePlaySnapshots");
		Directory.CreateDirectory(dir);
		File.WriteAllBytes(Path.Combine(dir, name + ".bytes"), snapshotData);
	}
}
