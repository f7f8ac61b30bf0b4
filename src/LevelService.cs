/*
 * Gates mesh, post-process and transition modes by a feature level before passing them to the base
 * service. Start forces the level to SDK_LEVEL_MAX, so every filter below lets calls through. It
 * also shows the logo watermark and calls Init. SetMeshMode filters through FilterSDKLevel. The
 * post-process and transition setters reject only level 1, with a logged error.
 */
using HardwareInterface.SDK;
using UnityEngine;

public class LevelService : SDKService
{
    public enum ESDKLEVEL
    {
        SDK_LEVEL_1,
        SDK_LEVEL_2,
        SDK_LEVEL_MAX
    }

    ESDKLEVEL SDKLevel = ESDKLEVEL.SDK_LEVEL_MAX;
    protected override void Start()
    {
        SDKLevel = ESDKLEVEL.SDK_LEVEL_MAX;
        _SDKMapConfig = new SDKMapConfig();
        _SDKMapConfig.Init();

        if (_LogoWater)
        {
            _LogoWater.SetActive(true);
        }

        Init();
    }

    /// <summary>
    /// Level 1 accepts only the six listed mesh modes; levels 2 and MAX accept any mode.
    /// </summary>
    bool FilterSDKLevel(PIPanoView.EPANOMESHMODE emode)
    {
        if (SDKLevel == ESDKLEVEL.SDK_LEVEL_1)
        {
            switch (emode)
            {
                case PIPanoView.EPANOMESHMODE.EPM_SPHEREIN:
                case PIPanoView.EPANOMESHMODE.EPM_SPHEREOUT:
                case PIPanoView.EPANOMESHMODE.EPM_SPHEREASTEROID:
                case PIPanoView.EPANOMESHMODE.EPM_VR:
                case PIPanoView.EPANOMESHMODE.EPM_NONE:
                case PIPanoView.EPANOMESHMODE.EPM_CYLINDERPLANE:
                    return true;
            }
        }
        else if (SDKLevel == ESDKLEVEL.SDK_LEVEL_2)
        {
            return true;
        }
        else if (SDKLevel == ESDKLEVEL.SDK_LEVEL_MAX)
        {
            return true;
        }
        // Reached only for level-1 modes not in the list.
        return false;
    }

    public override bool SetMeshMode(string smode)
    {
        // Enum.Parse is case-sensitive here and throws for names not in the enum.
        var emode = (PIPanoView.EPANOMESHMODE)System.Enum.Parse(typeof(PIPanoView.EPANOMESHMODE), smode);
        if (!FilterSDKLevel(emode))
        {
            return false;
        }
        return base.SetMeshMode(smode);
    }

    public override void SetPostProcessMode(string mode)
    {
        // At level 1 this logs and returns without calling the base method; other levels pass
        // straight through.
        if (SDKLevel == ESDKLEVEL.SDK_LEVEL_1)
        {
            Debug.LogError("LEVEL_1 NOT SUPPORT!");
            return;
        }
        base.SetPostProcessMode(mode);
    }

    public override void SetTransitionMode(string smode)
    {
        if (SDKLevel == ESDKLEVEL.SDK_LEVEL_1)
        {
            Debug.LogError("LEVEL_1 NOT SUPPORT!");
            return;
        }
        base.SetTransitionMode(smode);
    }
}
