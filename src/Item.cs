/*
 * Displays one leaderboard row. Rank shows a medal sprite for places 1 to 3 and a number for any
 * other place. BikeName loads the bike icon and builds a display name from two random table
 * entries, and Timer shows a time to two decimals. Setting Change to "self" swaps the row's
 * background and rolls the name again. Rank.InitItem sets these properties on newly created rows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public Image ranking;
    public Text rankingText;
    public Image bike;
    public Text bikeText;
    public Text time;
    string change;

    /// <summary>
    /// Values 1, 2 and 3 hide the text and show the sprite at ranking/&lt;n&gt;. Any other value,
    /// including 0 or a negative, is shown as text.
    /// </summary>
    public int Rank
    {
        get
        {
            return rank;
        }
        set
        {
            rank = value;
            switch (rank)
            {
                case 1:
                    ranking.gameObject.SetActive(true);
                    rankingText.gameObject.SetActive(false);
                    ranking.sprite = Resources.Load("ranking/1", typeof(Sprite)) as Sprite;
                    break;
                case 2:
                    ranking.gameObject.SetActive(true);
                    rankingText.gameObject.SetActive(false);
                    ranking.sprite = Resources.Load("ranking/2", typeof(Sprite)) as Sprite;
                    break;
                case 3:
                    ranking.gameObject.SetActive(true);
                    rankingText.gameObject.SetActive(false);
                    ranking.sprite = Resources.Load("ranking/3", typeof(Sprite)) as Sprite;
                    break;
                default:
                    ranking.gameObject.SetActive(false);
                    rankingText.gameObject.SetActive(true);
                    rankingText.text = rank.ToString();
                    break;
            }
        }
    }
    private int rank;
    public string BikeName
    {
        get
        {
            return bikeName;
        }
        // The name joins a random nameA and a random nameB. The int overload of Random.Range
        // excludes its upper bound, so the indices run from 2 to Length-1 and entries 0 and 1 are
        // never picked here.
        set
        {
            bikeName = value;
            bike.sprite = Resources.Load("Icon/"+bikeName, typeof(Sprite)) as Sprite;
            UserNameARow[] userAName = TableManager.UserNameATable.GetRows();
            UserNameBRow[] userBName = TableManager.UserNameBTable.GetRows();
            int ua = UnityEngine.Random.Range(2, userAName.Length);
            int ub = UnityEngine.Random.Range(2, userBName.Length);
            Debug.Log("us==="+userAName.Length);
            bikeText.text = userAName[ua].nameA + userBName[ub].nameB;
        }
    }
    private string bikeName;
    public float Timer
    {
        get
        {
            return timer;
        }
        set
        {
            timer = value;
            // For example, 12.3456 shows as 12.35.
            time.text = timer.ToString("0.00");
        }
    }
    private float timer;
public string Change
    {
        get
        {
            return change;
        }
        set
        {
            change = value;
            // Any value other than "self" only stores the string. For "self", the name is rolled
            // again with indices starting at 1 instead of 2, replacing the name that BikeName set.
            if (change == "self")
            {
                UserNameARow[] userAName = TableManager.UserNameATable.GetRows();
                UserNameBRow[] userBName = TableManager.UserNameBTable.GetRows();
                int ua = UnityEngine.Random.Range(1, userAName.Length);
                int ub = UnityEngine.Random.Range(1, userBName.Length);
                transform.GetComponent<Image>().sprite = Resources.Load("ranking/排行底自己", typeof(Sprite)) as Sprite;
                bikeText.text = userAName[ua].nameA + userBName[ub].nameB;

            }
        }
    }
}
