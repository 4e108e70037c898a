/*
 * Controls one category tile. On Start it writes its unlock threshold into
 * ClassifyPanel.UnlockNum, hides its lock if the player has enough stars, totals the stars earned
 * in its genre, and hooks up its click. A click stores the tile's type and title on ClassifyPanel.
 * It then either opens the stage list or shows the lock dialog with the star count still needed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClassifySmall : MonoBehaviour
{
    public Text starText;
    public int type;
    public Text typeStar;
    public Text stageTypeText;
    public GameObject lockgameobj;
    public int unlock;
    public Text locktotalstar;
    public Text locktitle;
    Text title;
    // Use this for initialization
    void Start()
    {
        // type is 1-based, so the tile with type 1 writes slot 0.
        UI.classifyPanel.UnlockNum[type - 1] = unlock;
        if (Game.userData.TotalStar >= unlock)
        {                    
            transform.Find("lock").gameObject.SetActive(false);
        }
        ShowStar();
        // ButtonTypeLock_Click reads title.text, so title must be found before the listener is
        // added.
        title=transform.Find("title").GetComponent<Text>();
        transform.GetComponent<Button>().onClick.AddListener(ButtonTypeLock_Click);
    }

    /// <summary>
    /// 绘画星星
    /// </summary>
    int hasStar;
    int totalStar;
    public void ShowStar()
    {
        StageRow[] rows = TableManager.StageTable.GetRows();
        if (rows.Length == 0)
            return;
        starText = transform.Find("btn/star").GetComponent<Text>();
        hasStar = 0;
        totalStar = 0;
        // Each stage of this genre can give three stars. For example, four stages holding 3, 2, 0
        // and 1 stars show "6/12".
        for (int i = 0; i < rows.Length; i++)
        {
            if(rows[i].Genre == type)
            {
                hasStar += (Game.userData.StageStar(rows[i].Id));
                totalStar += 3;
            }
        }
        starText.text = hasStar + "/" + totalStar;
    }


    public void ButtonTypeLock_Click()
    {
        UI.classifyPanel.type = type;
        UI.classifyPanel.typeText = title.text;
        stageTypeText.text = title.text;
        // A category opens if it was bought (IsTypeUnLocked) or if the star total reaches unlock;
        // otherwise the lock dialog shows "stars/unlock".
        if (!Game.userData.IsTypeUnLocked(type))
        {            
            if (Game.userData.TotalStar >= unlock)
            {
                UI.classifyPanel.ShowPanel();
            }
            else
            {
                locktotalstar.text = Game.userData.TotalStar.ToString() + "/" + unlock.ToString();
                lockgameobj.SetActive(true);
                locktitle.text ="需要" + unlock.ToString() + "颗星星即可解锁此关卡";
            }
        }
        else
        {
            UI.classifyPanel.ShowPanel();
        }
        AudioManager.PlaySound("click", false, true);
    }
}
