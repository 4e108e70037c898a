/*
 * Pages a horizontal content strip one view width at a time. Init records a snap point for each
 * active child at 0, -width, -2*width and so on. Dragging moves the content with the pointer. On
 * release it snaps one page forward or back if the pointer travelled more than 200 units;
 * otherwise it snaps back to the point nearest where the drag began. onCenter receives the
 * resulting page index once the snap tween completes. Every drag handler does nothing until Init
 * has run, either from Start when autoInit is set or from a caller.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ScrollView : MonoBehaviour, IEndDragHandler, IDragHandler, IBeginDragHandler
{
    public UnityAction<int> onCenter;

    public RectTransform contentTFM;
    public bool autoInit;

    private bool isInited;
    private int index;
    private float point;
    private float width = 1920f;
    private System.Collections.Generic.List<float> points = new System.Collections.Generic.List<float>();
    private Vector2 startPos;

    void Start()
    {
        if (autoInit)
        {
            Init();
        }
    }

    public void Init()
    {
        isInited = true;
        // width is the view's own width. With a 1920-wide view and 3 active children, the points
        // are 0, -1920 and -3840.
        width = (transform as RectTransform).rect.width;
        int numPoints = 0;
        for (int i = 0, imax = contentTFM.childCount; i < imax; i++)
        {
            if (contentTFM.GetChild(i).gameObject.activeSelf)
            {
                numPoints++;
            }
        }
        points.Clear();
        for (int i = 0; i < numPoints; i++)
        {
            points.Add(i * (-width));
        }

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isInited)
        {
            return;
        }
        contentTFM.DOKill();
        startPos = eventData.position;
        // index and point come from the content position at drag start, so the page decision in
        // OnEndDrag is relative to where the drag began.
        FindClosestPos(contentTFM.anchoredPosition.x, out index, out point);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isInited)
        {
            return;
        }
        Vector2 pos = contentTFM.anchoredPosition;
        pos.x += eventData.delta.x;
        // Each drag step tweens briefly instead of jumping; a 40-unit move takes 0.01 s. Killing
        // the previous tween first stops tweens from stacking.
        float duration = Mathf.Abs(eventData.delta.x) / 4000f;
        contentTFM.DOKill();
        contentTFM.DOAnchorPos(pos, duration);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isInited)
        {
            return;
        }
        // Measured in screen pixels from the drag start. A 250-pixel leftward swipe gives -250 and
        // advances one page, and the index stays between the first and last point.
        float delta = eventData.position.x - startPos.x;
        if (delta < -200f)
        {
            if (index < points.Count - 1)
            {
                index = index + 1;
                point = points[index];
            }
        }
        else if (delta > 200f)
        {
            if (index > 0)
            {
                index = index - 1;
                point = points[index];

            }
        }
        contentTFM.DOKill();
        // onCenter fires only if the 0.2 s snap completes, since a new drag kills the tween first.
        contentTFM.DOAnchorPosX(point, 0.2f).OnComplete(() =>
        {
            if (onCenter != null)
            {
                onCenter.Invoke(index);
            }
        });
    }

    /// <summary>
    /// Returns index 0 and position 0 when there are no points, and on a tie it keeps the lower
    /// index.
    /// </summary>
    void FindClosestPos(float currentPos, out int idx, out float pos)
    {
        idx = 0;
        pos = 0f;
        float min = float.PositiveInfinity;
        for (int i = 0; i < points.Count; i++)
        {
            float point = points[i];
            float delta = Mathf.Abs(point - currentPos);
            if (delta < min)
            {
                min = delta;
                pos = point;
                idx = i;
            }
        }
    }

    /// <summary>
    /// Walks contentTFM's children. Index 0 returns the first active child, and an index at or past
    /// the active count returns null.
    /// </summary>
    Transform GetActiveChild(Transform parent, int index)
    {
        for (int i = 0, imax = contentTFM.childCount; i < imax; i++)
        {
            Transform child = contentTFM.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                index--;
                if (index == -1)
                {
                    return child;
                }
            }
        }
        return null;
    }
}
