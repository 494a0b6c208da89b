/*
 * Tests the touch layer on its own. Gestures turns fed touches into swipes and taps, LayerManager
 * routes touches to buttons on layers, and UI.CalcRect places a rect inside its parent by
 * alignment. Feed hands one touch with an id, position and phase to a Gestures, so each test
 * scripts a whole touch sequence by hand. Only the held-too-long case runs game frames, which it
 * does between that touch's begin and end.
 */
using System.Collections.Generic;
using System.Linq;
using ui;
using UnityEngine;
using Xunit;
using Touch = ui.Touch;

[Collection("game")]
public class UiTests
{
    readonly GameFixture m_game;

    public UiTests(GameFixture game)
    {
        m_game = game;
    }

    static void Feed(Gestures g, int id, int x, int y, Touch.Phase phase)
    {
        g.AddTouch(new Touch { id = id, x = x, y = y, phase = phase });
    }

    [Fact]
    public void GesturesTurnTouchesIntoSwipesAndTaps()
    {
        Gestures g = new Gestures(0.1f, 0.02f, 0.3f);
        Feed(g, 0, 100, 300, Touch.Phase.Begin);
        // Touch 0 moves 150 right and 10 down, giving a right swipe that starts at x 100. Touch 1
        // moves only 5 and becomes a tap at x 500.
        Feed(g, 0, 160, 305, Touch.Phase.Move);
        Feed(g, 0, 250, 310, Touch.Phase.Move);
        Feed(g, 0, 250, 310, Touch.Phase.End);
        Feed(g, 1, 500, 500, Touch.Phase.Begin);
        Feed(g, 1, 505, 500, Touch.Phase.End);

        Assert.Equal(new[] { Gestures.Swipe.Type.Right }, g.Swipes.Select(s => s.type));
        Assert.Equal(100, g.Swipes[0].originX);
        Assert.Equal(new[] { 500 }, g.Taps.Select(t => t.x));
        g.ClearGestures();
        Assert.Empty(g.Swipes);
        Assert.Empty(g.Taps);
    }

    [Fact]
    public void GesturesRules()
    {
        Gestures g = new Gestures(0.1f, 0.02f, 0.3f);
        // Up without any move, a swipe wins over a tap, and one touch gives one swipe.
        Feed(g, 0, 300, 300, Touch.Phase.Begin);
        // Touch 0 goes from y 300 to 100 with no move phase and still gives Up. Touch 1 moves down
        // 200 and then left 200 but yields one Down swipe, so the first direction decides.
        Feed(g, 0, 300, 100, Touch.Phase.End);
        Feed(g, 1, 300, 300, Touch.Phase.Begin);
        Feed(g, 1, 300, 500, Touch.Phase.Move);
        Feed(g, 1, 100, 500, Touch.Phase.Move);
        Feed(g, 1, 100, 500, Touch.Phase.End);
        Assert.Equal(new[] { Gestures.Swipe.Type.Up, Gestures.Swipe.Type.Down }, g.Swipes.Select(s => s.type));
        Assert.Empty(g.Taps);

        // Too far, aborted, held too long: no tap.
        Feed(g, 2, 300, 300, Touch.Phase.Begin);
        // A 50-pixel move is too far for a tap but gives no swipe either, since only the two
        // earlier swipes remain at the end.
        Feed(g, 2, 350, 300, Touch.Phase.End);
        Feed(g, 3, 300, 300, Touch.Phase.Begin);
        Feed(g, 3, 300, 300, Touch.Phase.Abort);
        Feed(g, 4, 300, 300, Touch.Phase.Begin);
        // Fifteen frames between begin and end make touch 4 a hold rather than a tap.
        m_game.RunFrames(15);
        Feed(g, 4, 300, 300, Touch.Phase.End);
        // Touch 9 only begins, and a touch that is still open yields no tap.
        Feed(g, 9, 300, 300, Touch.Phase.Begin);
        Assert.Empty(g.Taps);
        Assert.Equal(2, g.Swipes.Length);
    }

    [Fact]
    public void TouchesGoToTheTopmostLayerAndTapsNeedToEndInside()
    {
        // Every button is 100 by 100 at the origin except top's, which sits at x 200. So a touch
        // at x 50 lies over bottom and middle but not top.
        DRStyle_Image style = new GameObject("style").AddComponent<DRStyle_Image>();
        style._Width = 100;
        style._Height = 100;
        TextButton.InspectorParams2 p = new TextButton.InspectorParams2 { _Image = style };
        LayerManager manager = new LayerManager();
        Layer bottom = manager.CreateLayer("bottom", Renderer2D.RenderLayer.Layer0);
        Layer top = manager.CreateLayer("top", Renderer2D.RenderLayer.Layer2);
        // Middle is created last, so its place above bottom comes from its render layer, not from
        // the creation order.
        Layer middle = manager.CreateLayer("middle", Renderer2D.RenderLayer.Layer1);
        bottom.CreateButton(p, new ui.Event("bottom"));
        middle.CreateButton(p, new ui.Event("middle"));
        top.CreateButton(new TextButton.InspectorParams2 { _Image = style, _Position = new InspectorPos { _X = 200 } }, new ui.Event("top"));

        List<string> fired = new List<string>();
        void Tap(int x0, int x1)
        {
            manager.OnTouchBegin(0, x0, 50, 0);
            manager.OnTouchEnd(0, x1, 50, 0);
            fired.AddRange(manager.events.Select(e => e.name));
            manager.ClearEvents();
        }

        // In order: middle wins over bottom; ending at 150 is outside, so nothing fires; with
        // middle disabled, bottom gets the tap; invisible bottom gets nothing; top fires at 250;
        // destroyed top gets nothing.
        Tap(50, 50);
        Tap(50, 150);
        middle.enabled = false;
        Tap(50, 50);
        bottom.visible = false;
        Tap(50, 50);
        Tap(250, 250);
        manager.DestroyLayer("top");
        Tap(250, 250);
        manager.Destroy();
        Assert.Equal(new[] { "middle", "bottom", "top" }, fired);
    }

    [Fact]
    public void CalcRectPlacesByAnchorAndPivot()
    {
        Rect parent = new Rect(0, 0, 1024, 768);
        // Right and bottom anchors measure from the far edges: 1024 − 100 − 20 = 904 and 768 − 100
        // − 10 = 658.
        Assert.Equal(new Rect(904, 658, 100, 100), UI.CalcRect(new Rect(-20, -10, 100, 100), HAlign.Right, VAlign.Bottom, SizeScale.NoScale, parent));
        // Center_C centres the rect horizontally, 512 − 50 = 462, while Center_T puts its top at
        // the parent's centre, 384.
        Assert.Equal(new Rect(462, 384, 100, 100), UI.CalcRect(new Rect(0, 0, 100, 100), HAlign.Center_C, VAlign.Center_T, SizeScale.NoScale, parent));
        // Left_C and Top_B pivot on the rect's centre and bottom, which places it at −50 and −100.
        Assert.Equal(new Rect(-50, -100, 100, 100), UI.CalcRect(new Rect(0, 0, 100, 100), HAlign.Left_C, VAlign.Top_B, SizeScale.NoScale, parent));
    }
}
