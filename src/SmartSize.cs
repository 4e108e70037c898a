/*
 * Keeps a RectTransform's width equal to the sum of its children's widths plus 80 units between
 * each adjacent pair, recomputing at start and whenever the child count changes, also in edit
 * mode.
 */
using UnityEngine;
using DG.Tweening;

[ExecuteInEditMode]
public class SmartSize : MonoBehaviour
{
    private RectTransform TFM;
    private int childCount;

    private void Start()
    {
        Resize();
    }

    /// <summary>
    /// 根据子节点重新调整宽度
    /// </summary>
    public void Resize()
    {
        if (TFM == null)
        {
            TFM = transform as RectTransform;
        }

        childCount = TFM.childCount;
        var size = TFM.sizeDelta;
        size.x = 0;
        for (int i = 0, imax = childCount; i < imax; i++)
        {
            RectTransform item = TFM.GetChild(i) as RectTransform;
            size.x += item.sizeDelta.x;
        }

        // With three children 100 wide this gives 300 + 2 × 80 = 460; with no children the result
        // is -80.
        size.x += 80 * (childCount - 1);

        TFM.sizeDelta = size;
    }

    private void Update()
    {
        if (TFM.childCount != childCount)
        {
            Resize();
        }
    }
}
