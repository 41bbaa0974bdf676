// Stand-in for the OpenFeint leaderboard plugin: there is no sign-in service here, so no user is ever
// logged in; the other calls only log.
using UnityEngine;

public class OpenFeintFacade
{
	public bool isUserLoggedIn()
	{
		return false;
	}

	public void LaunchLeaderboards()
	{
		Debug.Log("OpenFeintFacade.LaunchLeaderboards: no sign-in service here");
	}

	public void LaunchAchievements()
	{
		Debug.Log("OpenFeintFacade.LaunchAchievements: no sign-in service here");
	}

	public void SubmitScore(string _leaderboard_id, int _score)
	{
		Debug.Log("OpenFeintFacade.SubmitScore " + _leaderboard_id + " " + _score + ": no sign-in service here");
	}
}
