// Stand-in for the Vectrosity plug-in: a line that keeps its settings and points; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete }

    public enum Joins { None, Fill, Weld }

    public enum EndCap { None, Front, Back, Both }

    public class VectorLine
    {
        // End caps registered with SetEndCap, by name.
        public static readonly Dictionary<string, EndCap> EndCaps = new Dictionary<string, EndCap>();

        public string name;
        public List<Vector3> points3;
        public float lineWidth;
        public float textureScale;
        public string endCap;

        public VectorLine(string name, List<Vector3> points, Texture2D texture, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            points3 = points;
            lineWidth = width;
        }

        public static void SetEndCap(string name, EndCap capType, Texture2D[] textures)
        {
            EndCaps[name] = capType;
        }

        public static void RemoveEndCap(string name)
        {
            EndCaps.Remove(name);
        }

        public static void Reset()
        {
            EndCaps.Clear();
        }

        // The line keeps the spline's control points as its points.
        public void MakeSpline(Vector3[] splinePoints)
        {
            points3 = new List<Vector3>(splinePoints);
        }

        public void Draw3D()
        {
        }
    }
}
