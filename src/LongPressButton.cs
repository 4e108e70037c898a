/*
 * Tracks whether a UI element is being held. Pointer down sets IsPressed; pointer up, leaving the
 * element or disabling the component clears it. While it is held, onPressed runs every frame;
 * GamePanel polls IsPressed directly.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 长按Button
public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public UnityAction onPressed;

    public bool IsPressed { get; set; }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsPressed = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        IsPressed = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        IsPressed = false;
    }

    void Update()
    {
        if (IsPressed && onPressed != null)
        {
            onPressed();
        }
    }

    void OnDisable()
    {
        IsPressed = false;
    }
}
