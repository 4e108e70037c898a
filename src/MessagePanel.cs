/*
 * Pop-up message panel that chooses which child objects to show by comparing the exact message
 * string passed to Show. Any other string only activates the panel. Closing just deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
public class MessagePanel : Panel
{
    public GameObject storelockobj;
    public GameObject adlockobj;
    public void CloseButton()
    {
        gameObject.SetActive(false);
    }
    public void AdButton()
    {
        SDK.GameADshow(1, "商店领取金币");
        gameObject.SetActive(false);
        AudioManager.PlaySound("award");
    }
    public void Show(string s)
    {
        gameObject.SetActive(true);
        switch(s)
        {
            // Also switches the store panel to its top-up view and makes the whole panel
            // click-to-close, adding that Button only once.
            case "金币不足请充值":
                transform.Find("Image").gameObject.SetActive(true);
                storelockobj.SetActive(false);
                adlockobj.SetActive(false);
                UI.storePanel.ButtonShowTopUp_Click();
                if (gameObject.GetComponent<Button>() == null)
                {
                    gameObject.AddComponent<Button>().onClick.AddListener(CloseButton);
                }
                break;
            case "金币不足，可通过完成关卡获取":
                adlockobj.SetActive(true);
                transform.Find("Image").gameObject.SetActive(false);
                storelockobj.SetActive(false);
                break;
        }
    }
}
