/*
 * Forwards three animation steps of a sprite change (begin, middle and end) to C# events. Each
 * step raises its event only if it has subscribers.
 */
using UnityEngine;

public class MenuAnimEvent : MonoBehaviour
{
    public event System.Action OnChangeSpriteBegin;
    public event System.Action OnChangeSprite;
    public event System.Action OnChangeSpriteEnd;

    private void OnBeginChange()
    {
        if (OnChangeSpriteBegin != null)
            OnChangeSpriteBegin.Invoke();
    }

    private void OnChange()
    {
        if (OnChangeSprite != null)
            OnChangeSprite.Invoke();
    }

    private void OnEndChange()
    {
        if (OnChangeSpriteEnd != null)
            OnChangeSpriteEnd.Invoke();
    }
}
