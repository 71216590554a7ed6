// A stand-in for the XNA Framework: its math types, in XNA's conventions (row vectors, v' = v x M).
using System;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 Up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3 operator *(Vector3 v, float s)
        {
            return new Vector3(v.X * s, v.Y * s, v.Z * s);
        }

        /// <summary>
        /// Component by component product.
        /// </summary>
        public static Vector3 operator *(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X * b.X, a.Y * b.Y, a.Z * b.Z);
        }

        public static Vector3 Transform(Vector3 v, Matrix m)
        {
            return new Vector3(
                v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + m.M41,
                v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + m.M42,
                v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + m.M43);
        }

        /// <summary>
        /// Internal here; XNA's Vector3.Cross and Normalize are public.
        /// </summary>
        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        internal static Vector3 Normalize(Vector3 v)
        {
            return v * (1.0f / (float)Math.Sqrt(Dot(v, v)));
        }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity
        {
            get { return new Matrix() { M11 = 1, M22 = 1, M33 = 1, M44 = 1 }; }
        }

        public Vector3 Translation
        {
            get { return new Vector3(M41, M42, M43); }
            set { M41 = value.X; M42 = value.Y; M43 = value.Z; }
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            Matrix r = new Matrix();
            r.M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41;
            r.M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42;
            r.M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43;
            r.M14 = a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44;
            r.M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41;
            r.M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42;
            r.M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43;
            r.M24 = a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44;
            r.M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41;
            r.M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42;
            r.M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43;
            r.M34 = a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44;
            r.M41 = a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41;
            r.M42 = a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42;
            r.M43 = a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43;
            r.M44 = a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44;
            return r;
        }

        public static Matrix CreateRotationY(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            return new Matrix() { M11 = c, M13 = -s, M22 = 1, M31 = s, M33 = c, M44 = 1 };
        }

        public static Matrix CreateRotationZ(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            return new Matrix() { M11 = c, M12 = s, M21 = -s, M22 = c, M33 = 1, M44 = 1 };
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 z = Vector3.Normalize(cameraPosition - cameraTarget);
            Vector3 x = Vector3.Normalize(Vector3.Cross(cameraUpVector, z));
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix()
            {
                M11 = x.X, M12 = y.X, M13 = z.X,
                M21 = x.Y, M22 = y.Y, M23 = z.Y,
                M31 = x.Z, M32 = y.Z, M33 = z.Z,
                M41 = -Vector3.Dot(x, cameraPosition),
                M42 = -Vector3.Dot(y, cameraPosition),
                M43 = -Vector3.Dot(z, cameraPosition),
                M44 = 1
            };
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            // No argument is checked here; XNA throws ArgumentOutOfRangeException when the field
            // of view is not between 0 and pi, a distance is not positive, or near is not less
            // than far. With near equal to far, M33 and M43 divide by zero and become infinite or
            // NaN.
            float yScale = 1.0f / (float)Math.Tan(fieldOfView / 2);
            return new Matrix()
            {
                M11 = yScale / aspectRatio,
                M22 = yScale,
                M33 = farPlaneDistance / (nearPlaneDistance - farPlaneDistance),
                M34 = -1,
                M43 = nearPlaneDistance * farPlaneDistance / (nearPlaneDistance - farPlaneDistance)
            };
        }
    }

    public struct Plane
    {
        public Vector3 Normal;
        public float D;

        public Plane(Vector3 point1, Vector3 point2, Vector3 point3)
        {
            Normal = Vector3.Normalize(Vector3.Cross(point2 - point1, point3 - point1));
            D = -Vector3.Dot(Normal, point1);
        }
    }

    public static class MathHelper
    {
        public const float PiOver2 = (float)(Math.PI / 2);

        public static float ToRadians(float degrees)
        {
            return degrees * (float)(Math.PI / 180);
        }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }
}
