using System.Collections.Generic;
using Dravotec.UI;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The legacy IMGUI toolkit: a button bar lays out its sections' buttons side by side, and a click on a button runs that button's action.</summary>
public class ButtonBarTests : TestScene
{
    /// <summary>A caller that shows a toolbar along the bottom of the screen, as an IMGUI screen does.</summary>
    class Toolbar : MonoBehaviour
    {
        public ButtonBar bar;
        public Rect area;

        void Update() { bar.Update(); }

        void OnGUI() { bar.Draw(area); }
    }

    [Fact]
    public void AClickOnTheLastButtonOfAnExactFitSectionRunsOnlyItsAction()
    {
        List<string> pressed = new List<string>();
        ButtonBar bar = new ButtonBar();
        ButtonBarSection tools = new ButtonBarSection(ButtonBarSectionButtonAlignments.EXACT_FIT) { ButtonMarginFraction = 0.01f, ButtonPaddingFraction = 0.05f };
        ButtonBarSection options = new ButtonBarSection(ButtonBarSectionButtonAlignments.STRETCH_ALIGN_LEFT) { ButtonMarginFraction = 0.01f, ButtonPaddingFraction = 0.05f };
        foreach (string name in new[] { "Map", "Journal", "Inventory" })
            tools.AddButton(new Dravotec.UI.Button(new StaticString(name), null, null, null, 0.1f, 0.1f, false, button => pressed.Add(button.Text.Text)));
        options.AddButton(new Dravotec.UI.Button(new StaticString("Options"), null, null, null, 0.1f, 0.1f, false, button => pressed.Add(button.Text.Text)));
        bar.AddSection(tools);
        bar.AddSection(options);
        Place<Toolbar>("Toolbar", toolbar => { toolbar.bar = bar; toolbar.area = new Rect(0, 900, 1920, 180); });

        // A button is 108 px square, with 10.8 px margins and 54 px between buttons: the tools buttons span x 21.6 to 129.6,
        // 205.2 to 313.2 and 388.8 to 496.8 px.
        Host.Click(new Vector2(490, 1080 - 950));
        Host.Step(3);
        Assert.Equal(new[] { "Inventory" }, pressed);
        Assert.True(tools.DrawArea.xMax <= options.DrawArea.xMin);

        Host.Click(new Vector2(300, 1080 - 950));
        Host.Step(3);
        Assert.Equal(new[] { "Inventory", "Journal" }, pressed);
    }
}
