using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, as the stand-in's scene and clock are static. Each test starts at the menu.
public class GameTests
{
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Output is redirected before Load, so anything Start prints is captured too.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(log);
        Program.Load(0);
    }

    // Types lines as a player would; returns what the game printed for them.
    string Type(params string[] lines)
    {
        // Marks where this call's output begins in the shared log.
        int start = log.GetStringBuilder().Length;
        foreach (string line in lines)
            Program.Do(line);
        return log.ToString().Substring(start);
    }

    /// <summary>
    /// Finds the active object named "Kitchen". This works only after "play".
    /// </summary>
    static GameManager Kitchen => GameObject.Find("Kitchen").GetComponent<GameManager>();

    [Fact]
    public void MenuTogglesTheTutorialAndPlayOpensTheKitchen()
    {
        Assert.Contains("shown", Type("tutorial"));
        Assert.Contains("hidden", Type("tutorial"));
        // The third toggle shows the picture again, so "close" has something to hide.
        Type("tutorial");
        Assert.Contains("hidden", Type("close"));
        Assert.Contains("Unknown here: next", Type("next"));
        Assert.Contains("Potion: ", Type("play"));
    }

    [Fact]
    public void ExitClosesTheGame()
    {
        // Main reads "exit" first. The test expects the loop to stop there, so "tutorial" is never
        // read and never shown.
        Console.SetIn(new StringReader("exit\ntutorial\n"));
        Program.Main();
        Assert.DoesNotContain("shown", log.ToString());
    }

    [Fact]
    public void KitchenStartsWithShelvesARecipeAndTheOpeningLine()
    {
        Type("play");
        GameManager kitchen = Kitchen;
        for (int i = 0; i < kitchen.objects.Length; i++)
            Assert.Equal(kitchen.witch[i].position, GameObject.Find(kitchen.objects[i].name).transform.position);
        // All four recipe lines must name distinct ingredients.
        Assert.Equal(4, kitchen.recipeNeedsText.Select(need => need.text).Intersect(kitchen.objects.Select(o => o.name)).Count());
        Assert.NotEqual("", kitchen.potionName.text);
        // "wait 6.9" runs 110 frames. "wait 0.1" runs Math.Round(1.6) = 2 frames, after which the
        // subtitle is expected to be empty.
        Assert.Contains("Where are the Ingredients", Type("wait 6.9"));
        Assert.Contains("Subtitle: \n", Type("wait 0.1"));
    }

    [Fact]
    public void CameraButtonsCycleTheFourViewsBothWays()
    {
        Type("play");
        Transform cam = Kitchen.cam.transform;
        var views = new Vector3[5];
        for (int i = 0; i < 5; i++)
        {
            views[i] = cam.position;
            Type("next");
        }
        // Four "next" presses give four distinct views, and the fifth sample is back at the first.
        Assert.Equal(4, views.Distinct().Count());
        Assert.Equal(views[0], views[4]);
        // Five "next" presses leave the camera at views[1]. Two steps back in a cycle of four
        // reach views[3].
        Type("prev", "prev");
        Assert.Equal(views[3], cam.position);
    }

    [Fact]
    public void ClickingAnIngredientLiftsItSaysIfItIsNeededAndRightPutsItBack()
    {
        Type("play");
        GameManager kitchen = Kitchen;
        string listed = kitchen.objectNames[0];
        Vector3 cam = kitchen.cam.transform.position;
        Assert.Contains("(sound: Pick Up)", Type("click " + listed));
        Assert.Equal(new Vector3(cam.x - 1, cam.y - .5f, cam.z), GameObject.Find(listed).transform.position);
        Assert.Equal(Color.green, kitchen.recipeNeedsText[0].color);
        Assert.Contains(kitchen.subtitleText.text, new[] { "I Found", "Nice", "Done", "One More Thing is Lessen" });
        // The first ingredient that is not on the recipe.
        Transform held = GameObject.Find(kitchen.objects.Select(o => o.name).Except(kitchen.objectNames).First()).transform;
        Vector3 shelf = held.position;
        Type("click " + held.gameObject.name);
        Assert.Contains(kitchen.subtitleText.text, new[] { "I Don't Need This", "This Is Not On The List", "Are You Sure About That?", "Let's Check The List Again" });
        float angle = held.rotation.eulerAngles.y;
        Type("wait 1");
        Assert.True(held.rotation.eulerAngles.y > angle);
        // The right button should put it back on its shelf and stop its turning.
        Type("right");
        Assert.Equal(shelf, held.position);
        angle = held.rotation.eulerAngles.y;
        Type("wait 1");
        Assert.Equal(angle, held.rotation.eulerAngles.y);
    }

    [Fact]
    public void FindingAllFourThenTheCauldronBrewsAPotionAndStartsANewRound()
    {
        Type("play");
        GameManager kitchen = Kitchen;
        // Many rounds: a new potion named like the last shows only now and then.
        for (int round = 0; round < 12; round++)
        {
            string[] recipe = (string[])kitchen.objectNames.Clone();
            string brewed = kitchen.potionName.text;
            Assert.DoesNotContain("Nicee!", Type("click Cauldron"));
            // The first ingredient is clicked again after all four are found.
            Assert.Contains("Let's Mix These Items", Type(recipe.Append(recipe[0]).Select(name => "click " + name).ToArray()));
            // Odd rounds mix before the found ones are gone.
            if (round % 2 == 0)
            {
                Type("wait 2.5");
                Assert.All(recipe, name => Assert.Null(GameObject.Find(name)));
            }
            string output = Type("click Cauldron");
            Assert.Contains("(sound: Boiling)", output);
            Assert.Contains("Subtitle: Nicee!", output);
            Assert.DoesNotContain("Boiling", Type("click Cauldron"));
            Assert.All(recipe, name => Assert.NotNull(GameObject.Find(name)));
            // Waits of 72, then 24, then 32 frames: the clones appear, then the bottle, then a
            // fresh round.
            Type("wait 4.5");
            Assert.All(recipe, name => Assert.NotNull(GameObject.Find(name + "(Clone)")));
            Assert.Contains("Potion is Ready to Sell", Type("wait 1.5"));
            Assert.NotNull(GameObject.Find("Bottle(Clone)"));
            Type("wait 2");
            Assert.All(kitchen.recipeNeedsText, need => Assert.Equal(Color.white, need.color));
            Assert.NotEqual(brewed, kitchen.potionName.text);
        }
        // Log prints the exception's type name, which contains "Exception".
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void EscapeGoesBackToTheMenu()
    {
        Type("play");
        Assert.Contains("Menu.", Type("esc"));
    }
}
