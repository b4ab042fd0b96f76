/*
 * Writes small room files, and optionally English dialogue XML, into a temp folder that
 * Scenes.RoomsFolder points at. It then starts a room, lets the intro play and drives the player
 * with cell taps, object taps, clicks, drags, pinches and keys. Positions are checked in grid
 * cells through At, which asks the PathMap's TileMap for the row and column under an object. Waits
 * use Until with a frame cap, so a slow move fails only when it overruns. Dispose restores the
 * folder and deletes the files.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static GameRun;

// Rooms built by the host's room builder from small room files, played by frames and taps.
public class RoomTests : IDisposable {
	readonly string _folder = Path.Combine(Path.GetTempPath(), "rooms-" + Guid.NewGuid().ToString("N"));
	readonly string _oldFolder = Scenes.RoomsFolder;

	public RoomTests() {
		GameRun.Reset();
		// Dialogue files are written to the Strings subfolder.
		Directory.CreateDirectory(Path.Combine(_folder, "Strings"));
		Scenes.RoomsFolder = _folder;
	}

	public void Dispose() { Scenes.RoomsFolder = _oldFolder; Directory.Delete(_folder, true); }

	void Room(string name, params string[] rows) { File.WriteAllLines(Path.Combine(_folder, name + ".txt"), rows); }

	/// <summary>
	/// Wraps the given elements in a dialogue root and saves them as the room's English file, for
	/// example Level1-1-en.xml.
	/// </summary>
	void Dialogue(string name, string lines) {
		File.WriteAllText(Path.Combine(_folder, "Strings", name + "-en.xml"), "<dialogue>" + lines + "</dialogue>");
	}

	/// <summary>Starts at the room and plays its intro, up to the player's first move.</summary>
	static void Play(string name) { Program.Start(null, name); Program.Frames(300); }


	static GameObject Player { get { return GameObject.FindWithTag("Player"); } }

	static int[] Cell(GameObject go) {
		int r, c;
		// The row and column come from the PathMap's TileMap, so checks compare grid cells rather
		// than world units.
		GameObject.Find("PathMap").GetComponent<TileMap>().GetRowColAtWorldPos(go.transform.position, out r, out c);
		return new[] { r, c };
	}

	static bool At(GameObject go, int row, int col) { int[] rc = Cell(go); return rc[0] == row && rc[1] == col; }

	static bool Opened(string doorTag) { return GameObject.FindWithTag(doorTag).GetComponent<Door>().IsOpened(); }

	[Fact]
	public void IntroFadesInOpensTheCurtainAndTheDoorAndWalksThePlayerIn() {
		Room("Level1-1", ">]e..");
		Program.Start(null, "Level1-1");
		Engine.Frame();
		// The first frame already shows the fade and the area and room names.
		Assert.Contains(GUI.Drawn, r => r.texture == "CameraFade");
		Assert.Contains(GUI.Drawn, r => r.text == Strings.Get(StringConsts.ASYLUM_1_NAME));
		Assert.Contains(GUI.Drawn, r => r.text == Strings.Get(StringConsts.ROOM1));
		Until(() => Opened("EntranceDoor"), 400);
		Assert.DoesNotContain(GUI.Drawn, r => r.texture == "CameraFade");
		// The curtain is still drawn, but from a negative x, moved off to the left.
		Assert.Contains(GUI.Drawn, r => r.texture == "Doors/CurtainHD" && r.rect.x < 0);
		PlayerEntrance entrance = GameObject.FindWithTag("PlayerEntrance").GetComponent<PlayerEntrance>();
		Until(() => !entrance.IsMovingPlayer(), 400);
		// After the walk-in the player stands at (0, 2), the entrance door has closed again, and
		// the current objective is to complete the room.
		Assert.True(At(Player, 0, 2));
		Assert.False(Opened("EntranceDoor"));
		Assert.Equal("OBJ_COMPLETE_LEVEL", ObjectiveManager.GetCurObjectiveName());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TappingATileWalksAroundClimbingAndLeapingAndAnUnreachableOneShowsTheErrorMark() {
		Room("Level1-1", ">]e.#..", "###.^..", "#######", "..#####");
		Play("Level1-1");
		Assert.True(Program.TapCell(0, 5));
		bool climbed = false;
		// Climbing is detected as any frame at (1, 4) with height 40. The wait ends when the
		// player stands at (0, 5) and input is back to DEFAULT.
		Until(() => { climbed |= At(Player, 1, 4) && Player.transform.position.y == 40; return At(Player, 0, 5) && InputStateManager.GetInstace().GetState() == InputState2.DEFAULT; }, 300);
		Assert.True(climbed);
		Assert.True(At(Player, 0, 5));
		Assert.Equal(0f, Player.transform.position.y);
		// (3, 0) cannot be reached, so an error mark appears and the player stays put.
		Program.TapCell(3, 0);
		Assert.NotNull(GameObject.Find("markError"));
		Program.Frames(50);
		Assert.True(At(Player, 0, 5));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ClimbAndLeapChangeTheHeightSmoothly() {
		Room("Level1-1", ".^e]>");
		Program.Start(null, "Level1-1");
		// Normal speed is set before the 300 intro frames, so the whole walk uses it.
		ConfigParams.gameSpeedNormal = true;
		Program.Frames(300);
		Program.TapCell(0, 0);
		Vector3 lastPos = Player.transform.position;
		// Over 150 frames, tracks the largest height change in one frame, the peak height and the
		// largest slide along the ground.
		float last = lastPos.y, maxStep = 0, highest = 0, maxSlide = 0;
		for (int i = 0; i < 150; i++) {
			Engine.Frame();
			float y = Player.transform.position.y;
			maxStep = Mathf.Max(maxStep, Mathf.Abs(y - last));
			highest = Mathf.Max(highest, y);
			// Landed, the player walks the rest of the way to the cell's centre.
			if (y == 0 && last == 0) maxSlide = Mathf.Max(maxSlide, Vector3Util.DistanceXZ(Player.transform.position, lastPos));
			last = y;
			lastPos = Player.transform.position;
		}
		Assert.True(At(Player, 0, 0));
		Assert.True(highest > 40);
		// A peak above 40 reached in steps under 15 per frame means the climb rose gradually and
		// did not snap.
		Assert.True(maxStep < 15, "the height jumped by " + maxStep);
		Assert.True(maxSlide < 5, "the player slid by " + maxSlide);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TappingACrateHighlightsItsMovesAndTappingOneWalksBehindAndPushesIt() {
		Room("Level1-1", ">]e...", "#.....", "#..c..", "#.....");
		Play("Level1-1");
		GameObject crate = GameObject.Find("Crate1");
		Program.TapObject("Crate1");
		// Tapping the crate highlights the cells it can be pushed to: (2, 5) and (3, 3) are among
		// them, (1, 1) is not.
		Assert.True(TileManager.GetTileAt(2, 5).IsSelected());
		Assert.True(TileManager.GetTileAt(3, 3).IsSelected());
		Assert.False(TileManager.GetTileAt(1, 1).IsSelected());
		Program.TapCell(2, 5);
		Until(() => At(crate, 2, 5) && InputStateManager.GetInstace().GetState() == InputState2.DEFAULT, 400);
		Assert.True(At(crate, 2, 5));
		// The player ends one column behind the crate, on the side it pushed from.
		Assert.True(At(Player, 2, 4));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ACratePushedOffAStepDrops() {
		Room("Level1-1", ">]e...", "#..C..", "#..^..");
		Play("Level1-1");
		GameObject crate = GameObject.Find("Crate1");
		Program.TapObject("Crate1");
		Program.TapCell(0, 3);
		// The wait ends only once the crate is at (0, 3) and back at height 0, which is after the
		// drop.
		Until(() => At(crate, 0, 3) && crate.transform.position.y == 0, 400);
		Assert.True(At(crate, 0, 3));
		Assert.Equal(0f, crate.transform.position.y);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ACrunchBoxPushedOntoACrateCrushesIt() {
		Room("Level1-1", ">]e...#", "#...cX^", "#....^^");
		Play("Level1-1");
		GameObject crate = GameObject.Find("Crate1"), crunch = GameObject.Find("CrunchBox1");
		Program.TapObject("CrunchBox1");
		Program.TapObject("Crate1");
		// The crunch box is tapped, then the crate as its target. The wait ends when the crate is
		// deactivated and the crunch box is on the ground at (1, 4).
		Until(() => !crate.active && crunch.transform.position.y == 0, 600);
		Assert.False(crate.active);
		Assert.True(At(crunch, 1, 4));
		Assert.Equal(0f, crunch.transform.position.y);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UndoPutsThePlayerAndTheCrateBack() {
		Room("Level1-1", ">]e...", "#.....", "#..c..", "#.....");
		Play("Level1-1");
		GameObject crate = GameObject.Find("Crate1");
		Program.TapObject("Crate1");
		Program.TapCell(2, 5);
		Until(() => At(crate, 2, 5) && InputStateManager.GetInstace().GetState() == InputState2.DEFAULT, 400);
		// The click at (32, 32) is taken as undo. One undo puts both the crate and the player
		// back.
		Program.Click(32, 32);
		Program.Frames(10);
		Assert.True(At(crate, 2, 3));
		Assert.True(At(Player, 2, 2));
		// The undo has finished within the ten frames.
		Assert.False(UndoManager.IsUndoing());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StandingOnTheSwitchSinksTheBarAndThePlayerWalksThrough() {
		Room("Level1-1", "#####", ">]es|..", "#####");
		Play("Level1-1");
		// Before the switch is pressed, a tap beyond the bar leaves the player at (1, 2).
		Program.TapCell(1, 6);
		Program.Frames(100);
		Assert.True(At(Player, 1, 2));
		// Standing on (1, 3) for 150 frames sinks the bar.
		Program.TapCell(1, 3);
		Program.Frames(150);
		// The same tap as before now reaches (1, 6).
		Program.TapCell(1, 6);
		Until(() => At(Player, 1, 6), 300);
		Assert.True(At(Player, 1, 6));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithEveryCrateOnAPlateThePlayerLeavesTheRoomIsWonAndTheNextLoadsAfterTheBox() {
		Room("Level1-2", ">]e...", "#..c..", "#..o.[<");
		Room("Level1-3", ">]e");
		Play("Level1-2");
		Program.TapObject("Crate1");
		Program.TapCell(2, 3);
		// Pushing the crate onto the plate wins the room, and the box opens with the player
		// standing at (2, 6).
		Until(MsgBoxRoomCleared.IsOpened, 1200);
		Assert.True(At(Player, 2, 6));
		// Room index 1 records a positive time left.
		Assert.True(GameState.GetTimeLeft(0, 0, 1) > 0);
		Program.Frames(60);
		// The last plain button drawn is taken to be Next.
		GUIRecord next = GUI.Drawn.FindLast(r => r.kind == "Button" && r.style == "button");
		Program.Click(next.rect.x + next.rect.width / 2, next.rect.y + next.rect.height / 2);
		Until(() => Application.loadedLevelName == "Level1-3", 600);
		Assert.Equal("Level1-3", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DraggingPansTheCameraAndSpaceSwitchesBetweenIsoAndTopView() {
		Room("Level1-1", "######", ">]e...", "#.....", "#.....", "#.....", "#.....");
		Play("Level1-1");
		Transform cam = Camera.main.transform;
		Vector3 before = cam.position;
		Program.Drag(512, 300, 512, 400, 10);
		// A downward drag of 100 pixels moves the camera more than 30 along both x and z.
		Assert.True(cam.position.x > before.x + 30 && cam.position.z > before.z + 30);
		CameraLimits limits = cam.GetComponent<CameraLimits>();
		// Space switches to a top view looking straight down and swaps the player sprite for its
		// top variant; a second Space restores both.
		Program.Key(KeyCode.Space);
		Assert.False(limits.IsIsoView());
		Assert.True(Vector3.Dot(cam.forward, Vector3.down) > 0.99f);
		Assert.NotNull(GameObject.Find("Player/dude-hd-top"));
		Assert.Null(GameObject.Find("Player/dude-hd"));
		Program.Key(KeyCode.Space);
		Assert.True(limits.IsIsoView());
		Assert.NotNull(GameObject.Find("Player/dude-hd"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void APinchZoomsTheRoomCameraWithinItsLimits() {
		Room("Level1-1", ">]e..");
		Play("Level1-1");
		float start = Camera.main.orthographicSize;
		// Pinching from 100 to 150 apart shrinks the size by exactly the 50-pixel growth. Pinching
		// from 100 to 900 would go far lower, so the size stops at half its starting value.
		Program.Pinch(512, 384, 100, 150, 10);
		Assert.Equal(start - 50, Camera.main.orthographicSize, 3);
		Program.Pinch(512, 384, 100, 900, 10);
		Assert.Equal(start * 0.5f, Camera.main.orthographicSize);
	}

	[Fact]
	public void OnASmallScreenThePlayerWearsTheSmallSprite() {
		Screen.width = 480; Screen.height = 320;
		Room("Level1-1", ">]e..");
		Play("Level1-1");
		ModuleSprite sprite = GameObject.Find("Player/dude-hd").GetComponent<ModuleSprite>();
		// At 480x320 the sprite uses the name dude, and its mesh is built.
		Assert.Equal("dude", sprite.spriteName);
		Assert.NotNull(sprite.GetComponent<MeshFilter>().sharedMesh);
	}

	/// <summary>Runs the dialogue box to its next objective: types the line out, goes on, and closes
	/// the objective's box.</summary>
	static void NextObjective() {
		Program.Frames(120);
		Program.Tap("InvisibleButton");
		Program.Frames(5);
		Program.Tap("InvisibleButton");
		Program.Frames(120);
		Program.Tap(Strings.Get(StringConsts.MENU_OK));
		Program.Frames(80);
	}

	/// <summary>
	/// Returns only the line the dialogue resumes at; the file name is discarded.
	/// </summary>
	static int ResumedAt() { string f; int line; HUDTexts.GetResumeInfo(out f, out line); return line; }

	[Fact]
	public void TheTutorialsObjectivesCompleteOnThePlayersActions() {
		Room("Level1-1", ">]e.p..", "#......", "#...h..", "#......", "#...o..", "#.....[<");
		Room("Level1-2", ">]e");
		Dialogue("Level1-1", "<string id='A' who='ZIP' value='Go.'/><objective id='OBJ_GO_TO_POS' goto='B'/>"
			+ "<string id='B' who='ZIP' value='Tap.'/><objective id='OBJ_TAP_ON_CRATE' goto='C'/>"
			+ "<string id='C' who='ZIP' value='Move.'/><objective id='OBJ_TAP_ON_SELS' goto='D'/>"
			+ "<string id='D' who='ZIP' value='Plate.'/><objective id='OBJ_MOVE_CRATE' goto='E'/>"
			+ "<string id='E' who='ZIP' value='Undo.'/><objective id='OBJ_UNDO' goto='F'/>"
			+ "<string id='F' who='ZIP' value='Again.'/><objective id='OBJ_COMPLETE_LEVEL'/>");
		Play("Level1-1");
		GameObject crate = GameObject.Find("Crate1");
		// No crate exists yet. It is looked up again only after the second objective's box.
		Assert.Null(crate);
		NextObjective();
		Program.TapCell(0, 4);
		Program.Frames(60);
		// Each completed objective moves the resume point to the line of the label its goto names.
		Assert.Equal(Dialog.GetLineNumAtLabel("B"), ResumedAt());
		NextObjective();
		crate = GameObject.Find("Crate1");
		Program.TapObject("Crate1");
		Assert.Equal(Dialog.GetLineNumAtLabel("C"), ResumedAt());
		NextObjective();
		// No crate is tapped here: a tap on (3, 4) moves Crate1, which is still selected from the
		// previous objective.
		Program.TapCell(3, 4);
		Program.Frames(150);
		Assert.True(At(crate, 3, 4));
		Assert.Equal(Dialog.GetLineNumAtLabel("D"), ResumedAt());
		NextObjective();
		Program.TapObject("Crate1");
		Program.TapCell(4, 4);
		Program.Frames(250);
		Assert.Equal(Dialog.GetLineNumAtLabel("E"), ResumedAt());
		NextObjective();
		// Undo takes the crate from (4, 4) back to (3, 4) and completes the undo objective.
		Program.Click(32, 32);
		Program.Frames(10);
		Assert.True(At(crate, 3, 4));
		Assert.Equal(Dialog.GetLineNumAtLabel("F"), ResumedAt());
		// The final line is typed out and passed with two taps, without the OK tap that
		// NextObjective adds.
		Program.Frames(120);
		Program.Tap("InvisibleButton");
		Program.Frames(5);
		Program.Tap("InvisibleButton");
		Program.Frames(60);
		Assert.Equal("OBJ_COMPLETE_LEVEL", ObjectiveManager.GetCurObjectiveName());
		// Pushing the crate to (4, 4) again wins the room, and Level1-2 loads.
		Program.TapObject("Crate1");
		Program.TapCell(4, 4);
		Until(() => Application.loadedLevelName == "Level1-2", 1500);
		Assert.Equal("Level1-2", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	// A dialogue started after one ended on a fully typed line types its first line again.
	[Fact]
	public void ADialogueStartedAfterOneEndedTypesItsFirstLine() {
		Room("Level1-1", ">]e..");
		Dialogue("Level1-1", "<string id='A' who='ZIP' value='Hello there.'/>");
		Play("Level1-1");
		Program.Frames(120);
		Program.Tap("InvisibleButton");
		Program.Frames(5);
		Program.Tap("InvisibleButton");
		Program.Frames(80);
		// The first dialogue has closed.
		Assert.False(HUDTexts.IsOpened());
		HUDTexts.StartDialogue("Level1-1");
		bool typing = false;
		// The assignment keeps the latest result. A label that is a non-empty proper prefix of the
		// 12-character line, such as "Hello", shows the line being typed from the start again.
		Until(() => typing = Array.Exists(Labels(), l => l.Length > 0 && l.Length < 12 && "Hello there.".StartsWith(l)), 300);
		Assert.True(typing);
		Assert.Empty(Engine.Errors);
	}

	// A dialogue script that another reader holds open still loads.
	[Fact]
	public void ADialogueFileThatAnotherReaderHoldsLoads() {
		Dialogue("Level1-1", "<string id='A' who='ZIP' value='Hi.'/>");
		string file = Path.Combine(_folder, "Strings", "Level1-1-en.xml");
		// File.OpenRead keeps the file open for reading while LoadFromFile reads it.
		using (File.OpenRead(file))
			Assert.True(Dialog.LoadFromFile(file));
		Assert.Equal("Hi.", Dialog.GetTxt(0));
	}

	[Fact]
	public void TheMoveTheCrateObjectiveHandsItsCrateToTheInput() {
		Room("Level1-1", ">]e..", "#.c..", "#....");
		Dialogue("Level1-1", "<string id='A' who='ZIP' value='Move.'/><objective id='OBJ_TAP_ON_SELS' goto='B'/>"
			+ "<string id='B' who='ZIP' value='Good.'/>");
		Play("Level1-1");
		NextObjective();
		// No crate is tapped: after the objective, a tap on (2, 2) alone pushes Crate1 there.
		Program.TapCell(2, 2);
		Program.Frames(150);
		Assert.True(At(GameObject.Find("Crate1"), 2, 2));
		Assert.Equal(Dialog.GetLineNumAtLabel("B"), ResumedAt());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnUnknownGotoLabelDoesNotRestartTheDialogue() {
		Room("Level1-1", ">]e..", "#.c..", "#....");
		// goto='Z' names no label, so after the objective the first line, Move., must not come
		// back.
		Dialogue("Level1-1", "<string id='A' who='ZIP' value='Move.'/><objective id='OBJ_TAP_ON_SELS' goto='Z'/>"
			+ "<string id='B' who='ZIP' value='Good.'/>");
		Play("Level1-1");
		NextObjective();
		Program.TapCell(2, 2);
		Program.Frames(150);
		Assert.DoesNotContain("Move.", Labels());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ARoomWithoutDialogueOpensTheExitAfterARoomWithOne() {
		Room("Level1-1", ">]e");
		// Level1-1's dialogue ends on an OBJ_COMPLETE_LEVEL objective, and Level1-2 has no
		// dialogue at all.
		Dialogue("Level1-1", "<string id='A' who='ZIP' value='Hi.'/><objective id='OBJ_COMPLETE_LEVEL' goto='A'/>");
		Room("Level1-2", ">]e...", "#..c..", "#..o.[<");
		Play("Level1-1");
		// Level1-2 is loaded directly from the first room, so the state left by the dialogue room
		// carries over.
		Application.LoadLevel("Level1-2");
		Program.Frames(300);
		Program.TapObject("Crate1");
		Program.TapCell(2, 3);
		Until(() => Opened("ExitDoor"), 600);
		Assert.True(Opened("ExitDoor"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ARoomWithoutAnEntranceDoorCanBeWon() {
		// The room has no entrance door, yet pushing the crate onto the plate still wins it and
		// loads Level1-2.
		Room("Level1-1", "e.....", "..c...", "..o.[<");
		Room("Level1-2", ">]e");
		Play("Level1-1");
		Program.TapObject("Crate1");
		Program.TapCell(2, 2);
		Until(() => Application.loadedLevelName == "Level1-2", 1200);
		Assert.Equal("Level1-2", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnUnreachablePushLeavesTheNextPushToEndBehindItsCrate() {
		Room("Level1-1", ">]ec..#...", "#.....#.c.", "#.....#...");
		Play("Level1-1");
		// Crate2's push to (1, 9) is unreachable and shows the error mark. The next push, of
		// Crate1, must still end with the player behind it at (0, 4).
		Program.TapObject("Crate2");
		Program.TapCell(1, 9);
		Assert.NotNull(GameObject.Find("markError"));
		GameObject crate = GameObject.Find("Crate1");
		Program.TapObject("Crate1");
		Program.TapCell(0, 5);
		Until(() => At(crate, 0, 5) && InputStateManager.GetInstace().GetState() == InputState2.DEFAULT, 400);
		// A further 100 frames check that nothing moves after the push.
		Program.Frames(100);
		Assert.True(At(crate, 0, 5));
		Assert.True(At(Player, 0, 4));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWalkCancelledBetweenTwoStepsLeavesTheNextWalkWhole() {
		Room("Level1-1", "..##", ".^e]>");
		Play("Level1-1");
		Program.TapCell(1, 0);
		Program.Frames(8);
		// The click at (900, 700), eight frames into the walk, cancels it, and the player stops on
		// (1, 1).
		Program.Click(900, 700);
		Until(() => InputStateManager.GetInstace().GetState() == InputState2.DEFAULT, 200);
		Assert.True(At(Player, 1, 1));
		Program.TapCell(0, 0);
		Until(() => At(Player, 0, 0) && InputStateManager.GetInstace().GetState() == InputState2.DEFAULT, 300);
		Assert.True(At(Player, 0, 0));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AMoveStartedWhenTheLastEndsReportsItsOwnEndEvenOnAnEmptyPath() {
		Room("Level1-1", ">]e..");
		Play("Level1-1");
		PlayerMover mover = Player.GetComponent<PlayerMover>();
		bool ended = false;
		// MovePlayerTo's callback starts a second move with an empty path. That move's own end
		// callback must still fire, and the player stays at (0, 4).
		Assert.True(TileManager.MovePlayerTo(TileManager.GetWorldPosAtRowCol(0, 4), s => mover.MoveTo(new Vector3[0], t => ended = true)));
		Until(() => ended, 200);
		Assert.True(ended);
		Assert.True(At(Player, 0, 4));
		Assert.Empty(Engine.Errors);
	}
}
