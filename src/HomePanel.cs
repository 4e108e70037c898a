/*
 * Main menu panel that shows the player's coin total, pulses the sign-in button in an endless loop
 * and sends button clicks to other panels through UI, or opens the sign-in, tips and timed hint
 * overlays. One toggle mutes or unmutes music and sound effects together. Start reads user data
 * without a check, while Show refreshes the coin text only when user data exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class HomePanel : Panel
{
    public GameObject hint;
    [HideInInspector]
    public bool isOn = false;
    public GameObject signView;
    public Text totalCoins;
    public GameObject tips;
    public Transform signBut;
    void Start()
    {
        totalCoins.text = Game.userData.coins.ToString();
        transform.Find("ButtonTips").GetComponent<Button>().onClick.AddListener(ButtonTipsOn_Click);
        SetSign();
    }
    void SetSign()
    {
        // Grows the button to 1.2 over one second, then after a 1s delay shrinks it to 0.8, and
        // after another 1s calls SetSign again, so the pulse repeats every 2 seconds.
        signBut.DOScale(new Vector3(1.2f,1.2f,0),1);
        DOVirtual.DelayedCall(1, () =>
        {
            signBut.DOScale(new Vector3(0.8f, 0.8f, 0), 1);
            DOVirtual.DelayedCall(1, () =>
            {
                SetSign();
            });
        });
    }
    public void ButtonStart_Click()
    {
        UI.HideAllPanel();
        UI.classifyPanel.Show();
        AudioManager.PlaySound("click");
    }

    public void Quit()
    {
        SDK.QuitGame();
    }
    public void ButtonSign_Click()
    {
        signView.SetActive(true);
        AudioManager.PlaySound("click");
    }
    public void ButtonTipsOn_Click()
    {
        tips.SetActive(true);
        // The Button is added only on the first open, so repeated clicks don't stack close
        // listeners; afterwards a click on the tips object hides it.
        if (!tips.GetComponent<Button>())
        {
            tips.AddComponent<Button>().onClick.AddListener(delegate () { tips.SetActive(false); });
        }
    }
    public void ButtonStore_Click()
    {
        UI.HideAllPanel();
        UI.storePanel.Show(0);
        AudioManager.PlaySound("click");
    }
    public void ButtonOther_Click()
    {
        hint.SetActive(true);
        // A second click within 2s restarts the 2s timer.
        StopCoroutine("CloseHint");
        StartCoroutine("CloseHint");
    }
    /// <summary>
    /// Started and stopped by name, because StopCoroutine with a string only cancels coroutines
    /// that were started with that same string.
    /// </summary>
    IEnumerator CloseHint()
    {
        yield return new WaitForSeconds(2);
        hint.SetActive(false);
    }
    public void ToggleSound_Changed(bool b)
    {
        // When b is true both channels are unmuted; bgm is restarted looped on every change.
        isOn = b;
        AudioManager.SetMusicMute(!b);
        AudioManager.SetSoundMute(!b);
        AudioManager.PlaySound("click");
        AudioManager.PlayMusic("bgm", true);
    }
    public override void Show()
    {
        base.Show();
        SDK.GameADprestrain(2, "登录奖励");
        // Only refreshed when user data is present.
        if (Game.userData != null)
        {
            totalCoins.text = Game.userData.coins.ToString();
        }
    }
}
