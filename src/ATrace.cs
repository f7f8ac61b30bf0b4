/*
 * Passes trace messages unchanged to the engine's debug log.
 */
using UnityEngine;

namespace HardwareInterface.SDK;

public static class ATrace
{
    public static void Log(string message) => Debug.Log(message);
}
