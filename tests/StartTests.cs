/*
 * Boots the game from a fresh save and checks where it lands: the gameplay screen until the
 * tutorial flag is set, then the start screen, with the played-day count kept in save data. The
 * second test backdates the last played day by 25 hours so the next boot counts a second day.
 */
using Core.Utils;
using Core.XP;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    private static ScreenID CurrentScreen()
    {
        return Object.FindObjectOfType<UI.Screen>().GetScreenID();
    }

    [Fact]
    public void FirstStartGoesToTheGameThenTheStartScreenOnceTheTutorialIsDone()
    {
        // Cleared first, so the later check for 60 shows that booting sets the frame rate itself.
        Application.targetFrameRate = -1;
        Boot();
        Assert.Equal(ScreenID.GAMEPLAY_SCREEN, CurrentScreen());
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1, SaveDataManager.GetInt("NUMBER_OF_DAYS_PLAYED", 0));

        SaveDataManager.SetBool(BucketXP.HAS_SEEN_FTUE, true);
        Boot();
        Assert.Equal(ScreenID.START_SCREEN, CurrentScreen());
        Assert.Equal(1, SaveDataManager.GetInt("NUMBER_OF_DAYS_PLAYED", 0));
    }

    [Fact]
    public void AStartADayAfterTheLastCountedDayCountsANewDay()
    {
        Boot();
        SaveDataManager.SetLong("LAST_DAY_PLAYED", Date.GetEpochTimeMills() - 25L * 60 * 60 * 1000);
        Boot();
        Assert.Equal(2, SaveDataManager.GetInt("NUMBER_OF_DAYS_PLAYED", 0));
    }
}
