// Stand-in for the on-screen joystick asset: GetAxis returns the value that the host set for that
// axis, 0 before.
using System.Collections.Generic;

public static class ETCInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    internal static void Clear() => axes.Clear();
}
