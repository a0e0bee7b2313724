/*
 * Declares a delegate type taking X and Y coordinate arrays plus an accuracy.
 */
namespace SelroLia.Nesting.Data.Approximation
{
        public delegate double[] ArcApproximation(double[] ptx, double[] pty, double accuracy);
}
