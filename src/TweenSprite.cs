/*
 * Plays a flip-book animation. An integer tween runs from 0 to the last sprite index over
 * duration, sets render.sprite at each step, and restarts loop times, with -1 repeating forever.
 * Enabling the component plays it if isStartPlay is set, and disabling it stops the animation and
 * shows the first sprite. Resume rebuilds a killed or missing tween and continues a paused one.
 */
using UnityEngine;
using DG.Tweening;

public class TweenSprite : MonoBehaviour
{

    public SpriteRenderer render;

    public Sprite[] sprites;

    public float duration = 1f;

    public int loop = -1;

    public bool isStartPlay = true;

    Tween m_Tween;

    public void Play()
    {
        int v = 0;
        int endValue = sprites.Length - 1;

        // With 4 sprites and duration 1, the index runs linearly from 0 to 3 over one second.
        this.m_Tween = DOTween.To(() => v, (p) => { v = p;
            render.sprite = sprites[v];
        }, endValue, duration).SetEase(Ease.Linear).SetLoops(loop, LoopType.Restart);
    }

    public void Stop()
    {
        if (this.m_Tween != null)
        {
            this.m_Tween.Kill();
        }

        render.sprite = sprites[0];
    }

    public void Pause()
    {
        this.m_Tween.Pause();
    }

    public void Resume()
    {
        // After Kill or completion, IsActive is false, so Play builds a new tween.
        if (this.m_Tween == null || !this.m_Tween.IsActive())
        {
            Play();
        }
        else
        {
            if (!this.m_Tween.IsPlaying())
            {
                this.m_Tween.Play();
            }
        }
    }

    void OnEnable()
    {
        if (isStartPlay)
        {
            Play();
        }
    }

    void OnDisable()
    {
        Stop();
    }
}
