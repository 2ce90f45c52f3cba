/*
 * Shows a number in the coin Text through setValue; Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoRewardCoinContentController : MonoBehaviour
{
    public Text coin;


	void Start ()
    {
		
	}
	
	public void setValue( int number )
    {
        coin.text = number.ToString ();

    }
}
