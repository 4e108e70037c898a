/*
 * Keeps the track's LineRenderer width in proportion to its parent's x scale, in edit mode as well
 * as play mode. deg, radius and n are only stored here.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// c赛道
/// </summary>
[RequireComponent(typeof(LineRenderer))]
[ExecuteInEditMode]
public class Road : MonoBehaviour {

    public const float LINE_WIDTH = 0.1f;

    public LineRenderer lineRender;

    public Material lineMaterial;

    private Transform mTransform;
    /// <summary>
    /// The transform is cached on first access.
    /// </summary>
    public Transform RoadTFM
    {
        get
        {
            if (mTransform == null)
            {
                mTransform = transform;
            }
            return mTransform;
        }
    }

    [SerializeField]
    public float deg = 360f;

    [SerializeField]
    public float radius = 2f;

    [SerializeField]
    public int n = 10;

    void Start () {
        lineRender = GetComponent<LineRenderer>();
    }

    private void LateUpdate()
    {
        //设置线宽
        if (lineRender)
        {
            // A parent x scale of 2 gives a width multiplier of 0.2. The object must have a
            // parent, since the parent's localScale is read.
            lineRender.widthMultiplier = RoadTFM.parent.localScale.x * LINE_WIDTH;
        }
    }
}
