/*
 * Tests of the GUI3D widgets: each test builds objects inside Host.Build, drives a simulated
 * pointer one frame at a time with Host.SetPointer and Host.Frame, and asserts on callback order,
 * slider progress, option checking, popup easing, bitmap-font layout and the strings table. Gui
 * nests a panel under a manager, so items reach events only through that chain, and Item gives
 * each widget a 100 x 40 screen-pixel box. With that box, (420, 250) lands on an item centred at
 * (400, 240) and (600, 240) misses it. Host state is shared, and GameTest resets it for each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class GUI3DTests : GameTest
{
	/// <summary>
	/// Records each callback's name in call order, so a test can compare the whole sequence at
	/// once.
	/// </summary>
	class Probe : GUI3DButton
	{
		public List<string> Events = new List<string>();
		public override void OnMouseOver() { Events.Add("Over"); }
		public override void OnMouseOut() { Events.Add("Out"); }
		public override void OnPress(Vector3 position) { Events.Add("Press"); }
		public override void OnClick(Vector3 position) { Events.Add("Click"); }
		public override void OnRelease() { Events.Add("Release"); }
	}

	/// <summary>
	/// Keeps the checkbox last handed to OnOptionChanged, so a test can see which one the option
	/// reported.
	/// </summary>
	class Avatars : GUI3DOption
	{
		public GUI3DCheckbox Changed;
		protected override void OnOptionChanged(GUI3DCheckbox current) { Changed = current; }
	}

	GUI3DManager manager;
	GUI3DPanel panel;

	// A manager holding a panel; items adds what the panel holds.
	void Gui(Action<Transform> items)
	{
		Host.Build(() =>
		{
			manager = Make<GUI3DManager>("GUI");
			panel = Make<GUI3DPanel>("Panel");
			panel.transform.parent = manager.transform;
			items(panel.transform);
		});
	}

	// A T of 100 x 40 pixels centred at (x, y).
	static T Item<T>(Transform parent, float x, float y) where T : Component
	{
		T item = Make<T>(typeof(T).Name);
		item.transform.parent = parent;
		item.transform.position = new Vector3(x, y, 0f);
		item.transform.localScale = new Vector3(100f, 40f, 1f);
		return item;
	}

	/// <summary>
	/// Each call is exactly one frame. Tap is one frame held down, then one frame lifted.
	/// </summary>
	static void Pointer(float x, float y, bool down) { Host.SetPointer(new Vector2(x, y), down); Host.Frame(); }
	static void Tap(float x, float y) { Pointer(x, y, true); Pointer(x, y, false); }

	[Fact]
	public void AButtonOnAPanelUnderAManagerGetsOverPressesClickReleaseInOrder()
	{
		Probe button = null;
		Gui(p => button = Item<Probe>(p, 400f, 240f));
		// Press, then hold while moving inside the box, then lift. The expected sequence shows
		// Press is raised on every held frame, Click and Release on the lift, and Out once the
		// pointer is up.
		Pointer(420f, 250f, true);
		Pointer(430f, 250f, true);
		Pointer(430f, 250f, false);
		Assert.Equal(new[] { "Over", "Press", "Press", "Click", "Release", "Out" }, button.Events);
	}

	[Fact]
	public void NoClickOrReleaseWithTheManagerOrPanelOffALiftOutsideOrAPressTheManagerDropped()
	{
		Probe button = null;
		Gui(p => button = Item<Probe>(p, 400f, 240f));
		// The same tap is made with the manager's CheckEvents off and then with the panel's off;
		// neither tap may produce any event.
		manager.CheckEvents = false;
		Tap(400f, 240f);
		manager.CheckEvents = true;
		panel.CheckEvents = false;
		Tap(400f, 240f);
		Assert.Empty(button.Events);
		panel.CheckEvents = true;
		Pointer(400f, 240f, true);
		// Dragging outside the box before lifting must end with Out and no Click or Release.
		Pointer(600f, 240f, true);
		Pointer(600f, 240f, false);
		Assert.Equal(new[] { "Over", "Press", "Out" }, button.Events);
		button.Events.Clear();
		// As LoadSlotButton's hold does: the manager is switched off during the press and on again before the lift.
		Pointer(400f, 240f, true);
		manager.CheckEvents = false;
		Pointer(400f, 240f, true);
		manager.CheckEvents = true;
		Pointer(400f, 240f, true);
		Pointer(400f, 240f, false);
		// The press made before the manager was switched off still gives no Click or Release once
		// it is back on.
		Assert.Equal(new[] { "Over", "Press", "Out" }, button.Events);
	}

	[Fact]
	public void PressingASliderSetsProgressAndLightsThatShareOfItsSegments()
	{
		GUI3DSlider slider = null;
		Gui(p => slider = Item<GUI3DSlider>(p, 400f, 240f));
		slider.SegmentsCount = 10;
		// The slider spans x 350 to 450, so x 380 is 30 of its 100 pixels, which is progress 30.
		// That matches the lit edge at -0.5 + 0.3 = -0.2 in the mesh's local units.
		Pointer(380f, 240f, true);
		Assert.Equal(30, slider.Progress);
		Assert.Equal(-0.2f, slider.GetComponent<MeshFilter>().mesh.vertices[1].x, 4);
		// At 98 pixels in, near the right edge, the test expects the full 100.
		Pointer(448f, 240f, true);
		Assert.Equal(100, slider.Progress);
	}

	[Fact]
	public void ClickingAnAvatarCheckboxOfAnOptionChecksItAloneAndReportsIt()
	{
		Avatars option = null;
		AvatarCheckbox fred = null, dummy = null;
		Gui(p =>
		{
			option = Make<Avatars>("Avatars");
			option.transform.parent = p;
			fred = Item<AvatarCheckbox>(option.transform, 400f, 240f);
			dummy = Item<AvatarCheckbox>(option.transform, 400f, 100f);
			// The other box starts checked, so the tap on the first one must uncheck it. A second
			// tap shows that a checked box stays checked.
			dummy.Checked = true;
		});
		Tap(400f, 240f);
		Assert.Same(fred, option.Changed);
		Assert.True(fred.Checked);
		Assert.False(dummy.Checked);
		Tap(400f, 240f);
		Assert.True(fred.Checked);
	}

	[Fact]
	public void APopupEasesInShowsAndUnlockPopupEasesItOutOfSightAfterItsWait()
	{
		GUI3DPanel popup = null;
		GUI3DObject text = null;
		Host.Build(() =>
		{
			popup = Make<GUI3DPanel>("UnlockNormalPopup");
			popup.Visible = false;
			// WaitTime sets how long the popup stays shown before UnlockPopup eases it out.
			popup.gameObject.AddComponent<UnlockPopup>().WaitTime = 1f;
			text = Make<GUI3DObject>("Text");
			text.transform.parent = popup.transform;
		});
		// While the popup is hidden, its child's renderer is off. Starting the ease-in turns it on
		// and grows the scale from below 1.
		Host.Frame();
		Assert.False(text.renderer.enabled);
		popup.StartEaseIn();
		Host.Frame();
		Assert.True(popup.IsEasingIn);
		Assert.True(text.renderer.enabled);
		Assert.True(popup.transform.localScale.x < 1f);
		Assert.True(Host.RunUntil(() => popup.IsShowing, 20));
		Assert.Equal(1f, popup.transform.localScale.x);
		Assert.True(Host.RunUntil(() => popup.IsEasingOut, 40));
		Assert.True(Host.RunUntil(() => !popup.IsEasingOut, 20));
		Assert.False(popup.IsShowing);
		Assert.False(text.renderer.enabled);
	}

	[Fact]
	public void ABMFontDescriptorIsReadWholeAndABLaidOutAsTwoGlyphQuadsAtItsAdvances()
	{
		// TestFont.fnt is read from the test binaries' folder, and the same text is reused as the
		// label's Font asset.
		string xml = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "TestFont.fnt"));
		BmFont.FontFile font = (BmFont.FontFile)new XmlSerializer(typeof(BmFont.FontFile)).Deserialize(new StringReader(xml));
		Assert.Equal("Test", font.Info.Face);
		Assert.Equal(28, font.Common.Base);
		Assert.Equal("Test_0.png", font.Pages[0].File);
		Assert.Equal(new[] { 22, 20 }, font.Chars.Select(c => c.XAdvance));
		Assert.Equal(-3, font.Kernings[0].Amount);
		GUI3DText label = null;
		Host.Build(() =>
		{
			label = Make<GUI3DText>("Label");
			label.Font = new TextAsset { text = xml };
		});
		label.Text = "AB";
		Mesh mesh = label.GetComponent<MeshFilter>().mesh;
		// A from its xoffset 1, B from A's advance 22, kerned by -3, plus its xoffset 2; tops at base 28 - yoffset 4.
		Assert.Equal(new[] { 1f, 21f, 1f, 21f, 21f, 39f, 21f, 39f }, mesh.vertices.Select(v => v.x));
		Assert.Equal(new[] { 0f, 0f, 24f, 24f }, mesh.vertices.Take(4).Select(v => v.y));
		Assert.Equal(20f / 128f, mesh.uv[1].x, 4);
		// Two glyph quads at six indices each.
		Assert.Equal(12, mesh.triangles.Length);
	}

	[Fact]
	public void OpenStringsFileWritesTheLabelsTableAndStartPutsItsTextsOnThemByTextId()
	{
		XMLParser parser = null;
		GUI3DText title = null, own = null;
		Host.Build(() =>
		{
			parser = Make<XMLParser>("XMLParser");
			parser.currentScene = "MainMenu_Android";
			title = Make<GUI3DText>("Title");
			title.Text = "Play";
			own = Make<GUI3DText>("Own");
			own.Text = "Mine";
			own.UseCustomXML = true;
		});
		// Writes the scene's strings file and gives each text its object's name as TextId. Texts
		// with UseCustomXML are left out of the file.
		parser.OpenStringsFile();
		string file = Path.Combine(Application.dataPath, "Resources", "MainMenu_Android-en.txt");
		Assert.Equal("Title", title.TextId);
		Assert.DoesNotContain("Mine", File.ReadAllText(file));
		// Edits the written file so the next frame's Start shows the changed string, while the
		// custom text keeps its own.
		File.WriteAllText(file, File.ReadAllText(file).Replace(">Play<", ">Jugar<"));
		own.TextId = "Title";
		Host.Frame();
		Assert.Equal("Jugar", title.Text);
		Assert.Equal("Mine", own.Text);
	}
}
