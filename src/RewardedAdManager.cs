using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a rewarded ad on "show rewarded ad" and, once it is watched to the end, adds and saves the
/// token value through TokenManager.
/// </summary>
public class RewardedAdManager : MonoBehaviour
{

	void OnEnable ()
	{
		//Listen for requests to show a rewarded ad...
		Messenger.AddListener<int>("show rewarded ad", ShowRewardedAd);

		//... we need to mark it as permanent because we many need it later or across levels...
		Messenger.MarkAsPermanent("show rewarded ad");
	}

	void OnDisable ()
	{
		Messenger.RemoveListener<int>("show rewarded ad", ShowRewardedAd);
	}

	public void ShowRewardedAd (int tokenValue)
	{
		Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = (ShowResult result) =>
		{
			if (result == ShowResult.Finished)
			{
				Messenger.Broadcast<int>("add tokens", tokenValue);
				Messenger.Broadcast("save tokens");
			}
		}});
	}
}
