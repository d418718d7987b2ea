/*
 * Demo driver that sets every listed health bar each frame to the cosine of an offset, mapped into
 * 0..1. The offset advances on its own or moves with the plus and minus keys, and P toggles the
 * automatic motion.
 */
using UnityEngine;
using UIHealthAlchemy;

namespace UIHealthAlchemy {
    public class DemonstrationLogic : MonoBehaviour {

        [SerializeField]
        private GameObject help;

        [SerializeField]
        private HealthBarLogic[] healthBars;

        [SerializeField]
        private float offset;

        [SerializeField]
        private bool isAutoAnimation = true;

        public void OffHelp () {
            help.SetActive (false);
        }

        void Start () {

        }

        void Update () {

            if (!Application.isPlaying) {
                return;
            }

            if (Input.GetKeyDown (KeyCode.P)) {
                isAutoAnimation = !isAutoAnimation;
            }

            if (Input.GetKey (KeyCode.Plus) || Input.GetKey (KeyCode.KeypadPlus)) {
                // Picks the direction that raises the cosine: at offset 1, in an even half-period,
                // cosine falls, so plus lowers the offset. For negative offsets the C# remainder
                // is -1, which takes the other branch, where cosine rises with the offset.
                if (Mathf.FloorToInt (offset / Mathf.PI) % 2 == 0)
                    offset -= Time.deltaTime;
                else
                    offset += Time.deltaTime;
            }

            if (Input.GetKey (KeyCode.Minus) || Input.GetKey (KeyCode.KeypadMinus)) {
                if (Mathf.FloorToInt (offset / Mathf.PI) % 2 == 0)
                    offset += Time.deltaTime;
                else
                    offset -= Time.deltaTime;
            }

            if (isAutoAnimation)
                offset += Time.deltaTime / 3f;

            var cos = Mathf.Cos (offset) / 2f + 0.5f;

            for (int i = 0; i < healthBars.Length; i++) {
                healthBars[i].Value = cos;
            }
        }
    }
}
