/*
 * Spins a Rigidbody wheel about its local X axis while the up or down arrow is held. It passes the
 * clamped spin rate to a motion-vector material as _MotionAmount.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    private Rigidbody m_Rigidbody;
    public float acceleration;

    public Renderer motionVectorRenderer;

    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f*acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }

        // Negated so that the up arrow's negative torque gives a positive amount; -25 rad/s gives
        // 0.25, which is also the clamp limit.
        var relativeVelocity = -m_Rigidbody.angularVelocity.x / 100.0f;

        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(relativeVelocity,-0.25f,0.25f));
        }
    }
}
