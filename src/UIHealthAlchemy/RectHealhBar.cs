/*
 * Sizes the CurrLine rect as a fraction of FullLine's width or height. Value is clamped to 0–1,
 * remapped into Min–Max and written to one axis of sizeDelta. Start and every Update push the
 * inspector field into Value, and ExecuteInEditMode makes this run in the editor as well.
 */
using UnityEngine;

namespace UIHealthAlchemy
{
    [ExecuteInEditMode]
    public class RectHealhBar : HealthBarLogic
    {
        [SerializeField] private RectTransform FullLine;
        [SerializeField] protected RectTransform CurrLine;
        protected float _Value;
        [Range(0, 1)] [SerializeField] protected float value;

        [SerializeField] protected float Min = 0;
        [SerializeField] protected float Max = 1;

        [SerializeField] private bool isHorizontal = true;

        [SerializeField]
        public override float Value
        {
            get { return _Value; }
            set
            {
                // An unchanged value skips the resize, so a starting value of 0 leaves CurrLine at
                // its authored size.
                if (_Value != value)
                {
                    _Value = value;

                    if (_Value > 1f)
                    {
                        _Value = 1;
                    }
                    if (_Value < 0f)
                    {
                        _Value = 0;
                    }
                    Vector2 size = CurrLine.sizeDelta;
                    if (isHorizontal)
                    {
                        // For example, a width of 200 with Min 0.1, Max 0.9 and Value 0.5 gives
                        // 0.5 × 0.8 + 0.1 = 0.5, so 100.
                        size.x = (FullLine.rect.width) * (_Value * (Max - Min) + Min);
                    }
                    else
                    {
                        size.y = (FullLine.rect.height) * (_Value * (Max - Min) + Min);
                    }
                    CurrLine.sizeDelta = size;
                    // This stores the argument before clamping, so a value set from code also
                    // reaches the field that Update reads back.
                    this.value = value;
                }
            }
        }
        private void Start()
        {
            Value = value;
        }
        private void Update()
        {
            Value = value;
        }
    }
}
