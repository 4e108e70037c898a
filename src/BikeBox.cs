/*
 * Drives one bike card in the store. SetData fills its labels from a StoreRow and the saved user
 * data, and the IsLocked, IsFocus and IsSelected setters each switch a child object on or off as
 * they are set. Button_Click either starts a purchase or equips the bike. A purchase goes through
 * the shared message panel: BuyIsok attaches Buy and NoBuy as listeners, and whichever one runs
 * removes both. Focus and selection are exclusive across sibling cards, and after equipping, the
 * card moves to a screen chosen from UI.storePanel.id.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BikeBox :MonoBehaviour
{
    public RectTransform ContentTFM;
    public RectTransform TFM;
    public Image imageBackground;
    public Image imageIcon;
    public Text textMaxSpeed;
    public Text textAccSpeed;
    public Text textControl;
    public Text textButton;
    public Text textLock;
    public Text textName;
    public Text bikeMessage;
    public GameObject objectInfo;
    public GameObject objectLock;
    public GameObject objectButton;
    public GameObject objectSelected;
    public Text totalCoins;
    private bool isLocked;
    private bool isFocus;
    private bool isSelected;

    public StoreRow Data
    {
        get;
        private set;
    }

    /// <summary>
    /// Must run before Button_Click or Buy, since both read Data. The lock state comes from the
    /// user data rather than the row. The lock caption is derived from the button caption just set,
    /// so a locked card shows its coin price and an owned card shows nothing.
    /// </summary>
    public void SetData(StoreRow row)
    {
        Data = row;
        imageIcon.sprite = Resources.Load<Sprite>(string.Format("Icon/{0}",row.Icon));
        textMaxSpeed.text = string.Format("极速：{0}", row.MaxSpeed);
        textAccSpeed.text = string.Format("加速：{0}", row.AccSpeed);
        textControl.text = string.Format("牢固：{0}",row.Hard);
        // A Hard value other than the three listed leaves bikeMessage holding whatever text it had
        // before, for example from an earlier SetData call.
        switch (row.Hard)
        {
            case "普通":
                bikeMessage.text = "牢固程度普通，不堪一击";
                break;
            case "加强":
                bikeMessage.text = "牢固程度加强，撞击不可超过1秒";
                break;
            case "超强":
                bikeMessage.text = "牢固程度超强，撞击不可超过3秒";
                break;
        }
        IsLocked = !Game.userData.HasBike(row.Id);
        textButton.text = IsLocked? "解锁": "确定";
        if (textButton.text == "解锁")
        {
            textLock.text = string.Format("需要{0}金币解锁", Data.Coins);
        }
        else
        {
            textLock.text = string.Empty;
        }
        textName.text = row.Name;
        IsSelected = Game.userData.bikeId == Data.Id;
        objectSelected.SetActive(Game.userData.bikeId == Data.Id);
    }

    public void OnFocus()
    {
        IsFocus = true;
    }

    /// <summary>
    /// Each call adds another pair of listeners to the shared dialog buttons, and they stay until
    /// Buy or NoBuy runs and removes them.
    /// </summary>
    public void BuyIsok()
    {
        UI.messagePanel.Show();
        UI.messagePanel.storelockobj.gameObject.SetActive(true);
        UI.messagePanel.adlockobj.gameObject.SetActive(false);
        UI.messagePanel.storelockobj.transform.Find("Image/ButtonOk").GetComponent<Button>().onClick.AddListener(Buy);
        UI.messagePanel.storelockobj.transform.Find("Image/Button").GetComponent<Button>().onClick.AddListener(NoBuy);
    }
    /// <summary>
    /// Both listeners are removed first so a later dialog does not run this card's purchase again.
    /// The balance was checked in Button_Click before the dialog opened, so it is not checked again
    /// here.
    /// </summary>
    public void Buy()
    {
        UI.messagePanel.storelockobj.transform.Find("Image/ButtonOk").GetComponent<Button>().onClick.RemoveListener(Buy);
        UI.messagePanel.storelockobj.transform.Find("Image/Button").GetComponent<Button>().onClick.RemoveListener(NoBuy);
        IsLocked = false;
        Game.userData.coins -= Data.Coins;
        totalCoins.text = Game.userData.coins.ToString();
        textButton.text = "确定";
        textLock.text = string.Empty;
        Game.userData.AddBike(Data.Id);
        Game.SaveUserData();
        UI.messagePanel.Hide();
    }
    /// <summary>
    /// Unhooks the same pair as Buy, so the shared dialog buttons keep no listener from this card.
    /// </summary>
    public void NoBuy()
    {
        UI.messagePanel.storelockobj.transform.Find("Image/ButtonOk").GetComponent<Button>().onClick.RemoveListener(Buy);
        UI.messagePanel.storelockobj.transform.Find("Image/Button").GetComponent<Button>().onClick.RemoveListener(NoBuy);
        UI.messagePanel.storelockobj.gameObject.SetActive(false);
        UI.messagePanel.Hide();
    }
    public void Button_Click()
    {
        AudioManager.PlaySound("click");
        // When locked, a balance of 120 against a price of 100 opens the confirm dialog. A balance
        // of 80 shows a shortage message and makes an ad call instead.
        if (IsLocked)
        {
            if (Game.userData.coins >= Data.Coins)
            {
                BuyIsok();
            }
            else
            {
                UI.messagePanel.Show("金币不足，可通过完成关卡获取");
                SDK.GameADprestrain(1, "商店领取金币");
            }
        }
        else
        {              
            // Equips and saves, then clears selection on every sibling card under the same parent
            // before marking this one, so exactly one card in that row shows as selected.
            Game.userData.bikeId = Data.Id;
            Game.SaveUserData();
            BikeBox[] boxes = transform.parent.GetComponentsInChildren<BikeBox>();
            for (int i = 0, imax = boxes.Length; i < imax; i++)
            {
                boxes[i].IsSelected = false;
            }
            IsSelected = true;
            // id records where the store was opened from. 0 goes to the classify panel, the
            // current stageId times two goes to the stage panel, and any other value reloads that
            // stage, with LoadStage(0) running before LoadStage(id).
            if (UI.storePanel.id == 0)
            {
                UI.HideAllPanel();
                UI.classifyPanel.Show();
            }
            else if (UI.storePanel.id == Game.userData.stageId * 2)
            {
                UI.HideAllPanel();
                UI.stagePanel.Show();
            }
            else
            {
                UI.HideAllPanel();
                Game.LoadStage(0);
                UI.gamePanel.HideContent();
                UI.gamePanel.Show();
                Game.LoadStage(UI.storePanel.id);
            }
        }
    }

    /// <summary>
    /// The setter keeps objectLock's active state equal to the flag.
    /// </summary>
    public bool IsLocked
    {
        get
        {
            return isLocked;
        }
        set
        {
            isLocked = value;
            objectLock.SetActive(isLocked);
        }
    }

    /// <summary>
    /// A focused card uses scale 1.2 and size 568x600, against scale 1 and 474x498 when unfocused.
    /// Setting true unfocuses every other BikeBox under the nearest HorizontalLayoutGroup, then
    /// resizes and re-lays the row so the new widths apply. Setting false does not touch siblings,
    /// so the recursion stops after one level.
    /// </summary>
    public bool IsFocus
    {
        get
        {
            return isFocus;
        }
        set
        {
            isFocus = value;
            objectButton.SetActive(value);
            if (value)
            {
                ContentTFM.localScale = new Vector3(1.2f, 1.2f, 1f);
                TFM.sizeDelta = new Vector2(568f, 600f);
                var hlg = TFM.GetComponentInParent<HorizontalLayoutGroup>();
                if (hlg != null)
                {
                    BikeBox[] boxes = hlg.GetComponentsInChildren<BikeBox>();
                    for (int i = 0, imax = boxes.Length; i < imax; i++)
                    {
                        BikeBox bb = boxes[i];
                        if (bb != this)
                        {
                            boxes[i].IsFocus = false;
                        }
                    }
                    // Requires a SmartSize component on the same object as the layout group.
                    SmartSize ss = hlg.GetComponent<SmartSize>();
                    ss.Resize();
                    hlg.SetLayoutHorizontal();
                }
            }
            else
            {
                ContentTFM.localScale = Vector3.one;
                TFM.sizeDelta = new Vector2(474f, 498f);
            }
        }
    }

    /// <summary>
    /// objectSelected mirrors the flag.
    /// </summary>
    public bool IsSelected
    {
        get
        {
            return isSelected;
        }
        set
        {
            isSelected = value;
            objectSelected.SetActive(value);
        }
    }
}
