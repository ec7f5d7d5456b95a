// Stand-in for the camera's gradient ramp image effect, a renderer's work: a plain component.
using UnityEngine;

public class CC_GradientRamp : MonoBehaviour
{
}
