/*
 * Shows a bar value through a material, in edit mode as well as play mode. Each set clamps the
 * value to 0..1, maps it to Min..Max and writes the material's _Value. Update keeps pushing the
 * inspector field into Value.
 */
using UnityEngine;

namespace UIHealthAlchemy {
    [ExecuteInEditMode]
    public class MaterialHealhBar : HealthBarLogic {

        [SerializeField]
        protected Material mat;

        protected float _Value;

        [Range (0f, 1f)]
        [SerializeField]
        protected float value;

        [SerializeField]
        protected float Min = 0f;

        [SerializeField]
        protected float Max = 1f;

        [SerializeField]
        public override float Value {
            get {
                return _Value;
            }
            set {

                if (_Value != value) {
                    _Value = value;
                    if (_Value > 1f) {
                        _Value = 1f;
                    }
                    if (_Value < 0f) {
                        _Value = 0f;
                    }
                    mat.SetFloat ("_Value", _Value * (Max - Min) + Min);
                    // Copies the incoming value back into the inspector field, so the next Update
                    // does not undo a set made from code.
                    this.value = value;
                }
            }
        }

        void Start () {
            Value = value;
        }

        void Update () {

            Value = value;
        }
    }
}
