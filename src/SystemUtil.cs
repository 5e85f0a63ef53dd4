/*
 * Gathers device details into a text report, posts such a report to a URL, and answers platform
 * questions used to locate streaming assets and to pick a texture compression name. CollectInfo
 * builds the report, which SubmitInfo can send as a form field. The Get methods each branch on
 * Application.platform. In the Windows editor, GetPlatform reports "android" and
 * GetSupportTCFormat reports "ATC".
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class SystemUtil
{
    /// <summary>
    /// Returns one "TAG:value" line per item, each ending in '\n'. For example, the screen line
    /// reads "SCR:1280x720, " followed by screenRatio, and the carrier flag appears as "3G:True" or
    /// "3G:False".
    /// </summary>
    public static string CollectInfo(float screenRatio, bool viaCarrier)
    {
        StringBuilder builder = new StringBuilder();
        Append(builder, "OS", SystemInfo.operatingSystem);
        Append(builder, "PT", SystemInfo.processorType);
        Append(builder, "PC", SystemInfo.processorCount);
        Append(builder, "SMS", SystemInfo.systemMemorySize);
        Append(builder, "GMS", SystemInfo.graphicsMemorySize);
        Append(builder, "GDN", SystemInfo.graphicsDeviceName);
        Append(builder, "GDV", SystemInfo.graphicsDeviceVendor);
        Append(builder, "GDI", SystemInfo.graphicsDeviceID);
        Append(builder, "GDVI", SystemInfo.graphicsDeviceVendorID);
        Append(builder, "GDVE", SystemInfo.graphicsDeviceVersion);
        Append(builder, "GSL", SystemInfo.graphicsShaderLevel);
        Append(builder, "GPF", SystemInfo.graphicsPixelFillrate);
        Append(builder, "SS", SystemInfo.supportsShadows);
        Append(builder, "SRT", SystemInfo.supportsRenderTextures);
        Append(builder, "SIE", SystemInfo.supportsImageEffects);
        Append(builder, "S3T", SystemInfo.supports3DTextures);
        Append(builder, "SCS", SystemInfo.supportsComputeShaders);
        Append(builder, "SI", SystemInfo.supportsInstancing);
        Append(builder, "SRTC", SystemInfo.supportedRenderTargetCount);
        Append(builder, "DUI", SystemInfo.deviceUniqueIdentifier);
        Append(builder, "DN", SystemInfo.deviceName);
        Append(builder, "DM", SystemInfo.deviceModel);
        Append(builder, "SA", SystemInfo.supportsAccelerometer);
        Append(builder, "SG", SystemInfo.supportsGyroscope);
        Append(builder, "SLS", SystemInfo.supportsLocationService);
        Append(builder, "SV", SystemInfo.supportsVibration);
        Append(builder, "DT", SystemInfo.deviceType);
        Append(builder, "SCR", Screen.width + "x" + Screen.height + ", " + screenRatio);
        Append(builder, "3G", viaCarrier);
        return builder.ToString();
    }

    /// <summary>
    /// The value goes through StringBuilder.Append(object), which uses its ToString and appends
    /// nothing for null.
    /// </summary>
    private static void Append(StringBuilder builder, string tag, object info)
    {
        builder.Append(tag);
        builder.Append(':');
        builder.Append(info);
        builder.Append('\n');
    }

    public static IEnumerator SubmitInfo(string userName, string url, string info)
    {
        yield return new WaitForEndOfFrame();
        DEBUG.Log(info);
        WWWForm form = new WWWForm();
        form.AddField("session", userName);
        form.AddField("info", info);
        WWW w = new WWW(url, form);
        yield return w;
        if (w.error != null)
        {
            DEBUG.Log(w.error);
        }
    }

    public static string GetPlatformStreamingAssetsURL()
    {
        string path = null;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                path = "jar:file://" + Application.dataPath + "!/assets/";
                break;
            case RuntimePlatform.IPhonePlayer:
                path = "file://" + Application.dataPath + "/Raw/";
                break;
            default:
                path = "file://" + Application.dataPath + "/StreamingAssets/";
                break;
        }
        return path;
    }

    public static string GetPlatform()
    {
        // This check runs before the switch, so the Windows editor reports "android", while the
        // OSX editor falls into the "ios" case.
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return "android";
        string platform;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                platform = "android";
                break;
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.OSXEditor:
                platform = "ios";
                break;
            case RuntimePlatform.WindowsWebPlayer:
                platform = "web";
                break;
            default:
                platform = "player";
                break;
        }
        return platform;
    }

    /// <summary>
    /// On Android, picks a texture compression name by searching the GPU name for PowerVR, Adreno
    /// and Tegra in that order; the first hit wins, so "Adreno (TM) 330" gives "ATC". A null or
    /// unmatched name gives "ETC". The Windows editor gets "ATC", and every other platform gets an
    /// empty string.
    /// </summary>
    public static string GetSupportTCFormat()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            string gpu = SystemInfo.graphicsDeviceName;
            if (gpu == null)
                return "ETC";
            if (gpu.IndexOf("PowerVR") != -1)
            {
                return "PVRTC";
            }
            if (gpu.IndexOf("Adreno") != -1)
            {
                return "ATC";
            }
            if (gpu.IndexOf("Tegra") != -1)
            {
                return "DXT";
            }

            return "ETC";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return "ATC";
        }
        return string.Empty;
    }
}
