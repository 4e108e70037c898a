/*
 * Connects the game to the Android host activity through AndroidJavaObject calls for payment, ads,
 * quitting and the ad-button switch. GetSdk runs from Awake and caches the UnityPlayer's current
 * activity. Each later call is made only on Android and logs any exception instead of throwing. On
 * other platforms the calls do nothing and IsShowAdButton returns true. BuySuccess and IsAddCoins
 * are instance methods that take one string and change user data or the static isClose and
 * isAddCoins flags; the object is kept across scene loads.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// SDK管理类
/// </summary>
public class SDK : MonoBehaviour {

    static AndroidJavaClass unityClass;
    static AndroidJavaObject currActivity;

    public static bool isClose;
    public static bool isAddCoins;

    static Dictionary<string, int> aq;

    private void Awake()
    {
        GetSdk();
        DontDestroyOnLoad(gameObject);
    }

    public static void GetSdk()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    /// <summary>
    /// 调用支付方法
    /// </summary>
    /// <param name="id">物品id</param>
    /// <param name="str">网关参数</param>
    public static void Payment(int id, string str)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                // If GetSdk failed, currActivity is null, and the resulting exception is caught
                // and logged below.
                currActivity.Call("doBuy", id, str);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    /// <summary>
    /// 支付回调，成功则给用户加相应物品
    /// </summary>
    /// <param name="id"></param>
    public void BuySuccess(string id)
    {
        // Ids "1" to "6" add fixed coin amounts; for example, "3" adds 1288. Id "7" unlocks the
        // category currently selected on ClassifyPanel and opens its stages. Unknown ids change
        // nothing but still refresh the labels and save.
        switch (id)
        {
            case "1":
                Game.userData.coins += 100;
                break;
            case "2": 
                Game.userData.coins += 588;
                break;
            case "3":
                Game.userData.coins += 1288;
                break;
            case "4":
                Game.userData.coins += 4288;
                break;
            case "5":
                Game.userData.coins += 7388;
                break;
            case "6":
                Game.userData.coins += 18888;
                break;
            case "7":
                Game.userData.AddUnlockType(UI.classifyPanel.type);
                UI.classifyPanel.ShowPanel();
                break;
            default: break;
        }
        // For every id, the coin labels on three panels are refreshed and the user data is saved.
        UI.homePanel.totalCoins.text = Game.userData.coins.ToString();
        UI.storePanel.totalCoins.text = Game.userData.coins.ToString();
        UI.winPanel.totalCoins.text = Game.userData.coins.ToString();
        Game.SaveUserData();
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public static void QuitGame()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                currActivity.Call("logout");
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    /// <summary>
    /// 预加载广告
    /// </summary>
    /// <param name="ADindex">1为首页三个全屏，2开局banner广告，3宝箱奖励，4失败结算，5一星二星结算，6胜利结算，7获得金币对话框(含宝箱)</param>
    /// <param name="str">用于打印日志记录，定义于adInterface里</param>
    public static void GameADprestrain(int ADindex, string str)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                currActivity.Call("preloadedInteractionAD", ADindex, str);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    /// <summary>
    /// 展示广告
    /// </summary>
    /// <param name="ADindex">1为首页三个全屏，2开局banner广告，3宝箱奖励，4失败结算，5一星二星结算，6胜利结算，7获得金币对话框(含宝箱)</param>
    /// <param name="str">用于打印日志记录，定义于adInterface里</param>
    public static void GameADshow(int ADindex, string str)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                currActivity.Call("showInteractionAD", ADindex, str);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    /// <summary>
    /// 海外版本屏蔽右上角广告按钮。
    /// </summary>
    public static bool IsShowAdButton()
    {
        bool isShow = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                // isShow stays true if this call throws.
                isShow = currActivity.Call<bool>("isShowAdButton");
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
        return isShow;
    }

    /// <summary>
    /// 与广告相关的是否游戏加金币
    /// </summary>
    /// <param name="str"></param>
    public void IsAddCoins(string str)
    {
        // "success" sets both flags and "close" sets only isClose; "fail" and any other string
        // change nothing. This method only ever sets the flags to true.
        switch (str)
        {
            case "success":
                {
                    isAddCoins = true;
                    isClose = true;
                }
                break;
            case "fail":
                {

                }
                break;
            case "close":
                {
                    isClose = true;
                }
                break;
            default: break;
        }
    }


}
