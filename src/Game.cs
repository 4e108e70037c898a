using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Holds the saved user data and the loaded stage. Everything is static, so a Game made with new
/// works as well as the one in the scene.
/// </summary>
public class Game : MonoBehaviour
{
    const string USER_DATA_KEY = "userData";

    public static UserData userData;

    static GameObject stage;

    void Awake()
    {
        if (PlayerPrefs.HasKey(USER_DATA_KEY))
        {
            userData = JsonUtility.FromJson<UserData>(PlayerPrefs.GetString(USER_DATA_KEY));
        }
        else
        {
            userData = new UserData();
        }
    }

    public static void SaveUserData()
    {
        PlayerPrefs.SetString(USER_DATA_KEY, JsonUtility.ToJson(userData));
        PlayerPrefs.Save();
    }

    public static void UpdateStage(int stageId, int star)
    {
        userData.UpdateStage(stageId, star);
        SaveUserData();
    }

    /// <summary>
    /// id 0 loads the current stage again.
    /// </summary>
    public static void LoadStage(int id)
    {
        if (id == 0)
        {
            id = userData.stageId;
        }
        userData.stageId = id;
        ClearStage();
        stage = Instantiate(Resources.Load<GameObject>(string.Format("Stage/{0}", id)));
    }

    /// <summary>
    /// Destroys the stage and the blur that the end of the race put on the camera.
    /// </summary>
    public static void ClearStage()
    {
        if (stage != null)
        {
            Destroy(stage);
            stage = null;
        }
        BlurOptimized[] blurs = Camera.main.gameObject.GetComponents<BlurOptimized>();
        for (int i = 0; i < blurs.Length; i++)
        {
            Destroy(blurs[i]);
        }
    }

    /// <summary>
    /// Zooms the map back in after the look view; the next tap starts the race once it is back.
    /// </summary>
    public void BackMap()
    {
        UI.gamePanel.game.openingAni.Play();
        UI.gamePanel.lookback.SetActive(false);
        DOVirtual.DelayedCall(2, () =>
        {
            UI.gamePanel.canStart = true;
        });
    }
}
