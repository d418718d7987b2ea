/*
 * Each frame sets the image's alpha to min plus (max − min)·|cos(time·period)| and leaves the
 * colour channels alone; the defaults sweep alpha from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIHealthAlchemy {
    public class FlickerImage : MonoBehaviour {

        [SerializeField]
        private Image image;

        [SerializeField]
        private float min = 0f;

        [SerializeField]
        private float max = 1f;

        [SerializeField]
        private float period = 3f;

        void Start () {

        }

        void Update () {
            Color col = image.color;

            col.a = min + (max - min) * Mathf.Abs (Mathf.Cos (Time.time * period));

            image.color = col;
        }
    }
}
