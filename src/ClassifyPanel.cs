/*
 * Drives the stage-category selection screen. The three category backgrounds in bg1 are switched
 * in two ways: by a ray cast from origin every frame, or by the three category buttons, which also
 * slide the content strip sideways. Show hides each lock overlay whose star threshold in UnlockNum
 * the player's star total meets, then refreshes the star label. ClassifySmall writes its own
 * threshold into UnlockNum and sets type and typeText before calling ShowPanel. ShowPanel indexes
 * lockobjs by type minus one and opens the stage panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ClassifyPanel : Panel
{

    /// <summary>
    /// 通用灰化：1   高级灰化：2   特殊灰化：3
    /// </summary>
    public int type;
    public Text total;

    public RectTransform content;
    public GameObject[] bg1;
    [HideInInspector]
    public string typeText;
    public Transform origin;

    public GameObject lockobj;
    //解锁信息
    public GameObject[] lockobjs;
    public int[] UnlockNum;


    void Awake()
    {
        // These are the default thresholds, indexed by category type minus one, and
        // ClassifySmall.Start overwrites its own entry. Show reads UnlockNum[i] for each lockobjs
        // entry, so lockobjs must not be longer than this array.
        UnlockNum = new int[]{ 0, 15, 30, 45, 60, 75, 90, 105, 120, 140, 160, 180, 200, 220 };
    }

    void Start()
    {
        total.text = Game.userData.TotalStar.ToString();
    }

    void Update()
    {
        // The ray's direction reuses origin's y. A hit named "common", "high" or "special" leaves
        // only the matching background active. Any other hit, or no hit, keeps the current state.
        Ray ray = new Ray(origin.transform.position, new Vector3(-16, origin.transform.position.y, 10));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100))
        {
            string s = hit.collider.name;
            switch (s)
            {
                case "common":
                    bg1[0].SetActive(true);
                    bg1[1].SetActive(false);
                    bg1[2].SetActive(false);
                    break;
                case "high":
                    bg1[0].SetActive(false);
                    bg1[1].SetActive(true);
                    bg1[2].SetActive(false);
                    break;
                case "special":
                    bg1[0].SetActive(false);
                    bg1[1].SetActive(false);
                    bg1[2].SetActive(true);
                    break;
            }
        }
    }

    public void CloseLockOnclick()
    {
        lockobj.SetActive(false);
    }

    public void UnlockPay()
    {
        // Item 7 is the category unlock; SDK.BuySuccess("7") records the unlock and calls
        // ShowPanel. The lock dialog closes here at once, before any payment result arrives.
        SDK.Payment(7, "解锁关卡");
        lockobj.SetActive(false);
        AudioManager.PlaySound("click", false, true);
    }

    public void ShowPanel()
    {
        // type is 1-based, so type 1 clears lockobjs[0].
        lockobjs[UI.classifyPanel.type - 1].gameObject.SetActive(false);
        UI.HideAllPanel();
        UI.stagePanel.LoadData();
        UI.stagePanel.Show();
        AudioManager.PlaySound("click", false, true);
    }

    public void ButtonNormal_Click()
    {
        bg1[0].SetActive(true);
        bg1[1].SetActive(false);
        bg1[2].SetActive(false);
        // Each button tweens the strip to a fixed x over 0.5 s: 0 for common, -4200 for high,
        // -5926 for special.
        DOTween.To(() => content.localPosition, (x) => content.localPosition = x, new Vector3(0, 0, 0), 0.5f);
        AudioManager.PlaySound("click", false, true);
    }

    public void ButtonHigh_Click()
    {
        bg1[0].SetActive(false);
        bg1[1].SetActive(true);
        bg1[2].SetActive(false);
        DOTween.To(() => content.localPosition, (x) => content.localPosition = x, new Vector3(-4200, 0, 0), 0.5f);
        AudioManager.PlaySound("click", false, true);
    }

    public void ButtonSpecial_Click()
    {
        bg1[0].SetActive(false);
        bg1[1].SetActive(false);
        bg1[2].SetActive(true);
        DOTween.To(() => content.localPosition, (x) => content.localPosition = x, new Vector3(-5926, 0, 0), 0.5f);
        AudioManager.PlaySound("click", false, true);
    }

    public void ButtonBack_Click()
    {
        UI.HideAllPanel();
        UI.homePanel.Show();
        AudioManager.PlaySound("click", false, true);
    }

    public override void Show()
    {
        base.Show();
        for (int i = 0; i < lockobjs.Length; i++)
        {
            // This loop only hides locks; a lock already hidden is not shown again here.
            if (Game.userData.TotalStar >= UnlockNum[i])
            {
                lockobjs[i].gameObject.SetActive(false);
            }
        }
        total.text = Game.userData.TotalStar.ToString();
    }
}
