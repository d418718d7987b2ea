/*
 * Health bar variant that passes Value through the valuesLines lookup table before writing the
 * shader's _Value. It either snaps to the nearest entry or interpolates between neighbouring
 * entries, then shows the first entries of gos as step markers up to the step reached.
 */
using UnityEngine;

namespace UIHealthAlchemy
{
    public class PowerBarMaterial : MaterialHealhBar
    {

        public bool isRound;
        public float[] valuesLines;

        public GameObject[] gos;

        [SerializeField]
        public override float Value
        {
            get { return _Value; }
            set
            {
                if (_Value != value)
                {
                    base.Value = value; //set _Value


                    float oneVal = base.Value;
                    // This is the nearest step. With 5 entries and Value 0.6, 0.6 × 4 = 2.4 rounds
                    // to index 2.
                    int indexLine_m = Mathf.RoundToInt(_Value * (valuesLines.Length - 1));
                    if (isRound)
                    {
                        //__ROUND__
                        oneVal = this.valuesLines[indexLine_m];
                    }
                    else
                    {
                        //__NOROUND__
                        int indexLine = Mathf.FloorToInt(_Value * (valuesLines.Length - 1));
                        // The fractional part is used as the blend. Value 0.6 gives index 2 and
                        // alpha 0.4 between entries 2 and 3; at Value 1, Min keeps the upper index
                        // inside the array.
                        float alpha = (_Value * (valuesLines.Length - 1) - (1 * indexLine));
                        oneVal = Mathf.Lerp(valuesLines[indexLine], valuesLines[Mathf.Min(indexLine + 1, valuesLines.Length - 1)], alpha);
                    }

                    mat.SetFloat("_Value", oneVal * (Max - Min) + Min);

                    for (int i = 0; i < Mathf.Min(gos.Length, valuesLines.Length-1); i++)
                    {
                        // gos[i] is active only when i is below the rounded index; index 2 shows
                        // gos 0 and 1.
                        gos[i].SetActive(i <= indexLine_m - 1);
                    }
                }
            }
        }
    }
}
