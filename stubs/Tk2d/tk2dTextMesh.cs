// Stand-in for the 2D Toolkit plug-in (tk2d): a text mesh that only keeps its text, and the mask depth.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class tk2dUIMask : MonoBehaviour
{
    public float depth;
}
