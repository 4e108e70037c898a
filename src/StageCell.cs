/*
 * One clickable stage button whose property setters update its UI directly; a click is passed on,
 * with the cell itself, to whatever handler is assigned to onclick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class StageCell : MonoBehaviour, IPointerClickHandler
{
    public Text textId;
    public Image imageLock;
    public Image[] stars;
    public UnityEngine.Events.UnityAction<StageCell> onclick;
    int stageId;
    int star;
    bool isLocked;
    int stageText;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (onclick != null)
        {
            onclick(this);
        }
    }
    public int StageId
    {
        get { return stageId; }
        set { stageId = value; }
    }
    public int Star
    {
        get { return star; }
        // A value from 0 to 3 lights that many icons, e.g. 2 enables stars[0] and stars[1]; stars
        // must hold at least three entries.
        set
        {
            star = value;
            stars[0].enabled = star > 0;
            stars[1].enabled = star > 1;
            stars[2].enabled = star > 2;
        }
    }
    public bool IsLocked
    {
        get { return isLocked; }
        set
        {
            // A locked cell shows the lock image and hides its number.
            isLocked = value;
            imageLock.enabled = isLocked;
            textId.enabled = !isLocked;
        }
    }
    public int StageText
    {
        get { return stageText; }
        set
        {
            stageText = value;
            textId.text = stageText.ToString();
        }
    }
}
