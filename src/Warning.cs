/*
 * Shows a role-specific warning when enabled and decides the mini game's outcome. A move swipe
 * while it is shown reports survival, and being disabled without a swipe reports game over. Init
 * must run before enabling so OnEnable can subscribe. The swipe subscription is dropped once an
 * outcome is reported.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

/// <summary>
/// 警告
/// </summary>
public class Warning : MonoBehaviour 
{
    #region VARIABLE
    [SerializeField]
    private Sprite[] _warningSprites;
    [SerializeField]
    private Image _image;

    #region PRIVATE_VARIABLE
    private VRInput _input;
    private MiniGame _miniGame;
    /// <summary>
    /// Stays true until a swipe arrives. It is passed to WarningOver as is, so true means game
    /// over.
    /// </summary>
    private bool _isOver = true;
    #endregion
    #endregion

    #region UNITY_API
    private void OnEnable()
    {
        if (_input != null)
        {
            _input.OnMoveSwipe += OnMoveSwipe;
        }

        _isOver = true;

        if (_image != null && _warningSprites != null)
        {
            // Sprites 0 to 3 follow the four checked roles in order. Any other saved role keeps
            // the current sprite.
            if (PlayerPrefs.GetString("ConfirmRole") == RoleName.Carol.ToString())
            {
                _image.sprite = _warningSprites[0];
            }
            else if (PlayerPrefs.GetString("ConfirmRole") == RoleName.Daisy.ToString())
            {
                _image.sprite = _warningSprites[1];
            }
            else if (PlayerPrefs.GetString("ConfirmRole") == RoleName.Eileen.ToString())
            {
                _image.sprite = _warningSprites[2];
            }
            else if (PlayerPrefs.GetString("ConfirmRole") == RoleName.OL.ToString())
            { 
                _image.sprite = _warningSprites[3]; 
            }

        }
    }

    // warning 结束
    private void OnDisable()
    {
        // After a swipe has decided the outcome, _isOver is false and disabling reports nothing
        // more.
        if (_isOver)
        {
            DeadOrAlive();
        }
    }
    #endregion

    #region PUBLIC_FUNCTION
    public void Init(VRInput input, MiniGame miniGame)
    {
        _input = input;
        _miniGame = miniGame;
    }
    #endregion

    #region PRIVATE_FUNCTION
    private void OnMoveSwipe(VRInput.SwipeDirection dir)
    {
        if (_isOver)
        {
            switch (dir)
            {
                case VRInput.SwipeDirection.UP:
                case VRInput.SwipeDirection.DOWN:
                    _isOver = false;
                    DeadOrAlive();
                    break;
            }
        }
    }

    private void DeadOrAlive()
    {
        if (_miniGame != null)
        {
            _miniGame.WarningOver(_isOver);
        }

        if (_input != null)
        {
            _input.OnMoveSwipe -= OnMoveSwipe;
        }
    }
    #endregion
}
