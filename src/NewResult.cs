/*
 * Runs the reward box view. While the award child is hidden, each transform in boxs pulses in
 * scale; while it is shown, its jiangli child spins every frame. ButtonOclick grants a random coin
 * reward, saves it and displays it, and Close hides the view after a short delay. pulseRunning is
 * shared between Update and the chained tween callbacks of SetSuofang.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewResult : MonoBehaviour
{
    public GameObject st;
    public Text coinText;
    public Transform[] boxs;
    int coin;
    int pulseRunning;


    public void ButtonOclick()
    {
        SDK.GameADshow(3, "宝箱奖励");
        PlayAnim.a = 0;
        transform.Find("award/adButton").GetComponent<Button>().enabled = true;
        // The int overload of Range excludes its maximum, so the reward is 10 to 30 coins.
        coin = UnityEngine.Random.Range(10,31);
        Game.userData.coins += coin;
        Game.SaveUserData();
        UI.winPanel.totalCoins.text = Game.userData.coins.ToString();
        st.SetActive(true);
        coinText.text = "X"+coin.ToString();
        AudioManager.PlaySound("award");
    }

    public void Update()
    {
        {
            // The path lookups run every frame. The spin is a fixed 0.4 degrees per frame, so its
            // speed follows the frame rate.
            if (transform.Find("award").gameObject.activeSelf)
            {
                transform.Find("award/jiangli").Rotate(Vector3.forward, -0.4f);
            }
            else
            {
                // pulseRunning is 1 while a pulse runs, so only one runs; it is reset when the pulse stops.
                if (pulseRunning == 0)
                {
                    for (int i = 0; i < boxs.Length; i++)
                    {
                        // All boxes start in the same frame, so their pulses stay in step.
                        SetSuofang(i);
                    }
                    pulseRunning = 1;
                }
            }
        }


    }

    /// <summary>
    /// Scales box i up over 1.5 s and back over 1.5 s, then repeats while this view is shown and
    /// the award view stays hidden.
    /// </summary>
    public void SetSuofang(int i)
    {       
                    boxs[i].DOScale(new Vector2(1.1f, 1.1f), 1.5f);
                    DOVirtual.DelayedCall(1.5f, () => {
                        boxs[i].DOScale(Vector3.one, 1.5f);
                        DOVirtual.DelayedCall(1.5f, () => {
                            // The this != null check covers the object being destroyed during the
                            // 3 s cycle, because the delayed calls can outlive it.
                            if (this != null && gameObject.activeInHierarchy && !transform.Find("award").gameObject.activeSelf)
                            {
                                SetSuofang(i);
                            }
                            else
                            {
                                pulseRunning = 0;
                            }
                            });
                        });       
    }
    public void Close()
    {
        // Hiding waits 0.6 s, while the click sound plays at once.
        DOVirtual.DelayedCall(0.6f, () => {
            gameObject.SetActive(false);
            st.SetActive(false);
        });
        AudioManager.PlaySound("click");
    }
}
