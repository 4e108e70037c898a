/*
 * Runs the race HUD. Show prepares a new attempt: it preloads three ads, plays the opening music,
 * resets the look and store buttons and the timer, sets canStart and clears isInit. After every
 * third failure it also shows a promotion for a random other bike for 8 s. Before the race starts,
 * a touch below the top fifth of the screen either returns from the map overview or, when canStart
 * holds, calls onStart once. After Init, each Update copies the four long-press buttons into the
 * GameController's input flags, unless the guide panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// 比赛界面
/// </summary>
public class GamePanel : Panel {
    public GameObject objTips;
    public Text textTimer;
    public GameController game;
    public UnityEngine.Events.UnityAction onStart;

    public LongPressButton buttonSpeedUp;
    public LongPressButton buttonSpeedDown;
    public LongPressButton buttonLeft;
    public LongPressButton buttonRight;
    bool isInit;
    OpeningAni openingAni;
    public GameObject look;

    public GameObject lookback;
    public GameObject storeBtn;
    public bool canStart;
    Game g = new Game();

    private void Start()
    {
        // Buttons are matched by GameObject name, overriding any inspector assignment; other names
        // are ignored.
        var buttons = base.GetComponentsInChildren<LongPressButton>();
		for (int i = 0, iMax = buttons.Length; i < iMax; i++)
        {
            var btn = buttons[i];
            if (btn.name == "ButtonLeft")
            {
                buttonLeft = btn;
            }
            else if (btn.name == "ButtonRight")
            {
                buttonRight = btn;
            }
            else if (btn.name == "ButtonSpeedUp")
            {
                buttonSpeedUp = btn;
            }
            else if (btn.name == "ButtonSpeedDown")
            {
                buttonSpeedDown = btn;
            }
        }

    }

    public void Init()
    {
        isInit = true;
        textTimer.text = "0.00";
    }

    public void InitFalseTrue(bool tf)
    {
        isInit = tf;
    }

    void Update ()
    {

        if (!isInit)
        {
            return;
        }

        if (UI.guidePanel.gameObject.activeSelf)
        {
            return;
        }

        // The flags are cleared every frame, so releasing a button stops its action. Speed-up wins
        // over speed-down, and left wins over right, when both are held.
        game.IsSpeedUp = false;
        game.IsSpeedDown = false;
        game.IsTurnLeft = false;
        game.IsTurnRight = false;

        if (buttonSpeedUp.IsPressed)
        {
            game.IsSpeedUp = true;
        }
        else if (buttonSpeedDown.IsPressed)
        {
            game.IsSpeedDown = true;
        }

        if (buttonLeft.IsPressed)
        {
            game.IsTurnLeft = true;
        }
        else if (buttonRight.IsPressed)
        {
            game.IsTurnRight = true;
        }
        
		// onStart is set to null after it is called, so it runs once per Show.
		if(onStart != null && Input.touchCount > 0)
        {
            // Touches in the top 20% of the screen height are ignored; on a 1920-pixel-high screen
            // only touches with y below 1536 count.
            if (Input.GetTouch(0).position.y < Screen.height * 0.8f)
            {
                // After ButtonLook_Click, canStart is false and lookback is shown, so a touch
                // calls BackMap and re-enables the look button two seconds later.
                if (!canStart && lookback.activeSelf)
                {
                    g.BackMap();
                    DOVirtual.DelayedCall(2, () => {
                        transform.Find("Content/look").GetComponent<Button>().enabled = true;
                    });
                }
                if (canStart)
                {
                    look.SetActive(false);
                    lookback.SetActive(false);
                    storeBtn.SetActive(false);
                    onStart();
                    onStart = null;
                    objTips.SetActive(false);
                }

            }
        }
	}

	/// <summary>
	/// The time is shown with two decimals, so 7.5 displays as "7.50".
	/// </summary>
	public void SetTimer(float t)
	{
        textTimer.text =  string.Format("{0:0.00}",t);
	}

    public void ButtonPause_Click()
    {
        AudioManager.StopSound(null);
        UI.pausePanel.Show();
        AudioManager.PlaySound("click", false, true);
     }

    public void ButtonRestart_Click()
    {
        UI.gamePanel.HideContent();
        UI.HideAllPanel();
        Game.LoadStage(0);
        UI.gamePanel.Show();
        AudioManager.PlaySound("click", false, true);
    }

    /// <summary>
    /// Shows the whole map; the next tap brings it back (Game.BackMap) before the race can start.
    /// </summary>
    public void ButtonLook_Click()
    {
        // Clearing canStart stops the next touch from starting the race. The look button stays
        // disabled until the delayed call in Update turns it back on.
        canStart = false;
        look.GetComponent<Button>().enabled = false;
        lookback.SetActive(true);
        openingAni = game.openingAni;
        openingAni.LookBack();
        AudioManager.PlaySound("click", false, true);
    }

    public void ButtonStore_Click()
    {
        Game.ClearStage();
        UI.HideAllPanel();
        UI.storePanel.Show(Game.userData.stageId);       
        AudioManager.PlaySound("click", false, true);
    }

    /// <summary>
    /// Child 0 holds the HUD content; ShowContent turns it back on.
    /// </summary>
    public void HideContent()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void ShowContent()
    {

        textTimer.text = "0.00";
        // Stages are numbered 1 to 8 within a category: stageId 17 gives 1, and 16 gives 0, which
        // becomes 8.
        int stage = Game.userData.stageId % 8;
        if (Game.userData.stageId%8==0)
        {
            stage = 8;
        }
        transform.Find("Content/ImageTimer/stageText").GetComponent<Text>().text = UI.classifyPanel.typeText + "-" + stage;

       transform.GetChild(0).gameObject.SetActive(true);
    }

    public override void Show()
    {
        base.Show();
        SDK.GameADprestrain(3, "宝箱奖励");
        SDK.GameADprestrain(4, "失败结算");
        SDK.GameADprestrain(5, "一星二星结算");
        AudioManager.PlayMusic("openning", true);
        storeBtn.SetActive(true);
        look.SetActive(true);
        look.GetComponent<Button>().enabled = true;
        lookback.SetActive(false);
        // Range(2, 10) gives 2 to 9. A match with the current bike moves to the next one, with 9
        // wrapping to 2, so the promoted bike always differs from the current one.
        int bike = UnityEngine.Random.Range(2, 10);
        if (Game.userData.bikeId == bike)
        {
            bike = bike < 9 ? bike + 1 : 2;
        }
        // The promotion shows at failNums 3, 6, 9 and so on; 0 is excluded.
        if (UI.failPanel.failNums %3==0 && UI.failPanel.failNums != 0)
        {
            transform.Find("Content/titlestore").gameObject.SetActive(true);
            transform.Find("Content/titlestore/bikeimage").GetComponent<Image>().sprite = Resources.Load("Icon/bike" + bike, typeof(Sprite)) as Sprite;
            StoreRow store = TableManager.StoreTable.GetRow(bike);
            transform.Find("Content/titlestore/bikename").GetComponent<Text>().text = store.Name;
            DOVirtual.DelayedCall(8, () => {
                transform.Find("Content/titlestore").gameObject.SetActive(false);
            });
        }
        else
        {
            transform.Find("Content/titlestore").gameObject.SetActive(false);
        }

        canStart = true;
        textTimer.text = "0.00";
        // Steering stays off until Init is called, because Update returns early while isInit is
        // false.
        isInit = false;
        objTips.SetActive(true);
    }
}
