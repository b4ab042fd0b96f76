/*
 * Checks the two string tables, the shadowed label drawing and the Aurora sprite text parser. The
 * constructor resets the engine and loads the English table. Each sprite test writes a sprite's
 * text form into a new temp folder and adds that folder to the Resources search folders. It then
 * parses the sprite by a .sprite path, which the parser resolves to the .txt file just written.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StringsTests {
	public StringsTests() {
		Engine.Reset();
		ConfigParams.language = "en";
		Strings.LoadFromResources("Strings/strings-en");
	}

	[Fact]
	public void BothTablesHaveATextForEveryMember() {
		// Holds each English text at its member's int value, to compare once Spanish has loaded.
		string[] en = new string[Enum.GetValues(typeof(StringConsts)).Length];
		foreach (string lang in new[] { "en", "es" }) {
			Strings.LoadFromResources("Strings/strings-" + lang);
			foreach (StringConsts id in Enum.GetValues(typeof(StringConsts))) {
				string s = Strings.Get(id);
				Assert.False(string.IsNullOrEmpty(s), lang + ": no text for " + id);
				// A literal backslash-n would be an escape left unconverted in the table text.
				Assert.DoesNotContain("\\n", s);
				if (lang == "en") en[(int)id] = s;
			}
		}
		// Spanish loads last, so MENU_PLAY differing from its saved English text shows that the
		// second load replaced the table.
		Assert.NotEqual(en[(int)StringConsts.MENU_PLAY], Strings.Get(StringConsts.MENU_PLAY));
	}

	[Fact]
	public void LabelWithBackStyleDrawsShadowThenText() {
		GUIStyle text = new GUIStyle { name = "menuItem" }, back = new GUIStyle { name = "menuItemBkg" };
		StringUtil.DrawLabel(new Rect(10, 20, 200, 30), StringConsts.MENU_PLAY, text, back);
		Assert.Equal(2, GUI.Drawn.Count);
		Assert.Equal("menuItemBkg", GUI.Drawn[0].style);
		// The back style is drawn first, one pixel right and down, from (10,20) to (11,21), so the
		// text lands over its shadow.
		Assert.Equal(new Rect(11, 21, 200, 30), GUI.Drawn[0].rect);
		Assert.Equal("menuItem", GUI.Drawn[1].style);
		Assert.Equal(new Rect(10, 20, 200, 30), GUI.Drawn[1].rect);
		Assert.All(GUI.Drawn, r => Assert.Equal(Strings.Get(StringConsts.MENU_PLAY), r.text));
	}

	[Fact]
	public void AuroraSpriteTextGivesFramesAndAnims() {
		// A unique folder per run, so no file from an earlier run is read.
		string dir = Path.Combine(Path.GetTempPath(), "sprites-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Sprites"));
		// This file uses CRLF line ends and the next test uses LF, so the parser is checked on
		// both.
		File.WriteAllText(Path.Combine(dir, "Sprites", "crate.txt"), string.Join("\r\n", new[] {
			"/*SPRITE*/ // 0", "{",
			"\t// Images: 1", "\t// Modules: 2", "\t// Frames: 1", "\t// Anims: 1",
			"\tIMAGE 0x0000 \"crate.png\" TRANSP 0xFFFF00FF",
			"\tMODULES", "\t{",
			"\t\tMD 0x1000 MD_IMAGE 0 0 0 16 16 \"top\"",
			"\t\tMD 0x1001 MD_IMAGE 0 16 0 16 16 \"side\"",
			"\t}",
			"\tFRAME \"crate\" // Index = 0, FModules = 2", "\t{",
			"\t\t0x2000", "\t\tFM 0x1000 0 0", "\t\tFM 0x1001 4 8 +FLIP_X", "\t}",
			"\tANIM \"idle\" // Index = 0, AFrames = 1", "\t{",
			"\t\t0x3000", "\t\tAF 0x2000 5 0 0", "\t}",
			"}", "" }));
		Resources.Folders.Add(dir);

		ModuleSpriteEntity mse = AuroraSpriteParser.FromFile("Sprites/crate.sprite");

		ModuleSpriteEntity.Frame frame = mse.GetFrameByIndex(0);
		// Ids keep their hex values from the text: the FRAME's first line is 0x2000 and the ANIM's
		// is 0x3000.
		Assert.Equal(0x2000, frame.Id);
		Assert.Equal(2, frame.ModuleList.Length);
		// The FM line names module 0x1001, which the parser turns into its list index 1, and
		// +FLIP_X becomes the FlipX flag.
		Assert.Equal(1, frame.ModuleList[1].ModuleIndex);
		Assert.Equal(4, frame.ModuleList[1].Ox);
		Assert.Equal(8, frame.ModuleList[1].Oy);
		Assert.Equal(ModuleSpriteEntity.TransformFlag.FlipX, frame.ModuleList[1].Flags);
		ModuleSpriteEntity.Anim anim = mse.GetAnimByName("idle");
		Assert.Equal(0x3000, anim.Id);
		// AF 0x2000 5 0 0 gives frame id 0x2000, mapped to frame index 0, shown for time 5.
		Assert.Equal(0, anim.FrameList[0].FrameIndex);
		Assert.Equal(5, anim.FrameList[0].Time);
	}

	// An image missing from the material dictionary keeps its slot, and a size-only module has no
	// image, so meshes build around it.
	[Fact]
	public void AuroraSpriteImagesKeepTheirNumbersAndSizeOnlyModulesBuild() {
		string dir = Path.Combine(Path.GetTempPath(), "sprites-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Sprites"));
		File.WriteAllText(Path.Combine(dir, "Sprites", "pair.txt"), string.Join("\n", new[] {
			"/*SPRITE*/", "\t// Images: 2", "\t// Modules: 2", "\t// Frames: 1", "\t// Anims: 0",
			"IMAGE 0x0000 \"gone.png\" TRANSP 0x00FF00FF", "IMAGE 0x0001 \"pair.png\" TRANSP 0x00FF00FF",
			"MODULES", "{", "MD 0x1000 MD_IMAGE 1 0 0 16 16 \"body\"", "MD 0x1001 MD_RECT 0 8 8 \"area\"", "}",
			"FRAME \"f\" // Index = 0, FModules = 2", "{", "0x2000", "FM 0x1000 0 0", "FM 0x1001 0 0", "}" }));
		Resources.Folders.Add(dir);
		MaterialDictionary dic = new GameObject("AuroraSpriteManager").AddComponent<MaterialDictionary>();
		// Only one material, textured "pair", is offered. Image 0 finds none and stays null in its
		// slot, so pair.png keeps slot 1 and does not shift down.
		dic.spriteMat = new[] { Material.Placeholder("pair") };
		dic.spriteMat[0].mainTexture = Texture.Placeholder("pair");

		ModuleSpriteEntity mse = AuroraSpriteParser.FromFile("Sprites/pair.sprite");

		Assert.Null(mse.GetTexture(0));
		Assert.Equal("pair", mse.GetTexture(1).name);
		mse.GenerateMeshes();
		// Eight vertices for the frame's two modules show that building did not stop at the
		// MD_RECT module, which has no image.
		Assert.Equal(8, mse.GetMeshOfFrame(0).vertices.Length);
	}
}
