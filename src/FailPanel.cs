/*
 * Runs the failure screen. Show starts the store icon blinking and counts the failure in failNums;
 * GamePanel reads that count to show a bike promotion after every third failure. Show also picks
 * one of six random tips, stops the race audio, shows an ad, and starts a 10-second countdown on
 * imageCircle that returns to the stage list when it empties. Home, Restart and Hide kill that
 * countdown so it cannot fire after the player leaves. ShowOverTime swaps the failure message for
 * the time-out message; it must come after Show, which resets both.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using System;

public class FailPanel : Panel
{

    public Image imageBike;
    public Image imageCircle;

	//超时显示
	public GameObject overTime;
	public GameObject fail;
	public Text tiptext;
    public Text overTimeText;

    //失败次数
    [HideInInspector]
    public int failNums;

    void Start()
    {

    }

    public void ButtonHome_Click()
    {
        Game.ClearStage();

        UI.HideAllPanel();
        UI.stagePanel.Show();
        AudioManager.PlaySound("click", false, true);
        imageCircle.DOKill();
    }

    public void ButtonRestart_Click()
    {
        UI.gamePanel.HideContent();
        // The game content is hidden before the stage reloads, and the game panel is then shown
        // again.
        Game.LoadStage(0);

        UI.HideAllPanel();
        UI.gamePanel.Show();
        AudioManager.PlaySound("click", false, true);
        imageCircle.DOKill();
    }

    /// <summary>
	/// 展示超时提示
	/// </summary>
	public void ShowOverTime()
	{
		fail.SetActive (false);
		overTime.SetActive (true);
        overTimeText.gameObject.SetActive(true);
	}

    // The store icon blinks on one chain of delayed calls; a new show kills the old chain.
    Tween storeBlink;

    /// <summary>
    /// The icon is shown for 0.5 s, hidden for 0.5 s, and then SetUI calls itself, so the loop runs
    /// while the panel lives. Killing storeBlink first stops a second Show from starting a parallel
    /// loop.
    /// </summary>
    private void SetUI()
    {
        if (storeBlink != null)
        {
            storeBlink.Kill();
        }
        Image ig=transform.Find("ImageFrame/store/Image").GetComponent<Image>();
        ig.gameObject.SetActive(true);
        storeBlink = DOVirtual.DelayedCall(0.5f, () => {
            ig.gameObject.SetActive(false);
            storeBlink = DOVirtual.DelayedCall(0.5f, () => {
                SetUI();
            });
        });
    }

    public override void Show()
    {
        SetUI();
        failNums++;
        overTime.SetActive (false);
		fail.SetActive (true);
        overTimeText.gameObject.SetActive(false);
        // Random.Range with int bounds excludes the upper bound, so the value is 1 to 6.
        switch (UnityEngine.Random.Range(1, 7))
        {
            case 1:
                tiptext.text= "适当控制速度让你更好的通关";
                break;
            case 2:
                tiptext.text = "更换车辆获得更强的战斗力";
                break;
            case 3:
                tiptext.text = "左右倾斜手机通过重力感应控制车身";
                break;
            case 4:
                tiptext.text = "有时候刹车也是必须的";
                break;
            case 5:
                tiptext.text = "是不是该换一辆摩托车啦？";
                break;
            case 6:
                tiptext.text = "别灰心，继续加油哦";
                break;
            default :
                break;
        }
			
        AudioManager.StopMusic(null);
        AudioManager.StopSound(null);       
        AudioManager.StopSound("brake");
        AudioManager.StopSound("accelerate");
        AudioManager.PlaySound("destroy", false, false);
       SDK.GameADshow(4, "失败结算");

        base.Show();
        StoreRow store = TableManager.StoreTable.GetRow(Game.userData.bikeId);
        imageBike.sprite = Resources.Load<Sprite>(string.Format("Icon/{0}", store.Icon));
        imageCircle.DOKill();
        imageCircle.fillAmount = 1;
        // fillAmount drops from 1 to 0 over 10 s. When it completes, the panel follows the same
        // route as the Home button.
        imageCircle.DOFillAmount(0, 10).OnComplete(() => {
            Game.ClearStage();
            UI.HideAllPanel();
            UI.stagePanel.Show();
        }).SetEase(Ease.Linear);
      
    }

    public override void Hide()
    {
        base.Hide();
        imageCircle.DOKill();
    }
}
