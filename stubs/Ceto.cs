// Stand-in for the parts of the Ceto ocean renderer that the project uses: the Ocean component that
// keeps the wind direction, the underwater post effect (global namespace, as MainCameraFollow uses
// it) that can be switched on, and InterpolatedArray2f, a grid of floats read with bilinear filtering.
using System;
using UnityEngine;

public class UnderWaterPostEffect : MonoBehaviour { }

namespace Ceto
{
    public class Ocean : MonoBehaviour
    {
        public float windDir;
    }
}

namespace Ceto.Common.Containers.Interpolation
{
    /// <summary>SX by SY cells of C channels, stored row by row in Data.</summary>
    public class InterpolatedArray2f
    {
        public int SX { get; }
        public int SY { get; }
        int C { get; }
        public float[] Data { get; }

        public InterpolatedArray2f(int sx, int sy, int c)
        {
            SX = sx;
            SY = sy;
            C = c;
            Data = new float[sx * sy * c];
        }

        float At(int x, int y, int c) => Data[(x + y * SX) * C + c];

        /// <summary>u and v run from 0 to 1 and reach the first and last cells.</summary>
        public float Get(float u, float v, int c)
        {
            float fx = Math.Clamp(u, 0, 1) * (SX - 1), fy = Math.Clamp(v, 0, 1) * (SY - 1);
            int x0 = (int)fx, y0 = (int)fy, x1 = Math.Min(x0 + 1, SX - 1), y1 = Math.Min(y0 + 1, SY - 1);
            float tx = fx - x0, ty = fy - y0;
            float top = At(x0, y0, c) + (At(x1, y0, c) - At(x0, y0, c)) * tx;
            float bottom = At(x0, y1, c) + (At(x1, y1, c) - At(x0, y1, c)) * tx;
            return top + (bottom - top) * ty;
        }
    }
}
