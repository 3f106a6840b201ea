using Core.Utils;

/// <summary>
/// Keeps the player's haptic feedback setting, saved across sessions and on by default.
/// </summary>
public class HapticFeedbackManager : MonoSingleton<HapticFeedbackManager>
{
    private const string HAPTIC_ENABLED_KEY = "HAPTIC_ENABLED";

    private bool m_hapticEnabled;

    public bool HapticEnabled
    {
        get { return m_hapticEnabled; }
    }

    protected override void Init()
    {
        m_hapticEnabled = SaveDataManager.GetBool(HAPTIC_ENABLED_KEY, true);
    }

    public bool DeviceSupportsHaptic()
    {
        return UnityEngine.SystemInfo.supportsVibration;
    }

    public void SetHapticEnable(bool enable)
    {
        m_hapticEnabled = enable;
        SaveDataManager.SetBool(HAPTIC_ENABLED_KEY, enable);
    }
}
