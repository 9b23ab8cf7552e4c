namespace obrorix.lib
{
    public class OBRORIX
    {
        /// <summary>
        /// Holds value within min..max; where max is below min, min wins.
        /// </summary>
        public static int Clamp(int value, int min, int max)
        {
            if (value > max) value = max;
            if (value < min) value = min;
            return value;
        }
    }
}
