using UnityEngine;

/// <summary>
/// The shootout's shared state, on "StaticObject". delta is the right joystick's deflection,
/// taken each frame from the SimpleJoystick on "JoystickRight" where the scene has one.
/// </summary>
public class StaticValues : MonoBehaviour
{
    public bool goal;
    public bool shoot;
    public bool shootPressed;
    public bool shootPressedOut;
    public Vector3 fullDst;
    public Vector2 delta;
    public int cameraState;
    public float speed;

    private CnControls.SimpleJoystick joystick;

    void Start()
    {
        GameObject joystickObject = GameObject.Find("JoystickRight");
        if (joystickObject != null)
        {
            joystick = joystickObject.GetComponent<CnControls.SimpleJoystick>();
        }
    }

    void Update()
    {
        if (joystick != null)
        {
            delta = new Vector2(joystick.HorizontalAxis.Value, joystick.VerticalAxis.Value);
        }
    }
}
