/*
 * Base for the screens: Show and Hide switch the GameObject on and off, and subclasses override
 * them to add setup.
 */
using UnityEngine;

public class Panel : MonoBehaviour {

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

	
}
