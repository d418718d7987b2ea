using UnityEngine;

/// <summary>
/// The aiming arrow of the shooting levels, on "Arrow". A click on it takes the shot, unless the
/// shot timer has run out; positionChange puts it at the puck, pointing at the goal.
/// </summary>
public class RotateArrow : MonoBehaviour
{
    public bool alreadyClick;

    private UIControl ui;

    void Start()
    {
        ui = GameObject.Find("UIControl_Object").GetComponent<UIControl>();
    }

    void OnMouseDown()
    {
        if (ui.stopReact)
        {
            return;
        }
        alreadyClick = true;
        ui.shoot = true;
    }

    public void positionChange()
    {
        transform.position = GameObject.Find("puck").transform.position;
        transform.LookAt(GameObject.Find("Goal2").transform);
    }
}
