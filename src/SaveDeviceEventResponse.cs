namespace adrift
{
    /// <summary>
    /// How to react when the save device is lost or the selection is canceled.
    /// </summary>
    public enum SaveDeviceEventResponse
    {
        Nothing,    // Perform no special response action
        Prompt,
        Force,      // Force a Device change without prompting
    };

}
