/*
 * Drives the end-of-round score screen and its slide-out side menu. Show resets per-round flags
 * and starts ShowNow, which compares the finished level with the stored best for the current mode
 * (the MASTERMODE PlayerPrefs key picks normal or master keys), stores a new best, then fades
 * labels and buttons in over timed stages. Button handlers set _screenIndex, which outside code
 * reads through ScreenIndex to choose the next screen. inTransition and clickBlock gate input
 * during the show animation, menu slides and purchases. Hide runs HideNow, which fades everything
 * out and then calls HideFirst to reset state and deactivate the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenScore : MonoBehaviour, IScreens {
        public ScreenSideMenu bgMenu;
	public GameObject widgetDefault;
	public GameObject widgetTV;
	public GameObject[] startBg;
	public ScreenSideMenu sideMenu;
	public UILabel[] txtScore;
	public UILabel[] txtScoreTop;
	public UILabel[] txtInfo;
	public UILabel[] txtInfoNewBest;
	public UIWidget[] bgScore;
	public UIWidget[] bgScoreNewBest;
	public UIWidget line;
	public UIWidget[] btnList;
	public UIWidget btnListVideoIcon;
	public UIWidget btnUnlock;
	public UIWidget[] btnMenu;
	public UILabel[] labelPlayAgain1;
	public UIWidget btnMenuOverlay;
	public UIGrid gridMainButtons;
	public UIWidget[] masterRocketsDefault;
	public UIWidget[] masterRocketsTV;
	/// <summary>
	/// Working copies picked in Awake from element 0 of each layout array; Awake always picks the
	/// default layout and keeps widgetTV off.
	/// </summary>
	private UIWidget[] _masterRockets;
	private UIWidget _btnMenu;
	private GameObject _startBg;
	private UILabel _txtScore;
	private UILabel _txtScoreTop;
	private UILabel _txtInfo;
	private UILabel _txtInfoNewBest;
	private UIWidget _bgScore;
	private UIWidget _bgScoreNewBest;
	private ScreenMaster _sm;
	
	/// <summary>
	/// Set for the whole of ShowNow's fade-in; ClickMenu and ClickUnlock ignore clicks while it is
	/// true.
	/// </summary>
	protected bool inTransition = false;
	protected bool outTransition = false;
	/// <summary>
	/// Input lock taken by an accepted press and released by ShowNow, ClickMenuComplete,
	/// UnlockComplete or the offline branch of PlayContinue; restart and online continue keep it
	/// set because the screen is about to change.
	/// </summary>
	protected bool clickBlock = false;
	/// <summary>
	/// True when this round did not beat the best, so ConnectFacebook loads the leaderboard instead
	/// of posting a score.
	/// </summary>
	protected bool hasSavedScore = false;
	protected bool hasBeatScore = false;
	protected bool isButtonContinueEnabled = false;
	/// <summary>
	/// 0 means stay on this screen; PlayRestart sets 1, PlayContinueComplete 2, and PlayContinue 4
	/// when online without a purchase.
	/// </summary>
	protected int _screenIndex;
	protected GameLogic logic;
	
	/// <summary>
	/// Negative x offset the whole screen slides to when the side menu opens; computed once in
	/// Start.
	/// </summary>
	private int sideMenuMovePosition = 0;
	/// <summary>
	/// Last integer written to the score labels, so a label is only rewritten when the truncated
	/// value changes; ShowNow resets both to -1 so a first value of 0 still gets written.
	/// </summary>
	private int updateNumbersCounter1 = 0;
	private int updateNumbersCounter2 = 0;
	/// <summary>
	/// TV selection: 0 targets restart and 1 targets continue.
	/// </summary>
	private int indexTVIndex = 0;
	public GameObject RocketMenu;
	public List<UISprite> rocketSkins;
	public GameObject PremiumRecomendation;
	public GameObject noInternetInfo;
	public GameObject OtherGamesMenu;
	public HighScoreParticleScript highScoreParticle;
	private bool isMenuOpen = false;
	private bool isSaving = false;
	private bool keepHighscoreHidden = false;
	/// <summary>
	/// Alpha for master rockets beyond the reached index, so they stay visible but dimmed.
	/// </summary>
	private float inactiveAlpha = 0.25f;

	public bool InTransition() {
		return inTransition;
	}

	public bool OutTransition() {
		return outTransition;
	}

	public bool IsActive() {
		return gameObject.activeInHierarchy;
	}
	/// <summary>
	/// Waiting one frame means the widths and collider size below are read after the first frame,
	/// not during setup.
	/// </summary>
	private IEnumerator Start() {
		yield return null;
		
		// Example: background width 720 and collider width 120 give 0 - 720 + 120 = -600, so the
		// menu is 600 wide; a width of 1200 and collider of 100 give -1100, which is clamped to
		// -900.
		sideMenuMovePosition -= _startBg.GetComponent<UIWidget>().width;
		sideMenuMovePosition += (int)_btnMenu.GetComponent<BoxCollider2D>().size.x;
		if(sideMenuMovePosition < -900) {
			sideMenuMovePosition = -900;
		}
		sideMenu.setWidth(sideMenuMovePosition * -1);
		
		float sideXpos = _startBg.GetComponent<UIWidget>().width / 2f;
		float sideYpos = 960;
		bgMenu.gameObject.transform.localPosition = new Vector3(sideXpos, sideYpos, 0);
	}

	void Awake() {
		logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
		// FindObjectsOfTypeAll also returns inactive objects, so a disabled ScreenMaster is still
		// found; with none at all, indexing [0] throws.
		_sm = Resources.FindObjectsOfTypeAll(typeof(ScreenMaster))[0] as ScreenMaster;
		_startBg = startBg[0];
		_masterRockets = masterRocketsDefault;
		_btnMenu = btnMenu[0];
		_txtScore = txtScore[0];
		_txtScoreTop = txtScoreTop[0];
		_txtInfo = txtInfo[0];
		_txtInfoNewBest = txtInfoNewBest[0];
		_bgScore = bgScore[0];
		_bgScoreNewBest = bgScoreNewBest[0];
		widgetDefault.SetActive(true);
		widgetTV.SetActive(false);
		// The side menu's own close request is routed through SwipeMenu, so it only toggles when
		// the menu is really open.
		bgMenu.onCloseMenu += SwipeMenu;
		btnMenuOverlay.gameObject.SetActive(false);

		// On a language change a fresh random feedback line is picked in the new language.
		I2.Loc.LocalizationManager.OnLocalizeEvent += SetFeedback;
		I2.Loc.LocalizationManager.OnLocalizeEvent += UpdateTexts;
		SocialLogic.onScoreSaved += ScoreSaved;
		// Builds where GameSettings.IsPublicFreeStore is true hide the unlock button and move it
		// down to y -600 before the grid is laid out.
		if(GameSettings.IsPublicFreeStore) {
			NGUITools.SetActive(btnUnlock.gameObject, false);
			Vector3 p = btnUnlock.transform.localPosition;
			p.Set(p.x, -600, p.z);
			btnUnlock.transform.localPosition = p;
		}
		gridMainButtons.Reposition();

	}
    private void SetFeedback()
    {
        // Random.Range with ints excludes the upper bound, so randformat is 0 to 4.
        int randformat = Random.Range(0, 5);
        switch (randformat)
        {
            // Outcomes 0 and 1 show the ads message unless the player has unlocked; in that case
            // they fall through to the rocket-based message.
            case 0:
            case 1:
                if (PurchaseLogicNew.Instance.HasUnlocked)
                {
                    randformat = 3;
                }else
                    _txtInfo.text = I2.Loc.LocalizationManager.GetTermTranslation("score_feedback_ads");
                break;
            // Outcome 2 shows the save message only when allowSave holds and nothing is unlocked.
            case 2:
                if (!allowSave())
                {
                    randformat = 3;
                }
                else
                {
                    if (PurchaseLogicNew.Instance.HasUnlocked)
                    {
                        randformat = 3;
                    }else
                        _txtInfo.text = I2.Loc.LocalizationManager.GetTermTranslation("score_feedback_save");
                }
                break;
        }
        // Every other path lands here: for example rocketIndex 2 and index 3 give the term
        // "score_feedback_2_3", so terms for all five variants must exist for each index.
        if (randformat > 2)
        {
            int rocketIndex = MasterIndexUtil.GetIndex(logic.rocketHits);
            int index = Random.Range(0, 5);
            _txtInfo.text = I2.Loc.LocalizationManager.GetTermTranslation("score_feedback_" + rocketIndex + "_" + index);
        }

    }

    private void UpdateTexts()
    {
        if (PlayerPrefs.GetInt("MASTERMODE", 0) == 0)
        {
            if (PurchaseLogicNew.Instance.HasUnlocked)
            {
            }
        }
        else
        {
            if (PurchaseLogicNew.Instance.HasUnlocked)
            {
            }
        }

    }


    /// <summary>
    /// Flags are reset before the coroutine starts because ShowNow decides hasBeatScore and
    /// hasSavedScore again.
    /// </summary>
    public void Show() {
		gameObject.SetActive(true);
		hasSavedScore = false;
		hasBeatScore = false;
		_screenIndex = 0;
		StartCoroutine(ShowNow());
	}

	protected virtual IEnumerator ShowNow() {
		inTransition = true;
		clickBlock = false;
		
		int scoreTop = 0;
		// Normal and master mode keep separate bests under SCORE_TOP and SCORE_TOP_MASTER.
		if(PlayerPrefs.GetInt("MASTERMODE", 0) == 0) {
			scoreTop = PlayerPrefs.GetInt("SCORE_TOP", 0);
		} else {
			scoreTop = PlayerPrefs.GetInt("SCORE_TOP_MASTER", 0);
		}
		// Example: stored best 5 and currentLevel 7 store 7 and display "Level 8"; the label shows
		// the best plus one, not the level just played.
		if(logic.currentLevel > scoreTop) {
			scoreTop = logic.currentLevel;
			hasBeatScore = true;
			if(PlayerPrefs.GetInt("MASTERMODE", 0) == 0) {
				PlayerPrefs.SetInt("SCORE_TOP", logic.currentLevel);
			} else {
				PlayerPrefs.SetInt("SCORE_TOP_MASTER", logic.currentLevel);
			}
		} else { 
			hasSavedScore = true;
		}
		int actualLevelNum = scoreTop + 1;
		_txtScore.text = "Level " + actualLevelNum;

			_txtInfo.text = string.Empty;
			SetFeedback();
		UpdateTexts();

		// The unlock button and video icon are shown only to players who have not bought the
		// unlock.
		NGUITools.SetActive(btnUnlock.gameObject, !PurchaseLogicNew.Instance.HasUnlocked);
		NGUITools.SetActive(btnListVideoIcon.gameObject, !PurchaseLogicNew.Instance.HasUnlocked);
		if(PurchaseLogicNew.Instance.HasUnlocked) {
			Vector3 p2 = btnUnlock.transform.localPosition;
			p2.Set(p2.x, -600, p2.z);
			btnUnlock.transform.localPosition = p2;
		}
		// Both branches give 0.2 seconds.
		float delay = PurchaseLogicNew.Instance.HasUnlocked ? 0.2f : 0.2f;

        if (!PurchaseLogicNew.Instance.HasUnlocked) {
			AdLogic.Instance.ShowAd();
		}

		yield return new WaitForSeconds(delay);
		updateNumbersCounter1 = updateNumbersCounter2 = -1;
		// A new best uses quicker 0.3s fades and the particles, and hides the active block's
		// background plate; PlayContinue, PlayContinueComplete and PlayRestart set that plate back
		// to 1.
		if(hasBeatScore) {
			NGUIExtension.FadeIn(_txtScore, 0.3f, 0f);
			NGUIExtension.FadeIn(_bgScoreNewBest, 0.3f, 0f);
			NGUIExtension.FadeIn(_txtInfoNewBest, 0.3f, 0.3f);
			NGUIExtension.FadeIn(line, 0.3f, 0f);
            highScoreParticle.TriggerParticles();

            logic.blockActive.bgPlate.sprite.alpha = 0;
		}
		else {
			NGUIExtension.FadeIn(_txtScore, 0.5f, 0f);
			NGUIExtension.FadeIn(_bgScore, 0.5f, 0f);
			NGUIExtension.FadeIn(_txtInfo, 0.5f, 0.5f);
			NGUIExtension.FadeIn(line, 0.5f, 0f);
		}		
		
		if(PlayerPrefs.GetInt("MASTERMODE", 0) == 0) {
			foreach(UIWidget w in _masterRockets) {
				w.gameObject.SetActive(false);
			}
		} else {
			// Example: GetIndex gives 1 and there are four rockets; rockets 0 and 1 fade fully in
			// at 0s and 0.1s and report "master_0" and "master_1", while rockets 2 and 3 fade to
			// 0.25 at 0.2s and 0.3s; achievements are reported on every showing.
			int i = 0;
			int index = MasterIndexUtil.GetIndex();
			foreach(UIWidget w in _masterRockets) {
				w.gameObject.SetActive(true);
				if(i <= index) {
					w.alpha = 0;
					AchievementLogic.Instance.reportAchievement(i, "master_" + i);
					NGUIExtension.FadeIn(w, .4f, 0.1f * i);
				} else {
					w.alpha = 0;
					NGUIExtension.FadeTo(w, inactiveAlpha, 0.4f, 0.1f * i);
				}
				i++;
			}
		}

		yield return new WaitForSeconds(0.3f);

		
		// btnList needs six entries: 0 appears when continue is not allowed and in master mode, 1
		// and 2 together when continue is allowed, 3 only in master mode, and 4 and 5 only in
		// normal mode.
		if(PlayerPrefs.GetInt("MASTERMODE", 0) == 0) {
			isButtonContinueEnabled = allowSave();
				if(isButtonContinueEnabled) {
					NGUITools.SetActive(btnList[0].gameObject, false);
					NGUITools.SetActive(btnList[1].gameObject, true);
					NGUITools.SetActive(btnList[2].gameObject, true);
					NGUITools.SetActive(btnList[3].gameObject, false);
					NGUIExtension.FadeIn(btnList[1], 0.3f, 0);
					NGUIExtension.FadeIn(btnList[2], 0.3f, 0);
				} else { 
					NGUITools.SetActive(btnList[0].gameObject, true);
					NGUITools.SetActive(btnList[1].gameObject, false);
					NGUITools.SetActive(btnList[2].gameObject, false);
					NGUITools.SetActive(btnList[3].gameObject, false);
					NGUIExtension.FadeIn(btnList[0], 0.3f, 0);
					
				}
				NGUITools.SetActive(btnList[4].gameObject, true);
				NGUITools.SetActive(btnList[5].gameObject, true);
				NGUIExtension.FadeIn(btnList[4], 0.3f, 0);
				NGUIExtension.FadeIn(btnList[5], 0.3f, 0);
		} else {
			// Master mode always enables continue, so PlayContinue is reachable there without
			// allowSave.
			isButtonContinueEnabled = true;
			NGUITools.SetActive(btnList[0].gameObject, true);
			NGUITools.SetActive(btnList[1].gameObject, false);
			NGUITools.SetActive(btnList[2].gameObject, false);
			NGUITools.SetActive(btnList[3].gameObject, true);
			NGUIExtension.FadeIn(btnList[0], 0.3f, 0f);
			NGUIExtension.FadeIn(btnList[3], 0.3f, 0);
		}
		
		if (!GameSettings.IsPublicFreeStore) {
			if(!PurchaseLogicNew.Instance.HasUnlocked) {
				Debug.Log("fade in unlck");
				NGUIExtension.FadeIn(btnUnlock, 0.3f, 0);
			}
		}
		// The grid is laid out again after the activation changes above.
		gridMainButtons.Reposition();
		yield return new WaitForSeconds(0.3f);

		
		NGUIExtension.FadeIn(_btnMenu, 0.3f, 0);
		clickBlock = false;
		inTransition = false;

		yield return new WaitForSeconds(0.3f);
		ButtonHelper.FixColors(_btnMenu.gameObject);
		// The back handler is added only at the end of the show sequence; HideNow removes it.
		gameObject.GetComponent<AndroidBack>().OnTrigger += OnAndroidBackTrigger;
	}
	
	/// <summary>
	/// Master mode or no active block always gives false. Otherwise, example: stored LEVEL_CURRENT
	/// 4, currentLevel 6, a failed game that is not complete gives true; because
	/// PlayContinueComplete stores currentLevel there, the same level cannot be continued again
	/// until the player gets further.
	/// </summary>
	private bool allowSave() {
		if(PlayerPrefs.GetInt("MASTERMODE", 0) != 0) {
			return false;
		}
		if(logic.blockActive == null) {
			return false;
		}
		int levelBefore = PlayerPrefs.GetInt("LEVEL_CURRENT");
		int levelAfter =  logic.currentLevel;
		bool save = levelAfter > levelBefore;
		return save && logic.currentLevel != 0 && logic.failedGame && !logic.CheckGameComplete();
	}

    private void updateNumbers1(float val) {
        // The float is truncated, so 3.7 writes "3", and repeated calls with 3.2 then change
        // nothing.
        int idx = (int)val;
		if(idx != updateNumbersCounter1) {
			updateNumbersCounter1 = idx;
			_txtScore.text = string.Empty + idx;
		}
	}

	private void updateNumbers2(float val) {
		int idx = (int)val;
		if(idx != updateNumbersCounter2) {
			updateNumbersCounter2 = idx;
			_txtScoreTop.text = string.Empty + idx;
		}
	}

	/// <summary>
	/// Called by HideNow after the fades have run with outTransition set, so only the reset and
	/// deactivation happen; a direct call while not hiding snaps every widget to alpha 0 at once.
	/// </summary>
	public void HideFirst() {
        _txtScore.text = "0";
		if(!outTransition) {
			NGUIExtension.FadeOut(_txtInfo, 0, 0);
			NGUIExtension.FadeOut(_txtInfoNewBest, 0, 0);
			NGUIExtension.FadeOut(_bgScore, 0, 0);
			NGUIExtension.FadeOut(_bgScoreNewBest, 0, 0);
			NGUIExtension.FadeOut(_btnMenu, 0, 0);
			NGUIExtension.FadeOut(line, 0, 0);
			btnList[0].alpha = 0;
			btnList[1].alpha = 0;
			btnList[2].alpha = 0;
			btnList[3].alpha = 0;
			btnList[4].alpha = 0;
			btnList[5].alpha = 0;
			NGUIExtension.FadeOut(btnUnlock, 0, 0);
			foreach(UIWidget w in _masterRockets) {
				if(w.gameObject.activeInHierarchy) {
					NGUIExtension.FadeOut(w, 0, 0);
				} else {
					w.alpha = 0;
				}
			}
		}
		_screenIndex = 0;
		outTransition = false;
		gameObject.SetActive(false);
	}
	
	public void Hide() {
		StartCoroutine(HideNow());
	}

	protected virtual IEnumerator HideNow() {
		// The side menu is closed first so the screen slides back before it fades.
		if(isMenuOpen) {
			ClickMenu();
		}
		outTransition = true;
		clickBlock = true;
		gameObject.GetComponent<AndroidBack>().OnTrigger -= OnAndroidBackTrigger;
		if(!PurchaseLogicNew.Instance.HasUnlocked) {
			AdLogic.Instance.HideAd();
		}

        // Stops a fade-in still running on the unlock button so it cannot fight the fade-out
        // below.
        btnUnlock.StopCoroutine("DoFade");
		float length = 0.4f;

		NGUIExtension.FadeOut(_txtInfo, length, 0);
		NGUIExtension.FadeOut(_txtInfoNewBest, length, 0);
		NGUIExtension.FadeOut(_bgScore, length, 0);
		NGUIExtension.FadeOut(_bgScoreNewBest, length, 0);
		NGUIExtension.FadeOut(_btnMenu, length, 0);
		NGUIExtension.FadeOut(line, length, 0);
		NGUIExtension.FadeOut(_txtScore, length, 0);

		// Active buttons fade out; inactive ones get alpha 0 directly so they start hidden when
		// activated next time.
		if(btnList[0].gameObject.activeInHierarchy) {
			NGUIExtension.FadeOut(btnList[0], length, 0);
		} else {
			btnList[0].alpha = 0;
		}
		if(btnList[1].gameObject.activeInHierarchy) {
			NGUIExtension.FadeOut(btnList[1], length, 0);
		} else {
			btnList[1].alpha = 0;
		}
		if(btnList[2].gameObject.activeInHierarchy) {
			NGUIExtension.FadeOut(btnList[2], length, 0);
		} else {
			btnList[2].alpha = 0;
		}
		if(btnList[3].gameObject.activeInHierarchy) {
			NGUIExtension.FadeOut(btnList[3], length, 0);
		} else {
			btnList[3].alpha = 0;
		}
		if(btnList[4].gameObject.activeInHierarchy) {
			NGUIExtension.FadeOut(btnList[4], length, 0);
		} else {
			btnList[4].alpha = 0;
		}
		if(btnList[5].gameObject.activeInHierarchy) {
			NGUIExtension.FadeOut(btnList[5], length, 0);
		} else {
			btnList[5].alpha = 0;
		}
		if(!PurchaseLogicNew.Instance.HasUnlocked) {
			NGUIExtension.FadeOut(btnUnlock, 0, 0);
		}
		foreach(UIWidget w in _masterRockets) {
			if(w.gameObject.activeSelf) {
				NGUIExtension.FadeOut(w, length, 0);
			}
		}

		// 0.5 seconds, so the 0.4-second fades finish before HideFirst deactivates the object.
		yield return new WaitForSeconds(length + 0.1f);

		if(!GameSettings.Instance.GameAdContinue) {
			GameLogic logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
			logic.HideAD();
		}

		HideFirst();
	}

	public int ScreenIndex() {
		return _screenIndex;
	}

	/// <summary>
	/// Toggles only when the requested state differs from the current one, so repeated close
	/// requests do nothing.
	/// </summary>
	public void SwipeMenu(bool doClose) {
		if(doClose && isMenuOpen) {
			ClickMenu();
		} else if(!doClose && !isMenuOpen) {
			ClickMenu();
		}
	}

	public void ClickMenu() {
		// The menu cannot move while the premium, rocket or other-games overlay is open.
		if (!PremiumRecomendation.activeSelf & !RocketMenu.activeSelf & !OtherGamesMenu.activeSelf) { 
			if(inTransition || clickBlock) {
				return;
			}
			clickBlock = true;
			int move = 0;
			// Closing restores the ad and drops the overlay below other widgets; the overlay is
			// deactivated only in ClickMenuComplete after the slide ends.
			if(isMenuOpen) {
				if(!PurchaseLogicNew.Instance.HasUnlocked) {
					AdLogic.Instance.ShowAd();
				}
				move = 0;
				isMenuOpen = false;
				btnMenuOverlay.depth = -10;
				bgMenu.MenuDisable();
			} else {
				// Opening hides the ad and raises the overlay to depth 100 so taps beside the menu
				// reach it.
				if(!PurchaseLogicNew.Instance.HasUnlocked) {
					AdLogic.Instance.HideAd();
				}
				move = sideMenuMovePosition;
				isMenuOpen = true;
				btnMenuOverlay.depth = 100;
				btnMenuOverlay.gameObject.SetActive(true);
				StartCoroutine(bgMenu.BeforeOpen());
				bgMenu.MenuEnable();
			}
			// iTween calls ClickMenuComplete by name on this object after 0.5 seconds, which
			// releases clickBlock.
			iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "x", move, "time", 0.5f, "easetype", "easeInOutQuad", "oncomplete", "ClickMenuComplete", "oncompletetarget", gameObject));
		}
	}
	
	private void ClickMenuComplete() {
		clickBlock = false;
		if(!isMenuOpen) {
			btnMenuOverlay.gameObject.SetActive(false);
		}
	}
	
	public void ClickMenuClose() {
		if(isMenuOpen) {
			ClickMenu();
		}
	}
	
	public void ClickShowMastermode() {
		GameLogic logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
		logic.ShowMaster();
	}
	
	public void PlayContinue() {
		if(clickBlock || !isButtonContinueEnabled) {
			return;
		}
        // The plate hidden for a new best is restored before the click is handled.
        logic.blockActive.bgPlate.sprite.alpha = 1;
        clickBlock = true;

		SoundEffectPlayer.Instance.PlayWithCooldown(
			0.03f,
			PrefabAudioManager.Instance.click,
			SoundEffectChannels.Game,
			0.2f
		);

		// Buyers continue at once; others go to screen 4 when online, or see the premium offer
		// with the no-internet note when offline.
		if (PurchaseLogicNew.Instance.HasUnlocked) {
			PlayContinueComplete();
		} else {
			bool hasInternet = checkInternetConnection();
			if (hasInternet)
				_screenIndex = 4;
			else
			{
				clickBlock = false;
				// ShowPremiumRecomendation turns noInternetInfo off, so it has to be switched on
				// after that call.
				ShowPremiumRecomendation();
				noInternetInfo.SetActive(true);
			}
		}
	}

	/**
	 * Hack to enable play continue after app restart by saving progress
	 */
	private void PlayContinueComplete() {
		// LEVEL_CURRENT is written in normal mode, or in any mode when
		// GameSettings.IAPDebugModeMaster is set; 2 is then returned through ScreenIndex.
		if((GameSettings.IAPDebugModeMaster || PlayerPrefs.GetInt("MASTERMODE", 0) == 0)) {
			Debug.Log("Save progress; " + logic.currentLevel);
			PlayerPrefs.SetInt("LEVEL_CURRENT", logic.currentLevel);
            logic.blockActive.bgPlate.sprite.alpha = 1;
        }
		_screenIndex = 2;
	}

	public void PlayRestart() {
        logic.blockActive.bgPlate.sprite.alpha = 1;
        // In master mode without a purchase, restart goes through the continue path, which master
        // mode always enables.
        if (PlayerPrefs.GetInt("MASTERMODE", 0) == 1 && !PurchaseLogicNew.Instance.HasUnlocked) {
            PlayContinue();
			return;
		}
		if(clickBlock) {
			return;
		}
		// Restart rolls currentLevel back to the stored LEVEL_CURRENT and counts one more replay.
		logic.numOfReplays++;
		logic.currentLevel = PlayerPrefs.GetInt("LEVEL_CURRENT");
		clickBlock = true;
		_screenIndex = 1;

		SoundEffectPlayer.Instance.PlayWithCooldown(
			0.03f,
			PrefabAudioManager.Instance.gameSuccess,
			SoundEffectChannels.Game,
			0.2f
		);
	}

	public void ClickUnlock() {
		if (inTransition || clickBlock || PurchaseLogicNew.Instance.HasUnlocked) {
			return;
		}
		clickBlock = true;
		// Subscribing before starting the purchase means the result event cannot be missed;
		// UnlockComplete removes the handler, so each click handles one result.
		PurchaseLogicNew.storeUnlockUpdateEvent += UnlockComplete;
		PurchaseLogicNew.Instance.PurchaseUnlockAds();
		SoundEffectPlayer.Instance.PlayWithCooldown(
			0.03f,
			PrefabAudioManager.Instance.click,
			SoundEffectChannels.Game,
			0.2f
			);
	}
	
	private void UnlockComplete(bool success, bool skipLogs) {
		clickBlock = false;
		PurchaseLogicNew.storeUnlockUpdateEvent -= UnlockComplete;
		// On failure only the input lock is released and the unlock button stays.
		if(success) {
			NGUIExtension.FadeOut(btnUnlock, 0.3f, 0);
			if(btnListVideoIcon.isActiveAndEnabled) {
				NGUIExtension.FadeOut(btnListVideoIcon, 0.3f, 0);
			}
			AdLogic.Instance.HideAd();
			UpdateTexts();
		}
	}

	public void ConnectFacebook() {
		SoundEffectPlayer.Instance.PlayWithCooldown(
			0.03f,
			PrefabAudioManager.Instance.click,
			SoundEffectChannels.Game,
			0.2f
		);

		// The score is posted once per round; after that, or when no new best was set, the
		// leaderboard is loaded instead.
		if(hasSavedScore) {
			LoadScore(false);
		}
		else {
			SaveScore();
		}
	}

	private void DrawScoreList(List<SocialLogicHighscoreItem> list) {

	}

	private void LoadScore(bool keepHighscoreHiddenOnce = false) {
		keepHighscoreHidden = keepHighscoreHiddenOnce;
		Debug.Log("load new leaderboard");
		LeaderboardShow(true);
		SocialLogic.Instance.LoadScore();
	}

	private void SaveScore() {
		Debug.Log("save score, has: " + hasSavedScore + ", isSaving: " + isSaving);
		// isSaving blocks a second post until ScoreSaved reports back.
		if (hasSavedScore || isSaving) {
			return;
		}
		
		LeaderboardShow(true);
		keepHighscoreHidden = false;
		isSaving = true;
		int score = logic.rocketHits;
		// Master mode scores are offset by 1000: 42 rocket hits post as 1042.
		if (PlayerPrefs.GetInt("MASTERMODE", 0) == 1) {
			score += 1000;
		}
		SocialLogic.Instance.PostScore(score);
	}

	private void ScoreSaved(bool success) {
		Debug.Log("score is saved: " + success);
		isSaving = false;
		// Success loads the leaderboard; failure clears hasSavedScore so the next press tries to
		// post again.
		if (success) {
			hasSavedScore = true;
			LoadScore(false);
		}
		else {
			hasSavedScore = false;
			LeaderboardHide();
		}
	}

	private void LeaderboardShow(bool isLoading) {
	}

	private void LeaderboardHide() {
	}
	
	private void LeaderboardDisplay(bool userLoggedIn) {
		if (!userLoggedIn) {
			LeaderboardHide();
			return;
		}
	}



	public void ClickReview() {
		SoundEffectPlayer.Instance.PlayWithCooldown(
			0.03f,
			PrefabAudioManager.Instance.click,
			SoundEffectChannels.Game,
			0.2f
			);
		NPBinding.Utility.RateMyApp.AskForReviewNow();
	}
	
	public void ShowRocketMenu() {
		SoundEffectPlayer.Instance.PlayWithCooldown(
			0.03f,
			PrefabAudioManager.Instance.click,
			SoundEffectChannels.Game,
			0.2f
		);

		// Rocket skins are offered only when UNLOCKED_AD is nonzero; otherwise the premium offer
		// opens.
		if (PlayerPrefs.GetInt("UNLOCKED_AD") != 0)
		{
			var background = RocketMenu.transform.Find("Rockets").gameObject;
			RocketMenu.transform.Find("background").gameObject.GetComponent<UITexture>().color = logic.BGManager.backgroundTextures[0].color;

			// Every skin is tinted with the background colour and the selected one is set to
			// white; the stored rocketSprite value must be a valid index into rocketSkins.
			foreach (var skin in rocketSkins)
				skin.color = logic.BGManager.fadeEndColor;

			rocketSkins[PlayerPrefs.GetInt("rocketSprite")].color = Color.white;

			RocketMenu.SetActive(true);
			btnList[4].alpha = 1;
		}
		else
		{
			btnList[4].alpha = 1;
			ShowPremiumRecomendation();
			btnList[4].alpha = 1;
		}
    }

    public void HideRocketMenu() {
		SoundEffectPlayer.Instance.PlayWithCooldown(
			0.03f,
			PrefabAudioManager.Instance.click,
			SoundEffectChannels.Game,
			0.2f
		);
		// Guarded so a shorter btnList does not throw when the menu is closed.
		if (btnList.Length > 4 && btnList[4] != null)
		{
			btnList[4].alpha = 1;
			NGUIExtension.FadeIn(btnList[4], 0.0f, 0f);
		}
		RocketMenu.SetActive(false);
	}

	// The "other games" list.
	public void ShowOtherGamesMenu()
	{
		SoundEffectPlayer.Instance.PlayWithCooldown(
			0.03f,
			PrefabAudioManager.Instance.click,
			SoundEffectChannels.Game,
			0.2f
		);

		OtherGamesMenu.transform.Find("background").gameObject.GetComponent<UITexture>().color = logic.BGManager.backgroundTextures[0].color;
		btnList[5].alpha = 1;
		OtherGamesMenu.SetActive(true);
		btnList[5].alpha = 1;
	}

	public void HideOtherGamesMenu()
	{
		SoundEffectPlayer.Instance.PlayWithCooldown(
			0.03f,
			PrefabAudioManager.Instance.click,
			SoundEffectChannels.Game,
			0.2f
		);
		btnList[5].alpha = 1;
		OtherGamesMenu.SetActive(false);
		btnList[5].alpha = 1;
	}

	public void GoToOtherGamesStorePage()
	{
		// runInBackground is switched on before the store page opens.
		if (!Application.runInBackground)
		{
			Application.runInBackground = true;
		}
		var url = string.Empty;
		Debug.Log("Should open a webpage");

		// url is assigned a fixed link here, so the check below passes and OpenURL runs on every
		// call.
		url = "https://play.google.com/store/apps/developer?id=Sample+Games+Studio";

		if (url != string.Empty)
		{
			Application.OpenURL(url);
		}
	}
	
	public void ShowPremiumRecomendation() {
		// The overlay takes the current background end colour and hides the no-internet note by
		// default.
		PremiumRecomendation.GetComponentInChildren<UITexture>().color = logic.BGManager.fadeEndColor;
		PremiumRecomendation.SetActive(true);
		noInternetInfo.SetActive(false);
	}

	public void HidePremiumRecomendation() {
		if (PremiumRecomendation != null) {
			PremiumRecomendation.SetActive(false);
		}
	}

	public void ChangeRocketSprite0() {
		// The previous skin id is read before logic.rocketSprite is assigned, so analytics
		// receives the old skin.
		var previousSkinId = PlayerPrefs.GetInt("rocketSprite");
		logic.rocketSprite = 0;
		logic.AZAnalytics.SendChangeRocketEvent(previousSkinId);
		HideRocketMenu();
	}
	public void ChangeRocketSprite1() {
		var previousSkinId = PlayerPrefs.GetInt("rocketSprite");
		logic.rocketSprite = 1;
		logic.AZAnalytics.SendChangeRocketEvent(previousSkinId);
		HideRocketMenu();
	}
	public void ChangeRocketSprite2() {
		var previousSkinId = PlayerPrefs.GetInt("rocketSprite");
		logic.rocketSprite = 2;
		logic.AZAnalytics.SendChangeRocketEvent(previousSkinId);
		HideRocketMenu();
	}
	public void ChangeRocketSprite3() {
		var previousSkinId = PlayerPrefs.GetInt("rocketSprite");
		logic.rocketSprite = 3;
		logic.AZAnalytics.SendChangeRocketEvent(previousSkinId);
		HideRocketMenu();
	}
	public void ChangeRocketSprite4() {
		var previousSkinId = PlayerPrefs.GetInt("rocketSprite");
		logic.rocketSprite = 4;
		logic.AZAnalytics.SendChangeRocketEvent(previousSkinId);
		HideRocketMenu();
	}
	public void ChangeRocketSprite5() {
		var previousSkinId = PlayerPrefs.GetInt("rocketSprite");
		logic.rocketSprite = 5;
		logic.AZAnalytics.SendChangeRocketEvent(previousSkinId);
		HideRocketMenu();
	}

	private void OnAndroidBackTrigger() {
		// Back presses are ignored while ScreenMaster is active; otherwise an open menu closes, or
		// the game resets.
		if (_sm.IsActive()) {
			return;
		}
		if(isMenuOpen) {
			SwipeMenu(true);
		} else {
			GameLogic logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
			logic.ResetGame(false);
		}
	}

	private void OnTVTrigger(TVInput.TVInputActions key) {
		if (_sm.IsActive()) {
			return;
		}
		// Menu toggles the side menu, and Tap runs restart or continue according to indexTVIndex.
		if(key == TVInput.TVInputActions.Menu) {
			if(isMenuOpen) {
				SwipeMenu(true);
			} else {
				SwipeMenu(false);
			}
		} else if(key == TVInput.TVInputActions.Tap) {
			if(!isMenuOpen) {
				if(indexTVIndex == 0) {
					PlayRestart();
				} else if(indexTVIndex == 1) {
					PlayContinue();
				}
			}
		} else if(key == TVInput.TVInputActions.dPadUp || key == TVInput.TVInputActions.dPadLeft) {
			// The d-pad changes the selection only when continue is enabled, so otherwise Tap
			// always means restart.
			if(!isMenuOpen && isButtonContinueEnabled) {
				indexTVIndex = 0;
				UpdateTVSelected();
			}
		} else if(key == TVInput.TVInputActions.dPadDown || key == TVInput.TVInputActions.dPadRight) {
			if(!isMenuOpen && isButtonContinueEnabled) {
				indexTVIndex = 1;
				UpdateTVSelected();
			}
		}
	}

	private void UpdateTVSelected() {
		Debug.Log("UpdateTVSelected: " + indexTVIndex);
	}
	
	public bool checkInternetConnection() {
		// Only NotReachable gives false; both network types and any other value count as
		// connected, based only on reachability.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("Couldnt reach the internet");
			return false;
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			Debug.Log("Wifi connected");
			return true;
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			Debug.Log("4G internet connected");
			return true;
		}
		return true;
	}
	
	
	public void startAdd() {
		
	}
	public void finishAdd() {
		
	}
	
}
