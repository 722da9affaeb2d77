/*
 * Checks the Spectrum level's setup, the hero's walking, turning, rolls and jumps, monster
 * spawning, game over and gem animation. Most tests load the scene through Game and run a fixed
 * number of 1/60 s frames before checking. Two build components on bare GameObjects, and one sets
 * the manager's clock by hand before each spawnMonster call, so the game's rules are checked
 * without waiting for frames to reach them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {

    [Fact]
    public void ColorChoiceMixesRedYellowAndBlue() {
        // The loop covers all eight on/off mixes: bit 2 of i is red, bit 1 yellow and bit 0 blue,
        // so i = 6 is red with yellow and expects (1, 0.5, 0).
        CharacterModel model = (CharacterModel)new GameObject().AddComponent("CharacterModel");
        Color[] expected = {
            new Color(1, 1, 1), new Color(0, 0, 1), new Color(1, 1, 0), new Color(0, 1, 0),
            new Color(1, 0, 0), new Color(1, 0, 1), new Color(1, 0.5f, 0), new Color(0, 0, 0)
        };
        for (int i = 0; i < 8; i++) {
            model.red = i >= 4;
            model.yellow = i % 4 >= 2;
            model.blue = i % 2 == 1;
            Assert.Equal(expected[i], model.colorChoice());
        }
    }

    [Fact]
    public void StartBuildsTheLevel() {
        Game.Load();
        // Count matches names by substring, so every object whose name contains the text is
        // counted.
        Assert.Equal(80, Game.Count("Tile Wall Model"));
        Assert.Equal(361, Game.Count("Tile Floor Model"));
        Assert.Equal(Vector3.zero, Game.Hero.model.transform.position);
        Assert.Equal(3, Game.Hero.health);
        Assert.Same(Game.Hero.model.transform, Game.Find("WeaponObject").transform.parent);
        Assert.Equal(new Vector3(3, 3, 1), Game.Find("Blue").transform.position);
        Assert.Equal(new Vector3(0, 3, 1), Game.Find("Red").transform.position);
        Assert.Equal(new Vector3(-3, 3, 1), Game.Find("Yellow").transform.position);
        Assert.True(Game.Manager.musicSound.isPlaying);
        // The labels come from the last frame's OnGUI calls, joined by newlines.
        Assert.Equal("Health: 3\nKilled Monsters: 0", Game.Screen);
    }

    [Fact]
    public void HeroMovesAndTurnsWithTheCameraBehind() {
        Game.Load();
        Transform hero = Game.Hero.model.transform, camera = Game.Find("Main Camera").transform;
        Host.KeyDown("w");
        // 60 frames with w down and speed 2 (the value the roll test reads) are expected to put
        // the hero 2 units up.
        Game.Run(1);
        Host.KeyUp("w");
        Game.Run(0.1f);
        Game.Near(0, hero.position.x);
        Game.Near(2, hero.position.y);
        Host.KeyDown("right");
        Game.Run(0.25f);
        Host.KeyUp("right");
        Game.Run(0.1f);
        Game.Near(280, hero.eulerAngles.z);
        Game.Near(280, camera.eulerAngles.z);
        // The camera is expected 3 units along the hero's up vector from him, at z = -10.
        Vector3 behind = hero.position + 3 * hero.up;
        Game.Near(behind.x, camera.position.x);
        Game.Near(behind.y, camera.position.y);
        Assert.Equal(-10, camera.position.z);
    }

    [Fact]
    public void RollSpeedsTheHeroAlongItsHeadingForHalfASecond() {
        CharacterModel hero = Game.Load().character.model;
        Host.KeyDown("s");
        Game.Run(1.5f);
        // s stays down for 90 frames before space starts the roll; y is sampled 6 frames into it.
        Host.KeyDown("space");
        Game.Run(0.1f);
        float y = hero.transform.position.y;
        Assert.True(hero.rolling);
        Assert.Equal(8, hero.speed);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), hero.renderer.material.color);
        Game.Run(0.45f);
        Assert.False(hero.rolling);
        Assert.Equal(2, hero.speed);
        Assert.Equal(new Color(1, 1, 1), hero.renderer.material.color);
        // Over the next 27 frames the drop in y must fit 0.4 to 0.45 s at speed 8, between 3.2 and
        // 3.6 units.
        Assert.InRange(y - hero.transform.position.y, 8 * 0.4f, 8 * 0.45f);
    }

    [Fact]
    public void SecondRollWaitsForTheCooldown() {
        CharacterModel hero = Game.Load().character.model;
        Game.Run(1.5f);
        // The first roll starts after 90 frames; a press one second and two frames later is
        // refused, and one a further second on is accepted.
        Game.Press("space");
        Game.Run(1);
        Game.Press("space");
        Assert.False(hero.rolling);
        Game.Run(1);
        Game.Press("space");
        Assert.True(hero.rolling);
    }

    [Fact]
    public void BlueHeroJumpsAndLands() {
        CharacterModel hero = Game.Load().character.model;
        hero.changeBlue();
        Game.Run(1);
        Game.Press("space");
        Assert.True(hero.jumping);
        Assert.False(hero.vincible);
        // While jumping the colour is expected to be (2, 2, 2), returning to blue on landing.
        Assert.Equal(new Color(2, 2, 2), hero.renderer.material.color);
        Game.Run(1);
        Assert.False(hero.jumping);
        Assert.True(hero.vincible);
        Assert.True(hero.landSound.isPlaying);
        Assert.Equal(new Color(0, 0, 1), hero.renderer.material.color);
        Game.Press("space");
        Assert.False(hero.jumping);
    }

    [Fact]
    public void MonstersSpawnAtRandomPlaces() {
        GameManager manager = Game.Load();
        // 14.1 s is 846 frames, by which time exactly two monsters are expected in the list.
        Game.Run(14.1f);
        Assert.Equal(2, manager.monsters.Count);
        string[] lines = Game.Printed.Split('\n').Where(l => l.StartsWith("spawned monster")).ToArray();
        for (int i = 0; i < 2; i++) {
            Monster monster = (Monster)manager.monsters[i];
            // The text after "Monster" in the class name is the kind, so Monster3 gives 3.
            int type = int.Parse(monster.GetType().Name.Substring("Monster".Length));
            Assert.InRange(type, 1, 5);
            // Each printed line gives the kind and a second number expected to be 14 for the first
            // monster and 13 for the second.
            Assert.Equal("spawned monster " + type + ", " + (14 - i), lines[i].Trim());
            Assert.InRange(monster.transform.position.x, -10, 10);
            Assert.InRange(monster.transform.position.y, -10, 10);
        }
    }

    [Fact]
    public void SpawnIntervalShrinksToOneSecond() {
        GameManager manager = Game.Load();
        int[] frequencies = new int[15];
        frequencies[0] = manager.clockFrequency;
        for (int i = 1; i < 15; i++) {
            // Setting the clock half a step past the current spawn point makes spawnMonster add
            // one; the second call, just past the next point, lets the interval be read.
            manager.clock = manager.clockFrequency * manager.monsterCounter + 0.5f;
            manager.spawnMonster();
            Assert.Equal(i, manager.monsterCounter);
            manager.clock = manager.clockFrequency * (manager.monsterCounter + 1) + 0.05f;
            manager.spawnMonster();
            frequencies[i] = manager.clockFrequency;
        }
        // The interval is expected to fall by one per spawn from 14 and then hold at 1.
        Assert.Equal(new[] { 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 1 }, frequencies);
    }

    [Fact]
    public void GameOverLoadsTheLevelAnew() {
        Character hero = Game.Load().character;
        hero.killedMonsters = 2;
        hero.health = 1;
        // With one health left, the hurt coroutine is started directly; after 90 frames the model
        // is expected half faded, with alpha between 0.2 and 0.8.
        hero.StartCoroutine(hero.hurt());
        Game.Run(1.5f);
        Assert.InRange(hero.model.renderer.material.color.a, 0.2f, 0.8f);
        Game.Run(1.5f);
        // After another 90 frames the level has loaded anew: LoadLevel takes effect at the end of
        // a frame and Engine.Load clears every object, so a new hero has taken the old one's
        // place.
        Assert.NotSame(hero, Game.Hero);
        Assert.DoesNotContain(hero.gameObject, Host.Objects);
        Assert.Equal(3, Game.Hero.health);
        Assert.Equal("Health: 3\nKilled Monsters: 0", Game.Screen);
        // Splitting on the text gives one piece more than it occurs, so this expects exactly two
        // printed level lines.
        Assert.Equal(2, Game.Printed.Split("Level: Spectrum").Length - 1);
    }

    [Fact]
    public void GemsAnimateByType() {
        Game.Load();
        gemModel[] models = new gemModel[5];
        for (int type = 1; type <= 4; type++) {
            // Each gem is built by class name on a bare object and given a type from 1 to 4, whose
            // texture is expected to be named after it.
            gem g = (gem)new GameObject().AddComponent("gem");
            g.init(type);
            models[type] = g.model;
            Assert.Equal("gem" + type, g.model.renderer.material.mainTexture.name);
        }
        Game.Run(0.1f);
        // After 6 frames each type is expected to have changed a different property: z rotation,
        // height, scale or red.
        Game.Near(36, models[1].transform.eulerAngles.z);
        Game.Near(0.2f * Mathf.Sin(0.5f), models[2].transform.localPosition.y);
        Game.Near(1 + 0.5f * Mathf.Sin(0.3f), models[3].transform.localScale.x);
        Game.Near(1 + 0.5f * Mathf.Sin(0.8f), models[4].renderer.material.color.r);
    }
}
