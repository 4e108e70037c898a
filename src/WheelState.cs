/*
 * Tracks whether this wheel touches any 2D collider: contact enter or stay sets OnRoad, and any
 * contact exit clears it.
 */
using UnityEngine;

public class WheelState : MonoBehaviour
{
    public bool OnRoad { get; private set; }

    void OnCollisionEnter2D(Collision2D collision)
    {
        OnRoad = true;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        OnRoad = true;
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        OnRoad = false;
    }
}
