/*
 * Each Update sets SpriteCycle.position from the target's x and this object's local y from the
 * target's y, both scaled by factor. The target defaults to the main camera. With factor (0.5,
 * 0.2) and the camera at (10, 5), position becomes 5 and y becomes 1.
 */
using UnityEngine;

/// <summary>
/// 背景图片做透视
/// </summary>
[RequireComponent(typeof(SpriteCycle))]
[ExecuteInEditMode]
public class SpriteCycleParallax : MonoBehaviour
{
    public Transform target;
    public Vector2 factor;

    SpriteCycle spriteCycle;

    // Use this for initialization
    void Awake()
    {
        spriteCycle = GetComponent<SpriteCycle>();
    }

    void Start()
    {
        if (!target && Camera.main)
        {
            target = Camera.main.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (target && spriteCycle)
        {
            spriteCycle.position = target.position.x * factor.x;
            Vector3 pos = transform.localPosition;
            pos.y = target.position.y * factor.y;
            transform.localPosition = pos;
        }
    }
}
