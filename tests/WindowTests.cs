using MiroRix.UI;
using UnityEngine;
using Xunit;

public class WindowTests {
    public class PlainWindow : Window {
        public int focusLost;
        public int focusGained;
        public bool isClosed;

        public override void LoseFocus() {
            focusLost++;
        }

        public override void GainFocus() {
            focusGained++;
        }

        public void CloseFromInside() {
            CloseSelf();
        }
    }

    public class OverlayWindow : PlainWindow {
    }

    readonly WindowManager manager = new GameObject("WindowManager").AddComponent<WindowManager>();
    readonly Transform holder = new GameObject("WindowHolder").transform;

    public WindowTests() {
        manager.windowHolder = holder;
    }

    void RunFrames() {
        // Runs frames until no coroutine is left, without waiting between frames.
        while (Host.NextFrame()) {
        }
    }

    // Opens a window and, over it, an overlay; each notes when it is closed.
    (PlainWindow, OverlayWindow) OpenTwo() {
        manager.OpenWindow<PlainWindow>();
        RunFrames();
        manager.OpenWindowOverlay<OverlayWindow>();
        RunFrames();
        PlainWindow lower = manager.FindWindow<PlainWindow>();
        OverlayWindow upper = manager.FindWindow<OverlayWindow>();
        // The close functions set the flags the tests check to see that each window was closed.
        lower.SetCloseFunc(() => lower.isClosed = true);
        upper.SetCloseFunc(() => upper.isClosed = true);
        return (lower, upper);
    }

    [Fact]
    public void OpeningAWindowClosesTheCurrentOne() {
        Window opened = null;
        manager.OnWindowOpen += window => opened = window;

        manager.OpenWindow<PlainWindow>();
        RunFrames();

        Assert.IsType<PlainWindow>(opened);
        Assert.Same(opened, manager.GetCurrentWindow());
        Assert.Same(holder, opened.transform.parent);
        Assert.Equal(WindowManager.State.IDLE, manager.state);
        // OpenWindow, unlike the overlay form, replaces the current window, leaving one window and
        // one child under the holder.
        manager.OpenWindow<OverlayWindow>();
        RunFrames();
        Assert.IsType<OverlayWindow>(Assert.Single(manager.GetCurrentWindows()));
        Assert.Equal(1, holder.childCount);
    }

    [Fact]
    public void OverlayTakesFocusAndGivesItBackWhenClosed() {
        bool isAllClosed = false;
        manager.OnAllWindowsClosed += () => isAllClosed = true;

        (PlainWindow lower, OverlayWindow upper) = OpenTwo();

        // The overlay takes focus from the lower window once.
        Assert.Equal(1, lower.focusLost);
        Assert.Equal(new Window[] { lower, upper }, manager.GetCurrentWindows());
        // CloseSelf closes the overlay from inside. The lower window then regains focus and is
        // current again, and OnAllWindowsClosed has not fired yet.
        upper.CloseFromInside();
        RunFrames();
        Assert.True(upper.isClosed);
        Assert.Null(upper.transform.parent);
        Assert.Equal(1, lower.focusGained);
        Assert.Same(lower, manager.GetCurrentWindow());
        Assert.False(isAllClosed);
        manager.CloseWindow();
        RunFrames();
        Assert.True(lower.isClosed);
        Assert.True(isAllClosed);
        // Closing the last window fires OnAllWindowsClosed and leaves the manager EMPTY.
        Assert.Equal(WindowManager.State.EMPTY, manager.state);
    }

    [Fact]
    public void CloseAllWindowsClosesEveryWindow() {
        (PlainWindow lower, OverlayWindow upper) = OpenTwo();

        manager.CloseAllWindows();
        RunFrames();

        Assert.True(lower.isClosed && upper.isClosed);
        Assert.Empty(manager.GetCurrentWindows());
        // Closed windows are taken off the holder.
        Assert.Equal(0, holder.childCount);
    }

    [Fact]
    public void ClosingTheLowerWindowLeavesTheOverlayOpen() {
        (PlainWindow lower, OverlayWindow upper) = OpenTwo();

        // Closing by reference closes the lower window even though it is not on top.
        manager.CloseWindow(lower);
        RunFrames();

        Assert.True(lower.isClosed);
        Assert.Null(lower.transform.parent);
        Assert.False(upper.isClosed);
        Assert.Same(holder, upper.transform.parent);
        Assert.Same(upper, manager.GetCurrentWindow());
    }
}
