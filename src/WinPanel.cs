/*
 * Shows the stage-clear screen. Show stops the game audio, clears the leaderboard rows, enables
 * one star image per star earned, picks a hint, pays coins and animates the stars in at staggered
 * delays. The buttons leave this screen by restarting, moving on, or opening the store or the
 * stage panel. A 3-star result also shows the newresult reward box and makes no ad call.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class WinPanel : Panel
{
    public Image[] stars;
    public Text textTimer;
    public Text hintText;
    public Text totalCoins;
    public Text awardCoins;
    float besttime;
    public GameObject newresult;
    private int adNum;
    private void Start()
    {
    }
    /// <summary>
    /// Uses a fresh Rank, which works because CleanItem finds rows by tag rather than through a
    /// stored list.
    /// </summary>
    public void CleanRank()
    {
        if (UI.winPanel.gameObject.activeSelf)
        {
            Rank rank = new Rank();
            rank.CleanItem();
        }
    }
    public void ButtonRestart_Click()
    {
        UI.gamePanel.HideContent();
        Game.LoadStage(0);
        UI.HideAllPanel();
        UI.gamePanel.Show();
        AudioManager.PlaySound("click");
    }
    public void ButtonNext_Click()
    {
        UI.gamePanel.HideContent();
        Game.ClearStage();
        UI.HideAllPanel();
        // Every eighth stage ends a group. A stageId of 8 or 16 divides evenly and returns to the
        // stage panel, while 5 gives 0.625 and loads stage 6.
        float multiple = Game.userData.stageId/8f;
        if (multiple%1==0)
        {
            UI.stagePanel.Show();
        }
        else
        {
            Game.LoadStage(Game.userData.stageId + 1);
            UI.gamePanel.Show();
        }
        AudioManager.PlaySound("click");
    }
    public void ButtonStore_Click()
    {
        Game.ClearStage();
        UI.HideAllPanel();
        // Passing stageId * 2 makes the store's Back and equip actions return to the stage panel.
        UI.storePanel.Show(Game.userData.stageId*2);
        AudioManager.StopSound();
        AudioManager.StopMusic();
    }

    public void ButtonBack_Click()
    {
        Game.ClearStage();
        UI.HideAllPanel();
        UI.stagePanel.Show();
        AudioManager.PlaySound("click");
    }
    public void Show(int star, float timer,float star1t,float star2t,float star3t)
    {
        AudioManager.StopMusic();
        AudioManager.StopSound();
        AudioManager.StopSound("brake");
        AudioManager.StopSound("accelerate");
        AudioManager.PlaySound("victory", false, false);
        base.Show();
        CleanRank();
        stars[0].enabled = (star > 0);
        stars[1].enabled = (star > 1);
        stars[2].enabled = (star > 2);
        transform.Find("ImageFrame/Text").gameObject.SetActive(true);
        newresult.SetActive(false);
        // Only one-star and two-star results make the ad call and increment adNum. A value of 0,
        // or anything outside 1 to 3, leaves hintText unchanged; for 1 or 2 stars the hint shows
        // star2t or star3t as the next target.
        switch (star)
        {
            case 1:
                SDK.GameADshow(5, "一星结算");
                adNum++;
                hintText.text = "获得2颗星需要达到：" + star2t;
                break;
            case 2:
                SDK.GameADshow(5, "二星结算");
                adNum++;
                hintText.text = "获得3颗星需要达到：" + star3t;
                break;
            case 3:
                hintText.text = "恭喜你完美过关！";
                transform.Find("ImageFrame/Text").gameObject.SetActive(false);                              
                newresult.SetActive(true);
                break;

            default:
                break;
        }

        if (star > 0)
        {
            
            // When IsFirstPlayStage is true, the payout is a flat 30 coins. Otherwise it is 5 per
            // star, so two stars give 10. Nothing is paid for 0 stars.
            if (Game.userData.IsFirstPlayStage(Game.userData.stageId)) 
            {
                Game.userData.coins += 30;
                awardCoins.text = "30";
            }
            else
            {
                Game.userData.coins += star * 5;
                awardCoins.text = (star*5).ToString();
            }
            Game.SaveUserData();
            // Each earned star is hidden at scale 0, then drops in from 3x size and 200 units
            // below at 0.5, 0.7 and 0.9 s, so the stars appear one after another.
            RectTransform star1 = stars[0].transform as RectTransform;
            star1.localScale = new Vector3(0, 0, 0);
            DOVirtual.DelayedCall(0.5f, () =>
            {
                star1.localScale = new Vector3(3f, 3f, 3f);
                star1.anchoredPosition = new Vector2(0f, -200f);
                star1.DOScale(1f, 0.2f);
                star1.DOAnchorPos(Vector2.zero, 0.2f).SetEase(Ease.OutBack);
                AudioManager.PlaySound("star");
            });
        }
        if (star > 1)
        {
            RectTransform star2 = stars[1].transform as RectTransform;
            star2.localScale = new Vector3(0, 0, 0);
            DOVirtual.DelayedCall(0.7f, () =>
            {
                star2.localScale = new Vector3(3, 3f, 3f);
                star2.anchoredPosition = new Vector2(0f, -200f);
                star2.DOScale(1f, 0.2f);
                star2.DOAnchorPos(Vector2.zero, 0.2f).SetEase(Ease.OutBack);
                AudioManager.PlaySound("star");
            });
        }
        if (star > 2)
        {
            RectTransform star3 = stars[2].transform as RectTransform;
            star3.localScale = new Vector3(0, 0, 0);
            DOVirtual.DelayedCall(0.9f, () =>
            {
                star3.localScale = new Vector3(3, 3, 3);
                star3.anchoredPosition = new Vector2(0f, -200f);
                star3.DOScale(1f, 0.2f);
                star3.DOAnchorPos(Vector2.zero, 0.2f).SetEase(Ease.OutBack);
                AudioManager.PlaySound("star");
            });
        }
        // Rounds to two decimals, so 41.237 shows as 41.24.
        textTimer.text = timer.ToString("f2");
        totalCoins.text = Game.userData.coins.ToString();
    }
}
