/*
 * Wrap the localized string data and its language flags data in JsonWrappers, one data field each.
 */
using System;

[Serializable]
public class LocalizedStringDataWrapper : JsonWrapper
{
    public LocalizedStringData data;
}

[Serializable]
public class LocalizedStringLanguageFlagsDataWrapper : JsonWrapper
{
    public LocalizedStringLanguageFlagsData data;
}
