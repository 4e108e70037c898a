/*
 * On Start, sets the Graphic (its own component if none is assigned) to beginColor, then tweens it
 * linearly to endColor after delay, repeated loop times with loopType; in DOTween, -1 loops means
 * infinite.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TweenColor : MonoBehaviour {

    public Graphic g;

    public Color beginColor;
    public Color endColor;

    public float duration = 1;
    
    public float delay;

    public int loop = 1;
    public LoopType loopType;

    void Start()
    {
        if (!g)
        {
            g = GetComponent<Graphic>();
        }

        if (g)
        {
            g.color = beginColor;
            g.DOColor(endColor, duration).SetEase(Ease.Linear).SetDelay(delay).SetLoops(loop, loopType);
        }
    }
}
