/*
 * Persistent UI root that finds each panel component among its children once and publishes them as
 * static fields, so other code can reach any panel without holding a reference. On Awake it
 * survives scene loads, hides every panel and shows the home panel; HideAllPanel is the shared
 * reset before showing a single panel. On quit it destroys the panel objects and clears the
 * statics.
 */
using UnityEngine;

public class UI : MonoBehaviour
{
    public static HomePanel homePanel;
    public static StagePanel stagePanel;
    public static StorePanel storePanel;
    public static GamePanel gamePanel;
    public static WinPanel winPanel;
    public static FailPanel failPanel;
    public static PausePanel pausePanel;
    public static MessagePanel messagePanel;
    public static GuidePanel guidePanel;
    public static ClassifyPanel classifyPanel;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Passing true includes inactive children, so panels that start disabled are still found;
        // each lookup takes the first match of its type.
        homePanel = GetComponentInChildren<HomePanel>(true);
        stagePanel = GetComponentInChildren<StagePanel>(true);
        storePanel = GetComponentInChildren<StorePanel>(true);
        gamePanel = GetComponentInChildren<GamePanel>(true);
        guidePanel = GetComponentInChildren<GuidePanel>(true);
        winPanel = GetComponentInChildren<WinPanel>(true);
        failPanel = GetComponentInChildren<FailPanel>(true);
        pausePanel = GetComponentInChildren<PausePanel>(true);
        messagePanel = GetComponentInChildren<MessagePanel>(true);
        classifyPanel = GetComponentInChildren<ClassifyPanel>(true);

        // HideAllPanel calls every static panel, so it needs all of them to have been found above.
        HideAllPanel();
        homePanel.Show();
    }

    public static void HideAllPanel()
    {
        homePanel.Hide();
        stagePanel.Hide();
        storePanel.Hide();
        gamePanel.Hide();
        guidePanel.Hide();
        winPanel.Hide();
        failPanel.Hide();
        pausePanel.Hide();
        messagePanel.Hide();
        classifyPanel.Hide();
    }

    void OnApplicationQuit()
    {
        // The panel objects are destroyed explicitly at quit, and the static fields are then
        // nulled so they stop holding those destroyed objects.
        Destroy(homePanel.gameObject);
        Destroy(stagePanel.gameObject);
        Destroy(storePanel.gameObject);
        Destroy(gamePanel.gameObject);
        Destroy(guidePanel.gameObject);
        Destroy(winPanel.gameObject);
        Destroy(failPanel.gameObject);
        Destroy(pausePanel.gameObject);
        Destroy(messagePanel.gameObject);
        Destroy(classifyPanel.gameObject);

        homePanel = null;
        stagePanel = null;
        storePanel = null;
        gamePanel = null;
        winPanel = null;
        failPanel = null;
        pausePanel = null;
        messagePanel = null;
        classifyPanel = null;
    }
}
