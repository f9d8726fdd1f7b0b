/*
 * Lists remote bundles, loose and folder, each as a name plus cache version. JsonManager reads the
 * list once on first access, and a static field keeps it.
 */
using System;


[Serializable]
public class BundleItem
{
    public string name;
    public int version;
}

[Serializable,
JsonDataWrapper]
public class BundleList
{
    private static BundleList _instance = null;
    public BundleItem[] looseBundles;
    public BundleItem[] folderBundles;

    public static BundleList instance
    {
        get
        {
            if (_instance == null)
                _instance = (BundleList)JsonManager.GetJsonData(typeof(BundleList));
            return _instance;
        }
    }
}
