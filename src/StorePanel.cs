/*
 * Runs the bike store screen and the top-up dialog. LoadData fills the store from the store table,
 * reusing the bikeBox template for the first row and cloning it for the rest, then focuses the
 * equipped bike. Each frame, Update casts a ray from originCamera and focuses the card whose
 * collider it hits. It also credits 30 coins whenever SDK.isAddCoins is raised. id, set by Show,
 * decides which screen Back returns to, and Topup wires six buttons to SDK.Payment with product
 * numbers 1 to 6.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class StorePanel : Panel
{
    public Text textStar;
    public Text totalCoins;
    public RectTransform contentTFM;
    public BikeBox bikeBox;
    public GameObject btnBack;
    public GameObject topup;
    public Transform originCamera;

    [HideInInspector]
    public int id; //0代表主页点击，用于解决关卡ui进入宝贝界面返回带来的问题，123456代表关卡id

    /// <summary>
    /// Stays 0 until a ray hit focuses a card. The latch stops OnFocus from repeating every frame
    /// while the ray stays on a collider, and it clears on the first frame with no hit.
    /// </summary>
    private int focusLatch;
    void Start()
    {
        LoadData();
    }
    private void Update()
    {
        Ray ray = new Ray(originCamera.position, originCamera.forward);

        if (Physics.Raycast(ray, out RaycastHit hit, 100))
        {

            if (hit.collider != null)
            {
                if (focusLatch==0)
                {
                    // The collider sits on a child of the card, so the BikeBox is read from the
                    // collider's parent.
                    hit.transform.parent.GetComponent<BikeBox>().OnFocus();
                    focusLatch++;
                }
            }
        }
        else if (focusLatch!=0)
        {
            focusLatch = 0;
        }
        // The flag is cleared after crediting, so each raise pays exactly once. Both the home and
        // store coin labels are refreshed.
        if (SDK.isAddCoins)
        {
            Debug.Log("store");
            Game.userData.coins += 30;
            Game.SaveUserData();
            UI.homePanel.totalCoins.text = Game.userData.coins.ToString();
            UI.storePanel.totalCoins.text = Game.userData.coins.ToString();
            SDK.isAddCoins = false;
        }
    }
    public void ButtonBack_Click()
    {
        // Matches BikeBox.Button_Click, except that id 0 returns to the home panel instead of the
        // classify panel.
        if (id == 0)
        {
            UI.HideAllPanel();
            UI.homePanel.Show();
        }
        else if (id == Game.userData.stageId * 2)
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
            Game.LoadStage(id);
        }
        AudioManager.PlaySound("click");
    }
    public void ButtonStage_Click()
    {
        UI.HideAllPanel();
        UI.classifyPanel.Show();
        AudioManager.PlaySound("click");

    }
    public void ButtonShowTopUp_Click()
    {
        topup.SetActive(true);
        AudioManager.PlaySound("click");
    }
    public void CloseTopup()
    {
        UI.messagePanel.Hide();
        topup.SetActive(false);
        AudioManager.PlaySound("click");
    }

    /// <summary>
    /// WinPanel passes stageId * 2 here, so Back then returns to the stage panel.
    /// </summary>
    public void Show(int stageid)
    {
        totalCoins.text = Game.userData.coins.ToString();
        gameObject.SetActive(true);
        id = stageid;
        textStar.text = Game.userData.TotalStar.ToString();
    }


    public void LoadData()
    {
        textStar.text = Game.userData.TotalStar.ToString();
        StoreRow[] rows = TableManager.StoreTable.GetRows();
        if (rows.Length == 0)
        {
            return;
        }
        // The template is filled first and then forced unlocked after SetData, so the first row
        // starts with no lock. The clones are copied from this template, so they inherit its data
        // and focus state; each clone is unfocused before its own SetData.
        bikeBox.SetData(rows[0]);
        bikeBox.IsLocked = false;
        BikeBox selectedBox = bikeBox;
        for (int i = 1, imax = rows.Length; i < imax; i++)
        {
            BikeBox box = Instantiate(bikeBox, contentTFM);
            box.transform.localScale = Vector3.one;
            box.IsFocus = false;
            box.IsLocked = !Game.userData.HasBike(rows[i].Id);
            box.SetData(rows[i]);
            if (Game.userData.bikeId == rows[i].Id)
            {
                selectedBox = box;
            }
        }
        contentTFM.GetComponent<SmartSize>().Resize();
        contentTFM.GetComponent<HorizontalLayoutGroup>().SetLayoutHorizontal();
        ScrollRect scrollRect = GetComponentInChildren<ScrollRect>(true);
        // Scrolling is enabled only when there are more than three bikes.
        scrollRect.enabled = rows.Length > 3;
        // Runs after the layout pass, so the enlarged focused card re-lays a row already sized for
        // all cards. If no row matches bikeId, the first card is focused.
        selectedBox.IsFocus = true;
    }
    public void RefreshBike()
    {
        // Pairs the i-th card found, including inactive ones, with the i-th table row. It
        // therefore depends on the hierarchy order matching LoadData's creation order, and on
        // there being no more cards than rows.
        BikeBox[] bikebox = GetComponentsInChildren<BikeBox>(true);
        StoreRow[] rows = TableManager.StoreTable.GetRows();
        for (int i=0;i< bikebox.Length; i++)
        {
            bikebox[i].SetData(rows[i]);
        }
    }
}

public class Topup : MonoBehaviour
{
    /// <summary>
    /// The listeners are added in Start, so each button gets a single handler for the object's
    /// lifetime.
    /// </summary>
    void Start()
    {
        transform.Find("bg/1/Button").GetComponent<Button>().onClick.AddListener(() => {
            Debug.Log("topup");
            SDK.Payment(1, "充值1元");      
        });      
      
        transform.Find("bg/2/Button").GetComponent<Button>().onClick.AddListener(() => {          
              SDK.Payment(2, "充值5元");
        });
        transform.Find("bg/3/Button").GetComponent<Button>().onClick.AddListener(() => {            
            SDK.Payment(3, "充值10元");
        });
        transform.Find("bg/4/Button").GetComponent<Button>().onClick.AddListener(() => {            
            SDK.Payment(4, "充值30元");
        });
        transform.Find("bg/5/Button").GetComponent<Button>().onClick.AddListener(() => {           
            SDK.Payment(5, "充值50元");
        });
        transform.Find("bg/6/Button").GetComponent<Button>().onClick.AddListener(() => {            
            SDK.Payment(6, "充值100元");
        });
    }
}
