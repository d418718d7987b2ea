/*
 * The sine to the fourth power lies in 0..1, so the uniform scale pulses between 2·(1 − delta) and
 * 2, which is 1.9 to 2.0 with the defaults.
 */
using UnityEngine;

namespace UIHealthAlchemy {
    public class ChangeSize : MonoBehaviour {

        public float delta = 0.05f;
        public float period = 4f;

        void Start () {

        }

        void Update () {
            var sin = Mathf.Sin (Time.time * period);
            sin = sin * sin * sin * sin;
            transform.localScale = (1f - delta + delta * sin) * Vector3.one * 2f;
        }
    }
}
