// Stand-in for the panorama renderer: it draws nothing and only holds the state that the viewer sets on it.
using UnityEngine;

public class PIPanoView : MonoBehaviour
{
    public enum EPANOMESHMODE
    {
        EPM_NONE,
        EPM_SPHEREIN,
        EPM_SPHEREOUT,
        EPM_SPHEREASTEROID,
        EPM_VR,
        EPM_CYLINDERPLANE
    }

    public EPANOMESHMODE MeshMode;
    public string PostProcessMode;
    public string TransitionMode;
    public bool FlipX;
}
