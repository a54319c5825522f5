namespace GeneralLib.Maths
{
    public class MathUtil
    {
        /// <summary>
        /// Returns the base-2 exponent of a flag value (1 -> 0, 2 -> 1, 4 -> 2, ...).
        /// </summary>
        public static int GetRootBase2(int value)
        {
            int root = 0;
            while ((value >>= 1) > 0)
                root++;
            return root;
        }
    }
}
