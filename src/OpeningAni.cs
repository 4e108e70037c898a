/*
 * Moves and scales its object linearly over two seconds between a start pose, applied in Start,
 * and an end pose: Play tweens to the end, and LookBack tweens back.
 */
using UnityEngine;
using DG.Tweening;

public class OpeningAni : MonoBehaviour
{
    public Vector3 startPoint;
    public Vector3 startScale;
    public Vector3 endPoint;
    public Vector3 endScale;

    void Start()
    {
        transform.position = startPoint;
        transform.localScale = startScale;
    }

    public void LookBack()
    {
        transform.DOMove(startPoint, 2).SetEase(Ease.Linear);
        transform.DOScale(startScale, 2).SetEase(Ease.Linear);
    }

    public void Play()
    {
        transform.DOMove(endPoint, 2).SetEase(Ease.Linear);
        transform.DOScale(endScale, 2).SetEase(Ease.Linear);
    }
}
