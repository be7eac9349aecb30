namespace FrameWork
{
    public enum VariableKey
    {
        VK_disable_all_medias,
    }

    public static class VariableSystem
    {
        /// <summary>
        /// No server pushes variables to this client, so each one reads as its default.
        /// </summary>
        public static int Get(VariableKey key, int defaultValue)
        {
            return defaultValue;
        }
    }
}
