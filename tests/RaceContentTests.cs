/*
 * Checks race behaviour in the Game scene by placing bikes, cars and pickups by hand and then
 * reading positions, targets, lives, ammo and animator triggers after a few frames.
 * RaceWithRivalsApart parks every AI rival far down the road so that each test brings in only the
 * bikes it needs. Waits are counted in frames of 0.02 s. A destroyed object is checked with ==,
 * which treats it as null.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceContentTests
{
    /// <summary>
    /// The first Biker found in the moto's active hierarchy, searching the moto's own object first.
    /// </summary>
    static Biker BikerOf(MotoAI moto) => moto.GetComponentInChildren<Biker>();

    /// <summary>
    /// A race whose rivals are taken far ahead, each alone.
    /// </summary>
    static MotoAI[] RaceWithRivalsApart()
    {
        Host.Run("scene Game;wait 0.1");
        MotoAI[] rivals = Object.FindObjectsOfType<MotoAI>().Where(m => m.AI).ToArray();
        // Rivals sit 100 apart from z 5000 on, so none reaches another unless a test moves it.
        for (int i = 0; i < rivals.Length; i++)
            Host.Place(rivals[i], 0, 5000 + 100 * i);
        return rivals;
    }

    /// <summary>
    /// A copy of the first car prefab, active and awakened at once by Instantiate.
    /// </summary>
    static Car NewCar() => Object.Instantiate(Host.Find<RoadCreator>().cars[0]);

    [Fact]
    public void RivalSteersRoundAnObstacleThenTargetsAndStrikesARivalAhead()
    {
        MotoAI[] rivals = RaceWithRivalsApart();
        MotoAI ai = rivals[0], other = rivals[1];
        Car car = NewCar();
        Host.Place(ai, -5, 5000);
        // The car stands 20 ahead in the rival's own lane, x -5.
        Host.Place(car, -5, 5020);
        Host.Do("wait 0.5");
        Assert.Same(car.GetComponent<Obstacle>(), ai.firstObstacle);
        // Moving right of -4.95 shows the rival steered away from the car.
        Assert.True(ai.transform.position.x > -4.95f);
        Host.Place(car, 0, 100000);
        Host.Do("wait 0.02");
        Assert.Null(ai.firstObstacle);

        Vector3 p = ai.transform.position;
        // Half a unit to the right and 0.6 ahead, so the attack is expected on the right side.
        Host.Place(other, p.x + 0.5f, p.z + 0.6f);
        Host.Do("wait 0.1");
        Assert.Same(BikerOf(other).transform, ai.target);
        Assert.Contains("AttackRight", ai.GetComponent<Animator>().triggers);
        Assert.Equal(0, BikerOf(other).lifes);
        Host.Do("wait 2.1");
        // 2.1 s after the crash the bike is expected to be destroyed.
        Assert.True(other == null);
    }

    [Fact]
    public void FirstTargetStaysAvoidsABikeItHitsAndRefillsNitroBehindThePlayer()
    {
        MotoAI[] rivals = RaceWithRivalsApart();
        MotoAI ai = rivals[0];
        Host.Place(rivals[1], 0, 5005);
        Host.Do("wait 0.02");
        // The second bike is closer, 3 ahead against 5, yet the target set a frame earlier must
        // stay.
        Host.Place(rivals[2], 0, 5003);
        Host.Do("wait 0.02");
        Assert.Same(BikerOf(rivals[1]).transform, ai.target);
        Vector3 p = ai.transform.position;
        Host.Place(rivals[1], p.x + 0.5f, p.z + 0.6f);
        Host.Do("wait 0.1");
        Assert.Contains("AttackRight", ai.GetComponent<Animator>().triggers);

        Host.Place(rivals[3], ai.transform.position.x + 0.5f, 6000);
        Host.Place(ai, ai.transform.position.x, 6000);
        Host.Do("wait 0.02");
        Assert.True(ai.avoiding);
        // The obstacle is the hit moto's own transform, not its biker's.
        Assert.Same(rivals[3].transform, ai.avoidingObstacle);

        // At z -500 the rival is behind the player, which is the case in which it refills nitro.
        Host.Place(ai, 0, -500);
        ai.nitroStock = 0;
        Host.Do("wait 0.1");
        Assert.InRange(ai.nitroStock, 4.8f, 5f);
        ai.nitroStock = 0;
        Host.Do("wait 0.1");
        // No second refill comes in the next 0.1 s.
        Assert.Equal(0, ai.nitroStock);
    }

    [Fact]
    public void SwungWeaponTakesALifeOncePerHalfSecondAndCrashesAtZero()
    {
        MotoAI[] rivals = RaceWithRivalsApart();
        MotoAI player = Host.Game.player, rival = rivals[0];
        BikerOf(rival).lifes = 2;
        Vector3 p = player.transform.position;
        // 0.8 to the right and 0.5 ahead puts the rival within reach of a swing to the right.
        Host.Place(rival, p.x + 0.8f, p.z + 0.5f);
        Host.Do("press RightArrow;wait 0.04");
        Assert.Equal(1, BikerOf(rival).lifes);
        Assert.Contains("Hit1", rival.GetComponent<Animator>().triggers);

        Host.Place(rival, 0, 7000);
        Host.Do("wait 0.02");
        p = player.transform.position;
        Host.Place(rival, p.x + 0.8f, p.z + 0.5f);
        // The key is still held, so coming back into reach takes no further life.
        Host.Do("wait 0.04");
        Assert.Equal(1, BikerOf(rival).lifes);

        // After release and half a second, a new swing takes the last life and crashes the rival;
        // the player keeps 3 lives.
        Host.Do("release RightArrow;wait 0.5;press RightArrow;wait 0.04");
        Assert.Equal(0, BikerOf(rival).lifes);
        Assert.Contains("Crash", rival.GetComponent<Animator>().triggers);
        Assert.Equal(3, BikerOf(player).lifes);
        Host.Do("wait 2.1");
        Assert.True(rival == null);
    }

    [Fact]
    public void ShotHitsTheBikerNearestThePlayerUnderTheAimWhileAmmoLasts()
    {
        MotoAI[] rivals = RaceWithRivalsApart();
        MotoAI player = Host.Game.player;
        ShotTargetSeeker seeker = Host.Find<ShotTargetSeeker>();
        float z = player.transform.position.z;
        // Rival 1 is nearer the player, at 14 ahead against 20, and is the one expected as the
        // target.
        Host.Place(rivals[0], 3, z + 20);
        Host.Place(rivals[1], -3, z + 14);
        BikerOf(rivals[1]).lifes = 2;
        Host.Do("wait 0.6");
        // Precision 2 compares the values rounded to two decimals: the seeker keeps 18 ahead of
        // the player.
        Assert.Equal(player.transform.position.z + 18, seeker.transform.position.z, 2);
        Assert.Same(BikerOf(rivals[1]), seeker.firstTarget);
        Transform aim = Host.Find<Billboard>().transform;
        Assert.Equal(BikerOf(rivals[1]).transform.position.x, aim.position.x, 2);
        // A negative forward z means the aim faces back toward the player.
        Assert.True(aim.forward.z < 0);

        Host.Do("tap Shot");
        Assert.Equal(1, BikerOf(rivals[1]).lifes);
        Assert.Equal(5, BikerOf(player).ammo);

        BikerOf(player).ammo = 0;
        Host.Do("wait 0.02;tap Shot");
        // With no ammo the shot takes no life, and the aim billboard is gone.
        Assert.Equal(1, BikerOf(rivals[1]).lifes);
        Assert.Empty(Object.FindObjectsOfType<Billboard>());
    }

    [Fact]
    public void PlayerCollectsPickupsAndRivalsDoNot()
    {
        MotoAI[] rivals = RaceWithRivalsApart();
        MotoAI player = Host.Game.player;
        Biker me = BikerOf(player);
        Transform[] pickups = Host.Find<RoadCreator>().bonusPrefs;
        // A copy of the first pickup goes by a rival, to show that rivals leave pickups alone.
        Transform missed = Object.Instantiate(pickups[0]);
        missed.position = rivals[0].transform.position + new Vector3(0, 1, 0.5f);
        foreach (Transform pickup in pickups)
            Object.Instantiate(pickup).position = player.transform.position + new Vector3(0, 1, 0.5f);
        Host.Do("wait 0.04");
        Assert.Equal(9, me.ammo);
        // InRange with equal ends asks for exactly 10.
        Assert.InRange(player.nitroStock, 10, 10);
        Assert.Equal(4, me.lifes);
        // 6 is what the rival still holds, so it took nothing.
        Assert.Equal(6, BikerOf(rivals[0]).ammo);
        Assert.True(missed != null);
        // The prefabs themselves must be neither destroyed nor active.
        Assert.True(pickups.All(p => p != null && !p.gameObject.activeSelf));
    }

    [Fact]
    public void RoadAndTrafficKeepAheadOfThePlayerAndGoBehindIt()
    {
        Host.Run("scene Game;wait 0.02");
        float z = Host.Game.player.transform.position.z;
        Car car = Object.FindObjectsOfType<Car>().Single();
        // Precision 0 rounds to whole units: the only car is 200 ahead after one frame and the
        // only pickup is 250 ahead.
        Assert.Equal(z + 200, car.transform.position.z, 0);
        Assert.Equal(z + 250, Object.FindObjectsOfType<Ammo>().Concat<Component>(Object.FindObjectsOfType<Nitro>()).Concat(Object.FindObjectsOfType<Lifes>()).Single().transform.position.z, 0);
        Host.Do("wait 1");
        // The car moved 10 in one second from its start.
        Assert.Equal(z + 210, car.transform.position.z, 0);

        Host.Do("wait 8");
        z = Host.Game.player.transform.position.z;
        float[] pieces = Object.FindObjectsOfType<RoadDistance>().Where(r => r.length == 50).Select(r => r.transform.position.z).ToArray();
        // The 50-long pieces must reach 200 ahead of the player and start no more than 60 behind
        // it.
        Assert.True(pieces.Max() + 50 >= z + 200);
        Assert.True(pieces.Min() + 60 >= z);
        // No car may be left more than 10.5 behind the player.
        Assert.All(Object.FindObjectsOfType<Car>(), c => Assert.True(c.transform.position.z + 10.5f >= z));
    }

    [Fact]
    public void LeapfrogPiecesSwapAheadAndLayTrafficInBothDirections()
    {
        Host.Run("scene Game;wait 0.02");
        RoadCreator2 leapfrog = Host.Find<RoadCreator2>();
        RoadDistance first = leapfrog.roadOne;
        // Cars already present belong to RoadCreator and are left out of the counts below.
        Car[] roadCreatorCars = Object.FindObjectsOfType<Car>();
        Host.Do("wait 1");
        Assert.Equal(100, leapfrog.roadOne.transform.position.z);
        // After the swap, the piece first held as roadOne is now roadTwo.
        Assert.Same(first, leapfrog.roadTwo);
        Car[] cars = Object.FindObjectsOfType<Car>().Except(roadCreatorCars).ToArray();
        Assert.All(cars, c => Assert.InRange(c.transform.position.z, 100, 320));
        // w near 1 means no turn: 10 cars face ahead in lanes 1.5 and 4.5, each within 0.2.
        Assert.Equal(10, cars.Count(c => c.transform.rotation.w > 0.99f && new[] { 1.5f, 4.5f }.Any(x => Mathf.Abs(c.transform.position.x - x) <= 0.2f)));
        // A y component near 1 is a 180-degree turn about up, (0,1,0,0): 10 oncoming cars in lanes
        // -1.5 and -4.5.
        Assert.Equal(10, cars.Count(c => Mathf.Abs(c.transform.rotation.y) > 0.99f && new[] { -1.5f, -4.5f }.Any(x => Mathf.Abs(c.transform.position.x - x) <= 0.2f)));

        Host.Do("wait 5");
        Assert.Equal(200, leapfrog.roadOne.transform.position.z);
        Assert.Equal(100, leapfrog.roadTwo.transform.position.z);
    }
}
