/// <summary>
/// Static, process-wide build platform that starts as Android and can be reassigned by any code.
/// </summary>
public class BuildCurrent {
    public static BuildPlatform platform = BuildPlatform.Android;
}
