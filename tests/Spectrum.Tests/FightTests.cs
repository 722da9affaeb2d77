/*
 * Plays fights in the Spectrum scene through the Game helper. Each test loads a fresh level
 * holding only the monsters it adds, then drives the hero by key events or by calling the game's
 * methods directly. It advances time in whole frames of 1/60 s and checks state on the hero, the
 * stick and the monsters. A later Game.Load clears every object, so each section gets its monster
 * again from Game.Add instead of reusing an earlier one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests {

    [Fact]
    public void CirclesToggleTheHerosColours() {
        // The w event goes down in the first frame of the run and is not released until KeyUp, and
        // Run(1.5f) is 90 frames (1.5 / (1/60), rounded).
        CharacterModel hero = Game.Load().character.model;
        Host.KeyDown("w");
        Game.Run(1.5f);
        Assert.Contains("Red: True", Game.Printed);
        Assert.Equal(new Color(1, 0, 0), hero.renderer.material.color);
        Assert.Equal(new Vector3(2, 2, 2), hero.transform.localScale);
        Assert.Equal(new Vector3(0.5f, 1, 10), ((BoxCollider)hero.GetComponent(typeof(BoxCollider))).size);
        // KeyUp for w and KeyDown for a are taken in the same frame, because TakeKeys holds back
        // only a second event for the same key.
        Host.KeyUp("w");
        Host.KeyDown("a");
        Game.Run(1.5f);
        Assert.Contains("Yellow: True", Game.Printed);
        Assert.Equal(new Color(1, 0.5f, 0), hero.renderer.material.color);
        Host.KeyUp("a");
        Host.KeyDown("d");
        // Run(1.2f) is 72 frames, after which red is expected off, the scale back to one and the
        // colour plain yellow.
        Game.Run(1.2f);
        Assert.Contains("Red: False", Game.Printed);
        Assert.Equal(Vector3.one, hero.transform.localScale);
        Assert.Equal(new Color(1, 1, 0), hero.renderer.material.color);
    }

    [Fact]
    public void YellowHeroSwingsTheStickAndOthersTossIt() {
        Weapon stick = Game.Load().character.weapon;
        Transform hero = Game.Hero.model.transform;
        // Press spends two frames, down then up; 48 frames later the stick is expected at height 4
        // with no parent, and a second after that it is back under the hero's transform and
        // recovering.
        Game.Press("up");
        Game.Run(0.8f);
        Game.Near(4, stick.model.transform.position.y);
        Assert.Null(stick.model.transform.parent);
        Game.Run(1);
        Assert.Same(hero, stick.model.transform.parent);
        Assert.True(stick.recovering);
        // A press while the stick is still recovering is expected to start no swing.
        Game.Press("up");
        Assert.False(stick.swinging);
        Game.Run(1);
        // changeYellow is called directly rather than by keys, so the next press is expected to
        // swing the stick while it stays parented to the hero.
        Game.Hero.model.changeYellow();
        Game.Press("up");
        Assert.True(stick.swinging);
        Assert.Same(hero, stick.model.transform.parent);
        Game.Run(0.3f);
        Assert.True(stick.recovering);
        Game.Run(1);
        Assert.False(stick.recovering);
        // Near allows ±0.05, so the z angle after recovery must lie between 304.95 and 305.05.
        Game.Near(305, stick.model.transform.eulerAngles.z);
    }

    [Fact]
    public void SwingingStickDestroysDestructibleBullets() {
        GameManager manager = Game.Load();
        manager.character.model.changeYellow();
        Monster monster = Game.Add(0, 0.5f, 0);
        // Disabling the monster stops its Update, so its attacks come only from the direct
        // simpleMelee and simpleBullet calls; Count matches any live object whose name contains
        // the text.
        monster.enabled = false;
        monster.simpleMelee();
        Game.Press("up");
        Assert.Equal(1, Game.Count("d:False"));
        monster.simpleBullet();
        Game.Run(0.1f);
        Assert.Equal(0, Game.Count("d:True"));
        Assert.Equal(1, Game.Count("d:False"));
    }

    [Fact]
    public void MonsterKindsKeepTheirOwnRules() {
        Game.Load();
        Monster monster = Game.Add(5, 0, 0);
        // Frames are stepped one at a time for 1200 frames (20 s), so a bullet that lives only
        // briefly is still caught; shot stays true once any matching object has appeared.
        Game.Hero.model.vincible = false;
        bool shot = false;
        for (int i = 0; i < 20 * 60; i++) {
            Host.Frame();
            shot |= Game.Count("d:True bullet") > 0;
        }
        Assert.True(shot);
        Assert.InRange(monster.distanceToHero(), 1.9f, 2.1f);

        Game.Load();
        // Add returns the last entry of manager.monsters, so this cast holds only if kind 1 adds a
        // Monster1.
        Monster1 runner = (Monster1)Game.Add(2, 0, 1);
        runner.health = 1;
        Game.Run(1);
        Assert.InRange(runner.distanceToHero(), 4.9f, 5.1f);

        Game.Load();
        Monster2 charger = (Monster2)Game.Add(0, 3.5f, 2);
        Game.Hero.model.vincible = false;
        Game.Run(4.5f);
        Game.Near(3, charger.distanceToHero());
        Assert.True(charger.chargin);
        Game.Run(2);
        Assert.True(charger.attacked);

        Game.Load();
        Monster3 hugger = (Monster3)Game.Add(0, 3, 3);
        Assert.Equal(1, hugger.health);
        Game.Hero.model.vincible = false;
        float closest = 3;
        // 480 frames (8 s), keeping the smallest distance to the hero seen in any frame, which is
        // expected near 0.5.
        for (int i = 0; i < 8 * 60; i++) {
            Host.Frame();
            closest = System.Math.Min(closest, hugger.distanceToHero());
        }
        Assert.InRange(closest, 0.45f, 0.55f);

        Game.Load();
        Monster plain = Game.Add(0, 3, 4);
        // IsType is used instead of a cast, so a wrong kind fails the assertion rather than
        // throwing.
        Assert.IsType<Monster4>(plain);
        Assert.Equal(3, plain.health);

        Game.Load();
        Monster5 blinker = (Monster5)Game.Add(0, 3, 5);
        Assert.Equal(2, blinker.health);
        Game.Run(0.1f);
        Assert.False(blinker.isVisible);
        Assert.Equal(0, blinker.model.renderer.material.color.a);
        Game.Run(3);
        Assert.True(blinker.isVisible);
        Game.Run(3);
        Assert.False(blinker.isVisible);

        Game.Load();
        Monster6 lunger = (Monster6)Game.Add(0, 5, 6);
        Game.Hero.model.vincible = false;
        Game.Run(4);
        Assert.InRange(lunger.distanceToHero(), 3.9f, 4.1f);
        bool lunged = false;
        // Stops at the first frame in which lunging is true, or after 1200 frames.
        for (int i = 0; i < 20 * 60 && !lunged; i++) {
            Host.Frame();
            lunged = lunger.lunging;
        }
        Assert.True(lunged);
    }

    [Fact]
    public void TossedStickHurtsAndKillsMonsters() {
        Game.Load();
        Monster monster = Game.Add(0, 2, 0);
        monster.enabled = false;
        // With the hero's starting colour, pressing up throws the stick, as the second test shows.
        Game.Press("up");
        Game.Run(0.3f);
        Assert.Equal(2, monster.health);
        Assert.True(monster.hurting);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), monster.model.renderer.material.color);
        // The monster's position at the hit; 30 frames later it must be farther from the hero than
        // this point was.
        Vector3 hit = monster.model.transform.position;
        Game.Run(0.5f);
        Assert.True(monster.distanceToHero() > Vector3.Magnitude(hit - Game.Hero.model.transform.position));

        // A Monster3 starts with health 1, so one hit is expected to kill it; the two-second wait
        // lets the stick from the first throw come back first.
        Monster3 weak = (Monster3)Game.Add(0, 1.5f, 3);
        Game.Run(2);
        Game.Press("up");
        Game.Run(1);
        Assert.Equal(1, Game.Hero.killedMonsters);
        // Game.Screen joins the labels drawn in the last frame's OnGUI.
        Assert.Contains("Killed Monsters: 1", Game.Screen);
        Game.Run(1);
        Assert.DoesNotContain(weak.modelObject, Host.Objects);
    }

    [Fact]
    public void MonstersAreSafeFromAStillStickAndWhileInvisible() {
        Game.Load();
        Monster monster = Game.Add(0, 1.5f, 0);
        monster.enabled = false;
        // Walking forward without pressing up leaves the monster at its starting health of 3.
        Host.KeyDown("w");
        Game.Run(0.5f);
        Assert.Equal(3, monster.health);

        Game.Load();
        Monster5 blinker = (Monster5)Game.Add(0, 2, 5);
        // After 6 frames the blinker is expected to be invisible; it is then disabled and placed
        // in the stick's path at (0, 2).
        Game.Run(0.1f);
        blinker.enabled = false;
        blinker.model.transform.position = new Vector3(0, 2, 0);
        Game.Press("up");
        Game.Run(1);
        Assert.Equal(2, blinker.health);
    }

    [Fact]
    public void MonsterAttacksHurtTheHeroOnceWhileItHurts() {
        Character hero = Game.Load().character;
        // The monster sits 0.3 below the hero at the origin, close enough for its melee to reach
        // him.
        Monster monster = Game.Add(0, -0.3f, 0);
        monster.enabled = false;
        monster.simpleMelee();
        Game.Run(0.1f);
        Assert.Equal(2, hero.health);
        Assert.True(hero.hurting);
        Assert.True(hero.oofSound.isPlaying);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), hero.model.renderer.material.color);
        Assert.Equal("Health: 2\nKilled Monsters: 0", Game.Screen);
        // A second melee while the hero is still hurting is expected to leave his health at 2.
        monster.simpleMelee();
        Game.Run(0.1f);
        Assert.Equal(2, hero.health);
    }

    [Fact]
    public void JumpingHeroTakesNoDamage() {
        Character hero = Game.Load().character;
        Monster monster = Game.Add(0, -0.3f, 0);
        monster.enabled = false;
        hero.model.changeBlue();
        Game.Run(1);
        // Press takes two frames, so the melee comes after the jump has begun.
        Game.Press("space");
        monster.simpleMelee();
        Game.Run(0.1f);
        Assert.Equal(3, hero.health);
    }
}
