/*
 * Drives the gameplay scene through the menu and checks the run's behaviour frame by frame: speed,
 * steering, road pieces, pickups, timer, goals, traffic and effects. Each test calls Play, which
 * clicks mode 1 and Play and runs one frame, then feeds commands to Do or waits with RunUntil
 * before asserting on the player, the game manager or the objects left in the scene. Some tests
 * set PlayerPrefs values before Play, and Controls only after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GamePlayTests : HostTest
{
	/// <summary>
	/// Read anew on each access, so the value always comes from the current scene.
	/// </summary>
	PlayerController Car => Get<PlayerController>("Player");
	GamePlayManager Game => Get<GamePlayManager>("GamePlayManager");
	/// <summary>
	/// Forward position of the player car; most waits below are written against it.
	/// </summary>
	float Z => Car.transform.position.z;

	// From the menu: mode 1, Play, and the first frame of the run.
	static void Play()
	{
		Do("click PlayMode1", "click PlayCalled", "run 1");
	}

	/// <summary>
	/// Recomputed on each call, because traffic cars spawn and get removed while the run goes on.
	/// </summary>
	static GameObject[] TrafficCars() => Engine.Objects.Where(o => o.GetComponent<trafficCar>() != null).ToArray();

	[Fact]
	public void RunStart()
	{
		// SelectedCar counts from zero, so 1 should leave only "Car2" shown.
		PlayerPrefs.SetInt("SelectedCar", 1);
		Play();
		Assert.Equal(new[] { "Car2" }, Car.Cars.Where(c => c.activeSelf).Select(c => c.name));
		Assert.True(Car.IsGameStarted);
		// The time checkpoint starts 2000 units past the car's start; Checkpoint shows it moving
		// 2000 further.
		Assert.Equal(Car.InitPos.z + 2000, Car.CubeTimeReset.position.z);
		Do("run 60");
		// After 60 frames the timer has only dropped from 30 to somewhere between 28.9 and 29.
		Assert.InRange(Game.TimeLeft, 28.9f, 29f);
	}

	[Fact]
	public void Drive()
	{
		Play();
		// The run starts at speed 1, reaches 50 after 60 frames, and two frames of Space bring it
		// down to 41.
		Assert.Equal(1, Car.Speed);
		Do("run 60");
		Assert.Equal(50, Car.Speed);
		Assert.True(Car.DistanceCovered > 20);
		Assert.Equal(Mathf.Round(Car.DistanceCovered) + " m", Game.Distance.text);
		Do("key Space 2");
		Assert.Equal(41, Car.Speed);
	}

	[Fact]
	public void SteerWithKeysAndButtonsOnTheRoad()
	{
		Play();
		PlayerPrefs.SetInt("Controls", 0);
		Do("key D 30");
		// Lanes sit at x = -213, -209 and -205; D moves the car from -209 to -205, and the Left
		// button brings it back to -209.
		Assert.Equal(-205, Car.transform.position.x, 2);
		Do("hold Left 30");
		Assert.Equal(-209, Car.transform.position.x, 2);
		Do("key A 90");
		// Ninety frames of A carry the car past the last lane at -213 to about -215.1.
		Assert.InRange(Car.transform.position.x, -215.2f, -215f);
	}

	[Fact]
	public void TiltSteersAndButtonsAreIgnoredWhileTiltIsOn()
	{
		Play();
		// Controls is left as it is here, unlike the other steering tests, so the Right button
		// changes nothing, while a tilt of 0.5 moves the car to -204.
		Do("hold Right 30");
		Assert.Equal(-209, Car.transform.position.x, 2);
		Do("tilt 0.5 0 10");
		Assert.Equal(-204, Car.transform.position.x, 2);
	}

	[Fact]
	public void RoadPieces()
	{
		Play();
		var rooms = Get<GroundController>("Player").currentRooms;
		GameObject first = rooms.Single();
		Assert.Equal("Mode1Room", first.name);
		Assert.True(first.transform.position.z > Z);
		Do("key C");
		// Once the first room leaves the list it must also be gone from the scene, and the newest
		// room must lie ahead of the car.
		RunUntil(() => !rooms.Contains(first));
		Assert.DoesNotContain(first, Engine.Objects);
		Assert.Equal("Mode2Room", rooms.Last().name);
		Assert.True(rooms.Last().transform.position.z > Z);
	}

	[Fact]
	public void RoadBlocksLeapAheadAlsoWhileShielded()
	{
		Play();
		RunUntil(() => Z > 100);
		// At z 100 the first road block is already at 300; once the car passes 300 under the
		// shield, the second block is at 500, again 200 ahead.
		Assert.Equal(300, Get<Transform>("RoadBlock1").position.z);
		Assert.Contains("Road Change", output);
		RunUntil(() => Z > 300);
		Assert.Equal("PlayerGuard", Car.tag);
		Assert.Equal(500, Get<Transform>("RoadBlock2").position.z);
	}

	[Fact]
	public void Camera()
	{
		Play();
		PlayerPrefs.SetInt("Controls", 0);
		Do("key D 30", "run 30");
		Transform camera = Get<Transform>("Main Camera");
		Assert.Equal(Z - 10, camera.position.z, 2);
		// The camera trails 10 units behind on z but keeps x at -209 after the car has moved to
		// -205.
		Assert.Equal(-209, camera.position.x);
	}

	[Fact]
	public void Coins()
	{
		Play();
		GameObject coin = Engine.Objects.First(o => o.tag == "Coins");
		RunUntil(() => Game.CoinsCount == 1);
		Assert.Contains("sound: CoinsCollect", output);
		float y = coin.transform.position.y;
		Do("run 10");
		// A collected coin rises for a while and is gone from the scene 60 frames later.
		Assert.True(coin.transform.position.y > y);
		Do("run 60");
		Assert.DoesNotContain(coin, Engine.Objects);
	}

	[Fact]
	public void CoinsLeftBehindAreRemoved()
	{
		Play();
		PlayerPrefs.SetInt("Controls", 0);
		// Steering left for 30 frames keeps the car off the first three coins, which must all be
		// removed by z 170 without being counted.
		Do("key A 30");
		var coins = Engine.Objects.Where(o => o.tag == "Coins").Take(3).ToList();
		RunUntil(() => Z > 170);
		Assert.Equal(0, Game.CoinsCount);
		Assert.Empty(Engine.Objects.Intersect(coins));
	}

	[Fact]
	public void Magnet()
	{
		Play();
		RunUntil(() => Car.IsMagnetActive);
		Assert.True(Car.PlayerParticles[0].activeSelf);
		float start = Engine.time;
		RunUntil(() => Z > 240);
		Assert.Equal(5, Game.CoinsCount);
		RunUntil(() => !Car.IsMagnetActive);
		Assert.False(Car.PlayerParticles[0].activeSelf);
		// The magnet lasts about 5 s and pulls in 5 coins by z 240; particle slot 0 belongs to it.
		Assert.InRange(Engine.time - start, 4.9f, 5.1f);
	}

	[Fact]
	public void Shield()
	{
		Play();
		PlayerPrefs.SetInt("Controls", 0);
		RunUntil(() => Car.IsShieldActive);
		Assert.True(Car.PlayerParticles[2].activeSelf);
		Assert.Equal("PlayerGuard", Car.tag);
		// Steering left keeps the car away from the turbo pickup, so the tag falls back to
		// "Player" as soon as the shield ends.
		Do("key A 20");
		RunUntil(() => !Car.IsShieldActive);
		Assert.False(Car.IsTurboActive);
		Assert.False(Car.PlayerParticles[2].activeSelf);
		Assert.Equal("Player", Car.tag);
	}

	[Fact]
	public void TagStaysGuardedWhileTurboOutlastsTheShield()
	{
		Play();
		RunUntil(() => Car.IsShieldActive);
		RunUntil(() => !Car.IsShieldActive);
		// Without steering the car picks up turbo, which outlasts the shield, and the tag stays
		// "PlayerGuard" until the turbo ends.
		Assert.True(Car.IsTurboActive);
		Assert.Equal("PlayerGuard", Car.tag);
		RunUntil(() => !Car.IsTurboActive);
		Assert.Equal("Player", Car.tag);
	}

	[Fact]
	public void Turbo()
	{
		PlayerPrefs.SetInt("Car1Turbo", 2);
		Play();
		RunUntil(() => Car.IsTurboActive);
		Assert.True(Car.PlayerParticles[1].activeSelf);
		// Turbo lifts both speed and maximum speed from 50 to 70; with Car1Turbo set to 2 the
		// boost lasts about 2 s.
		Assert.Equal((70f, 70f), (Car.Speed, Car.MaxSpeed));
		float start = Engine.time;
		RunUntil(() => !Car.IsTurboActive);
		Assert.InRange(Engine.time - start, 1.9f, 2.1f);
		Assert.False(Car.PlayerParticles[1].activeSelf);
		Assert.Equal((50f, 50f), (Car.Speed, Car.MaxSpeed));
	}

	[Fact]
	public void TimerPickup()
	{
		Play();
		float last = Game.TimeLeft, gain = 0;
		RunUntil(() =>
		{
			// The gain is read frame by frame, because the pickup adds 5 s in the same frame that
			// counts down, so one delta time is lost.
			gain = Game.TimeLeft - last;
			last = Game.TimeLeft;
			return gain > 0;
		});
		Assert.Equal(5 - Time.deltaTime, gain, 3);
	}

	[Fact]
	public void Checkpoint()
	{
		Play();
		RunUntil(() => Z > 2000);
		// Passing z 2000 moves the checkpoint to 4000 past the start and refills the timer to near
		// 30.
		Assert.Equal(Car.InitPos.z + 4000, Car.CubeTimeReset.position.z);
		Assert.InRange(Game.TimeLeft, 29.8f, 30f);
		Assert.Contains("animation: TimerAnim", output);
	}

	[Fact]
	public void TimeOut()
	{
		PlayerPrefs.SetInt("Balance", 100);
		Play();
		PlayerPrefs.SetInt("Controls", 0);
		RunUntil(() => Game.CoinsCount == 3);
		Do("key A 30");
		RunUntil(() => Car.IsGameOver);
		Assert.Equal(0, Game.TimeLeft);
		// The 3 coins are credited once at game over, 100 becomes 103, and the further 120 frames
		// leave the car stopped and the balance unchanged.
		Assert.Equal(103, PlayerPrefs.GetInt("Balance"));
		Do("run 120");
		Assert.Equal(0, Car.Speed);
		Assert.Equal(3, Game.CoinsCount);
		Assert.Equal(103, PlayerPrefs.GetInt("Balance"));
	}

	[Fact]
	public void DistanceGoal()
	{
		Play();
		Do("run 1");
		// After the first frame both counters read 1; covering 200 m raises them to 2 and sets the
		// next goal to 400 m.
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("DriveMissionsCompleted"), PlayerPrefs.GetInt("Gems")));
		Assert.Equal("Drive 200 m", Car.RunGoalText.text);
		RunUntil(() => Car.DistanceCovered >= 200);
		Do("run 2");
		Assert.Equal((2, 2), (PlayerPrefs.GetInt("DriveMissionsCompleted"), PlayerPrefs.GetInt("Gems")));
		Assert.Matches(@"^\d+ / 400 m$", Car.DistCoveredText.text);
	}

	[Fact]
	public void HitGoal()
	{
		// Toggling Missions in the settings switches the run goal from distance to car hits.
		Do("click Settings", "click Missions", "click CloseSettings");
		Play();
		Do("run 1");
		Assert.Equal("HIT 1 CARS", Car.RunGoalText.text);
		RunUntil(() => PlayerController.carHits == 1);
		Do("run 1");
		Assert.Equal((2, 2), (PlayerPrefs.GetInt("HitsMissionsCompleted"), PlayerPrefs.GetInt("Gems")));
		// One hit completes the goal and raises the count and gems to 2; the next target is 2
		// hits.
		Assert.Equal("1 / 2", Car.DistCoveredText.text);
	}

	[Fact]
	public void Traffic()
	{
		Play();
		Do("run 60");
		Assert.Contains(TrafficCars(), c => c.transform.position.z > Z + 250);
		Assert.All(TrafficCars(), c => Assert.Contains(c.transform.position.x, new[] { -213f, -209f, -205f }));
		Transform first = TrafficCars()[0].transform;
		Transform magnet = GameObject.Find("Magnet").transform;
		float carZ = first.position.z, magnetZ = magnet.position.z;
		Do("run 6");
		// Over 6 frames the first traffic car and the magnet pickup each move 1 unit forward on z.
		Assert.Equal(carZ + 1, first.position.z, 3);
		Assert.Equal(magnetZ + 1, magnet.position.z, 3);
		RunUntil(() => PlayerController.carHits == 1);
		// Driving on until the car is 5 units past the hit car must not count that car a second
		// time.
		RunUntil(() => Z > first.position.z + 5);
		Assert.Equal(1, PlayerController.carHits);
	}

	[Fact]
	public void Boost()
	{
		Play();
		Do("click Boost");
		// The Boost button sets the speed to 80 and flags the traffic generator as boosted.
		Assert.Equal(80, Car.Speed);
		Assert.True(TrafficGenerator.Instance.IsBoosted);
	}

	[Fact]
	public void Billboard()
	{
		Play();
		Vector3 turned = Get<ParticleSystemRenderer>("Effect").mesh.vertices[0];
		// The particle mesh must be turned so that its first vertex sits at (0, -1, -1), within
		// 0.001.
		Assert.True(Vector3.Distance(new Vector3(0, -1, -1), turned) < 0.001f, turned.ToString());
	}
}
