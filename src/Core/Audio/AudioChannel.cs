namespace Core.Audio
{
    /// <summary>
    /// One channel the AudioManager plays sounds on (master, music, sfx or a one-shot slot).
    /// </summary>
    public class AudioChannel
    {
    }
}
