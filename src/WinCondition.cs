/*
 * Mission win rules; SetArrowHelp takes one of these together with a user index.
 */
namespace adrift
{
    public enum WinCondition
    {
        moreMoney,
        moreHealth,
        ownsTarget,
        kingOfTheHill,
        captureTheFlag,
        userSurvivesHorde,
        editor
    }
}
