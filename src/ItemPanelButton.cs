/*
 * Opens and closes the item panel and stores the choice in PlayerPrefs under "panel", which
 * defaults to shown on first run. Start snaps the panel to its open or closed x position without
 * animating. Later toggles drive the panel Animator's "show" bool and save the new state straight
 * away.
 */
using UnityEngine;

public class ItemPanelButton : MonoBehaviour
{
	public ItemPanelController panel;
	private Animator anim;

	private string panelKey = "panel";
	// Use this for initialization
	void Start ()
	{
		anim = panel.GetComponent<Animator> ();
		if (isShow()) {
			initShowPanel ();
		} else {
			initHidePanel ();
		}
	}

	public void switchPanel() {
		if (isShow())
			hidePanel ();
		else 
			showPanel ();
	}

	public void showPanel() {
		panel.showPanel (true);
		anim.SetBool ("show", true);
		setShow (true);
	}

	public void hidePanel() {
		// Children stay active here. Only ItemPanelController.showPanel switches them, and it does
		// so only while the Animator's "show" is false.
		anim.SetBool ("show", false);
		setShow (false);
	}

	public void initShowPanel() {
		panel.transform.position = new Vector3(-346.2f, panel.transform.position.y, panel.transform.position.z);
		// The children are shown before the flag is set, because showPanel does nothing while
		// "show" is true.
		panel.showPanel (true);
		anim.SetBool ("show", true);
		setShow (true);
	}
	public void initHidePanel() {
		panel.transform.position = new Vector3(126.4f, panel.transform.position.y, panel.transform.position.z);
		anim.SetBool ("show", false);
		panel.showPanel (false);
	}
	private bool isShow() {
		return PlayerPrefs.GetInt (panelKey, 1) == 1;
	}
	private void setShow(bool show) {
		PlayerPrefs.SetInt (panelKey, show ? 1 : 0);
		PlayerPrefs.Save ();
	}
}
