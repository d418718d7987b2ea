/*
 * Spins the object about its local z axis each frame. ROT turns at a steady speed in degrees per
 * second, and SINROT scales that speed by a cosine so the gear swings back and forth.
 */
using UnityEngine;

namespace UIHealthAlchemy
{
    public class RotateGear : MonoBehaviour
    {

        public enum TypeRot { ROT, SINROT };

        public TypeRot type;

        [SerializeField]
        private float speed;
        [SerializeField]
        private float periodIndex = 1;

        void Start()
        {

        }

        void Update()
        {
            switch (type)
            {
                case TypeRot.ROT:
                    transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
                    break;
                case TypeRot.SINROT:
                    // The cosine changes sign every π/periodIndex seconds; with periodIndex 1, the
                    // direction flips about every 3.14 s.
                    transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime * Mathf.Cos(Time.time * periodIndex)));
                    break;
            }
        }
    }
}
