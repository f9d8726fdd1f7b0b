/*
 * Holds editor-set flags and an address string for pointing at a development server.
 */
using UnityEngine;

public class GlobalCommonDebugOptions : ScriptableObject
{
    public bool DEBUG_USE_DEVELOPMENT_SERVER;
    public bool DEBUG_USE_DEVELOPMENT_SERVER_ON_BUILDS;
    public string DEBUG_DEVELOPMENT_SERVER_IP = string.Empty;
}
