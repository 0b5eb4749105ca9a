/*
 * Checks that the prefs saved under a Run's folder outlive that Run. A second Run opened on the
 * same folder must read them back and show them on the menu. The first test saves through the
 * "background" command and the second through Application.Quit. The second test also writes a
 * broken prefs file, expects the defaults and a logged load error, and checks that the next quit
 * writes a file that loads again.
 */
using System.IO;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void SavedDataSurvivesARestartOfTheProgram()
    {
        string dir;
        using (Run run = new Run())
        {
            run.ToMenu();
            PlayerPrefsFile prefs = PlayerPrefsFile.instance;
            prefs.setCoins(35);
            prefs.unlockChar(1);
            prefs.setSelectedChar(1);
            prefs.setBestDistance(120);
            prefs.setBestRank(1);
            prefs.setAds(false);
            // No save call is made; sending the game to the background is what writes these
            // values.
            run.Do("background");
            dir = run.dir;
        }
        // The same folder is passed so this launch reads the file the first one wrote.
        using (Run run = new Run(dir))
        {
            run.ToMenu();
            PlayerPrefsFile prefs = PlayerPrefsFile.instance;
            Assert.Equal(35, prefs.getCoins());
            Assert.False(run.Get<Characters>().characters[1].isLocked);
            // Only character 1 was unlocked, so character 2 must still be locked after the reload.
            Assert.True(run.Get<Characters>().characters[2].isLocked);
            Assert.Equal(1, prefs.getSelectedChar());
            Assert.Equal(120, prefs.getBestDistance());
            Assert.Equal(1, prefs.getBestRank());
            Assert.False(prefs.getAds());
            string screen = run.Do("screen");
            Assert.Contains("MenuCoins: 35", screen);
            Assert.Contains("BestScore: 120", screen);
            Assert.Contains("BestRank: FLYER", screen);
            // The selected character 1 appears on screen as the jetpack sprite.
            Assert.Contains("PlayerSprite=jetpack", screen);
        }
    }

    [Fact]
    public void QuitSavesAndAnUnreadableFileGivesTheDefaults()
    {
        string dir;
        using (Run run = new Run())
        {
            run.ToMenu();
            PlayerPrefsFile.instance.setCoins(9);
            UnityEngine.Application.Quit();
            dir = run.dir;
        }
        using (Run run = new Run(dir))
        {
            run.ToMenu();
            Assert.Equal(9, PlayerPrefsFile.instance.getCoins());
        }
        // Invalid JSON in place of the prefs file makes the next load fail.
        File.WriteAllText(Path.Combine(dir, "iwfprefs.pref"), "{ not json");
        using (Run run = new Run(dir))
        {
            run.ToMenu();
            Assert.Contains("loadPrefs Exception: Failed to load prefs.", run.output.ToString());
            Assert.Equal(0, PlayerPrefsFile.instance.getCoins());
            // The defaults after a failed load are 0 coins, best rank -1 and ads on.
            Assert.Equal(-1, PlayerPrefsFile.instance.getBestRank());
            Assert.True(PlayerPrefsFile.instance.getAds());
            PlayerPrefsFile.instance.setBestDistance(12);
            UnityEngine.Application.Quit();
            // Quitting again serializes the defaults plus the new distance, and the last launch
            // reads 12 back.
            Assert.Contains("Serialization of prefs succeeded.", run.output.ToString());
        }
        using (Run run = new Run(dir))
        {
            run.ToMenu();
            Assert.Equal(12, PlayerPrefsFile.instance.getBestDistance());
        }
    }
}
