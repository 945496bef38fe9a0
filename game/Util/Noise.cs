/*
 * Builds a 512-entry table once, a seeded shuffle of 0 to 255 stored twice, and uses it to hash
 * the eight corners of the unit cell around a point. GetNoise blends the corners' gradient dot
 * products with the fade curve and trilinear Lerp, then shifts and halves the result. At integer
 * points every dot product is 0, so the value is exactly 0.5.
 */
namespace Util
{
    // Improved 3D Perlin noise (permutation table, fade curve, 12 edge gradients), mapped to [0, 1].
    public static class Noise
    {
        static readonly int[] perm = MakePermutation();

        static int[] MakePermutation()
        {
            // The fixed seed gives the same table, and so the same noise values, on every run.
            System.Random random = new System.Random(0);
            int[] p = new int[512];
            for (int i = 0; i < 256; i++)
            {
                p[i] = i;
            }
            for (int i = 255; i > 0; i--)
            {
                int j = random.Next(i + 1);
                int t = p[i]; p[i] = p[j]; p[j] = t;
            }
            // The second copy lets perm[A + 1] and perm[AA + 1] reach index 511 without wrapping;
            // A and AA are at most 510.
            for (int i = 0; i < 256; i++)
            {
                p[256 + i] = p[i];
            }
            return p;
        }

        public static float GetNoise(double x, double y, double z)
        {
            // Masking with 255 makes the noise repeat every 256 units. For x = -0.5, Floor gives
            // -1, X becomes 255 and the fraction becomes 0.5.
            int X = (int)System.Math.Floor(x) & 255, Y = (int)System.Math.Floor(y) & 255, Z = (int)System.Math.Floor(z) & 255;
            x -= System.Math.Floor(x);
            y -= System.Math.Floor(y);
            z -= System.Math.Floor(z);
            double u = Fade(x), v = Fade(y), w = Fade(z);
            int A = perm[X] + Y, AA = perm[A] + Z, AB = perm[A + 1] + Z;
            int B = perm[X + 1] + Y, BA = perm[B] + Z, BB = perm[B + 1] + Z;
            double n = Lerp(w,
                Lerp(v, Lerp(u, Grad(perm[AA], x, y, z), Grad(perm[BA], x - 1, y, z)),
                        Lerp(u, Grad(perm[AB], x, y - 1, z), Grad(perm[BB], x - 1, y - 1, z))),
                Lerp(v, Lerp(u, Grad(perm[AA + 1], x, y, z - 1), Grad(perm[BA + 1], x - 1, y, z - 1)),
                        Lerp(u, Grad(perm[AB + 1], x, y - 1, z - 1), Grad(perm[BB + 1], x - 1, y - 1, z - 1))));
            return (float)((n + 1) / 2);
        }

        static double Fade(double t)
        {
            return t * t * t * (t * (t * 6 - 15) + 10);
        }

        static double Lerp(double t, double a, double b)
        {
            return a + t * (b - a);
        }

        static double Grad(int hash, double x, double y, double z)
        {
            int h = hash & 15;
            double u = h < 8 ? x : y;
            double v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
            return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
        }
    }
}
