namespace QuaveZa.Agent.Utilities
{
    /// <summary>
    /// Plane geometry helpers.
    /// </summary>
    public static class Geometry
    {
        /// <summary>
        /// Length of the vector (iX, iY): 3 and 4 give 5.
        /// </summary>
        public static double Distance(int iX, int iY)
        {
            return System.Math.Sqrt((double)iX * iX + (double)iY * iY);
        }
    }
}
