/*
 * Moves a blood ball leftwards in its local frame at _moveSpeed units per second while _canMove is
 * set. Hide returns it, inactive, to its parent's origin.
 */
using UnityEngine;

public class BloodControls : MonoBehaviour
{
    [HideInInspector]public float _moveSpeed;
    public bool _canMove = true;

    private void Awake()
    {
        this.name = "Blood";
        // The tag is set here so that the collimation and end triggers recognise the ball.
        this.tag = Tags.MiniGame_BloodBall;
        Hide();
    }

    private void Update() 
    {
        if (_canMove)
        {
            transform.Translate(Vector3.left * _moveSpeed * Time.deltaTime);
        }    
    }

    public void Hide()
    {
        this.transform.localPosition = Vector3.zero;
        this.gameObject.SetActive(false);
    }
}
