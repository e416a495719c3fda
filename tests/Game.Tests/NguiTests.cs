using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's screen pieces that rest on the widgets: clicks, blinking, grid layout and scrolling.</summary>
    public class NguiTests
    {
        /// <summary>A window that records the messages its buttons send it.</summary>
        class Window : MonoBehaviour
        {
            public List<object> got = new List<object>();
            /// <summary>
            /// The buttons reach these private methods by name, so renaming them breaks the
            /// messages without a compile error.
            /// </summary>
            void OnOk(GameObject button) { got.Add(button); }
            void OnTriggerShot(object[] args) { got.Add(args); }
        }

        static Window NewWindow()
        {
            return new GameObject("Window").AddComponent<Window>();
        }

        [Fact]
        public void MsgBoxButtonClickCallsItsFunctionOnTheTargetUntilHidden()
        {
            Host.Reset();
            var go = new GameObject("Btn_Ok");
            var box = go.AddComponent<MsgBoxBtn>();
            box.btn = go.AddComponent<UIButtonMessage>();
            box.btnLabel = go.AddComponent<UILabel>();
            var window = NewWindow();

            box.setBtn("OK", window.gameObject, "OnOk");
            UICamera.Click(go);

            Assert.Equal("OK", box.btnLabel.text);
            Assert.Equal(new object[] { go }, window.got);

            // Once the box is hidden, a click reaches nothing and got keeps its one entry.
            box.SetActive(false);
            UICamera.Click(go);
            Assert.Single(window.got);
        }

        [Fact]
        public void ButtonTriggerSendsOnceUntilRearmed()
        {
            Host.Reset();
            var go = new GameObject("Btn_Shot");
            var trigger = go.AddComponent<ButtonTrigger>();
            var window = NewWindow();
            trigger.target = window.gameObject;
            trigger.param = "slot1";

            // Two clicks in a row send only once. After setTrigger(false) a click sends again.
            UICamera.Click(go);
            UICamera.Click(go);
            Assert.Single(window.got);
            // The message carries the clicked button first, then param.
            Assert.Equal(new object[] { go, "slot1" }, (object[])window.got[0]);

            trigger.setTrigger(false);
            UICamera.Click(go);
            Assert.Equal(2, window.got.Count);
        }

        [Fact]
        public void BlinkSpriteFadesOutThenInUntilStopped()
        {
            Host.Reset();
            var go = new GameObject("Blink");
            var sprite = go.AddComponent<UISprite>();
            var blink = go.AddComponent<BlinkSprite>();
            Assert.False(sprite.enabled);

            blink.blinkStart();
            Host.Run(0.1f);
            // Over the first 0.1 s alpha falls into 0.3–0.7. At 0.25 s it is low, and by 0.3 s it
            // is rising again.
            Assert.InRange(sprite.alpha, 0.3f, 0.7f);
            Host.Run(0.15f);
            float low = sprite.alpha;
            Host.Run(0.05f);
            Assert.True(sprite.alpha > low);

            // After blinkStop alpha stays where it stopped, even over half a second of frames.
            blink.blinkStop();
            float stopped = sprite.alpha;
            Host.Run(0.5f);
            Assert.Equal(stopped, sprite.alpha);
        }

        [Fact]
        public void ScrollToAnItemOfARepositionedGridSkipsHiddenRows()
        {
            Host.Reset();
            var grid = new GameObject("UIGrid").AddComponent<UIGrid>();
            grid.arrangement = UIGrid.Arrangement.Vertical;
            grid.cellHeight = 100;
            for (int i = 0; i < 5; i++) new GameObject("Item" + i).transform.parent = grid.transform;
            // The first frame lays out all five items, so the second layout is the one under test.
            Host.Frame();

            grid.GetChild(1).gameObject.SetActive(false);
            // Enabling the grid again makes it lay out once more, this time without the hidden
            // Item1.
            grid.enabled = true;
            Host.Frame();

            var view = new GameObject("ScrollView").AddComponent<UIScrollView>();
            view.movement = UIScrollView.Movement.Vertical;
            view.verticalScrollBar = new GameObject("ScrollBar").AddComponent<UIScrollBar>();
            UtilScroll.fun_SetDragAmount(view, grid, grid.GetChild(3).gameObject, 4);

            // Vertical with cellHeight 100 and Item1 hidden, the rows are Item0, Item2, Item3, so
            // Item3 is row 2 at y = -200.
            Assert.Equal(-200f, grid.GetChild(3).localPosition.y);
            // 2/3 is the item's row 2 over the last row 3 of the four shown rows.
            Assert.Equal(2f / 3f, view.verticalScrollBar.value, 3);
        }
            [Fact]
        public void RightButtonSlidesOutAndBackOnAlternateClicks()
        {
            Host.Reset();
            var go = new GameObject("Btn_Slide");
            var message = go.AddComponent<UIButtonMessage>();
            message.functionName = "PlayTween";
            var slide = go.AddComponent<EventRightButton>();
            var tween = new GameObject("Buttons").AddComponent<TweenScale>();
            tween.to = Vector3.zero;
            tween.duration = 0.5f;
            tween.enabled = false;
            slide.tweener = tween;

            UICamera.Click(go);
            Host.Run(0.25f);
            // Halfway through the 0.5 s tween the scale is about 0.5 (one decimal).
            Assert.Equal(0.5f, tween.transform.localScale.x, 1);
            Host.Run(0.5f);
            Assert.Equal(Vector3.zero, tween.transform.localScale);

            // The second click plays the tween back to full scale.
            UICamera.Click(go);
            Host.Run(0.6f);
            Assert.Equal(Vector3.one, tween.transform.localScale);
            // The slide leaves the button's function name as it was.
            Assert.Equal("PlayTween", message.functionName);
        }

        [Fact]
        public void GuideTabTurnsOffTheOtherTabAndShowsItsPage()
        {
            Host.Reset();
            var guide = new GameObject("Guide").AddComponent<GuideManager>();
            guide.ui_Guide = new GameObject("ui_Guide");
            var list = new GameObject("list_panel");
            list.transform.parent = guide.ui_Guide.transform;
            list.AddComponent<UIScrollView>();
            var grid = new GameObject("Grid").AddComponent<UIGrid>();
            grid.transform.parent = list.transform;
            guide.GuideTitle = new GameObject("Title").AddComponent<UILabel>();
            guide.GuideInfo = new GameObject[2];
            var tabs = new UIToggle[2];
            for (int i = 0; i < 2; i++)
            {
                guide.GuideInfo[i] = new GameObject("Page" + i);
                tabs[i] = new GameObject("Btn_0" + (i + 1)).AddComponent<UIToggle>();
                tabs[i].transform.parent = grid.transform;
                // Both tabs share group 4, so turning one on turns the other off.
                tabs[i].group = 4;
                tabs[i].gameObject.AddComponent<GuideIndex>()._Index = i;
                var label = new GameObject("Label").AddComponent<UILabel>();
                label.transform.parent = tabs[i].transform;
                label.text = "Tab " + i;
            }
            tabs[0].value = true;

            guide.ActionBtn(tabs[1].gameObject);

            Assert.False(tabs[0].value);
            Assert.Same(tabs[1], UIToggle.GetActiveToggle(4));
            // The title is taken from the tab's child label.
            Assert.Equal("Tab 1", guide.GuideTitle.text);
            Assert.False(guide.GuideInfo[0].activeSelf);
            Assert.True(guide.GuideInfo[1].activeSelf);
            Assert.Equal(200f, tabs[1].transform.localPosition.x);
        }
    }
}
