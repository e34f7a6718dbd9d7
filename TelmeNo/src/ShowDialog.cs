using MercuryEngine;

namespace TelmeNo
{
    /// <summary>
    /// Shows a timed message. Attach to the dialog root: its first child is the panel
    /// that is shown and hidden, and the first UIText found below it holds the message.
    /// Without a UIText the messages go to the log.
    /// </summary>
    public class ShowDialog : Entity
    {
        private static ShowDialog _instance;

        private float _displayRemaining;
        private Entity _panel;
        private UITextComponent _text;

        public override void OnCreate()
        {
            // The last ShowDialog created becomes the target of ShowMessage.
            _instance = this;
        }

        public override void OnStart()
        {
            _panel = ChildCount > 0 ? GetChild(0) : null;
            _text = FindText(this);
            if (_text == null)
                Debug.Warn("ShowDialog found no UIText under " + Name + "; messages go to the log");
            else
                _text.Text = "";
            // Starts hidden, so the panel is only shown once ShowMessage is called.
            Hide();
        }

        public override void OnUpdate()
        {
            // A timer at zero or below means nothing is showing, so Hide is not called again every
            // frame.
            if (_displayRemaining <= 0f) return;

            _displayRemaining -= Time.DeltaTime;
            if (_displayRemaining <= 0f)
                Hide();
        }

        private void Hide()
        {
            if (_text != null) _text.Text = "";
            if (_panel != null) _panel.SetActive(false);
        }

        /// <summary>
        /// Depth-first search in child order: a child's own UIText is taken before anything nested
        /// under it.
        /// </summary>
        private static UITextComponent FindText(Entity root)
        {
            for (int i = 0; i < root.ChildCount; i++)
            {
                Entity child = root.GetChild(i);
                if (child == null) continue;

                UITextComponent text = child.GetComponent<UITextComponent>();
                if (text != null) return text;

                UITextComponent nested = FindText(child);
                if (nested != null) return nested;
            }
            return null;
        }

        /// <summary>Show the message for displayTime seconds, or log it when there is no dialog.</summary>
        public static void ShowMessage(string message, float displayTime)
        {
            // Calls made before any dialog is created, or made when the dialog has no UIText, fall
            // back to the log.
            if (_instance == null || _instance._text == null)
            {
                Debug.Log("Dialog: " + message);
                return;
            }

            // A new message restarts the timer and replaces the text that is showing.
            _instance._displayRemaining = displayTime;
            _instance._text.Text = message;
            if (_instance._panel != null)
                _instance._panel.SetActive(true);
        }
    }
}
