// Stand-ins for the social network's friend requests (FBManager) and the offer wall and reward
// video ad service (SponsorPayManager). No service here: they print what was asked.
using UnityEngine;

public class FBManager : MonoSingleton<FBManager>
{
	public void AskForDiamond()
	{
		Debug.Log("Facebook: asking friends for gems");
	}
}

public class SponsorPayManager : MonoSingleton<SponsorPayManager>
{
	public bool IsRewardVideoAvailable { get; set; }

	public void LaunchOfferWall()
	{
		Debug.Log("Offer wall: opened");
	}

	public void PlayRewardedVideo()
	{
		Debug.Log("Reward video: playing");
	}
}
