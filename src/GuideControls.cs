/*
 * Pages through a set of guide sprites on an Image, driven by VR swipes or button choices. A page
 * turn only fires the Animator's "OnChange" trigger and locks input. The sprite itself is swapped
 * when the GuideAnimEvent on the same object reports the middle of the animation, and input and
 * button colliders come back when it reports the end. _index is clamped to the sprite array, so a
 * turn past either end starts no animation.
 */
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.UI;

public class GuideControls : Singleton<GuideControls>
{
    [SerializeField]
    private VRInput _input;

    [SerializeField]
    private GameObject _nextButton;
    [SerializeField]
    private GameObject _previousButton;
    [SerializeField]
    private GameObject _backButton;

    //帮助图片
    [SerializeField]
    private Sprite[] _pages;
    /// <summary>
    /// Position in _pages; ConfirmChoice keeps it between 0 and _pages.Length - 1.
    /// </summary>
    private int _index = 0;

    private Image _image;
    private Animator _anim;
    private GuideAnimEvent _event;

    // 是否可以输入
    private bool _canInput = true;

    protected override void Awake()
    {
        base.Awake();

        if (_input != null)
        {
            _input.OnSwipe += OnSwipe;
        }

        // The guide starts on the first page, which has no earlier page to go back to.
        _previousButton.SetActive(false);

        _image = GetComponent<Image>();
        _anim = GetComponent<Animator>();
        _event = GetComponent<GuideAnimEvent>();
        if (_event != null)
        {
            _event.OnChangeSpriteBegin += OnBeginChangeSprite;
            _event.OnChangeSprite += OnChangeSprite;
            _event.OnChangeSpriteEnd += OnEndChangeSprite;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (_input != null)
        {
            _input.OnSwipe -= OnSwipe;
        }
        if (_event != null)
        {
            _event.OnChangeSpriteBegin -= OnBeginChangeSprite;
            _event.OnChangeSprite -= OnChangeSprite;
            _event.OnChangeSpriteEnd -= OnEndChangeSprite;
        }
    }
    
    /// <summary>
    /// RIGHT moves forward and LEFT moves back. With 3 pages at index 2, RIGHT raises _index to 3,
    /// clamps it back to 2 and returns before the trigger, so input stays open and nothing
    /// animates.
    /// </summary>
    public void ConfirmChoice(VRButton_B.ButtonType type)
    {
        if (_canInput)
        {
            switch (type)
            {
                case VRButton_B.ButtonType.RIGHT://left swipe
                    _index ++;
                    if (_index > _pages.Length - 1)
                    {
                        _index = _pages.Length - 1;
                        return;
                    }
                    break;
                case VRButton_B.ButtonType.LEFT://right swipe
                    _index --;
                    if (_index < 0)
                    {
                        _index = 0;
                        return;
                    }
                    break;
            }

            if (_anim != null)
                _anim.SetTrigger("OnChange");

            // Input stays locked until OnEndChangeSprite, which the animation's end step raises.
            _canInput = false;
        }
    }

    private void OnSwipe (VRInput.SwipeDirection direction)
    {
        if (_canInput)
        {
            switch (direction)
            {
                case VRInput.SwipeDirection.LEFT:
                    // A left swipe pulls the next page in, so it counts as the RIGHT (forward)
                    // choice.
                    ConfirmChoice(VRButton_B.ButtonType.RIGHT);
                    break;
                case VRInput.SwipeDirection.RIGHT:
                    ConfirmChoice(VRButton_B.ButtonType.LEFT);
                    break;
            }
        }
    }

    private void OnBeginChangeSprite()
    {
        // The colliders are switched off for the length of the animation, so the buttons can't be
        // hit mid-turn.
        _nextButton.GetComponent<BoxCollider>().enabled = false;
        _previousButton.GetComponent<BoxCollider>().enabled = false;
        _backButton.GetComponent<BoxCollider>().enabled = false;
        _canInput = false;
    }

    private void OnChangeSprite()
    {
        // An end page hides its own arrow and shows the other one.
        if (_index == 0)
        {
            _previousButton.SetActive(false);
            _nextButton.SetActive(true);
        }
        else if (_index == (_pages.Length - 1))
        {
            _nextButton.SetActive(false);
            _previousButton.SetActive(true);
        }
        else
        {
            _nextButton.SetActive(true);
            _previousButton.SetActive(true);
        }
        // The sprite is swapped here, at the animation's middle step, after ConfirmChoice has
        // already moved _index.
        _image.sprite = _pages[_index];
    }

    private void OnEndChangeSprite()
    {
        _nextButton.GetComponent<BoxCollider>().enabled = true;
        _previousButton.GetComponent<BoxCollider>().enabled = true;
        _backButton.GetComponent<BoxCollider>().enabled = true;
        _canInput = true;
    }
}
