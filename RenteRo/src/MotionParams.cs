/*
 * Plain holder for a motion type and an X, Y pair.
 */
namespace RenteRo
{
    public class MotionParams
    {
        public MotionType Type { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}
