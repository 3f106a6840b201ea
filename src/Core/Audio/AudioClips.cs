namespace Core.Audio
{
    /// <summary>
    /// Names of the clips in the AudioManager's clip group.
    /// </summary>
    public static class AudioClips
    {
        public const string BGM = "BGM";
        public const string BUTTON_POSITIVE = "BUTTON_POSITIVE";
        public const string BUTTON_NEGATIVE = "BUTTON_NEGATIVE";
    }
}
