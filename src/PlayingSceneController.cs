/*
 * Runs one endless round. Awake records the instance, takes any pending trial weapon and resets
 * the static enemy tuning. Start spawns the player, clones the main enemy spawner into a center
 * and side pair, and starts spawning. Each kill reported through addScore raises the score and
 * difficulty, may spawn a reward item, and steps a barrier counter that shows and hides a rotating
 * or vertical barrier. A death goes through onPlayerDie, which allows one revive before gameOver
 * saves the score and opens the game over menu; the static playing flag gates scoring and gameOver
 * throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;

public class PlayingSceneController : MonoBehaviour {
    [NonSerialized]
	public int bestscore;
	/// <summary>
	/// Looked up in Start, so addScore must not run before Start.
	/// </summary>
	ScoreBarInterface scoreBar;
	public BarrierVerticalController BarrierVertical = null;
	public BarrierRotateController BarrierRotate = null;

	public  Transform playerPrefab;
	public  SaveMeMenuController saveMeMenu;
	[NonSerialized]
	public StickmanArcherCharacter player;
	public PlayerPowerController PlayerPower;

    /// <summary>
    /// False from a non-guide death until a revive, and after gameOver; addScore and gameOver
    /// return at once while it is false.
    /// </summary>
    public static bool playing;

	/// <summary>
	/// Set in Awake to the most recently awakened controller.
	/// </summary>
	public static PlayingSceneController i;

	[NonSerialized]
	public Transform playingStickman;

	public ItemSpawnController videoRewardSpawner;

	public ItemPanelController ItemPanel;
	public PauseMenuController PauseMenu;

	/// <summary>
	/// The barrier clone now on screen, or null; while either field is non-null, UpdateBarrier does
	/// not count down toward a new barrier.
	/// </summary>
	BarrierRotateController BarrierRotateActioning = null;
	BarrierVerticalController BarrierVerticalActioning = null;

	[NonSerialized]
	public int atomscore = 0;

	/// <summary>
	/// Revives already used this round; onPlayerDie grants one only while this is 0.
	/// </summary>
	private int SaveMeCount = 0;
	[NonSerialized]
	public int collectedCoin = 0;
	[NonSerialized]
	public int TrialWeapon = -1;

	/// <summary>
	/// The first spawned player gets no shield; every later spawn (a revive) gets one through
	/// addShield.
	/// </summary>
	private bool firstPlayer = true;
	public System.Action onPrePlayerChange = () => { };
	public System.Action onPlayerChange = () => { };

	/// <summary>
	/// Seconds left before a death of the main enemy can start a two-enemy wave; Update lowers it
	/// and only a wave start rolls it again.
	/// </summary>
	float TwoStickanGeneratePeriod = 0;

	/// <summary>
	/// BarrierShowCount is the kills left before the shown barrier hides; BarrierWaitCount is the
	/// kills left, with no barrier present, before the next appears.
	/// </summary>
	int BarrierShowCount = 0, BarrierWaitCount = 0;

	void Awake()
	{
		i = this;

		// The trial is consumed: the preference goes back to -1, so the next round uses the active
		// weapon unless a trial is set again.
		if (WeaponPref.TrialWeapon >= 0)
		{
			TrialWeapon = WeaponPref.TrialWeapon;
			WeaponPref.TrialWeapon = -1;
		}

		bestscore = GamePref.getScore();

		// The values are static, so setting them here gives every round the same start; addScore
		// tightens them at 7, 10, 20 and 30 kills.
		AutomaticStickmanController.perfectShotCountMin = 3;
		AutomaticStickmanController.perfectShotCountMax = 6;
		AutomaticStickmanController.shootDelay = 4.5f;

		BackgroundAudioController.i.EnableSound(false);

		ShopArmorList.UpdateWeaponTrial();
	}

	/// <summary>
	/// playing and playerAlive are set true even on the early return, which keeps a repeated revive
	/// from creating a second player while the archer lives. The old player is removed only inside
	/// onInitialized, once the new stickman is ready.
	/// </summary>
	private void generatePlayer()
	{
		print("generatePlayer->WeaponPref.TrialWeapon=" + WeaponPref.TrialWeapon);

		playerAlive = true;
		playing = true;
		if (player != null && player.archer != null && player.archer.alive)
		{
			return;
		}

		if (onPrePlayerChange != null)
		{
			onPrePlayerChange();
		}

		// The clone takes the prefab's parent and sibling index, keeping its place in the draw
		// order.
		Transform newPlayer = Instantiate(playerPrefab, playerPrefab.parent, false);
		newPlayer.SetSiblingIndex(playerPrefab.GetSiblingIndex());
		StickmanUpdater stmUpdater = newPlayer.GetComponentInChildren<StickmanUpdater>(true);
		stmUpdater.stickmanName = TrialWeapon < 0 ? WeaponPref.getCurrentActiveWeapon().resourceName : WeaponPref.weapons[TrialWeapon].resourceName;
		var controller = newPlayer.GetComponentInChildren<DragConsoleController>(true);
		controller.onDie.AddListener(onPlayerDie);

		stmUpdater.onInitialized.AddListener(delegate (StickmanUpdater stickmanUpdater) {
			if (player != null)
			{
				// Destroys the old stickman's grandparent (the old player clone), then any dead
				// archer left on the StickmanA layer.
				Destroy(player.transform.parent.parent.gameObject);

				foreach (StickmanArcherController archer in FindObjectsOfType<StickmanArcherController>())
				{
					if (!archer.alive && archer.gameObject.layer == LayerMask.NameToLayer("StickmanA"))
					{
						Destroy(archer.gameObject);
					}
				}
			}

			player = stmUpdater.stickman;

			if (!firstPlayer)
			{
				StartCoroutine(addShield(stmUpdater.stickman));
			}
			firstPlayer = false;

			if (onPlayerChange != null)
			{
				onPlayerChange();
			}
		});

		newPlayer.gameObject.SetActive(true);

		playingStickman = newPlayer;

	}

	IEnumerator addShield(StickmanArcherCharacter archer)
	{
		archer.addShield(true, true, 5);
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForEndOfFrame();
		archer.addShield(true, true, 5);
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForEndOfFrame();
		archer.addShield(true, true, 5);
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForEndOfFrame();
		archer.addShield(true, true, 5);
	}

	public System.Action onScoreChange = () => { };
	/// <summary>
	/// generatePlayer is handed to UniGOFunc.endFrameCoroutine instead of being called directly.
	/// </summary>
	void Start()
    {
		print("start game");

		name = "PlayingSceneController";

		if (TrialWeapon < 0)
		{
			GlobalFunction.PushEvent("Start Endless " + WeaponPref.getCurrentActiveWeapon().resourceName);
		}
		else
		{
			GlobalFunction.PushEvent("Start Try Endless " + WeaponPref.weapons[TrialWeapon].resourceName);
		}

		scoreBar = FindObjectOfType<ScoreBarController>();
		scoreBar.initValue(score);

		playing = true;
        StartCoroutine(UniGOFunc.endFrameCoroutine(() =>
        {
            generatePlayer();
        }));

		// Must run before the death listener below reads AutomaticStickmanCenter and
		// AutomaticStickmanSide.
		InitializeStickman();

		// A point in TwoStickmanPeriodRange picked through the curve; for a range of (20, 60) and
		// a curve value of 0.25 this gives 20 + 0.25 × 40 = 30 s.
		TwoStickanGeneratePeriod = Mathf.Lerp(mainAutomatic.TwoStickmanPeriodRange.x, mainAutomatic.TwoStickmanPeriodRange.y, mainAutomatic.TwoStickanPeriodCurve.Evaluate(UnityEngine.Random.Range(0f, 1f)));
		// Once the period has run out, a main-enemy death starts a wave: the main spawner gets
		// Spawn(false) and a coin flip makes center or side the main. The sub spawner starts at
		// once and the main one after 0 to 10 s. Destroyable turns true when the main spawner
		// produces its stickman, and from then on each death calls Spawn(false) on the spawner it
		// came from.
		mainAutomatic.onAStickmanDie.AddListener(delegate (StickmanUpdater archer) {
			if (TwoStickanGeneratePeriod <= 0)
			{
				TwoStickanGeneratePeriod = Mathf.Lerp(mainAutomatic.TwoStickmanPeriodRange.x, mainAutomatic.TwoStickmanPeriodRange.y, mainAutomatic.TwoStickanPeriodCurve.Evaluate(UnityEngine.Random.Range(0f, 1f)));
				mainAutomatic.Spawn(false);
				bool centerIsMain = UnityEngine.Random.Range(0, 2) == 1;
				AutomaticSpawnController MainStickman = centerIsMain ? AutomaticStickmanCenter : AutomaticStickmanSide;
				AutomaticSpawnController SubStickman = !centerIsMain ? AutomaticStickmanCenter : AutomaticStickmanSide;
				SubStickman.Spawn(true);
				StartCoroutine(UniGOFunc.delayCoroutine(() =>
				{
					MainStickman.Spawn(true);
				}, UnityEngine.Random.Range(0f, 10f)));
				bool Destroyable = false;
				// New event objects drop the listeners of earlier waves, so each wave's closures
				// see only their own Destroyable flag.
				MainStickman.onNewStickman = new AutomaticSpawnController.StickmanEvent();
				MainStickman.onNewStickman.AddListener(delegate (StickmanUpdater _archer) {
					Destroyable = true;
				});
				SubStickman.onAStickmanDie = new AutomaticSpawnController.StickmanEvent();
				SubStickman.onAStickmanDie.AddListener(delegate (StickmanUpdater _archer) {
					if (Destroyable)
					{
						SubStickman.Spawn(false);
					}
					// When neither spawner reports Spawning, the main spawner restarts 2 s later,
					// back to one enemy at a time.
					if (!SubStickman.Spawning && !MainStickman.Spawning)
					{
						StartCoroutine(UniGOFunc.delayCoroutine(() => { mainAutomatic.Spawn(true); }, 2));
					}
				});
				MainStickman.onAStickmanDie = new AutomaticSpawnController.StickmanEvent();
				MainStickman.onAStickmanDie.AddListener(delegate (StickmanUpdater _archer) {
					if (Destroyable)
					{
						MainStickman.Spawn(false);
					}
					if (!SubStickman.Spawning && !MainStickman.Spawning)
					{
						StartCoroutine(UniGOFunc.delayCoroutine(() => { mainAutomatic.Spawn(true); }, 2));
					}
				});
			}
		});

		mainAutomatic.Spawn(true);
		// Random.Range with ints excludes its maximum, so the first barrier waits 3 to 29 counted
		// kills; counting starts at the third kill.
		BarrierWaitCount = UnityEngine.Random.Range(3, 30);

		StartCoroutine(UniGOFunc.delayCoroutine(() =>
		{
			BackgroundAudioController.i.PlayTing();
		}, BackgroundAudioController.i.TingSoundDelay));
	}

	/// <summary>
	/// atomscore counts kills and score adds 2 for a headshot, else 1; five kills with two
	/// headshots give atomscore 5 and score 7. atomscore is also the difficulty of all three
	/// spawners.
	/// </summary>
	public void addScore(StickmanArcherCharacter archer)
	{
		if (!playing)
		{
			return;
		}
		
		atomscore++;
		score += archer.lastHitHeadshot ? 2 : 1;
		scoreBar.addScore(archer.lastHitHeadshot ? 2 : 1, new Vector2(0, 0));
		onScoreChange();

		mainAutomatic.Difficulity = atomscore;
		AutomaticStickmanCenter.Difficulity = atomscore;
		AutomaticStickmanSide.Difficulity = atomscore;

        // The checks use ==, so each step fires once on its exact kill count.
        if (atomscore == 7)
        {
			AutomaticStickmanController.perfectShotCountMin = 2;
			AutomaticStickmanController.perfectShotCountMax = 4;
		}
		if (atomscore == 10)
		{
			AutomaticStickmanController.perfectShotCountMin = 1;
			AutomaticStickmanController.perfectShotCountMax = 4;
		}
		if (atomscore == 20)
		{
			AutomaticStickmanController.perfectShotCountMin = 1;
			AutomaticStickmanController.perfectShotCountMax = 3;
		}
		if (atomscore == 10)
		{
			AutomaticStickmanController.shootDelay = 3.5f;
		}
		if (atomscore == 30)
		{
			AutomaticStickmanController.shootDelay = 3;
		}
		if (atomscore == 50)
		{
			stickmanSuperHealth();
        }
        if (atomscore == 60)
        {
			stickmanSuperHealth();
		}
		// An item spawns only when at least two of the four item counts are below 5; counts 3, 7,
		// 2, 9 give 2 and spawn one.
		if (hasReward(atomscore))
		{
			int lowItemKinds = new int[] { ItemPref.getHealthItem(), ItemPref.getShieldItem(), ItemPref.getSuperDamageItem(), ItemPref.getFreezeItem() }.Where(number => number < 5).Count();
			if (lowItemKinds >= 2)
			{
				videoRewardSpawner.genNewItem();
			}
		}
		UpdateBarrier();
	}

	/// <summary>
	/// Called once per kill. A show count of 6 hides the barrier on the sixth kill after it
	/// appeared; after that the wait counts down again.
	/// </summary>
	public void UpdateBarrier()
	{
		if (atomscore < 3)
			return;
		if (BarrierShowCount > 0)
		{
			BarrierShowCount--;
			if (BarrierShowCount == 0)
			{
				HideBarrier();
			}
		}
		else
		{
			if (BarrierRotateActioning == null && BarrierVerticalActioning == null)
			{
				BarrierWaitCount--;
				if(BarrierWaitCount <= 0)
				{
					BarrierWaitCount = UnityEngine.Random.Range(3, 30);
					BarrierShowCount = UnityEngine.Random.Range(6, 8);
					ShowBarrier();
				}
			}
		}
	}

	/// <summary>
	/// A coin flip picks which template to clone beside itself and activate; the templates
	/// themselves are left as they are.
	/// </summary>
	public void ShowBarrier()
	{
		if(UnityEngine.Random.Range(0, 2) == 0)
		{
			BarrierRotateActioning = Instantiate(BarrierRotate, BarrierRotate.transform.parent, false);
			BarrierRotateActioning.transform.SetSiblingIndex(BarrierRotate.transform.GetSiblingIndex());
			BarrierRotateActioning.gameObject.SetActive(true);
		}
		else
		{
			BarrierVerticalActioning = Instantiate(BarrierVertical, BarrierVertical.transform.parent, false);
			BarrierVerticalActioning.transform.SetSiblingIndex(BarrierVertical.transform.GetSiblingIndex());
			BarrierVerticalActioning.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Calls End on whichever clone is set; the fields are not cleared here.
	/// </summary>
	public void HideBarrier()
	{
		if(BarrierRotateActioning != null)
		{
			BarrierRotateActioning.End();
		}
		if (BarrierVerticalActioning != null)
		{
			BarrierVerticalActioning.End();
		}
	}


	/// <summary>
	/// Built once per controller with 51 entries, so the reward points stay fixed for the round.
	/// Entry 0 is -1 and never matches a kill count. Entry 1 lies in 11..29, and entry i lies in
	/// [max(entry1 + 15, (i − 1) × 30), i × 30). With entry 1 = 20, entry 2 falls in [35, 60) and
	/// entry 3 in [60, 90).
	/// </summary>
	int[] _rewardScorePoints;
	int[] rewardScorePoints
	{
		get
		{
			if (_rewardScorePoints == null)
			{
				_rewardScorePoints = new int[51];
				_rewardScorePoints[0] = -1;
				_rewardScorePoints[1] = UnityEngine.Random.Range(11, 30);
				for (int i = 2; i != _rewardScorePoints.Length; i++)
				{
					_rewardScorePoints[i] = UnityEngine.Random.Range(Mathf.Max(_rewardScorePoints[1] + 15, (i - 1) * 30), i * 30);
				}
			}
			return _rewardScorePoints;
		}
	}
	/// <summary>
	/// addScore passes atomscore, the kill count, not the weighted score.
	/// </summary>
	public bool hasReward(int score)
	{
		return rewardScorePoints.Contains(score);
	}

	public int getCurrentPlayingScore()
	{
		return score;
	}

	/// <summary>
	/// Moves the stickman back and forth at speed 120 between its position and StickmanMovePoint,
	/// whose x is first set to match the stickman.
	/// </summary>
	void moveStickarcher(StickmanUpdater player)
	{

		MovableObject movableObject = player.gameObject.AddComponent<MovableObject>();
		movableObject.speed = 120 ;
		movableObject.loopType = iTween.LoopType.pingPong;
		Transform movePoint = player.transform.parent.Find("StickmanMovePoint");
		movePoint.position = new Vector3(player.transform.position.x, movePoint.position.y, movePoint.position.z);
		movableObject.points = movePoint;
	}

	[NonSerialized]
	public int score = 0;

	[NonSerialized]
	public bool playerAlive;
	bool startSaveMeMenu;
	/// <summary>
	/// During the guide, the player respawns after 2.5 s with no limit. Otherwise the first death
	/// either revives with diamonds after 2 s of real time or opens the save-me menu after 1.5 s,
	/// and SaveMeCount rises either way. A later death ends the game.
	/// </summary>
	public void onPlayerDie()
	{
		Debug.Log("onPlayerDie");
		playerAlive = false;
		if (!playing)
			return;
		if (GamePlayGuideController.inGuide)
		{	
			Debug.Log("inGuide");
			StartCoroutine(delayCoroutine(() =>
			{
				generatePlayer();
			}, 2.5f));
		}
		else
		{
			Debug.Log("not inGuide");
			if (SaveMeCount == 0)
			{
				Debug.Log("SaveMeCount == 0");
				playing = false;
                if (GamePref.isDiamondRevive.value)
                {
					Debug.Log("GamePref.isDiamondRevive.value==true");
					StartCoroutine(UniGOFunc.delayCoroutineRealtime(()=> 
					{
						playing = true;
						generatePlayer();
					}, 2f));
                }
				else
				{
					Debug.Log("体验武器时角色死亡");
					StartCoroutine(showSaveMeMenu(1.5f));
				}

				SaveMeCount++;
			}
			else
			{
				// A revive set playing back to true, so the guard in gameOver lets this through.
				gameOver(1.5f);
			}
		}

	}

	/// <summary>
	/// Uses scaled time, so the period does not run down while the time scale is 0.
	/// </summary>
	void Update()
    {
		TwoStickanGeneratePeriod -= Time.deltaTime;
	}

    IEnumerator delayCoroutine(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// startSaveMeMenu tells a close without buying apart from one after buying: a purchase clears
    /// it, so a later onClose does not end the game. playing is set true before gameOver, whose
    /// guard would otherwise return.
    /// </summary>
    IEnumerator showSaveMeMenu(float time)
    {
        yield return new WaitForSeconds(time);
		startSaveMeMenu = true;

		saveMeMenu.gameObject.SetActive(true);
		saveMeMenu.startUI();

		saveMeMenu.onBuyComplete = new UnityEvent();
		saveMeMenu.onClose = new UnityEvent();
		saveMeMenu.onBuyComplete.AddListener(() =>
		{
			startSaveMeMenu = false;

			playing = true;
			generatePlayer();
			MyAdManager.showReward(nameof(PlayingSceneController), nameof(generatePlayer), MyAdManager.rewardId);
		});

		saveMeMenu.onClose.AddListener(() =>
		{
			if (startSaveMeMenu)
			{
				playing = true;
				gameOver();
			}
		});
    }

	public void toStartMenu()
	{
		GlobalFunction.TimelyShowInterstitialAds();

		GameSceneManager.startMenu();
	}

	public void resetGame()
	{
		GlobalFunction.TimelyShowInterstitialAds();

		GameSceneManager.resetCurrentScene();
	}

	/// <summary>
	/// The guard makes repeat calls do nothing; the score is saved before any menu appears. A delay
	/// of 0 shows the menu in the same frame.
	/// </summary>
	private void gameOver(float delay = 0)
	{
		if (!playing)
			return;

		playing = false;

		GamePref.updateScore(score);

		if (delay == 0)
		{
			showGameOverMenu();
		}
		else
		{
			StartCoroutine(showGameOverMenu(delay));
		}
	}

	public GameOverMenuController gameOverMenu;
	public AutomaticSpawnController mainAutomatic;
	[NonSerialized]
	public AutomaticSpawnController AutomaticStickmanCenter;
	[NonSerialized]
	public AutomaticSpawnController AutomaticStickmanSide;
	/// <summary>
	/// Clones mainAutomatic under TwoAutomaticStickman and then clones that clone. New children are
	/// added after the existing ones, so GetChild(0) and GetChild(1) still reach the two marker
	/// children. A takes marker 1's layout and B takes marker 0's, and the markers are then
	/// destroyed.
	/// </summary>
	void InitializeStickman()
	{
		Transform twoAutomaticStickMan = GameObject.Find("TwoAutomaticStickman").transform;
		if (twoAutomaticStickMan == null)
			return;
		AutomaticSpawnController stickmanA = Instantiate(mainAutomatic, twoAutomaticStickMan, false);
		stickmanA.transform.SetParent(twoAutomaticStickMan);
		AutomaticSpawnController stickmanB = Instantiate(stickmanA.transform, stickmanA.transform.parent, false).GetComponent<AutomaticSpawnController>();
		RectTransform PointA = twoAutomaticStickMan.GetChild(0).GetComponent<RectTransform>();
		RectTransform PointB = twoAutomaticStickMan.GetChild(1).GetComponent<RectTransform>();
		updateSameSize(PointB, stickmanA.transform);
		updateSameSize(PointA, stickmanB.transform);
		twoAutomaticStickMan.name += "[Updated]";
		Destroy(PointA.gameObject);
		Destroy(PointB.gameObject);

		AutomaticStickmanCenter = stickmanA;
		AutomaticStickmanSide = stickmanB;
	}

	IEnumerator showGameOverMenu(float delay)
	{
		yield return new WaitForSeconds(delay);
		showGameOverMenu();
	}
	/// <summary>
	/// In a trial round the menu opens whichever popup button is pressed. Button 0 also opens the
	/// weapon shop with the trial weapon preferred, and the preference resets to -1 one frame
	/// later.
	/// </summary>
	void showGameOverMenu()
	{
		Action GameOverShow = () => 
		{
			GlobalFunction.TimelyShowInterstitialAds();
			gameOverMenu.setValue(score, bestscore);
			gameOverMenu.gameObject.SetActive(true);
		};

		if (TrialWeapon >= 0)
		{
			YesNoPopup.ShowPopup("喜欢这个武器吗?", "购买!", new string[] { "购买", "取消" }, (int ID) => 
			{
				GameOverShow();

				if (ID == 0) 
				{
					ShopCoinController.PreferWeaponID = TrialWeapon;
					PauseMenu.ShopWeapon();
					StartCoroutine(UniGOFunc.JumpFrame(() => 
					{
						ShopCoinController.PreferWeaponID = -1;
					}, 1));
				}
			});

			GlobalFunction.PushEvent("Finish Try Endless " + score);
		}
		else
		{
			GameOverShow();
			GlobalFunction.PushEvent("Finish Endless " + score);
		}
	}

	/// <summary>
	/// Returns the first match under any canvas, or null when none has one; the name may be a child
	/// path.
	/// </summary>
	public Transform find(string name)
	{
		foreach (var canvas in FindObjectsOfType<Canvas>())
		{
			var found = canvas.transform.Find(name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// Stops at the first spawner whose superHealth returns true, so one call upgrades at most one
	/// spawner.
	/// </summary>
	void stickmanSuperHealth()
    {
		foreach(AutomaticSpawnController spawner in FindObjectsOfType<AutomaticSpawnController>())
        {
			if (spawner.superHealth())
				break;
		}
    }
    

	/// <summary>
	/// Builds an inactive object with a RectTransform and copies of the spawner's first two
	/// children. Instantiate appends "(Clone)" to names, so the copies' names are restored before
	/// the component is copied onto it.
	/// </summary>
	AutomaticSpawnController cloneSpawner(AutomaticSpawnController spawner)
	{
		var gb = new GameObject();
		gb.gameObject.SetActive(false);
		gb.name = spawner.name;
		RectTransform panelCenter = gb.AddComponent<RectTransform>();
		Transform StickmanPointA = Instantiate(spawner.transform.GetChild(0), gb.transform, false);
		Transform StickmanPointB = Instantiate(spawner.transform.GetChild(1), gb.transform, false);
		StickmanPointA.name = spawner.transform.GetChild(0).name;
		StickmanPointB.name = spawner.transform.GetChild(1).name;
		return UniGOFunc.CopyComponent(spawner, gb);
	}

	/// <summary>
	/// Anchors and offsets are copied first, then the world position is set, so the final placement
	/// comes from the original's position.
	/// </summary>
	static void updateSameSize(Transform original, Transform newTransform)
	{
		var originalRect = original.GetComponent<RectTransform>();
		var newRect = newTransform.GetComponent<RectTransform>();
		if (originalRect != null)
		{
			newRect.offsetMax = originalRect.offsetMax;
			newRect.offsetMin = originalRect.offsetMin;
			newRect.anchorMin = originalRect.anchorMin;
			newRect.anchorMax = originalRect.anchorMax;
		}
		newTransform.position = original.position;
		newTransform.localRotation = original.localRotation;
		newTransform.localScale = original.localScale;
	}

	public void shareButton()
	{
		GlobalFunction.onePlayerShareScore();
	}
}
