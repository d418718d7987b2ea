/*
 * Pairs an axis name with a float value that callers set and read.
 */
namespace CnControls
{
    public class VirtualAxis
    {
        public VirtualAxis(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public float Value { get; set; }
    }
}
