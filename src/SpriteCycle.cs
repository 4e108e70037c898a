/*
 * Lays a row of sprites end to end and scrolls them as one endless strip. Setting position
 * rebuilds the layout from x = 0, then shifts each sprite by the position modulo the strip's total
 * width and wraps sprites that pass either end. offset moves the whole strip by a fraction of that
 * width. Awake and OnValidate reset position to 0, so inspector edits take effect at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 首页背景循环
/// </summary>
[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour
{
    private float mPosition = 0f;
    public float position
    {
        get
        {
            return mPosition;
        }
        set
        {
            float scale = transform.localScale.x;

            mPosition = value;
            if (scale > 0f)
            {
                // Dividing by the x scale turns the incoming distance into local units.
                mPosition /= scale;
            }
           
            Vector3 pos = Vector3.zero;
            totalWidth = 0;
            for (int i = 0; i < spriteRenderers.Count; ++i)
            {
                SpriteRenderer s = spriteRenderers[i];
                if (s && s.sprite)
                {
                    s.transform.localPosition = pos;
                    pos.x += s.sprite.bounds.size.x;
                    totalWidth += s.sprite.bounds.size.x;
                }
            }

            // 计算相对位置
            float relativePos = mPosition % totalWidth;
            for (int i = 0; i < spriteRenderers.Count; ++i)
            {
                SpriteRenderer s = spriteRenderers[i];
                if (s && s.sprite)
                {
                    Vector3 newpos = s.transform.localPosition + (Vector3.right * relativePos);
                    // A sprite wholly left of 0 jumps forward one strip width, and one past the
                    // end jumps back one.
                    if (newpos.x <= -s.sprite.bounds.size.x)
                    {
                        newpos.x += totalWidth;
                    }
                    else if (newpos.x > totalWidth)
                    {
                        newpos.x -= totalWidth;
                    }
                    // With offset 0.5 and a total width of 8, every sprite moves 4 units left.
                    newpos.x -= offset * totalWidth;
                    s.transform.localPosition = newpos;
                }
            }

        }
    }

    [Range(0f, 1f)]
    public float offset = 0f;

    public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

    float totalWidth = 1f;

    // Use this for initialization
    void Awake()
    {
        position = 0f;
    }

    void OnValidate()
    {
        position = 0f;
    }
}
