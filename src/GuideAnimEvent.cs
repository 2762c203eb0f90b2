/*
 * Passes three animation steps of a guide image on to C# events. During a change it turns the
 * Image's fill direction around twice, so the direction ends as it began. Each step does nothing
 * while the GameObject has no Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideAnimEvent : MonoBehaviour
{
    private Image _image;

    public event System.Action OnChangeSpriteBegin;
    public event System.Action OnChangeSprite;
    public event System.Action OnChangeSpriteEnd;

    private void Awake()
    {
        _image = GetComponent<Image>();
    }

    private void OnBeginChange()
    {
        if (_image != null && OnChangeSpriteBegin != null)
            OnChangeSpriteBegin.Invoke();
    }

    private void OnChange()
    {
        // Unity animation events can call private methods like this by name. OnEndChange undoes
        // this flip: for example, clockwise becomes counter-clockwise here and turns clockwise
        // again at the end.
        if (_image != null)
        {
            // Switch Direction.
            _image.fillClockwise = !_image.fillClockwise;
            
            if (OnChangeSprite != null)
                OnChangeSprite.Invoke();
        }
    }

    private void OnEndChange()
    {
        if (_image != null)
        {
            // Switch Direction.
            _image.fillClockwise = !_image.fillClockwise;

            if (OnChangeSpriteEnd != null)
                OnChangeSpriteEnd.Invoke();
        }
    }
}
