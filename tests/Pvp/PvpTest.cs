/*
 * Plays two-sided PVP battles through the in-process room. The game plays one side and a test peer
 * plays the other, catching what the game sends in received. Tests often replay those tables into
 * a later battle where the game plays the opposite role. Battle resets the engine and starts a
 * fresh game. Match builds the lobby and joins the peer before or after the lobby step, depending
 * on the role. For PVP it swaps profiles, then runs until PlayGame loads and builds the battle
 * scene. Everything travels as event 100, with its code under key -20.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon.InProcess;
using UnityEngine;
using Xunit;

// Each battle of a test is a new game that the lobby starts (Scene.Lobby), and a new room
// where the test's own peer is the other player, passing on what the game's other side sent.
public class PvpTest : GameTest
{
	/// <summary>
	/// Every event the test's peer receives in the current match, in order. Match clears it, so
	/// tests read its last entries as the game's latest sends.
	/// </summary>
	readonly List<Hashtable> received = new List<Hashtable>();

	// The game's peer joins as the host when the test's peer comes second (no test leaves a room open). FakePVP: the
	// test's peer never answers and the lobby's countdown runs out; PVP: the test's peer sends its profile (the player's
	// own, or a random opponent's).
	PhotonRoomPeer Battle(bool host, GamePlayMode mode = GamePlayMode.PVP, bool rival = false)
	{
		// The previous battle of the same test must have logged no engine errors before Reset
		// starts over.
		Assert.Empty(Engine.Errors);
		Engine.Reset();
		StartGame();
		return Match(host, mode, rival);
	}

	// A battle from the lobby that the game shows now.
	PhotonRoomPeer Match(bool host, GamePlayMode mode = GamePlayMode.PVP, bool rival = false)
	{
		received.Clear();
		PhotonRoomPeer other = null;
		System.Action join = () => { other = PhotonRoom.Join(!host); other.EventReceived += (code, data) => received.Add(data); };
		// For a client game the test's peer is already in the room. For a host game the lobby
		// steps first and the peer joins after it, and the recorder is hooked up at join time
		// either way.
		if (!host) join();
		Engine.Build("Lobby\n\t+LobbyPanel");
		Engine.Step();
		if (host) join();
		if (mode == GamePlayMode.PVP) {
			// When the game hosts, the peer sends request 109 and the game's first event must be
			// response 159. When the game is the client, the codes swap. The sent profile must
			// come back byte for byte as the enemy profile.
			byte[] profile = PVPProfile.SerializePvpFile(new PVPProfile(true, rival));
			other.RaiseEvent(100, new Hashtable { { -20, host ? 109 : 159 }, { ParamKeyLobby.PVPProfile, profile } });
			Assert.Equal(host ? 159 : 109, received[0][-20]);
			Assert.Equal(profile, PVPProfile.SerializePvpFile(Manager.UserProfileManager.EnemyProfile));
		}
		// PVP reaches PlayGame after one more step. FakePVP gets no answer and runs 3025 steps so
		// the lobby's countdown can run out.
		Engine.Run(mode == GamePlayMode.PVP ? 1 : 3025);
		Assert.Equal("PlayGame", Application.loadedLevelName);
		Assert.Equal(mode, Manager.UserProfileManager.GetSelectedProfile().GameMode);
		BattleScene.Build();
		return other;
	}

	/// <summary>
	/// Sets the enemy's current MP by reading MpData, changing CurrentMP and assigning the whole
	/// value back.
	/// </summary>
	static void EnemyMP(float mp)
	{
		MPData data = Manager.UserProfileManager.EnemyProfile.MpData;
		data.CurrentMP = mp;
		Manager.UserProfileManager.EnemyProfile.MpData = data;
	}

	static void Tap(int slot)
	{
		// Gives the player 50 MP and steps one frame before clicking the slot object named Slot
		// plus the number.
		MPGenerator.PlayerMP = 50f;
		Engine.Step();
		Click(GameObject.Find("Slot" + slot));
	}

	[Fact]
	public void AClientSummonIsAskedCheckedAndSpawnedOnBothSides()
	{
		// One summon is followed across three battles. The client game's request (105) is caught
		// without spawning anything. It is replayed into a host game that answers 155 with key 0
		// true. That answer is then replayed into a new client game.
		Battle(false);
		Tap(2);
		Hashtable request = received[received.Count - 1];
		Assert.Equal(105, request[-20]);
		Assert.False(Units().UnitCounter.PlayerSpawnList.ContainsKey("Summon_02_G01"));

		PhotonRoomPeer client = Battle(true);
		// With 50 MP the host accepts. The summon costs 10 (50 to 40) and puts slot 2's cooldown
		// at 3. The enemy unit appears at x 26.5 on the mirrored side.
		EnemyMP(50f);
		client.RaiseEvent(100, request);
		Hashtable response = received[received.Count - 1];
		Assert.Equal(155, response[-20]);
		Assert.Equal(true, response[0]);
		Assert.Equal(26.5f, Units().UnitCounter.EnemySpawnList["Summon_02_G01"].transform.parent.position.x);
		Assert.Equal(3f, Manager.UserProfileManager.EnemyProfile.CoolDownTimer[2]);
		Assert.Equal(40f, Manager.UserProfileManager.EnemyProfile.MpData.CurrentMP, 1);

		PhotonRoomPeer host = Battle(false);
		host.RaiseEvent(100, response);
		// Only after the answer does the client place its own unit at x 1.5 and start the slot's
		// fill.
		Assert.Equal(1.5f, Units().UnitCounter.PlayerSpawnList["Summon_02_G01"].transform.parent.position.x);
		Assert.True(GameObject.Find("Slot2").GetComponent<SummonButton>().FilledButton.filling);
	}

	// A request as the client sends it (keys and values as Photon delivers them), with one parameter changed or left out.
	bool Allowed(PhotonRoomPeer client, int key, object value)
	{
		// A summon request the host accepts: key 0 true, key 1 0, keys 2 and 3 both 2, key 4 a
		// zero vector, code 105. A null value removes the key instead of setting it. The result is
		// key 0 of the game's latest event, cast to bool.
		Hashtable request = new Hashtable { { 0, true }, { 1, 0 }, { 2, 2 }, { 3, 2 }, { 4, Vector3.zero }, { -20, 105 } };
		if (value == null) request.Remove(key); else request[key] = value;
		client.RaiseEvent(100, request);
		return (bool)received[received.Count - 1][0];
	}

	[Fact]
	public void TheHostRefusesBadRequestsAndSummonsWithoutMPOrCooldown()
	{
		PhotonRoomPeer client = Battle(true);
		EnemyMP(100f);
		// Each refusal changes one parameter: key 4 missing, key 2 as a string, key 3 as a float,
		// key 2 as 6, and key 3 as -1.
		Assert.False(Allowed(client, 4, null));
		Assert.False(Allowed(client, 2, "2"));
		Assert.False(Allowed(client, 3, 2f));
		Assert.False(Allowed(client, 2, 6));
		Assert.False(Allowed(client, 3, -1));
		// The first valid summon is accepted and an immediate repeat is refused. After 155 steps,
		// 5 MP is still refused while 10 MP is enough, matching the cost of 10 seen in the first
		// test. The enemy list then holds 4 entries.
		Assert.True(Allowed(client, 2, 2));
		Assert.False(Allowed(client, 2, 2));
		Engine.Run(155);
		EnemyMP(5f);
		Assert.False(Allowed(client, 2, 2));
		EnemyMP(10f);
		Assert.True(Allowed(client, 2, 2));
		Assert.Equal(4, Units().UnitCounter.EnemySpawnList.Count);
	}

	// A second match in one game, after the first is left by the pause popup's Exit for the map and its PVP arena: only the
	// live battle hears the room.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void InASecondMatchOnlyTheLiveBattleAnswersAndSummons(bool host)
	{
		Battle(host);
		UnitCounter first = Units().UnitCounter;
		int firstUnits = first.PlayerSpawnList.Count;
		// The first battle is left by Escape, the pause popup's Exit and the confirming OK. The
		// map's PVP button then starts the second match in the same game, without Battle's reset.
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(12);
		Click(Part(Object.FindObjectOfType<PausePopup>().gameObject, "Win/Exit"));
		Engine.Run(12);
		Click(Part(Object.FindObjectOfType<MessagePopup>().gameObject, "Win/OK"));
		Engine.Run(2);
		Click(Part(Engine.Build(MapPanelTest.MapScene), "PVP"));
		Engine.Run(2);
		PhotonRoomPeer other = Match(host);
		UnitCounter counter = Units().UnitCounter;
		int units = counter.PlayerSpawnList.Count + counter.EnemySpawnList.Count;
		EnemyMP(50f);
		// As host the game answers the peer's summon request. As client it gets a summon response
		// directly. Either way one unit is added in total, the game sends 155 only as host, and
		// the first battle's counter keeps its count.
		if (host) Assert.True(Allowed(other, 2, 2));
		else other.RaiseEvent(100, new Hashtable { { 0, true }, { 1, 0 }, { 2, 2 }, { 3, 2 }, { 4, Vector3.zero }, { -20, 155 } });
		Assert.Equal(host ? 1 : 0, received.FindAll(d => 155.Equals(d[-20])).Count);
		Assert.Equal(units + 1, counter.PlayerSpawnList.Count + counter.EnemySpawnList.Count);
		Assert.Equal(firstUnits, first.PlayerSpawnList.Count);
	}

	[Fact]
	public void AClientIgnoresAResponseForAnotherCode()
	{
		PhotonRoomPeer host = Battle(false);
		// A response with summon data but code 157 spawns nothing. The same table with 155 takes
		// the player's list from 2 to 3.
		Hashtable response = new Hashtable { { 0, true }, { 1, 0 }, { 2, 2 }, { 3, 2 }, { 4, Vector3.zero }, { -20, 157 } };
		host.RaiseEvent(100, response);
		Assert.Equal(2, Units().UnitCounter.PlayerSpawnList.Count);
		response[-20] = 155;
		host.RaiseEvent(100, response);
		Assert.Equal(3, Units().UnitCounter.PlayerSpawnList.Count);
	}

	// The peer's profile or a random opponent (G04 is not in the player's own army), the PVP music, and the start handshake.
	[Theory]
	[InlineData(GamePlayMode.FakePVP, true)]
	[InlineData(GamePlayMode.PVP, true)]
	[InlineData(GamePlayMode.PVP, false)]
	public void TheLobbyStartsPvpOrFakePvpAgainstARivalWithTheEnemySideMirroredAndBothSidesStart(GamePlayMode mode, bool host)
	{
		// The enemy portal at x 26.25 and the enemy hero near 26.5 both face the inverse way.
		// Waves are off. A PVP host runs DataSyncManager, a PVP client gets DataSyncManagerClient,
		// and only a PVP client shifts the PVP background to x 28.7.
		PhotonRoomPeer other = Battle(host, mode, true);
		UnitManager units = Units();
		Assert.Contains("G04", Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy);
		Character portal = units.UnitCounter.EnemySpawnList["PortalA"];
		Assert.Equal(26.25f, portal.transform.parent.position.x);
		Assert.True(portal.InverseDirection);
		Assert.Equal(26.5f, units.SummonedEnemyHero.transform.parent.position.x, 1);
		Assert.True(units.SummonedEnemyHero.InverseDirection);
		Assert.False(units.GetComponent<WaveResolver>().enabled);
		Assert.Equal(mode == GamePlayMode.PVP && host, units.GetComponent<DataSyncManager>().enabled);
		Assert.Equal(mode == GamePlayMode.PVP && !host, units.GetComponent<DataSyncManagerClient>() != null);
		Assert.Equal(mode == GamePlayMode.PVP && !host ? 28.7f : 0f, GameObject.Find("StageBGPVP").transform.position.x);
		Assert.Equal("GarfieldDefense2_gameplayPVP_v1", Get<AudioSource>(Manager.Audio, "music").clip.name);

		LevelManager level = units.GetComponent<LevelManager>();
		// In PVP the game waits for the other side. It sends its own start once (152 as host, 102
		// as client). The peer's matching 102 or 152 makes it send a second one and clears
		// PendingStartGame.
		Assert.Equal(mode == GamePlayMode.PVP, level.PendingStartGame);
		if (mode == GamePlayMode.PVP) {
			object ready = host ? 152 : 102;
			Assert.Single(received, d => ready.Equals(d[-20]));
			other.RaiseEvent(100, new Hashtable { { -20, host ? 102 : 152 } });
			Assert.Equal(2, received.FindAll(d => ready.Equals(d[-20])).Count);
			Assert.False(level.PendingStartGame);
		}
		// After 280 steps the in-game message reads Fight! in every mode and role.
		Engine.Run(280);
		Assert.Equal("Fight!", GameObject.Find("InGamePanel/Message").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AClientsSpecialAttackAndMoveGoToTheHostsCopyOfItsHeroAndBackToItOnTheAnswer()
	{
		// The client's skill press and left press leave its own hero idle with no direction. The
		// last two sends are that request pair, replayed into a host game where the copy of the
		// client's hero uses SP11 and walks left. The host's two answers then do the same to the
		// hero in a new client game.
		Battle(false);
		GameObject skill = Engine.Build("Skill\n\t+BoxCollider\n\t+UIFilledButton\n\t+SkillButton");
		skill.GetComponent<SkillButton>().unitManager = Units();
		Click(skill);
		GameObject.Find("UI/Left").SendMessage("OnPress", true);
		Assert.Equal("Idle", State(Units().SummonedHero));
		Assert.Equal(Character.Direction.None, Units().SummonedHero.MoveDirection);
		List<Hashtable> requests = received.GetRange(received.Count - 2, 2);

		PhotonRoomPeer client = Battle(true);
		Hero copy = Units().SummonedEnemyHero;
		foreach (Hashtable request in requests) client.RaiseEvent(100, request);
		Assert.Equal("SP11", State(copy));
		Assert.Equal(Character.Direction.Left, copy.MoveDirection);
		List<Hashtable> answers = received.GetRange(received.Count - 2, 2);

		PhotonRoomPeer host = Battle(false);
		foreach (Hashtable answer in answers) host.RaiseEvent(100, answer);
		Assert.Equal("SP11", State(Units().SummonedHero));
		Assert.Equal(Character.Direction.Left, Units().SummonedHero.MoveDirection);
	}

	[Fact]
	public void TheHostKeepsTheClientsFieldInSync()
	{
		// The host's hero stands at x 5, and a summon is made and killed, then 60 steps of sync
		// follow. Every event sent is replayed into a client game whose hero starts at x 3. There
		// the host's hero shows at 23, the client's own hero stays at 3, and the dead summon is
		// gone 60 steps later.
		Battle(true);
		Units().SummonedHero.transform.parent.position = new Vector3(5f, 0f, 0f);
		Tap(2);
		Units().UnitCounter.PlayerSpawnList["Summon_02_G01"].DealDamage(10000f);
		Engine.Run(60);
		List<Hashtable> sent = new List<Hashtable>(received);

		PhotonRoomPeer host = Battle(false);
		Units().SummonedHero.transform.parent.position = new Vector3(3f, 0f, 0f);
		foreach (Hashtable data in sent) host.RaiseEvent(100, data);
		Character enemy = Units().UnitCounter.EnemySpawnList["Summon_02_G01"];
		Assert.True(enemy.Hp <= 0f);
		Assert.Equal(23f, Units().SummonedEnemyHero.transform.parent.position.x);
		Assert.Equal(3f, Units().SummonedHero.transform.parent.position.x);
		Engine.Run(60);
		Assert.False(Units().UnitCounter.EnemySpawnList.ContainsKey("Summon_02_G01"));
	}
}
