/*
 * Keeps one persistent object that signs the player in through Social and GoogleGPGS at startup,
 * posts the games-won count once sign-in succeeds, and shows leaderboards or retries login on
 * request.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterLeaderboard : MonoBehaviour
{
	
	public static GameCenterLeaderboard instance ; 

	void OnEnable ()
	{
		if(instance ==null)
		{
			instance = this ;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			// Returning here keeps the duplicate from being marked DontDestroyOnLoad.
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start ()
	{

		Screen.sleepTimeout = SleepTimeout.NeverSleep ;
		AuthenticateUser();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void AuthenticateUser()
	{
		Social.localUser.Authenticate(OnUserConnectCallBack);
		GoogleGPGS.Instance().Login();
	}
	
	public void PostScore(int score)
	{
		GoogleGPGS.Instance().SubmitScore("YOUR_LEADERBOARD_ID" , score);
    }
	
	public void ShowLeaderBoard()
	{
		if(GoogleGPGS.Instance().IsUserLoggedIn())
		{		
			GoogleGPGS.Instance().ShowAllLeaderboards();
		}
		else
		{
			// When not signed in this only starts login; the leaderboard must be requested again
			// afterwards.
			GoogleGPGS.Instance().Login();
		}
	}
	
	void ReportScoreCallBack(bool success)
	{

	}
	
	public void OnUserConnectCallBack(bool isLoggedIn)
	{		
		if(isLoggedIn)
		{
			StoreManager manager = FindObjectOfType(typeof(StoreManager)) as StoreManager;
			if(manager != null)
			{
				PostScore(manager.userData.user.GamesWon);
			}
		}
	}
	
}
