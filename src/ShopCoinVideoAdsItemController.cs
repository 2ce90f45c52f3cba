/*
 * Offers a rewarded video worth 200 coins at most once every VideoAdsWait seconds, and shows a
 * countdown while waiting. The time of the last successful view is stored in milliseconds.
 * UpdateUI runs on enable, after each reward and when the countdown ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCoinVideoAdsItemController : MonoBehaviour {

	public Transform BuyTranform;
	public Transform CountTransform;
	public Text TimeCountText;

	static GameLongPreference LastVideoAdsTime = new GameLongPreference("VideoAdsTime", 0);
	public static float VideoAdsWait = 600;

	TweenAction countDownAction;
	// Use this for initialization
	void Start () {

	}
	void OnEnable()
	{
		UpdateUI ();
	}

	public void ButtonTouched(){
		
		GlobalFunction.itemVideoRewardAds(delegate() {
			
		}, delegate(bool success) {

			if(success)
			{
				System.DateTime dt = System.DateTime.Now;
				// Ticks are 100 ns each, so dividing by 10000 gives milliseconds of local time.
				long nowMilliseconds = dt.Ticks/10000;
				LastVideoAdsTime.setValue(nowMilliseconds);
				GamePref.addCoin(200);
				CoinViewController.UpdateUIAll (0, 0.6f);
				UpdateUI();
				GlobalFunction.PushEvent("Success Ads Coin");
			}
		} );
	}

	private void UpdateUI()
	{
		// Removes any earlier countdown so only one runs at a time.
		Destroy (countDownAction);

		long lastPlayTimeMilisecond = LastVideoAdsTime.value;
		System.DateTime dt = System.DateTime.Now;
		long currentTimeMilisecond = dt.Ticks/10000;
		long elapsedMilliseconds = currentTimeMilisecond - lastPlayTimeMilisecond;

		// Example: a view 400 s ago gives 400000 ms, which is not above 600000, so a countdown
		// from 200 s starts.
		if(elapsedMilliseconds > VideoAdsWait*1000)
		{
			BuyTranform.gameObject.SetActive (true);
			CountTransform.gameObject.SetActive (false);
		}
		else
		{
			BuyTranform.gameObject.SetActive (false);
			CountTransform.gameObject.SetActive (true);
			float remainingSeconds = VideoAdsWait - elapsedMilliseconds/1000f;

			countDownAction = TweenAction.addTweenAction (
				gameObject,
				delegate (float value) {
					// Counts from remainingSeconds down to 0 over remainingSeconds of unscaled
					// time.
					TimeCountText.text = FuncStr.secondToString(Mathf.Lerp(remainingSeconds, 0, value));
				},
				new Vector2(0,1),
				remainingSeconds
			).ignoreTimeScale (true);
		
			// When the countdown ends, rerunning UpdateUI finds the wait over and shows the buy
			// button again.
			countDownAction.onFinish += 
				delegate() {
				UpdateUI();
			};
		}
	}
}
