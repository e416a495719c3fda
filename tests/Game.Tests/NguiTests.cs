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

            UICamera.Click(go);
            UICamera.Click(go);
            Assert.Single(window.got);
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
            Assert.InRange(sprite.alpha, 0.3f, 0.7f);
            Host.Run(0.15f);
            float low = sprite.alpha;
            Host.Run(0.05f);
            Assert.True(sprite.alpha > low);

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
            Host.Frame();

            grid.GetChild(1).gameObject.SetActive(false);
            grid.enabled = true;
            Host.Frame();

            var view = new GameObject("ScrollView").AddComponent<UIScrollView>();
            view.movement = UIScrollView.Movement.Vertical;
            view.verticalScrollBar = new GameObject("ScrollBar").AddComponent<UIScrollBar>();
            UtilScroll.fun_SetDragAmount(view, grid, grid.GetChild(3).gameObject, 4);

            Assert.Equal(-200f, grid.GetChild(3).localPosition.y);
            Assert.Equal(2f / 3f, view.verticalScrollBar.value, 3);
        }
    }
}
