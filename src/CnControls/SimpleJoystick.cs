using UnityEngine;

namespace CnControls
{
    /// <summary>
    /// The on-screen joystick. A press that starts within MovementRange pixels of its screen
    /// position drags it; while held, the Horizontal and Vertical axes are the offset from that
    /// position over MovementRange, clamped to the unit circle. On release both go back to 0.
    /// </summary>
    public class SimpleJoystick : MonoBehaviour
    {
        public float MovementRange = 50f;
        public VirtualAxis HorizontalAxis = new VirtualAxis("Horizontal");
        public VirtualAxis VerticalAxis = new VirtualAxis("Vertical");

        private bool dragging;

        void Update()
        {
            Vector3 offset = Input.mousePosition - transform.position;
            offset.z = 0;
            if (Input.GetMouseButtonDown(0) && offset.magnitude <= MovementRange)
            {
                dragging = true;
            }
            if (dragging && Input.GetMouseButton(0))
            {
                Vector3 axis = Vector3.ClampMagnitude(offset / MovementRange, 1f);
                HorizontalAxis.Value = axis.x;
                VerticalAxis.Value = axis.y;
            }
            else
            {
                dragging = false;
                HorizontalAxis.Value = 0;
                VerticalAxis.Value = 0;
            }
        }
    }
}
