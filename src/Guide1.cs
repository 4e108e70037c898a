/*
 * Tutorial hint that swaps obj1 and obj2 every 0.4 s through a chain of delayed calls. blink holds
 * the latest call so the chain can be killed on destroy or when the button closes the guide.
 * Closing the guide also sets Time.timeScale back to 1.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 游戏引导1
/// </summary>
public class Guide1 : MonoBehaviour {

    public Transform obj1;
    public Transform obj2;
    Vector3 pos;
    Tween blink;
    void Start()
    {
        ShowGuide1();
    }
    void ShowGuide1()
    {
        // Whichever object is active schedules the swap, and the swap calls back in here. If
        // neither object is active, no chain starts.
        if (obj1.gameObject.activeSelf)
        {
            blink = DOVirtual.DelayedCall(0.4f, () =>
            {
                obj1.gameObject.SetActive(false);
                obj2.gameObject.SetActive(true);
                ShowGuide1();
            });
        }
        if (obj2.gameObject.activeSelf)
        {
            blink = DOVirtual.DelayedCall(0.4f, () =>
            {
                obj1.gameObject.SetActive(true);
                obj2.gameObject.SetActive(false);
                ShowGuide1();
            });
        }
    }

    void OnDestroy()
    {
        blink.Kill();
    }

    public void Button_OnClick()
    {
        blink.Kill();
        this.gameObject.SetActive(false);
        UI.guidePanel.Hide();
        Time.timeScale = 1;
    }
}
