using System;
using UnityEngine;

/// <summary>
/// Marked Serializable so Unity can serialize both public string fields.
/// </summary>
[Serializable]
public class DeviceID
{
//Device ID Name
    public string name;
//DeviceID
    public string id;
}
