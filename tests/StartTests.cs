/*
 * Tests the launch flow from the Start scene through loading and the intro into the FallingDown
 * game scene. The intro can be skipped for good, and that choice survives a restart. The title
 * elements settle on their own or snap into place on the first tap, and the next tap opens the
 * game. Menu buttons switch menus, while Escape in the main menu and MenuLoader.Exit quit the
 * program.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartOpensLoadingThenTheIntroOrTheGameOnceTheIntroIsTurnedOff()
    {
        string dir;
        using (Run run = new Run())
        {
            List<string> scenes = new List<string>();
            // The engine is stepped by hand 90 times, and each scene is recorded once, when it is
            // first seen.
            for (int i = 0; i < 90; i++)
            {
                Engine.Step();
                if (scenes.LastOrDefault() != Engine.scene) scenes.Add(Engine.scene);
            }
            Assert.Equal(new[] { "Start", "LoadingScene", "IntroTest" }, scenes);
            Assert.True(PlayerPrefsFile.instance.prefsLoaded);
            // Choosing never to show the intro goes straight to the game scene, and the choice is
            // saved in this Run's folder.
            run.Do("click IntroMenu onNeverShowAgain", "wait 0.1");
            Assert.Equal("FallingDown", Engine.scene);
            dir = run.dir;
        }
        using (Run run = new Run(dir))
        {
            run.Do("wait 1.1");
            // The relaunch on the same folder skips the intro and lands in the game scene within
            // 1.1 seconds.
            Assert.Equal("FallingDown", Engine.scene);
        }
    }

    [Fact]
    public void FirstTapSnapsTheTitleIntoPlaceAndTheNextOpensTheGame()
    {
        using (Run run = new Run())
        {
            run.Do("wait 1.1");
            MovingElementMenu[] titles = run.All<MovingElementMenu>().ToArray();
            Vector3 cloud = run.Obj("Cloud1").transform.position;
            float alpha = run.Obj("TapToStart").GetComponent<SpriteRenderer>().color.a;
            run.Do("wait 0.2");
            // The clouds and the fading "tap to start" text move during the intro, and the third
            // title is still on its way.
            Assert.NotEqual(cloud.y, run.Obj("Cloud1").transform.position.y);
            Assert.NotEqual(alpha, run.Obj("TapToStart").GetComponent<SpriteRenderer>().color.a);
            Assert.False(titles[2].isElemOnPlace());

            // The first tap keeps the intro scene but puts every title at its target height.
            run.Do("click IntroMenu onFullClick", "wait 0.1");
            Assert.Equal("IntroTest", Engine.scene);
            Assert.All(titles, t => Assert.Equal(t.target.position.y, t.transform.position.y));
            run.Do("click IntroMenu onFullClick", "wait 0.1");
            Assert.Equal("FallingDown", Engine.scene);
        }
        using (Run run = new Run())
        {
            // After 4 seconds the titles have arrived by themselves, so a single tap opens the
            // game.
            run.Do("wait 4");
            Assert.True(run.All<MovingElementMenu>().Last().isElemOnPlace());
            run.Do("click IntroMenu onFullClick", "wait 0.1");
            Assert.Equal("FallingDown", Engine.scene);
        }
    }

    [Fact]
    public void MenusOpenAndCloseAndBackQuitsFromTheMainMenu()
    {
        using (Run run = new Run())
        {
            run.ToMenu();
            string screen = run.Do("screen");
            Assert.Contains("menus: MainMenu", screen);
            Assert.Contains("MenuCoins: 0 | BestScore: 0", screen);

            // Each pair is a Controller button and the menu that must be the only one listed after
            // clicking it.
            string[][] steps =
            {
                new[] { "showSettings", "SettingsMenu" }, new[] { "showCreditsMenu", "CreditsMenu" },
                new[] { "showSettingsMenuC", "SettingsMenu" }, new[] { "showMainMenuS", "MainMenu" },
                new[] { "showHelpMenu", "HelpMenu" }, new[] { "showMainMenuHelp", "MainMenu" },
                new[] { "showMenuChar", "CharMenu" }, new[] { "showCoinsMenu", "CoinsMenu" },
                new[] { "showMenuCh", "CharMenu" },
            };
            foreach (string[] step in steps)
            {
                run.Do("click Controller " + step[0], "wait 0.05");
                // The trailing newline makes sure no other menu is listed after the expected one.
                Assert.Contains("menus: " + step[1] + "\n", run.Do("screen"));
            }
            run.Do("click CharMenu toMenu", "wait 0.05");
            Assert.Contains("menus: MainMenu\n", run.Do("screen"));
            // The HUD is not shown in the menu, so clicking its Play button is refused.
            Assert.Equal("not on screen: HUD\n", run.Do("click HUD Play"));

            // Escape in the main menu quits the program.
            run.Do("key Escape", "wait 0.05");
            Assert.True(Engine.hasQuit);
        }
        using (Run run = new Run())
        {
            run.ToMenu();
            // Reloading through loadCube returns to the main menu with the coin count still 0.
            run.Do("click MenuLoader loadCube", "wait 0.1");
            Assert.Contains("menus: MainMenu\n", run.Do("screen"));
            Assert.Equal("0", run.Text("MenuCoins"));
            run.Do("click MenuLoader Exit");
            Assert.True(Engine.hasQuit);
        }
    }
}
