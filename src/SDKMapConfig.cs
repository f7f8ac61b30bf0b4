using System.Collections.Generic;

namespace HardwareInterface.SDK;

/// <summary>
/// The viewer's settings by name.
/// </summary>
public class SDKMapConfig : Dictionary<string, string>
{
    public void Init() => Clear();
}
