/*
 * Holds three public floats, entrypoint, midpoint and exitpoint, with no behaviour attached.
 */
using UnityEngine;

public class CanvasDisiButon : MonoBehaviour
{
    public float entrypoint;
    public float midpoint;
    public float exitpoint;
}
