using UnityEngine;

/// <summary>
/// The aiming arrow of the shooting levels, on "Arrow". A click on it stops the shot timer and the
/// power bar, unless the timer has run out; positionChange puts it at the puck, pointing at the
/// goal.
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
        click();
    }

    /// <summary>The arrow's click; false, and nothing done, once the shot timer has run out.</summary>
    public bool click()
    {
        if (ui.stopReact)
        {
            return false;
        }
        alreadyClick = true;
        ui.shoot = true;
        return true;
    }

    public void positionChange()
    {
        transform.position = GameObject.Find("puck").transform.position;
        transform.LookAt(GameObject.Find("Goal2").transform);
    }
}
