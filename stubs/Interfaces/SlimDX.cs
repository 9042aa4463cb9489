// Stand-in for the graphics library's matrix: 16 floats in the order of System.Numerics.Matrix4x4,
// which does the blending.
using System.Numerics;
using System.Runtime.CompilerServices;

namespace SlimDX
{
    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Lerp(Matrix start, Matrix end, float amount)
        {
            var blend = Matrix4x4.Lerp(Unsafe.BitCast<Matrix, Matrix4x4>(start), Unsafe.BitCast<Matrix, Matrix4x4>(end), amount);
            return Unsafe.BitCast<Matrix4x4, Matrix>(blend);
        }
    }
}
