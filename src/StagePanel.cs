/*
 * Stage selection panel. LoadData fills pages of StageCell from the stage table, keeping only rows
 * whose Genre matches the type chosen in the classify panel. Show refreshes each cell's stars and
 * lock state from user data. Clicking a cell either shows a lock message or loads that stage and
 * switches to the game panel. Start connects only the cells that exist when it runs, including
 * inactive ones, to the click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class StagePanel : Panel
{
    public StagePage page;
    public RectTransform contentTFM;
    public Text textStar;
    public Text star;
    int hasStar;
    int totalStar;
    void Start()
    {
        StageCell[] cells = GetComponentsInChildren<StageCell>(true);
        for (int i = 0, length = cells.Length; i < length; ++i)
        {
            cells[i].onclick = StageCell_Click;

        }

    }
    public void ButtonBack_Click()
    {
        UI.HideAllPanel();
        UI.classifyPanel.Show();
        AudioManager.PlaySound("click");
    }
    public void ShowStar()
    {
        // Sums the earned stars over all cells, hidden spare slots included.
        StageCell[] cells = GetComponentsInChildren<StageCell>(true);
        hasStar = 0;
        totalStar = 0;
        for (int i = 0; i < cells.Length; i++)
        {
            hasStar += Game.userData.StageStar(cells[i].StageId);
            totalStar += 3;
        }
        star.text = hasStar.ToString();
    }
    public void StageCell_Click(StageCell sender)
    {
        // Locked cells stop here with a message and never load a stage.
        if (sender.IsLocked)
        {
            UI.messagePanel.Show("通过上一关后解锁");
            return;
        }
        Game.LoadStage(sender.StageId);
        UI.HideAllPanel();
        UI.gamePanel.HideContent();
        UI.gamePanel.Show();
        AudioManager.PlaySound("click");
    }
    public override void Show()
    {
        base.Show();
        ShowStar();
        // star shows the ShowStar sum, while textStar shows the user's TotalStar.
        textStar.text = Game.userData.TotalStar.ToString();
        UserData userData = Game.userData;
        StageCell[] cells = GetComponentsInChildren<StageCell>(true);
        for (int i = 0, length = cells.Length; i < length; ++i)
        {
            cells[i].Star = Game.userData.StageStar(cells[i].StageId);
            cells[i].IsLocked = userData.IsStageLocked(cells[i].StageId);
        }
    }
    public void LoadData()
    {
        StageRow[] rows = TableManager.StageTable.GetRows();
        // With no rows the pages are left as they are.
        if (rows.Length == 0)
        {
            return;
        }

        UserData userData = Game.userData;
        StageCell[] cells = page.cells;
        // j is the next free slot on the current page; pages are filled in order.
        int j = 0;
        for (int i = 0; i < rows.Length; ++i)
        {
            if(rows[i].Genre == UI.classifyPanel.type)
            {
                // When the page is full, a copy of page is created under contentTFM and filling
                // restarts at slot 0; e.g. with 12 cells per page, the 13th matching stage goes
                // into slot 0 of the second page.
                if (j == cells.Length)
                {
                    StagePage inst = Instantiate(page, contentTFM);
                    inst.transform.localScale = Vector3.one;
                    cells = inst.cells;
                    j = 0;
                }

                StageRow row = rows[i];
                StageCell cell = cells[j];

                int star = userData.StageStar(row.Id);

                cell.StageId = row.Id;
                // Numbering restarts on each page, so the number shown is the slot position plus
                // one, not the stage id.
                cell.StageText = 1 + j;
                cell.Star = star;
                cell.IsLocked = userData.IsStageLocked(row.Id);
                j++;
            }
        }
        // Only the unused slots on the last filled page are hidden.
        for (; j < cells.Length; ++j)
        {
            cells[j].gameObject.SetActive(false);
        }
        ScrollView scroll = GetComponentInChildren<ScrollView>(true);
        // Scrolling is turned on only when contentTFM has more than one child, which means more
        // than one page when it holds nothing but pages.
        if (contentTFM.childCount > 1)
        {
            scroll.enabled = true;
            scroll.Init();
        }
        else
        {
            scroll.enabled = false;
        }
    }

}
