/*
 * Plays a haptic only when vibration is enabled in the saved settings. On Android API 24 or lower,
 * light-impact and warning haptics are skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;
using MoreMountains;

public class VibrationManager : MonoBehaviour
{
    public static void Vibrate(HapticTypes type)
    {
        if (!SaveLoadManager.vibrationActive())
        {
            return;
        }

        bool vibrationAvailable = false;

        using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
        {
            int sdkInt = version.GetStatic<int>("SDK_INT");
            // The comparison is strictly greater than 24, so API 24 itself counts as unavailable.
            if (sdkInt > 24)
            {
                vibrationAvailable = true;
            }
        }

        if (!vibrationAvailable)
        {
            if(type == HapticTypes.LightImpact || type == HapticTypes.Warning)
            {
                return;
            }
        }

        MMVibrationManager.Haptic(type);
    }
}
