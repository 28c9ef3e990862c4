/*
 * Non-public prompt states for save-device selection; None is zero, the default.
 */
namespace adrift
{
    enum SaveDevicePromptState
    {
        None,
        ShowSelector,
        PromptForCanceled,
        ForceCanceledReselection,
        PromptForDisconnected,
        ForceDisconnectedReselection,
    };

}
